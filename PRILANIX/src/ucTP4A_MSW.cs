using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4A_MSW: municipal solid waste per year (population, waste per capita, fraction
    /// disposed to SWDS, composition) of the waste composition type chosen here; the methane
    /// correction factor sheet follows this choice.
    /// </summary>
    public class ucTP4A_MSW : ucTP4AWasteBase
    {
        private readonly ComboBox cbxSelection = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(560, 18), Size = new Size(200, 21) };
        private IpccDataTable industrial;

        public ucTP4A_MSW(IEventDistributor eventDistributor)
            : base(eventDistributor, "4.A Activity Data")
        {
            gbxData.Controls.Add(cbxSelection);
            cbxSelection.SelectionChangeCommitted += (sender, e) => LoadData();
            Grid.AfterRowUpdate += (sender, e) =>
            {
                if (industrial != null && Grid.DataSource == industrial)
                    Data4UC.GetWorksheet(ShrItems.Worksheet).SaveIpccDataTable(industrial);
            };
        }

        /// <summary>
        /// The waste composition type chosen on this sheet.
        /// </summary>
        public WasteCompositionType SelectedWasteCompositionType
        {
            get { return cbxSelection.SelectedItem as WasteCompositionType; }
        }

        /// <summary>
        /// Fills the composition types once, then binds the worksheet's rows: the industrial waste rows
        /// for industrial waste, else the MSW rows. The industrial rows are kept year by year as the MSW
        /// rows are, since the calculation joins both.
        /// </summary>
        protected override void LoadData()
        {
            if (cbxSelection.Items.Count == 0)
            {
                Data4WasteUC.WasteCompositionTypes.LoopAndExecute((WasteCompositionType type) => { cbxSelection.Items.Add(type); });
                cbxSelection.DisplayMember = "Name";
                if (cbxSelection.Items.Count > 0)
                    cbxSelection.SelectedIndex = 0;
            }
            Data4UC.FillData(this);
            ws4A_MSW worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_MSW;
            if (worksheet == null)
                return;
            industrial = new IpccDataTable();
            worksheet.InitializeIndustrialDataTable(industrial);
            worksheet.FillIndustrialWorksheetData(industrial);
            industrial.AcceptChanges();
            if (SelectedWasteCompositionType != null && SelectedWasteCompositionType.Id == 2)
            {
                Grid.DataSource = null;
                Grid.DataSource = industrial;
                return;
            }
            foreach (UltraGridRow row in Grid.Rows)
            {
                if (row.Cells.Exists("row_type") && Equals(row.Cells["row_type"].Value, ws4A_MSW.MswRowType.mswDefaultValues))
                {
                    row.Cells["waste_per_capita"].ValueList = RegionalList(worksheet.GetMswWastePerCapita(), d => d.SubregionId, d => d.CountryCode, d => d.DefaultValue);
                    row.Cells["perc_to_swds"].ValueList = RegionalList(worksheet.GetMswDisposedToSWDS(), d => d.SubregionId, d => d.CountryCode, d => d.DefaultValue);
                    System.Collections.Generic.List<MSWComposition> compositions = new System.Collections.Generic.List<MSWComposition>(worksheet.GetMswCompositions());
                    foreach (WasteComponents component in new WasteComponents[] { WasteComponents.FoodWaste, WasteComponents.Paper, WasteComponents.Wood, WasteComponents.Textiles, WasteComponents.Other })
                        row.Cells[CompositionColumn(component)].ValueList = RegionalList(compositions.FindAll(d => d.ComponentId == (int)component), d => d.SubregionId, d => string.Empty, d => d.DefaultValue);
                }
            }
        }

        /// <summary>
        /// The IPCC defaults of the subregions of the country's region (and of the country itself) for the
        /// "IPCC Regional Defaults" row, shown as "subregion: value".
        /// </summary>
        private ValueList RegionalList<T>(System.Collections.Generic.IEnumerable<T> defaults, System.Func<T, int> subregionId, System.Func<T, string> countryCode, System.Func<T, double> value)
        {
            ValueList list = new ValueList();
            foreach (Subregion subregion in Data4WasteUC.WasteDefaultParameterProvider.GetSubregions())
            {
                if (subregion.RegionId != ShrItems.Country.Region.Id)
                    continue;
                foreach (T item in defaults)
                {
                    if (subregionId(item) == subregion.Id && (countryCode(item) == string.Empty || countryCode(item) == ShrItems.Country.Code))
                        list.ValueListItems.Add(value(item), subregion.SubregionName + (countryCode(item) == string.Empty ? "" : " (" + countryCode(item) + ")") + ": " + value(item));
                }
            }
            return list;
        }

        /// <summary>
        /// The column of the "IPCC Regional Defaults" row that takes a component's default share (Table 2.3
        /// gives none for garden waste and nappies).
        /// </summary>
        private static string CompositionColumn(WasteComponents component)
        {
            switch (component)
            {
                case WasteComponents.FoodWaste: return "food";
                case WasteComponents.Paper: return "paper";
                case WasteComponents.Wood: return "wood";
                case WasteComponents.Textiles: return "textile";
                default: return "other";
            }
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
            {
                if (column.Key == "row_type" || column.Key == "record_id")
                    column.Hidden = true;
                else if (column.Key == "w_year" || column.Key == "year" || column.Key == "row_label")
                    column.CellActivation = Activation.NoEdit;
                else if (Utilities.IsNumeric(column.DataType))
                    column.MinValue = 0;
            }
            SetCaptions(band);
        }
    }
}
