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
            lblCategory.Text = "Livestock";
        }

        private readonly UltraDropDown uddFactors = new UltraDropDown();

        /// <summary>
        /// The rows follow the livestock of the inventory.
        /// </summary>
        protected override bool AllowRowEdit { get { return false; } }

        protected override void LoadData()
        {
            // The defaults come from the worksheet's own enteric fermentation tables: cattle give
            // ef_value, the other livestock the value for developed countries.
            ws3A1 ws = (ws3A1)Data4UC.GetWorksheet("worksheet_3A1");
            CrateEFParams ceParams = new CrateEFParams { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode };
            IpccEfTable efTable = new IpccEfTable("ef_4_worksheet_3A1");
            ws.InitializeEFTableEntericFermentation(efTable, ceParams);
            ws.fillEFTableEntericFermentation(efTable, ceParams);
            string valueColumn = efTable.Columns.Contains("ef_value") ? "ef_value" : "value_developed";
            uddFactors.DataSource = efTable;
            uddFactors.DisplayMember = valueColumn;
            uddFactors.ValueMember = valueColumn;
            base.LoadData();
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "livestock_type", "Livestock", false);
            ShowColumn(band, "amount", "N [head]", false);
            foreach (string key in new string[] { "livestock_category_id", "livestock_id" })
                if (band.Columns.Exists(key)) band.Columns[key].Hidden = true;
            UltraGridColumn column = ShowColumn(band, "ef_value", string.Format("{0}{1}[kg CH4/head/yr]", getText(NeutralTextId.EmissionFactor), Environment.NewLine), true);
            column.ValueList = uddFactors;
            column.Style = ColumnStyle.DropDown;
            AddFormulaColumn(band, "emissions", "CH4 [Gg/yr]", "[amount] * [ef_value] / 1000000", true);
        }
    }
}
