/*
 * Shows an editable grid where each row pairs an initial and a final land type with an area, a
 * reference soil carbon value, a time period and six stock-change factors, and computes an annual
 * carbon stock change from them. Outside code assigns Data4UC and then calls OnUCActivate, which
 * fills land type conversion data if needed, raises SelectedGasChanged and has Data4UC fill the
 * grid. When the grid binds, grid_InitializeLayout builds a stacked group-header hierarchy,
 * attaches the bound columns to its lowest level, and adds a formula column plus footer sums.
 * Every visible text is looked up through Data4UC, and language and color scheme events from the
 * event distributor re-apply texts and grid style until OnUCDeactivate unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using MimeVex.Common.Comparers;

namespace PRILANIX
{
    public partial class ucTP3B5_4: UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Backing field for Data4UC, assigned only from outside this control. All getText lookups
        /// and every FillData call go through it, so it must be set before the Load event or
        /// OnUCActivate.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Set to true for the duration of OnUCActivate and back to false after the grid is filled;
        /// the public Initialization property exposes it to other code.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Taken from SharedItems.Instance in the constructor; supplies the IPCC category, the
        /// current worksheet and the current inventory used below.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// InitializeComponent runs first so the grid and labels exist before any subscribed
        /// handler can touch them; the two event subscriptions made here are removed again only in
        /// OnUCDeactivate.
        /// </summary>
        public ucTP3B5_4(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;
            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Static texts are the labels, group boxes and buttons; dynamic texts are grid group
        /// captions, reloaded cell values and the summary footer caption.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Guards against the event arriving when no grid is present; the event args carry the
            // new preferences applied to the grid.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        /// <summary>
        /// Called when the worksheet becomes active and again after the time series dialog closes;
        /// the Initialization flag brackets the whole reload.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            // Conversion data is filled only when the category reports it empty, so repeated
            // activations leave already loaded data alone.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            { // if land type conversion data is empty
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // The gas event is raised before FillData, so listeners see the selected gas before
            // the grid gets its rows.
            raiseSelectedGasChanged(SelectedGas);

            Data4UC.FillData(this);

            Initialization = false;
        }

        /// <summary>
        /// Only detaches the two event handlers; the grid and its data stay as they are.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Exposes the designer grid to code that works with the control through its interfaces.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid3B5_4; }
        }
        /// <summary>
        /// Returns the designer's save button, which starts hidden and disabled; SetControls is the
        /// only code here that changes its Enabled state.
        /// </summary>
        public Button BtnRowSave
        {
            get
            {
                return btnRowSave;
            }
        }
        /// <summary>
        /// Always null: this worksheet has no delete-rows button, and the grid layout also forbids
        /// deleting rows, so callers must handle a null button.
        /// </summary>
        public Button BtnDelRows
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// The uncertainties button has no Click handler in this control; any behaviour must be
        /// attached by the code that reads this property.
        /// </summary>
        public Button BtnUncertainties
        {
            get
            {
                return btnUncertainties;
            }
        }


        /// <summary>
        /// Must be assigned before the control loads, since uc_Load already calls getText through
        /// it.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }
        
        /// <summary>
        /// Sector and Sheet are read-only and return the designer label texts unless
        /// changeStaticTexts or other code has replaced them.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }
        /// <summary>
        /// The setter trims surrounding whitespace before display; a null value throws
        /// NullReferenceException from Trim.
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            set { lblCategory.Text = value.Trim(); }
        }
        public string Sheet
        {
            get { return lblSheet.Text; }
        }
        /// <summary>
        /// Same trimming rule as Category, applied to the subcategory label.
        /// </summary>
        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }
        
        /// <summary>
        /// These caption properties look up localized text by numeric id on every read, so after a
        /// language change they return the new language without caching.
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
        /// <summary>
        /// Builds a two-line caption: the looked-up text, a newline, then the unit "(ha)"; for a
        /// text "X" the caption is "X" on one line and "(ha)" on the next.
        /// </summary>
        private string Area
        {
            get { return String.Format("{1}{0}(ha)", Environment.NewLine, getText(722)); }
        }
        /// <summary>
        /// Two looked-up texts stacked on separate lines, the first above the second.
        /// </summary>
        private string SOCRef
        {
            get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(723), getText(711)); }
        }
        /// <summary>
        /// Looked-up text with "(yr)" on the next line, in the same pattern as Area.
        /// </summary>
        private string TimePeriod
        {
            get { return String.Format("{1}{0}(yr)", Environment.NewLine, getText(724)); }
        }
        /// <summary>
        /// All six factor captions use the same pattern with "(-)" on the second line.
        /// </summary>
        private string FactorLUCur
        {
            get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(725)); }
        }
        private string FactorMRCur
        {
            get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(726)); }
        }
        private string FactorICur
        {
            get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(727)); }
        }
        private string FactorLUPrev
        {
            get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(728)); }
        }
        private string FactorMRPrev
        {
            get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(729)); }
        }
        private string FactorIPrev
        {
            get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(730)); }
        }
        /// <summary>
        /// Two looked-up texts on separate lines, used for the level-1 caption above the computed
        /// column.
        /// </summary>
        private string AnnualCarbonStockChange
        {
            get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(731), getText(663)); }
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
            get { return getText(732); }
        }
        private string Table3
        {
            get { return String.Format ("{0} 2.3; {1} 2.3.3.1", getText(762), getText(764));}
        }
        private string DefaultValue20
        {
            get { return getText(717); }
        }        
        /// <summary>
        /// One caption reused for all six factor groups at the second header level.
        /// </summary>
        private string Section833
        {
            get { return String.Format("{0} 8.3.3", getText(764)); }
        }
        private string Equation25
        {
            get { return getText(735); }
        }

        /// <summary>
        /// Band 0 uses GroupLayout with column headers hidden, so the group captions serve as
        /// headers. Three top groups (grp1, grpB, grpDoc) each get a chain of levels 1 to 3, and
        /// every visible column hangs from a level-3 group, giving four stacked header rows. Groups
        /// are looked up by key afterwards, so each key must be added before it is named as a
        /// ParentGroup, and setGridHeaderTexts depends on these same keys.
        /// </summary>
        private void grid_InitializeLayout(object sender,
            Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Rows come only from the data source: users cannot add or delete them, and cell and
            // row errors from the data are shown.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top level: land use, the equation block and the documentation column block.
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", Equation25);
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // The land use chain has empty level-1 captions under grp1; its localized captions
            // appear at level 2.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpSOC1", SOCRef);
            e.Layout.Bands[0].Groups["grpSOC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod1", TimePeriod);
            e.Layout.Bands[0].Groups["grpTimePeriod1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFLUCur1", FactorLUCur);
            e.Layout.Bands[0].Groups["grpFLUCur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFMRCur1", FactorMRCur);
            e.Layout.Bands[0].Groups["grpFMRCur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFICur1", FactorICur);
            e.Layout.Bands[0].Groups["grpFICur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFLUPrev1", FactorLUPrev);
            e.Layout.Bands[0].Groups["grpFLUPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFMRPrev1", FactorMRPrev);
            e.Layout.Bands[0].Groups["grpFMRPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFIPrev1", FactorIPrev);
            e.Layout.Bands[0].Groups["grpFIPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpChange1", AnnualCarbonStockChange);
            e.Layout.Bands[0].Groups["grpChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // The documentation chain carries empty captions at every level so it reaches the same
            // depth as the other columns.
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];


            // The area chain has no second-level reference text, unlike the SOC, time period and
            // factor chains.
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpSOC2", Table3);
            e.Layout.Bands[0].Groups["grpSOC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC1"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue20);
            e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];
            e.Layout.Bands[0].Groups.Add("grpFLUCur2", Section833);
            e.Layout.Bands[0].Groups["grpFLUCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur1"];
            e.Layout.Bands[0].Groups.Add("grpFMRCur2", Section833);
            e.Layout.Bands[0].Groups["grpFMRCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur1"];
            e.Layout.Bands[0].Groups.Add("grpFICur2", Section833);
            e.Layout.Bands[0].Groups["grpFICur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur1"];
            e.Layout.Bands[0].Groups.Add("grpFLUPrev2", Section833);
            e.Layout.Bands[0].Groups["grpFLUPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev1"];
            e.Layout.Bands[0].Groups.Add("grpFMRPrev2", Section833);
            e.Layout.Bands[0].Groups["grpFMRPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev1"];
            e.Layout.Bands[0].Groups.Add("grpFIPrev2", Section833);
            e.Layout.Bands[0].Groups["grpFIPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev1"];
            // Literal caption, not localized; setGridHeaderTexts does not touch it.
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCmineral = Eq. 2.25");
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];


            // The level-3 captions are fixed symbols rather than looked-up texts and stay
            // unchanged when the language changes.
            e.Layout.Bands[0].Groups.Add("grpArea3", "A(0)");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
            e.Layout.Bands[0].Groups.Add("grpSOC3", "SOCref");
            e.Layout.Bands[0].Groups["grpSOC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC2"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod3", "D");
            e.Layout.Bands[0].Groups["grpTimePeriod3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod2"];
            e.Layout.Bands[0].Groups.Add("grpFLUCur3", "Flu(0)");
            e.Layout.Bands[0].Groups["grpFLUCur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur2"];
            e.Layout.Bands[0].Groups.Add("grpFMRCur3", "Fmr(0)");
            e.Layout.Bands[0].Groups["grpFMRCur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur2"];
            e.Layout.Bands[0].Groups.Add("grpFICur3", "Fi(0)");
            e.Layout.Bands[0].Groups["grpFICur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur2"];
            e.Layout.Bands[0].Groups.Add("grpFLUPrev3", "Flu(0-T)");
            e.Layout.Bands[0].Groups["grpFLUPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev2"];
            e.Layout.Bands[0].Groups.Add("grpFMRPrev3", "Fmr(0-T)");
            e.Layout.Bands[0].Groups["grpFMRPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev2"];
            e.Layout.Bands[0].Groups.Add("grpFIPrev3", "Fi(0-T)");
            e.Layout.Bands[0].Groups["grpFIPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev2"];
            e.Layout.Bands[0].Groups.Add("grpChange3", "ΔCmineral");
            e.Layout.Bands[0].Groups["grpChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            // The record id stays in the bound data but is not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Both land type columns are gray and read-only; the non-custom ones use
            // MergedCellStyle.Always, so adjacent rows with equal values display as one merged
            // cell.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MinWidth = 120;
            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MinWidth = 120;

            // Area is shown but not editable here, right-aligned as a number.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // soc_ref is read-only and gray, with a minimum of 0 and the skip tag used by
            // UltraUtilities.
            e.Layout.Bands[0].Columns["soc_ref"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC3"];
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["soc_ref"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["soc_ref"].MinValue = 0;
            e.Layout.Bands[0].Columns["soc_ref"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.BackColor = Color.LightGray;
            // Unlike the other numeric bound columns configured here, time_period is not set to
            // NoEdit and carries the actvt_data_ass tag instead of skip.
            e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod3"];
            e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["time_period"].MinWidth = 120;
            e.Layout.Bands[0].Columns["time_period"].MinValue = 0;
            // The three current-period factors and, below, the three previous-period factors share
            // one setup: right-aligned, read-only, gray, minimum 0, skip tag.
            e.Layout.Bands[0].Columns["factor_lu"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur3"];
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_lu"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_mr"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur3"];
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_mr"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_i"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur3"];
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_i"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_lu_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev3"];
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_lu_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_mr_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev3"];
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_mr_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_i_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev3"];
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_i_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.BackColor = Color.LightGray;
            
            // Unbound column computed per row from the bound columns. Example: soc_ref 50, current
            // factors 1.0, 1.1, 1.0 give 55; previous factors 0.8, 1.0, 1.0 give 40; (55 - 40) /
            // time_period 20 = 0.75, times area 100 = 75.
            UltraGridColumn col = e.Layout.Bands[0].Columns.Add("cs_change");
               col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
               col.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
               col.Formula = "((([soc_ref] * [factor_lu] * [factor_mr] * [factor_i]) - ([soc_ref] * [factor_lu_prev] * [factor_mr_prev] * [factor_i_prev])) / [time_period]) * [area]";
               

            
            // Action buttons are placed under grpDoc3; the documentation column itself is then
            // hidden from view.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // sums
            e.Layout.Bands[0].Summaries.Add("sumArea",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["area"],
                                            SummaryPosition.UseSummaryPositionColumn);
            // Footer sums over area and the computed column; the footer caption is set below and
            // refreshed by changeDynamicTexts.
            e.Layout.Bands[0].Summaries.Add("sumChange",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["cs_change"],
                                            SummaryPosition.UseSummaryPositionColumn);

            // Uses the control-based text lookup with the grid as key; changeDynamicTexts repeats
            // this assignment after a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // Set Style for the whole grid
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // initial land use cells
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, (120));
            // Fixed label heights for the land use group levels, 120 for level 1 and 80 for level
            // 2.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, (80));

            // The custom comparer is applied with an ascending sort on CustomLandTypeFinal, so row
            // order follows that comparer rather than default text order.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }


        /// <summary>
        /// Runs for each row as it is initialized; the cast assumes the grid is bound to a
        /// DataView-based source and throws InvalidCastException for any other list object.
        /// </summary>
        void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            System.Data.DataRowView drv = (System.Data.DataRowView)e.Row.ListObject;
            // Marks cells from the underlying DataRow through the shared utility, using both the
            // grid cells and the data row.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row);
        }

        #region GetText stuff

        /// <summary>
        /// Delegates to Data4UC; every caption property relies on this overload.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        /// <summary>
        /// Control-keyed lookup, used for group boxes, labels, buttons and the grid footer caption.
        /// </summary>
        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }


        #endregion

        #region "Controls Enabling"

        /// <summary>
        /// Affects only the save button, which the designer keeps hidden, so the change is not
        /// visible unless other code shows it.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #endregion

        #region "changeTexts"

        /// <summary>
        /// Change static texts of the dialog to current language.
        /// </summary>
        private void changeStaticTexts()
        {
            // Worksheet info
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Each legend label gets ": " appended to its looked-up text.
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

            // Data
            gbxData.Text = getText(gbxData);

            // Uncertainties
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);

            // These three buttons are looked up by fixed text id rather than by control.
            btnLandTypeManager.Text = getText(671);
            btnResetData.Text = getText(678);

            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// When language changed then dynamic texts need to be reloaded.
        /// </summary>
        private void changeDynamicTexts()
        {
            // Each step checks that the grid, layout, band and groups exist, since a language
            // change can arrive before the grid has been bound and laid out.
            if (Grid != null) {

                // Group headers
                if (Grid.DisplayLayout != null
                   && Grid.DisplayLayout.Bands != null
                   && Grid.DisplayLayout.Bands.Count > 0
                   && Grid.DisplayLayout.Bands[0].Groups != null
                   && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                // Cell values
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Reloads cell values from the data source so that displayed texts are
                    // refreshed; skipped when there are no rows.
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }

                // Refresh footer caption of each band
                if (Grid.DisplayLayout != null
                   && Grid.DisplayLayout.Bands != null
                   && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Sets texts in group header for the grid.
        /// </summary>
        /// <param name="gc">Collection of grid groups.</param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            //"Slouceni" bunek

            gc["grp1"].Header.Caption = LandUseCategory;

            // Only groups with localized captions are updated; empty captions, the literal
            // grpChange2 caption and all level-3 symbols keep their values.
            gc["grpB"].Header.Caption = Equation25;

            gc["grpArea1"].Header.Caption = Area;
            gc["grpSOC1"].Header.Caption = SOCRef;
            gc["grpTimePeriod1"].Header.Caption = TimePeriod;
            gc["grpFLUCur1"].Header.Caption = FactorLUCur;
            gc["grpFMRCur1"].Header.Caption = FactorMRCur;
            gc["grpFICur1"].Header.Caption = FactorICur;
            gc["grpFLUPrev1"].Header.Caption = FactorLUPrev;
            gc["grpFMRPrev1"].Header.Caption = FactorMRPrev;
            gc["grpFIPrev1"].Header.Caption = FactorIPrev;
            gc["grpChange1"].Header.Caption = AnnualCarbonStockChange;

            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;

            gc["grpSOC2"].Header.Caption = Table3;
            gc["grpTimePeriod2"].Header.Caption = DefaultValue20;
            gc["grpFLUCur2"].Header.Caption = Section833;
            gc["grpFMRCur2"].Header.Caption = Section833;
            gc["grpFICur2"].Header.Caption = Section833;
            gc["grpFLUPrev2"].Header.Caption = Section833;
            gc["grpFMRPrev2"].Header.Caption = Section833;
            gc["grpFIPrev2"].Header.Caption = Section833;
        }
        

        #endregion

        /// <summary>
        /// Static texts are set on load; grid captions are set later in grid_InitializeLayout, when
        /// the grid binds.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opens the manager on the main form; this grid is not reloaded afterwards.
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Reset only works when the current worksheet implements IDataResetable; otherwise the
            // click does nothing. The button is hidden in the designer.
            var ws = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (ws == null)
            {
                return;
            }

            // The user must confirm with Yes; any other answer leaves the data untouched.
            var answer = MessageBox.Show(getText(677), getText(122),
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (answer != DialogResult.Yes)
            {
                return;
            }

            // Resets data for the current inventory, then refills the grid so it shows the reset
            // values.
            ws.ResetData(ShrItems.CurrentInventory);

            Data4UC.FillData(this);
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Opens the time series entry dialog modally for the current worksheet.
            var tsNew = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);

            tsNew.ShowDialog(this);

            // After the dialog closes, the full activation runs again, including the gas event and
            // a grid refill, so entered values appear.
            OnUCActivate();
        }

        #region Gases

        /// <summary>
        /// Event that is fired when selected gas is changed.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Gets selected gas. 
        /// Value is always the gas with id 1.
        /// </summary>
        public Gas SelectedGas
        {
            // Fetched from the gas manager on every read with the fixed id 1; the control offers
            // no way to select another gas.
            get { return Managers.MngGas.GetItem((short)1); }
        }
        /// <summary>
        /// Fires SelectedGasChanged event. Event source is this UserControl. 
        /// </summary>
        /// <param name="gas">Event argument containing new selected gas.</param>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // if there are listeners then raise event
            if (SelectedGasChanged != null)
            {
                // The event is raised only if there are subscribers, with this control as sender.
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }
        #endregion

    }
}
