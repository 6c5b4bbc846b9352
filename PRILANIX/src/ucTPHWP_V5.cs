/*
 * Fills the grid table from the selected worksheet when it is a ws3D1_V5, then captions two
 * read-only columns, year and rw_flow.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V5. Carbon in the industrial roundwood harvested per year, in Gg C.
    /// </summary>
    public class ucTPHWP_V5 : ucTPHWPBase
    {
        public ucTPHWP_V5(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V5")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V5 worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V5;
            // A null from the cast, for a missing or differently typed worksheet, returns false
            // and leaves the table unfilled.
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            base.LayoutBand(band);
            ShowColumn(band, "hwp_year", getText(259), false);
            // The flow column takes text 5100, which is the caption of rw_prod in the Data view.
            ShowColumn(band, "rw_flow", getText(5100), false);
        }
    }
}
