using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D1_eff2: the effluent nitrogen of ws4D1_eff1 with its emission factor, N2O = N *
    /// EF * 44/28 - N2O of the treatment plants.
    /// </summary>
    public class ucTP4D1_eff2 : ucTPWorksheetBase
    {
        public ucTP4D1_eff2(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.1 Indirect N2O")
        {
        }

        private readonly UltraDropDown uddFactors = new UltraDropDown();

        /// <summary>
        /// The rows are those of ws4D1_eff1; they are only edited here.
        /// </summary>
        protected override bool AllowRowEdit { get { return false; } }

        protected override void LoadData()
        {
            uddFactors.DataSource = Data4UC.GetEFTable(null);
            uddFactors.DisplayMember = "value";
            uddFactors.ValueMember = "value";
            base.LoadData();
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "effluent", "N EFFLUENT [kg N/yr]", false);
            UltraGridColumn column = ShowColumn(band, "ef_value", string.Format("{0}{1}[kg N2O-N/kg N]", getText(NeutralTextId.EmissionFactor), Environment.NewLine), true);
            column.ValueList = uddFactors;
            column.Style = ColumnStyle.DropDown;
            ShowColumn(band, "ww_plants", "N2O plants [kg N2O/yr]", true);
            AddFormulaColumn(band, "emissions", "N2O [kg N2O/yr]", "[effluent] * [ef_value] * 44.0 / 28.0 - [ww_plants]", true);
        }
    }
}
