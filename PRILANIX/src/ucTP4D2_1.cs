using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D2_1: industry sectors with their total organics in wastewater, TOW = P * W *
    /// COD; picking an industry type fills its default W and COD.
    /// </summary>
    public class ucTP4D2_1 : ucTPWorksheetBase
    {
        public ucTP4D2_1(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.2 Industry Sectors and TOWs")
        {
        }

        private readonly UltraDropDown uddIndustries = new UltraDropDown();

        /// <summary>
        /// The industry types with their default W and COD are offered in the sector column.
        /// </summary>
        protected override void LoadData()
        {
            uddIndustries.DataSource = Data4UC.GetEFTable(null);
            uddIndustries.DisplayMember = "industry_type";
            uddIndustries.ValueMember = "industry_type";
            base.LoadData();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            grid.CellListSelect += grid_CellListSelect;
        }

        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key != "sector" || uddIndustries.ActiveRow == null) return;
            e.Cell.Row.Cells["ww_generated"].Value = uddIndustries.ActiveRow.Cells["ww_generated"].Value;
            e.Cell.Row.Cells["cod"].Value = uddIndustries.ActiveRow.Cells["cod"].Value;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            UltraGridColumn column = ShowColumn(band, "sector", getText(1069), true);
            column.ValueList = uddIndustries;
            column.Style = ColumnStyle.DropDown;
            ShowColumn(band, "product", "P [t/yr]", true);
            ShowColumn(band, "ww_generated", "W [m3/t]", true);
            ShowColumn(band, "cod", "COD [kg COD/m3]", true);
            AddFormulaColumn(band, "tow", string.Format("{0}{1}(TOWi){1}(kg COD/yr)", getText(1073), Environment.NewLine), "[product] * [ww_generated] * [cod]", true);
        }
    }
}
