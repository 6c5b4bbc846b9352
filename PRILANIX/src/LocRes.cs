namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 3.B.3 worksheets; values of NeutralTextId.
    /// </summary>
    public static class LocRes
    {
        public const int Area = NeutralTextId.Area;
        public const int AnnualEmissionFactor = NeutralTextId.AnnualEmissionFactor;
        public const int tCDMNContent = NeutralTextId.CarbonDmNContent;
        public const int Table6Name2006 = NeutralTextId.Table6Name2006;
    }
}
