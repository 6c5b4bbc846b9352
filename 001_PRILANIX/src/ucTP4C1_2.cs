using System;
using System.Data;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4C1_2: incineration of fossil liquid waste, CO2 = amount * CC * OF * 44/12.
    /// </summary>
    public class ucTP4C1_2 : ucTPWorksheetBase
    {
        public ucTP4C1_2(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.C.1 Fossil liquid incineration")
        {
            grid.InitializeRow += grid_InitializeRow;
        }

        /// <summary>
        /// The user's own rows (not fixed, as a new row is) are named in the grid; the seeded rows keep their names.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (true.Equals(e.Row.Cells["fixed"].Value))
            {
                e.Row.Cells["waste_type"].Activation = Activation.NoEdit;
                e.Row.Cells["waste_type"].Appearance.BackColor = Color.LightGray;
            }
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "waste_type", "Waste", true);
            if (band.Columns.Exists("fixed")) band.Columns["fixed"].Hidden = true;
            ShowColumn(band, "amount_incinerated", "Amount incinerated [Gg]", true);
            ShowColumn(band, "carbon_content", "CC", true).MaxValue = 1;
            ShowColumn(band, "oxidation_factor", "OF", true).MaxValue = 1;
            AddFormulaColumn(band, "emissions", "CO2 [Gg]", "[amount_incinerated] * [carbon_content] * [oxidation_factor] * 44.0 / 12.0", true);
        }
    }
}
