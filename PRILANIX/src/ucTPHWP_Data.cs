/*
 * Shows the worksheet's year table for direct entry. LoadData binds it through Data4UC.FillData,
 * and LayoutBand gives every column a minimum width of 80, locks the year and makes 26 columns
 * editable, with captions 5100 to 5125 in column order.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_Data: production, imports and exports of the wood product groups per year
    /// (FAO data); the approaches compute from these rows.
    /// </summary>
    public class ucTPHWP_Data : ucTPHWPBase
    {
        public ucTPHWP_Data(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - Data")
        {
        }

        /// <summary>
        /// The rows are the worksheet's own table of years.
        /// </summary>
        protected override void LoadData()
        {
            // Loading goes straight to Data4UC.FillData with this view; there is no FillTable
            // override here, so no worksheet's FillWorksheetData takes part.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Unlike the other HWP views, this layout does not call base.LayoutBand.
        /// </summary>
        protected override void LayoutBand(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
            {
                column.MinWidth = 80;
                // The year is captioned but set to NoEdit; it is not passed to ShowColumn and gets
                // no minimum value.
                if (column.Key == "hwp_year")
                {
                    column.Header.Caption = getText(259);
                    column.CellActivation = Activation.NoEdit;
                }
                else if (Utilities.IsNumeric(column.DataType))
                {
                    // Every other numeric column gets a lower bound of 0, including any not
                    // captioned below.
                    column.MinValue = 0;
                }
            }
            // Columns come in production, import and export triples for rw, sw, wbp, pp, ir and
            // oir, while wp, chips, char and res have import and export only. The V3 and V4 views
            // reuse the import and export captions, and V5 reuses the rw production caption.
            ShowColumn(band, "rw_prod", getText(5100), true);
            ShowColumn(band, "rw_imp", getText(5101), true);
            ShowColumn(band, "rw_exp", getText(5102), true);
            ShowColumn(band, "sw_prod", getText(5103), true);
            ShowColumn(band, "sw_imp", getText(5104), true);
            ShowColumn(band, "sw_exp", getText(5105), true);
            ShowColumn(band, "wbp_prod", getText(5106), true);
            ShowColumn(band, "wbp_imp", getText(5107), true);
            ShowColumn(band, "wbp_exp", getText(5108), true);
            ShowColumn(band, "pp_prod", getText(5109), true);
            ShowColumn(band, "pp_imp", getText(5110), true);
            ShowColumn(band, "pp_exp", getText(5111), true);
            ShowColumn(band, "wp_imp", getText(5112), true);
            ShowColumn(band, "wp_exp", getText(5113), true);
            ShowColumn(band, "ir_prod", getText(5114), true);
            ShowColumn(band, "ir_imp", getText(5115), true);
            ShowColumn(band, "ir_exp", getText(5116), true);
            ShowColumn(band, "oir_prod", getText(5117), true);
            ShowColumn(band, "oir_imp", getText(5118), true);
            ShowColumn(band, "oir_exp", getText(5119), true);
            ShowColumn(band, "chips_imp", getText(5120), true);
            ShowColumn(band, "chips_exp", getText(5121), true);
            ShowColumn(band, "char_imp", getText(5122), true);
            ShowColumn(band, "char_exp", getText(5123), true);
            ShowColumn(band, "res_imp", getText(5124), true);
            ShowColumn(band, "res_exp", getText(5125), true);
        }
    }
}
