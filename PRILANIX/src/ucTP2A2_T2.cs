/*
 * Shows an editable Infragistics grid of lime production per plant and lime type, and computes CO2
 * emissions for each row with grid formulas: tonnes are produced × EF1 × EF2 × two correction
 * factors, and Gg are tonnes / 1000. The host sets Data4UC and then calls OnUCActivate, which
 * reloads the shared emission-factor dropdown for the gas with id 1 and asks Data4UC to fill the
 * grid. grid_InitializeLayout then builds a three-row group header and attaches the dropdowns.
 * Each row keeps correction-factor objects in hidden columns; dialogs edit them, and their values
 * are copied into visible numeric columns. Texts come from Data4UC by id and are reapplied on
 * language changes reported by the event distributor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    public partial class ucTP2A2_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        private ITranslator trans;
        /// <summary>
        /// A single dropdown serves both ef_value1 and ef_value2. grid_BeforeCellActivate switches
        /// its display and value member each time one of those cells is activated.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Texts, the gas manager, the EF table and the grid data all come from here without a null
        /// check. It must be set before Load runs, because Load calls changeStaticTexts, which
        /// calls getText.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Set to true only while OnUCActivate raises SelectedGasChanged and replaces the
        /// emission-factor data source, and set back to false before FillData runs.
        /// </summary>
        private bool initialization;
        /// <summary>
        /// Bound to the lime_type column. grid_AfterCellUpdate expects the cell value stored
        /// through ValueMember "Instance" to be a LimeType object.
        /// </summary>
        private UltraDropDown uddLimeType;

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public IData4WorksheetUC Data4UC
        {
            set { data4UC = value; }
            get { return data4UC; }
        }

        public ITranslator Translator
        {
            set { trans = value; }
            get { return trans; }
        }

        /// <summary>
        /// Holds the distributor passed to the constructor, so OnUCDeactivate can detach the same
        /// handlers the constructor attached.
        /// </summary>
        private IEventDistributor EventDistributor
        {
            set;
            get;
        }

        public UltraDropDown EmissionFactors
        {
            set { emissionFactors = value; }
            get { return emissionFactors; }
        }

        public UltraGrid Grid { get { return grid; } }
        /// <summary>
        /// There are no fuel or gas combo boxes on this worksheet, so both interface properties
        /// return null.
        /// </summary>
        public ComboBox FuelTypes { get { return null; } }
        public ComboBox GasWTS { get { return null; } }
        public Button BtnRowSave { get { return btnRowSave; } }
        public Button BtnDelRows { get { return btnDelSelRows; } }
        public Button BtnUncertainties { get { return btnUncertainties; } }
        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// Input is trimmed before it is shown. Because Trim is called on the value, a null value
        /// throws here.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        /// <summary>
        /// Legend texts are rebuilt from Data4UC on every read, so reading them again after a
        /// language change yields the new language. setGridHeaderTexts relies on this.
        /// </summary>
        private string LegendPlantName { get { return getText(1764); } }
        private string LegendLimeType { get { return getText(177); } }
        /// <summary>
        /// In the format, {0} is the line break, {1} the label and {2} the unit. For example, label
        /// "X" and unit "Y" give "X", then a new line, then "(Y)".
        /// </summary>
        private string LegendLimeProduced { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(178), getText(261)); } }
        /// <summary>
        /// The "EF1" prefix sits on its own line, then the label, then the unit as a ratio of two
        /// texts in parentheses.
        /// </summary>
        private string LegendEmissionFactor1 { get { return string.Format("EF1{0}{1}{0}({2}/{3})", Environment.NewLine, getText(1765), getText(160), getText(1766)); } }
        private string LegendEmissionFactor2 { get { return string.Format("EF2{0}{1}{0}({2}/{3})", Environment.NewLine, getText(1767), getText(1766), getText(180)); } }
        private string LegendCorrectionFactor1 { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1768), getText(1755)); } }
        private string LegendCorrectionFactor2 { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1769), getText(1755)); } }
        private string LegendCO2Emissions { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(160)); } }
        private string LegendCO2EmissionsGg { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(165)); } }
        private string Remark { get { return getText(144); } }
        private string LegendSRatio { get { return getText(503); } }
        private string LegendDefaultValue { get { return getText(506); } }

        /// <summary>
        /// InitializeComponent must run first so the grid and buttons exist. eventDistributor is
        /// dereferenced here, so it must not be null.
        /// </summary>
        public ucTP2A2_T2(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            Initialization = false;
            EventDistributor = eventDistributor;
            EmissionFactors = new UltraDropDown();
            // The layout handler is attached before any DataSource is set. The handler therefore
            // runs when OnUCActivate binds the EF table.
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmmisionFactors_InitializeLayout);

            // events
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            // These handlers stay attached until OnUCDeactivate removes them. Only this
            // constructor attaches them.
            EventDistributor.LanguageChanged += OnLanguageChanged;

            uddLimeType = new UltraDropDown();
            uddLimeType.InitializeLayout += new InitializeLayoutEventHandler(uddLimeType_InitializeLayout);
            // The lime types are copied into a List and wrapped in a BindingList, so the dropdown
            // binds to a snapshot taken at construction time.
            uddLimeType.DataSource = new System.ComponentModel.BindingList<LimeType>(new List<LimeType>(Managers.MngLimeType.GetItems()));
        }

        private void uddLimeType_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Column headers are hidden so the dropdown shows only the list of names.
            e.Layout.Bands[0].ColHeadersVisible = false;
            this.uddLimeType.ValueMember = "Instance";
            this.uddLimeType.DisplayMember = "Name";
            // Every column is hidden first and Name is revealed afterwards. Reversing the order
            // would hide Name as well.
            foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn col in e.Layout.Bands[0].Columns) { col.Hidden = true; }
            e.Layout.Bands[0].Columns["Name"].Hidden = false;
            e.Layout.Bands[0].Columns["Name"].Width = 200;
            // Styled with null arguments, the same way the other dropdowns are first styled here.
            uddLimeType.ApplyStyle2Grid(null);
        }

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static label and button texts are updated first, then the grid group headers and EF
            // dropdown headers.
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null) { Grid.ApplyStyle2Grid(e); }
            if (EmissionFactors != null) { EmissionFactors.ApplyStyle2Grid(e); }
            // uddLimeType is assigned in the constructor, so it is styled without the null checks
            // used for the other two grids.
            uddLimeType.ApplyStyle2Grid(e);
        }

        /// <summary>
        /// Builds the header as three group rows: letters A–H on top, translated legends in the
        /// middle, and formulas at the bottom. Bound and added columns are then placed into the
        /// bottom groups.
        /// </summary>
        private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Lets the grid show IDataErrorInfo errors for both rows and cells, which matters
            // because grid_InitializeRow works with the underlying DataRow.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // The add row stays fixed at the top. grid_InitializeTemplateAddRow seeds its
            // correction-factor objects.
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            /******************************************/

            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            // Column headers are hidden, so only the group headers label the columns.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // groups - 1st line

            e.Layout.Bands[0].Groups.Add("grp1", string.Empty);
            // The letters match the formula captions below (G = B*C*D*E*F, H = G/10^3). grp1 and
            // grpDoc are left blank, so the plant and documentation columns carry no letter.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups.Add("grpDoc", string.Empty);

            // groups - 2nd line

            e.Layout.Bands[0].Groups.Add("col1", LegendPlantName);
            // Each middle-row legend group is nested under its top-row letter group. Only col1 is
            // given an explicit label height of 100.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);

            e.Layout.Bands[0].Groups.Add("colA", LegendLimeType); // "Lime Type"
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", LegendLimeProduced); // "Lime Produced\n(t lime)"
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", LegendEmissionFactor1); // "E.F.1\nEmission factor (tonnes CO2 / tonne of lime)"
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("colD", LegendEmissionFactor2);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colE", LegendCorrectionFactor1); //  "Correction Factor 1\n(heat-related)"
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            e.Layout.Bands[0].Groups.Add("colF", LegendCorrectionFactor2); // "Correction Factor 2\n(hydration-related)"
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];

            e.Layout.Bands[0].Groups.Add("colG", LegendCO2Emissions); //  "CO2 Emissions\n(tonnes CO2)"
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];

            e.Layout.Bands[0].Groups.Add("colH", LegendCO2EmissionsGg);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // groups - 3rd line

            e.Layout.Bands[0].Groups.Add("f1", string.Empty);
            // Bottom-row groups hold the actual columns. Only fG and fH show a caption, the
            // formula, and it mirrors the Formula of em_tonne and em_gg.
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", string.Empty);
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", string.Empty);
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", string.Empty);
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            e.Layout.Bands[0].Groups.Add("fD", string.Empty);
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fE", string.Empty);
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];

            e.Layout.Bands[0].Groups.Add("fF", string.Empty);
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];

            e.Layout.Bands[0].Groups.Add("fG", "G = B*C*D*E*F");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];

            e.Layout.Bands[0].Groups.Add("fH", "H = G/10^3");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];

            e.Layout.Bands[0].Groups.Add("fDoc", string.Empty);
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            /**************************************************************/

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Cells are never merged, so adjacent rows with the same plant stay separate even
            // though rows are sorted by plant.
            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["plant"].MergedCellStyle = MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["lime_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            // DropDownList style limits entries to the items of uddLimeType.
            e.Layout.Bands[0].Columns["lime_type"].Style = ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["lime_type"].ValueList = uddLimeType;

            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // The tag marks this column as activity data for UltraUtilities. MinValue rejects
            // negative amounts. The added NK button calls grid_Activity_NK_Click.
            e.Layout.Bands[0].Columns["produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["produced"], new EditorButtonEventHandler(grid_Activity_NK_Click));

            e.Layout.Bands[0].Columns["ef_value1"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            // Both EF columns use the same EmissionFactors dropdown. Which field it lists and
            // writes is decided in grid_BeforeCellActivate.
            e.Layout.Bands[0].Columns["ef_value1"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value1"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value1"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value1"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["ef_value2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["ef_value2"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value2"].MinValue = 0;
            // ef_value2 is held to the range 0..1, while ef_value1 only has a lower bound of 0.
            e.Layout.Bands[0].Columns["ef_value2"].MaxValue = 1;
            e.Layout.Bands[0].Columns["ef_value2"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["cf_lkd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns["cf_lkd"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // The edit button is always visible. Clicking it reaches grid_ClickCellButton, which
            // opens FormCFlkd. The numeric value is then taken from the dialog's data.
            e.Layout.Bands[0].Columns["cf_lkd"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.EditButton;
            e.Layout.Bands[0].Columns["cf_lkd"].CellButtonAppearance.Image = Properties.Resources.edit;
            e.Layout.Bands[0].Columns["cf_lkd"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["cf_lkd"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["c_h"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["c_h"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Same pattern as cf_lkd, but the button opens FormCh and writes ChDbValue.
            e.Layout.Bands[0].Columns["c_h"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.EditButton;
            e.Layout.Bands[0].Columns["c_h"].CellButtonAppearance.Image = Properties.Resources.edit;
            e.Layout.Bands[0].Columns["c_h"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["c_h"].Tag = UltraUtilities.ColumnTag.ef_value;

            // An unbound formula column. For example, produced 1000 × ef_value1 0.75 × ef_value2
            // 0.9 × cf_lkd 1.02 × c_h 0.97 = 750 → 675 → 688.5 → 667.845 tonnes.
            UltraGridColumn column = e.Layout.Bands[0].Columns.Add("em_tonne");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            column.Formula = "[produced] * [ef_value1] * [ef_value2] * [cf_lkd] * [c_h]";
            column.Tag = UltraUtilities.ColumnTag.total;

            // Derived from em_tonne. The 667.845 tonnes from the example becomes 0.667845 in
            // em_gg. This column carries the emissions NK button.
            column = e.Layout.Bands[0].Columns.Add("em_gg");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            column.Formula = "[em_tonne] / 1000";
            column.Tag = UltraUtilities.ColumnTag.total_gg;
            UltraUtilities.AddNKButtonControl2Column(column, new EditorButtonEventHandler(grid_Emissions_NK_Click));
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // These backing columns stay in the bound table but are hidden. a_nk and e_nk are read
            // by the row and cell handlers, and cf_lkd_obj and c_h_obj hold the objects that the
            // dialogs edit.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["cf_lkd_obj"].Hidden = true;
            e.Layout.Bands[0].Columns["c_h_obj"].Hidden = true;

            // summaries

            e.Layout.Bands[0].Summaries.Add("sum_produced", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            // Sums of produced, em_tonne and em_gg are shown as bare numbers with format "{0}",
            // with no label text.
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_tonne", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["em_tonne"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_tonne"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            // sort rows by columns

            e.Layout.Bands[0].SortedColumns.Add("plant", false);
            // Rows are sorted ascending by plant, then by lime type. grid_AfterRowUpdate keeps
            // edited rows in this order.
            e.Layout.Bands[0].SortedColumns.Add("lime_type", false);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

        }

        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // The cast assumes the grid is bound to a DataView or DataTable; another list object
            // type would throw here. This handler runs again for every row when changeDynamicTexts
            // refreshes with FireInitializeRow.
            DataRowView view = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, view.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }

        private void grid_BeforeCellActivate(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
        {
            // Only the two EF columns reconfigure the shared dropdown. Other cells pass through
            // unchanged.
            if (e.Cell.Column.Key == "ef_value1" || e.Cell.Column.Key == "ef_value2")
            {
                string key = e.Cell.Column.Key;
                // ef_value1 lists s_ratio and ef_value2 lists def_content. For example, activating
                // ef_value2 selects def_content, hides s_ratio and shows def_content.
                EmissionFactors.DisplayMember = (key == "ef_value1" ? "s_ratio" : "def_content");
                // Value equals display, so picking an entry writes the shown number straight into
                // the cell.
                EmissionFactors.ValueMember = EmissionFactors.DisplayMember;
                EmissionFactors.DisplayLayout.Bands[0].Columns["s_ratio"].Hidden = (key != "ef_value1");
                EmissionFactors.DisplayLayout.Bands[0].Columns["def_content"].Hidden = (key != "ef_value2");
                // Limits the dropdown rows to those whose lime_type matches the current grid row's
                // lime type.
                UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "lime_type", e.Cell.Row.Cells["lime_type"].Value, true);
            }
        }

        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // A new lime type is pushed into the row's correction-factor objects, so their dialogs
            // see it. If the value is not a LimeType, the objects keep their previous type.
            if (e.Cell.Column.Key == "lime_type")
            {
                var assignMe = e.Cell.Value as LimeType;
                if (assignMe != null)
                {
                    CFlkdData cfc = e.Cell.Row.Cells["cf_lkd_obj"].Value as CFlkdData;
                    if (cfc != null)
                        cfc.LimeType = assignMe;
                    ChData chc = e.Cell.Row.Cells["c_h_obj"].Value as ChData;
                    if (chc != null)
                        chc.LimeType = assignMe;
                }
            }
        }

        private void grid_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            // Clicks on other columns and on disabled cells are ignored.
            if ((e.Cell.Column.Key != "cf_lkd" && e.Cell.Column.Key != "c_h") || e.Cell.Activation == Activation.Disabled)
                return;

            if (e.Cell.Column.Key == "cf_lkd")
            {
                CFlkdData data = e.Cell.Row.Cells["cf_lkd_obj"].Value as CFlkdData;
                // A row without a stored object is skipped silently.
                if (data == null)
                    return;
                // The dialog is not opened until a lime type has been assigned to the object,
                // which grid_AfterCellUpdate does. Until then a warning is shown instead.
                if (data.LimeType == null)
                {
                    MessageBox.Show(getText(1770), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                FormCFlkd formLkd = new FormCFlkd(data);
                DialogResult dr = formLkd.ShowDialog(this);
                // Only OK writes back. Both the object column and its numeric column are
                // overwritten, so the two stay consistent. Cancel leaves the row unchanged.
                if (dr == DialogResult.OK)
                {
                    e.Cell.Row.Cells["cf_lkd_obj"].Value = formLkd.Data;
                    e.Cell.Row.Cells["cf_lkd"].Value = formLkd.Data.CFlkdDbValue;
                    // Clears the text selection in the button cell after the new value is written.
                    e.Cell.SelLength = 0;
                }
            }
            if (e.Cell.Column.Key == "c_h")
            {
                ChData data = e.Cell.Row.Cells["c_h_obj"].Value as ChData;
                if (data == null)
                    return;
                if (data.LimeType == null)
                {
                    MessageBox.Show(getText(1770), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                FormCh formCh = new FormCh(data);
                DialogResult dr = formCh.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    e.Cell.Row.Cells["c_h_obj"].Value = formCh.Data;
                    e.Cell.Row.Cells["c_h"].Value = formCh.Data.ChDbValue;
                    e.Cell.SelLength = 0;
                }
            }
        }

        private void grid_InitializeTemplateAddRow(object sender, Infragistics.Win.UltraWinGrid.InitializeTemplateAddRowEventArgs e)
        {
            // Every new row starts with fresh correction-factor objects, and their numeric values
            // are already filled in, so the emission formula has inputs before any dialog is used.
            CFlkdData cfc = new CFlkdData();
            e.TemplateAddRow.Cells["cf_lkd_obj"].Value = cfc;
            e.TemplateAddRow.Cells["cf_lkd"].Value = cfc.CFlkdDbValue;
            ChData chc = new ChData();
            e.TemplateAddRow.Cells["c_h_obj"].Value = chc;
            e.TemplateAddRow.Cells["c_h"].Value = chc.ChDbValue;
        }

        private void grid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            // Repositions the committed row, so the plant and lime type sort order holds after
            // edits.
            e.Row.RefreshSortPosition();
        }

        #region Interface

        public void OnUCActivate()
        {
            // The flag stays true while the gas event is raised and the EF table is swapped. It is
            // cleared before FillData.
            Initialization = true;
            raiseSelectedGasChanged(new GasArgs() { SelectedGas = SelectedGas });
            // The old binding is cleared before the new table for the selected IPCC category and
            // gas is bound. SelectedGasCategory must be non-null, because IpccCode is read from it
            // without a check.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams {
                IpccCode = Data4UC.SelectedIPCCCategory.IpccCode,
                GasId = SelectedGas.Id});
            Initialization = false;
            // Grid data is loaded only after the EF dropdown has been rebound, so the EF columns
            // get the current factor list.
            Data4UC.FillData(this);
        }

        public void OnUCDeactivate()
        {
            // Detaches the handlers added in the constructor. OnUCActivate does not attach them
            // again.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        public void SetControls(bool enabled)
        {
            // Only the save-row button is toggled. The other buttons keep their state.
            btnRowSave.Enabled = enabled;
        }

        /**************************************************/

        private string getText(int id)
        {
            // Every Legend property and text update passes through here, so Data4UC must be set
            // before any of them is read.
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /**************************************************/

        private void EmmisionFactors_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Runs when EmissionFactors is bound in OnUCActivate. It expects the EF table to
            // contain the columns lime_type, s_ratio, def_content and remark.
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            // Columns size to fit all rows rather than to the dropdown width, and AutoFitStyle is
            // turned off so this sizing is not overridden.
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["lime_type"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["s_ratio"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["def_content"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["remark"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 300;
            // Captions are set in the current language at bind time. changeDynamicTexts updates
            // them later.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            EmissionFactors.ApplyStyle2Grid(null);
        }

        #endregion Interface

        #region Texts

        private void changeStaticTexts()
        {
            // Legend labels get a ": " suffix and the delete button gets "...". Texts are looked
            // up per control, except btnTSEntry, which uses a text id.
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            btnTSEntry.Text = getText(1242);
        }

        private void changeDynamicTexts()
        {
            // The checks let this run before the grid layout has been built. If there are no bands
            // or groups yet, it does nothing for the headers.
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                // Fires InitializeRow for every row again, so grid_InitializeRow reapplies its row
                // settings after a language change.
                if (Grid.Rows != null && Grid.Rows.Count > 0) { Grid.Rows.Refresh(RefreshRow.FireInitializeRow); }
            }
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only the nine middle-row legends are translated. The letter and formula captions are
            // fixed strings.
            gc["col1"].Header.Caption = LegendPlantName;
            gc["colA"].Header.Caption = LegendLimeType;
            gc["colB"].Header.Caption = LegendLimeProduced;
            gc["colC"].Header.Caption = LegendEmissionFactor1;
            gc["colD"].Header.Caption = LegendEmissionFactor2;
            gc["colE"].Header.Caption = LegendCorrectionFactor1;
            gc["colF"].Header.Caption = LegendCorrectionFactor2;
            gc["colG"].Header.Caption = LegendCO2Emissions;
            gc["colH"].Header.Caption = LegendCO2EmissionsGg;
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            // Must cover the same four columns that EmmisionFactors_InitializeLayout formats.
            cc["lime_type"].Header.Caption = LegendLimeType;
            cc["s_ratio"].Header.Caption = LegendSRatio;
            cc["def_content"].Header.Caption = LegendDefaultValue;
            cc["remark"].Header.Caption = Remark;
        }

        #endregion Texts

        #region Selected gas

        /// <summary>
        /// Raised only from OnUCActivate, carrying the gas with id 1.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        private void raiseSelectedGasChanged(GasArgs e)
        {
            // The null check avoids invoking the event when it has no subscribers.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, e);
            }
        }

        public Gas SelectedGas
        {
            // Looks up id 1 from Data4UC.MngGas on every read. OnUCActivate reads it twice.
            get { return Data4UC.MngGas.GetItem((short)1); }
        }

        #endregion Selected gas

        #region NK buttons

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // The active row's NK state is updated through UltraUtilities. The active cell is then
            // deactivated if it is active. This assumes a row is active when the button is
            // clicked.
            UltraUtilities.OnActivityNKClick(grid.ActiveRow, "a_nk", "e_nk");
            if (grid.ActiveCell != null && grid.ActiveCell.Activated)
            {
                grid.ActiveCell.Activated = false;
            }
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Same as the activity NK handler, but only e_nk is passed.
            UltraUtilities.OnEmissionNKClick(grid.ActiveRow, "e_nk");
            if (grid.ActiveCell != null && grid.ActiveCell.Activated)
            {
                grid.ActiveCell.Activated = false;
            }
        }

        #endregion NK buttons

        #region Event handlers, delegates

        private void grid2A2_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Grid and grid refer to the same control. ActiveRow is dereferenced without a check,
            // so a row must be active when a cell deactivates.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, grid.ActiveRow.Cells["a_nk"].Value.ToString(), grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        private void grid2A2_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Cancelled edits skip the duplicate check, so pressing Escape never triggers the
            // warning.
            if (e.CancellingEditOperation)
                return;
            // Only plant and lime_type are checked for duplicates. Together they form the row key
            // and the sort order.
            if (Grid.ActiveCell.Column.Key == "plant" || Grid.ActiveCell.Column.Key == "lime_type")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, hasDuplicateRow, getText(1771));
            }
        }

        private bool hasDuplicateRow(UltraGridCell cell)
        {
            // Compares displayed text in lowercase, so "Plant A" with "Lime" duplicates "plant a"
            // with "lime". Lime type is compared by its displayed name, not by its value. The row
            // being edited is skipped by its index.
            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (row.Index != cell.Row.Index && cell.Row.Cells["plant"].Text.ToLower() == row.Cells["plant"].Text.ToLower() && cell.Row.Cells["lime_type"].Text.ToLower() == row.Cells["lime_type"].Text.ToLower())
                    return true;
            }
            return false;
        }

        private void ucTP2A2_Load(object sender, EventArgs e)
        {
            // Only static texts are set on Load. Grid and EF captions come from the Legend
            // properties when their layouts initialize.
            changeStaticTexts();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry formTS = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            formTS.ShowDialog(this);
            // Reloads the EF table and grid data after the dialog closes, whatever result the
            // dialog returned.
            OnUCActivate();
        }

        #endregion Event handlers, delegates
    }
}
