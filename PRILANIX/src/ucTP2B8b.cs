/*
 * A WinForms user control presents a worksheet grid of ethylene production emissions, for either
 * CO2 or CH4 as chosen in the gas combo box. Committing a gas raises SelectedGasChanged, reloads
 * the feedstock emission-factor drop-down from Data4UC and then asks Data4UC to fill this control,
 * and the grid layout builds its headers, columns and formulas according to the gas. Notation keys
 * kept in the hidden a_nk and e_nk columns decide, row by row, which cells are editable, which
 * icons and tooltips show and which missing-value errors are set. Captions come from
 * Data4UC.getText, and language and colour-scheme events re-apply texts and styles until
 * OnUCDeactivate detaches them. Data4UC must be assigned before the control loads, because
 * loading, layout and every caption read it.
 */
namespace PRILANIX
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinEditors;
    using MimeVex.Common.Events;
    using MimeVex.Common.Events.Args;
    using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

    public partial class ucTP2B8b : System.Windows.Forms.UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {
        /// <summary>
        /// Drop-down created in code, not in the designer; it lists feedstocks with their emission
        /// factors and serves as the value list of the grid's feedstock column.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraDropDown emissionFactors;
        /// <summary>
        /// Data provider behind this control: it supplies texts, the gas manager, the
        /// emission-factor table, the selected gas and category, and fills the grid. Almost every
        /// member dereferences it.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field of Initialization; OnUCActivate sets it to true and then straight back to
        /// false.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Source of the colour-scheme and language events this control reacts to.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Subscriptions made here last until OnUCDeactivate removes them. The geo-factor drop-down
        /// gets its table before any grid layout, so the geo_factor value list already has rows to
        /// show.
        /// </summary>
        public ucTP2B8b(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            Initialization = false;
            EventDistributor = eventDistributor;
            EmissionFactors = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            // The handler is attached by hand because the drop-down is not a designer component.
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(this.EmissionFactors_InitializeLayout);
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

            // SelectionChangeCommitted is raised only for user selections, not programmatic ones,
            // so OnUCActivate calls the handler directly.
            cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
            uddGeoFactor.DataSource = new GeoFactorDataTable();
        }

        private void OnLanguageChanged(object sender, LanguageArgs e) {
            // Static labels are updated first; the dynamic step then rebuilds grid captions and
            // re-runs row initialization so tooltips and errors use the new language.
            changeStaticTexts();
            changeDynamicTexts();
        }


        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
            // Both grids are checked for null because the event can arrive before they exist; each
            // is restyled with the new preferences.
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);

            if (EmissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }

        /// <summary>
        /// Display and value member are both "feedstock", so the grid cell stores the feedstock
        /// name; the factor itself is copied into emission_factor by grid_CellListSelect. The bound
        /// table must have "feedstock" and "ef_value" columns.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            EmissionFactors.DisplayMember = "feedstock";
            EmissionFactors.ValueMember = "feedstock";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            
            e.Layout.Bands[0].ColHeaderLines = 2;
            e.Layout.Bands[0].Columns["feedstock"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["feedstock"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            // The ef_value caption depends on the selected gas, so Data4UC.SelectedGas must
            // already be set when this layout runs.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            // Styled with null preferences here, while OnColorSchemeChanged passes the event's
            // arguments.
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);


        }

        /// <summary>
        /// Re-runs the gas-change path for the combo's current value, reloading the emission-factor
        /// table and the worksheet data; btnTSEntry_Click also calls it after its dialog closes.
        /// </summary>
        public void OnUCActivate() {
            Initialization = true;
            Initialization = false;
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());

            // The geo-factor drop-down is styled here because it has no colour-scheme handler of
            // its own.
            UltraUtilities.ApplyStyle2Grid(uddGeoFactor, null);
        }

        /// <summary>
        /// Removing a new delegate instance works because delegates compare equal by target and
        /// method. Only the constructor subscribes, so after this call the handlers stay detached
        /// even if OnUCActivate runs again.
        /// </summary>
        public void OnUCDeactivate() {
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        /// <summary>
        /// Read-only view of the designer grid; the event handlers below use grid2B8b directly.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get { return grid2B8b; }
        }
        /// <summary>
        /// Exposed so outside code can attach behaviour; inside this control only the save button
        /// is touched, by SetControls.
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }
        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC
        {
            get
            {
                return data4UC;
            }
            set
            {
                data4UC = value;
            }
        }

        public string Sector
        {
            get
            {
                return lblSector.Text;
            }
        }

        /// <summary>
        /// The setter trims the value, so a null assignment throws a NullReferenceException.
        /// </summary>
        public string Category
        {
            get
            {
                return lblCategory.Text;
            }
            set
            {
                lblCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// Fixed English name of the worksheet, while the visible lblSheet text is set per gas in
        /// cbxGas_SelectionChangeCommitted.
        /// </summary>
        public string Sheet
        {
            get
            {
                return "Emissions from Ethylene production";
            }
        }

        public string SubCategory
        {
            get
            {
                return lblSubCategory.Text;
            }
            set
            {
                lblSubCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// Each caption property looks its text up in Data4UC on every read, so headers rebuilt
        /// after a language change pick up the new language.
        /// </summary>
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
        private string NotEstimated
        {
            get { return getText(214); }
        }
        private string Uncertainties
        {
            get { return getText(174); }
        }
        private string Feedstock
        {
            get { return string.Format("{0}", getText(280)); }
        }
        private string EthyleneProduced
        {
            // Builds a two-line header: with a name N and a unit U the result is N, a line break,
            // then "(U)".
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(281), getText(158)); }
        }
        private string EmissionFactor
        {
            get
            {
                // The caption and unit depend on the gas: CO2 takes its unit from a looked-up
                // text, CH4 uses the fixed "kg CH4/" unit. Any other gas gives an empty caption.
                // The grid header and the drop-down's ef_value header both use it.
                if (Data4UC.SelectedGas.Formulae == "CO2") return string.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(282));
                if (Data4UC.SelectedGas.Formulae == "CH4") return string.Format("{1}{0}(kg CH4/{2})", Environment.NewLine, getText(220), getText(282));
                return "";
            }
        }
        private string GeoFactor
        {
            get { return string.Format("{1}{0}(%)", Environment.NewLine, getText(283)); }
        }
        private string Emissions
        {
            get
            {
                // For CH4 the unit is kilograms, which matches the division by 10^6 that turns the
                // CH4 emissions column into Gg.
                if (Data4UC.SelectedGas.Formulae == "CO2") return string.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(160));
                if (Data4UC.SelectedGas.Formulae == "CH4") return string.Format("{1}{0}(kg)", Environment.NewLine, getText(203));
                return "";
            }
        }
        private string EmissionsGg
        {
            get
            {
                // Both gases end in Gg, so the caption fixes the unit after the localized name.
                if (Data4UC.SelectedGas.Formulae == "CO2") return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(163));
                if (Data4UC.SelectedGas.Formulae == "CH4") return string.Format("{1}{0}(Gg CH4)", Environment.NewLine, getText(203));
                return "";
            }
        }
        private string IncludedElsewhere
        {
            get { return getText(237); }
        }
        private string Confidential
        {
            get { return getText(238); }
        }
        private string NotOccuring
        {
            get { return getText(239); }
        }
        private string EFFeedstock
        {
            get { return getText(516);  }
        }

        /// <summary>
        /// Builds a three-tier header through group layout, because column headers are hidden:
        /// letter groups (A to E), caption groups under them (col*), and formula groups (f*) under
        /// those, with each data column placed under its formula group. Every gas-dependent choice
        /// reads Data4UC.SelectedGas when the layout runs.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            // These group keys are used again by setGridHeaderTexts and by the placement code
            // below, so renaming one means changing every lookup.
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            e.Layout.Bands[0].Groups.Add("col1", Feedstock);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("colA", EthyleneProduced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // CO2 uses five letter columns: A produced, B factor, C geographic factor, D emissions
            // and E emissions in Gg. CH4 has no geographic factor, so emissions move to C, Gg to
            // D, and grpE is hidden.
            if (Data4UC.SelectedGas.Formulae == "CO2") {
                e.Layout.Bands[0].Groups.Add("colC", GeoFactor);
                e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

                e.Layout.Bands[0].Groups.Add("colD", Emissions);
                e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

                e.Layout.Bands[0].Groups.Add("colE", EmissionsGg);
                e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            }
            else {
                e.Layout.Bands[0].Groups.Add("colC", Emissions);
                e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

                e.Layout.Bands[0].Groups.Add("colD", EmissionsGg);
                e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
                e.Layout.Bands[0].Groups["grpE"].Hidden = true;
            }

            e.Layout.Bands[0].Groups.Add("colDoc", Remark);
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            if (Data4UC.SelectedGas.Formulae == "CO2") {
                e.Layout.Bands[0].Groups.Add("fC", "");
                e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

                // These formula captions are display text only; the calculations come from the
                // Formula values set further down and must be kept in step with them.
                e.Layout.Bands[0].Groups.Add("fD", "D = A * B * C/100");
                e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

                e.Layout.Bands[0].Groups.Add("fE", "E = D / 10^3");
                e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
           }
            else {
                e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
                e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

                e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
                e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            }

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["feedstock"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["feedstock"].Tag = "ef_value";
            // Choosing a feedstock from this value list raises grid_CellListSelect, which copies
            // the matching factor into emission_factor.
            e.Layout.Bands[0].Columns["feedstock"].ValueList = EmissionFactors;


            e.Layout.Bands[0].Columns["eth_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["eth_produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            // The notation-key button opens the activity dialog; ButtonDisplayStyle.Always keeps
            // it visible outside edit mode.
            EditorWithText editor1 = new EditorWithText();
            EditorButton button1 = new EditorButton();
            button1.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            button1.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            editor1.ButtonsRight.Add(button1);
            e.Layout.Bands[0].Columns["eth_produced"].Editor = editor1;
            e.Layout.Bands[0].Columns["eth_produced"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            // A minimum of 0 stops negative quantities from being entered.
            e.Layout.Bands[0].Columns["eth_produced"].MinValue = 0;

            e.Layout.Bands[0].Columns["emission_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["emission_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["emission_factor"].MinValue = 0;

            if (Data4UC.SelectedGas.Formulae == "CO2") {
                e.Layout.Bands[0].Columns["geo_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
                e.Layout.Bands[0].Columns["geo_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                // For CO2 the geographic factor is picked from uddGeoFactor, whose value member is
                // the numeric factor used by the emissions formula.
                e.Layout.Bands[0].Columns["geo_factor"].ValueList = uddGeoFactor;
                e.Layout.Bands[0].Columns["geo_factor"].MinValue = 0;
            }
            else {
                // For CH4 the column stays in the data but is hidden; grid_InitializeRow still
                // sets its activation.
                e.Layout.Bands[0].Columns["geo_factor"].Hidden = true;
            }



            // An unbound calculated column. For CO2, with A=100, B=2 and C=50, emissions = 100 * 2
            // * 50 / 100 = 100 and emissions_gg = 100 / 1000 = 0.1. For CH4, with A=100 and B=5,
            // emissions = 500 kg and emissions_gg = 500 / 1000000 = 0.0005.
            UltraGridColumn uc1 = e.Layout.Bands[0].Columns.Add("emissions");
            if (Data4UC.SelectedGas.Formulae == "CO2") {
                uc1.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            }
            else {
                uc1.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            }
            uc1.CellAppearance.BackColor = Color.LightGreen;
            uc1.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            if (Data4UC.SelectedGas.Formulae == "CO2") uc1.Formula = "[eth_produced] * [emission_factor] * [geo_factor] / 100";
            else  uc1.Formula = "[eth_produced] * [emission_factor]";

            if (Data4UC.SelectedGas.Formulae == "CO2") {
                uc1 = e.Layout.Bands[0].Columns.Add("emissions_gg");
                uc1.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
                uc1.CellAppearance.BackColor = Color.LightGreen;
                uc1.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                // Dividing by 1000 matches the "E = D / 10^3" caption.
                uc1.Formula = "[emissions] / 1000";

                editor1 = new EditorWithText();
                button1 = new EditorButton();
                button1.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
                // A notation-key button on the Gg column lets the user mark emissions as not
                // estimated.
                button1.Click += new EditorButtonEventHandler(this.grid_Emissions_NK_Click);
                editor1.ButtonsRight.Add(button1);
                uc1.Editor = editor1;
                uc1.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            }
            else {
                uc1 = e.Layout.Bands[0].Columns.Add("emissions_gg");
                uc1.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
                uc1.CellAppearance.BackColor = Color.LightGreen;
                uc1.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                // Dividing by 1000000 turns kilograms into Gg, matching the "D = C / 10^6"
                // caption.
                uc1.Formula = "[emissions] / 1000000";

                editor1 = new EditorWithText();
                button1 = new EditorButton();
                button1.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
                button1.Click += new EditorButtonEventHandler(this.grid_Emissions_NK_Click);
                editor1.ButtonsRight.Add(button1);
                uc1.Editor = editor1;
                uc1.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            }


            // Action buttons are placed under the remarks formula group. The documentation and
            // notation-key columns are hidden because they hold data read by the handlers, not
            // values the user edits.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // The sums cover quantity produced, emissions and Gg, and the "{0}" format shows each
            // bare number without a label.
            e.Layout.Bands[0].Summaries.Add("sum_eth_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["eth_produced"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_eth_produced"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            // The footer caption is looked up by control, and changeDynamicTexts refreshes it
            // after a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText((System.Windows.Forms.Control)Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Set after all groups exist, this fixes the label height of the colA caption header
            // at 100.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
        }

        /// <summary>
        /// Every row first goes back to an editable state with no icons, tooltips or errors, and is
        /// then rebuilt from its notation keys. Because of this, refreshing rows after a language
        /// or key change gives a clean result.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
            e.Row.Cells["eth_produced"].Activation = Activation.AllowEdit;
            e.Row.Cells["eth_produced"].Appearance.Image = null;
            e.Row.Cells["eth_produced"].ToolTipText = "";

            e.Row.Cells["emission_factor"].Activation = Activation.AllowEdit;

            e.Row.Cells["geo_factor"].Activation = Activation.AllowEdit;

            e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Appearance.Image = null;
            e.Row.Cells["emissions_gg"].ToolTipText = "";

            DataRowView drv = (DataRowView)e.Row.ListObject;
            drv.Row.SetColumnError("eth_produced", "");
            drv.Row.SetColumnError("emission_factor", "");
            drv.Row.SetColumnError("geo_factor", "");

            // The casts need a_nk and e_nk to hold strings; a DBNull value there would throw an
            // InvalidCastException.
            string a = (string)e.Row.Cells["a_nk"].Value;
            string ne = (string)e.Row.Cells["e_nk"].Value;
            // With no activity key, or the confidential key C, values are required. A missing A is
            // always flagged, B and C only when e_nk is not NE, and C only for CO2. For example,
            // a_nk "" with e_nk "NE" and an empty factor gets no error.
            if (a == "" || a == "C")
            {
                if (e.Row.Cells["eth_produced"].Value == DBNull.Value) drv.Row.SetColumnError("eth_produced", this.MissingValue);
                if (e.Row.Cells["emission_factor"].Value == DBNull.Value && ne == "") drv.Row.SetColumnError("emission_factor", this.MissingValue);
                if (e.Row.Cells["geo_factor"].Value == DBNull.Value && ne == "" && Data4UC.SelectedGas.Formulae == "CO2") drv.Row.SetColumnError("geo_factor", this.MissingValue);
                if (a == "C")
                {
                    e.Row.Cells["eth_produced"].Appearance.Image = PRILANIX.Properties.Resources.c;
                    e.Row.Cells["eth_produced"].ToolTipText = this.Confidential;
                }
            }
            else
            {
                if (a == "IE")
                {
                    e.Row.Cells["eth_produced"].Appearance.Image = PRILANIX.Properties.Resources.ie;
                    e.Row.Cells["eth_produced"].ToolTipText = this.IncludedElsewhere;
                }
                else if (a == "NO") {
                     e.Row.Cells["eth_produced"].Appearance.Image = PRILANIX.Properties.Resources.no;
                    e.Row.Cells["eth_produced"].ToolTipText = this.NotOccuring;
                }

                // IE and NO rows have no values to enter, so B, C and the Gg column are disabled;
                // eth_produced stays active, but grid2B8b_BeforeCellUpdate rejects changes to it.
                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;
                e.Row.Cells["geo_factor"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Activation = Activation.Disabled;
            }

            // Checked after the activity keys, so NE can be combined with an empty key or with C.
            if (ne == "NE")
            {
                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;
                e.Row.Cells["geo_factor"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Appearance.Image = PRILANIX.Properties.Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = this.NotEstimated;
            }

        }

        /// <summary>
        /// The dialog offers IE, C and NO. Cancelling changes nothing, and OK with no key clears
        /// a_nk. IE or NO drops pending edits, empties A, B and C, stores the key and clears e_nk.
        /// C only stores the key and keeps the values.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e) {
            FormNotationKey notationkeyForm = new FormNotationKey();
            notationkeyForm.NkList.Add("IE");
            notationkeyForm.NkList.Add("C");
            notationkeyForm.NkList.Add("NO");
            notationkeyForm.ShowDialog(this);

            if (notationkeyForm.DialogResult != DialogResult.OK) return;

            if (notationkeyForm.SelectedNotationKey == null)
            {
                grid2B8b.ActiveRow.Cells["a_nk"].Value = "";
                return;
            }
            
            if (notationkeyForm.SelectedNotationKey.NotationKeyAbbreviation == "IE" || notationkeyForm.SelectedNotationKey.NotationKeyAbbreviation == "NO")
            {
                grid2B8b.ActiveCell.CancelUpdate();
                grid2B8b.ActiveRow.Cells["eth_produced"].CancelUpdate();
                // eth_produced is cleared before a_nk becomes IE or NO, the state in which
                // grid2B8b_BeforeCellUpdate cancels updates to that cell.
                grid2B8b.ActiveRow.Cells["eth_produced"].Value = DBNull.Value;
                grid2B8b.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                grid2B8b.ActiveRow.Cells["geo_factor"].Value = DBNull.Value;

                grid2B8b.ActiveRow.Cells["a_nk"].Value = notationkeyForm.SelectedNotationKey.NotationKeyAbbreviation;
                grid2B8b.ActiveRow.Cells["e_nk"].Value = "";
            }
            else if (notationkeyForm.SelectedNotationKey.NotationKeyAbbreviation == "C") {
                grid2B8b.ActiveRow.Cells["a_nk"].Value = "C";
            }

        }

        /// <summary>
        /// The only key offered is NE. Choosing it empties the factor cells but keeps the activity
        /// value in A, while OK with no selection clears e_nk.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e) {
            FormNotationKey notationkeyForm = new FormNotationKey();
            notationkeyForm.NkList.Add("NE");
            notationkeyForm.ShowDialog(this);

            if (notationkeyForm.DialogResult != DialogResult.OK) return;

            if (notationkeyForm.SelectedNotationKey == null)
            {
                grid2B8b.ActiveRow.Cells["e_nk"].Value = "";
                return;
            }
            
            if (notationkeyForm.SelectedNotationKey.NotationKeyAbbreviation == "NE")
            {
                grid2B8b.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                grid2B8b.ActiveRow.Cells["geo_factor"].Value = DBNull.Value;
                grid2B8b.ActiveRow.Cells["e_nk"].Value = "NE";
            }
        }

        /// <summary>
        /// Reacts only to feedstock picks made from an UltraDropDown. When
        /// UltraUtilities.DefaultExists reports the entry, a warning shows and emission_factor is
        /// left unchanged; otherwise the drop-down's active ef_value is copied in, so picking a
        /// feedstock with a factor of 2.5 sets B to 2.5.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e) {
            if (e.Cell.Column.Key != "feedstock") return;

            if (!(e.Cell.ValueListResolved is UltraDropDown)) return;
            UltraDropDown uddl = (UltraDropDown)e.Cell.ValueListResolved;
            if (UltraUtilities.DefaultExists(e.Cell)) {
                MessageBox.Show(string.Format("{0} {1}", e.Cell.Text, getText(1577)), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else {
                e.Cell.Row.Cells["emission_factor"].Value = uddl.ActiveRow.Cells["ef_value"].Value;
            }
        }

        /// <summary>
        /// When a feedstock edit is committed, it is checked for duplicates; cancelled edits skip
        /// the check. ActiveCell must be non-null here.
        /// </summary>
        private void grid2B8b_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e) {
            if (e.CancellingEditOperation) return;

            if (grid2B8b.ActiveCell.Column.Key == "feedstock") {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
            }
        }

        /// <summary>
        /// Blocks any change to the produced amount while the row is marked IE or NO; other columns
        /// pass through.
        /// </summary>
        private void grid2B8b_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e) {
            string a = (string)e.Cell.Row.Cells["a_nk"].Value;

            if (e.Cell.Column.Key == "eth_produced") {
                if (a == "IE" || a == "NO") {
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// Both overloads pass straight to Data4UC, one looking text up by numeric id and the other
        /// by control.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(System.Windows.Forms.Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Only the save button follows the enabled flag.
        /// </summary>
        public void SetControls(bool enabled)
        {
            BtnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// A null selection does nothing. Gases other than CO2 and CH4 leave the sheet label
        /// unchanged. Listeners hear of the new gas before the reload, and the emission-factor
        /// table is in place before FillData, so the feedstock value list is ready when the grid is
        /// bound.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e) {
            Gas gas = null;
            if ((gas = (Gas)cbxGas.SelectedValue) == null) return;

            switch (gas.Formulae) {
                case "CO2":
                    lblSheet.Text = "CO2 Emissions from Ethylene Production";
                    break;
                case "CH4":
                    lblSheet.Text = "CH4 Emissions from Ethylene Production";
                    break;
            }
            raiseSelectedGasChanged(gas);

            // Clearing the data source first drops the old table's binding before the new one is
            // assigned.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, GasId = SelectedGas.Id });
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Display and value member are both "factor", so the geo_factor cell stores the numeric
        /// factor. The bound table must have region, factor and remark columns.
        /// </summary>
        private void uddGeoFactor_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            if (!(sender is UltraDropDown)) return;

            UltraDropDown dd = sender as UltraDropDown;
            dd.DisplayMember = "factor";
            dd.ValueMember = "factor";


            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Bands[0].ColHeaderLines = 2;
            e.Layout.Bands[0].Columns["region"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["region"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["region"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["region"].Width = 250;
            e.Layout.Bands[0].Columns["factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 250;
        }




        /// <summary>
        /// Legend labels get a ": " suffix and the delete button gets "..." after the looked-up
        /// text.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ",getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ",getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ",getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ",getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            lblGas.Text = getText(247);
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = string.Format("{0}...",getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// The null and count guards allow this to run before the grid or drop-down is bound.
        /// Refreshing with FireInitializeRow re-runs grid_InitializeRow, so tooltips and error
        /// texts switch language too.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                if (Grid.Rows != null && Grid.Rows.Count > 0) Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0) {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Follows the gas-dependent column mapping of grid_InitializeLayout, so the col1 to colD
        /// groups must already exist under these keys.
        /// </summary>
        private void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc)
        {
            gc["col1"].Header.Caption = this.Feedstock;
            gc["colA"].Header.Caption = EthyleneProduced;
            gc["colB"].Header.Caption = EmissionFactor;
            if (Data4UC.SelectedGas.Formulae == "CO2") {
                gc["colC"].Header.Caption = GeoFactor;
                gc["colD"].Header.Caption = Emissions;
            }
            else {
                gc["colC"].Header.Caption = Emissions;
                gc["colD"].Header.Caption = EmissionsGg;
            }

        }

        /// <summary>
        /// The drop-down's columns must already exist; changeDynamicTexts checks this before
        /// calling.
        /// </summary>
        private void setEFColumnTexts(Infragistics.Win.UltraWinGrid.ColumnsCollection cc) {
            cc["feedstock"].Header.Caption = Feedstock;
            cc["ef_value"].Header.Caption = EmissionFactor;

        }

        /// <summary>
        /// Raised from the gas combo handler before the emission-factor table and data reload.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Raised only when someone has subscribed.
            if (SelectedGasChanged != null) SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }

        public Gas SelectedGas
        {
            // Reads the combo's current item, which is null until the combo has data.
            get { return (Gas)cbxGas.SelectedItem; }
        }

        /// <summary>
        /// Static texts are set first. The combo is then bound to the gases found by
        /// Data4UC.MngGas.LoopAndExecute on Formulae with the values CO2 and CH4, each gas passed
        /// being added to the binding source, and shown by FullName.
        /// </summary>
        private void ucTP2B8b_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
            BindingSource bs = new BindingSource();
            Data4UC.MngGas.LoopAndExecute("Formulae", delegate(Gas gas) { bs.Add(gas); }, new object[] { "CO2" }, new object[]{ "CH4" });
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";
        }

        private void btnTSEntry_Click(object sender, EventArgs e) {
            FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            f.ShowDialog(this);
            // After the modal time-series dialog closes, reactivating reloads the data for the
            // current gas so entries made there appear in the grid.
            OnUCActivate();
        }
    }
}
