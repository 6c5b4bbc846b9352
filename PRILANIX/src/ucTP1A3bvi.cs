/*
 * Shows one worksheet as a grid in which each row's amount (column A) and emission factor (column
 * B) give CO2 emissions (column C) through a formula column, with sums in the footer. The
 * constructor subscribes to color-scheme and language events, and OnUCDeactivate removes those
 * subscriptions. All captions come from Data4UC.getText, so Data4UC must be assigned before the
 * control loads. Activation raises SelectedGasChanged while Initialization is true, then asks
 * Data4UC to fill the worksheet. NK buttons and cell changes are handed to UltraUtilities together
 * with the hidden a_nk and e_nk column values.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MimeVex.Common.Events;
using Spirit.TranslationManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using System.ComponentModel;
using Infragistics.Win;

namespace PRILANIX
{
    public class ucTP1A3bvi : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        private ITranslator trans;
        /// <summary>
        /// Set from outside through EmissionFactors and may stay null, which OnColorSchemeChanged
        /// checks before styling it.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Supplies every translated text and fills the grid. getText dereferences it, so it must
        /// be assigned before uc_Load, OnUCActivate or a language change runs, or a
        /// NullReferenceException results.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// True only while OnUCActivate raises SelectedGasChanged.
        /// </summary>
        private bool initialization;

        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// eventDistributor must not be null, since its events are subscribed at once; the
        /// subscriptions last until OnUCDeactivate.
        /// </summary>
        public ucTP1A3bvi(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            this.Initialization = false;

            this.EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }
        /// <summary>
        /// Called by the event distributor when the Language changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLanguageChanged(Object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            // Static labels are translated first, then the grid headers and footer are rebuilt
            // from Data4UC texts in the new language.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles both grids with the new scheme; EmissionFactors is skipped while unassigned.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);

            if (EmissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
        }

        #region Properties
        public bool Initialization
        {
            get { return this.initialization; }
            set { this.initialization = value; }
        }

        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public ITranslator Translator
        {
            get { return trans; }
            set { this.trans = value; }
        }

        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        public UltraGrid Grid
        {
            get { return grid1A3bvi; }
        }

        /// <summary>
        /// This worksheet has no fuel type list, so the interface member returns null and callers
        /// must handle that.
        /// </summary>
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

        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        public String Sector
        {
            get { return lblSector.Text; }
        }

        public String Category
        {
            get { return lblCategory.Text; }
            // Trims the value, so a null value throws here.
            set { lblCategory.Text = value.Trim(); }
        }

        public String Sheet
        {
            get { return lblSheet.Text; }
        }

        public String SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }

        private string Amount
        {
            get { return String.Format("{0}\n\r(Gg)", getText(1729), getText(158)); }
        }

        private string EmissionFactor
        {
            get { return String.Format("{0}\n\r({1})", getText(1730), getText(162)); }
        }

        private string CO2EmissionsGg
        {
            get { return String.Format("{0}\n\r({1})", getText(163), getText(165)); }
        }

        private string Remark
        {
            get { return getText(144); }
        }
        #endregion

        /// <summary>
        /// Builds four stacked group headers above each column: a letter group (A, B, C or blank),
        /// the translated caption, a formula row, and then the bound column. Column headers are
        /// hidden, so these groups act as the headers.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

            // Rows can be added in the grid but not deleted from it.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Level 0
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            e.Layout.Bands[0].ColHeadersVisible = false;

            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            e.Layout.Bands[0].Groups.Add("colA", Amount);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            // Gives column A's caption level a fixed height of 60, so the wrapped two-line
            // captions have room.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", CO2EmissionsGg);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            // Only column C shows its formula in the header, and the text matches the expression
            // set on em_gg below.
            e.Layout.Bands[0].Groups.Add("fC", "C=A*12/60*B*44/12");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["amount"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Amounts below 0 are rejected; the emission factor is further limited to the range 0
            // to 1.
            e.Layout.Bands[0].Columns["amount"].MinValue = 0;

            // The button on amount runs grid_Activity_NK_Click, and the one on em_gg runs
            // grid_Emissions_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["amount"], new EditorButtonEventHandler(grid_Activity_NK_Click));

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].MaxValue = 1;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            // em_gg is added here rather than bound, and is computed per row. For example, amount
            // 10 and ef_value 0.5 give 10*12/60 = 2, times 0.5 = 1, times 44/12 ≈ 3.667.
            UltraGridColumn colEmissionsGg = e.Layout.Bands[0].Columns.Add("em_gg");
            colEmissionsGg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            colEmissionsGg.CellAppearance.BackColor = Color.LightGreen;
            colEmissionsGg.CellAppearance.TextHAlign = HAlign.Right;
            colEmissionsGg.Formula = "[amount] * (12/60) * [ef_value] * (44/12)";
            colEmissionsGg.Tag = UltraUtilities.ColumnTag.total_gg;

            UltraUtilities.AddNKButtonControl2Column(colEmissionsGg, new EditorButtonEventHandler(grid_Emissions_NK_Click));

            // Columns created by CreateActionButtons go under fDoc, the fourth stack with blank
            // headers.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // documentation, a_nk and e_nk stay in the data but are hidden. a_nk and e_nk are
            // still read by grid_InitializeRow and the NK handlers.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Footer sums of amount and em_gg are shown unformatted through "{0}".
            e.Layout.Bands[0].Summaries.Add("sum_amount", SummaryType.Sum, e.Layout.Bands[0].Columns["amount"], SummaryPosition.Center);
            e.Layout.Bands[0].Summaries["sum_amount"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.Center);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            // The footer caption is looked up by the grid control itself, and changeDynamicTexts
            // repeats this on a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

            // Uses the same helper as OnColorSchemeChanged, here with no event args.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
        }

        /// <summary>
        /// Runs for each row as it is bound or refreshed. It passes the row's a_nk and e_nk values
        /// as strings, together with the underlying DataRow, to UltraUtilities.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView dr = (DataRowView)e.Row.ListObject;

            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, dr.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Order matters: the flag is set only around raising SelectedGasChanged and is cleared
        /// before FillData. Code reading Initialization therefore sees true during the gas event
        /// and false while data is filled.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;

            raiseSelectedGasChanged(new GasArgs() { SelectedGas = this.SelectedGas });

            this.Initialization = false;

            this.Data4UC.FillData((IWorksheetUC)this);
        }

        /// <summary>
        /// Removing a new delegate instance works because delegates compare by target and method.
        /// Subscription happens only in the constructor, so after this call the control stops
        /// following color and language changes, even if OnUCActivate runs again.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }

        /// <summary>
        /// Only the save button is affected, and it is created hidden and disabled.
        /// </summary>
        public void SetControls(Boolean enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        #region language independent methods

        private string getText(Int32 id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Legend labels get ": " appended after the translated text. btnTSEntry uses a fixed text
        /// id instead of a lookup by control.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = String.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", getText(this.lblLegendSheet));

            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnRowSave.Text = getText(this.btnRowSave);

            this.btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each step first checks that the grid and its first band exist, since a language change
        /// can arrive before the layout is built.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                // Refreshing with FireInitializeRow runs grid_InitializeRow again, which reapplies
                // the NK and error state of every row.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
            }
        }

        /// <summary>
        /// Only the three caption groups get new texts; the letter and formula groups keep theirs.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["colA"].Header.Caption = Amount;
            gc["colB"].Header.Caption = EmissionFactor;
            gc["colC"].Header.Caption = CO2EmissionsGg;
        }

        #endregion

        #region IGasControl Members

        public event System.EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(GasArgs e)
        {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, e);
        }

        /// <summary>
        /// Always returns item 1 of MngGas, because the control has no gas selector of its own.
        /// </summary>
        public Gas SelectedGas
        {
            get { return Data4UC.MngGas.GetItem(1); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Passes both a_nk and e_nk to UltraUtilities, whereas grid_Emissions_NK_Click passes only
        /// e_nk. Afterwards the active cell, if there is one and it is activated, is deactivated.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "a_nk", "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Needs an active row, since its a_nk and e_nk cells are read every time a cell is about
        /// to lose activation.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        #endregion

        /// <summary>
        /// Load sets only the static texts; the grid texts come from grid_InitializeLayout.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        /// <summary>
        /// ShowDialog blocks until the dialog closes. OnUCActivate then refills the worksheet from
        /// Data4UC so entries made in the dialog appear.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry dlg = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);

            dlg.ShowDialog(this);

            this.OnUCActivate();
        }

        #region Component Designer generated code

        /// <summary>
        /// Container for designer components, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GroupBox gbxWorksheet;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxData;
        private Button btnUncertainties;
        private Button btnDelSelRows;
        private UltraGrid grid1A3bvi;
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        private Button btnTSEntry;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended and the grid put into BeginInit while its properties are set;
        /// EndInit and ResumeLayout at the end apply them together. The grid's three event handlers
        /// and the Load handler are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance gridAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance captionAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance cardAreaAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance headerAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance rowSelectorAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance selectedRowAppearance = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.grid1A3bvi = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid1A3bvi)).BeginInit();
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
            this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            this.lblLegendSector.Location = new System.Drawing.Point(8, 16);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new System.Drawing.Size(48, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
            this.lblSector.Location = new System.Drawing.Point(103, 16);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new System.Drawing.Size(40, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Energy";
            // 
            // lblLegendSubcategory
            // 
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            // 
            // gbxData
            // 
            this.gbxData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.grid1A3bvi);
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
            this.btnTSEntry.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnTSEntry.Location = new System.Drawing.Point(605, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 34;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnUncertainties.Location = new System.Drawing.Point(470, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(184, 275);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(20, 23);
            this.btnDelSelRows.TabIndex = 15;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            this.btnDelSelRows.Visible = false;
            // 
            // grid1A3bvi
            // 
            this.grid1A3bvi.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gridAppearance.BackColor = System.Drawing.Color.White;
            this.grid1A3bvi.DisplayLayout.Appearance = gridAppearance;
            this.grid1A3bvi.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            captionAppearance.BackColor = System.Drawing.SystemColors.InactiveCaption;
            captionAppearance.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid1A3bvi.DisplayLayout.CaptionAppearance = captionAppearance;
            cardAreaAppearance.BackColor = System.Drawing.Color.Transparent;
            this.grid1A3bvi.DisplayLayout.Override.CardAreaAppearance = cardAreaAppearance;
            headerAppearance.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            headerAppearance.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            headerAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            headerAppearance.FontData.BoldAsString = "True";
            headerAppearance.FontData.Name = "Arial";
            headerAppearance.FontData.SizeInPoints = 10F;
            headerAppearance.ForeColor = System.Drawing.Color.White;
            headerAppearance.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid1A3bvi.DisplayLayout.Override.HeaderAppearance = headerAppearance;
            rowSelectorAppearance.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            rowSelectorAppearance.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            rowSelectorAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid1A3bvi.DisplayLayout.Override.RowSelectorAppearance = rowSelectorAppearance;
            selectedRowAppearance.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            selectedRowAppearance.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            selectedRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            selectedRowAppearance.ForeColor = System.Drawing.Color.Black;
            this.grid1A3bvi.DisplayLayout.Override.SelectedRowAppearance = selectedRowAppearance;
            this.grid1A3bvi.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid1A3bvi.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid1A3bvi.Location = new System.Drawing.Point(6, 19);
            this.grid1A3bvi.Name = "grid1A3bvi";
            this.grid1A3bvi.Size = new System.Drawing.Size(743, 255);
            this.grid1A3bvi.TabIndex = 9;
            this.grid1A3bvi.Text = "CO2 Emissions from Urea-based Catalysts";
            this.grid1A3bvi.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid1A3bvi.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid1A3bvi.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeCellDeactivate);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(158, 275);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(20, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
            this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(65, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(107, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Urea-based Catalysts";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(34, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "1 of 1";
            // 
            // lblLegendSheet
            // 
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            this.lblLegendSheet.Location = new System.Drawing.Point(8, 64);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new System.Drawing.Size(44, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            this.lblLegendCategory.Location = new System.Drawing.Point(8, 32);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new System.Drawing.Size(61, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            // 
            // ucTP1A3bvi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP1A3bvi";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid1A3bvi)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
