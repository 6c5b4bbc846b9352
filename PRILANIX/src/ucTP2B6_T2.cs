/*
 * A Windows Forms worksheet control for entering plant and product rows in an UltraGrid. Each row
 * holds an amount, a carbon content and a carbon oxidation value, and a formula column turns these
 * into CO2 emissions in Gg. The host sets Data4UC before the control loads, because every label
 * and header text is looked up through Data4UC.getText. The host then calls OnUCActivate, which
 * raises SelectedGasChanged and calls Data4UC.FillData(this). Color and language events from the
 * shared distributor are subscribed in the constructor and removed in OnUCDeactivate. Edits that
 * would repeat a plant and product pair already in the grid go through a duplicate check when the
 * edit ends.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    /// <summary>
    /// UserControl shows 2.B.6 - Titanium Dioxide Production - Tier 2
    /// </summary>
    public class ucTP2B6_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Stored and returned through Translator for the host; text lookups in this class go
        /// through Data4UC rather than this field.
        /// </summary>
        private ITranslator trans;

        /// <summary>
        /// Return common variables for all worksheets
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Set flag to avoid unwanted event threatment.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Disposed in Dispose only when it is not null; the designer code below never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox gbxWorksheet;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxData;
        private Button btnUncertainties;
        private Button btnDelSelRows;
        /// <summary>
        /// Bound grid whose band gets its grouped headers, the computed em_gg column, sums and sort
        /// order in grid_InitializeLayout.
        /// </summary>
        private UltraGrid grid;
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        private Button btnTSEntry;
        private Label lblLegend;

        /// <summary>
        /// Event distributor for shared events between controls.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public ucTP2B6_T2(IEventDistributor eventDistributor)
        {
            // Must run first so the controls, the grid event wiring and the Load handler exist
            // before anything touches them.
            InitializeComponent();

            // Starts false; OnUCActivate sets it true only while SelectedGasChanged is raised.
            Initialization = false;

            EventDistributor = eventDistributor;
            // These subscriptions are made once here and removed in OnUCDeactivate, and nothing in
            // this class adds them again.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static texts come first, then the grid headers and rows, so both follow the new
            // language.
            changeStaticTexts();

            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Grid may have no layout yet when the scheme changes, and EmissionFactors returns
            // null for this worksheet.
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);

            if (EmissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }

        /// <summary>
        /// The specific UserControl should always have this method.
        /// When the UC is selected/activate in the WS selector
        /// This method will be call by the Host Form.
        /// </summary>
        public void OnUCActivate()
        {
            // The flag is true only for the duration of the event, so code reading Initialization
            // from a SelectedGasChanged handler sees the initialization phase. It is reset before
            // FillData runs.
            Initialization = true;
            raiseSelectedGasChanged(new GasArgs() { SelectedGas = SelectedGas });
            Initialization = false;

            // Runs after the gas event, so handlers have already seen the CO2 gas when data is
            // filled.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// The specific UserControl should always have this method.
        /// When the UC is deselect/deactivate in the WS selector
        /// This method will be call by the Host Form.
        /// </summary>
        public void OnUCDeactivate()
        {
            // After this the control no longer reacts to color or language changes until it is
            // constructed again.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        
        
        #region IWorksheetUC Members

        /// <summary>
        /// get/set flag to avoid unwanted event threatment.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Return common variables for all worksheets
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        /// <summary>
        /// This method should be added to all specific UCs.
        /// Inside the IFormWorksheet the IData4UC will be set
        /// with an different ITranslator object. 
        /// For example for the Information Systems the ITranslator
        /// will have the Project context.
        /// </summary>
        public ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        /// <summary>
        /// This worksheet has no emission factor dropdown, so the getter returns null. FuelTypes
        /// and GasWTS below also return null.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return null; }
        }

        public UltraGrid Grid
        {
            get { return grid; }
        }

        public ComboBox FuelTypes
        {
            get { return null; }
        }

        public ComboBox GasWTS
        {
            get { return null; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// Holds Delete rows button
        /// </summary>
        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // Trim is called on the value, so a null value throws NullReferenceException.
            set { lblCategory.Text = value.Trim(); }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }
        #endregion

        #region Properties

        private string LegendPlant
        {
            get
            {
                // Each legend calls getText on every read, so it reflects the current language.
                // Data4UC must be set before any legend is read.
                return getText(1764);
            }
        }
        
        private string LegendProduct
        {
            get
            {
                return getText(1781);
            }
        }
        
        private string LegendAmount
        {
            get
            {
                // The format places the translated text first, then a newline, then the unit. For
                // a text "X" the result is "X", a new line, then "(GJ)".
                return string.Format("{1}{0}(GJ)", Environment.NewLine, getText(1782)); // actvt_data
            }
        }
        
        private string LegendCarbonContent
        {
            get
            {
                return string.Format("{1}{0}(kg C/GJ)", Environment.NewLine, getText(1783)); // ef_value
            }
        }
        
        private string LegendCarbonOxidation
        {
            get
            {
                // The unit is also a translated text (id 162), not a fixed string.
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(1784), getText(162)); // ef_value
            }
        }
        
        private string LegendCO2EmissionsGg
        {
            get
            {
                return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(163)); // total_gg
            }
        }
        #endregion

        #region Grid stuff

        /// <summary>
        /// Grid's initialize layout method. Creates and arrange DataBand columns and their groups in required structure.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Errors from the data source are shown per row and per cell, and new rows are added
            // through a fixed row at the top.
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // GroupLayout nests the headers in four levels: a lettered group (grpX) holds a legend
            // group (colX), which holds a formula or unit group (fX), which holds the data column.
            // Column headers are hidden so these group headers replace them.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            {
                e.Layout.Bands[0].Groups.Add("grp1", "");
                e.Layout.Bands[0].Groups.Add("grpA", "A");
                e.Layout.Bands[0].Groups.Add("grpB", "B");
                e.Layout.Bands[0].Groups.Add("grpC", "C");
                e.Layout.Bands[0].Groups.Add("grpD", "D");
                e.Layout.Bands[0].Groups.Add("grpE", "E");
                e.Layout.Bands[0].Groups.Add("grpDoc", "");

                // Create column model
                e.Layout.Bands[0].Groups.Add("col1", LegendPlant);
                e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                // Gives the plant legend header a fixed height of 100 so the multi-line legends
                // above the other columns fit on the same level.
                e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
                e.Layout.Bands[0].Groups.Add("colA", LegendProduct);
                e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
                e.Layout.Bands[0].Groups.Add("colB", LegendAmount);
                e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
                e.Layout.Bands[0].Groups.Add("colC", LegendCarbonContent);
                e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
                e.Layout.Bands[0].Groups.Add("colD", LegendCarbonOxidation);
                e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
                e.Layout.Bands[0].Groups.Add("colE", LegendCO2EmissionsGg);
                e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
                e.Layout.Bands[0].Groups.Add("colDoc", "");
                e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

                // Create cell model
                e.Layout.Bands[0].Groups.Add("f1", "");
                e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
                e.Layout.Bands[0].Groups.Add("fA", "");
                e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
                e.Layout.Bands[0].Groups.Add("fB", "(i)");
                e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
                e.Layout.Bands[0].Groups.Add("fC", "(i)");
                e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
                e.Layout.Bands[0].Groups.Add("fD", "(i)");
                e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
                // Header text matches the em_gg formula set further down.
                e.Layout.Bands[0].Groups.Add("fE", "E = B*C*D*44/12 / 10^6");
                e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
                e.Layout.Bands[0].Groups.Add("fDoc", "");
                e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];
            }

            // The record key stays in the data source but is hidden from the user.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            //dropdown is put to separate collection so it may be used elsewhere also (i.e. in other WS)
            if (!e.Layout.ValueLists.Exists("products"))
            {
                e.Layout.ValueLists.Add("products");
                e.Layout.ValueLists["products"].ValueListItems.Add("Titanium Slag");
                e.Layout.ValueLists["products"].ValueListItems.Add("Synthetic Rutile");
                e.Layout.ValueLists["products"].ValueListItems.Add("Rutile TiO2");
            }
            
            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["plant"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["product"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            // DropDownValidate limits product entries to the items of the "products" list.
            e.Layout.Bands[0].Columns["product"].Style = ColumnStyle.DropDownValidate;
            e.Layout.Bands[0].Columns["product"].ValueList = e.Layout.ValueLists["products"];

            e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["amount"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Amounts below 0 are rejected; the NK button added next calls grid_Activity_NK_Click.
            e.Layout.Bands[0].Columns["amount"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["amount"], grid_Activity_NK_Click);

            e.Layout.Bands[0].Columns["carbon_content"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["carbon_content"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["carbon_content"].MinValue = 0;
            e.Layout.Bands[0].Columns["carbon_content"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["carbon_oxidation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["carbon_oxidation"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["carbon_oxidation"].MinValue = 0;
            // Oxidation is limited to the range 0 to 1.
            e.Layout.Bands[0].Columns["carbon_oxidation"].MaxValue = 1;
            e.Layout.Bands[0].Columns["carbon_oxidation"].Tag = UltraUtilities.ColumnTag.ef_value;

            // Unbound column filled by the formula. Example: amount 1000 GJ, carbon content 20 kg
            // C/GJ and oxidation 1 give 1000*20*1 = 20000 kg C. Multiplying by 44/12 gives about
            // 73333 kg CO2, and dividing by 10^6 gives about 0.0733 Gg.
            UltraGridColumn em_gg = e.Layout.Bands[0].Columns.Add("em_gg");
            em_gg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            em_gg.CellAppearance.BackColor = Color.LightGreen;
            em_gg.CellAppearance.TextHAlign = HAlign.Center;
            em_gg.Formula = "([amount] * [carbon_content] * [carbon_oxidation] * (44/12)) / 1000000";
            em_gg.Tag = UltraUtilities.ColumnTag.total_gg;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], grid_Emissions_NK_Click);

            // Action buttons are placed in the fDoc group; the documentation and NK code columns
            // stay in the band but are hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Column totals for amount and emissions; the "{0}" format shows the raw sum with no
            // number formatting.
            e.Layout.Bands[0].Summaries.Add("sum_amount", SummaryType.Sum, e.Layout.Bands[0].Columns["amount"], SummaryPosition.Right);
            e.Layout.Bands[0].Summaries["sum_amount"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.Right);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            UltraUtilities.ApplyStyle2Grid(grid, null);

            // Rows are sorted ascending by plant and then by product; false means not descending.
            e.Layout.Bands[0].SortedColumns.Add("plant", false);
            e.Layout.Bands[0].SortedColumns.Add("product", false);
        }
        
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Passes the underlying DataRow and both NK codes. The string casts need the a_nk and
            // e_nk cell values to be strings or null.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, (string)e.Row.Cells["a_nk"].Value, (string)e.Row.Cells["e_nk"].Value);
        }

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // After the activity NK state is applied to the active row, the active cell is
            // deactivated.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Same pattern as the activity button, but only the e_nk code is passed.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        private void grid2B2_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Needs an active row, and ToString needs the a_nk and e_nk values to be non-null.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        // Checks duplicities in grid
        // http://stackoverflow.com/questions/3923599/check-for-duplicates-in-data-source-of-ultrawingrid
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit (for example Escape) keeps the old value, so no duplicate check is
            // needed.
            if (e.CancellingEditOperation) return;

            // Only the two key columns, plant and product, can create a duplicate pair.
            if (Grid.ActiveCell.Column.Key == "plant" || Grid.ActiveCell.Column.Key == "product")
            {
                // The duplicate test is passed as a delegate, and text id 1785 is the message
                // shown when it finds a match.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, hasDuplicateRow, getText(1785));
            }
        }

        private bool hasDuplicateRow(UltraGridCell cell)
        {
            // Every data row is compared except the edited row itself, matched by Index. ToLower
            // makes the comparison case-insensitive, so "Plant A" with "Rutile TiO2" matches
            // "plant a" with "rutile tio2".
            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (row.Index != cell.Row.Index && cell.Row.Cells["plant"].Text.ToLower() == row.Cells["plant"].Text.ToLower()
                    && cell.Row.Cells["product"].Text.ToLower() == row.Cells["product"].Text.ToLower())
                {
                    return true;
                }
            }

            // Also returned for an empty grid or when the edited row is the only row.
            return false;
        }

        private void grid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            // Moves the saved row to its place in the plant and product sort set in
            // InitializeLayout.
            e.Row.RefreshSortPosition();
        }
        
        /// <summary>
        /// Only the save button is affected, and the designer keeps that button hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        #endregion

        #region Language

        private string getText(int id)
        {
            // Both overloads throw NullReferenceException if Data4UC has not been set.
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Set label holding controls that contain static text
        /// </summary>
        private void changeStaticTexts()
        {
            // The legend labels get a ": " suffix and the delete button gets "...", so the
            // translated source texts carry neither.
            gbxWorksheet.Text = getText(gbxWorksheet);

            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            // These two controls take numbered texts instead of the control-based lookup used
            // above.
            btnTSEntry.Text = getText(1242);
            lblLegend.Text = getText(1786);
        }

        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                // Each level is checked because a language change can arrive before the grid has a
                // layout or band groups.
                UltraGridBand gridBand = Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 ? Grid.DisplayLayout.Bands[0] : null;
                if (gridBand != null && gridBand.Groups != null && gridBand.Groups.Count > 0)
                {
                    setGridHeaderTexts(gridBand.Groups);
                }

                // redraw grid rows (need for generated texts)
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // FireInitializeRow runs grid_InitializeRow again for every row, which
                    // rebuilds the texts it sets.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // The keys must match the group keys created in grid_InitializeLayout.
            gc["col1"].Header.Caption = LegendPlant;
            gc["colA"].Header.Caption = LegendProduct;
            gc["colB"].Header.Caption = LegendAmount;
            gc["colC"].Header.Caption = LegendCarbonContent;
            gc["colD"].Header.Caption = LegendCarbonOxidation;
            gc["colE"].Header.Caption = LegendCO2EmissionsGg;
        }
        #endregion


        /// <summary>
        /// Raised when the UC is activated.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        private void raiseSelectedGasChanged(GasArgs e)
        {
            // Raised only when there are subscribers, with this control as the sender.
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, e);
        }

        /// <summary>
        /// Implementation of IGasControl interface.
        /// Returns Gas instance that is used on current tab.
        /// </summary>
        public Gas SelectedGas // Implementation of IGasControl interface property
        {
            get
            {
                // Always the CO2 entry looked up by "Formulae", whatever row is active.
                return Data4UC.MngGas.GetItem("Formulae", "CO2");
            }
        }

        #region Events
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            // Texts are set on Load, so Data4UC must already be assigned when the control is first
            // shown.
            changeStaticTexts();
        }
        #endregion

        /// <summary>
        /// Opens Timeseries data entry form.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Opened modally; after it closes, OnUCActivate raises the gas event again and reloads
            // through Data4UC.FillData.
            var dataEntryForm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dataEntryForm.ShowDialog(this);

            OnUCActivate();
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the distributor subscriptions are left
            // as they are.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the save button is created disabled and hidden, the delete button
        /// disabled, and the legend text is read from resources.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTP2B6_T2));
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.lblLegend = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxWorksheet
            // 
            this.gbxWorksheet.Controls.Add(this.lblLegendSector);
            this.gbxWorksheet.Controls.Add(this.lblSector);
            this.gbxWorksheet.Controls.Add(this.lblLegendSubcategory);
            this.gbxWorksheet.Controls.Add(this.gbxData);
            this.gbxWorksheet.Controls.Add(this.lblSubCategory);
            this.gbxWorksheet.Controls.Add(this.lblCategory);
            this.gbxWorksheet.Controls.Add(this.lblSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendCategory);
            this.gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxWorksheet.Location = new System.Drawing.Point(0, 0);
            this.gbxWorksheet.Name = "gbxWorksheet";
            this.gbxWorksheet.Size = new System.Drawing.Size(767, 392);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            // 
            // lblLegendSector
            // 
            this.lblLegendSector.AutoSize = true;
            this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSector.Location = new System.Drawing.Point(8, 16);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new System.Drawing.Size(48, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSector.Location = new System.Drawing.Point(103, 16);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new System.Drawing.Size(184, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Industrial Processes and Product Use";
            // 
            // lblLegendSubcategory
            // 
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            // 
            // gbxData
            // 
            this.gbxData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxData.Controls.Add(this.lblLegend);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.grid);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(473, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 36;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(338, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 15;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid.DisplayLayout.Appearance = appearance1;
            this.grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(6, 19);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(743, 223);
            this.grid.TabIndex = 9;
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid_AfterRowUpdate);
            this.grid.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid2B2_BeforeCellDeactivate);
            this.grid.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid_BeforeExitEditMode);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(164, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(23, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(209, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "2.B.6 - Titanium Dioxide Production - Tier 2";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(90, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Chemical Industry";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(34, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "1 of 1";
            // 
            // lblLegendSheet
            // 
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSheet.Location = new System.Drawing.Point(8, 64);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new System.Drawing.Size(44, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendCategory.Location = new System.Drawing.Point(8, 32);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new System.Drawing.Size(61, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            // 
            // lblLegend
            // 
            this.lblLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLegend.ForeColor = System.Drawing.Color.Red;
            this.lblLegend.Location = new System.Drawing.Point(7, 243);
            this.lblLegend.Name = "lblLegend";
            this.lblLegend.Size = new System.Drawing.Size(742, 30);
            this.lblLegend.TabIndex = 37;
            this.lblLegend.Text = resources.GetString("lblLegend.Text");
            // 
            // ucTP2B6_T2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2B6_T2";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2B2_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
