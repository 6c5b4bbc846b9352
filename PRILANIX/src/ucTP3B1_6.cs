/*
 * Shows one land-conversion worksheet as a grid: each row holds area, Cn, Co and T, and the grid
 * computes ΔCdom per row and totals it in the footer. OnUCActivate drives loading. It fills the
 * land-type conversion data if it is empty, tells listeners the fixed gas, then asks Data4UC to
 * fill the control while Initialization is true. Every caption is looked up by text id or control
 * through Data4UC, so Data4UC must be assigned before the control loads or the grid lays out.
 * Language events then refresh labels, group captions, per-row state and the footer caption.
 * Colour and language subscriptions live from the constructor until OnUCDeactivate.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using static PRILANIX.Managers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

#endregion

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for the annual change in dead organic matter carbon from land conversion. It
    /// reports a fixed gas and computes ΔCdom per row in the grid.
    /// </summary>
    public class ucTP3B1_6 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Data source and text provider, set from outside through Data4UC. Every getText call
        /// casts it to IData4UC.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field of Initialization. The constructor sets it false, and OnUCActivate holds
        /// it true only while data is refilled.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Designer container disposed in Dispose. InitializeComponent never assigns it, so it
        /// stays null unless set elsewhere.
        /// </summary>
        private IContainer components;
        private GroupBox gbxWorksheet;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxData;
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        private Button btnUncertainties;
        /// <summary>
        /// The worksheet grid, exposed through Grid. Its layout, row and edit-mode events are wired
        /// in InitializeComponent.
        /// </summary>
        private UltraGrid grid3B1a_6;
        private Button btnLandTypeManager;
        private Button btnTSEntry;

        /// <summary>
        /// Shared singleton state, used here for the land-type conversion data in OnUCActivate.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Source of the colour and language events. It is kept so OnUCDeactivate can detach from
        /// the same instance it subscribed to.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Subscribes to colour and language changes for the lifetime of the control, until
        /// OnUCDeactivate.
        /// </summary>
        public ucTP3B1_6(IEventDistributor eventDistributor)
        {
            // Builds the controls and wires the grid and Load handlers before any event
            // subscription, so the handlers can already reach Grid and the labels.
            InitializeComponent();

            ShrItems = SharedItems.Instance;
            Initialization = false;

            // The distributor is stored before subscribing, because OnUCDeactivate unsubscribes
            // through this property.
            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Callback on Language Changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Labels and buttons are translated first. changeDynamicTexts then handles the grid,
            // which may not have a layout yet.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Callback on ColorScheme Changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // The style is applied only when the grid exists.
            if (Grid != null) UltraUtilities.ApplyStyle2Grid(Grid, e);
        }

        /// <summary>
        /// Also called again by btnTSEntry_Click after the time-series dialog closes. Each call
        /// refills the data from scratch.
        /// </summary>
        public void OnUCActivate()
        {
            // Initialization stays true while the data is refilled, so the values written into the
            // grid are not taken as user edits. It must be reset at the end, or later edits would
            // also be ignored.
            Initialization = true;

            // Land-type conversion data is filled only when it is empty, and before FillData so
            // the rows can be built from it.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty) ShrItems.IpccCategory.FillLandTypeConversionData();

            // Listeners are told the gas before the data is filled. The gas is always item 1 of
            // MngGas.
            raiseSelectedGasChanged(SelectedGas);
            // Receives the control itself, so the filler can reach Grid, the labels and
            // Initialization through the interfaces this class implements.
            Data4UC.FillData(this);

            Initialization = false;
        }

        public void OnUCDeactivate()
        {
            // Detaches the two handlers added in the constructor. Nothing here attaches them
            // again, so after this call the control no longer follows colour or language changes.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// when true, control is only populating...not commiting changes because of user input!
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Read-only access to the designer grid. The colour callback and changeDynamicTexts both
        /// check it for null before use.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid3B1a_6; }
        }

        /// <summary>
        /// The button is created hidden and disabled in InitializeComponent. SetControls is the
        /// only code here that changes its Enabled state.
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// This worksheet has no delete button, and row deletion is turned off in the layout.
        /// Callers must handle null.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        /// <summary>
        /// Returned to callers, but this control attaches no Click handler to it.
        /// </summary>
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Must be assigned before Load fires, because uc_Load reads texts through it at once.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        /// <summary>
        /// Read-only. The text is the designer default in lblSector, and no code here changes it.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // value must not be null, because Trim is called on it.
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Read-only, backed by lblSheet, whose text is set only in InitializeComponent.
        /// </summary>
        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // value must not be null, because Trim is called on it.
            set { lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Text properties are read on each access, so they always return the current language.
        /// </summary>
        private string Remark
        {
            get { return getText(144); }
        }

        /// <summary>
        /// Like the other text properties, it maps to one fixed id in the Data4UC text table.
        /// </summary>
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

        private string Equation
        {
            get { return getText(652); }
        }

        private string LandUseCategory
        {
            get { return getText(653); }
        }

        private string Area
        {
            // Adds a line break and a fixed unit after the translated text.
            get { return $"{getText(709)}{Environment.NewLine}(ha)"; }
        }

        /// <summary>
        /// Two translated texts are joined by a line break, so the header shows the name on one
        /// line and the unit text on the next.
        /// </summary>
        private string DeadWoodNew
        {
            get { return $"{getText(710)}{Environment.NewLine}{getText(711)}"; }
        }

        private string DeadWoodOld
        {
            get { return $"{getText(712)}{Environment.NewLine}{getText(711)}"; }
        }

        private string TimePeriod
        {
            get { return $"{getText(713)}{Environment.NewLine}(yr)"; }
        }

        /// <summary>
        /// Built in the same way as DeadWoodNew: a translated heading, a line break, then a second
        /// translated line.
        /// </summary>
        private string AnnualCarbonStockChange
        {
            get { return $"{getText(714)}{Environment.NewLine}{getText(663)}"; }
        }

        private string InitLandUse
        {
            get { return getText(664); }
        }

        private string FinalLandUse
        {
            get { return getText(665); }
        }

        private string SubcategoriesForReportingYear
        {
            get { return getText(666); }
        }

        private string NationalStatistics
        {
            get { return getText(667); }
        }

        private string Table2orStatistics
        {
            get { return getText(715); }
        }

        private string DefaultValueZero
        {
            get { return getText(716); }
        }

        private string DefaultValue20
        {
            get { return getText(717); }
        }

        private string VegetationType
        {
            get { return getText(636); }
        }

        private string DefaultValue
        {
            get { return getText(452); }
        }

        private string LeafType
        {
            get { return getText(958); }
        }

        private string Range
        {
            get { return getText(613); }
        }

        /// <summary>
        /// Builds the header tree. It has three top groups (land use, equation, documentation), and
        /// each has three nested levels. Columns are attached only to the third-level groups.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Error info is shown on cells only, not on row selectors.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // New rows may be added, while deletion is blocked on the next line, which fits
            // BtnDelRows returning null.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Group layout is required for ParentGroup nesting. Without it, the groups and the
            // column placement below would not form the header tree.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Hide ColumnHeaders
            e.Layout.Bands[0].ColHeadersVisible = false;

            // create groups

            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            // The group keys used here ("grp1", "grpB", "grpDoc") are the names that
            // setGridHeaderTexts and the ParentGroup lines look up, so a rename must be made
            // everywhere.
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.23");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Groups with empty captions keep the land-use and documentation columns at the same
            // nesting depth as the equation columns, so the header rows line up.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            // Each level-two and level-three group names its parent by key. The parent must
            // already be added, or the indexer lookup fails.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpVeget1", "");
            e.Layout.Bands[0].Groups["grpVeget1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Level one of the equation group carries the translated column title. Level two names
            // the data source, and level three the formula symbol.
            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDeadWoodNew1", DeadWoodNew);
            e.Layout.Bands[0].Groups["grpDeadWoodNew1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDeadWoodOld1", DeadWoodOld);
            e.Layout.Bands[0].Groups["grpDeadWoodOld1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpTimePeriod1", TimePeriod);
            e.Layout.Bands[0].Groups["grpTimePeriod1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpChange1", AnnualCarbonStockChange);

            e.Layout.Bands[0].Groups["grpChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpVeget2", VegetationType);
            e.Layout.Bands[0].Groups["grpVeget2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget1"];
            e.Layout.Bands[0].Groups.Add("grpArea2", NationalStatistics);
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodNew2", Table2orStatistics);
            e.Layout.Bands[0].Groups["grpDeadWoodNew2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodNew1"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodOld2", DefaultValueZero);
            e.Layout.Bands[0].Groups["grpDeadWoodOld2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodOld1"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue20);
            e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];
            // A fixed formula caption. It is not translated and is not reset in
            // setGridHeaderTexts.
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCdom = A * (Cn - Co) / T");
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpVeget3", "");
            e.Layout.Bands[0].Groups["grpVeget3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget2"];
            // Symbol captions A, Cn, Co, T and ΔCdom match the variable names in the cs_change
            // formula below.
            e.Layout.Bands[0].Groups.Add("grpArea3", "A");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodNew3", "Cn");
            e.Layout.Bands[0].Groups["grpDeadWoodNew3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodNew2"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodOld3", "Co");
            e.Layout.Bands[0].Groups["grpDeadWoodOld3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodOld2"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod3", "T");
            e.Layout.Bands[0].Groups["grpTimePeriod3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod2"];
            e.Layout.Bands[0].Groups.Add("grpChange3", "ΔCdom");
            e.Layout.Bands[0].Groups["grpChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange2"];
            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            // hide
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Land-type and vegetation columns are read-only and greyed. Their values come from
            // the land-type data, not from the user.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            // Adjacent cells with equal land types are merged, so a repeated type is shown once.
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;
            // Custom land-type columns share the parent group of their standard columns, so both
            // appear side by side under the same header.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["vegetation"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpVeget3"];
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].CellActivation = Activation.NoEdit;

            // Area is read-only and greyed like the land-type columns. Only Cn, Co and T are
            // entered here.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;

            e.Layout.Bands[0].Columns["dead_wood_new"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpDeadWoodNew3"];
            e.Layout.Bands[0].Columns["dead_wood_new"].CellAppearance.TextHAlign = HAlign.Right;
            // Only the three input columns Cn, Co and T carry this tag.
            e.Layout.Bands[0].Columns["dead_wood_new"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // Negative Cn, Co and T values are rejected. Zero is still accepted.
            e.Layout.Bands[0].Columns["dead_wood_new"].MinValue = 0;

            e.Layout.Bands[0].Columns["dead_wood_old"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpDeadWoodOld3"];
            e.Layout.Bands[0].Columns["dead_wood_old"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["dead_wood_old"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["dead_wood_old"].MinValue = 0;

            e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpTimePeriod3"];
            e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["time_period"].MinValue = 0;

            // cs_change is added here as an unbound column. Its value is computed by the grid's
            // formula and is not part of the bound data row.
            var csChange = e.Layout.Bands[0].Columns.Add("cs_change");
            // The computed column sits under the ΔCdom header. It has no MinValue and no input
            // tag, because it is not user data.
            csChange.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
            csChange.CellAppearance.TextHAlign = HAlign.Right;
            // Annual change per row as ΔCdom = A * (Cn - Co) / T. For example, 100 ha, Cn = 5, Co
            // = 0 and T = 20 give 100 * (5 - 0) / 20 = 25. If Cn is smaller than Co, the result is
            // negative.
            csChange.Formula = "[area] * ([dead_wood_new] - [dead_wood_old]) / [time_period]";

            // Creates the action button columns inside grpDoc3, the deepest level of the
            // documentation branch.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            // Hidden after CreateActionButtons has placed the action buttons in grpDoc3.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // The area footer uses a custom calculator built with 2 instead of a plain sum. Its
            // value is shown under the area column.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Custom,
                    new DivideCustomSummaryCalculator(2),
                    e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn,
                    e.Layout.Bands[0].Columns["area"]);
            // The footer total of cs_change is the summed annual change across all rows.
            e.Layout.Bands[0].Summaries.Add("sumChange", SummaryType.Sum, e.Layout.Bands[0].Columns["cs_change"],
                SummaryPosition.UseSummaryPositionColumn);
            // The footer caption is also reset in changeDynamicTexts on a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // This overload takes no colour arguments, unlike the call in OnColorSchemeChanged,
            // which passes the preference event args.
            UltraUtilities.ApplyStyle2Grid(Grid);
            // set row heights
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
        }

        /// <summary>
        /// No comment is repeated here from the handler body. The method only sets per-cell state
        /// and never changes values.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Runs for every row, both at binding and when the rows are refreshed after a language
            // change.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row);
            // A null vegetation value becomes an empty string, and ToLower makes the test
            // case-insensitive. On litter rows, Cn is locked and greyed, while Co and T stay
            // editable.
            if (Utilities.Convert2StringOrDefault(e.Row.Cells["vegetation"].Value, string.Empty).ToLower() == "litter")
            {
                // Only the litter case is changed here. Rows of other vegetation keep the column
                // defaults, and nothing in this handler unlocks Cn again.
                e.Row.Cells["dead_wood_new"].Activation = Activation.NoEdit;
                e.Row.Cells["dead_wood_new"].Appearance.BackColor = System.Drawing.Color.LightGray;
            }
        }

        private void grid_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
        }

        // Methoden
        private string getText(int id)
        {
            // Data4UC must be set, and must implement IData4UC, before any text is read. That
            // includes uc_Load and the grid layout event.
            return ((IData4UC)Data4UC).getText(id);
        }

        /// <summary>
        /// Looks a text up by control instead of by id. It is used for labels, group boxes, buttons
        /// and the grid footer caption.
        /// </summary>
        private string getText(Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Only the save button follows the enabled flag. The grid and the other buttons are not
        /// affected.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Labels and buttons are looked up by control, except the two buttons that use fixed ids
        /// 671 and 1242.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Each legend label gets a colon and a space after its translated text, so the value
            // label next to it reads as a pair.
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            btnLandTypeManager.Text = getText(671);
            btnTSEntry.Text = getText(1242);
        }

        private void changeDynamicTexts()
        {
            // With no grid, the whole refresh is skipped. This can happen if the language changes
            // before the designer has run.
            if (Grid != null)
            {
                // The layout may not exist yet when the language changes. setGridHeaderTexts looks
                // groups up by key, so it runs only once groups are present.
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                // Refiring InitializeRow re-applies the per-row NK/error state and the litter lock
                // for all existing rows.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                // The same band checks are repeated here without the group check. The footer
                // caption can be set even before any groups exist.
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }
        }

        /// <summary>
        /// Captions here must match the group keys and texts set in grid_InitializeLayout. Groups
        /// with empty or symbol captions (A, Cn, Co, T, ΔCdom, the formula) do not depend on
        /// language and are not reset.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Each line resets one group caption by key. A missing key would fail here, so the
            // keys must match grid_InitializeLayout.
            gc["grp1"].Header.Caption = LandUseCategory;
            // Keep the " 2.23" suffix the same as in grid_InitializeLayout, or the header changes
            // after a language switch.
            gc["grpB"].Header.Caption = Equation + " 2.23";
            gc["grpArea1"].Header.Caption = Area;
            gc["grpDeadWoodNew1"].Header.Caption = DeadWoodNew;
            gc["grpDeadWoodOld1"].Header.Caption = DeadWoodOld;
            gc["grpTimePeriod1"].Header.Caption = TimePeriod;
            gc["grpChange1"].Header.Caption = AnnualCarbonStockChange;
            
            // Level-two captions follow. Level-three symbol captions are left as they are.
            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpVeget2"].Header.Caption = VegetationType;
            gc["grpArea2"].Header.Caption = NationalStatistics;
            gc["grpDeadWoodNew2"].Header.Caption = Table2orStatistics;
            gc["grpDeadWoodOld2"].Header.Caption = DefaultValueZero;
            gc["grpTimePeriod2"].Header.Caption = DefaultValue20;
        }

        /// <summary>
        /// Only static texts are set on load. Grid captions are set when the layout is initialized.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            // Also called from OnLanguageChanged. Here it gives the labels their first translated
            // text.
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opens the land-type manager through the main form. The grid is not reloaded here,
            // unlike after the time-series dialog.
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog gets this control and the current worksheet from the shared singleton.
            // ShowDialog blocks until the user closes it.
            var frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);
            // Re-runs activation after the modal dialog closes, so the grid reloads and shows
            // values entered there.
            OnUCActivate();
        }

        /// <summary>
        /// Raised only from OnUCActivate, each time it runs, with the same fixed gas.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Has no setter and no per-row choice. Every read returns item 1 of MngGas.
        /// </summary>
        public Gas SelectedGas { get { return MngGas.GetItem(1); } }

        /// <summary>
        /// Subscribers receive this control as sender and the gas in GasArgs.SelectedGas.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // When there are no subscribers, nothing is raised.
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The distributor subscriptions are
            // removed in OnUCDeactivate, not in Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: creates the labels, group boxes, buttons and grid, sets their fixed
        /// positions and default English texts, and wires the Load, click and grid events. Layout
        /// is suspended while this runs and resumed at the end, and the grid is wrapped in
        /// BeginInit and EndInit.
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
            this.btnLandTypeManager = new System.Windows.Forms.Button();
            this.grid3B1a_6 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3B1a_6)).BeginInit();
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
            this.lblSector.Size = new System.Drawing.Size(199, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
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
            this.gbxData.Controls.Add(this.btnLandTypeManager);
            this.gbxData.Controls.Add(this.grid3B1a_6);
            this.gbxData.Controls.Add(this.btnUncertainties);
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
            this.btnTSEntry.Location = new System.Drawing.Point(605, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 52;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnLandTypeManager
            // 
            this.btnLandTypeManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLandTypeManager.Location = new System.Drawing.Point(335, 277);
            this.btnLandTypeManager.Name = "btnLandTypeManager";
            this.btnLandTypeManager.Size = new System.Drawing.Size(129, 23);
            this.btnLandTypeManager.TabIndex = 27;
            this.btnLandTypeManager.Text = "Land Type Manager";
            this.btnLandTypeManager.UseVisualStyleBackColor = true;
            this.btnLandTypeManager.Click += new System.EventHandler(this.btnLandTypeManager_Click);
            // 
            // grid3B1a_6
            // 
            this.grid3B1a_6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3B1a_6.DisplayLayout.Appearance = appearance1;
            this.grid3B1a_6.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3B1a_6.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3B1a_6.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3B1a_6.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            this.grid3B1a_6.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3B1a_6.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3B1a_6.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3B1a_6.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3B1a_6.Location = new System.Drawing.Point(6, 15);
            this.grid3B1a_6.Name = "grid3B1a_6";
            this.grid3B1a_6.Size = new System.Drawing.Size(743, 261);
            this.grid3B1a_6.TabIndex = 26;
            this.grid3B1a_6.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3B1a_6.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3B1a_6.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grid_BeforeEnterEditMode);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(470, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 25;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(136, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(26, 23);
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
            this.lblCategory.Size = new System.Drawing.Size(63, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Forest Land";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(379, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "Annual change in carbon stocks in dead organic matter due to land conversion";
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
            // ucTP3B1_6
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3B1_6";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid3B1a_6)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
