/*
 * Shows the biological treatment rows of ws4B for the gas chosen in the inventory, with drop-downs
 * for treatment type, amount basis and default emission factor. LoadData builds the three lists
 * before calling the base load. It then filters the bound table to the chosen gas and makes new
 * rows default to that gas. LayoutBand binds the lists to their columns and adds the emissions
 * formula.
 */
using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4B: biological treatment of solid waste, emissions = M * EF - R (R in Gg CH4
    /// recovered).
    /// </summary>
    public class ucTP4B : ucTPWorksheetBase
    {
        public ucTP4B(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.B Biological Treatment of Solid Waste")
        {
        }

        private readonly UltraDropDown uddFactors = new UltraDropDown();
        private readonly UltraDropDown uddBasis = new UltraDropDown();
        private readonly UltraDropDown uddTreatment = new UltraDropDown();

        /// <summary>
        /// The treatment types, the default factors of the chosen gas and the bases of the amounts are offered in the rows.
        /// </summary>
        protected override void LoadData()
        {
            // The treatment list is rebuilt from the code list initializer on each load, pairing
            // the stored id with the shown name.
            DataTable treatment = new DataTable();
            treatment.Columns.Add("id", typeof(int));
            treatment.Columns.Add("treatment_type", typeof(string));
            foreach (WasteBiologicalTreatmentType type in new Code_Lists.Common.CodeListInitializerWaste().WasteBiologicalTreatmentTypeInitializer())
                treatment.Rows.Add(type.Id, type.TreatmentTypeName);
            uddTreatment.DataSource = treatment;
            uddTreatment.DisplayMember = "treatment_type";
            uddTreatment.ValueMember = "id";
            // Only the factors of the chosen gas are offered; the shown and stored value are both
            // the factor itself, so picking one writes that number into the cell.
            uddFactors.DataSource = new DataView(Data4UC.GetEFTable(null), "gas_id = " + ShrItems.Gas.Id, null, DataViewRowState.CurrentRows);
            uddFactors.DisplayMember = "ef_value";
            uddFactors.ValueMember = "ef_value";
            ws4B worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4B;
            // Without a ws4B worksheet no basis table is built.
            if (worksheet != null)
            {
                DataTable basis = new DataTable();
                worksheet.InitializeWasteBasisTable(basis);
                worksheet.fillWasteBasisTable(basis);
                uddBasis.DataSource = basis;
            }
            uddBasis.DisplayMember = "waste_basis";
            uddBasis.ValueMember = "id";
            base.LoadData();
            // The worksheet keeps a row of each gas for each amount: the rows of the chosen gas are shown
            // and new rows are of that gas.
            DataTable table = Grid.DataSource as DataTable;
            // The filter narrows only the view; rows of other gases stay in the table.
            if (table != null && table.Columns.Contains("gas_id"))
            {
                table.Columns["gas_id"].DefaultValue = (int)ShrItems.Gas.Id;
                table.DefaultView.RowFilter = "gas_id = " + ShrItems.Gas.Id;
            }
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            UltraGridColumn column = ShowColumn(band, "bio_treatment_type_id", "Type of biological treatment", true);
            column.ValueList = uddTreatment;
            // DropDownList accepts only listed treatment types, while the factor column below uses
            // DropDown so that a value outside the list can also be typed.
            column.Style = ColumnStyle.DropDownList;
            ShowColumn(band, "waste_composition_type", getText(1059), true);
            ShowColumn(band, "waste_component", "Waste", true);
            column = ShowColumn(band, "waste_basis_id", "Basis", true);
            column.ValueList = uddBasis;
            column.Style = ColumnStyle.DropDownList;
            if (band.Columns.Exists("waste_basis")) band.Columns["waste_basis"].Hidden = true;
            ShowColumn(band, "amount", "M [Gg]", true);
            column = ShowColumn(band, "ef_value", string.Format("{0}{1}[g/kg waste]", getText(NeutralTextId.EmissionFactor), Environment.NewLine), true);
            column.ValueList = uddFactors;
            column.Style = ColumnStyle.DropDown;
            ShowColumn(band, "recovered_ch4", "R [Gg CH4]", true);
            // ef_value is in g per kg of waste and M in Gg, so M * EF / 1000 gives Gg; e.g. M 5
            // Gg, EF 4 g/kg and R 0.01 Gg give 5 * 4 / 1000 - 0.01 = 0.01 Gg.
            AddFormulaColumn(band, "emissions", ShrItems.Gas.Formulae + " [Gg]", "[amount] * [ef_value] / 1000 - [recovered_ch4]", true);
        }
    }
}
