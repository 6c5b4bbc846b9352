/*
 * Fills the grid table from the selected worksheet when it is a ws3D1_V2A. It then captions
 * fifteen read-only columns: the fourteen of the V1A view, plus percentage after rel_hwp_cons.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V2A. Approach 2 (A): the stocks of approach 1 for the share of the products
    /// made from domestic harvest.
    /// </summary>
    public class ucTPHWP_V2A : ucTPHWPBase
    {
        public ucTPHWP_V2A(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V2A")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V2A worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V2A;
            // The as cast gives null when the worksheet is missing or of another type; FillTable
            // then returns false without calling FillWorksheetData.
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            // The base layout runs first. Apart from percentage, every key and text id here
            // matches the V1A view, so both views show those columns under the same texts.
            base.LayoutBand(band);
            ShowColumn(band, "tspan", getText(766), false);
            ShowColumn(band, "year", getText(259), false);
            ShowColumn(band, "rel_hwp_cons", getText(5126), false);
            // Percentage, with text 5127, is the only column this view adds to the V1A layout; V2B
            // shows it as well.
            ShowColumn(band, "percentage", getText(5127), false);
            ShowColumn(band, "swp_inflow", getText(5128), false);
            ShowColumn(band, "pp_inflow", getText(5132), false);
            ShowColumn(band, "swp_stock", getText(5129), false);
            ShowColumn(band, "swp_outflow", getText(5130), false);
            ShowColumn(band, "swp_sc", getText(5131), false);
            ShowColumn(band, "pp_stock", getText(5133), false);
            ShowColumn(band, "pp_outflow", getText(5134), false);
            ShowColumn(band, "pp_sc", getText(5135), false);
            ShowColumn(band, "total_stock", getText(5136), false);
            ShowColumn(band, "total_sc", getText(5137), false);
            ShowColumn(band, "total_outflow", getText(5138), false);
        }
    }
}
