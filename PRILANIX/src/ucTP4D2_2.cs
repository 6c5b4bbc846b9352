using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D2_2: treatment types of industrial wastewater with B0 and MCF, EF = B0 * MCF.
    /// </summary>
    public class ucTP4D2_2 : ucTPWorksheetBase
    {
        public ucTP4D2_2(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.2 Emission Factors")
        {
        }

        private readonly UltraDropDown uddSystems = new UltraDropDown();

        /// <summary>
        /// The default systems are offered in the treatment type column.
        /// </summary>
        protected override void LoadData()
        {
            uddSystems.DataSource = Data4UC.GetEFTable(null);
            uddSystems.DisplayMember = "treatment_type";
            // The type's text is stored, and DropDown also allows a type that is not among the
            // defaults.
            uddSystems.ValueMember = "treatment_type";
            base.LoadData();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            grid.CellListSelect += grid_CellListSelect;
        }

        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            // Only a pick from the list sets MCF; B0 keeps the value that was entered.
            if (e.Cell.Column.Key != "treatment_type" || uddSystems.ActiveRow == null) return;
            e.Cell.Row.Cells["mcf"].Value = uddSystems.ActiveRow.Cells["mcf"].Value;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            UltraGridColumn column = ShowColumn(band, "treatment_type", getText(1066), true);
            column.ValueList = uddSystems;
            column.Style = ColumnStyle.DropDown;
            ShowColumn(band, "b0", "B0 [kg CH4/kg COD]", true);
            ShowColumn(band, "mcf", "MCF", true).MaxValue = 1;
            // Example: B0 0.25 and MCF 0.8 give an EF of 0.2 kg CH4/kg COD. This column is not
            // editable.
            AddFormulaColumn(band, "ef", string.Format("{0}{1}[kg CH4/kg COD]", getText(NeutralTextId.EmissionFactor), Environment.NewLine), "[b0] * [mcf]", false);
        }
    }
}
