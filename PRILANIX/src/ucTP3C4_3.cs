/*
 * Drives one worksheet page that lists input types with an amount, an emission factor picked from
 * a drop-down, and two computed emission columns, and keeps its texts and styles in step with
 * application-wide language and colour events. The host calls OnUCActivate, which rebinds the
 * emission-factor table, re-raises the selected gas and then asks Data4UC to fill the grid, and
 * grid_InitializeLayout then builds a three-tier header layout with formula columns and summaries.
 * The Initialization flag is shared state: while it is true, row initialisation is skipped and the
 * gas setter raises SelectedGasChanged even for an unchanged gas. Translated texts are fetched
 * from Data4UC on every read, so a language change only needs the static and dynamic text refresh
 * methods to run again.
 */
using System;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    public partial class ucTP3C4_3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Properties

        /// <summary>
        /// Source of the colour-scheme and language events; set once in the constructor and used
        /// again by OnUCDeactivate to detach the same handlers.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor
        {
            get;
            set;
        }


        private bool initialization;
        /// <summary>
        /// When true, grid_InitializeRow does nothing, and assigning SelectedGas raises
        /// SelectedGasChanged even if the gas is unchanged; OnUCActivate and the constructor set it
        /// around their setup work.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }


        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Data provider for this sheet; every translated text and the gas and emission-factor data
        /// come through it, so it must be set before Load or OnUCActivate run.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        private ITranslator trans;
        public ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        private UltraDropDown emissionFactors;
        /// <summary>
        /// Drop-down grid created in the constructor and attached as the value list of the ef_value
        /// column, so picking a row writes that row's value into the cell.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        public UltraGrid Grid
        {
            get { return this.grid3C4_1; }
        }
        /// <summary>
        /// This sheet has no fuel-type selector, so callers of this interface member always get
        /// null.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }
        /// <summary>
        /// No separate gas combo for this member; callers always get null.
        /// </summary>
        public ComboBox GasWTS
        {
            get { return null; }
        }

        public Button BtnRowSave
        {
            get { return this.btnRowSave; }
        }
        /// <summary>
        /// No delete-rows button on this sheet; always null.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }
        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        public string Sector
        {
            get { return this.lblSector.Text; }
        }
        /// <summary>
        /// The setter trims the text before showing it, so the value passed in must not be null.
        /// </summary>
        public string Category
        {
            get { return this.lblCategory.Text; }
            set { this.lblCategory.Text = value.Trim(); }
        }
        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }
        public string SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Each legend is fetched by numeric id through getText on every read rather than cached,
        /// so after a language change the next read returns the new wording.
        /// </summary>
        private string LegendInputType { get { return this.getText(842); } }
        private string LegendSubcategories { get { return this.getText(666); } }
        private string LegendN2ONEmmision { get { return this.getText(852); } }
        private string LegendN2OEmmision { get { return this.getText(205); } }
        /// <summary>
        /// Two translated pieces with a line break between them: if id 854 gives "A" and id 844
        /// gives "B", the header reads "A", then "(B)" on the next line; the same pattern is used
        /// by the three legends below.
        /// </summary>
        private string LegendAmount { get { return string.Format("{1}{0}({2})", Environment.NewLine, this.getText(854), this.getText(844)); } }
        private string LegendEmissionFactor { get { return string.Format("{1}{0}({2})", Environment.NewLine, this.getText(855), this.getText(846)); } }
        private string LegendEmissions { get { return string.Format("{1}{0}({2})", Environment.NewLine, this.getText(852), this.getText(848)); } }
        private string LegendEmissionsN2O { get { return string.Format("{1}{0}({2})", Environment.NewLine, this.getText(205), this.getText(853)); } }
        private string LegendRemark { get { return this.getText(144); } }
        private string LegendDefaultValue { get { return this.getText(452); } }
        private string LegendUncertainty { get { return this.getText(485); } }
        private string NK { get { return this.getText(202); } }
        private string MissingValue { get { return this.getText(166); } }
        private string Confidential { get { return this.getText(238); } }
        private string NotOccuring { get { return this.getText(239); } }
        private string IncludedElsewhere { get { return this.getText(237); } }
        private string NotEstimated { get { return this.getText(214); } }

        private string LegendLimestone { get { return this.getText(829); } }
        private string LegendDolomite { get { return this.getText(830); } }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Requires a non-null distributor, since handlers are attached to it straight away;
        /// construction runs with Initialization set to true.
        /// </summary>
        public ucTP3C4_3(IEventDistributor eventDistributor)
        {
            this.Initialization = true;

            // Must run first, because cbxGas and the grid used below are created here.
            InitializeComponent();

            this.util = Utilities.Instance;

            this.EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged += OnLanguageChanged;

            this.EmissionFactors = new UltraDropDown();
            this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(this.EmissionFactors_InitializeLayout);
            // The gas handler is attached after InitializeComponent, and Load is where the combo
            // gets its items and first selection.
            this.cbxGas.SelectedIndexChanged += new EventHandler(this.cbxGas_SelectedIndexChanged);

            this.cbxGas.DisplayMember = "FullName";

            this.Initialization = false;
        }

        /// <summary>
        /// Reapplies texts on fixed controls first, then group headers, row contents, the footer
        /// caption and the drop-down column captions.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Restyles both the main grid and the emission-factor drop-down with the new scheme.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
            if (this.EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
            }
        }

        /// <summary>
        /// Runs when the drop-down binds to its table; assumes the table has gas_id,
        /// emission_factor_abbr, remark and uncertainty columns, as they are addressed by key.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Both display and stored value come from the value column, so the ef_value cell holds
            // the plain factor number.
            this.EmissionFactors.DisplayMember = "value";
            this.EmissionFactors.ValueMember = "value";

            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // --- custom modifications ---
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            // Kept in the table but hidden, because grid_BeforeCellActivate filters the drop-down
            // rows on this column.
            e.Layout.Bands[0].Columns["emission_factor_abbr"].Hidden = true;

            e.Layout.Bands[0].Columns["remark"].AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;

            // Captions come from the translated legends, the same routine used after a language
            // change.
            this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["uncertainty"], Color.LightGray, HAlign.Center);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["remark"], Color.LightGray, 300, HAlign.Left);

            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }
        #endregion Constructor


        /// <summary>
        /// Grid->InitializeLayout
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            //** Layout
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            // Rows come only from the data provider: users can neither add nor delete them here.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // --- custom modifications ---
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden, so the nested group headers built below are the only
            // headings shown.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top tier of the header: symbol captions for each block, such as F, EF3 and the two
            // emission results.
            e.Layout.Bands[0].Groups.Add("grpInputType", "");
            e.Layout.Bands[0].Groups.Add("grpF", "Fprp");
            e.Layout.Bands[0].Groups.Add("grpEF", "EF3prp");
            e.Layout.Bands[0].Groups.Add("grpE", "N2O-Nprp");
            e.Layout.Bands[0].Groups.Add("grpEN2O", "N2O");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Middle tier: translated legends, each nested under its symbol group;
            // setGridHeaderTexts later updates these by key.
            e.Layout.Bands[0].Groups.Add("grpColInputType", this.LegendInputType);
            e.Layout.Bands[0].Groups["grpColInputType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInputType"];
            e.Layout.Bands[0].Groups.Add("grpColF", this.LegendAmount);
            e.Layout.Bands[0].Groups["grpColF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Groups.Add("grpColEF", this.LegendEmissionFactor);
            e.Layout.Bands[0].Groups["grpColEF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF"];
            e.Layout.Bands[0].Groups.Add("grpColE", this.LegendEmissions);
            e.Layout.Bands[0].Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("grpColEN2O", this.LegendEmissionsN2O);
            e.Layout.Bands[0].Groups["grpColEN2O"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEN2O"];
            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Bottom tier holds the formula captions; the data columns are placed inside these
            // groups, giving three header rows per column.
            e.Layout.Bands[0].Groups.Add("fInputType", "");
            e.Layout.Bands[0].Groups["fInputType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColInputType"];
            e.Layout.Bands[0].Groups.Add("fF", "");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColF"];
            e.Layout.Bands[0].Groups.Add("fEF", "");
            e.Layout.Bands[0].Groups["fEF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColEF"];
            e.Layout.Bands[0].Groups.Add("fE", "N2O-Nprp = F * EF");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];
            e.Layout.Bands[0].Groups.Add("fEN2O", "N2O = N2O-Nprp * 44 / 28");
            e.Layout.Bands[0].Groups["fEN2O"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColEN2O"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // Key and code columns stay in the bound table for saving and filtering but are not
            // shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["country_code"].Hidden = true;
            e.Layout.Bands[0].Columns["input_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["input_type_abbr"].Hidden = true;
            e.Layout.Bands[0].Columns["emission_factor_abbr"].Hidden = true;

            e.Layout.Bands[0].Columns["input_type_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fInputType"];
            e.Layout.Bands[0].Columns["input_type_name"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["input_type_name"].CellAppearance.BackColor = Color.LightGray;
            // Input type names are read-only labels, shaded grey like other non-editable cells.
            e.Layout.Bands[0].Columns["input_type_name"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["input_type_name"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["input_type_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["amount"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["amount"].MinValue = 0;
            // The amount is shown read-only here; it is not typed into this grid.
            e.Layout.Bands[0].Columns["amount"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["amount"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fEF"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            // Binds the emission-factor cell to the drop-down, whose rows are narrowed per row by
            // grid_BeforeCellActivate.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            UltraGridColumn ugc = null;

            // Unbound computed column: amount times factor, e.g. 100 and 0.01 give 1.
            ugc = e.Layout.Bands[0].Columns.Add("emissions");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            ugc.CellAppearance.BackColor = Color.LightGreen;
            ugc.CellAppearance.TextHAlign = HAlign.Right;
            ugc.Formula = "[amount] * [ef_value]";
            ugc.Tag = UltraUtilities.ColumnTag.total;
            // Adds a notation-key button to the right of each emissions cell, shown at all times,
            // wired to grid_Emissions_NK_Click.
            Infragistics.Win.EditorWithText ewt = new Infragistics.Win.EditorWithText();
            Infragistics.Win.UltraWinEditors.EditorButton eb = new Infragistics.Win.UltraWinEditors.EditorButton();
            eb.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            eb.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.grid_Emissions_NK_Click);
            ewt.ButtonsRight.Add(eb);
            ugc.Editor = ewt;
            ugc.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            // Converts N2O-N to N2O by the factor 44/28: emissions of 1 give about 1.571, and 14
            // give exactly 22.
            ugc = e.Layout.Bands[0].Columns.Add("emissionsN2O");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fEN2O"];
            ugc.CellAppearance.BackColor = Color.LightGreen;
            ugc.CellAppearance.TextHAlign = HAlign.Right;
            ugc.Formula = "[emissions] * 44 / 28";
            ugc.Tag = UltraUtilities.ColumnTag.total;

            // Shared helper adds the documentation action buttons into the last header group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // These columns are addressed by key below and in the row handlers, so they must exist
            // by this point; they are only hidden.
            e.Layout.Bands[0].Columns["q_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //** Summaries
            e.Layout.Bands[0].Summaries.Add("sum_amount", SummaryType.Sum, e.Layout.Bands[0].Columns["amount"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_amount"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissionsN2O", SummaryType.Sum, e.Layout.Bands[0].Columns["emissionsN2O"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissionsN2O"].DisplayFormat = "{0}";

            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);


            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // Reserves header heights for the amount legend and the empty formula group so that
            // its header rows line up with the other columns.
            e.Layout.Bands[0].Groups["grpColF"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);

            // Shows an ascending sort indicator on the input type column, which makes the grid
            // sort its rows by input type name.
            e.Layout.Bands[0].Columns["input_type_name"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Skipped while Initialization is true; otherwise applies notation keys and error marks
        /// from q_nk and e_nk to the row's cells.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (this.Initialization)
            {
                return;
            }

            // Assumes the grid is bound to a DataTable or DataView, since the list object is cast
            // to DataRowView.
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // Values that are not strings, such as DBNull, are passed on as null.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["q_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);

        }

        private void grid_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hands the cell being left and its row's notation keys to the shared helper before
            // the edit is committed.
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, ((UltraGridBase)this.Grid).ActiveRow.Cells["q_nk"].Value as string, ((UltraGridBase)this.Grid).ActiveRow.Cells["e_nk"].Value as string);
        }

        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            // After the helper applies the activity notation key, the active cell is taken out of
            // its activated state.
            UltraUtilities.OnActivityNKClick(((UltraGridBase)(this.Grid)).ActiveRow, "q_nk", "e_nk");
            if ((this.Grid.ActiveCell != null) && this.Grid.ActiveCell.Activated)
            {
                this.Grid.ActiveCell.Activated = false;
            }
        }

        private Utilities util;
        /// <summary>
        /// Applies the emission notation key through the shared helper, using only the e_nk column
        /// of the active row.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(((UltraGridBase)(this.Grid)).ActiveRow, "e_nk");
            // Only deactivates a cell that is still active, so a click with no active cell passes
            // without error.
            if ((this.Grid.ActiveCell != null) && this.Grid.ActiveCell.Activated)
            {
                this.Grid.ActiveCell.Activated = false;
            }
        }


        /// <summary>
        /// Static texts are set, then the combo is loaded with the single gas whose formula is N2O.
        /// </summary>
        private void ucTP3C4_1_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();

            this.cbxGas.Items.Clear();
            this.cbxGas.Items.Add(Data4UC.MngGas.GetItem("Formulae", new object[] { "N2O" }));

            if (this.cbxGas.Items.Count > 0)
            {
                // Selecting the first item raises SelectedIndexChanged, which sets SelectedGas and
                // refreshes the dynamic texts.
                this.cbxGas.SelectedIndex = 0;
            }

            this.changeStaticTexts();
        }

        /// <summary>
        /// Called by the host each time the page becomes active and again after the time-series
        /// dialog closes; the order of steps below matters.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;

            // Cleared before assignment so the drop-down drops its old binding before taking the
            // freshly fetched table.
            this.EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = Data4UC.GetEFTable(null);

            // Calling the handler with Initialization still true makes SelectedGas raise
            // SelectedGasChanged even if the gas has not changed.
            this.cbxGas_SelectedIndexChanged(null, null);

            this.Initialization = false;

            // Data is filled only after Initialization is false, so grid_InitializeRow processes
            // the loaded rows.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Detaches the two distributor handlers attached in the constructor.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
			this.EventDistributor.LanguageChanged -= this.OnLanguageChanged;
        }
        /// <summary>
        /// The combo item is cast to Gas; any other item type gives null, which is then assigned as
        /// the selected gas.
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SelectedGas = this.cbxGas.SelectedItem as Gas;
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Sets all controls to Enabled -> true, false
        /// </summary>
        public void SetControls(bool enabled)
        {
            // Only the row-save button responds; the other buttons keep their state.
            this.btnRowSave.Enabled = enabled;
        }

        #region Translation

        /// <summary>
        /// Both overloads go through Data4UC, so texts fail until that property is set.
        /// </summary>
        private string getText(int id)
        {
            return ((IData4UC)this.Data4UC).getText(id);
        }
        private string getText(Control ctrl)
        {
            return ((IData4UC)this.Data4UC).getText(ctrl);
        }
        /// <summary>
        /// Legend labels get a trailing colon and space after the translated text; the time-series
        /// button text is fetched by numeric id.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(this.lblLegendSheet));
            this.gbxData.Text = this.getText(this.gbxData);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnRowSave.Text = this.getText(this.btnRowSave);
            this.lblGas.Text = this.getText(this.lblGas);
            this.btnTSEntry.Text = this.getText(1242);
        }
        /// <summary>
        /// Every step checks that the layout exists, since this runs from gas changes and language
        /// events that can come before the grid is bound.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Re-raising InitializeRow for every row reapplies the notation keys and error
                    // marks in the new language.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }

            if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                this.EmissionFactors.DisplayLayout.Bands[0].Columns != null)
            {
                this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Only the middle-tier legend groups are translated; the symbol and formula captions stay
        /// fixed, and Exists guards make calls before layout harmless.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            if (gc.Exists("grpColInputType"))
            {
                gc["grpColInputType"].Header.Caption = this.LegendInputType;
            }
            if (gc.Exists("grpColF"))
            {
                gc["grpColF"].Header.Caption = this.LegendAmount;
            }
            if (gc.Exists("grpColEF"))
            {
                gc["grpColEF"].Header.Caption = this.LegendEmissionFactor;
            }
            if (gc.Exists("grpColE"))
            {
                gc["grpColE"].Header.Caption = this.LegendEmissions;
            }
            if (gc.Exists("grpColEN2O"))
            {
                gc["grpColEN2O"].Header.Caption = this.LegendEmissionsN2O;
            }
        }
        /// <summary>
        /// Updates the drop-down captions for value, uncertainty and remark if those columns exist.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            if (cc.Exists("value"))
            {
                cc["value"].Header.Caption = this.LegendDefaultValue;
            }
            if (cc.Exists("uncertainty"))
            {
                cc["uncertainty"].Header.Caption = this.LegendUncertainty;
            }
            if (cc.Exists("remark"))
            {
                cc["remark"].Header.Caption = this.LegendRemark;
            }
        }
        #endregion Translation

        #region Changing_Gas

        /// <summary>
        /// Raised through the SelectedGas setter with the new gas in GasArgs; the handler is copied
        /// in no local, so it is read twice.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        private void RaiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        private Gas selectedGas;
        /// <summary>
        /// Private setter: the gas only changes through the combo handler; a change is detected
        /// with != against the stored value.
        /// </summary>
        public Gas SelectedGas
        {
            get { return this.selectedGas; }
            private set
            {
                if (this.selectedGas != value || this.Initialization)
                {
                    this.selectedGas = value;
                    this.RaiseSelectedGasChanged(this.selectedGas);
                }
            }
        }
        #endregion Changing_Gas

        /// <summary>
        /// Grid->BeforeCellActivate
        /// </summary>
        private void grid_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            // Before an emission-factor cell opens, the drop-down rows are filtered to those whose
            // emission_factor_abbr matches this row's value.
            if (e.Cell.Column.Key == "ef_value")
            {
                string ef = string.Empty;

                // If the row has no such cell or its value is not a string, the empty string is
                // passed to the filter as is.
                if (e.Cell.Row.Cells.Exists("emission_factor_abbr") && e.Cell.Row.Cells["emission_factor_abbr"].Value is string)
                {
                    ef = (string)e.Cell.Row.Cells["emission_factor_abbr"].Value;
                }

                UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "emission_factor_abbr", ef, true);
            }
        }

        /// <summary>
        /// Opens the time-series editor modally for this sheet and the shared worksheet, then
        /// reruns OnUCActivate to reload factors and data.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry dlg = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dlg.ShowDialog(this);

            this.OnUCActivate();
        }

    }
}
