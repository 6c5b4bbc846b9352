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
    /// View of ws4C2_2: open burning of waste; CO2 = amount * dm * CF * FCF * OF * 44/12, other
    /// gases amount * EF.
    /// </summary>
    public class ucTP4C2_2 : ucTPWorksheetBase
    {
        public ucTP4C2_2(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.C.2 Open Burning of Waste")
        {
            AddCalculationTypeBox();
            grid.InitializeRow += grid_InitializeRow;
            grid.BeforeRowsDeleted += grid_BeforeRowsDeleted;
        }

        /// <summary>
        /// The user's own rows (of the custom ids, as a new row is) are named and deleted in the grid; the seeded rows keep
        /// their names and have no delete button.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (!Equals(e.Row.Cells["waste_composition_type_id"].Value, CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID))
            {
                foreach (string key in new string[] { "waste_composition_type", "waste_component" })
                {
                    e.Row.Cells[key].Activation = Activation.NoEdit;
                    e.Row.Cells[key].Appearance.BackColor = Color.LightGray;
                }
                e.Row.Cells["_btnDelete"].Hidden = true;
            }
        }

        /// <summary>
        /// A deletion holding a seeded row is cancelled as a whole (ws4C2_2 keeps the seeded rows), as in the livestock manager.
        /// </summary>
        private void grid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            foreach (UltraGridRow row in e.Rows)
            {
                if (!Equals(row.Cells["waste_composition_type_id"].Value, CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID))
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
        /// Shows the rows that ws4C2_2 counts for the gas: of the MSW the Bulk MSW on wet weight and for N2O,
        /// else its components.
        /// </summary>
        protected override void LoadData()
        {
            base.LoadData();
            int gasId = SelectedGas == null ? GasId.CO2 : SelectedGas.Id;
            bool bulk = gasId == GasId.N2O || Managers.MngExtendedCalcType.getStoredCalculationType(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode, ShrItems.Worksheet, gasId).Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_AMW;
            ((DataTable)grid.DataSource).DefaultView.RowFilter = "waste_composition_type_id <> 1 OR waste_component_id " + (bulk ? "=" : "<>") + " 17";
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            foreach (string key in new string[] { "calc_type_id", "waste_composition_type_id", "waste_component_id" })
                if (band.Columns.Exists(key)) band.Columns[key].Hidden = true;
            ShowColumn(band, "waste_composition_type", getText(1059), true);
            ShowColumn(band, "waste_component", "Waste", true);
            UltraGridColumn column;
            bool co2 = SelectedGas == null || SelectedGas.Id == GasId.CO2;
            ShowColumn(band, "amount", "Amount burned [Gg]", true);
            ShowColumn(band, "dm_content", "dm", true).MaxValue = 1;
            band.Columns["dm_content"].Hidden = !co2;
            ShowColumn(band, "dm_c_fraction", "CF", true).MaxValue = 1;
            band.Columns["dm_c_fraction"].Hidden = !co2;
            ShowColumn(band, "fossil_c_fraction", "FCF", true).MaxValue = 1;
            band.Columns["fossil_c_fraction"].Hidden = !co2;
            column = ShowColumn(band, "factor", co2 ? "OF" : getText(NeutralTextId.EmissionFactor), true);
            uddFactors.DataSource = new DataView(Data4UC.GetEFTable(null), "gas_id = " + (co2 ? 1 : SelectedGas.Id), null, DataViewRowState.CurrentRows).ToTable(true, "value");
            uddFactors.DisplayMember = "value";
            uddFactors.ValueMember = "value";
            column.ValueList = uddFactors;
            column.Style = ColumnStyle.DropDown;
            if (co2)
            {
                AddFormulaColumn(band, "emissions", "CO2 [Gg]", "[amount] * [dm_content] * [dm_c_fraction] * [fossil_c_fraction] * [factor] * 44.0 / 12.0", true);
            }
            else
            {
                AddFormulaColumn(band, "emissions", SelectedGas.Formulae + " [Gg]", "[amount] * [factor] / 1000000", true);
            }
        }
    }
}
