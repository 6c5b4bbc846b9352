namespace PRILANIX
{
    /// <summary>
    /// Land type ids of the 3.B.1 and 3.B.6 worksheets; values of LandTypeId.
    /// </summary>
    public static class LandTypeEnum
    {
        public const int Land_Forest = LandTypeId.Forest;
        public const int OtherLand = LandTypeId.OtherLand;
        /// <summary>
        /// Key of the imported custom other land types in LandType.LandTypeImportIds.
        /// </summary>
        public const int CustomOtherLand = LandTypeId.OtherLand;
    }
}
