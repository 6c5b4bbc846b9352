/*
 * Fills the grid table from the selected worksheet when it is a ws3D1_V1B, then captions five
 * read-only columns: year, inflow, stock, stock change and carbon release.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V1B. Approach 1 (B): inflow, stock, stock change and carbon release per year.
    /// </summary>
    public class ucTPHWP_V1B : ucTPHWPBase
    {
        public ucTPHWP_V1B(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V1B")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V1B worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V1B;
            // A null cast result, from no worksheet or one of another type, returns false and
            // leaves the table unfilled.
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            // The base layout runs first; the V2B view shows these same columns with percentage
            // added.
            base.LayoutBand(band);
            ShowColumn(band, "year", getText(259), false);
            ShowColumn(band, "inflow", getText(5139), false);
            ShowColumn(band, "stock", getText(757), false);
            ShowColumn(band, "stock_change", getText(1148), false);
            ShowColumn(band, "c_release", getText(383), false);
        }
    }
}
