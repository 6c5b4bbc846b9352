using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3A1: methane from enteric fermentation per livestock type, CH4 = N * EF / 10^6
    /// (Gg).
    /// </summary>
    public class ucTP3A1 : ucTPWorksheetBase
    {
        public ucTP3A1(IEventDistributor eventDistributor)
            : base(eventDistributor, "Agriculture, Forestry, and Other Land Use", "3.A.1 Enteric Fermentation")
        {
        }

        private readonly UltraDropDown uddFactors = new UltraDropDown();

        /// <summary>
        /// The rows follow the livestock of the inventory.
        /// </summary>
        protected override bool AllowRowEdit { get { return false; } }

        protected override void LoadData()
        {
            uddFactors.DataSource = Data4UC.GetEFTable(null);
            uddFactors.DisplayMember = "ef_value";
            uddFactors.ValueMember = "ef_value";
            base.LoadData();
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "livestock_type", "Livestock", false);
            ShowColumn(band, "amount", "N [head]", false);
            foreach (string key in new string[] { "livestock_category_id", "livestock_id" })
                if (band.Columns.Exists(key)) band.Columns[key].Hidden = true;
            UltraGridColumn column = ShowColumn(band, "ef_value", string.Format("{0}{1}[kg CH4/head/yr]", getText(220), Environment.NewLine), true);
            column.ValueList = uddFactors;
            column.Style = ColumnStyle.DropDown;
            AddFormulaColumn(band, "emissions", "CH4 [Gg/yr]", "[amount] * [ef_value] / 1000000", true);
        }
    }
}
