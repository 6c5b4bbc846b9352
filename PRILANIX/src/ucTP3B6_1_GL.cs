/*
 * Shows one worksheet of land-use conversion rows in an Infragistics grid and keeps each row's
 * carbon_change value and the subtotals computed. The host assigns Data4UC and then calls
 * OnUCActivate. That call prepares the shared land-type conversion data, announces the selected
 * gas and asks Data4UC to fill the grid. InitializeLayout builds a four-level header hierarchy.
 * InitializeRow and AfterCellUpdate recompute carbon_change per row and write the subtotals. All
 * captions come from Data4UC.getText, looked up by numeric id or by control. Language and
 * colour-scheme events from the injected distributor re-apply texts and grid style until
 * OnUCDeactivate removes the handlers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;


namespace PRILANIX
{
    public partial class ucTP3B6_1_GL : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {

        #region private members

        /// <summary>
        /// Backing field for Data4UC. Every getText call goes through it, so it must be assigned
        /// before the control loads, before the grid lays itself out and before OnUCActivate runs;
        /// while it is null those paths throw NullReferenceException.
        /// </summary>
        private IData4WorksheetUC mData4UC;
        /// <summary>
        /// Set from SharedItems.Instance in the constructor. It supplies the IPCC category, the
        /// current worksheet and the current inventory used by activation, reset and time-series
        /// entry.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Set true by OnUCActivate for the duration of the data fill and set back to false after
        /// it. If FillData throws, the flag is left true.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Injected in the constructor. Its ColorSchemeChanged and LanguageChanged events are
        /// subscribed there and unsubscribed in OnUCDeactivate.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; } 

        #endregion

        #region public properties

        public bool Initialization { get { return initialization; } set { initialization = value; } }

        public UltraGrid Grid
        {
            get { return grid3B6_1_GL; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// This worksheet has no delete button, and the layout also sets AllowDelete to False.
        /// Callers of this interface member therefore get null and must check for it.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC 
        { 
            get { return mData4UC; }
            set { mData4UC = value; }
        }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // The value is trimmed before it is shown, so a null value throws from Trim.
            set { lblCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // Trimmed like Category; a null value throws from Trim.
            set { lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// These captions are looked up through Data4UC on every read and are not cached. Reading
        /// them again after a language change therefore yields the new texts.
        /// </summary>
        private string Remark { get { return getText(144); } }
        private string NK { get { return getText(202); } }
        private string MissingValue { get { return getText(166); } }
        private string NotEstimated { get { return getText(214); } }
        private string Uncertainties { get { return getText(174); } }

        private string IncludedElsewhere { get { return getText(237); } }
        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }

        private string Equation { get { return getText(652); } }
        private string LandUseCategory { get { return getText(653); } }
        /// <summary>
        /// Builds a two-line header because format argument {1} comes first. For example, if the
        /// looked-up text is "Area", the caption becomes "Area", a newline, then "(ha)".
        /// </summary>
        private string Area { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(773)); } }
        /// <summary>
        /// Same two-line pattern: the first looked-up text goes above the second, separated by
        /// Environment.NewLine.
        /// </summary>
        private string StocksBeforeConv { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(757), getText(703)); } }
        private string CarbonFraction { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(660), getText(661)); } }
        private string GrowthRate { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(758), getText(663)); } }
        private string CarbonStockRemoved { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(759), getText(663)); } }
        private string CarbonChange { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(742), getText(663)); } }

        private string InitLandUse { get { return getText(664); } }
        private string FinalLandUse { get { return getText(665); } }
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        /// <summary>
        /// A looked-up word followed by a fixed table number. Table58 is the caption of grpSBC2
        /// both at layout time and on language change.
        /// </summary>
        private string Table58 { get { return string.Format("{0} 5.8", getText(762)); } }
        private string Table59 { get { return string.Format("{0} 5.9", getText(762)); } }
        private string NationalEstimates { get { return getText(1684); } }

        private string VegetationType { get { return getText(636); } }
        #endregion



        #region events and callbacks

        /// <summary>
        /// Raised when the selected gas was changed.
        /// 
        /// <remarks>It is implements the <c>IGasControl</c> interface.</remarks>
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;


        /// <summary>
        /// InitializeComponent must run first so the labels, buttons and grid exist before anything
        /// touches them. After subscribing, the distributor holds references to this control's
        /// handlers until OnUCDeactivate removes them.
        /// </summary>
        public ucTP3B6_1_GL(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();

            this.ShrItems = SharedItems.Instance;
            this.Initialization = false;
            this.EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }


        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static control texts are refreshed before the grid headers, row data and footer.
            changeStaticTexts();
            changeDynamicTexts();
        }


        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // The event arguments are passed through so the grid picks up the new scheme. Layout
            // initialisation calls the same helper with null.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        /// <summary>
        /// Order matters here. Conversion data is filled first because the worksheet data may
        /// depend on it. Listeners then learn the gas, and only then is the grid filled.
        /// Initialization brackets the whole sequence.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;
            // The conversion data is filled only when the category reports it as empty, so
            // repeated activations reuse what was already loaded.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }


            // raise the 'SelectedGasChanged' event - telling all UC which gas is currently selected (was previously selected in an other UC) 
            raiseSelectedGasChanged(this.SelectedGas);
            // Hands this control to Data4UC to populate. The grid's InitializeLayout and
            // InitializeRow handlers below build the headers and compute carbon_change as the grid
            // receives its data.
            Data4UC.FillData(this);
            this.Initialization = false;
        }

        public void OnUCDeactivate()
        {
            // Removes the handlers added in the constructor. A new delegate with the same target
            // and method compares equal, so the removal succeeds. After this call, colour and
            // language changes no longer reach this control.
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new System.EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }


        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell cell = Grid.ActiveCell;
        }

        /// <summary>
        /// Configures band 0 when the grid receives its data. It builds nested header groups,
        /// attaches each column to a leaf group, locks computed and reference columns, and adds the
        /// footer summaries. The group keys used here are also used by setGridHeaderTexts, so they
        /// must stay in sync.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly; //DataError-Event for cell level enabled
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;                            //add rows
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;                   //don't allow delete of rows
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;                          //size row heights
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;                 //header wrap text



            // GroupLayout is required so that groups can nest through
            // RowLayoutGroupInfo.ParentGroup and columns can be placed through
            // RowLayoutColumnInfo.ParentGroup.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Column headers are turned off, so the deepest group captions (symbols such as ΔA or
            // Bb) act as the column headers.
            e.Layout.Bands[0].ColHeadersVisible = false;

            //groups
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            // These calls, with grp1 and grpDoc, create the top level of the header hierarchy.
            // Each later level names its parent from the previous level. The chain is, for
            // example, grp1 → grpInitLandUse1 → grpInitLandUse2 → grpInitLandUse3. Every column
            // therefore sits at the same depth.
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.16");
            e.Layout.Bands[0].Groups.Add("grpC", Equation + " 2.15,2.16");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Second level. Groups with an empty caption still take up a header row, so that every
            // branch keeps four levels.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpVeget1", "");
            e.Layout.Bands[0].Groups["grpVeget1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpSBC1", StocksBeforeConv);
            e.Layout.Bands[0].Groups["grpSBC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpCF1", CarbonFraction);
            e.Layout.Bands[0].Groups["grpCF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpGrowthRate1", GrowthRate);
            e.Layout.Bands[0].Groups["grpGrowthRate1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpCsRemoved1", CarbonStockRemoved);
            e.Layout.Bands[0].Groups["grpCsRemoved1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpCarbonChange1", CarbonChange);
            e.Layout.Bands[0].Groups["grpCarbonChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            // Third level: descriptive captions, the reference table and the national-estimate
            // labels.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpVeget2", VegetationType);
            e.Layout.Bands[0].Groups["grpVeget2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget1"];

            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];

            e.Layout.Bands[0].Groups.Add("grpSBC2", Table58);
            e.Layout.Bands[0].Groups["grpSBC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC1"];

            // The literal "0.5" is the caption shown above CF; the cell values come from the
            // carbon_fraction column.
            e.Layout.Bands[0].Groups.Add("grpCF2", "0.5");
            e.Layout.Bands[0].Groups["grpCF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF1"];

            e.Layout.Bands[0].Groups.Add("grpGrowthRate2", NationalEstimates);
            e.Layout.Bands[0].Groups["grpGrowthRate2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate1"];

            e.Layout.Bands[0].Groups.Add("grpCsRemoved2", NationalEstimates);
            e.Layout.Bands[0].Groups["grpCsRemoved2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved1"];

            // The caption is the literal formula that updateCarbonChange evaluates. If either one
            // is changed, the other must be changed to match.
            e.Layout.Bands[0].Groups.Add("grpCarbonChange2", "∆Cb = ΔCg + ((0 - Bb) * ΔA) * CF - ΔCl");
            e.Layout.Bands[0].Groups["grpCarbonChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            // Fourth level, the leaf groups. The columns below attach to these groups, and their
            // short symbols serve as column headers.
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



            //columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // The land-type columns are grey and read-only. MergedCellStyle.Never keeps a repeated
            // land type visible in every row instead of merging the cells.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;

            // The vegetation column also marks subtotal rows: the value "Subtotal" is tested in
            // InitializeRow and in updateCarbonChange.
            e.Layout.Bands[0].Columns["vegetation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget3"];
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            // The stock value is read-only here and has a lower bound of 0. Its tag is the
            // UltraUtilities skip marker.
            e.Layout.Bands[0].Columns["stocks_before_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC3"];
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["stocks_before_conv"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["stocks_before_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.BackColor = Color.LightGray;

            // The carbon fraction is read-only and bounded to the range 0 to 1.
            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF3"];
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;

            // growth_rate and cs_removed set no CellActivation, so among the columns configured
            // here they are the only editable ones. Both have a floor of 0, and an edit to either
            // one triggers AfterCellUpdate and a recompute.
            e.Layout.Bands[0].Columns["growth_rate"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate3"];
            e.Layout.Bands[0].Columns["growth_rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["growth_rate"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["growth_rate"].MinValue = 0;

            e.Layout.Bands[0].Columns["cs_removed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved3"];
            e.Layout.Bands[0].Columns["cs_removed"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["cs_removed"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["cs_removed"].MinValue = 0;

            // carbon_change is derived, so users cannot edit it. It is tagged as the total column.
            UltraGridColumn col = e.Layout.Bands[0].Columns["carbon_change"];
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange3"];
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.Tag = UltraUtilities.ColumnTag.total;
            col.CellActivation = Activation.NoEdit; // recalculated on change of growth_rate or cs_removed

            // Action buttons are placed in the leaf documentation group. The raw documentation
            // column is hidden afterwards.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //summaries at the bottom
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            // The area column gets a plain sum. carbon_change uses a custom calculator built with
            // the "vegetation" column key, the same column that flags the Subtotal rows whose
            // values hold group sums.
            e.Layout.Bands[0].Summaries.Add("sumCarbonChange", SummaryType.Custom, new ExcludeSubtotalCustomSummaryCalculator("vegetation"), e.Layout.Bands[0].Columns["carbon_change"], SummaryPosition.UseSummaryPositionColumn, e.Layout.Bands[0].Columns["carbon_change"]);

            // The footer caption is looked up by the grid control itself; changeDynamicTexts
            // repeats this lookup on language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);
            // Runs after ApplyStyle2Grid. Sets fixed label heights of 80 and 60 pixels, with zero
            // width, for the two upper land-use header rows.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

        }

        /// <summary>
        /// Runs for each row as it is bound or refreshed, and styles subtotal rows differently from
        /// data rows.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView dv = (DataRowView)e.Row.ListObject;
            // A Subtotal row hides every cell and then shows only its bold vegetation label and a
            // green carbon_change cell holding the group sum.
            if ((string)e.Row.Cells["vegetation"].Value == "Subtotal")
            {
                foreach (UltraGridCell cell in e.Row.Cells)
                {
                    cell.Hidden = true;
                }
                e.Row.Cells["vegetation"].Hidden = false;
                e.Row.Cells["vegetation"].Appearance.FontData.Bold = DefaultableBoolean.True;
                e.Row.Cells["carbon_change"].Hidden = false;
                e.Row.Cells["carbon_change"].Appearance.BackColor = Color.Green;
            }
            else
            {
                // A data row gets carbon_change computed first, and then its NK and error display
                // is set from the underlying DataRow, with empty strings passed.
                updateCarbonChange(e.Row);
                UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, dv.Row, "", "");
            }
        }

        /// <summary>
        /// Fires after a cell edit is committed and recomputes that row together with all
        /// subtotals.
        /// </summary>
        private void grid3B6_1_GL_AfterCellUpdate(object sender, CellEventArgs e)
        {
            updateCarbonChange(e.Cell.Row);
        }

        /// <summary>
        /// Computes carbon_change = ΔCg + (0 − Bb) × ΔA × CF − ΔCl, with 0 as the conversion
        /// fallback for each cell. Example: growth_rate 10, stocks_before_conv 100, area 2,
        /// carbon_fraction 0.5, cs_removed 4 gives 10 + (−100 × 2 × 0.5) − 4 = −94. The result is
        /// written to the DataRow, not to the grid cell.
        /// </summary>
        private void updateCarbonChange(UltraGridRow row)
        {
            DataRowView dv = (DataRowView)row.ListObject;
            dv.Row["carbon_change"] = (Utilities.Convert2DoubleOrDefault(row.Cells["growth_rate"].Value, 0) +
                                       (0 - Utilities.Convert2DoubleOrDefault(row.Cells["stocks_before_conv"].Value, 0)) *
                                       Utilities.Convert2DoubleOrDefault(row.Cells["area"].Value, 0) *
                                       Utilities.Convert2DoubleOrDefault(row.Cells["carbon_fraction"].Value, 0) -
                                       Utilities.Convert2DoubleOrDefault(row.Cells["cs_removed"].Value, 0));

            // Walks all rows top to bottom and sums carbon_change until a Subtotal row. That row
            // receives the sum, and the sum restarts at 0. Example: −94 and 6 followed by Subtotal
            // give −88. Rows after the last Subtotal are summed but written nowhere.
            double subtotalValue = 0;
            foreach (UltraGridRow uRow in Grid.Rows)
            {
                dv = (DataRowView)uRow.ListObject;
                if (uRow.Cells["vegetation"].Value.ToString() == "Subtotal")
                {
                    dv.Row["carbon_change"] = subtotalValue;
                    subtotalValue = 0;
                }
                else
                {
                    subtotalValue += Utilities.Convert2DoubleOrDefault(uRow.Cells["carbon_change"].Value, 0);
                }
            }
        }

        /// <summary>
        /// Looks up a text by numeric id through Data4UC.
        /// </summary>
        private string getText(int id)
        {
            return this.Data4UC.getText(id);
        }

        /// <summary>
        /// Looks up the text tied to a control through Data4UC; it is used for group boxes, labels,
        /// buttons and the grid footer.
        /// </summary>
        private string getText(Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }


        #endregion

        #region public methods

        /// <summary>
        /// Of all the controls, only the save button is toggled, and the designer creates that
        /// button hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            BtnRowSave.Enabled = enabled;
        }

        #endregion

        /// <summary>
        /// Legend labels get ": " appended after the looked-up text. Labels and group boxes are
        /// looked up by control, while the three extra buttons are looked up by id.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(this.gbxWorksheet);
            lblLegendSector.Text = String.Format("{0}: ", getText(this.lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(this.lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(this.lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(this.lblLegendSheet));
            gbxData.Text = getText(this.gbxData);
            btnUncertainties.Text = getText(this.btnUncertainties);
            btnRowSave.Text = getText(this.btnRowSave);
            btnLandTypeManager.Text = getText(671);
            btnResetData.Text = getText(678);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each step checks first that the grid, its layout, band 0 and its groups or rows exist.
        /// The method can therefore run before the grid has been bound.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Reloads the row data from the bound source so that the rows pick up the
                    // current language.
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Only captions built from looked-up texts are reset. Symbol, formula, empty and "0.5"
        /// captions are left as they are. Each key must exist in the collection that
        /// InitializeLayout built.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpB"].Header.Caption = Equation + " 2.16";
            gc["grpC"].Header.Caption = Equation + " 2.15,2.16";
            gc["grpArea1"].Header.Caption = Area;
            gc["grpSBC1"].Header.Caption = StocksBeforeConv;
            gc["grpCF1"].Header.Caption = CarbonFraction;
            gc["grpGrowthRate1"].Header.Caption = GrowthRate;
            gc["grpCsRemoved1"].Header.Caption = CarbonStockRemoved;
            gc["grpCarbonChange1"].Header.Caption = CarbonChange;

            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpVeget2"].Header.Caption = VegetationType;
            gc["grpSBC2"].Header.Caption = Table58;
            gc["grpGrowthRate2"].Header.Caption = NationalEstimates;
            gc["grpCsRemoved2"].Header.Caption = NationalEstimates;
        }

        /// <summary>
        /// Static texts are set when the control loads, which requires Data4UC to be assigned by
        /// then.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();
        }


        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // switch to the land type manager, where all land types are listed to be able to make modifications to the records
            Program.MainForm.OpenLandTypeManager();

        }

        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Nothing happens unless the current worksheet supports resetting. The designer
            // creates this button hidden.
            IDataResetable worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (worksheet == null) { return; }

            // Any answer other than Yes cancels the reset.
            DialogResult dialogResult = MessageBox.Show(this.getText(677), this.getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dialogResult != DialogResult.Yes) { return; }

            // After the current inventory's data is reset, the grid is refilled so that it shows
            // the result.
            worksheet.ResetData(ShrItems.CurrentInventory);
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Opens the time-series entry dialog modally for the current worksheet.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry frmTsDataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTsDataEntry.ShowDialog(this);
            // After the dialog closes, the full activation sequence runs again, which re-raises
            // the gas event and refills the grid.
            this.OnUCActivate();
        }


        #region IGasControl

        /// <summary>
        /// Get the currently selected gas.
        /// 
        /// <remarks>It is implements the <c>IGasControl</c> interface.</remarks>
        /// </summary>
        public Gas SelectedGas
        {
            // Item 1 from the gas manager is returned every time; this control offers no gas
            // choice.
            get { return Managers.MngGas.GetItem(1); }
        }

        /// <summary>
        /// Raise the <c>SelectedGasChanged</c> event.
        /// </summary>
        /// <param name="gas"></param>
        /// <remarks>The <c>SelectedGasChanged</c> event informs the registered UC's that the selected gas has changed.</remarks>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // The event fires only when at least one listener is subscribed.
            if (SelectedGasChanged != null) { SelectedGasChanged(this, new GasArgs() { SelectedGas = gas }); }
        }
        #endregion


    }
}
