/*
 * Fills the grid table from the selected worksheet when it is a ws3D1_SCA, then lays out the same
 * four read-only columns as the PA view.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_SCA. Stock-change approach: stock and stock change per year.
    /// </summary>
    public class ucTPHWP_SCA : ucTPHWPBase
    {
        public ucTPHWP_SCA(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - SCA")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_SCA worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_SCA;
            // A null from the cast (no worksheet, or one of another type) makes FillTable return
            // false and leaves the table unfilled.
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            // The base layout runs first; the keys and text ids here are the same as in the PA
            // view.
            base.LayoutBand(band);
            ShowColumn(band, "tspan", getText(766), false);
            ShowColumn(band, "year", getText(259), false);
            ShowColumn(band, "stock", getText(757), false);
            ShowColumn(band, "stock_change", getText(1148), false);
        }
    }
}
