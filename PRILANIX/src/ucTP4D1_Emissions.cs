using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D1_Emissions: a region and a treatment system per row, CH4 = Ui * Tij * EF * (TOW
    /// - S) - R.
    /// </summary>
    public class ucTP4D1_Emissions : ucTPWorksheetBase
    {
        public ucTP4D1_Emissions(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.1 Methane Emissions")
        {
        }

        private readonly UltraDropDown uddRegions = new UltraDropDown();
        private readonly UltraDropDown uddSystems = new UltraDropDown();

        /// <summary>
        /// The regions of ws4D1_Tow and the systems of ws4D1_EF are offered in the rows.
        /// </summary>
        protected override void LoadData()
        {
            ws4D1_Emissions worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4D1_Emissions;
            if (worksheet != null)
                uddRegions.DataSource = worksheet.GetTowTable();
            uddRegions.DisplayMember = "region";
            uddRegions.ValueMember = "record_id";
            uddSystems.DataSource = Data4UC.GetEFTable(null);
            uddSystems.DisplayMember = "custom_name";
            // Both lists store the record_id of the picked row, and the TOW or EF value is copied
            // in separately.
            uddSystems.ValueMember = "record_id";
            base.LoadData();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            grid.CellListSelect += grid_CellListSelect;
        }

        /// <summary>
        /// A picked region or system brings its TOW or emission factor into the row.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            string key = e.Cell.Column.Key == "tow_id" ? "tow" : e.Cell.Column.Key == "ef_id" ? "ef" : null;
            UltraDropDown list = key == "tow" ? uddRegions : uddSystems;
            DataTable table = Grid.DataSource as DataTable;
            // A pick in any other column, or one made with no active list row, changes nothing.
            if (key == null || list.ActiveRow == null || table == null) return;
            // TOW and EF are read-only columns of the table, so the lock is lifted only for this
            // copy and then set again.
            table.Columns[key].ReadOnly = false;
            e.Cell.Row.Cells[key].Value = list.ActiveRow.Cells[key].Value;
            table.Columns[key].ReadOnly = true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            UltraGridColumn column = ShowColumn(band, "tow_id", getText(1085), true);
            column.ValueList = uddRegions;
            column.Style = ColumnStyle.DropDownList;
            ShowColumn(band, "tow", string.Format("{0}{1}[{2}]", getText(1063), Environment.NewLine, getText(1064)), false);
            column = ShowColumn(band, "ef_id", getText(1086), true);
            column.ValueList = uddSystems;
            column.Style = ColumnStyle.DropDownList;
            ShowColumn(band, "ef", string.Format("{0}{1}[kg CH4/kg BOD]", getText(NeutralTextId.EmissionFactor), Environment.NewLine), false);
            // Ui and Tij are fractions, capped at 1.
            ShowColumn(band, "Ui", "Ui", true).MaxValue = 1;
            ShowColumn(band, "Tij", "Tij", true).MaxValue = 1;
            ShowColumn(band, "sludge", string.Format("{0}{1}[{2}]", getText(1585), Environment.NewLine, getText(1064)), true);
            ShowColumn(band, "recovery", string.Format("{0}{1}[{2}]", getText(1586), Environment.NewLine, getText(1090)), true);
            // Example: Ui 0.5, Tij 0.2, EF 0.3, TOW 1000, S 100 and R 5 give 0.03 * 900 - 5 = 22.
            AddFormulaColumn(band, "emissions", string.Format("{0}{1}[{2}]", getText(1084), Environment.NewLine, getText(1090)), "([Ui] * [Tij] * [ef]) * ([tow] - [sludge]) - [recovery]", true);
        }
    }
}
