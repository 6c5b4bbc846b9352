using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4C1_1: waste incineration; CO2 = amount * dm * CF * FCF * OF * 44/12, other gases
    /// amount * EF.
    /// </summary>
    public class ucTP4C1_1 : ucTPWorksheetBase
    {
        public ucTP4C1_1(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.C.1 Waste Incineration")
        {
            AddCalculationTypeBox();
            grid.InitializeRow += grid_InitializeRow;
            grid.BeforeRowsDeleted += grid_BeforeRowsDeleted;
        }

        /// <summary>
        /// The user's own rows (custom, as a new row is) are named and deleted in the grid; the seeded rows keep their names
        /// and have no delete button.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (!ws4C1_1.RowType.Custom.Equals(e.Row.Cells["row_type"].Value))
            {
                foreach (string key in new string[] { "composition_type", "component" })
                {
                    e.Row.Cells[key].Activation = Activation.NoEdit;
                    e.Row.Cells[key].Appearance.BackColor = Color.LightGray;
                }
                e.Row.Cells["_btnDelete"].Hidden = true;
            }
        }

        /// <summary>
        /// A deletion holding a seeded row is cancelled as a whole (ws4C1_1 keeps the seeded rows), as in the livestock manager.
        /// </summary>
        private void grid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            foreach (UltraGridRow row in e.Rows)
            {
                if (!ws4C1_1.RowType.Custom.Equals(row.Cells["row_type"].Value))
                {
                    MessageBox.Show(getText(5306), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// The default factors of the chosen gas, offered in the factor column.
        /// </summary>
        private readonly UltraDropDown uddFactors = new UltraDropDown();

        /// <summary>
        /// Shows the rows that ws4C1_1 counts for the gas: of the MSW the Bulk MSW on wet weight, else its components.
        /// </summary>
        protected override void LoadData()
        {
            base.LoadData();
            int gasId = SelectedGas == null ? GasId.CO2 : SelectedGas.Id;
            bool bulk = Managers.MngExtendedCalcType.getStoredCalculationType(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode, ShrItems.Worksheet, gasId).Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_AMW;
            ((DataTable)grid.DataSource).DefaultView.RowFilter = "composition_type_id <> 1 OR component_id " + (bulk ? "=" : "<>") + " 17";
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            foreach (string key in new string[] { "row_type", "composition_type_id", "component_id" })
                if (band.Columns.Exists(key)) band.Columns[key].Hidden = true;
            ShowColumn(band, "composition_type", getText(1059), true);
            ShowColumn(band, "component", "Waste", true);
            UltraGridColumn column;
            bool co2 = SelectedGas == null || SelectedGas.Id == GasId.CO2;
            ShowColumn(band, "amount_incinerated", "Amount incinerated [Gg]", true);
            ShowColumn(band, "dry_matter_content", "dm", true).MaxValue = 1;
            band.Columns["dry_matter_content"].Hidden = !co2;
            ShowColumn(band, "carbon_fraction", "CF", true).MaxValue = 1;
            band.Columns["carbon_fraction"].Hidden = !co2;
            ShowColumn(band, "carbon_fraction_fossil", "FCF", true).MaxValue = 1;
            band.Columns["carbon_fraction_fossil"].Hidden = !co2;
            column = ShowColumn(band, "factor", co2 ? "OF" : getText(NeutralTextId.EmissionFactor), true);
            uddFactors.DataSource = new DataView(Data4UC.GetEFTable(null), "gas_id = " + (co2 ? 1 : SelectedGas.Id), null, DataViewRowState.CurrentRows).ToTable(true, "value");
            uddFactors.DisplayMember = "value";
            uddFactors.ValueMember = "value";
            column.ValueList = uddFactors;
            column.Style = ColumnStyle.DropDown;
            if (co2)
            {
                AddFormulaColumn(band, "emissions", "CO2 [Gg]", "[amount_incinerated] * [dry_matter_content] * [carbon_fraction] * [carbon_fraction_fossil] * [factor] * 44.0 / 12.0", true);
            }
            else
            {
                AddFormulaColumn(band, "emissions", SelectedGas.Formulae + " [Gg]", "[amount_incinerated] * [factor] / 1000000", true);
            }
        }
    }
}
