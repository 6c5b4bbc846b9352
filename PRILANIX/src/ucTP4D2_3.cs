using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D2_3: one row per industry sector with its treatment type, CH4 = (TOW - S) * EF -
    /// R.
    /// </summary>
    public class ucTP4D2_3 : ucTPWorksheetBase
    {
        public ucTP4D2_3(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.2 Methane Emissions")
        {
        }

        private readonly UltraDropDown uddTypes = new UltraDropDown();

        /// <summary>
        /// The rows follow the sectors of ws4D2_1.
        /// </summary>
        protected override bool AllowRowEdit { get { return false; } }

        /// <summary>
        /// The treatment types of ws4D2_2 are offered in the rows.
        /// </summary>
        protected override void LoadData()
        {
            uddTypes.DataSource = Data4UC.GetEFTable(null);
            uddTypes.DisplayMember = "treatment_type";
            uddTypes.ValueMember = "record_id";
            base.LoadData();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            grid.CellListSelect += grid_CellListSelect;
        }

        /// <summary>
        /// A picked treatment type brings its emission factor into the row.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            DataRowView view = e.Cell.Row.ListObject as DataRowView;
            if (e.Cell.Column.Key != "treatment_type_id" || uddTypes.ActiveRow == null || view == null) return;
            bool readOnly = view.Row.Table.Columns["ef"].ReadOnly;
            view.Row.Table.Columns["ef"].ReadOnly = false;
            view.Row["ef"] = uddTypes.ActiveRow.Cells["ef"].Value;
            view.Row.Table.Columns["ef"].ReadOnly = readOnly;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "sector", getText(1069), false);
            UltraGridColumn column = ShowColumn(band, "treatment_type_id", getText(1066), true);
            column.ValueList = uddTypes;
            column.Style = ColumnStyle.DropDownList;
            ShowColumn(band, "tow", string.Format("{0}{1}(kg COD/yr)", getText(1073), Environment.NewLine), false);
            ShowColumn(band, "sludge_removed", string.Format("{0} (Si) (kg COD/yr)", getText(1081)), true);
            ShowColumn(band, "ef", string.Format("{0}{1}[kg CH4/kg COD]", getText(NeutralTextId.EmissionFactor), Environment.NewLine), false);
            ShowColumn(band, "recovered", string.Format("{0} (Ri) (kg CH4/yr)", getText(1083)), true);
            AddFormulaColumn(band, "emissions", "CH4 [kg CH4/yr]", "([tow] - [sludge_removed]) * [ef] - [recovered]", true);
        }
    }
}
