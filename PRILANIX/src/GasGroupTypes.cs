namespace PRILANIX
{
    /// <summary>
    /// Gas group ids of the short summary; values of GasGroupId.
    /// </summary>
    public static class GasGroupTypes
    {
        public const short HFCS = GasGroupId.HFC;
        public const short PFCS = GasGroupId.PFC;
        public const short SF6 = GasGroupId.SF6;
        public const short OTHERHALOGENATEDGASES = GasGroupId.OtherHalogenated;
    }
}
