/*
 * Shows a worksheet grid in which each row takes an industry sector, a treatment type, total
 * organics in wastewater, sludge removed, an emission factor and recovered methane, and the grid
 * computes row emissions as ((A - B) * C) - D with a summed footer. The constructor builds the two
 * dropdowns and subscribes to colour and language events. OnUCActivate then loads the dropdown
 * sources through Data4UC and hands the control to Data4UC.FillData. The grid layout and all
 * translated texts are read through Data4UC, so it must be assigned before the grid is bound or
 * the language changes. OnUCDeactivate removes the event subscriptions.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP4D2_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Properties

        /// <summary>
        /// Translator exposed through the Translator property; the texts in this control are read
        /// through Data4UC instead.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// Dropdown used as the value list of the "sector" column; its data source is the emission
        /// factor table loaded in OnUCActivate.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Dropdown used as the value list of the "treatment_type" column, filled from the
        /// worksheet's treatment type table.
        /// </summary>
        private UltraDropDown uddTreatmentType;

        /// <summary>
        /// Data provider for translations, dropdown tables, the gas list and the grid data; every
        /// getText call and SelectedGas depends on it being set.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Flag that stays true while OnUCActivate assigns dropdown sources and is cleared before
        /// FillData runs.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Source of the colour scheme and language events this control subscribes to.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Both dropdowns are created here, before any layout event can fire, because
        /// grid_InitializeLayout assigns them as column value lists.
        /// </summary>
        public ucTP4D2_T2(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            this.Initialization = false;
            this.EventDistributor = eventDistributor;

            // The handler attached here sets the display and value members once the dropdown gets
            // its data source.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += EmmisionFactors_InitializeLayout;

            this.uddTreatmentType = new UltraDropDown();
            this.uddTreatmentType.InitializeLayout += this.uddTreatmentType_InitializeLayout;

            // Colors
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;

            // Language
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Static texts come first, then the grid group captions, the footer caption and the
        /// dropdown headers.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Applies the new scheme to the main grid and to both dropdowns; each is checked for null
        /// before use.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null) UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (EmissionFactors != null) UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            if (this.uddTreatmentType != null) UltraUtilities.ApplyStyle2Grid(this.uddTreatmentType, e);
        }

        #endregion Constructor

        #region Public properties

        /// <summary>
        /// Cleared by the constructor; set true only during the first part of OnUCActivate.
        /// </summary>
        public bool Initialization { get { return initialization; } set { initialization = value; } }
        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }

        public ITranslator Translator { get { return trans; } set { trans = value; } }

        /// <summary>
        /// Datasource for Industry sector combo box.
        /// </summary>
        public UltraDropDown EmissionFactors { get { return (emissionFactors); } set { emissionFactors = value; } }

        public UltraGrid Grid { get { return (grid); } }
        /// <summary>
        /// This worksheet has no fuel type combo box, so callers always get null.
        /// </summary>
        public ComboBox FuelTypes { get { return (null); } }
        /// <summary>
        /// There is no gas combo box either; callers always get null.
        /// </summary>
        public ComboBox GasWTS { get { return (null); } }

        public Button BtnRowSave { get { return btnRowSave; } }
        public Button BtnDelRows { get { return btnDelSelRows; } }
        public Button BtnUncertainties { get { return btnUncertainties; } }

        public String Sector { get { return lblSector.Text; } }
        /// <summary>
        /// Incoming text is trimmed before display, so the value must not be null.
        /// </summary>
        public String Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public String Sheet { get { return lblSheet.Text; } }
        public String SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        /// <summary>
        /// Header captions are rebuilt on every read, so they follow the current language; the
        /// numeric ids are passed unchanged to Data4UC.getText.
        /// </summary>
        private string IndustrySectors { get { return getText(1069); } }
        private string TreatmentType { get { return getText(1066); } }
        /// <summary>
        /// Places the translated label, then the symbol and the unit on separate lines, e.g.
        /// "&lt;label&gt;\n(TOWi)\n(kg COD/yr)"; {1} is the text and {0} is the newline.
        /// </summary>
        private string TotalTOW { get { return String.Format("{1}{0}(TOWi){0}(kg COD/yr)", Environment.NewLine, getText(1073)); } }
        private string SludgeRemoved { get { return String.Format("{1}{0}(Si){0}(kg COD/yr)", Environment.NewLine, getText(1081)); } }
        private string EmissionFactor { get { return String.Format("{1}{0}(EFi){0}(kg CH4/kg COD)", Environment.NewLine, getText(1082)); } }
        private string Recovered { get { return String.Format("{1}{0}(Ri){0}(kg CH4/yr)", Environment.NewLine, getText(1083)); } }
        private string Emissions { get { return String.Format("{1}{0}(CH4){0}(kg CH4/yr)", Environment.NewLine, getText(1084)); } }

        #endregion Public properties

        #region Grid initialization

        /// <summary>
        /// Builds a three-tier group header, because column headers are hidden. The top tier has
        /// the letters A to E plus blank groups, the middle tier has the translated captions, and
        /// the bottom tier holds the columns. The bound table must contain record_id, sector,
        /// treatment_type, tow, sludge_removed, ef_value, recovered, documentation, a_nk and e_nk,
        /// or the column lookups throw.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // A fixed add row stays at the top, so new records are entered above the existing
            // ones.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top-tier groups; the letters match the symbols in the formula shown over the
            // emissions column.
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Middle-tier groups carry the translated captions, and setGridHeaderTexts refreshes
            // them by these keys.
            e.Layout.Bands[0].Groups.Add("grpIS1", IndustrySectors);
            e.Layout.Bands[0].Groups["grpIS1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpTT1", TreatmentType);
            e.Layout.Bands[0].Groups["grpTT1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpTOW1", TotalTOW);
            e.Layout.Bands[0].Groups["grpTOW1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("grpS1", SludgeRemoved);
            e.Layout.Bands[0].Groups["grpS1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEF1", EmissionFactor);
            e.Layout.Bands[0].Groups["grpEF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpR1", Recovered);
            e.Layout.Bands[0].Groups["grpR1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"]; 
            e.Layout.Bands[0].Groups.Add("grpE1", Emissions);
            e.Layout.Bands[0].Groups["grpE1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Bottom-tier groups are blank except grpE2, which shows the formula; every bound
            // column is placed into one of them.
            e.Layout.Bands[0].Groups.Add("grpIS2", "");
            e.Layout.Bands[0].Groups["grpIS2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpIS1"];
            e.Layout.Bands[0].Groups.Add("grpTT2", "");
            e.Layout.Bands[0].Groups["grpTT2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTT1"];
            e.Layout.Bands[0].Groups.Add("grpTOW2", "");
            e.Layout.Bands[0].Groups["grpTOW2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTOW1"];
            e.Layout.Bands[0].Groups.Add("grpS2", "");
            e.Layout.Bands[0].Groups["grpS2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpS1"];
            e.Layout.Bands[0].Groups.Add("grpEF2", "");
            e.Layout.Bands[0].Groups["grpEF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF1"];
            e.Layout.Bands[0].Groups.Add("grpR2", "");
            e.Layout.Bands[0].Groups["grpR2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpR1"];
            e.Layout.Bands[0].Groups.Add("grpE2", "E = [(A-B)*C]-D");
            e.Layout.Bands[0].Groups["grpE2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["sector"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpIS2"];
            // Entries in the sector column are chosen from the emission factor dropdown, whose
            // value member is industry_type.
            e.Layout.Bands[0].Columns["sector"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["treatment_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTT2"];
            e.Layout.Bands[0].Columns["treatment_type"].ValueList = this.uddTreatmentType;
            e.Layout.Bands[0].Columns["tow"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTOW2"];
            e.Layout.Bands[0].Columns["tow"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // The four input columns share the ef_value tag and a minimum of 0, so negative inputs
            // fall outside the column range.
            e.Layout.Bands[0].Columns["tow"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["tow"].MinValue = 0;
            e.Layout.Bands[0].Columns["sludge_removed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpS2"];
            e.Layout.Bands[0].Columns["sludge_removed"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["sludge_removed"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["sludge_removed"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF2"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["recovered"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpR2"];
            e.Layout.Bands[0].Columns["recovered"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["recovered"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["recovered"].MinValue = 0;
                       
            // emissions column
            UltraGridColumn col = e.Layout.Bands[0].Columns.Add("emissions");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE2"];
            col.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            col.Tag = UltraUtilities.ColumnTag.total_gg;
            // Worked example: tow 1000, sludge_removed 200, ef_value 0.25 and recovered 50 give
            // ((1000 - 200) * 0.25) - 50 = 150 kg CH4/yr. Recovered can exceed the product, so the
            // result can be negative.
            col.Formula = "(([tow] - [sludge_removed]) * [ef_value]) - [recovered]";
            // An editor button on the emissions cell calls grid_Emissions_NK_Click for the active
            // row.
            UltraUtilities.AddNKButtonControl2Column(col, this.grid_Emissions_NK_Click);

            // Action buttons are created in the documentation group; the raw documentation and
            // both NK flag columns are then hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc2"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Sums the computed emissions over all rows; the "{0}" format shows the bare number.
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            UltraUtilities.ApplyStyle2Grid(this.Grid);

            // Sets the label height of the middle tier to 80 pixels so the three-line captions
            // fit.
            e.Layout.Bands[0].Groups["grpIS1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
        }

        /// <summary>
        /// Runs for each row as it is bound or refreshed. The list object is cast to DataRowView,
        /// so the grid must be bound to a DataTable or DataView, and the a_nk and e_nk values are
        /// passed as strings to reapply the NK and error state.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView data = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, data.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Updates the a_nk and e_nk flags of the active row, then deactivates the active cell so
        /// it leaves edit mode.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "a_nk", "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated == true)
                this.Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Updates only e_nk on the active row; the active cell is then deactivated so the cell
        /// editor closes.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated == true)
                this.Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Before focus leaves a cell, passes the cell and the row's current NK flags to the shared
        /// handler; this needs an active row.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["a_nk"].Value.ToString(), this.Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Check if row already exists in grid. If it exists error message is displayed and edit mode is cancelled.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit keeps the old value, so there is nothing to check.
            if (e.CancellingEditOperation)
                return;
            // Only the sector column is checked for duplicates; the other columns may repeat
            // across rows.
            if (this.Grid.ActiveCell.Column.Key == "sector")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, null, null);
            }
        }

        #endregion Grid initialization

        #region Worksheet control implementation

        /// <summary>
        /// Actions issued after user control is choosen
        /// </summary>
        public void OnUCActivate()
        {
            // The flag stays set while the dropdown sources are replaced below.
            Initialization = true;

            // Listeners learn the gas for this sheet before any data is loaded.
            this.raiseSelectedGasChanged(new GasArgs() { SelectedGas = this.SelectedGas });

            // Passing null here requests the emission factor table as a whole; it feeds the sector
            // dropdown.
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);

            // The cast yields null if the returned worksheet is of another type, and the next line
            // would then throw.
            ws4D2_T2 worksheet = Data4UC.GetWorksheet("worksheet_4D2_t2") as ws4D2_T2;
            this.uddTreatmentType.DataSource = worksheet.GetTreatmentTypeTable();

            // Cleared before FillData, so that work is not done while the flag is set.
            Initialization = false;
            Data4UC.FillData(this);
        }

        public void OnUCDeactivate()
        {
            // Removes the handlers added in the constructor; the control stops reacting to colour
            // and language changes after this.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Only the save button changes state, and the designer keeps that button hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        #endregion Worksheet control implementation

        #region Translations

        /// <summary>
        /// The id overload fetches texts by number; the Control overload fetches the text for a
        /// given control.
        /// </summary>
        private string getText(System.Int32 id) { return this.Data4UC.getText(id); }
        private string getText(Control ctrl) { return this.Data4UC.getText(ctrl); }

        #endregion Translations

        #region Event handlers
        #region DropDown event handlers

        /// <summary>
        /// Initialize layout for EmmisionFactors dropdown.
        /// </summary>
        private void EmmisionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Rows display and store the same industry_type field, so the grid cell holds the
            // sector name itself.
            EmissionFactors.DisplayMember = "industry_type";
            EmissionFactors.ValueMember = "industry_type";

            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].Columns["industry_type"].Width = 200;

            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors);
        }

        /// <summary>
        /// The treatment type table must have group, treatment_type and comment columns. Cells with
        /// equal group values are merged, and long texts wrap within 200-pixel columns.
        /// </summary>
        private void uddTreatmentType_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.uddTreatmentType.DisplayMember = "treatment_type";
            this.uddTreatmentType.ValueMember = "treatment_type";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["group"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["group"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["group"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["treatment_type"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["treatment_type"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["treatment_type"].Width = 200;
            e.Layout.Bands[0].Columns["comment"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["comment"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["comment"].Width = 200;
            // Header captions are set here and again on every language change through
            // changeDynamicTexts.
            this.setTreatmentTypeColumnTexts(this.uddTreatmentType.DisplayLayout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(this.uddTreatmentType);            
        }
        #endregion DropDown event handlers
        #endregion Event handlers

        #region Language handlers

        /// <summary>
        /// Legend labels get a trailing ": " after their translated text; the time series button is
        /// looked up by id, the others by control.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);

            this.lblLegendSector.Text = String.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", this.getText(this.lblLegendSheet));

            this.gbxData.Text = this.getText(this.gbxData);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnTSEntry.Text = this.getText(1242);
            this.btnDelSelRows.Text = this.getText(this.btnDelSelRows);
        }

        /// <summary>
        /// A language change may arrive before the grid or dropdown layout exists, so each step
        /// first checks that the bands, groups or columns are present.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 && this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);

                // Firing InitializeRow again makes grid_InitializeRow reapply the NK and error
                // state to every row.
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                    // Refresh header of all rows
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            }

            if (this.uddTreatmentType.DisplayLayout != null && this.uddTreatmentType.DisplayLayout.Bands != null && this.uddTreatmentType.DisplayLayout.Bands.Count > 0 && this.uddTreatmentType.DisplayLayout.Bands[0].Columns != null && this.uddTreatmentType.DisplayLayout.Bands[0].Columns.Count > 0)
                this.setTreatmentTypeColumnTexts(this.uddTreatmentType.DisplayLayout.Bands[0].Columns);
        }

        #region Private methods

        /// <summary>
        /// Uses the same group keys as grid_InitializeLayout; a missing key would throw here.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpIS1"].Header.Caption = IndustrySectors;
            gc["grpTT1"].Header.Caption = TreatmentType;
            gc["grpTOW1"].Header.Caption = TotalTOW;
            gc["grpS1"].Header.Caption = SludgeRemoved;
            gc["grpEF1"].Header.Caption = EmissionFactor;
            gc["grpR1"].Header.Caption = Recovered;
            gc["grpE1"].Header.Caption = Emissions;

        }

        private void setTreatmentTypeColumnTexts(ColumnsCollection cc)
        {
            // The group column header is always blank; only the other two columns are translated.
            cc["group"].Header.Caption = "";
            cc["treatment_type"].Header.Caption = this.getText(1078);
            cc["comment"].Header.Caption = this.getText(1079);
        }

        #endregion Private methods

        #endregion Language handlers

        #region IGasControl Members

        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Raised only when at least one handler is attached.
        /// </summary>
        private void raiseSelectedGasChanged(GasArgs e)
        {
            if (this.SelectedGasChanged != null)
                this.SelectedGasChanged(this, e);
        }

        /// <summary>
        /// Read from the gas list on each access, so it follows any change in Data4UC.MngGas.
        /// </summary>
        public Gas SelectedGas { get { return Data4UC.MngGas.GetItem(2); } }

        #endregion

        /// <summary>
        /// Static texts are set when the control loads; dynamic texts wait for the grid layout and
        /// a language event.
        /// </summary>
        private void ucTP2A2_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();
        }

        /// <summary>
        /// The dialog is modal; once it closes, OnUCActivate reloads the dropdown sources and the
        /// grid data so edits made in the dialog show up.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            OnUCActivate();
        }


    }
}
