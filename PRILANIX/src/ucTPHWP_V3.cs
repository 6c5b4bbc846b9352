/*
 * Fills the grid table from the selected worksheet when it is a ws3D1_V3. It then captions the
 * year, eight flow columns and a total, all read-only.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V3. Carbon in the annual flows of the product groups, in Gg C.
    /// </summary>
    public class ucTPHWP_V3 : ucTPHWPBase
    {
        public ucTPHWP_V3(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V3")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V3 worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V3;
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
            // Each flow caption reuses the text of the matching import column in the Data view:
            // 5101, 5120, 5122, 5124, 5104, 5107, 5110 and 5112.
            ShowColumn(band, "rw_flow", getText(5101), false);
            ShowColumn(band, "chips_flow", getText(5120), false);
            ShowColumn(band, "char_flow", getText(5122), false);
            ShowColumn(band, "res_flow", getText(5124), false);
            ShowColumn(band, "sw_flow", getText(5104), false);
            ShowColumn(band, "wbp_flow", getText(5107), false);
            ShowColumn(band, "pp_flow", getText(5110), false);
            ShowColumn(band, "wp_flow", getText(5112), false);
            ShowColumn(band, "total", getText(344), false);
        }
    }
}
