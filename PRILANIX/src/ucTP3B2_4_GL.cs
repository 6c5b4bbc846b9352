/*
 * Shows land-conversion rows in an UltraGrid, lays nested caption groups over its columns, and
 * computes each row's carbon_change from its growth, stock, area, fraction and removal cells. It
 * also writes block sums into rows whose vegetation value is "Subtotal". Data and every localized
 * caption come through Data4UC, so it must be assigned before the control loads. OnUCActivate
 * fills the grid, and the grid's InitializeLayout and InitializeRow events build the layout and
 * recompute rows. Language and color-scheme events from the injected distributor re-run the
 * caption and style code until OnUCDeactivate detaches them, and cell edits reach
 * updateCarbonChange through AfterCellUpdate.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Data;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX {
    /// <summary>
    /// Exposes its grid, buttons and label texts through public properties for the worksheet and
    /// gas-control interfaces it implements.
    /// </summary>
    public class ucTP3B2_4_GL : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {

        #region Fields (3)

        /// <summary>
        /// Source of the data and of every looked-up string; each getText and FillData call goes
        /// through it, so any such call made before Data4UC is assigned throws.
        /// </summary>
        private IData4WorksheetUC data4UC;
        private bool initialization;

        /// <summary>
        /// Taken from the shared singleton; its IpccCategory supplies the land type ids that decide
        /// whether LandTypeFinal is shown, and its Worksheet and CurrentInventory drive the reset.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// The language and color-scheme handlers are subscribed here and nowhere else, so once
        /// OnUCDeactivate removes them a later OnUCActivate does not add them back.
        /// </summary>
        public ucTP3B2_4_GL(IEventDistributor eventDistributor) {
            InitializeComponent();
            this.ShrItems = SharedItems.Instance;
            this.Initialization = false;
            this.EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #endregion Constructors

        #region Event Mangement (4)

        /// <summary>
        /// Static texts are refreshed before the grid captions; both read through getText, so
        /// Data4UC must already be set.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e) {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Restyles the grid with the event's preferences; InitializeLayout applies the same style
        /// call with null arguments.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);
        }

        /// <summary>
        /// Initialization is true from before the gas event until FillData returns; there is no
        /// finally block, so if FillData throws the flag stays true. Land type conversion data is
        /// loaded only when reported empty, and always before FillData runs.
        /// </summary>
        public void OnUCActivate() {
            Initialization = true;

            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty) {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // Listeners learn of the fixed gas before the grid is refilled.
            raiseSelectedGasChanged(SelectedGas);
            Data4UC.FillData((IWorksheetUC)this);

            Initialization = false;
        }

        /// <summary>
        /// Removing with new delegate instances still matches the ones added in the constructor,
        /// because delegate equality compares target and method.
        /// </summary>
        public void OnUCDeactivate() {
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }
        #endregion Event Mangement

        #region Properties (13)

        /// <summary>
        /// True only while OnUCActivate runs.
        /// </summary>
        public bool Initialization {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// The designer-built grid; layout, row, summary and caption code all reach it through this
        /// property.
        /// </summary>
        public UltraGrid Grid {
            get { return grid3B2_4_GL; }
        }

        public Button BtnRowSave {
            get { return btnRowSave; }
        }

        /// <summary>
        /// Returns null because this worksheet has no delete-rows button, so callers using the
        /// interface must handle null.
        /// </summary>
        public Button BtnDelRows {
            get { return null; }
        }

        public Button BtnUncertainties {
            get { return btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC {
            get {
                return data4UC;
            }
            set {
                data4UC = value;
            }
        }

        /// <summary>
        /// Sector and Sheet are read-only and return the label text as the designer set it, since
        /// nothing in this class writes lblSector or lblSheet.
        /// </summary>
        public string Sector {
            get { return lblSector.Text; }
        }

        public string Category {
            get { return lblCategory.Text; }
            // Trims the incoming text; a null value throws because Trim is called on it.
            set { lblCategory.Text = value.Trim(); }
        }

        public string Sheet {
            get { return lblSheet.Text; }
        }

        public string SubCategory {
            get { return lblSubCategory.Text; }
            // Same trimming and null rule as Category.
            set { lblSubCategory.Text = value.Trim(); }
        }

        #region Textcontent (26)

        /// <summary>
        /// Each text property looks its string up by numeric id through Data4UC on every read, so
        /// captions follow the current language without caching.
        /// </summary>
        private string Remark {
            get { return this.getText(144); }
        }

        private string NK {
            get { return this.getText(202); }
        }

        private string MissingValue {
            get { return this.getText(166); }
        }

        private string NotEstimated {
            get { return this.getText(214); }
        }

        private string Uncertainties {
            get { return this.getText(174); }
        }

        private string IncludedElsewhere {
            get { return this.getText(237); }
        }

        private string Confidential {
            get { return this.getText(238); }
        }

        private string NotOccuring {
            get { return this.getText(239); }
        }

        private string Equation {
            get { return this.getText(652); }
        }

        private string LandUseCategory {
            get { return this.getText(653); }
        }

        private string Area {
            // Index 1 fills the first slot, so the looked-up text comes first, then a line break,
            // then "(ha)".
            get { return String.Format("{1}{0}(ha)", Environment.NewLine, this.getText(756)); }
        }

        private string StocksBeforeConv {
            get {
                // Joins two looked-up texts with a line break between them; CarbonFraction and
                // CarbonChange use the same pattern.
                return String.Format("{1}{0}{2}", Environment.NewLine, this.getText(757), this.getText(703));
            }
        }

        private string CarbonFraction {
            get {
                return String.Format("{1}{0}{2}", Environment.NewLine, this.getText(660), this.getText(661));
            }
        }

        private string GrowthRate {
            // Same two-line pattern with " (1)" appended; CarbonStockRemoved uses the same second
            // text and appends " (2)".
            get { return String.Format("{1}{0}{2} (1)", Environment.NewLine, this.getText(758), this.getText(663)); }
        }

        private string CarbonStockRemoved {
            get { return String.Format("{1}{0}{2} (2)", Environment.NewLine, this.getText(759), this.getText(663)); }
        }

        private string CarbonChange {
            get {
                return String.Format("{1}{0}{2}", Environment.NewLine, this.getText(742), this.getText(663));
            }
        }

        private string InitLandUse {
            get { return this.getText(664); }
        }

        private string FinalLandUse {
            get { return this.getText(665); }
        }

        private string SubcategoriesForReportingYear {
            get { return this.getText(666); }
        }

        private string Table58 {
            // Appends " 5.8" after the looked-up text.
            get { return String.Format("{0} 5.8", this.getText(762)); }
        }

        private string Table59 {
            get { return this.getText(1738); }
        }

        private string Table51 {
            get { return this.getText(743); }
        }

        private string VegetationType {
            get { return this.getText(636); }
        }

        #endregion Textcontent

        #endregion Properties

        #region Eventhandler (3)

        private void grid_AfterExitEditMode(object sender, EventArgs e) {
            UltraGridCell cell = Grid.ActiveCell;
        }

        /// <summary>
        /// Builds the header as a four-tier group tree in band 0, then attaches columns to the
        /// deepest tier. Column headers are hidden, so the group captions are the only headers
        /// shown. Each ParentGroup is found by key, so a parent must be added before its child, and
        /// keys must match those used in setGridHeaderTexts.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {

            #region Global Things
            // Enables data-error display on rows and cells, and bars adding and deleting rows so
            // the row set comes only from the bound data.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            // Header Captions are wrapped
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Set Cell Layout Style to 'GroupLayout'
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            #endregion Global Things
            #region Band 0
            #region Create Groups
            // Top tier: land-use category, the two equation groups and an uncaptioned
            // documentation group.
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.16");
            e.Layout.Bands[0].Groups.Add("grpC", this.Equation + " 2.15,2.16");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Second tier: grp1 holds the uncaptioned initial and final land-use groups. grpB
            // holds vegetation, area, stocks and carbon fraction, and grpC holds growth, removals
            // and carbon change.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpVeget1", "");
            e.Layout.Bands[0].Groups["grpVeget1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpArea1", this.Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpSBC1", this.StocksBeforeConv);
            e.Layout.Bands[0].Groups["grpSBC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpCF1", this.CarbonFraction);
            e.Layout.Bands[0].Groups["grpCF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpGrowthRate1", this.GrowthRate);
            e.Layout.Bands[0].Groups["grpGrowthRate1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpCsRemoved1", this.CarbonStockRemoved);
            e.Layout.Bands[0].Groups["grpCsRemoved1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpCarbonChange1", this.CarbonChange);
            e.Layout.Bands[0].Groups["grpCarbonChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];





            // Third tier carries the land-use, vegetation and table-reference captions; grpCF2
            // shows the literal "0.5".
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpVeget2", this.VegetationType);
            e.Layout.Bands[0].Groups["grpVeget2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget1"];
            e.Layout.Bands[0].Groups.Add("grpSBC2", this.Table58);
            e.Layout.Bands[0].Groups["grpSBC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC1"];
            e.Layout.Bands[0].Groups.Add("grpCF2", "0.5");
            e.Layout.Bands[0].Groups["grpCF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF1"];
            e.Layout.Bands[0].Groups.Add("grpGrowthRate2", this.Table59);
            e.Layout.Bands[0].Groups["grpGrowthRate2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate1"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved2", this.Table51);
            e.Layout.Bands[0].Groups["grpCsRemoved2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved1"];
            // The caption mirrors updateCarbonChange: growth plus the negated stock times area
            // times fraction, minus removals; setGridHeaderTexts never changes it.
            e.Layout.Bands[0].Groups.Add("grpCarbonChange2", "∆Cb = ΔCg + ((0 - Bb) * ΔA) * CF - ΔCl");
            e.Layout.Bands[0].Groups["grpCarbonChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];





            // Fourth tier holds the symbol captions matching the formula's terms; the columns
            // below are attached to these groups.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpVeget3", "");
            e.Layout.Bands[0].Groups["grpVeget3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget2"];

            e.Layout.Bands[0].Groups.Add("grpArea3", "ΔA");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
            e.Layout.Bands[0].Groups.Add("grpSBC3", "Bb");
            e.Layout.Bands[0].Groups["grpSBC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC2"];
            e.Layout.Bands[0].Groups.Add("grpCF3", "CF");
            e.Layout.Bands[0].Groups["grpCF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF2"];
            e.Layout.Bands[0].Groups.Add("grpGrowthRate3", "ΔCg");
            e.Layout.Bands[0].Groups["grpGrowthRate3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate2"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved3", "ΔCl");
            e.Layout.Bands[0].Groups["grpCsRemoved3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved2"];
            e.Layout.Bands[0].Groups.Add("grpCarbonChange3", "∆Cb");
            e.Layout.Bands[0].Groups["grpCarbonChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];
            #endregion Create Groups
            #region Set Appearance for Cells in Group InitLandType1

            // record_id stays in the bound data but is not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Land type columns are grey and disabled, so they display but cannot be edited; cell
            // merging is turned off for LandTypeInit and LandTypeFinal.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;

            // When the initial and final land type ids are equal, LandTypeFinal is hidden instead
            // of grouped; CustomLandTypeFinal is placed either way.
            if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal) {
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            } else {
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            }

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["vegetation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget3"];
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;

            // Stocks are disabled like the other grey inputs but tagged skip rather than as
            // activity data, with a minimum of 0.
            e.Layout.Bands[0].Columns["stocks_before_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC3"];
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["stocks_before_conv"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["stocks_before_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF3"];
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.Disabled;
            // Carbon fraction is bounded to the range 0 to 1.
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;

            // Growth rate and carbon removed are the only numeric columns left enabled, so user
            // edits into updateCarbonChange come through them; both have a minimum of 0 and the
            // activity-data tag.
            e.Layout.Bands[0].Columns["growth_rate"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate3"];
            e.Layout.Bands[0].Columns["growth_rate"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["growth_rate"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["growth_rate"].MinValue = 0;

            e.Layout.Bands[0].Columns["cs_removed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved3"];
            e.Layout.Bands[0].Columns["cs_removed"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cs_removed"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["cs_removed"].MinValue = 0;

            // Carbon change is computed rather than entered, so it is disabled and tagged as
            // total.
            UltraGridColumn column = e.Layout.Bands[0].Columns["carbon_change"];
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange3"];
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.Tag = UltraUtilities.ColumnTag.total;
            column.CellActivation = Activation.Disabled;

            // Action buttons are created in the documentation group's deepest tier, and the
            // documentation column itself is hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Footer holds a plain sum of area and a custom carbon-change summary. Its calculator
            // receives the "vegetation" key, the column that marks subtotal rows, so how those
            // rows count toward the footer is decided in that calculator.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.Right);
            e.Layout.Bands[0].Summaries.Add("sumCarbonChange", SummaryType.Custom, new ExcludeSubtotalCustomSummaryCalculator("vegetation"), e.Layout.Bands[0].Columns["carbon_change"], SummaryPosition.Right, e.Layout.Bands[0].Columns["carbon_change"]);
            // The footer caption is looked up with the grid control itself as key.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(Grid);
            #endregion Set Appearance for cells in TimeSeries Group
            #endregion Band 0
            // Label heights of the two land-use header tiers are fixed after the style is applied.
            UltraUtilities.ApplyStyle2Grid(Grid, null);
            this.grid3B2_4_GL.DisplayLayout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
        }

        /// <summary>
        /// Rows whose vegetation reads "Subtotal" show only a bold label and a green carbon_change
        /// cell. Every other row has its carbon change recomputed and NK and error marks applied
        /// from the underlying DataRow, with empty strings passed.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
            DataRowView drv = (DataRowView)e.Row.ListObject;
            if ((String)e.Row.Cells["vegetation"].Value == "Subtotal") {
                foreach (UltraGridCell cell in e.Row.Cells) {
                    cell.Hidden = true;
                }
                e.Row.Cells["vegetation"].Hidden = false;
                e.Row.Cells["vegetation"].Appearance.FontData.Bold = DefaultableBoolean.True;
                e.Row.Cells["carbon_change"].Hidden = false;

                e.Row.Cells["carbon_change"].Appearance.BackColor = Color.Green;
            } else {
                this.updateCarbonChange(e.Row);
                UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
            }
        }

        /// <summary>
        /// Any committed cell edit recomputes the edited row and then all subtotals.
        /// </summary>
        private void grid3B2_4_GL_AfterCellUpdate(object sender, CellEventArgs e) {
            this.updateCarbonChange(e.Cell.Row);
        }

        /// <summary>
        /// Writes the row's carbon_change to its DataRow, then walks every grid row in order. It
        /// sums carbon_change of ordinary rows and writes the running total into each "Subtotal"
        /// row before resetting it. Example: growth 2, stocks 10, area 3, fraction 0.5, removed 1
        /// gives 2 + (0 - 10) * 3 * 0.5 - 1 = -14. Rows -14 and 4 followed by a Subtotal row give
        /// that row -10. Ordinary rows after the last Subtotal add to no row.
        /// </summary>
        private void updateCarbonChange(UltraGridRow row) {
            DataRowView drv = (DataRowView)row.ListObject;
            // Each operand is read with 0.0 passed as the fallback to Convert2DoubleOrDefault.
            // Operator precedence multiplies the negated stock by area and fraction before growth
            // is added and removals subtracted.
            drv.Row["carbon_change"] =
                Utilities.Convert2DoubleOrDefault(row.Cells["growth_rate"].Value, 0.0) +
                (0.0 - Utilities.Convert2DoubleOrDefault(row.Cells["stocks_before_conv"].Value, 0.0))
                *
                Utilities.Convert2DoubleOrDefault(row.Cells["area"].Value, 0.0)
                *
                Utilities.Convert2DoubleOrDefault(row.Cells["carbon_fraction"].Value, 0.0)
                -
                Utilities.Convert2DoubleOrDefault(row.Cells["cs_removed"].Value, 0.0);

            // Every call re-walks all rows, so InitializeRow, calling this once per ordinary row,
            // repeats the full subtotal pass for each of them.
            double subtotal = 0.0;
            foreach (UltraGridRow r in Grid.Rows) {
                drv = (DataRowView)r.ListObject;
                if (r.Cells["vegetation"].Value.ToString() == "Subtotal") {
                    drv.Row["carbon_change"] = subtotal;
                    subtotal = 0.0;
                } else {
                    subtotal += Utilities.Convert2DoubleOrDefault(r.Cells["carbon_change"].Value, 0.0);
                }
            }
        }

        #endregion Eventhandler

        #region Functions (18)
        /// <summary>
        /// Both overloads forward to Data4UC and throw if it has not been assigned.
        /// </summary>
        private string getText(int id) {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl) {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Only the row-save button is toggled, and the designer keeps that button hidden.
        /// </summary>
        public void SetControls(bool enabled) {
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Legend labels get ": " appended to the looked-up text; the last three buttons are looked
        /// up by numeric id instead of by control.
        /// </summary>
        private void changeStaticTexts() {
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            this.lblLegendSector.Text = String.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", this.getText(this.lblLegendSheet));
            this.gbxData.Text = this.getText(this.gbxData);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnRowSave.Text = this.getText(this.btnRowSave);
            this.btnLandTypeManager.Text = this.getText(671);
            this.btnResetData.Text = this.getText(678); //Reset data
            this.btnTSEntry.Text = this.getText(1242);
        }

        /// <summary>
        /// Each step first checks that the layout, band 0 and its groups or rows exist, so a
        /// language change before the grid is bound leaves it untouched. Refreshing with
        /// FireInitializeRow reruns grid_InitializeRow, which recomputes carbon change and re-marks
        /// each row.
        /// </summary>
        private void changeDynamicTexts() {
            if (Grid != null) {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(Grid);
            }
        }

        /// <summary>
        /// Re-sets only the captions that come from text lookups; the symbol, formula, "0.5" and
        /// empty captions set in InitializeLayout are left as they are. Every key used here must
        /// exist, which holds once InitializeLayout has run.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc) {
            gc["grp1"].Header.Caption = this.LandUseCategory;
            gc["grpB"].Header.Caption = this.Equation + " 2.16";
            gc["grpC"].Header.Caption = this.Equation + " 2.15,2.16";

            gc["grpArea1"].Header.Caption = this.Area;
            gc["grpSBC1"].Header.Caption = this.StocksBeforeConv;
            gc["grpCF1"].Header.Caption = this.CarbonFraction;

            gc["grpGrowthRate1"].Header.Caption = this.GrowthRate;
            gc["grpCsRemoved1"].Header.Caption = this.CarbonStockRemoved;
            gc["grpCarbonChange1"].Header.Caption = this.CarbonChange;

            gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;
            gc["grpVeget2"].Header.Caption = this.VegetationType;
            gc["grpSBC2"].Header.Caption = this.Table58;
            gc["grpGrowthRate2"].Header.Caption = this.Table59;
            gc["grpCsRemoved2"].Header.Caption = this.Table51;
        }

        /// <summary>
        /// Load fires after construction, so Data4UC must be set by then or getText throws.
        /// </summary>
        private void uc_Load(object sender, EventArgs e) {
            this.changeStaticTexts();
        }

        /// <summary>
        /// Opens the land type manager on the main form; the grid is not refilled afterwards here.
        /// </summary>
        private void btnLandTypeManager_Click(object sender, EventArgs e) {
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// Does nothing unless the current worksheet supports resetting and the user answers Yes;
        /// after the reset for the current inventory the grid is refilled. The designer hides this
        /// button.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e) {
            var wsml = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (wsml == null) return;

            DialogResult result = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes) return;

            wsml.ResetData(ShrItems.CurrentInventory);
            Data4UC.FillData((IWorksheetUC)this);
        }

        /// <summary>
        /// The dialog is modal, so OnUCActivate runs only after it closes, reloading the grid and
        /// raising the gas event again.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e) {
            var f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            f.ShowDialog(this);

            this.OnUCActivate();
        }

        #endregion Functions

        #region IGasControl Members

        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Always the gas manager's item 1; this control offers no other choice.
        /// </summary>
        public Gas SelectedGas {
            get { return Managers.MngGas.GetItem((short)1); }
        }

        /// <summary>
        /// Raises only when a handler is attached, with this control as sender.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas) {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer-created controls; grid3B2_4_GL is the grid exposed as Grid.
        /// </summary>
        private System.ComponentModel.IContainer components;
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
        private UltraGrid grid3B2_4_GL;
        private Button btnLandTypeManager;
        private Button btnResetData;
        private Button btnTSEntry;
        private Label lblFootNote;

        /// <summary>
        /// Disposes the designer's component container; the distributor subscriptions are removed
        /// only by OnUCDeactivate.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and positions the controls and wires the grid's AfterCellUpdate,
        /// InitializeLayout, InitializeRow and AfterExitEditMode events plus the control's Load
        /// event. btnRowSave and btnResetData start hidden, and btnUncertainties gets no click
        /// handler here.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTP3B2_4_GL));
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
            this.lblFootNote = new System.Windows.Forms.Label();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnResetData = new System.Windows.Forms.Button();
            this.btnLandTypeManager = new System.Windows.Forms.Button();
            this.grid3B2_4_GL = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3B2_4_GL)).BeginInit();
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
            this.gbxData.Controls.Add(this.lblFootNote);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnResetData);
            this.gbxData.Controls.Add(this.btnLandTypeManager);
            this.gbxData.Controls.Add(this.grid3B2_4_GL);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // lblFootNote
            // 
            this.lblFootNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFootNote.ForeColor = System.Drawing.Color.Red;
            this.lblFootNote.Location = new System.Drawing.Point(6, 218);
            this.lblFootNote.Name = "lblFootNote";
            this.lblFootNote.Size = new System.Drawing.Size(743, 56);
            this.lblFootNote.TabIndex = 58;
            this.lblFootNote.Text = resources.GetString("lblFootNote.Text");
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(605, 276);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 56;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnResetData
            // 
            this.btnResetData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetData.Location = new System.Drawing.Point(52, 276);
            this.btnResetData.Name = "btnResetData";
            this.btnResetData.Size = new System.Drawing.Size(20, 23);
            this.btnResetData.TabIndex = 28;
            this.btnResetData.Text = "Reset Data";
            this.btnResetData.UseVisualStyleBackColor = true;
            this.btnResetData.Visible = false;
            this.btnResetData.Click += new System.EventHandler(this.btnResetData_Click);
            // 
            // btnLandTypeManager
            // 
            this.btnLandTypeManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLandTypeManager.Location = new System.Drawing.Point(335, 276);
            this.btnLandTypeManager.Name = "btnLandTypeManager";
            this.btnLandTypeManager.Size = new System.Drawing.Size(129, 23);
            this.btnLandTypeManager.TabIndex = 27;
            this.btnLandTypeManager.Text = "Land Type Manager";
            this.btnLandTypeManager.UseVisualStyleBackColor = true;
            this.btnLandTypeManager.Click += new System.EventHandler(this.btnLandTypeManager_Click);
            // 
            // grid3B2_4_GL
            // 
            this.grid3B2_4_GL.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3B2_4_GL.DisplayLayout.Appearance = appearance1;
            this.grid3B2_4_GL.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3B2_4_GL.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3B2_4_GL.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3B2_4_GL.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3B2_4_GL.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3B2_4_GL.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3B2_4_GL.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3B2_4_GL.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3B2_4_GL.Location = new System.Drawing.Point(6, 15);
            this.grid3B2_4_GL.Name = "grid3B2_4_GL";
            this.grid3B2_4_GL.Size = new System.Drawing.Size(743, 204);
            this.grid3B2_4_GL.TabIndex = 26;
            this.grid3B2_4_GL.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid3B2_4_GL_AfterCellUpdate);
            this.grid3B2_4_GL.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3B2_4_GL.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3B2_4_GL.AfterExitEditMode += new System.EventHandler(this.grid_AfterExitEditMode);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(470, 276);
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
            this.btnRowSave.Location = new System.Drawing.Point(22, 276);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(24, 23);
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
            this.lblCategory.Size = new System.Drawing.Size(49, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Cropland";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(212, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "Annual change in carbon stocks in biomass";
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
            // ucTP3B2_4_GL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3B2_4_GL";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid3B2_4_GL)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
