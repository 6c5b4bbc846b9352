/*
 * Runs one worksheet: an editable grid where each row's emissions are computed as A * B * C * D in
 * kg and then converted to Gg, with a gas combo box that limits both the grid rows and a shared
 * drop-down of factor values. Data4UC supplies every translated text, the gas list, the factor
 * table and the grid data, so it must be assigned before the Load event, which fills the static
 * texts and the gas list. OnUCActivate then loads the data and selects a gas, and each gas
 * selection reloads the factor drop-down and refilters the grid. Language, colour scheme and GWP
 * type changes arrive through handlers attached in the constructor and detached again by
 * OnUCDeactivate.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP2G2b : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private fields

        /// <summary>
        /// Stored and returned by the Translator property only; the texts shown here are all
        /// fetched through Data4UC instead.
        /// </summary>
        private ITranslator trans;

        /// <summary>
        ///  Drop down that contains EmissionFactors
        /// </summary>
        private UltraDropDown emissionFactors;

        //used as interface between WS and Special format UC
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization; while true, the SelectedGas setter raises
        /// SelectedGasChanged even when the same gas is assigned again.
        /// </summary>
        private Boolean initialization;
        /// <summary>
        /// Taken from the Utilities singleton in the constructor and not read anywhere else in this
        /// control.
        /// </summary>
        private Utilities util;
        /// <summary>
        /// Backing field for SelectedGas; null until the first gas is chosen, and the factor column
        /// headers fall back to texts without a formula while it is null.
        /// </summary>
        private Gas selectedGas;

        #endregion
        #region Private properties

        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        #endregion
        public ucTP2G2b(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // Must run first, because the rest of the constructor attaches a handler to cbxGas and
            // sets its DisplayMember, and cbxGas only exists after this call.
            InitializeComponent();

            //get the utilities singleton instance once
            util = Utilities.Instance;

            EventDistributor = eventDistributor;
            // Starts false so that assigning the first gas raises SelectedGasChanged only because
            // the value differs from null.
            Initialization = false;
            // The drop-down is built here, before the grid is bound, because grid_InitializeLayout
            // assigns it as the value list of the three factor columns.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // These three subscriptions are removed again in OnUCDeactivate; until then every
            // colour, language or GWP type change reaches this control.
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
            SharedItems.Instance.GwpType.GwpTypeChanged += new GwpType.GwpTypeChangedEventHandler(GwpType_GwpTypeChanged);

            cbxGas.SelectedIndexChanged += new EventHandler(cbxGas_SelectedIndexChanged);
            // The combo box holds Gas objects, so their FullName property is the text shown to the
            // user.
            cbxGas.DisplayMember = "FullName";
        }

        /// <summary>
        /// In terms of Switched GWP all SF6 Reference Manual sheets need to be refilled since they use GasIds instead of GroupIds
        /// Therefore, refill Gas combobox and redraw itself
        /// </summary>
        private void GwpType_GwpTypeChanged(object sender, EventArgs args)
        {
            // Rebuilding the list clears it, so the previous selection is lost and has to be set
            // again below.
            FillGases();
            // A hidden control only gets the rebuilt list; selecting a gas, which reloads factors
            // and refilters the grid, waits until the control is visible again.
            if (!(this.Visible)) return;
            if (cbxGas.SelectedItem == null)
            {
                // Setting index 0 raises SelectedIndexChanged, which runs the gas handler; this
                // needs at least one gas in the list, otherwise the assignment is out of range.
                cbxGas.SelectedIndex = 0;
                return;
            }
            // The handler ignores its arguments, so calling it directly reapplies the current gas
            // to the new factor table and grid filter.
            cbxGas_SelectedIndexChanged(null, null);
        }

        #region Event handlers

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static texts cover labels and buttons; dynamic texts cover the grid headers that
            // also depend on the selected gas.
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Both grids are restyled with the new preferences; each is checked for null before
            // ApplyStyle2Grid is called.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }

            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        #endregion

        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value member are both ef_value, so choosing a drop-down row writes that
            // numeric value straight into the grid cell.
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";
            // AutoFree row sizing with multi-line cells lets long remarks wrap onto several lines
            // instead of being cut off.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;

            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // These columns only serve as filter keys in applyFilter, so they are hidden from the
            // user but have to stay in the table.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["process_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["factor_type"].Hidden = true;

            e.Layout.Bands[0].Columns["ef_value"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["ef_value"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            // A fixed width for the remark column so wrapped text has room; the value column only
            // sizes to its contents.
            e.Layout.Bands[0].Columns["remark"].Width = 300;

            // Headers are set here on first layout and again by changeDynamicTexts when the
            // language changes.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            // A null event argument makes ApplyStyle2Grid use the current style rather than a
            // changed preference.
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }


        /// <summary>
        /// Used to indicate if the spreadsheet is initializing
        /// </summary>
        public Boolean Initialization
        {
            // A plain flag with no side effects on its own; its only effect is inside the
            // SelectedGas setter.
            get { return this.initialization; }
            set { this.initialization = value; }
        }

        /// <summary>
        /// Used to interact with a IWorksheetDAO
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            // Every getText call, gas lookup, factor table request and data load goes through this
            // object, so reading texts before it is set fails.
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        /// <summary>
        /// Sets the Translator
        /// </summary>
        public ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        /// <summary>
        /// Returns the drop down with EmissionFactors
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        /// <summary>
        /// Returns the Grid
        /// </summary>
        public UltraGrid Grid
        {
            // Read-only view of the designer grid, used by the NK click handlers, the gas filter
            // and the text refresh.
            get { return this.grid2G2b; }
        }

        #region interface tbdec

        /// <summary>
        /// Interface only
        /// </summary>
        public ComboBox FuelTypes
        {
            // Returns null because this sheet has no fuel type selector; callers of the interface
            // must allow for null.
            get { return null; }
        }

        /// <summary>
        /// Interface only
        /// </summary>
        public ComboBox GasWTS
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the Save button
        /// </summary>
        public Button BtnRowSave
        {
            // The button's Enabled state is switched by SetControls.
            get { return this.btnRowSave; }
        }

        /// <summary>
        /// Interface only
        /// </summary>
        public Button BtnDelRows
        {
            // Returns null because this sheet has no delete-rows button; callers must allow for
            // null.
            get { return null; }
        }

        /// <summary>
        /// Returns the Uncertainties button
        /// </summary>
        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }
        #endregion

        #region interface tbdec

        /// <summary>
        /// Returns the text of the lblSector
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        /// <summary>
        /// Returns de text of the lblCategory
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            // Leading and trailing blanks are trimmed before display; a null value throws, since
            // Trim is called on it.
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Returns the text of the lblSheet
        /// </summary>
        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        /// <summary>
        /// Returns the text of the lblSubCategory
        /// </summary>
        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // Trimmed like Category, with the same requirement that the value is not null.
            set { lblSubCategory.Text = value.Trim(); }
        }

        #endregion

        /// <summary>
        /// The properties from here to NotEstimated build header and label texts from numeric text
        /// ids, so they change with the current language each time they are read.
        /// </summary>
        private string ProcessDescription
        {
            get { return getText(460); }
        }

        private string Activity
        {
            // Caption on two lines: the first text, a line break, then the second text in
            // parentheses, for example "Text455" newline "(Text459)".
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(455), getText(459)); }
        }

        private string UseFactor
        {
            get
            {
                // Without a gas there is no formula to prefix, so only the translated caption and
                // its unit are shown.
                if (SelectedGas == null)
                {
                    return string.Format("{1}{0}({2})", Environment.NewLine, getText(456), getText(162));
                }
                // With a gas whose Formulae is "SF6" this gives "SF6 Text456" newline "(Text162)".
                return string.Format("{1} {2}{0}({3})", Environment.NewLine,
                    SelectedGas.Formulae, getText(456), getText(162));
            }
        }

        private string ChargeFactor
        {
            get
            {
                if (SelectedGas == null)
                {
                    return string.Format("{1}{0}(kg/{2})", Environment.NewLine,
                        getText(457), getText(458));
                }
                // The formula appears twice, both in the caption and inside the unit, for example
                // "SF6 Text457" newline "(kg SF6/Text458)".
                return string.Format("{1} {2}{0}(kg {1}/{3})", Environment.NewLine,
                    SelectedGas.Formulae, getText(457), getText(458));
            }
        }

        private string EmissionFactor
        {
            get
            {
                if (SelectedGas == null)
                {
                    return string.Format("{1}{0}({2})", Environment.NewLine,
                        getText(220), getText(162));
                }
                // Same pattern as UseFactor with a different caption id, for example "SF6 Text220"
                // newline "(Text162)".
                return string.Format("{1} {2}{0}({3})", Environment.NewLine,
                    SelectedGas.Formulae, getText(220), getText(162));
            }
        }

        private string DefaultValue
        {
            get { return getText(452); }
        }

        private string Emissions
        {
            // Emissions in kg head column E; EmissionsGg uses the same caption with Gg for column
            // F.
            get { return string.Format("{1}{0}(kg)", Environment.NewLine, getText(311)); }
        }

        private string EmissionsGg
        {
            get { return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(311)); }
        }

        private string Remark
        {
            get { return getText(144); }
        }

        private string NK
        {
            get { return getText(202); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        private string Confidential
        {
            get { return getText(238); }
        }

        private string NotOccuring
        {
            get { return getText(239); }
        }

        private string IncludedElsewhere
        {
            get { return getText(237); }
        }

        private string NotEstimated
        {
            get { return getText(214); }
        }

        /// <summary>
        /// Performs the initialization of the grid present in the sheet
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Rows and cells show error info, which SetNKAndErrorToRow in grid_InitializeRow
            // relies on to mark bad values.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // The row set is fixed by the data source: users cannot add or delete rows, only edit
            // values.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Group layout lets column headers be replaced by a stack of nested groups, which is
            // why the plain column headers are hidden.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            //Create groups
            e.Layout.Bands[0].Groups.Add("grpProcess", "");
            // Top header row holds the column letters A to F that the formulas in the bottom row
            // refer to.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            //Create subgroups for headers
            e.Layout.Bands[0].Groups.Add("grpColProcess", ProcessDescription);
            e.Layout.Bands[0].Groups.Add("grpColA", Activity);
            e.Layout.Bands[0].Groups.Add("grpColB", UseFactor);
            e.Layout.Bands[0].Groups.Add("grpColC", ChargeFactor);
            e.Layout.Bands[0].Groups.Add("grpColD", EmissionFactor);
            e.Layout.Bands[0].Groups.Add("grpColE", Emissions);
            e.Layout.Bands[0].Groups.Add("grpColF", EmissionsGg);
            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            // Each caption group sits under its letter group, giving letter above caption.
            e.Layout.Bands[0].Groups["grpColProcess"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProcess"];
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups["grpColD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups["grpColF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            //Create subgroups
            e.Layout.Bands[0].Groups.Add("fProcess", "");
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups.Add("fD", "");
            // Bottom header row shows the formulas for the two computed columns; the other bottom
            // groups are empty and only hold the columns.
            e.Layout.Bands[0].Groups.Add("fE", "E = A * B * C * D");
            e.Layout.Bands[0].Groups.Add("fF", "F = E / 10^6");
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            // Each formula group hangs under its caption group, and the data columns are then
            // placed in these bottom groups.
            e.Layout.Bands[0].Groups["fProcess"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColProcess"];
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColD"];
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColF"];
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            //Set visibility
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // Both ids are needed as filter keys (gas in applyGasFilterToGrid, process type in
            // grid_InitializeRow and grid_BeforeCellActivate) but are hidden.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["process_type_id"].Hidden = true;

            //Set parent groups to columns and other properties
            e.Layout.Bands[0].Columns["process_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fProcess"];
            e.Layout.Bands[0].Columns["process_type"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            // The process description is read-only and greyed, so only the numeric inputs can be
            // edited.
            e.Layout.Bands[0].Columns["process_type"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["quantity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["quantity"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // A text editor with a notation key button on the right; clicking it runs
            // grid_Activity_NK_Click for the active row.
            Infragistics.Win.EditorWithText EWTNK = new Infragistics.Win.EditorWithText();
            Infragistics.Win.UltraWinEditors.EditorButton NKbutton = new Infragistics.Win.UltraWinEditors.EditorButton();
            NKbutton.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            NKbutton.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click);
            EWTNK.ButtonsRight.Add(NKbutton);
            e.Layout.Bands[0].Columns["quantity"].Editor = EWTNK;
            e.Layout.Bands[0].Columns["quantity"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            // Tags mark the role of each column for the shared UltraUtilities routines.
            e.Layout.Bands[0].Columns["quantity"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Negative activity values are not accepted by the column.
            e.Layout.Bands[0].Columns["quantity"].MinValue = 0;

            e.Layout.Bands[0].Columns["uf_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["uf_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // All three factor columns share the single EmissionFactors drop-down;
            // grid_BeforeCellActivate filters it to the right factor type before each edit.
            e.Layout.Bands[0].Columns["uf_value"].ValueList = EmissionFactors;
            // Only this factor column gets the custom formula value converter with English as its
            // language.
            e.Layout.Bands[0].Columns["uf_value"].FormulaValueConverter = new CustomFormulaValueConverter(eLanguageID.EN);
            e.Layout.Bands[0].Columns["uf_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["uf_value"].MinValue = 0;
            // The use factor is limited to the range 0 to 1, the charge factor only to values of
            // at least 0, and the emission factor to 0 to 4.
            e.Layout.Bands[0].Columns["uf_value"].MaxValue = 1;

            e.Layout.Bands[0].Columns["cf_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["cf_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["cf_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["cf_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["cf_value"].MinValue = 0;

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].MaxValue = 4;

            //Create non database columns
            UltraGridColumn acolTotal = e.Layout.Bands[0].Columns.Add("emissions");
            acolTotal.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            acolTotal.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            acolTotal.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Product of the four inputs, for example 2 * 0.5 * 3 * 1 gives 3 kg.
            acolTotal.Formula = "[quantity] * [uf_value] * [cf_value] * [ef_value]";
            acolTotal.Tag = UltraUtilities.ColumnTag.total;

            UltraGridColumn acolTotalGg = e.Layout.Bands[0].Columns.Add("emissions_gg");
            acolTotalGg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            acolTotalGg.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            acolTotalGg.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Converts kg to Gg, so the 3 kg of the example becomes 0.000003 Gg.
            acolTotalGg.Formula = "[emissions] / 1000000";
            acolTotalGg.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            acolTotalGg.Tag = UltraUtilities.ColumnTag.total_gg;
            // The Gg column gets its own notation key button, handled by grid_Emissions_NK_Click
            // for emissions only.
            Infragistics.Win.EditorWithText ET = new Infragistics.Win.EditorWithText();
            Infragistics.Win.UltraWinEditors.EditorButton T = new Infragistics.Win.UltraWinEditors.EditorButton();
            T.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            T.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Emissions_NK_Click);
            ET.ButtonsRight.Add(T);
            acolTotalGg.Editor = ET;
            acolTotalGg.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

            //Add columns to last column header group
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // These columns hold the notation keys and documentation for each row; their values
            // are read by the handlers but not shown as columns.
            e.Layout.Bands[0].Columns["q_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //Summary for emission columns
            e.Layout.Bands[0].Summaries.Add("sum_quantity", SummaryType.Sum, e.Layout.Bands[0].Columns["quantity"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_quantity"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            // The footer caption is a translated text fetched for the grid control itself and
            // refreshed by changeDynamicTexts.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            UltraUtilities.ApplyStyle2Grid(Grid, null);
            // Fixed label heights give the multi-line caption of column A, and the group below it,
            // enough room.
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 40);
        }

        /// <summary>
        /// Performs the initialization of each row. 
        /// Only rows of process type 10 can set the Use factor
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            //Get process type id
            Int32 processTypeId = Convert.ToInt32(e.Row.Cells["process_type_id"].Value);
            // Process type 10 is the only one whose use factor is editable; any other row has that
            // cell disabled, greyed and tagged skip for the shared routines.
            if (processTypeId != 10)//Unitary
            {
                e.Row.Cells["uf_value"].Activation = Activation.Disabled;
                e.Row.Cells["uf_value"].Appearance.BackColor = System.Drawing.Color.LightGray;
                e.Row.Cells["uf_value"].Tag = UltraUtilities.ColumnTag.skip;
            }

            //Colour error cells
            System.Data.DataRowView drv = (System.Data.DataRowView)e.Row.ListObject;
            // Uses the row's two notation keys and the underlying data row to mark cells that
            // carry a notation key or an error.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["q_nk"].Value as String, e.Row.Cells["e_nk"].Value as String);
        }

        private void grid_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            // The three factor columns share one drop-down, so before a factor cell opens its list
            // is narrowed to the selected gas, the matching factor letter (U, C or E) and this
            // row's process type. This needs a selected gas, and the process type value must be a
            // boxed Int32 for the cast.
            if (e.Cell.Column.Key == "uf_value")
            {
                applyFilter(EmissionFactors.DisplayLayout.Bands[0], (Int32)e.Cell.Row.Cells["process_type_id"].Value, 'U', SelectedGas.Id);
            }
            else if (e.Cell.Column.Key == "cf_value")
            {
                applyFilter(EmissionFactors.DisplayLayout.Bands[0], (Int32)e.Cell.Row.Cells["process_type_id"].Value, 'C', SelectedGas.Id);
            }
            else if (e.Cell.Column.Key == "ef_value")
            {
                applyFilter(EmissionFactors.DisplayLayout.Bands[0], (Int32)e.Cell.Row.Cells["process_type_id"].Value, 'E', SelectedGas.Id);
            }
        }
        private void grid_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Lets the shared routine handle the cell being left, passing the current row's two
            // notation keys.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["q_nk"].Value as String, Grid.ActiveRow.Cells["e_nk"].Value as String);
        }

        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            // Runs the activity notation key action on the active row, then ends editing of the
            // active cell so the change shows.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "q_nk", "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            // Same as the activity button, but only for the emission notation key.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Performs actions when uc is loaded
        /// </summary>
        private void ucTP2G2b_Load(object sender, EventArgs e)
        {
            // Both calls read through Data4UC, so it has to be assigned before the control is
            // loaded.
            changeStaticTexts();
            FillGases();
        }

        /// <summary>
        /// What happens when the UC is activated
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            Initialization = false;
            // Loads the grid data for this worksheet; the gas selection is applied after it so its
            // filter covers the fresh rows.
            Data4UC.FillData(this);

            if (cbxGas.SelectedItem == null)
            {
                // Selecting the first gas raises SelectedIndexChanged, which runs the gas handler;
                // an empty gas list makes this assignment out of range.
                cbxGas.SelectedIndex = 0;
                return;
            }
            // A gas was already selected, so the handler is called directly to reload factors and
            // refilter the newly loaded rows.
            cbxGas_SelectedIndexChanged(null, null);
        }

        //Release resources
        public void OnUCDeactivate()
        {
            // Detaches the handlers added in the constructor; the cbxGas handler stays attached.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
            SharedItems.Instance.GwpType.GwpTypeChanged -= GwpType_GwpTypeChanged;
        }

        /// <summary>
        /// This event is triggered when another Gas is chosen
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The gas is set first because changeDynamicTexts builds headers from its formula and
            // the factor table request needs its id; a null item would make that request fail.
            SelectedGas = cbxGas.SelectedItem as Gas;
            changeDynamicTexts();//Records have been change. So, update grid texts
            // The drop-down is unbound before the table for the new IPCC code and gas is bound to
            // it.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams
            {
                IpccCode = Data4UC.SelectedIPCCCategory.IpccCode,
                GasId = SelectedGas.Id
            });
            // Hides grid rows belonging to other gases.
            applyGasFilterToGrid(SelectedGas.Id);
        }

        /// <summary>
        /// Enables or disables the save button
        /// </summary>
        /// <param name="enabled">Sets if enabled or disabled</param>
        public void SetControls(Boolean enabled)
        {
            // Only Enabled is changed; the button's visibility is left as the designer set it.
            this.btnRowSave.Enabled = enabled;
        }

        private string getText(int id)
        {
            // Both overloads delegate to Data4UC, one by numeric text id and one by control.
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        private void changeStaticTexts()
        {
            // Each legend label gets the translated text followed by ": ".
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = String.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", getText(this.lblLegendSheet));

            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnRowSave.Text = getText(this.btnRowSave);

            lblGas.Text = getText(this.lblGas);
            // This button's text comes from a numeric id rather than from the control.
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// This updates the grid titles/texts according to the current language
        /// </summary>
        private void changeDynamicTexts()
        {
            // Each step is guarded because this can run before the grid has a layout, bands or
            // rows, for example on a language change before data is loaded.
            if (Grid != null)
            {
                //Update columngroup headers
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null
                    && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null
                    && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Reloading row data makes the cells show current values after the header
                    // change.
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }

                //Update summary footer
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
            // The factor headers are only set once the drop-down has been bound and has columns.
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null
                   && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null
                   && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Uses the same caption group keys that grid_InitializeLayout created; a missing key
            // fails here.
            gc["grpColProcess"].Header.Caption = ProcessDescription;
            gc["grpColA"].Header.Caption = Activity;
            gc["grpColB"].Header.Caption = UseFactor;
            gc["grpColC"].Header.Caption = ChargeFactor;
            gc["grpColD"].Header.Caption = EmissionFactor;
            gc["grpColE"].Header.Caption = Emissions;
            gc["grpColF"].Header.Caption = EmissionsGg;
        }

        private void applyGasFilterToGrid(Int16 gasId)
        {
            // Skips filtering when the grid has no layout yet.
            if (Grid == null || Grid.DisplayLayout == null || Grid.DisplayLayout.Bands[0] == null)
                return;
            //apply gas filter to the grid
            if (Grid.DisplayLayout.Bands[0].Columns.Exists("gas_id"))
            {
                FilterCondition fc = null;
                // Existing conditions are cleared first so only rows of the new gas remain, rather
                // than conditions piling up across gas changes.
                Grid.DisplayLayout.Bands[0].ColumnFilters["gas_id"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, gasId);
                Grid.DisplayLayout.Bands[0].ColumnFilters["gas_id"].FilterConditions.Add(fc);
            }
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["ef_value"].Header.Caption = DefaultValue;
            cc["remark"].Header.Caption = Remark;
        }

        /// <summary>
        /// Apply filters to emission factors for this category
        /// </summary>
        /// <param name="factorType">U for use factor, C for charge factor, E for emission factor</param>
        private void applyFilter(UltraGridBand ugb, Int32 processTypeId, Char factorType, Int16 gasId)
        {
            // An unbound drop-down has no columns, so nothing is filtered until a factor table has
            // been loaded.
            if (ugb.Columns.Count > 0)
            {
                FilterCondition fc = null;

                //Set filter to gas_id for this row
                ugb.ColumnFilters["gas_id"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, gasId);
                ugb.ColumnFilters["gas_id"].FilterConditions.Add(fc);

                //Set filter to factor_type
                ugb.ColumnFilters["factor_type"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, factorType);
                ugb.ColumnFilters["factor_type"].FilterConditions.Add(fc);

                //Set filter for process_type_id
                ugb.ColumnFilters["process_type_id"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, processTypeId);
                ugb.ColumnFilters["process_type_id"].FilterConditions.Add(fc);
            }
        }
        #region Implementation of IGasControl
        /// <summary>
        /// SelectedGasChanged event implementation
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        private void RaiseSelectedGasChanged(Gas gas)
        {
            // Nothing is raised when there are no subscribers.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs
                {
                    SelectedGas = gas
                });
            }
        }

        public Gas SelectedGas
        {
            get { return selectedGas; }
            private set
            {
                // Raises the event only when the gas differs by the != operator, or on every
                // assignment while Initialization is true.
                if (selectedGas != value || Initialization)
                {
                    selectedGas = value;
                    RaiseSelectedGasChanged(selectedGas);
                }
            }
        }
        #endregion

        /// <summary>
        /// Fills in the Gas combobox
        /// </summary>
        private void FillGases()
        {
            //populate gases combobox
            cbxGas.Items.Clear();
            // Each gas yielded by the loop is added only if the current GWP type has a value for
            // its id, so the list can shrink or grow after a GWP type change.
            Data4UC.MngGas.LoopAndExecute("GroupId", (gas) =>
            {
                //Only add if GWP value available
                if (SharedItems.Instance.GwpType.HasGwpValue(gas.Id))
                    cbxGas.Items.Add(gas);
            }, new object[] { (Int16)7 }, new object[] { (Int16)5 });
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is given this control and the shared worksheet.
            FormTimeseriesDataEntry formTimeSeries = new FormTimeseriesDataEntry(this,
                SharedItems.Instance.Worksheet);

            // Modal: the next line only runs after the dialog has closed.
            formTimeSeries.ShowDialog(this);
            // Reloads the grid and reapplies the gas so that values entered in the dialog are
            // shown.
            OnUCActivate();
        }
    }
}
