/*
 * Shows land type transitions in a grid with an area, the area of the transition as its limit, an
 * emission factor and a computed carbon loss. OnLoad hooks a check onto the grid that runs before
 * any cell value is committed and rejects an area above the row's area_max. LayoutBand adds the
 * columns, including a formula column that multiplies area by the factor.
 */
using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3B3_2: annual carbon loss from drained organic soils per land type transition, L =
    /// A * EF (t C/yr); the area may not exceed the area of the transition.
    /// </summary>
    public class ucTP3B3_2 : ucTPWorksheetBase
    {
        public ucTP3B3_2(IEventDistributor eventDistributor)
            : base(eventDistributor, "Agriculture, Forestry, and Other Land Use", "3.B.3 Grassland - organic soils")
        {
        }

/// <summary>
        /// The rows follow the land type transitions.
        /// </summary>
        protected override bool AllowRowEdit { get { return false; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            grid.BeforeCellUpdate += grid_BeforeCellUpdate;
        }

        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // Only edits of the area column are checked. An empty new value or an empty area_max
            // lets the edit through unchecked.
            if (e.Cell.Column.Key != "area" || e.NewValue == DBNull.Value || e.Cell.Row.Cells["area_max"].Value == DBNull.Value) return;
            // Only a strictly greater value is rejected: with area_max 50, an entry of 60 is
            // refused while 50 is kept.
            if (Convert.ToDouble(e.NewValue) > Convert.ToDouble(e.Cell.Row.Cells["area_max"].Value))
            {
                System.Windows.Forms.MessageBox.Show(getText(788) + " (" + e.Cell.Row.Cells["area_max"].Value.ToString() + ")",
                    getText(122), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                // Cancelling the update leaves the cell at its previous value after the warning.
                e.Cancel = true;
            }
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "LandTypeInit", "Initial land use", false);
            ShowColumn(band, "CustomLandTypeInit", "", false);
            ShowColumn(band, "LandTypeFinal", "Land use during reporting year", false);
            ShowColumn(band, "CustomLandTypeFinal", "", false);
            ShowColumn(band, "area", "A [ha]", true);
            ShowColumn(band, "area_max", "Area of the transition [ha]", false);
            ShowColumn(band, "ef_value", "EF [t C/ha/yr]", false);
            // Example: A 120 ha and EF 0.5 t C/ha/yr give L = 120 * 0.5 = 60 t C/yr.
            AddFormulaColumn(band, "carbon_loss", "L [t C/yr]", "[area] * [ef_value]", true);
        }
    }
}
