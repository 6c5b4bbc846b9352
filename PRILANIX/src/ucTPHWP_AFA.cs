/*
 * Hands the grid's table and the HWP parameters to the worksheet currently selected in the shared
 * items, if it is a ws3D1_AFA, then captions the year and sink columns as read-only.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_AFA. Atmospheric flow approach: the carbon sink per year.
    /// </summary>
    public class ucTPHWP_AFA : ucTPHWPBase
    {
        public ucTPHWP_AFA(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - AFA")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_AFA worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_AFA;
            // The as cast gives null both when no worksheet is found and when another sheet type
            // is selected; FillTable then returns false and the table is left unfilled.
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            base.LayoutBand(band);
            ShowColumn(band, "hwp_year", getText(259), false);
            ShowColumn(band, "c_sink", getText(5140), false);
        }
    }
}
