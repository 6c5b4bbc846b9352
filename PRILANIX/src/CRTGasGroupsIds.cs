namespace PRILANIX
{
    /// <summary>
    /// Gas group ids of the 2.C reports; values of GasGroupId.
    /// </summary>
    public static class CRTGasGroupsIds
    {
        public const short CO2_CH4_N2O = GasGroupId.Direct;
        public const short HFCs = GasGroupId.HFC;
        public const short PFCs = GasGroupId.PFC;
        public const short SF6 = GasGroupId.SF6;
        public const short OtherIndirectGwp = GasGroupId.Indirect;
    }
}
