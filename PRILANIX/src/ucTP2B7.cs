/*
 * Shows one worksheet grid where each row takes an activity amount and an emission factor picked
 * from a drop-down, and the grid itself computes emissions in kg as A * B and in Gg as that value
 * divided by 1000, with column sums in the footer. The constructor creates the factor drop-down
 * and subscribes to colour-scheme and language events. Load fills the calculation-type combo
 * through a BindingSource, and OnUCActivate restores the stored type, reloads the factor table and
 * asks Data4UC to fill the grid. The Initialization flag keeps selection changes made by the code
 * from being saved, while a user's change is saved and reloads the factors. Data4UC must be set
 * before Load, because Load, every caption and SelectedGas read it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Spirit.TranslationManager;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.SupportDialogs.CalcManager;
using MimeVex.Common.Events;
using static PRILANIX.Managers;

namespace PRILANIX
{
    public partial class ucTP2B7 : System.Windows.Forms.UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Source of colour-scheme and language notifications; handlers are attached in the
        /// constructor and detached in OnUCDeactivate.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// The distributor must not be null, since its events are subscribed to at once.
        /// </summary>
        public ucTP2B7(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();

            this.Initialization = false;

            this.EventDistributor = eventDistributor;

            // The drop-down exists before any grid layout runs, because grid_InitializeLayout
            // assigns it as the value list of the ef_value column.
            this.EmissionFactors = new UltraDropDown();
            this.EmissionFactors.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // Detaching in OnUCDeactivate with a new delegate instance still works, because
            // delegates compare equal by target and method.
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);

            this.EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }

        #region Layouts und Anzeige aktualisieren

        /// <summary>
        /// Runs each time the drop-down gets a new data source and expects columns named
        /// calc_type_desc and value. Display and value member are both value, so a grid cell stores
        /// the numeric factor itself.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.EmissionFactors.DisplayMember = "value";
            this.EmissionFactors.ValueMember = "value";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Two header lines leave room for the two-line EFValue caption.
            e.Layout.Bands[0].ColHeaderLines = 2;
            e.Layout.Bands[0].Columns["calc_type_desc"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["calc_type_desc"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["calc_type_desc"].Width = 250;
            e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = HAlign.Center;

            this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }

        /// <summary>
        /// Static texts come first, so labels and buttons change even when the grid has no layout
        /// yet.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Both targets are null-checked because the scheme can change before the grid or drop-down
        /// exists.
        /// </summary>
        private void OnColorSchemeChanged(object sender, PRILANIX.AppPreferencesChangedEventArgs e)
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

        #endregion

        #region Interface

        /// <summary>
        /// Initialization stays true while SelectedItem is set, so the CurrentChanged this raises
        /// returns early and the stored type is not written back; the factors are reloaded here
        /// instead. The flag is cleared before Data4UC.FillData runs.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;

            CalculationType ct = MngCalcType.getStoredCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2B7");
            cbxCalcType.SelectedItem = ct;
            this.raiseSelectedGasChanged(new GasArgs() { SelectedGas = this.SelectedGas });
            // Clearing the source first makes the following assignment a fresh binding, which
            // raises EmissionFactors_InitializeLayout again.
            this.EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, GasId = this.SelectedGas.Id });

            this.Initialization = false;
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Only detaches the two event handlers; after this, colour and language changes no longer
        /// reach the control.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// True while the code itself moves the calculation-type selection, so
        /// bsCalcType_CurrentChanged ignores those moves.
        /// </summary>
        private bool initialization;
        public bool Initialization
        {
            get { return this.initialization; }
            set { this.initialization = value; }
        }

        /// <summary>
        /// Supplies texts, the gas manager, factor tables and grid filling; almost every method
        /// here dereferences it.
        /// </summary>
        private IData4WorksheetUC data4UC;

        public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        private Spirit.TranslationManager.ITranslator trans;
        public Spirit.TranslationManager.ITranslator Translator
        {
            get { return this.trans; }
            set { this.trans = value; }
        }

        private UltraDropDown emissionFactors;
        public UltraDropDown EmissionFactors
        {
            get { return this.emissionFactors; }
            set { this.emissionFactors = value; }
        }

        public UltraGrid Grid
        {
            get { return this.grid2B7; }
        }


        /// <summary>
        /// This worksheet has no fuel-type or gas selector, so both getters return null and
        /// interface callers must allow for that.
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

        public string Sector
        {
            get { return this.lblSector.Text; }
        }
        public string Category
        {
            get { return this.lblCategory.Text; }
            // Trims the incoming text; a null value would throw.
            set { this.lblCategory.Text = value.Trim(); }
        }
        public string SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }
        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }

        /// <summary>
        /// Caption for column A, chosen by the current calculation type: "TRU" uses text 262 and
        /// "SAP" uses text 263, while any other type or no current item shows "?". Text 158 follows
        /// on a second line in parentheses, e.g. for TRU "&lt;262&gt;\n\r(&lt;158&gt;)".
        /// </summary>
        private string Activity
        {
            get
            {
                CalculationType ct = this.bsCalcType.Current as CalculationType;
                if (ct == null)
                {
                    return string.Format("?\n\r({0})", this.getText(158));
                }

                if (ct.Abbreviation == "TRU")
                {
                    return string.Format("{0}\n\r({1})", this.getText(262), this.getText(158));
                }
                else
                {
                    if (ct.Abbreviation == "SAP")
                    {
                        return string.Format("{0}\n\r({1})", this.getText(263), this.getText(158));
                    }
                    else
                    { return string.Format("?\n\r({0})", this.getText(158)); }
                }
            }
        }

        /// <summary>
        /// Caption for column B: the first line is always text 220, and the second line is text 264
        /// for TRU, 265 for SAP and "?" otherwise.
        /// </summary>
        private string EmissionFactor
        {
            get
            {
                CalculationType ct = this.bsCalcType.Current as CalculationType;
                if (ct == null)
                {
                    return string.Format("{0}\n\r(?)", this.getText(220));
                }

                if (ct.Abbreviation == "TRU")
                {
                    return string.Format("{0}\n\r({1})", this.getText(220), this.getText(264));
                }
                else
                {
                    if (ct.Abbreviation == "SAP")
                    {
                        return string.Format("{0}\n\r({1})", this.getText(220), this.getText(265));
                    }
                    else
                    { return string.Format("{0}\n\r(?)", this.getText(220)); }
                }
            }
        }

        /// <summary>
        /// Column C caption, with text 160 as the unit line; CO2EmissionsGg below uses text 165 for
        /// column D.
        /// </summary>
        private string CO2Emissions
        {
            get { return string.Format("{0}\n\r({1})", this.getText(163), this.getText(160)); }
        }

        private string CO2EmissionsGg
        {
            get { return string.Format("{0}\n\r({1})", this.getText(163), this.getText(165)); }
        }

        private string Remark
        {
            get { return this.getText(144); }
        }

        private string CalculationType
        {
            get { return this.getText(508); }
        }

        /// <summary>
        /// The placeholders are out of order: text 220 goes right after "CO2", then a platform
        /// newline, then text 527 in parentheses.
        /// </summary>
        private string EFValue
        {
            get { return string.Format("CO2 {1}{0}({2})", Environment.NewLine, this.getText(220), this.getText(527)); }
        }

        #endregion

        #region Grid

        /// <summary>
        /// Builds a three-level header: letter groups A to D plus an unlabeled documentation group
        /// on top, caption groups beneath them, and formula groups at the bottom that hold the data
        /// columns. Column headers are hidden, so these groups form the whole header. The source
        /// must have record_id, activity, ef_value, documentation, a_nk and e_nk, because each is
        /// indexed by name.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // The keys colA to colD are also used by setGridHeaderTexts and
            // bsCalcType_CurrentChanged, so renaming one means changing all of them.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups.Add("colA", this.Activity);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", this.EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", this.CO2Emissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", this.CO2EmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Spalte A
            e.Layout.Bands[0].Columns["activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["activity"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["activity"].Tag = UltraUtilities.ColumnTag.actvt_data;

            // NK Button in Activity einbauen
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["activity"], new EditorButtonEventHandler(grid_Activity_NK_Click));

            // Keeps the activity from going below zero.
            e.Layout.Bands[0].Columns["activity"].MinValue = 0;

            // Spalte B
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].Tag = "ef_value";
            // The user picks the factor from the drop-down; because ValueMember is value, the cell
            // holds the number the em_kg formula uses.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            // Spalte C
            UltraGridColumn colEmissions = e.Layout.Bands[0].Columns.Add("em_kg");
            colEmissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            colEmissions.CellAppearance.BackColor = Color.LightGreen;
            colEmissions.CellAppearance.TextHAlign = HAlign.Center;
            // Unbound column computed by the grid's calculation engine; e.g. activity 200 and
            // factor 0.5 give 100 here, and em_gg then shows 0.1.
            colEmissions.Formula = "[activity] * [ef_value]";
            colEmissions.Tag = UltraUtilities.ColumnTag.total;

            // Spalte D
            colEmissions = e.Layout.Bands[0].Columns.Add("em_gg");
            colEmissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            colEmissions.CellAppearance.BackColor = Color.LightGreen;
            colEmissions.CellAppearance.TextHAlign = HAlign.Center;
            // Divides kg by 1000, matching the caption "D = C / 10^3".
            colEmissions.Formula = "[em_kg] / 1000";
            colEmissions.Tag = UltraUtilities.ColumnTag.total_gg;

            // NK Button in Emissions einbauen
            UltraUtilities.AddNKButtonControl2Column(colEmissions, new EditorButtonEventHandler(grid_Emissions_NK_Click));

            // The documentation group's action buttons are created into fDoc by the shared
            // utility.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // These columns stay in the data source but are hidden; the NK columns are still read
            // in grid_InitializeRow and grid_BeforeCellDeactivate.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Footer sums for A, C and D; the "{0}" format shows only the summed number.
            e.Layout.Bands[0].Summaries.Add("sum_activity", SummaryType.Sum, e.Layout.Bands[0].Columns["activity"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_activity"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_kg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_kg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_kg"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            // The footer caption is the translated text for the grid control and is set again in
            // changeDynamicTexts.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // Fixes the height of the colA caption group at 100 pixels.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
        }

        /// <summary>
        /// Runs for each row when it is bound and again when changeDynamicTexts refreshes rows. It
        /// passes the row's a_nk and e_nk values as strings to the shared utility, and it expects
        /// each list object to be a DataRowView.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView tempRow = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, tempRow.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }

        #endregion

        /// <summary>
        /// Only the hidden save button follows the flag.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        #region Internationalisation

        private string getText(int id)
        {
            return this.Data4UC.getText(id);
        }

        private string getText(System.Windows.Forms.Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Swaps designer texts for translated ones looked up per control; legends get ": " and the
        /// delete button "..." appended, while the time series button uses text id 1242.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = this.getText(gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", this.getText(lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(lblLegendSheet));
            this.btnUncertainties.Text = this.getText(btnUncertainties);
            this.btnDelSelRows.Text = string.Format("{0}...", this.getText(btnDelSelRows));
            this.btnRowSave.Text = this.getText(btnRowSave);
            this.lblCalcType.Text = string.Format("{0}: ", this.getText(lblCalcType));
            this.btnTSEntry.Text = this.getText(1242);
        }

        /// <summary>
        /// Every step is guarded because a language change can arrive before the grid or drop-down
        /// has bands. Refreshing with FireInitializeRow re-runs grid_InitializeRow for each row.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 && this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    this.Grid.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.FireInitializeRow);
                }

                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }

            if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0 && this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Only the four caption groups are translated; the letter and formula groups keep fixed
        /// text.
        /// </summary>
        private void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc)
        {
            gc["colA"].Header.Caption = this.Activity;
            gc["colB"].Header.Caption = this.EmissionFactor;
            gc["colC"].Header.Caption = this.CO2Emissions;
            gc["colD"].Header.Caption = this.CO2EmissionsGg;
        }

        private void setEFColumnTexts(Infragistics.Win.UltraWinGrid.ColumnsCollection cc)
        {
            cc["calc_type_desc"].Header.Caption = this.CalculationType;
            cc["value"].Header.Caption = this.EFValue;
        }
        #endregion

        #region IGasControl Members
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Raised from OnUCActivate on every activation, with SelectedGas.
        /// </summary>
        private void raiseSelectedGasChanged(GasArgs e)
        {
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, e);
            }
        }

        /// <summary>
        /// Always the item with key 1 from the gas manager, also used as GasId when loading factor
        /// tables.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                return this.Data4UC.MngGas.GetItem(1);
            }
        }
        #endregion

        #region calculation type
        /// <summary>
        /// Null until Load runs, so Activity and EmissionFactor must not be read before then.
        /// </summary>
        private System.Windows.Forms.BindingSource bsCalcType;

        /// <summary>
        /// Initialization is true while the combo is filled and bound, so the CurrentChanged raised
        /// by filling is not saved. The last line sets the field directly, which has the same
        /// effect as the property.
        /// </summary>
        private void ucTP2B7_Load(object sender, EventArgs e)
        {
            this.Initialization = true;

            this.changeStaticTexts();

            this.bsCalcType = new System.Windows.Forms.BindingSource();
            this.bsCalcType.CurrentChanged += new EventHandler(this.bsCalcType_CurrentChanged);
            MngCalcType.FillCalculationType(this.bsCalcType, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2B7");
            this.cbxCalcType.DataSource = this.bsCalcType;
            this.cbxCalcType.DisplayMember = "Value";

            initialization = false;
        }

        /// <summary>
        /// combobox bsCalcType selected index changed
        /// </summary>
        private void bsCalcType_CurrentChanged(object sender, EventArgs e)
        {
            // Selections made by the code are skipped.
            if (this.Initialization)
            {
                return;
            }
            
            CalculationType ct = this.bsCalcType.Current as CalculationType;
            if (ct == null)
            {
                return;
            }

            // calculation type in the database update
            MngCalcType.UpdateSelectedCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2B7", ct);

            // Update Emissions Factor datatable
            this.EmissionFactors.DataSource = null;
            // The factor table is reloaded after the new type is stored, using the same IPCC code
            // and gas as OnUCActivate.
            this.EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, GasId = this.SelectedGas.Id });

            // Captions are only changed once the grid has a data source, because the colA and colB
            // groups exist only after grid_InitializeLayout; only these two depend on the
            // calculation type.
            if (this.Grid.DataSource != null)
            {
                this.Grid.DisplayLayout.Bands[0].Groups["colA"].Header.Caption = this.Activity;
                this.Grid.DisplayLayout.Bands[0].Groups["colB"].Header.Caption = this.EmissionFactor;
            }
        }

        #endregion

        #region NK handling
        /// <summary>
        /// Passes the active row and both NK column names to the shared utility. Deactivating the
        /// active cell afterwards raises BeforeCellDeactivate, so grid_BeforeCellDeactivate runs
        /// for that cell.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "a_nk", "e_nk");

            if ((this.Grid.ActiveCell != null) && this.Grid.ActiveCell.Activated)
            {
                this.Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Same as the activity handler, but only the e_nk column is passed.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");
            if ((this.Grid.ActiveCell != null) && this.Grid.ActiveCell.Activated)
            {
                this.Grid.ActiveCell.Activated = false;
            }
        }

        #endregion

        /// <summary>
        /// Reads the active row's NK values as strings before the cell loses focus; an active row
        /// is needed, since its cells are indexed without a null check.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["a_nk"].Value.ToString(), this.Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Opens the time series dialog modally; once it closes, OnUCActivate reloads the
        /// calculation type, the factors and the grid data so entries made in the dialog are shown.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry fmTSEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);

            fmTSEntry.ShowDialog(this);

            this.OnUCActivate();
        }
    }
}
