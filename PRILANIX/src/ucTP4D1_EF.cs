using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D1_EF: treatment and discharge systems with B0 and MCF; picking a default system
    /// fills its type and MCF; EF = B0 * MCF.
    /// </summary>
    public class ucTP4D1_EF : ucTPWorksheetBase
    {
        public ucTP4D1_EF(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.1 Emission Factors")
        {
        }

        private readonly UltraDropDown uddSystems = new UltraDropDown();

        /// <summary>
        /// The default systems are offered in the name column.
        /// </summary>
        protected override void LoadData()
        {
            uddSystems.DataSource = Data4UC.GetEFTable(null);
            uddSystems.DisplayMember = "custom_name";
            // The name itself is stored, and DropDown also allows a name that is not among the
            // defaults.
            uddSystems.ValueMember = "custom_name";
            base.LoadData();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            grid.CellListSelect += grid_CellListSelect;
        }

        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            // Only a pick from the name list copies values; a typed name leaves the other cells of
            // the row as they were.
            if (e.Cell.Column.Key != "custom_name" || uddSystems.ActiveRow == null) return;
            e.Cell.Row.Cells["system_type"].Value = uddSystems.ActiveRow.Cells["system_type"].Value;
            e.Cell.Row.Cells["custom_comment"].Value = uddSystems.ActiveRow.Cells["custom_comment"].Value;
            // B0 is not copied and keeps the row's own value.
            e.Cell.Row.Cells["mcf"].Value = uddSystems.ActiveRow.Cells["mcf"].Value;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "system_type", getText(1115), true);
            UltraGridColumn column = ShowColumn(band, "custom_name", getText(1076), true);
            column.ValueList = uddSystems;
            column.Style = ColumnStyle.DropDown;
            ShowColumn(band, "custom_comment", getText(1079), true);
            ShowColumn(band, "b0", "B0 [kg CH4/kg BOD]", true);
            ShowColumn(band, "mcf", "MCF", true).MaxValue = 1;
            // Example: B0 0.6 and MCF 0.8 give an EF of 0.48 kg CH4/kg BOD. This column is not
            // editable.
            AddFormulaColumn(band, "ef", string.Format("{0}{1}[kg CH4/kg BOD]", getText(NeutralTextId.EmissionFactor), Environment.NewLine), "[b0] * [mcf]", false);
        }
    }
}
