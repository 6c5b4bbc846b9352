/*
 * A user control that shows one worksheet grid and computes, for each row, an annual carbon stock
 * change from a reference soil carbon value, three current and three previous factors, a time
 * period and an area, with column totals in the footer. All data and every displayed text come
 * from Data4UC: FillData(this) binds the grid, and getText resolves texts by numeric id or by
 * control. The host assigns Data4UC and then calls OnUCActivate. Binding raises
 * grid_InitializeLayout, which builds the grouped headers and the formula column, and
 * grid_InitializeRow for each row. Language and colour changes arrive through the event
 * distributor until OnUCDeactivate unsubscribes.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PRILANIX
{
    public partial class ucTP3B3_1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region fields --------------------------------------------------------------

        /// <summary>
        /// Cached at construction from SharedItems.Instance; the reset handler reads the current
        /// worksheet and inventory from it.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Source of the colour scheme and language events; it is subscribed to in the constructor
        /// and unsubscribed from in OnUCDeactivate.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }
        /// <summary>
        /// Backing field for Data4UC. It is null until the host sets it, and every getText call
        /// goes through it, so it must be set before Load fires or a text property is read.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization. It is true only while OnUCActivate runs its fill
        /// sequence.
        /// </summary>
        private bool initialization;
        #endregion
        /// <summary>
        /// Needs a non-null distributor, because both handlers are attached to it here. This is the
        /// only place they are attached, so an instance that has been deactivated does not pick
        /// them up again when it is reactivated.
        /// </summary>
        public ucTP3B3_1(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();
            this.ShrItems = SharedItems.Instance;

            // Starts cleared; only OnUCActivate raises the flag, and only for the length of its
            // fill.
            this.Initialization = false;

            this.EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        /// <summary>
        /// Texts fixed to the layout are redone first. Grid captions, row content and the footer
        /// caption follow, and those only if the grid already has a layout.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// The grid is restyled with the event arguments, so the new scheme applies without
        /// rebinding.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        /// <summary>
        /// Loads or reloads the grid. The steps run in a fixed order: raise the flag, make sure the
        /// land type conversion data exists, announce the fixed gas, fill through Data4UC, clear
        /// the flag.
        /// </summary>
        public void OnUCActivate()
        {
			this.Initialization = true;

			// The conversion data is filled only when it reports empty, so repeated activations do
			// not refill it.
			if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty)
			{
				this.ShrItems.IpccCategory.FillLandTypeConversionData();
			}

			// Listeners are told the gas before the fill, so anything they change is in place
			// before rows are bound.
			raiseSelectedGasChanged(this.SelectedGas);

			// Binding here is what raises grid_InitializeLayout and grid_InitializeRow.
			this.Data4UC.FillData(this);

			this.Initialization = false;
        }

        /// <summary>
        /// Detaching works even with new delegate instances, because delegates are equal when their
        /// target and method match. After this the control no longer follows language or colour
        /// changes.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
         }

        /// <summary>
        /// Public so that code outside this control can tell whether a fill started by OnUCActivate
        /// is in progress.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraGrid Grid
        {
            get { return grid3B3_1; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// This control has no delete button, so callers reading it through the interface get null
        /// and must check for that. The grid layout also sets AllowDelete to False.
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
            get { return data4UC; }
            set { data4UC = value; }
        }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // Trims the assigned value; a null value throws when Trim is called.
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
        /// Each text property below calls getText every time it is read, so it reflects the current
        /// language, but it can be read only once Data4UC is set.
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
        /// Argument 0 is the line break and argument 1 is the text, so the text sits on the first
        /// line and the unit on the second; a text "T" gives "T", a newline, then "(ha)". The
        /// properties below use the same layout.
        /// </summary>
        private string Area { get { return String.Format("{1}{0}(ha)", Environment.NewLine, getText(722)); } }
        /// <summary>
        /// Puts two looked-up texts on two lines: id 723 first, id 711 below.
        /// </summary>
        private string SOCRef { get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(723), getText(711)); } }
        private string TimePeriod { get { return String.Format("{1}{0}(yr)", Environment.NewLine, getText(724)); } }
        private string FactorLUCur { get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(725)); } }
        private string FactorMRCur { get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(726)); } }
        private string FactorICur { get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(727)); } }
        private string FactorLUPrev { get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(728)); } }
        private string FactorMRPrev { get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(729)); } }
        private string FactorIPrev { get { return String.Format("{1}{0}(-)", Environment.NewLine, getText(730)); } }
        private string AnnualCarbonStockChange { get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(731), getText(663)); } }
        private string InitLandUse { get { return getText(664); } }
        private string FinalLandUse { get { return getText(665); } }
        private string SubcategoriesForReportingYear { get { return getText(732); } }

        private string Table3 { get { return String.Format("{0} 2.3; {1} 2.3.3.1", getText(762), getText(764)); } }
        private string DefaultValue20 { get { return getText(717); } }
        private string Table62 { get { return String.Format("{0} 6.2", getText(762)); } }
        /// <summary>
        /// The first line is the looked-up text followed by " 5.5 (Cropland);". The fixed English
        /// "1 for other uses" goes on the second line and is not translated.
        /// </summary>
        private string Table55 { get { return String.Format("{1} 5.5 (Cropland);{0}1 for other uses", Environment.NewLine, getText(762)); } }
        private string Equation25 { get { return getText(735); } }

        #region grid events ----------------------------------------------------------

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell activeCell = Grid.ActiveCell;
        }

        /// <summary>
        /// Runs when the grid binds. It builds a three-level header of groups, places each bound
        /// column under the lowest group of its branch, adds the computed change column and the
        /// totals, and applies styling. Column headers are hidden, so these groups act as the
        /// visible headers.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Errors are shown on cells only. New rows may be added, but rows cannot be deleted.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;

            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // GroupLayout lets groups nest through ParentGroup; the three-level header tree below
            // depends on it.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Three top groups: land use, the equation block, and documentation. Every group is
            // added before it is named as a parent, because the lookups by key below need the
            // group to exist already.
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", Equation25);
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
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
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            // Second level under each branch: source references, mostly looked up, under the
            // first-level captions.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpSOC2", Table3);
            e.Layout.Bands[0].Groups["grpSOC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC1"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue20);
            e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];
            e.Layout.Bands[0].Groups.Add("grpFLUCur2", Table62);
            e.Layout.Bands[0].Groups["grpFLUCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur1"];
            e.Layout.Bands[0].Groups.Add("grpFMRCur2", Table62);
            e.Layout.Bands[0].Groups["grpFMRCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur1"];
            e.Layout.Bands[0].Groups.Add("grpFICur2", Table62);
            e.Layout.Bands[0].Groups["grpFICur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur1"];
            e.Layout.Bands[0].Groups.Add("grpFLUPrev2", Table55);
            e.Layout.Bands[0].Groups["grpFLUPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev1"];
            e.Layout.Bands[0].Groups.Add("grpFMRPrev2", Table55);
            e.Layout.Bands[0].Groups["grpFMRPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev1"];
            e.Layout.Bands[0].Groups.Add("grpFIPrev2", Table55);
            e.Layout.Bands[0].Groups["grpFIPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev1"];
            // This caption is a fixed literal. setGridHeaderTexts does not touch it, so it stays
            // the same in every language.
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCmineral = Eq. 2.25");
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
            // Third level: the symbol captions that sit directly above the columns. These are
            // literals too, so a language change leaves them as they are.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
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

            // From here on, bound columns are looked up by key, so the table that FillData binds
            // has to contain each name used below.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Both the initial land type and its custom name sit under the same lowest group. They
            // are grey and read-only, and the initial type is never merged with equal cells next
            // to it.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MinWidth = 120;

            // For the final land use only the custom name is shown; the plain value stays in the
            // data but is hidden.
            e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MinWidth = 120;
            // The area is grey and read-only. It is also one of the two columns summed in the
            // footer.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
            // soc_ref and all six factor columns follow the same pattern: grey, read-only, tagged
            // skip, with a minimum value of 0.
            e.Layout.Bands[0].Columns["soc_ref"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC3"];
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["soc_ref"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["soc_ref"].MinValue = 0;
            e.Layout.Bands[0].Columns["soc_ref"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.BackColor = Color.LightGray;
            // The time period is the only factor column left editable. It is tagged actvt_data_ass
            // instead of skip, and its minimum value is 0.
            e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod3"];
            e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["time_period"].MinWidth = 120;
            e.Layout.Bands[0].Columns["time_period"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur3"];
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["factor_lu"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_mr"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur3"];
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["factor_mr"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_i"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur3"];
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["factor_i"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_lu_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev3"];
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["factor_lu_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_mr_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev3"];
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["factor_mr_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_i_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev3"];
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["factor_i_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.BackColor = Color.LightGray;
            // An unbound column added on the grid side. It is not in the data table; its value
            // comes from the formula below.
            UltraGridColumn ugcChange = e.Layout.Bands[0].Columns.Add("cs_change");
            ugcChange.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
            ugcChange.CellAppearance.TextHAlign = HAlign.Right;
            
            //ΔCmineral = ( SOCref × Flu(0) × Fmr(0) × Fi(0) - SOCref × Flu(0-T) × Fmr(0-T) × Fi(0-T) ) / D × A(0)
            ugcChange.Formula = "((([soc_ref] * [factor_lu] * [factor_mr] * [factor_i]) - ([soc_ref] * [factor_lu_prev] * [factor_mr_prev] * [factor_i_prev])) / [time_period]) * [area]";

            // The documentation action buttons are placed under the lowest documentation group.
            // The raw documentation column is then hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Footer totals of area and change, each shown under its own column. The footer
            // caption is a text looked up for the grid control.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumChange", SummaryType.Sum, e.Layout.Bands[0].Columns["cs_change"], SummaryPosition.UseSummaryPositionColumn);
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

            // With no event arguments, the style is applied at bind time without waiting for a
            // colour scheme event.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // The land use header groups get fixed label heights of 120 and 80.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 120);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);

            // Rows are ordered by the final custom land type with the custom comparer. The
            // ascending indicator makes that sort active when the layout is applied.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Runs for each row when it is bound and again whenever changeDynamicTexts refreshes rows
        /// with FireInitializeRow.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The cast assumes the grid is bound to a DataTable or DataView. Any other list object
            // makes it throw.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            // Copies row-level NK and error state from the underlying DataRow to the cells,
            // passing empty strings for the two text arguments.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
        }
        #endregion
        #region utilities -----------------------------------------------------------

        /// <summary>
        /// Both overloads forward to Data4UC: one looks a text up by numeric id, the other by
        /// control.
        /// </summary>
        private string getText(int id)
        {
            return this.Data4UC.getText(id);
        }
        private string getText(Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }

        #endregion

        /// <summary>
        /// Only the save button is affected by this call. That button starts disabled and hidden in
        /// the layout.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;

        }
        /// <summary>
        /// changes all the static texts according to the currently selected language
        /// </summary>
        private void changeStaticTexts()
        {
            // Each legend gets ": " added after its looked-up text, which replaces the colon
            // already in the layout text.
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            // These three buttons get texts by numeric id instead of by control.
            btnLandTypeManager.Text = getText(671);
            btnResetData.Text = getText(678);
            btnTSEntry.Text = getText(1242);
        }
        /// <summary>
        /// changes all the dynamic texts (those ones, that depend on selected methods) according to the currently selected language
        /// </summary>
        private void changeDynamicTexts()
        {
            // Each step checks the layout, its bands and its groups first, because a language
            // change can arrive before the grid has been bound and has no layout yet.
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null &&
                    this.Grid.DisplayLayout.Bands.Count > 0 && this.Grid.DisplayLayout.Bands[0].Groups != null &&
                    this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                // Re-running InitializeRow on every row reapplies the row-level texts in the new
                // language.
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
            }

        }
        /// <summary>
        /// Recaptions only the groups whose text is looked up. Literal and empty captions keep
        /// their values. The keys here must match those created in grid_InitializeLayout, because a
        /// key that was never created cannot be found.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grp1"].Header.Caption = LandUseCategory;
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
            gc["grpFLUCur2"].Header.Caption = Table62;
            gc["grpFMRCur2"].Header.Caption = Table62;
            gc["grpFICur2"].Header.Caption = Table62;
            gc["grpFLUPrev2"].Header.Caption = Table55;
            gc["grpFMRPrev2"].Header.Caption = Table55;
            gc["grpFIPrev2"].Header.Caption = Table55;
        }
        /// <summary>
        /// Static texts are set on Load, so Data4UC must already be assigned when the control is
        /// first shown.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// Nothing happens unless the current worksheet supports resetting and the user answers
        /// Yes. The grid is then refilled so it shows the reset data. The button is hidden in the
        /// layout.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            // The worksheet is looked up from the shared current worksheet. A worksheet that is
            // not IDataResetable makes the handler return quietly.
            IDataResetable resetableWorksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (resetableWorksheet == null)
            {
                return;
            }
            DialogResult result = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
            {
                return;
            }
            resetableWorksheet.ResetData(ShrItems.CurrentInventory);
            Data4UC.FillData(this);
        }

        /// <summary>
        /// ShowDialog blocks until the time series form closes. The full activation sequence then
        /// runs to reload anything that was edited there.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            OnUCActivate();
        }

        #region IGasControl Members
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Always returns item 1 from the gas manager. No selection changes it, so each
        /// SelectedGasChanged event carries this same gas.
        /// </summary>
        public Gas SelectedGas
        {
            get { return Managers.MngGas.GetItem(1);  }
        }
        /// <summary>
        /// The null check covers the case where no handler is attached. Handlers run in sequence on
        /// the calling thread before OnUCActivate goes on to fill the grid.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
                this.SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }
        #endregion
    }
}
