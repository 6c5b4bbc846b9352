/*
 * Fills the grid table from the selected worksheet when it is a ws3D1_Results, then captions the
 * year and six approach columns as read-only.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_Results. Results of all approaches per year: stock change, production,
    /// atmospheric flow and the derived removals.
    /// </summary>
    public class ucTPHWP_Results : ucTPHWPBase
    {
        public ucTPHWP_Results(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - Results")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_Results worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_Results;
            // The as cast gives null for a missing or differently typed worksheet; FillTable then
            // reports false and leaves the table as it was.
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            // The base layout runs first. The year uses the shared text 259, and the six result
            // columns use texts 5141 to 5146 in order.
            base.LayoutBand(band);
            ShowColumn(band, "year", getText(259), false);
            ShowColumn(band, "app_sc", getText(5141), false);
            ShowColumn(band, "app_af", getText(5142), false);
            ShowColumn(band, "app_prod", getText(5143), false);
            ShowColumn(band, "app_sd_h", getText(5144), false);
            ShowColumn(band, "app_sd_r", getText(5145), false);
            ShowColumn(band, "app_sd_total", getText(5146), false);
        }
    }
}
