using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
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
            grid.BeforeRowsDeleted += grid_BeforeRowsDeleted;
        }

        /// <summary>
        /// The user's own rows (not fixed, as a new row is) are named and deleted in the grid; the seeded rows keep their
        /// names and have no delete button.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (true.Equals(e.Row.Cells["fixed"].Value))
            {
                e.Row.Cells["waste_type"].Activation = Activation.NoEdit;
                e.Row.Cells["waste_type"].Appearance.BackColor = Color.LightGray;
                e.Row.Cells["_btnDelete"].Hidden = true;
            }
        }

        /// <summary>
        /// A deletion holding a seeded row is cancelled as a whole (ws4C1_2 keeps the seeded rows), as in the livestock manager.
        /// </summary>
        private void grid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            foreach (UltraGridRow row in e.Rows)
            {
                if (true.Equals(row.Cells["fixed"].Value))
                {
                    MessageBox.Show(getText(5306), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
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
