namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 3.B.2 grassland worksheet, named after their number; values of NeutralTextId.
    /// </summary>
    public static class TextKey
    {
        public const int ImportExport_0666_SubcategoriesForReportingYear = NeutralTextId.SubcategoriesForReportingYear;
        public const int InventoryWin_0636_VegType = NeutralTextId.VegetationType;
        public const int InventoryWin_0663_BeforeConv = NeutralTextId.BeforeConversion;
        public const int InventoryWin_0703_rate = NeutralTextId.Rate;
        public const int InventoryWin_0757_growth = NeutralTextId.Growth;
        public const int InventoryWin_0758_stocks = NeutralTextId.Stocks;
        public const int InventoryWin_0759_carbon = NeutralTextId.Carbon;
    }
}
