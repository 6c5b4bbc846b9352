/*
 * A WinForms control shows a worksheet grid in which each row pairs an activity amount with an
 * emission factor picked from a drop-down, and the grid itself computes emissions in kg and Gg
 * through column formulas, with footer sums. The constructor builds the factor drop-down and
 * subscribes to language and colour-scheme events, and OnUCDeactivate detaches those same
 * handlers. OnUCActivate announces the gas, rebinds the drop-down to the factor table for the
 * selected category and gas, and then lets Data4UC fill the grid. Every translated text, the gas
 * lookup and the factor table come through Data4UC, so it must be set before the grid or drop-down
 * lays out and before activation.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
	/// <summary>
	/// The three interfaces are served by the public members below; FuelTypes and GasWTS return
	/// null because this worksheet has no fuel or gas selector.
	/// </summary>
	public class ucTP2B3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
	{
        #region Events

        /// <summary>
        /// Raised once per OnUCActivate call, always carrying the gas that SelectedGas looks up.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        protected void raiseSelectedGasChanged(GasArgs e)
        {
            // With no subscriber the delegate is null, so invoking it unchecked would throw.
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, e);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Kept so that OnUCDeactivate can detach the exact handlers that the constructor attached.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        private ITranslator trans;		// translator interface
		private Infragistics.Win.UltraWinGrid.UltraDropDown emissionFactors;
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Set to true only while OnUCActivate rebinds the factor drop-down, and false again before
        /// the grid is filled; it is exposed through Initialization.
        /// </summary>
        private bool initialization;

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnUncertainties;
        private System.Windows.Forms.Button btnDelSelRows;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid2B3;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.Button btnTSEntry;

        /// <summary>
        /// InitializeComponent must run first, because the handlers attached below touch the grid
        /// and the labels that it creates.
        /// </summary>
        public ucTP2B3(MimeVex.Common.Events.IEventDistributor eventDistributor)
		{
			InitializeComponent();

			Initialization = false;
            EventDistributor = eventDistributor;
            // The drop-down is never added to Controls; it only serves as the ValueList of the
            // ef_value column, and its layout handler is attached before any DataSource is
            // assigned.
            EmissionFactors = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            EmissionFactors.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            // Changes to language and color
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // Only this constructor subscribes; OnUCActivate does not subscribe again after a
            // deactivation.
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
		}

        #region Event methods

        /// <summary>
        /// Labels and buttons are updated first, then grid headers, footer caption and the
        /// drop-down column captions.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicText();
        }
        /// <summary>
        /// The grid and the drop-down are styled separately, each only when it exists.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (EmissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }

        #endregion

        #region IWorksheetUC members
        /// <summary>
        /// The order matters: the gas is announced, the factor list is rebound while Initialization
        /// is true, and only after the flag is cleared does Data4UC fill the grid, whose ef_value
        /// cells look up their values in that list.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            raiseSelectedGasChanged(new GasArgs { SelectedGas = SelectedGas });

            // Clearing the source first drops the previous binding, so the new table is bound
            // afresh and the drop-down lays it out again.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams
                {
                    IpccCode = Data4UC.SelectedIPCCCategory.IpccCode,
                    GasId = SelectedGas.Id
                });

            Initialization = false;

            // Data4UC receives this control and fills it through the interface members such as
            // Grid, EmissionFactors and the buttons.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// After this call language and colour changes no longer reach the control.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        #endregion

        #region IWorksheetUC Properties
        /// <summary>
        /// Plain wrapper over the initialization field; no logic runs on get or set.
        /// </summary>
        public bool Initialization
		{
			get{ return initialization; }
			set{ initialization = value; }
        }

        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public ITranslator Translator
		{
			get{ return trans; }
			set{ trans = value; }
		}

        public Infragistics.Win.UltraWinGrid.UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        /// <summary>
        /// Read-only; it returns the grid created by InitializeComponent.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get { return grid2B3; }
        }
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        public ComboBox GasWTS
        {
            get { return null; }
        }

        /// <summary>
        /// The save button is hidden and disabled at design time; SetControls is what enables it.
        /// </summary>
        public Button BtnRowSave
        {
            get { return this.btnRowSave; }
        }

        public Button BtnDelRows
        {
            get { return this.btnDelSelRows; }
        }

        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        /// <summary>
        /// Sector and Sheet have no setter, so they return whatever text the labels were last
        /// given.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // Trim is called on the value, so assigning null throws a NullReferenceException.
            set { lblCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Each read performs a fresh lookup through Data4UC.MngGas, so the result never depends on
        /// any user choice in this control.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                var newGas = Data4UC.MngGas.GetItem("Formulae", "N2O"); // dummy gas is used to retrieve right EFs
                return newGas;
            }
        }

        /// <summary>
        /// Header captions are rebuilt from translated texts on every read; the two parts are
        /// joined by "\n\r" so the wrapping header shows the unit on its own line.
        /// </summary>
        private string AdipicAcidProduced { get { return String.Format("{0}\n\r({1})", getText(243), getText(158)); } }
        private string EmissionFactor { get { return String.Format("{0}\n\r({1})", getText(220), getText(244)); } }
        private string N2OEmissions { get { return String.Format("{0}\n\r(kg)", getText(205)); } }
        private string N2OEmissionsGg { get { return String.Format("{0}\n\r(Gg)", getText(205)); } }
        private string Remark { get { return getText(144); } }
        
        private string ProductionProcess { get { return getText(487); } }
        /// <summary>
        /// Format order differs from the argument order: getText(220) comes first, then a newline,
        /// then getText(530) in parentheses, all after the "N2O " prefix.
        /// </summary>
        private string N2OEmissionFactor { get { return string.Format("N2O {1}{0}({2})", Environment.NewLine, getText(220), getText(530)); } }
        private string UncertaintyEstimate { get { return getText(489); } }

        #endregion

        #region Worksheet Grid

        /// <summary>
        /// The grid header is built in three tiers: lettered groups A to D plus an untitled
        /// documentation group, translated caption groups under them, and per-column field groups
        /// carrying the formula text. The bound table must supply record_id, aa_produced, ef_value,
        /// a_nk, e_nk and documentation, since a missing key makes the indexer throw; em_kg and
        /// em_gg are added here as unbound columns.
        /// </summary>
        private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnBottom;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            // Column headers are hidden because the nested group headers carry all the captions.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // groups in first row
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // groups in second row
            e.Layout.Bands[0].Groups.Add("colA", AdipicAcidProduced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", N2OEmissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", N2OEmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // hidden fields
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // activity data
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Columns["aa_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["aa_produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["aa_produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Values below zero are rejected by the grid for this column.
            e.Layout.Bands[0].Columns["aa_produced"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["aa_produced"], new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click));

            // emission factors
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].Tag = "ef_value";
            // Editing an ef_value cell offers the drop-down rows, and since ValueMember is "value"
            // the cell stores the chosen factor number.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            // emissions
            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            Infragistics.Win.UltraWinGrid.UltraGridColumn column;
            column = e.Layout.Bands[0].Columns.Add("em_kg");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            column.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Recomputed by the grid whenever either input changes; for example 2000 in
            // aa_produced times 0.3 in ef_value gives 600.
            column.Formula = "[aa_produced] * [ef_value]";
            column.Tag = UltraUtilities.ColumnTag.total;

            e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            column = e.Layout.Bands[0].Columns.Add("em_gg");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            column.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Scales the kg figure to Gg, so 600 kg becomes 600 / 1000000 = 0.0006.
            column.Formula = "[em_kg] / 1000000";
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Emissions_NK_Click));
            column.Tag = UltraUtilities.ColumnTag.total_gg;

            // documentation
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // The documentation action buttons are added as columns placed under the fDoc group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // hidden columns
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;


            // Sum for Activity Data column
            e.Layout.Bands[0].Summaries.Add("sum_aa_produced", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["aa_produced"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            // A format of "{0}" shows only the summed number in the footer, with no caption text
            // before it.
            e.Layout.Bands[0].Summaries["sum_aa_produced"].DisplayFormat = "{0}";

            // Sum for Emissions column
            e.Layout.Bands[0].Summaries.Add("sum_em_kg", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["em_kg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_kg"].DisplayFormat = "{0}";

            // Three footer sums are defined: activity, kg and Gg; the factor column has no sum.
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["em_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            // Texts
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // Apply current Appearance settings
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Gives the colA caption group a 100-pixel label height, leaving room for the wrapped
            // two-line header texts.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
        }

        /// <summary>
        /// The activity not-known toggle receives both the a_nk and the e_nk column names, whereas
        /// the emissions toggle below receives only e_nk.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            if (Grid.ActiveCell != null)
                if (Grid.ActiveCell.Activated)
                    Grid.ActiveCell.Activated = false;
        }

        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null)
                if (Grid.ActiveCell.Activated)
                    Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Runs for each row as it is bound or refreshed; the cast assumes the grid is bound to
        /// DataRowView items, and the row's a_nk and e_nk strings decide its not-known and error
        /// display.
        /// </summary>
        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row,
                    e.Row.Cells["a_nk"].Value as string,
                    e.Row.Cells["e_nk"].Value as string);
        }
        #endregion

        #region EmissionFactor Grid

        /// <summary>
        /// DisplayMember and ValueMember are both "value", so a chosen factor is shown and stored
        /// as the same number; the bound table must supply prod_process, value and remark columns.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            EmissionFactors.DisplayMember = "value";
            EmissionFactors.ValueMember = "value";

            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            // Two header lines leave room for the factor caption, which contains a newline.
            e.Layout.Bands[0].ColHeaderLines = 2;
            e.Layout.Bands[0].Columns["prod_process"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["prod_process"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["prod_process"].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["prod_process"].Width = 250;
            e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 250;

            // Texts
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            // Apply current Appearance settings
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        #endregion

        #region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-created components are disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
        }

        /// <summary>
        /// Builds and positions the controls and wires the grid's InitializeLayout, InitializeRow
        /// and BeforeCellDeactivate handlers, the time-series button's click handler and the
        /// control's Load handler. Label texts set here remain until the Category or SubCategory
        /// setters or a translation replace them.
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
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.grid2B3 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2B3)).BeginInit();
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
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.grid2B3);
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
            this.btnTSEntry.TabIndex = 37;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(338, 276);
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
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 276);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 15;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // grid2B3
            // 
            this.grid2B3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid2B3.DisplayLayout.Appearance = appearance1;
            this.grid2B3.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid2B3.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid2B3.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid2B3.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid2B3.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid2B3.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid2B3.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid2B3.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid2B3.Location = new System.Drawing.Point(6, 19);
            this.grid2B3.Name = "grid2B3";
            this.grid2B3.Size = new System.Drawing.Size(743, 255);
            this.grid2B3.TabIndex = 9;
            this.grid2B3.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid2B3.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid2B3.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeCellDeactivate);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(100, 275);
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
            this.lblSubCategory.Size = new System.Drawing.Size(138, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "2.B.1 - Ammonia Production";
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
            // ucTP2B3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2B3";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2B3_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid2B3)).EndInit();
            this.ResumeLayout(false);
        }

		#endregion

        #region public methods

        /// <summary>
        /// Only the hidden save button is switched; the delete and uncertainties buttons are left
        /// untouched.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Both overloads delegate to Data4UC, so calling them before Data4UC is set throws a
        /// NullReferenceException; this includes the header properties used during grid layout.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }
        private string getText(System.Windows.Forms.Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        #endregion

        /// <summary>
        /// Each legend gets ": " appended and the delete button gets "..."; the time-series button
        /// is looked up by numeric id rather than by control.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = this.getText(gbxWorksheet);

            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            // Only static texts are touched here; grid headers and the drop-down captions are
            // handled by changeDynamicText.
            this.btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// The guards let this run before the grid or drop-down has been bound, when the layout has
        /// no bands or groups yet.
        /// </summary>
        private void changeDynamicText()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null)
                {
                    // Ajust Grid Bands captions to current language
                    if (Grid.DisplayLayout.Bands != null) { if (Grid.DisplayLayout.Bands.Count > 0)
                    {
                        // Ajust grid header categories and texts to current language
                        if (Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                            this.setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                    }}
                }
                // Ajust grid Columns captions to current language
                if (Grid.Rows != null) { if (Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.RefreshDataAndSynchronize);
                }
                // The footer caption is refreshed apart from the group headers, so it is updated
                // even when no groups exist.
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }

            // EmissionFactors itself is not null-checked here; the constructor always creates it.
            if (EmissionFactors.DisplayLayout != null)
            {
                // Ajust Grid Columns caption to current language
                if (EmissionFactors.DisplayLayout.Bands != null) {
                    if (EmissionFactors.DisplayLayout.Bands.Count > 0)
                    {
                        if (EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
                            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
                    }
                }
            }
        }

        /// <summary>
        /// Only the four caption groups are retranslated; the letter groups and the formula
        /// captions "C = A * B" and "D = C / 10^6" are fixed text.
        /// </summary>
        private void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc)
        {
            gc["colA"].Header.Caption = this.AdipicAcidProduced;
            gc["colB"].Header.Caption = this.EmissionFactor;
            gc["colC"].Header.Caption = this.N2OEmissions;
            gc["colD"].Header.Caption = this.N2OEmissionsGg;
        }
        /// <summary>
        /// These three keys must exist in the factor table, or the indexer throws.
        /// </summary>
        private void setEFColumnTexts(Infragistics.Win.UltraWinGrid.ColumnsCollection cc)
        {
            cc["prod_process"].Header.Caption = this.ProductionProcess;
            cc["value"].Header.Caption = this.N2OEmissionFactor;
            cc["remark"].Header.Caption = this.UncertaintyEstimate;
        }

        /// <summary>
        /// Before a cell loses focus, its new value is checked against the row's current a_nk and
        /// e_nk strings.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value as string, Grid.ActiveRow.Cells["e_nk"].Value as string);
        }
        #region UserControl static methods

        /// <summary>
        /// Only static texts are set on load; grid captions are set by the layout handlers when
        /// data is bound.
        /// </summary>
        private void ucTP2B3_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        /// <summary>
        /// The editor is modal, so the code below runs only after it closes; rerunning OnUCActivate
        /// reloads the factor list and refills the grid through Data4UC.
        /// </summary>
        private void btnTSEntry_Click(object sender, System.EventArgs e)
        {
            FormTimeseriesDataEntry Editor = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            Editor.ShowDialog(this);
            this.OnUCActivate();
        }
        #endregion
    }
}
