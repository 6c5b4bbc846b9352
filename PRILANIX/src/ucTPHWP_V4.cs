/*
 * Fills the grid table from the selected worksheet when it is a ws3D1_V4. It then captions the
 * year, eight flow columns and a total, all read-only.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V4. Carbon in the annual flows of the product groups from domestic harvest, in
    /// Gg C.
    /// </summary>
    public class ucTPHWP_V4 : ucTPHWPBase
    {
        public ucTPHWP_V4(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V4")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V4 worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V4;
            // The as cast yields null for a missing or differently typed worksheet, and FillTable
            // then returns false without filling the table.
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            base.LayoutBand(band);
            ShowColumn(band, "hwp_year", getText(259), false);
            // Each flow caption reuses the text of the matching export column in the Data view.
            // Every id is one above the V3 caption for the same key: for example, 5102 here
            // against 5101 there.
            ShowColumn(band, "rw_flow", getText(5102), false);
            ShowColumn(band, "chips_flow", getText(5121), false);
            ShowColumn(band, "char_flow", getText(5123), false);
            ShowColumn(band, "res_flow", getText(5125), false);
            ShowColumn(band, "sw_flow", getText(5105), false);
            ShowColumn(band, "wbp_flow", getText(5108), false);
            ShowColumn(band, "pp_flow", getText(5111), false);
            ShowColumn(band, "wp_flow", getText(5113), false);
            ShowColumn(band, "total", getText(344), false);
        }
    }
}
