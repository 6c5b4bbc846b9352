/*
 * Shows a worksheet grid where each row pairs an initial and a final land type with an area, a
 * reference soil carbon value, a time period and six stock change factors. A grid formula computes
 * an annual carbon stock change for each row, and a footer sums area and change over all rows.
 * Data and all localized texts come from the IData4WorksheetUC held in Data4UC, which must be set
 * before the control loads or activates, since getText and FillData go through it. OnUCActivate
 * prepares land type conversion data, announces the fixed gas and asks Data4UC to fill the grid,
 * whose InitializeLayout handler then builds a four-level header of nested groups. Language and
 * color scheme events from the IEventDistributor refresh captions and grid styling until
 * OnUCDeactivate unsubscribes them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using static PRILANIX.Managers;

namespace PRILANIX
{
    public partial class ucTP3B2_2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Fields

        /// <summary>
        /// Source of data and localized text. Every getText call and FillData goes through it, so
        /// it must be assigned before uc_Load runs or any text property is read, or those calls
        /// throw a NullReferenceException.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization. OnUCActivate sets it to true for the length of its
        /// fill sequence; the public setter lets other code change it too.
        /// </summary>
        private bool initialization;

        #endregion

        #region Events

        /// <summary>
        /// Starts as an empty delegate, so raiseSelectedGasChanged can invoke it without a null
        /// check even when nothing has subscribed.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged = delegate { };

        #endregion
        #region Properties

        /// <summary>
        /// Holds SharedItems.Instance, which supplies the current IPCC category, worksheet and
        /// inventory used by activation and reset.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Kept so that OnUCDeactivate can detach from the same distributor the constructor
        /// attached to.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion
        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, so the grid and labels exist before any handler
        /// subscribed below can touch them. These handlers stay attached until OnUCDeactivate
        /// removes them.
        /// </summary>
        public ucTP3B2_2(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            ShrItems = SharedItems.Instance;
            Initialization = false;

            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Static texts cover the group boxes, labels and buttons. Dynamic texts cover grid group
        /// captions, row data and the summary footer. Both must run because a language change
        /// affects both sets.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles the grid with the new preferences; the null check keeps a missing grid from
        /// raising an exception.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when the worksheet is shown and again after the time series dialog closes.
        /// Conversion data is loaded first, and only when it is empty, so repeated activations do
        /// not reload it. Listeners learn the gas before the grid is filled, and the Initialization
        /// flag brackets the whole sequence.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            raiseSelectedGasChanged(SelectedGas);
            Data4UC.FillData(this);

            Initialization = false;
        }

        /// <summary>
        /// Detaches both handlers attached in the constructor, so later language and color scheme
        /// changes no longer reach this control.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #region Grid

        /// <summary>
        /// Public flag that callers can read to tell whether OnUCActivate is still between its
        /// start and the end of its FillData call.
        /// </summary>
        public Boolean Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Exposes the designer grid through the interfaces this control implements; the grid
        /// reference never changes after construction.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid3B2_2; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// This worksheet has no delete-rows button, so callers get null and must check for it.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Builds the layout once the grid is bound. A group layout with hidden column headers lets
        /// nested groups act as a four-level header. The top groups are grp1, grpB and grpDoc;
        /// levels 1, 2 and 3 hang below them, and each data column sits in a level-3 group. Every
        /// group is added before a child looks it up by key as its ParentGroup, so reordering these
        /// lines breaks the lookups.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Lets the grid show error information reported by the bound DataRow for whole rows
            // and for single cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // The row set comes only from the data source, so users can neither add nor delete
            // rows in the grid.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            // summary row appearance (row with sums)
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            // headers text appearance
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // no column headers visible
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // create groups in second header line
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            // grpB heads the equation inputs and their result. grpDoc has an empty caption at
            // every level and ends in grpDoc3, which receives the documentation action buttons.
            e.Layout.Bands[0].Groups.Add("grpB", Equation25);
            e.Layout.Bands[0].Groups.Add("grpDoc", ""); // documentation

            // create groups in third header line
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            // The initial and final land use groups sit under grp1 with empty captions at this
            // level; their captions appear one level lower.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            // All ten equation groups sit under grpB: area, SOCref, time period, three current
            // factors, three previous factors and the change.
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
            e.Layout.Bands[0].Groups.Add("grpDoc1", ""); // documentation
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // create groups in fourth header line with captions
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            // Level 2 holds source references. The current-period factor groups use the caption
            // built by Table510, and the previous-period groups use the one built by Table55.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpSOC2", Table3);
            e.Layout.Bands[0].Groups["grpSOC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC1"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue20);
            e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];
            e.Layout.Bands[0].Groups.Add("grpFLUCur2", Table510);
            e.Layout.Bands[0].Groups["grpFLUCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur1"];
            e.Layout.Bands[0].Groups.Add("grpFMRCur2", Table510);
            e.Layout.Bands[0].Groups["grpFMRCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur1"];
            e.Layout.Bands[0].Groups.Add("grpFICur2", Table510);
            e.Layout.Bands[0].Groups["grpFICur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur1"];
            e.Layout.Bands[0].Groups.Add("grpFLUPrev2", Table55);
            e.Layout.Bands[0].Groups["grpFLUPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev1"];
            e.Layout.Bands[0].Groups.Add("grpFMRPrev2", Table55);
            e.Layout.Bands[0].Groups["grpFMRPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev1"];
            e.Layout.Bands[0].Groups.Add("grpFIPrev2", Table55);
            e.Layout.Bands[0].Groups["grpFIPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev1"];
            // This caption is a literal string, so setGridHeaderTexts does not update it when the
            // language changes.
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCmineral = Eq. 2.25");
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", ""); // documentation
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            // create groups in fourth header line as column names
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
            e.Layout.Bands[0].Groups.Add("grpDoc3", ""); // documentation
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            // arrange columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // The initial land type and its custom variant both go into grpInitLandUse3. For the
            // final land use only CustomLandTypeFinal is shown, because LandTypeFinal is hidden.
            // All land type cells are grey and locked.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			// Stops the grid from merging initial land type cells with equal values in
			// neighbouring rows.
			e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
			e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MinWidth = 120;
            e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MinWidth = 120;
            // Area is read-only here, yet it still feeds both the cs_change formula and the
            // sumArea footer.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // SOCref and all six factors are grey, locked and limited to values of zero or more.
            // Among the input values, only time_period is left without NoEdit, so it is the one
            // value a user can type in this grid.
            e.Layout.Bands[0].Columns["soc_ref"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC3"];
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["soc_ref"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["soc_ref"].MinValue = 0; // do not allow negative value
            e.Layout.Bands[0].Columns["soc_ref"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.BackColor = Color.LightGray;

            // time_period is the divisor in cs_change, so the row result scales inversely with it.
            // For example, 20 instead of 10 halves the result.
            e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod3"];
            e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["time_period"].MinWidth = 120;
            e.Layout.Bands[0].Columns["time_period"].MinValue = 0; // do not allow negative value
            e.Layout.Bands[0].Columns["factor_lu"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur3"];
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_lu"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu"].MinValue = 0; // do not allow negative value
            e.Layout.Bands[0].Columns["factor_lu"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_mr"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur3"];
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_mr"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr"].MinValue = 0; // do not allow negative value
            e.Layout.Bands[0].Columns["factor_mr"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_i"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur3"];
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_i"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i"].MinValue = 0; // do not allow negative value
            e.Layout.Bands[0].Columns["factor_i"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["factor_lu_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev3"];
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_lu_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu_prev"].MinValue = 0; // do not allow negative value
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_mr_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev3"];
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_mr_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr_prev"].MinValue = 0; // do not allow negative value
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["factor_i_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev3"];
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_i_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i_prev"].MinValue = 0; // do not allow negative value
            e.Layout.Bands[0].Columns["factor_i_prev"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.BackColor = Color.LightGray;
            // cs_change is an unbound column added at this point. Its value comes only from the
            // grid formula and has no field in the data source.
            UltraGridColumn ugC = e.Layout.Bands[0].Columns.Add("cs_change");
            ugC.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
            ugC.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Computes ((SOCref·Flu(0)·Fmr(0)·Fi(0)) − (SOCref·Flu(0-T)·Fmr(0-T)·Fi(0-T))) / D ·
            // A(0). Example: SOCref 50 with current factors 1, 1, 1 and previous factors 0.8, 1, 1
            // gives 50 − 40 = 10. Divided by D = 20 this is 0.5, and multiplied by an area of 100
            // it gives 50. Equal current and previous factors give 0.
            ugC.Formula = "((([soc_ref] * [factor_lu] * [factor_mr] * [factor_i]) - ([soc_ref] * [factor_lu_prev] * [factor_mr_prev] * [factor_i_prev])) / [time_period]) * [area]";
            // UltraUtilities adds the documentation action button columns under grpDoc3, the
            // bottom of the documentation group chain.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // summary row
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumChange", SummaryType.Sum, e.Layout.Bands[0].Columns["cs_change"], SummaryPosition.UseSummaryPositionColumn);
            // The footer caption is looked up with the grid control itself as the text key, and
            // changeDynamicTexts repeats this lookup on a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // apply colors settings
            UltraUtilities.ApplyStyle2Grid(Grid);

            // adjust height of header lines, so that all cell announcements fit in height
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 120);
            // A width of 0 leaves label widths to the layout; this line and the one above fix only
            // the heights of the first two levels in the initial land use chain.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);

            // sorting
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            // Rows start sorted ascending by final custom land type, using the comparer from
            // MimeVex.Common.Comparers in place of the grid's default ordering.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Runs as each grid row is initialized. It takes the DataRow behind the grid row and lets
        /// UltraUtilities mark that row's cells from the DataRow's content.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView rowView = e.Row.ListObject as DataRowView;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, rowView.Row);
        }

        #endregion

        /// <summary>
        /// Text lookups by numeric id or by control; both forward to Data4UC and therefore need it
        /// to be assigned.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Only the save-row button follows the flag; the grid itself is left unchanged.
        /// </summary>
        public void SetControls(Boolean enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #endregion

        #region Form events handling

        /// <summary>
        /// Legend labels get a colon and a space appended, so a looked-up text X becomes "X: ".
        /// Controls that have their own text key are looked up by control, while the land type
        /// manager, reset and time series buttons use numeric text ids.
        /// </summary>
        private void changeStaticTexts()
        {
            // groupBox
            gbxWorksheet.Text = getText(gbxWorksheet);

            // labels
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            // groupBox
            gbxData.Text = getText(gbxData);

            // buttons
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            btnLandTypeManager.Text = getText(671);
            btnResetData.Text = getText(678);
            btnTSEntry.Text = getText(1242);

        }

        /// <summary>
        /// Each step checks for a grid without layout, bands, groups or rows, since a language
        /// change can arrive before the grid is bound and before InitializeLayout has built the
        /// groups.
        /// </summary>
        private void changeDynamicTexts()
        {
            // grid header
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                // refresh rows texts
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.ReloadData);

                // summary row text
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }
        }

        /// <summary>
        /// Resets the captions of the localized group headers only, and expects every listed key to
        /// exist, which holds once grid_InitializeLayout has run. Groups with empty or literal
        /// symbol captions are not touched.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            ((HeaderBase)gc["grp1"].Header).Caption = LandUseCategory;
            ((HeaderBase)gc["grpB"].Header).Caption = Equation25;
            ((HeaderBase)gc["grpArea1"].Header).Caption = Area;
            ((HeaderBase)gc["grpSOC1"].Header).Caption = SOCRef;
            ((HeaderBase)gc["grpTimePeriod1"].Header).Caption = TimePeriod;
            ((HeaderBase)gc["grpFLUCur1"].Header).Caption = FactorLUCur;
            ((HeaderBase)gc["grpFMRCur1"].Header).Caption = FactorMRCur;
            ((HeaderBase)gc["grpFICur1"].Header).Caption = FactorICur;
            ((HeaderBase)gc["grpFLUPrev1"].Header).Caption = FactorLUPrev;
            ((HeaderBase)gc["grpFMRPrev1"].Header).Caption = FactorMRPrev;
            ((HeaderBase)gc["grpFIPrev1"].Header).Caption = FactorIPrev;
            ((HeaderBase)gc["grpChange1"].Header).Caption = AnnualCarbonStockChange;
            ((HeaderBase)gc["grpInitLandUse2"].Header).Caption = InitLandUse;
            ((HeaderBase)gc["grpFinalLandUse2"].Header).Caption = FinalLandUse;
            ((HeaderBase)gc["grpSOC2"].Header).Caption = Table3;
            ((HeaderBase)gc["grpTimePeriod2"].Header).Caption = DefaultValue20;
            ((HeaderBase)gc["grpFLUCur2"].Header).Caption = Table510;
            ((HeaderBase)gc["grpFMRCur2"].Header).Caption = Table510;
            ((HeaderBase)gc["grpFICur2"].Header).Caption = Table510;
            ((HeaderBase)gc["grpFLUPrev2"].Header).Caption = Table55;
            ((HeaderBase)gc["grpFMRPrev2"].Header).Caption = Table55;
            ((HeaderBase)gc["grpFIPrev2"].Header).Caption = Table55;
        }

        #endregion

        #region Worksheet methods

        /// <summary>
        /// Must be set by the owner before the control loads or activates; see data4UC.
        /// </summary>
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
            // Surrounding whitespace is trimmed, so " Cropland " shows as "Cropland". A null value
            // throws when Trim is called.
            set { lblCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // Trims like Category, and also throws when given null.
            set { lblSubCategory.Text = value.Trim(); }
        }

        #endregion

        #region Texts

        /// <summary>
        /// Each text property calls getText on every read, so its value follows the current
        /// language and is never cached.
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

        private string Area
        {
            // Builds a two-line caption: the looked-up label, a line break, then the unit (ha).
            get { return string.Format("{1}{0}(ha)", System.Environment.NewLine, getText(722)); }
        }
        
        private string SOCRef
        {
            // Joins two looked-up texts with a line break between them.
            get { return string.Format("{1}{0}{2}", System.Environment.NewLine, getText(723), getText(711)); }
        }
        
        private string TimePeriod
        {
            get { return string.Format("{1}{0}(yr)", System.Environment.NewLine, getText(724)); }
        }

        private string FactorLUCur
        {
            // Uses the same two-line pattern with (-) on the second line; all six factor captions
            // follow it and differ only in their text id.
            get { return string.Format("{1}{0}(-)", System.Environment.NewLine, getText(725)); }
        }

        private string FactorMRCur
        {
            get { return string.Format("{1}{0}(-)", System.Environment.NewLine, getText(726)); }
        }

        private string FactorICur
        {
            get { return string.Format("{1}{0}(-)", System.Environment.NewLine, getText(727)); }
        }

        private string FactorLUPrev
        {
            get { return string.Format("{1}{0}(-)", System.Environment.NewLine, getText(728)); }
        }

        private string FactorMRPrev
        {
            get { return string.Format("{1}{0}(-)", System.Environment.NewLine, getText(729)); }
        }

        private string FactorIPrev
        {
            get { return string.Format("{1}{0}(-)", System.Environment.NewLine, getText(730)); }
        }

        private string AnnualCarbonStockChange
        {
            // The change caption puts two looked-up texts on separate lines, like SOCRef.
            get { return string.Format("{1}{0}{2}", System.Environment.NewLine, getText(731), getText(663)); }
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

        private string Table3
        {
            // Appends a table number to a looked-up prefix, so a prefix P gives "P 2.3". Table55
            // and Table510 follow the same pattern.
            get { return string.Format("{0} 2.3", getText(762)); }
        }
        private string DefaultValue20
        {
            get { return getText(717); }
        }

        private string Table55
        {
            get { return string.Format("{0} 5.5", getText(762)); }
        }

        private string Table510
        {
            get { return string.Format("{0} 5.10", getText(762)); }
        }

        private string Equation25
        {
            get { return getText(735); }
        }



        #endregion

        private void uc_Load(object sender, EventArgs e)
        {
            // Only static texts are set at load, because grid captions are built when the grid
            // lays itself out.
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opens the land type manager through the main form, which owns that window.
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Only a worksheet that implements IDataResetable can be reset; for any other
            // worksheet the click returns without asking anything.
            IDataResetable landDataResetable = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (landDataResetable == null)
            {
                return;
            }
            DialogResult dr = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // After Yes, the current inventory's data is reset and the grid is refilled, so it
            // shows the reset values at once.
            if (dr == DialogResult.Yes)
            {
                landDataResetable.ResetData(ShrItems.CurrentInventory);
                Data4UC.FillData(this);
            }
        }

        #region IGasControl Members

        public Gas SelectedGas
        {
			// Always returns the gas that MngGas.GetItem yields for 1. This worksheet offers no
			// gas choice, so OnUCActivate announces the same gas each time.
			get { return MngGas.GetItem(1); }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Sends this control as the sender, together with the gas, to every subscriber.
            SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }

        #endregion

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
			// The dialog is modal, so OnUCActivate runs only after it closes. That call refills
			// the grid with whatever was entered and announces the gas again.
			FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            OnUCActivate();
        }
    }
}
