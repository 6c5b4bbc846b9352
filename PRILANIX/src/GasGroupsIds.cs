namespace PRILANIX
{
    /// <summary>
    /// Gas group ids of the NAI export; values of GasGroupId.
    /// </summary>
    public static class GasGroupsIds
    {
        public const short HFCs = GasGroupId.HFC;
        public const short PFCs = GasGroupId.PFC;
        public const short SF6 = GasGroupId.SF6;
        public const short OtherHaloCarbs = GasGroupId.OtherHalogenated;
    }
}
