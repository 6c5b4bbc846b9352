/*
 * Shows one worksheet in a grid: each row's area and biomass growth factors, plus two
 * grid-computed columns for total growth and annual carbon increase. Data and every caption come
 * from the IData4WorksheetUC provider in Data4UC, so it must be assigned before the control loads,
 * lays out its grid or is activated. OnUCActivate prepares the shared IPCC category, raises
 * SelectedGasChanged and asks the provider to fill the control. The grid's InitializeLayout
 * handler then builds a nested header hierarchy, formula columns and footer sums. Language and
 * color-scheme events, subscribed in the constructor, re-run the caption code and the grid styling
 * until OnUCDeactivate unsubscribes them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
  public partial class ucTP3B1_1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
  {
    /// <summary>
    /// Data provider used for filling the worksheet, resetting it and every text lookup through
    /// getText; null until set through Data4UC, and any caption code reached before then throws.
    /// </summary>
    IData4WorksheetUC data4UC = null;
    /// <summary>
    /// Backing field for Initialization; OnUCActivate sets it to true just before its steps and
    /// back to false after FillData returns.
    /// </summary>
    bool initialization = false;

    #region Properties
    /// <summary>
    /// Singleton state shared across the program; this control reads the current IPCC category,
    /// worksheet and inventory from it.
    /// </summary>
    private SharedItems ShrItems { get; set; }
    private IEventDistributor EventDistributor { get; set; }
    #endregion

    #region Constructors
    /// <summary>
    /// Default constructor
    /// </summary>
    public ucTP3B1_1(IEventDistributor eventDistributor)
    {
      // Runs first so the designer controls exist before any handler or property here touches
      // them.
      InitializeComponent();
      this.ShrItems = SharedItems.Instance;
      this.Initialization = false;

      this.EventDistributor = eventDistributor;
      // These two handlers are attached only here, once per instance, and OnUCDeactivate detaches
      // them.
      this.EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
      this.EventDistributor.LanguageChanged += OnLanguageChanged;
    }

    /// <summary>
    /// Refreshes the fixed labels first, then the grid's group captions, row data and footer
    /// caption, all through getText in the new language.
    /// </summary>
    private void OnLanguageChanged(object sender, LanguageArgs e)
    {
      changeStaticTexts();
      changeDynamicTexts();
    }
    
    /// <summary>
    /// The null check covers the event arriving when Grid returns nothing; otherwise the new
    /// preferences are applied to the grid.
    /// </summary>
    private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
    {
      if (Grid != null)
      {
        UltraUtilities.ApplyStyle2Grid(Grid, e);
      }
    }

    #endregion Constructors

    #region IWorksheetUserControl methods

    /// <summary>
    /// Steps run in this order: raise the flag, make sure the category has conversion data,
    /// announce the gas, fill, clear the flag. If FillData throws, the flag stays true.
    /// </summary>
    public void OnUCActivate()
    {
      this.Initialization = true;

      // IPCC category frame
      if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty)
      {
        // Fills the conversion data only when the category reports it empty, so a repeated
        // activation does not fill it again.
        this.ShrItems.IpccCategory.FillLandTypeConversionData();
      }

      // SelectedGas always returns gas id 1, so listeners receive the same gas on every
      // activation.
      this.raiseSelectedGasChanged(this.SelectedGas);

      // Hands the whole control to the provider, which receives it as the target to fill.
      this.Data4UC.FillData(this);
      Initialization = false;
    }

    /// <summary>
    /// After this call, language and color-scheme changes no longer reach this control, because
    /// nothing in it subscribes again.
    /// </summary>
    public void OnUCDeactivate()
    {
      EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
      EventDistributor.LanguageChanged -= OnLanguageChanged;
    }


    #endregion

    #region Properties

    /// <summary>
    /// Public so other code can tell whether OnUCActivate is still loading data into the control.
    /// </summary>
    public bool Initialization
    {
      get { return initialization; }
      set { initialization = value; }
    }

    public UltraGrid Grid
    {
      get { return grid3B1a_1; }
    }

    public Button BtnRowSave
    {
      get { return this.btnRowSave; }
    }

    public Button BtnDelRows
    {
      get { return null; }
    }

      public Button BtnUncertainties
      {
          get { return this.btnUncertainties; }
      }

    public IData4WorksheetUC Data4UC
    {
      get { return data4UC; }
      set { data4UC = value; }
    }

    public string Sector
    {
      get { return this.lblSector.Text; }
    }

    /// <summary>
    /// The setter trims surrounding whitespace before display; a null value throws on Trim.
    /// </summary>
    public string Category
    {
      get { return this.lblCategory.Text; }
      set { this.lblCategory.Text = value.Trim(); }
    }

    public string Sheet
    {
      get { return this.lblSheet.Text; }
    }

    public string SubCategory
    {
      get { return this.lblSubCategory.Text; }
      // Trims like Category, with the same behavior on null.
      set { this.lblSubCategory.Text = value.Trim(); }
    }
    #endregion

    #region Text access
    /// <summary>
    /// Each text property looks its text up again on every read, so captions built from them follow
    /// the current language.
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


        // Header texts
    private string Equation
    {
      get { return getText(652); }
    }

    private string LandUseCategory
    {
      get { return getText(653); }
    }

    /// <summary>
    /// The header text depends on whether the category's initial and final land types match. Format
    /// order {1}{0} puts the looked-up text first, then a line break, then "(ha)" on its own line.
    /// </summary>
    private string Area
    {
      get
      {
        if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal) // UNDEFINED TYPE see task 1108 and 1115
        {
          return String.Format("{1}{0}(ha)", Environment.NewLine, getText(654));
        }
        return String.Format("{1}{0}(ha)", Environment.NewLine, getText(737));
      }
    }

    private string AboveGroundBiomassGrowth
    {
      // Two looked-up texts stacked on two header lines; the next four properties use the same
      // pattern with other text ids.
      get { return String.Format("{1}{0}{2}",Environment.NewLine, getText(655), getText(656)); }
    }

    private string RatioBG2AG
    {
      get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(657), getText(658)); }
    }

    private string GrowthAboveAndBelow
    {
      get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(659), getText(656)); }
    }

    private string CarbonFraction
    {
      get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(660), getText(661)); }
    }

    private string CarbonIncrease
    {
      get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(662), getText(663)); }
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

    private string Tables9_12
    {
      // A looked-up text followed by fixed table numbers, so only the leading word changes with
      // language.
      get { return String.Format("{0} 4.9, 4.10, 4.12", getText(763)); }
    }

    private string ZeroOrTable4
    {
      get { return getText(669); }
    }

    private string ZeroPointFiveOrTable3
    {
      get { return getText(670); }
    }
    #endregion

    #region Grid handling
    private void grid_AfterExitEditMode(object sender, EventArgs e)
    {
      UltraGridCell cell = Grid.ActiveCell;
    }

    /// <summary>
    /// Column headers are hidden, so nested groups form the whole header. Five top-level groups
    /// each lead a chain of groups ending in *3, and the data columns sit only in those last
    /// groups. grpB and grpD both get the "Equation 2.9" caption.
    /// </summary>
    private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
    {
      e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
      e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
      e.Layout.Override.AllowDelete = DefaultableBoolean.False;
      e.Layout.Override.RowSizing = RowSizing.AutoFixed;
      e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
      e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
      e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

      // GroupLayout is what lets the ParentGroup settings below nest groups and place columns
      // inside them.
      e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
      e.Layout.Bands[0].ColHeadersVisible = false;

      // Header groups
      e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
      e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.9");
      e.Layout.Bands[0].Groups.Add("grpC", Equation + " 2.10");
      e.Layout.Bands[0].Groups.Add("grpD", Equation + " 2.9");
      e.Layout.Bands[0].Groups.Add("grpDoc", String.Empty);
      e.Layout.Bands[0].Groups.Add("grpInitLandUse1", String.Empty);
      e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
      e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", String.Empty);
      e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
      e.Layout.Bands[0].Groups.Add("grpArea1", Area);
      e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
      e.Layout.Bands[0].Groups.Add("grpAboveGroundBiomass1", AboveGroundBiomassGrowth);
      e.Layout.Bands[0].Groups["grpAboveGroundBiomass1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
      e.Layout.Bands[0].Groups.Add("grpRatioBG2AG1", RatioBG2AG);
      e.Layout.Bands[0].Groups["grpRatioBG2AG1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
      e.Layout.Bands[0].Groups.Add("grpGrowthAboveAndBelow1", GrowthAboveAndBelow);
      e.Layout.Bands[0].Groups["grpGrowthAboveAndBelow1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
      e.Layout.Bands[0].Groups.Add("grpCarbonFraction1", CarbonFraction);
      e.Layout.Bands[0].Groups["grpCarbonFraction1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
      e.Layout.Bands[0].Groups.Add("grpCarbonIncrease1", CarbonIncrease);
      e.Layout.Bands[0].Groups["grpCarbonIncrease1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
      e.Layout.Bands[0].Groups.Add("grpDoc1", String.Empty);
      e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
      e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
      e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
      e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
      e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
      e.Layout.Bands[0].Groups.Add("grpArea2", NationalStatistics);
      e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
      e.Layout.Bands[0].Groups.Add("grpAboveGroundBiomass2", Tables9_12);
      e.Layout.Bands[0].Groups["grpAboveGroundBiomass2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAboveGroundBiomass1"];
      e.Layout.Bands[0].Groups.Add("grpRatioBG2AG2", ZeroOrTable4);
      e.Layout.Bands[0].Groups["grpRatioBG2AG2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG1"];
      e.Layout.Bands[0].Groups.Add("grpGrowthAboveAndBelow2", "Gtotal = Gw * (1+R)");
      e.Layout.Bands[0].Groups["grpGrowthAboveAndBelow2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthAboveAndBelow1"];
      e.Layout.Bands[0].Groups.Add("grpCarbonFraction2", ZeroPointFiveOrTable3);
      e.Layout.Bands[0].Groups["grpCarbonFraction2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction1"];
      e.Layout.Bands[0].Groups.Add("grpCarbonIncrease2", "ΔCG = A * Gtotal * CF");
      e.Layout.Bands[0].Groups["grpCarbonIncrease2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonIncrease1"];
      e.Layout.Bands[0].Groups.Add("grpDoc2", String.Empty);
      e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
      e.Layout.Bands[0].Groups.Add("grpInitLandUse3", String.Empty);
      e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
      e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", String.Empty);
      e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
      e.Layout.Bands[0].Groups.Add("grpArea3", "A");
      e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
      e.Layout.Bands[0].Groups.Add("grpAboveGroundBiomass3", "Gw");
      e.Layout.Bands[0].Groups["grpAboveGroundBiomass3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAboveGroundBiomass2"];
      e.Layout.Bands[0].Groups.Add("grpRatioBG2AG3", "R");
      e.Layout.Bands[0].Groups["grpRatioBG2AG3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG2"];
      e.Layout.Bands[0].Groups.Add("grpGrowthAboveAndBelow3", "Gtotal");
      e.Layout.Bands[0].Groups["grpGrowthAboveAndBelow3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthAboveAndBelow2"];
      e.Layout.Bands[0].Groups.Add("grpCarbonFraction3", "CF");
      e.Layout.Bands[0].Groups["grpCarbonFraction3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction2"];
      e.Layout.Bands[0].Groups.Add("grpCarbonIncrease3", "ΔCG");
      e.Layout.Bands[0].Groups["grpCarbonIncrease3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonIncrease2"];
      e.Layout.Bands[0].Groups.Add("grpDoc3", String.Empty);
      e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];


      // Row key column kept in the data but never shown.
      e.Layout.Bands[0].Columns["record_id"].Hidden = true;

      // grp1
      e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
      e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
      e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
      e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;
      // Equal initial and final land types hide the final land type column; otherwise it joins the
      // final land use group as a gray, disabled cell that never merges.
      if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal)
      {
        e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
      }
      else
      {
        e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
        e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
        e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
        e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
      }
      // The custom final land type column is placed and disabled in both branches above.
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;
      // grp2
      e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
      e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["area"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
      // Area cannot be set below zero through the grid.
      e.Layout.Bands[0].Columns["area"].MinValue = 0;
      // grp3
      e.Layout.Bands[0].Columns["above_ground_biomass"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAboveGroundBiomass3"];
      e.Layout.Bands[0].Columns["above_ground_biomass"].CellAppearance.TextHAlign = HAlign.Right;
      e.Layout.Bands[0].Columns["above_ground_biomass"].Tag = UltraUtilities.ColumnTag.skip;
      e.Layout.Bands[0].Columns["above_ground_biomass"].MinValue = 0;
      e.Layout.Bands[0].Columns["above_ground_biomass"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["above_ground_biomass"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["ratio"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG3"];
      e.Layout.Bands[0].Columns["ratio"].CellAppearance.TextHAlign = HAlign.Right;
      e.Layout.Bands[0].Columns["ratio"].MinWidth = 150; // Sous Win8 les parties decimales des nombres sont mangées
      e.Layout.Bands[0].Columns["ratio"].Tag = UltraUtilities.ColumnTag.skip;
      e.Layout.Bands[0].Columns["ratio"].MinValue = 0;
      e.Layout.Bands[0].Columns["ratio"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["ratio"].CellAppearance.BackColor = Color.LightGray;
      // Unbound column computed by the grid per row: Gw 2 and R 0.25 give 2 * (1 + 0.25) = 2.5.
      UltraGridColumn columnGT = e.Layout.Bands[0].Columns.Add("annual_growth");
      columnGT.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthAboveAndBelow3"];
      columnGT.CellAppearance.TextHAlign = HAlign.Right;
      columnGT.Formula = "[above_ground_biomass] * (1 + [ratio])";
      // grp4
      e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction3"];
      e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = HAlign.Right;
      e.Layout.Bands[0].Columns["carbon_fraction"].Tag = UltraUtilities.ColumnTag.skip;
      e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
      // With MinValue 0, carbon fraction is limited to the range 0 to 1.
      e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
      e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = Color.LightGray;
      // Its formula uses annual_growth, so that column must already exist when this one is added.
      // For area 100, annual_growth 2.5 and carbon_fraction 0.5, the result is 100 * 2.5 * 0.5 =
      // 125.
      UltraGridColumn columnAI = e.Layout.Bands[0].Columns.Add("annual_increase");
      columnAI.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonIncrease3"];
      columnAI.CellAppearance.TextHAlign = HAlign.Right;
      columnAI.Formula = "[area] * [annual_growth] * [carbon_fraction]";
      // grpDoc
      UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
      e.Layout.Bands[0].Columns["documentation"].Hidden = true;

      // Summaries
      e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
      e.Layout.Bands[0].Summaries.Add("sumAnnualGrowth", SummaryType.Sum, e.Layout.Bands[0].Columns["annual_growth"], SummaryPosition.UseSummaryPositionColumn);
      e.Layout.Bands[0].Summaries.Add("sumAnnualIncrease", SummaryType.Sum, e.Layout.Bands[0].Columns["annual_increase"], SummaryPosition.UseSummaryPositionColumn);

      // The footer caption is looked up by the grid control itself rather than by a text id.
      Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

      // Passing null applies the grid style without any changed preferences, unlike the call in
      // OnColorSchemeChanged.
      UltraUtilities.ApplyStyle2Grid(Grid, null);

      // Fixed label heights for the first two levels of the initial land use chain, 80 and 60
      // pixels.
      e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
      e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

      // Rows sort ascending by final custom land type using the given comparer instead of the
      // default cell comparison.
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
    }

    /// <summary>
    /// The cast assumes rows are bound from a DataView, so each ListObject is a DataRowView;
    /// another list type would throw here.
    /// </summary>
    private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      DataRowView dataRowView = (DataRowView)e.Row.ListObject;
      // D# handling
      UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, dataRowView.Row, String.Empty, String.Empty);
    }
    #endregion Grid handling

    #region Text handling
    /// <summary>
    /// Text lookup by numeric id, delegated to the provider; the overload below looks up by
    /// control.
    /// </summary>
    private string getText(int id)
    {
      return Data4UC.getText(id);
    }

    private string getText(Control ctrl)
    {
      return Data4UC.getText(ctrl);
    }
    #endregion

    /// <summary>
    /// Only the save button reacts to this switch; the other buttons keep their state.
    /// </summary>
    public void SetControls(bool enabled)
    {
      this.btnRowSave.Enabled = enabled;
    }

    #region Change texts
    /// <summary>
    /// Legend labels get ": " appended to the looked-up text. Some controls are looked up by
    /// control and others by numeric id.
    /// </summary>
    private void changeStaticTexts()
    {
      this.gbxWorksheet.Text = getText(this.gbxWorksheet);
      this.lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
      this.lblLegendCategory.Text = String.Format("{0}: ", getText(this.lblLegendCategory));
      this.lblLegendSubcategory.Text = String.Format("{0}: ", getText(this.lblLegendSubcategory));
      this.lblLegendSheet.Text = String.Format("{0}: ", getText(this.lblLegendSheet));

      this.gbxData.Text = getText(this.gbxData);
      this.btnUncertainties.Text = getText(this.btnUncertainties);
      this.btnRowSave.Text = getText(this.btnRowSave);
      this.btnLandTypeManager.Text = getText(671);
      this.btnResetData.Text = getText(678);
      btnTSEntry.Text = getText(1242);
    }
    /// <summary>
    /// The null and count checks let this run before the grid has a layout, groups or rows; each
    /// part is skipped independently when its target is missing.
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
          // Reloads every row from its data so cell contents are rebuilt after the language
          // change.
          Grid.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.ReloadData);
        }
        if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
        {
          Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
        }

      }
    }

    /// <summary>
    /// Updates only groups whose captions come from localized text. Captions that are formula
    /// strings, single symbols or empty stay as set in grid_InitializeLayout.
    /// </summary>
    private void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc)
    {
      gc["grp1"].Header.Caption = LandUseCategory;
      gc["grpB"].Header.Caption = this.Equation + " 2.9";
      gc["grpC"].Header.Caption = this.Equation + " 2.10";
      gc["grpD"].Header.Caption = this.Equation + " 2.9";
      gc["grpArea1"].Header.Caption = Area;
      gc["grpAboveGroundBiomass1"].Header.Caption = AboveGroundBiomassGrowth;
      gc["grpRatioBG2AG1"].Header.Caption = RatioBG2AG;
      gc["grpGrowthAboveAndBelow1"].Header.Caption = GrowthAboveAndBelow;
      gc["grpCarbonFraction1"].Header.Caption = CarbonFraction;
      gc["grpCarbonIncrease1"].Header.Caption = CarbonIncrease;
      gc["grpInitLandUse2"].Header.Caption = InitLandUse;
      gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
      gc["grpArea2"].Header.Caption = NationalStatistics;
      gc["grpAboveGroundBiomass2"].Header.Caption = Tables9_12;
      gc["grpRatioBG2AG2"].Header.Caption = ZeroOrTable4;
      gc["grpCarbonFraction2"].Header.Caption = ZeroPointFiveOrTable3;

    }

    #endregion

    #region Button handling
    /// <summary>
    /// Sets translated static texts when the control first loads, which already needs Data4UC.
    /// </summary>
    private void uc_Load(object sender, EventArgs e)
    {
      this.changeStaticTexts();
    }

    /// <summary>
    /// Land type management is handled by the main form, not by this control.
    /// </summary>
    private void btnLandTypeManager_Click(object sender, EventArgs e)
    {
      Program.MainForm.OpenLandTypeManager();
    }

    /// <summary>
    /// Works only when the provider's worksheet object supports resetting; otherwise it returns
    /// silently. After a Yes answer it resets the current inventory's data and refills this
    /// control.
    /// </summary>
    private void btnResetData_Click(object sender, EventArgs e)
    {
      IDataResetable _data = Data4UC.GetWorksheet(this.ShrItems.Worksheet) as IDataResetable;
      if (_data == null)
        return;
        
      DialogResult res = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      if (res != DialogResult.Yes)
        return;

      _data.ResetData(ShrItems.CurrentInventory);
      this.Data4UC.FillData(this);
    }

    /// <summary>
    /// The dialog is modal; once it closes, OnUCActivate reloads the control so entries made in the
    /// dialog are shown.
    /// </summary>
    private void btnTSEntry_Click(object sender, EventArgs e)
    {
      FormTimeseriesDataEntry frmTS = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
      frmTS.ShowDialog(this);
      this.OnUCActivate();
    }
    #endregion Button handling

    #region Gas Handling
    /// <summary>
    /// Raised by raiseSelectedGasChanged, which OnUCActivate calls on each activation.
    /// </summary>
    public event EventHandler<GasArgs> SelectedGasChanged;
    public Gas SelectedGas
    {
      get
      {
        // The id is fixed at 1, so this property never depends on user choice.
        return Managers.MngGas.GetItem((short)1);
      }
    }

    private void raiseSelectedGasChanged(Gas gas)
    {
      // The null check skips raising when no handler is attached.
      if (this.SelectedGasChanged != null)
        this.SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
    }
    #endregion
  }
}
