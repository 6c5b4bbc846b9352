/*
 * Shows one worksheet as an Infragistics grid in which each row has an initial and a final land
 * type, an area, a reference soil carbon value, a time period and six stock-change factors (three
 * current, three previous), and an added column computes the annual change from them. The host
 * assigns Data4UC before the control loads, because every caption is looked up through it, and
 * OnUCActivate then asks it to fill the grid. When the grid is bound, grid_InitializeLayout builds
 * a three-level group header tree and places each bound column under a leaf group. Language and
 * colour-scheme events from the event distributor re-apply captions and styling until
 * OnUCDeactivate unsubscribes.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using System.Drawing;
using Infragistics.Win;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using System.Drawing.Text;

namespace PRILANIX {
  // 3.B.1.7 FMG - SOILS (incl D, F, I)
  public partial class ucTP3B1_7 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {

    #region IGasControl Members

    /// <summary>
    /// Raised only from OnUCActivate, through raiseSelectedGasChanged.
    /// </summary>
    public event EventHandler<GasArgs> SelectedGasChanged;

    /// <summary>
    /// The control has no gas choice of its own: it always reports item 1 from the gas manager, on
    /// every read.
    /// </summary>
    public Gas SelectedGas {
        get { return Managers.MngGas.GetItem(1); }
    }
    /// <summary>
    /// Checks for subscribers first, so raising the event with no listeners does nothing instead of
    /// throwing.
    /// </summary>
    private void raiseSelectedGasChanged(Gas gas)
    {
        if (SelectedGasChanged != null)
            SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
    }

    #endregion

    #region private/protected properties

    /// <summary>
    /// Backing field for Data4UC; every text lookup and the data fill go through it, so it must be
    /// set before Load or activation.
    /// </summary>
    private IData4WorksheetUC data4UC;

    /// <summary>
    /// Set from the SharedItems singleton in the constructor; supplies the current worksheet, the
    /// inventory and the category data used during activation and reset.
    /// </summary>
    private SharedItems ShrItems { get; set; }
    private IEventDistributor EventDistributor { get; set; }

    #endregion

    #region Constructor

    // constructor
    public ucTP3B1_7(IEventDistributor eventDistributor) {
      // Runs first so the designer-created controls exist before any handler below is wired or can
      // fire.
      InitializeComponent();
      ShrItems = SharedItems.Instance;
      this.Initialization = false;
      this.EventDistributor = eventDistributor;
      // Subscribed once here and removed in OnUCDeactivate; nothing resubscribes, so after
      // deactivation this instance no longer follows colour or language changes.
      this.EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
      this.EventDistributor.LanguageChanged += OnLanguageChanged;
    }

    /// <summary>
    /// Static control texts are set first, then the grid captions and footer that exist only once
    /// the layout has been built.
    /// </summary>
    private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e) {
        changeStaticTexts();
        changeDynamicTexts();
    }

    /// <summary>
    /// Restyles the grid with the new preferences; the null check covers events that arrive before
    /// the grid exists.
    /// </summary>
    private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
        if (this.Grid != null) {
            UltraUtilities.ApplyStyle2Grid(this.Grid, e);
        }
    }

    #endregion

    #region IWorksheetUC Members

    /// <summary>
    /// Order matters here: land-type conversion data is loaded if it is still empty, listeners are
    /// told the fixed gas, and only then does Data4UC fill the grid. Initialization is true for the
    /// whole sequence and is set back to false at the end.
    /// </summary>
    public void OnUCActivate() {
      this.Initialization = true;
      if (ShrItems.IpccCategory.LandTypeConversionDataEmpty) {
        ShrItems.IpccCategory.FillLandTypeConversionData();
      }
      this.raiseSelectedGasChanged(this.SelectedGas);
      this.Data4UC.FillData(this);
      this.Initialization = false;
    }

    /// <summary>
    /// Only detaches the two event handlers; the grid and its data stay as they are.
    /// </summary>
    public void OnUCDeactivate() {
      this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
      this.EventDistributor.LanguageChanged -= OnLanguageChanged;
    }

    #endregion

    #region IFormWorksheetUC Members

    /// <summary>
    /// Set to true by OnUCActivate while the grid is being filled and back to false afterwards; it
    /// starts false from the constructor.
    /// </summary>
    public bool Initialization { get; set; }

    public UltraGrid Grid {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return this.grid3B1a_7; }
    }

    public Button BtnRowSave {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return this.btnRowSave; }
    }

    /// <summary>
    /// This worksheet has no delete-rows button, so callers always get null and must check for it.
    /// </summary>
    public Button BtnDelRows {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return null; }
    }

    public Button BtnUncertainties {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return btnUncertainties; }
    }

    /// <summary>
    /// The shared data/translation provider; the getText helpers and FillData calls below
    /// dereference it without a null check.
    /// </summary>
    public IData4WorksheetUC Data4UC {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return data4UC; }
      [System.Diagnostics.DebuggerStepThrough()]
      set { data4UC = value; }
    }

    public string Sector {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return lblSector.Text; }
    }

    /// <summary>
    /// The setter trims surrounding whitespace before showing the value; a null value throws,
    /// because Trim is called on it.
    /// </summary>
    public string Category {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return lblCategory.Text; }
      [System.Diagnostics.DebuggerStepThrough()]
      set { lblCategory.Text = value.Trim(); }
    }

    public string Sheet {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return lblSheet.Text; }
    }

    public string SubCategory {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return lblSubCategory.Text; }
      [System.Diagnostics.DebuggerStepThrough()]
      set { lblSubCategory.Text = value.Trim(); }
    }
    
    /// <summary>
    /// This and the private caption properties below fetch a translated string by resource id on
    /// every read, so they always reflect the current language.
    /// </summary>
    private string Remark {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(144); }
    }
    private string NK {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(202); }
    }


    private string MissingValue {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(166); }
    }

    private string NotEstimated {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(214);}
    }

    private string Uncertainties {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(174);}
    }

    private string IncludedElsewhere {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(237);}
    }

    private string Confidential {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(238);}
    }

    private string NotOccuring {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(239);}
    }

    private string Equation {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(652); }
    }

    private string LandUseCategory
    {
        get { return getText(653); }
    }

    /// <summary>
    /// Puts the unit on a second line under the translated name, so the wrapped header shows the
    /// unit below the label.
    /// </summary>
    private string Area {
        [System.Diagnostics.DebuggerStepThrough()]
        get { return getText(722) + Environment.NewLine + "(ha)"; }
    }

    /// <summary>
    /// Joins two translated resources with a line break, giving a two-line header.
    /// </summary>
    private string SOCRef
    {
        get { return getText(723) + Environment.NewLine + getText(711); }
    }

    /// <summary>
    /// The translated label is followed by a fixed "(yr)" unit line, which is not translated.
    /// </summary>
    private string TimePeriod
    {
        get { return getText(724) + Environment.NewLine + "(yr)"; }
    }

    /// <summary>
    /// Each factor header has the same form, a translated name plus a fixed "(-)" line for a
    /// dimensionless value.
    /// </summary>
    private string FactorLUCur
    {
        get { return getText(725) + Environment.NewLine + "(-)"; }
    }

    private string FactorMRCur
    {
        get { return getText(726) + Environment.NewLine + "(-)"; }
    }

    private string FactorICur
    {
        get { return getText(727) + Environment.NewLine + "(-)"; }
    }

    private string FactorLUPrev
    {
        get { return getText(728) + Environment.NewLine + "(-)"; }
    }

    private string FactorMRPrev
    {
        get { return getText(729) + Environment.NewLine + "(-)"; }
    }

    private string FactorIPrev
    {
        get { return getText(730) + Environment.NewLine + "(-)"; }
    }

    /// <summary>
    /// Both lines of this header come from resources, unlike the factor headers with their fixed
    /// unit text.
    /// </summary>
    private string AnnualCarbonStockChange
    {
        get { return getText(731) + Environment.NewLine + getText(663); }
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

    /// <summary>
    /// Builds the caption from two translated words, each followed by a fixed reference number.
    /// </summary>
    private string Table3
    {
        get { return getText(762) + " 2.3; " + getText(764) + " 2.3.3.1"; }
    }

    private string DefaultValue20
    {
        get { return getText(717); }
    }

    private string Chapter4
    {
        get { return getText(734); }
    }

    private string Equation25
    {
        get { return getText(735); }
    }

    #endregion

    #region Eventhandler

    private void grid_AfterExitEditMode(object sender, EventArgs e)
    {
        UltraGridCell cell = this.Grid.ActiveCell;
    }

    /// <summary>
    /// Rebuilds the whole band-0 layout each time the grid is bound. Groups form three levels: top
    /// groups (land use, equation, documentation), a caption level under them, and leaf groups that
    /// hold the actual columns. Because ParentGroup needs an existing group, every level is added
    /// before its children.
    /// </summary>
    private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e) {

        // set grid properties
        e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
        // Adding rows is allowed and deleting is disabled, so rows can only be removed through the
        // data source.
        e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
        e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
        e.Layout.Override.RowSizing = RowSizing.AutoFree;
        e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
        e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
        e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;        

        // GroupLayout is what makes the ParentGroup nesting take effect; column headers are
        // hidden, so the third-level group captions act as the column headers.
        e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
        e.Layout.Bands[0].ColHeadersVisible = false;

        // top level groups
        e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory );
        e.Layout.Bands[0].Groups.Add("grpB", Equation25);
        // The documentation branch has empty captions at every level, so only the action buttons
        // show there.
        e.Layout.Bands[0].Groups.Add("grpDoc", "");

        // 1.Group
        e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
        // Initial and final land use each get a three-level chain under grp1, with a caption only
        // in the middle level.
        e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
        e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
        e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

        // 2.Group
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

        // 3.Group
        e.Layout.Bands[0].Groups.Add("grpDoc1", "");
        e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

        // 1.Group
        e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);

        // Second level: reference or source captions under each first-level header.
        e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
        e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
        e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

        e.Layout.Bands[0].Groups.Add("grpArea2", "");
        e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
        e.Layout.Bands[0].Groups.Add("grpSOC2", Table3);
        e.Layout.Bands[0].Groups["grpSOC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC1"];
        e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue20);
        e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];
        e.Layout.Bands[0].Groups.Add("grpFLUCur2", Chapter4);
        e.Layout.Bands[0].Groups["grpFLUCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur1"];
        e.Layout.Bands[0].Groups.Add("grpFMRCur2", Chapter4);
        e.Layout.Bands[0].Groups["grpFMRCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur1"];
        e.Layout.Bands[0].Groups.Add("grpFICur2", Chapter4);
        e.Layout.Bands[0].Groups["grpFICur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur1"];
        e.Layout.Bands[0].Groups.Add("grpFLUPrev2", Chapter4);
        e.Layout.Bands[0].Groups["grpFLUPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev1"];
        e.Layout.Bands[0].Groups.Add("grpFMRPrev2", Chapter4);
        e.Layout.Bands[0].Groups["grpFMRPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev1"];
        e.Layout.Bands[0].Groups.Add("grpFIPrev2", Chapter4);
        e.Layout.Bands[0].Groups["grpFIPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev1"];
        // This caption is a fixed literal, not a translated resource, so setGridHeaderTexts leaves
        // it unchanged on a language switch.
        e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCmineral = Eq. 2.25");
        e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];

        e.Layout.Bands[0].Groups.Add("grpDoc2", "");
        e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];


        // 1.Group
        e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
        e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
        e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
        e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

        // Third level: the formula symbols, which are fixed text and are not re-translated either.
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

        // hide columns
        e.Layout.Bands[0].Columns["record_id"].Hidden = true;
        // INIT Land Use
        e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
        // Land types are shown gray and read-only; merging joins runs of equal adjacent values
        // into one tall cell.
        e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
        e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

        // The custom land type columns are not merged, so each row shows its own value; the
        // minimum width keeps the names readable.
        e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
        e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
        e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["CustomLandTypeInit"].MinWidth = 120;

        // FINAL Land Use
        e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
        e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
        e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;

        e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
        e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
        e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MinWidth = 120;

        // Area
        e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
        // Area can be selected but not edited here, and it is right-aligned like the other
        // numbers.
        e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
        e.Layout.Bands[0].Columns["area"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;

        // SOC ref
        e.Layout.Bands[0].Columns["soc_ref"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC3"];
        e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.TextHAlign = HAlign.Right;
        // The Tag value is read by UltraUtilities; this column is also read-only, with a lower
        // bound of 0.
        e.Layout.Bands[0].Columns["soc_ref"].Tag = UltraUtilities.ColumnTag.skip;
        e.Layout.Bands[0].Columns["soc_ref"].MinValue = 0;
        e.Layout.Bands[0].Columns["soc_ref"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

        // time period
        e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod3"];
        e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
        e.Layout.Bands[0].Columns["time_period"].MinWidth = 120;
        e.Layout.Bands[0].Columns["time_period"].MinValue = 0;

        // Flu(t)
        e.Layout.Bands[0].Columns["factor_lu"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur3"];
        e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["factor_lu"].Tag = UltraUtilities.ColumnTag.skip;
        e.Layout.Bands[0].Columns["factor_lu"].MinValue = 0;
        e.Layout.Bands[0].Columns["factor_lu"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

        // Fmr(t)
        e.Layout.Bands[0].Columns["factor_mr"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur3"];
        e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["factor_mr"].Tag = UltraUtilities.ColumnTag.skip;
        e.Layout.Bands[0].Columns["factor_mr"].MinValue = 0;
        e.Layout.Bands[0].Columns["factor_mr"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

        // Fi(t)
        e.Layout.Bands[0].Columns["factor_i"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur3"];
        e.Layout.Bands[0].Columns["factor_i"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["factor_i"].Tag = UltraUtilities.ColumnTag.skip;
        e.Layout.Bands[0].Columns["factor_i"].MinValue = 0;
        e.Layout.Bands[0].Columns["factor_i"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["factor_i"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

        // Flu(0,t-T)
        e.Layout.Bands[0].Columns["factor_lu_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev3"];
        e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["factor_lu_prev"].Tag = UltraUtilities.ColumnTag.skip;
        e.Layout.Bands[0].Columns["factor_lu_prev"].MinValue = 0;
        e.Layout.Bands[0].Columns["factor_lu_prev"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
        
        // Fmr(0,t-T)
        e.Layout.Bands[0].Columns["factor_mr_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev3"];
        e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["factor_mr_prev"].Tag = UltraUtilities.ColumnTag.skip;
        e.Layout.Bands[0].Columns["factor_mr_prev"].MinValue = 0;
        e.Layout.Bands[0].Columns["factor_mr_prev"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

        // Fi(0,t-T)
        e.Layout.Bands[0].Columns["factor_i_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev3"];
        e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["factor_i_prev"].Tag = UltraUtilities.ColumnTag.skip;
        e.Layout.Bands[0].Columns["factor_i_prev"].MinValue = 0;
        e.Layout.Bands[0].Columns["factor_i_prev"].CellActivation = Activation.ActivateOnly;
        e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

        // change
        UltraGridColumn csChangeColumn = e.Layout.Bands[0].Columns.Add("cs_change");
        csChangeColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
        csChangeColumn.CellAppearance.TextHAlign = HAlign.Right;
        csChangeColumn.Formula = "((([soc_ref] * [factor_lu] * [factor_mr] * [factor_i]) - ([soc_ref] * [factor_lu_prev] * [factor_mr_prev] * [factor_i_prev])) / [time_period]) * [area]";

        // Documentation column
        UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

        // The documentation value column stays hidden, so only the buttons from the line above are
        // visible.
        e.Layout.Bands[0].Columns["documentation"].Hidden = true;

        // summaries
        e.Layout.Bands[0].Summaries.Add("sumArea", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
        e.Layout.Bands[0].Summaries.Add("sumChange", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["cs_change"], SummaryPosition.UseSummaryPositionColumn);

        // show sum for all rows
        this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

        // Apply grid style to the grid
        UltraUtilities.ApplyStyle2Grid(this.Grid, null);


        // resize band.0 header label size
        e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 120);
        e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);

        // Add custom sorting comparers
        e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
        e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;

    }

    /// <summary>
    /// Every bound row is a DataRowView; the underlying DataRow is passed to UltraUtilities
    /// together with two empty strings to set the row's cells. A list object of any other type
    /// makes the cast throw.
    /// </summary>
    private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e) {
        DataRowView drv = (DataRowView)e.Row.ListObject;
        UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
    }

    #endregion

    #region Methods

    // method to translate chapter specific resource
    private string getText(int id){
      // Numeric resource ids are resolved by Data4UC, which owns the current language.
      return this.Data4UC.getText(id);
    }

    // method to translate control text
    private string getText(Control ctrl){
      // Control-based lookup; the text is chosen from the control, also through Data4UC.
      return this.Data4UC.getText(ctrl);
    }

    // method to set the controls
    public void SetControls(bool enabled) {
      this.btnRowSave.Enabled = enabled;
    }

    // method to change all static language dependent texts
    private void changeStaticTexts() {
      // Group boxes and buttons take their text directly from the control-based lookup.
      this.gbxWorksheet.Text = getText(this.gbxWorksheet);

      // Legend labels get ": " appended to the translated text, e.g. "Sector" becomes "Sector: ".
      this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
      this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
      this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
      this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));

      this.gbxData.Text = getText(this.gbxData);

      this.btnUncertainties.Text = getText(this.btnUncertainties);

      this.btnRowSave.Text = getText(this.btnRowSave);

      // These buttons use numeric resource ids instead of the control-based lookup.
      this.btnLandTypeManager.Text = getText(671);

      this.btnResetData.Text = getText(678);
      btnTSEntry.Text = getText(1242);
    }

    // method to change all dynamic language dependent texts
    private void changeDynamicTexts() {
      // Each guard lets this run before the grid is bound or has its layout, when there are no
      // groups, rows or bands yet.
      if (this.Grid != null) {

        // band 0 Groups
        if(this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null 
                            && this.Grid.DisplayLayout.Bands.Count > 0
                            && this.Grid.DisplayLayout.Bands[0].Groups != null
                            && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0 ) {

            // Only groups with captions are updated; the structure built in grid_InitializeLayout
            // stays as it is.
            setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
        }

        // grid rows
        if(this.Grid.Rows != null 
            && this.Grid.Rows.Count > 0 ) {
            // Redraws the existing rows so any text they display follows the new language.
            this.Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
        }

        // band 0 summary caption
        if(this.Grid.DisplayLayout != null 
                && this.Grid.DisplayLayout.Bands != null 
                && this.Grid.DisplayLayout.Bands.Count > 0) {
            // Same lookup as in grid_InitializeLayout, repeated so the footer follows the new
            // language.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
        }
      }
    }

    /// <summary>
    /// Reassigns translated captions to the groups, by key, that were created with resource text.
    /// The fixed formula symbols, the grpChange2 literal and the empty groups are left alone, so
    /// every key used here must exist.
    /// </summary>
    private void setGridHeaderTexts(GroupsCollection gc)
    {
        // 1.Group
        gc["grp1"].Header.Caption = LandUseCategory;

        // 2.Group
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

        // 2.Group            
        gc["grpInitLandUse2"].Header.Caption = InitLandUse;
        gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
        gc["grpSOC2"].Header.Caption = Table3;
        gc["grpTimePeriod2"].Header.Caption = DefaultValue20;

        gc["grpFLUCur2"].Header.Caption = Chapter4;
        gc["grpFMRCur2"].Header.Caption = Chapter4;
        gc["grpFICur2"].Header.Caption = Chapter4;
        
        gc["grpFLUPrev2"].Header.Caption = Chapter4;
        gc["grpFMRPrev2"].Header.Caption = Chapter4;
        gc["grpFIPrev2"].Header.Caption = Chapter4;
    }
    #endregion

    /// <summary>
    /// Only static texts are set on load; grid captions come from grid_InitializeLayout when data
    /// is bound.
    /// </summary>
    private void uc_Load(object sender, EventArgs e) {
      this.changeStaticTexts();
    }

    private void btnLandTypeManager_Click(object sender, EventArgs e)
    {
        // Opens the land type manager through the main form; nothing is refreshed here when it
        // returns.
        Program.MainForm.OpenLandTypeManager();
    }

    private void btnResetData_Click(object sender, EventArgs e) {
        // Reset applies only when the current worksheet implements IDataResetable; otherwise the
        // click does nothing.
        IDataResetable dataResetable = this.Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
        if (dataResetable == null) return;
        // The user must confirm with Yes; any other answer leaves the data unchanged.
        DialogResult res = MessageBox.Show(this.getText(677), this.getText(122), MessageBoxButtons.YesNo,  MessageBoxIcon.Question);
        if (res != DialogResult.Yes) return;
        // Resets the current inventory's data and then refills the grid so the reset values show.
        dataResetable.ResetData(ShrItems.CurrentInventory);
        this.Data4UC.FillData(this);
    }

    private void btnTSEntry_Click(object sender, EventArgs e)
    {
        // Opens the time-series editor for the current worksheet as a modal dialog owned by this
        // control.
        FormTimeseriesDataEntry ef3 = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
        ef3.ShowDialog(this);
        // Runs the full activation sequence after the dialog closes, so the grid shows what was
        // entered there.
        this.OnUCActivate();
    }

  }
}
