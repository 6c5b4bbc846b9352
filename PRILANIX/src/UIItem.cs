/*
 * Aliases NeutralTextId values under the names the 3.B.4 peat worksheet uses.
 */
namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 3.B.4 peat worksheet; values of NeutralTextId.
    /// </summary>
    public static class UIItem
    {
        /// <summary>
        /// The same id as TextId.subcategories and
        /// TextKey.ImportExport_0666_SubcategoriesForReportingYear, so changing that NeutralTextId
        /// entry affects all three worksheets.
        /// </summary>
        public const int Subcategories_for_reporting_year = NeutralTextId.SubcategoriesForReportingYear;
        public const int Initial_land_use = NeutralTextId.InitialLandUse;
        public const int Carbon_fraction = NeutralTextId.CarbonFraction;
        public const int Carbon_fraction_units = NeutralTextId.CarbonFractionUnit;
        public const int Stocks_before_conversion = NeutralTextId.StocksBeforeConversion;
        public const int Stocks_after_conversion = NeutralTextId.StocksAfterConversion;
        /// <summary>
        /// Points at the general StocksUnit id.
        /// </summary>
        public const int Stocks_after_conversion_unit = NeutralTextId.StocksUnit;
    }
}
