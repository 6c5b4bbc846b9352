/*
 * Hosts a grid where each row records a methanol process type, the amount produced and an emission
 * factor, and the grid computes emissions and their value in Gg. Load fills the gas combo with CO2
 * and CH4. OnUCActivate loads the factor table into the EmissionFactors drop-down and then runs
 * the gas handler. That handler sets the sheet label, raises SelectedGasChanged and passes the
 * control to Data4UC.FillData. The grid's InitializeLayout builds the header groups, formulas and
 * totals, and InitializeRow turns the hidden notation keys a_nk and e_nk into locked cells, icons
 * and missing-value errors. Language and colour events from the distributor re-caption and restyle
 * both grids until OnUCDeactivate detaches them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    /// <summary>
    /// A worksheet for methanol production with one row per process type. Column A is production, B
    /// is the factor, C = A * B is emissions, and D is C in Gg, with totals in the footer.
    /// </summary>
    public class ucTP2B8a : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.ComboBox cbxGas;
        private System.Windows.Forms.Label lblGas;
        private System.Windows.Forms.Button btnUncertainties;
        private System.Windows.Forms.Button btnDelSelRows;
        /// <summary>
        /// The main data grid, returned by Grid. Its layout, row, list-select, exit-edit and
        /// before-update handlers are all attached in InitializeComponent.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grid2B8a;
        private System.Windows.Forms.Button btnTSEntry;

        #endregion

        #region Public Properties

        /// <summary>
        /// Kept so that OnUCDeactivate can remove the same two handlers the constructor added.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }
        /// <summary>
        /// Set to true only between the two DataSource assignments in OnUCActivate. It is false
        /// after construction and after every reload.
        /// </summary>
        public bool Initialization { get; set;}
        /// <summary>
        /// Created in the constructor, so it is never null afterwards. It serves as the ValueList
        /// of the proc_type column, and EmissionFactors_InitializeLayout sets up its columns.
        /// </summary>
        public UltraDropDown EmissionFactors { get; set; }
        public UltraGrid Grid
        {
            get { return this.grid2B8a; }
        }
        public Button BtnRowSave { get { return btnRowSave; } }
        public Button BtnDelRows { get { return btnDelSelRows; } }
        /// <summary>
        /// This control attaches no Click handler to the delete or uncertainty buttons. They are
        /// only exposed through these properties.
        /// </summary>
        public Button BtnUncertainties { get { return btnUncertainties;} }
        /// <summary>
        /// Every caption, the gas list, the factor table and the row fill go through this object,
        /// so it must be assigned before Load, OnUCActivate or any layout event runs.
        /// </summary>
        public IData4WorksheetUC Data4UC { get; set; }
        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// Values are trimmed before being shown.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        /// <summary>
        /// The gas handler replaces this text with a CO2 or CH4 title. Until then it holds the
        /// designer text.
        /// </summary>
        public string Sheet { get { return lblSheet.Text; } }
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        #endregion

        #region Private Proprerties

        /// <summary>
        /// Each of these captions is fetched by id through Data4UC on every read, so it follows the
        /// current language with no cached copy to refresh.
        /// </summary>
        private String Remark { get { return getText(144); } }
        private String NK { get { return getText(202); } }
        private String MissingValue { get { return getText(166); } }
        private String NotEstimated { get { return getText(214); } }
        private String Uncertainties { get { return getText(174); } }
        private String ProcessType { get { return string.Format("{0}", getText(273)); } }
        /// <summary>
        /// The format puts argument 1 first, then the line break, then argument 2 in parentheses,
        /// which gives a two-line header of name over unit.
        /// </summary>
        private String MethanolProduced { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(272), getText(158)); } }
        /// <summary>
        /// Returns an empty caption for any gas other than CO2 or CH4. For CO2 the units come from
        /// translated texts, while for CH4 kg is fixed in the text.
        /// </summary>
        private String EmissionFactor
        {
            get
            {
                // Formulae is compared exactly and case-sensitively. Only the literal strings CO2
                // and CH4 choose a caption.
                if (Data4UC.SelectedGas.Formulae == "CO2")
                {
                    // The CO2 unit is built from two translated texts, so it reads as a mass per
                    // production unit in the current language.
                    return String.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(274));
                }
                else
                {
                    if (Data4UC.SelectedGas.Formulae == "CH4")
                    {
                        return String.Format("{1}{0}(kg CH4/{2})", Environment.NewLine, getText(220), getText(274));
                    }
                    else
                        return "";
                }
            }
        }
        /// <summary>
        /// The caption for column C. The CH4 unit is fixed as kg, which matches the 10^6 divisor
        /// that turns kg into Gg in column D.
        /// </summary>
        private String Emissions
        {
            get
            {
                if (Data4UC.SelectedGas.Formulae == "CO2")
                {
                    return String.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(160));
                }
                else
                {
                    if (Data4UC.SelectedGas.Formulae == "CH4")
                    {
                        return String.Format("{1}{0}(kg)", Environment.NewLine, getText(203));
                    }
                    else
                        return "";
                }
            }
        }
        /// <summary>
        /// The caption for column D. Both gases put Gg literally in the text and translate only the
        /// word before it.
        /// </summary>
        private String EmissionsGg
        {
            get
            {
                if (Data4UC.SelectedGas.Formulae == "CO2")
                {
                    return String.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(163));
                }
                else
                {
                    if (Data4UC.SelectedGas.Formulae == "CH4")
                {
                        return String.Format("{1}{0}(Gg CH4)", Environment.NewLine, getText(203));
                    }
                    else
                        return "";
                }
            }
        }
        /// <summary>
        /// These three texts become tooltips on the production cell when grid_InitializeRow shows
        /// the matching key icon.
        /// </summary>
        String IncludedElsewhere { get { return getText(237); } }
        String Confidential { get { return getText(238); } }
        String NotOccuring { get { return getText(239); } }
        /// <summary>
        /// These six captions head the columns of the factor drop-down and are written by
        /// setEFColumnTexts.
        /// </summary>
        private String ProcessConfiguration { get { return getText(510); } }
        private String EFNatGas { get { return getText(511); } }
        private String EFNatGasCO2 { get { return getText(512); } }
        private String Oil { get { return getText(513); } }
        private String Coal { get { return getText(514); } }
        private String Lignite { get { return getText(515); } }
        #endregion

        #region Constructor

        /// <summary>
        /// The distributor is stored before any handler is attached, so OnColorSchemeChanged and
        /// OnLanguageChanged can rely on the control's fields from their first call.
        /// </summary>
        public ucTP2B8a(IEventDistributor eventDistributor)
        {
            // Must come first, because the constructor wires cbxGas, which is created here.
            InitializeComponent();

            Initialization = false;
            EventDistributor = eventDistributor;

            // EmissionFactors
            EmissionFactors = new UltraDropDown();
            // The drop-down's columns exist only after it receives a data source, which happens in
            // OnUCActivate, so its column setup is done in this handler rather than here.
            this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(this.EmissionFactors_InitializeLayout);

            // These subscriptions last until OnUCDeactivate removes them.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            // Gas
            this.cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }

        #endregion

        #region Handlers Methods

        /// <summary>
        /// Static texts come first: they need no grid, while the dynamic pass depends on whatever
        /// layout exists at that moment.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }
        /// <summary>
        /// The event args carry the new scheme to both grids. The layout handlers pass null instead
        /// when they style a freshly built grid.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        // EmissionFactors
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The process name serves as both the shown text and the stored value, so the
            // proc_type cell holds the name itself.
            EmissionFactors.DisplayMember = "process";
            // With the same field as display and value, a proc_type cell stores the process name
            // itself and not a separate key.
            EmissionFactors.ValueMember = "process";

            // Rows grow to fit wrapped process names, and columns size to the content of every
            // row. AutoFit is off so the fixed 250-pixel process width is kept.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Two header lines make room for grp2's caption, which contains a line break. Unlike
            // the column captions, this caption is a literal and changeDynamicTexts does not
            // rewrite it.
            e.Layout.Bands[0].GroupHeaderLines = 2;
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grp2", "Feedstock, Emission Factors\n\rtonne CO2/tonne methanol produced");

            // The process column is shaded grey and bold so it reads as a row label next to the
            // numeric factor columns.
            e.Layout.Bands[0].Columns["process"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["process"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["process"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["process"].Width = 250;
            e.Layout.Bands[0].Columns["process"].Group = e.Layout.Bands[0].Groups["grp1"];

            // All five numeric factor columns are right-aligned and placed under the shared grp2
            // header.
            e.Layout.Bands[0].Columns["ef_nat_gas"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_nat_gas"].Group = e.Layout.Bands[0].Groups["grp2"];

            e.Layout.Bands[0].Columns["ef_nat_gas_co2"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_nat_gas_co2"].Group = e.Layout.Bands[0].Groups["grp2"];

            e.Layout.Bands[0].Columns["ef_oil"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_oil"].Group = e.Layout.Bands[0].Groups["grp2"];

            e.Layout.Bands[0].Columns["ef_coal"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_coal"].Group = e.Layout.Bands[0].Groups["grp2"];

            e.Layout.Bands[0].Columns["ef_lignite"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_lignite"].Group = e.Layout.Bands[0].Groups["grp2"];

            // Captions are applied after the columns are grouped. changeDynamicTexts reapplies
            // them on language change.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            // A null argument applies the style without a scheme change event.
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        #endregion

        #region UserControls's Methods

        /// <summary>
        /// Reloads the factor table for the current IPCC category and gas. It then refills the rows
        /// through the gas handler, so activating the control always shows fresh data.
        /// </summary>
        public void OnUCActivate()
        {
            // Before Load has bound the gas combo there is no gas and nothing to load yet.
            if (this.SelectedGas == null) return;
            // Initialization stays true only while the drop-down source is swapped and is cleared
            // before the rows are refilled.
            this.Initialization = true;
            // The source is cleared first so that the old table is let go before the new one is
            // bound.
            this.EmissionFactors.DataSource = null;
            // The table is chosen by the IPCC code of the current category and the Id of the gas
            // in the combo, not by Data4UC.SelectedGas.
            this.EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams()
                                                                 {
                                                                     IpccCode = Data4UC.SelectedIPCCCategory.IpccCode,
                                                                     GasId = this.SelectedGas.Id
                                                                 });
            this.Initialization = false;

            // Calling the handler directly with the combo as sender refills the rows for the gas
            // already selected, just as if the user had committed it again. It also raises
            // SelectedGasChanged.
            cbxGas_SelectionChangeCommitted(this.cbxGas, new EventArgs());
        }

        /// <summary>
        /// Detaches from the distributor so it no longer holds this control. The subscriptions are
        /// made once, in the constructor.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removing the handlers stops distributor events from reaching this control.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        #endregion

        #region Grid's Methods
        /// <summary>
        /// A null cell value makes this cast give null rather than fail, and null matches neither
        /// key.
        /// </summary>
        private void grid2B8a_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            string AbrNK = (string)e.Cell.Row.Cells["a_nk"].Value;

            // Only meth_produced is guarded here. The factor and Gg cells are locked for IE and NO
            // in InitializeRow instead.
            if (e.Cell.Column.Key == "meth_produced")
            {
                // ak je NK IE alebo ak NO, neda sa upravovat
                if (AbrNK == "IE" || AbrNK == "NO")
                {
                    // Cancelling keeps the cell's previous value, so production stays empty while
                    // the row is keyed IE or NO.
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Builds a three-level header. The top level holds the letters A to D, the middle level
        /// the translated captions, and the bottom level the formula lines, and each data column
        /// hangs from one bottom group. Gas-dependent captions and formulas read
        /// Data4UC.SelectedGas.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Required for the column errors set in grid_InitializeRow to appear as cell error
            // icons.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // A fixed add row at the top is the entry point for new rows, and rows may be deleted.
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            // The totals are right-aligned and green, like the computed columns they sum.
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Column headers are hidden, so only the group headers show. Every visible caption
            // therefore comes from a group.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // band 1
            e.Layout.Bands[0].Groups.Add("grp1", "");
            // The top-level groups give the letter names A to D that the formula captions fD and
            // fC refer to. The unnamed grp1 and grpDoc hold the process and action columns.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // level 1
            e.Layout.Bands[0].Groups.Add("col1", ProcessType);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("colA", MethanolProduced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", Emissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", EmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // level 2
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            // The fD group exists only when the selected gas is CO2 or CH4, and the lookup of fD
            // below depends on it. This layout therefore assumes one of those two gases.
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
                // For CO2 the header reads D = C / 10^3.
                e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
            }
            else
            {
                if (Data4UC.SelectedGas.Formulae == "CH4")
                {
                    // For CH4 the header reads D = C / 10^6.
                    e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
                }
            }
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // record_id is bound but hidden from the user.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // For CH4 the process-type column is hidden.
            if (Data4UC.SelectedGas.Formulae == "CH4")
            {
                // Hiding grp1 also hides the proc_type column inside it, so CH4 rows have no
                // process choice from the drop-down.
                e.Layout.Bands[0].Groups["grp1"].Hidden = true;
            }

            e.Layout.Bands[0].Columns["proc_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            // The process-type cell takes its values from the factor drop-down. Picking a row
            // there fills column B in grid_CellListSelect.
            e.Layout.Bands[0].Columns["proc_type"].Tag = "ef_value";
            // Attaching the drop-down makes the cell a list editor. grid_CellListSelect then
            // reacts to each pick.
            e.Layout.Bands[0].Columns["proc_type"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["proc_type"].Width = 300;

            e.Layout.Bands[0].Columns["meth_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["meth_produced"].CellAppearance.TextHAlign = HAlign.Right;
            // The editor adds an image button to the production cell. Its click sets the activity
            // key through grid_Activity_NK_Click.
            EditorWithText mp_evb = new EditorWithText();

            Infragistics.Win.UltraWinEditors.EditorButton mp_nk_button = new Infragistics.Win.UltraWinEditors.EditorButton();
            mp_nk_button.Appearance.Image = Properties.Resources.NotationKey;
            mp_nk_button.Click +=new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click);
            mp_evb.ButtonsRight.Add(mp_nk_button);

            e.Layout.Bands[0].Columns["meth_produced"].Editor = mp_evb;
            // With Always, the key button is visible even when the cell is not being edited.
            e.Layout.Bands[0].Columns["meth_produced"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            // Negative production is rejected by the grid before it reaches the data.
            e.Layout.Bands[0].Columns["meth_produced"].MinValue = 0;

            // Column B is filled either by hand or from the drop-down's natural-gas factor.
            e.Layout.Bands[0].Columns["emission_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["emission_factor"].CellAppearance.TextHAlign = HAlign.Right;
            // Negative factors are rejected the same way.
            e.Layout.Bands[0].Columns["emission_factor"].MinValue = 0;

            // The emissions column is added only to the grid, not to the data source. Its value
            // always comes from the formula.
            UltraGridColumn emissions = e.Layout.Bands[0].Columns.Add("emissions");
            emissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            emissions.CellAppearance.BackColor = Color.LightGreen;
            emissions.CellAppearance.TextHAlign = HAlign.Right;
            // For example, meth_produced 1200 and emission_factor 0.5 give 600 in this cell.
            emissions.Formula = "[meth_produced] * [emission_factor]";

            // Like C, column D is unbound and computed only from its formula.
            UltraGridColumn emissions_gg = e.Layout.Bands[0].Columns.Add("emissions_gg");
            emissions_gg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            emissions_gg.CellAppearance.BackColor = Color.LightGreen;
            emissions_gg.CellAppearance.TextHAlign = HAlign.Right;
            // Converts column C to Gg. For CO2, C is in tonnes and 1 Gg is 10^3 t, so 500 t
            // methanol at 0.67 t/t gives 335 t, shown as 0.335 Gg. For CH4, C is in kg and 1 Gg is
            // 10^6 kg, so 500 t at 2.3 kg/t gives 1150 kg, shown as 0.00115 Gg. The captions at fD
            // must match these divisors.
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
                emissions_gg.Formula = "[emissions] / 1000";
            }
            else
            {
                // Any formula other than CO2 takes this branch.
                emissions_gg.Formula = "[emissions] / 1000000";
            }
            // The emission key button sits on column D, not on the factor column B, but the NE it
            // sets empties column B.
            EditorWithText emissions_gg_evb = new EditorWithText();
            Infragistics.Win.UltraWinEditors.EditorButton emissions_gg_nk_button = new Infragistics.Win.UltraWinEditors.EditorButton();
            emissions_gg_nk_button.Appearance.Image = Properties.Resources.NotationKey;
            emissions_gg_nk_button.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Emissions_NK_Click);
            emissions_gg_evb.ButtonsRight.Add(emissions_gg_nk_button);
            emissions_gg.Editor = emissions_gg_evb;
            emissions_gg.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            // The action buttons go into the fDoc group at the right end of each row.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Both keys stay hidden and are shown only through the icons, tooltips and locks that
            // grid_InitializeRow sets.
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // A DisplayFormat of {0} shows the bare total without the summary type label.
            e.Layout.Bands[0].Summaries.Add("sum_meth_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["meth_produced"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_meth_produced"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";
            // The footer caption is a text looked up for the grid control itself.
            // changeDynamicTexts rewrites it on a language change.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Fixes the header height so the wrapped two-line captions fit.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
        }
        /// <summary>
        /// The order matters. First every state is reset, then the row's old errors are cleared,
        /// then the activity key is applied, and last NE is applied, so NE can lock the factor even
        /// for a row without an activity key.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // InitializeRow fires again for a row that has changed, so every cell state is reset
            // to editable, with no icon or error, before the keys are applied. Without this reset,
            // a key the user has cleared would leave a stale icon, a disabled cell or an error
            // behind.
            e.Row.Cells["meth_produced"].Activation = Activation.AllowEdit;
            e.Row.Cells["meth_produced"].Appearance.Image = null;
            e.Row.Cells["meth_produced"].ToolTipText = "";

            e.Row.Cells["emission_factor"].Activation = Activation.AllowEdit;

            e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Appearance.Image = null;
            e.Row.Cells["emissions_gg"].ToolTipText = "";

            // Errors are set on the underlying DataRow and shown through SupportDataErrorInfo in
            // the layout. The grid must be bound to a DataView or DataTable, or this cast fails.
            DataRowView row = (DataRowView)e.Row.ListObject;
            // On a DataRow an empty error text removes the column error, so a row that is now
            // complete loses its error icon.
            row.Row.SetColumnError("meth_produced", "");
            row.Row.SetColumnError("emission_factor", "");

            // The keys are compared as strings. A null key matches none of the cases below, so
            // such a row gets no errors and no locks.
            String AbrNK = (string)e.Row.Cells["a_nk"].Value;
            String ENK = (string)e.Row.Cells["e_nk"].Value;
            // An empty key or C means a real value is expected, so missing-value checks apply. C
            // only marks the value as confidential and keeps it.
            if (AbrNK == "" || AbrNK == "C")
            {
                // ak je prazdne pole meth_produced, davaj chybu
                if (e.Row.Cells["meth_produced"].Value == DBNull.Value)
                {
                    row.Row.SetColumnError("meth_produced", MissingValue);
                }

                // ak je prazdne pole faktor emisie a ENK je prazdne pole, davaj chybu
                if (e.Row.Cells["emission_factor"].Value == DBNull.Value && ENK == "")
                {
                    row.Row.SetColumnError("emission_factor", MissingValue);
                }

                // ak je confidential, je to specialny pripad 
                if (AbrNK == "C")
                {
                    // zobrazuj ako ikonu v poli
                    e.Row.Cells["meth_produced"].Appearance.Image = Properties.Resources.c;
                    e.Row.Cells["meth_produced"].ToolTipText = Confidential;
                }
            }
            else
            {
                // With IE or NO no error is set even though production is empty, since the key
                // replaces the value.
                if (AbrNK == "IE")
                {
                    // zobrazuj ako ikonu v poli
                    e.Row.Cells["meth_produced"].Appearance.Image = Properties.Resources.ie;
                    e.Row.Cells["meth_produced"].ToolTipText = IncludedElsewhere;
                }
                else if (AbrNK == "NO")
                {
                    // zobrazuj ako ikonu v poli
                    e.Row.Cells["meth_produced"].Appearance.Image = Properties.Resources.no;
                    e.Row.Cells["meth_produced"].ToolTipText = NotOccuring;
                }

                // Any activity key other than empty or C lands here, not only IE and NO. The
                // factor and Gg cells are then locked.
                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Activation = Activation.Disabled;
            }

            // NE locks the factor even when the activity key is empty. The Gg cell stays enabled
            // so its key button remains usable.
            if (ENK == "NE")
            {
                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;

                e.Row.Cells["emissions_gg"].Appearance.Image = Properties.Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = NotEstimated;
            }
        }
        /// <summary>
        /// Both overloads defer to Data4UC, so they fail if it has not been assigned.
        /// </summary>
        private String getText(int id)
        {
            return Data4UC.getText(id);
        }
        private String getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
        /// <summary>
        /// Only the save button is affected, which the designer creates disabled and hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// It runs when the user commits a gas and also directly from OnUCActivate. A null
        /// selection does nothing.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(Object sender, EventArgs e)
        {
            Gas selectedGas;
            // SelectedValue is null while the combo has no items bound, and then nothing is
            // loaded.
            if ((selectedGas = (Gas)this.cbxGas.SelectedValue) != null)
            {
                // Any other formula leaves the sheet label unchanged.
                switch (selectedGas.Formulae)
                {
                    case "CO2":
                        // Both titles are literal strings and are not translated.
                        this.lblSheet.Text = "CO2 Emissions from Methanol Production";
                        break;
                    case "CH4":
                        this.lblSheet.Text = "CH4 Emissions from Methanol Production";
                        break;
                }
                // The event is raised before FillData, so its handlers run before the grid is
                // rebuilt. The layout and header code read Data4UC.SelectedGas, not this combo.
                raiseSelectedGasChanged(selectedGas);
                // FillData receives the whole control, and the grid and its layout come from
                // Data4UC.
                Data4UC.FillData(this);
            }
        }

        /// <summary>
        /// It opens a modal list of IE, C and NO. The chosen key is written to a_nk on the active
        /// row.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            //po stlaceni ikony NK sa zobrazi zoznam notation keys
            FormNotationKey NKForm = new FormNotationKey();
            NKForm.NkList.Add("IE");
            NKForm.NkList.Add("C");
            NKForm.NkList.Add("NO");
            NKForm.ShowDialog(this);

            // On Cancel or on closing the dialog the row is left untouched.
            if (NKForm.DialogResult != DialogResult.OK)
            {
                return;
            }
            else
            {
                // OK with nothing selected removes the activity key.
                if (NKForm.SelectedNotationKey == null)
                {
                    // An empty key brings the row back under the missing-value checks in
                    // grid_InitializeRow.
                    grid2B8a.ActiveRow.Cells["a_nk"].Value = "";
                }
                else
                {
                    // IE and NO mean there is no activity to report. Production and factor are
                    // emptied and any emission key is cleared with them. C keeps the entered
                    // numbers.
                    if (NKForm.SelectedNotationKey.NotationKeyAbbreviation == "IE" || NKForm.SelectedNotationKey.NotationKeyAbbreviation == "NO")
                    {
                        // CancelUpdate first drops any edit still pending in the active cell and
                        // in the production cell, so a typed value is not written back over the
                        // cleared cells.
                        grid2B8a.ActiveCell.CancelUpdate();
                        grid2B8a.ActiveRow.Cells["meth_produced"].CancelUpdate();
                        // Production and the factor are emptied while a_nk still holds its old
                        // key. Once a_nk is IE or NO, grid2B8a_BeforeCellUpdate cancels updates to
                        // meth_produced.
                        grid2B8a.ActiveRow.Cells["meth_produced"].Value = DBNull.Value;
                        grid2B8a.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                        grid2B8a.ActiveRow.Cells["a_nk"].Value = NKForm.SelectedNotationKey.NotationKeyAbbreviation;
                        // e_nk is cleared so that an earlier NE does not stay on a row that now
                        // has no activity.
                        grid2B8a.ActiveRow.Cells["e_nk"].Value = "";
                    }
                    else if (NKForm.SelectedNotationKey.NotationKeyAbbreviation == "C")
                    {
                        // Only a_nk changes, so production and the factor keep their values and
                        // grid_InitializeRow adds the C icon.
                        grid2B8a.ActiveRow.Cells["a_nk"].Value = "C";
                    }
                }
            }
        }
        /// <summary>
        /// Offers only NE, which applies to the emission factor of the active row.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            //po stlaceni ikony NK sa zobrazi zoznam notation keys
            FormNotationKey NKForm = new FormNotationKey();
            NKForm.NkList.Add("NE");
            NKForm.ShowDialog(this);

            if (NKForm.DialogResult != DialogResult.OK)
            {
                return;
            }
            else
            {
                // OK with nothing selected removes the emission key. The factor cell stays empty
                // until the user enters one again.
                if (NKForm.SelectedNotationKey == null)
                {
                    // Removing NE lets grid_InitializeRow unlock the factor again and flag it as
                    // missing while it stays empty.
                    grid2B8a.ActiveRow.Cells["e_nk"].Value = "";
                }
                else
                {
                    if (NKForm.SelectedNotationKey.NotationKeyAbbreviation == "NE")
                    {
                        // NE empties the factor, so the C and D formulas give no value for the
                        // row.
                        grid2B8a.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                        grid2B8a.ActiveRow.Cells["e_nk"].Value = "NE";
                    }
                }
            }
        }

        /// <summary>
        /// It fires when the user picks an item from the proc_type drop-down list.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            // Only selections from the factor drop-down are handled. Other value lists pass
            // through untouched.
            if (!(e.Cell.ValueListResolved is UltraDropDown))
            {
                return;
            }
            UltraDropDown ud = (UltraDropDown)e.Cell.ValueListResolved;
            // spravime kontrolu, ak sa tam pouzil default
            if (UltraUtilities.DefaultExists(e.Cell))
            {
                MessageBox.Show(string.Format("{0} {1}", e.Cell.Text, getText(1577)), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Only the natural-gas factor is copied into column B. The other feedstock columns of
            // the drop-down are shown for reference.
            e.Cell.Row.Cells["emission_factor"].Value = ud.ActiveRow.Cells["ef_nat_gas"].Value;
        }

        /// <summary>
        /// It runs each time a cell is about to leave edit mode.
        /// </summary>
        private void grid2B8a_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // An edit that is being cancelled skips the duplicate check, so leaving with Escape is
            // never blocked.
            if (e.CancellingEditOperation)
                return;

            // The duplicate check covers only the process type, so two rows cannot hold the same
            // process.
            if (this.Grid.ActiveCell.Column.Key == "proc_type")
            {
                // The event args are passed along with the active cell, so the result of the check
                // is left to the helper.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, null, null);
            }
        }

        #endregion
        #region texts
        /// <summary>
        /// Each legend label gets a trailing colon and space, and the delete button gets an
        /// ellipsis. Most texts are looked up by control, and only the gas label and time series
        /// button use numeric ids.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));
            this.gbxData.Text = this.getText(this.gbxData);
            this.lblGas.Text = getText(247);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnDelSelRows.Text = string.Format("{0}...", getText(this.btnDelSelRows));
            this.btnRowSave.Text = getText(this.btnRowSave);
            this.btnTSEntry.Text = getText(1242); // Timeseries entry
        }
        /// <summary>
        /// Language can change before the grids are bound, so every layout level is checked before
        /// captions are written.
        /// </summary>
        private void changeDynamicTexts()
        {
            // Language can change before the grid has a layout. Each level is checked, so an
            // unbound grid gets no captions and raises no error.
            if (Grid != null)
            {
                // Texty pre grid
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    if (Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    {
                        this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                    }
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // The repaint draws the rows again with the new texts. It only runs when the
                    // grid has rows.
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }

            // Texty pre EmissionFactors
            if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0)
            {
                if (this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
                {
                    this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
                }
            }
        }
        /// <summary>
        /// It rewrites the middle-level captions from the gas-dependent properties. The top letters
        /// and the formula lines do not depend on language.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only col1 is checked for presence. colA to colD are assumed to exist once the layout
            // is built.
            if (gc["col1"] != null)
            {
                gc["col1"].Header.Caption = ProcessType;
            }
            gc["colA"].Header.Caption = MethanolProduced;
            gc["colB"].Header.Caption = EmissionFactor;
            gc["colC"].Header.Caption = Emissions;
            gc["colD"].Header.Caption = EmissionsGg;
        }
        /// <summary>
        /// It expects all six columns of the factor table to be present. It runs both when the
        /// layout is first built and on each language change.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["process"].Header.Caption = this.ProcessConfiguration;
            cc["ef_nat_gas"].Header.Caption = this.EFNatGas;
            cc["ef_nat_gas_co2"].Header.Caption = this.EFNatGasCO2;
            cc["ef_oil"].Header.Caption = this.Oil;
            cc["ef_coal"].Header.Caption = this.Coal;
            cc["ef_lignite"].Header.Caption = this.Lignite;
        }
        #endregion

        #region Event SelectedGasChanged
        /// <summary>
        /// It is raised from the gas handler before FillData, with the Gas the user committed.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        private void raiseSelectedGasChanged(Gas gas)
        {
            // With no subscribers nothing is raised.
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }
        #endregion
        #region Gas

        /// <summary>
        /// This reads the combo directly. The grid layout, captions and formulas use
        /// Data4UC.SelectedGas, so the two agree only after the gas-change event has been handled.
        /// </summary>
        public Gas SelectedGas
        {
            // It returns null when the combo has no selected item, which OnUCActivate uses to skip
            // loading.
            get
            {
                return (Gas)this.cbxGas.SelectedItem;
            }
        }
        #endregion
        #region Event UC
        /// <summary>
        /// Static texts are set first. The gas list is then bound, but no rows are loaded here.
        /// </summary>
        private void ucTP2B8a_Load(object sender, System.EventArgs e)
        {
            this.changeStaticTexts();

            // load Gas combobox
            System.Windows.Forms.BindingSource bs = new System.Windows.Forms.BindingSource();
            // Only gases with formula CO2 or CH4 are offered. The sheet captions and formulas
            // handle no others.
            this.Data4UC.MngGas.LoopAndExecute("Formulae", delegate(Gas gas) { bs.Add(gas); }, new object[][] { new object[] { "CO2" }, new object[] { "CH4" } });
            // Binding selects the first gas but does not raise SelectionChangeCommitted, which
            // fires only on a user choice. The grid stays empty until OnUCActivate runs.
            this.cbxGas.DataSource = bs;
            this.cbxGas.DisplayMember = "FullName";
        }

        /// <summary>
        /// The dialog receives this control and the shared current worksheet and runs modally.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry tdsfrm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            tdsfrm.ShowDialog(this);

            // The time series dialog can change stored values, so the factors and rows are
            // reloaded afterwards.
            this.OnUCActivate();
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Only the component container is disposed here. The child controls are disposed through
        /// the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the legends, labels, gas combo, grid and buttons, and attaches the grid events,
        /// the Load handler and the time series click. The save and delete buttons start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.grid2B8a = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.cbxGas = new System.Windows.Forms.ComboBox();
            this.lblGas = new System.Windows.Forms.Label();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2B8a)).BeginInit();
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
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.grid2B8a);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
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
            this.btnTSEntry.Location = new System.Drawing.Point(473, 276);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 43;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // grid2B8a
            // 
            this.grid2B8a.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid2B8a.DisplayLayout.Appearance = appearance1;
            this.grid2B8a.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid2B8a.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid2B8a.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid2B8a.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid2B8a.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid2B8a.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid2B8a.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid2B8a.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid2B8a.Location = new System.Drawing.Point(6, 35);
            this.grid2B8a.Name = "grid2B8a";
            this.grid2B8a.Size = new System.Drawing.Size(743, 241);
            this.grid2B8a.TabIndex = 26;
            this.grid2B8a.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid2B8a.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid2B8a.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellListSelect);
            this.grid2B8a.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid2B8a_BeforeExitEditMode);
            this.grid2B8a.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid2B8a_BeforeCellUpdate);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(338, 276);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 25;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 276);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 24;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // cbxGas
            // 
            this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGas.FormattingEnabled = true;
            this.cbxGas.Location = new System.Drawing.Point(42, 11);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new System.Drawing.Size(170, 21);
            this.cbxGas.TabIndex = 23;
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(7, 15);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(29, 13);
            this.lblGas.TabIndex = 22;
            this.lblGas.Text = "Gas";
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(135, 276);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(27, 23);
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
            this.lblSubCategory.Size = new System.Drawing.Size(65, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(308, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Chemical Industry - Petrochemical and Carbon Black Production";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(246, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "CO2 and CH4 Emissions from Methanol Production";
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
            // ucTP2B8a
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2B8a";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2B8a_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2B8a)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
