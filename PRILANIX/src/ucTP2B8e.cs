/*
 * Presents an acrylonitrile-production worksheet in which a gas combo chooses CO2 or CH4 and an
 * UltraGrid lists process rows with production (A), emission factor (B), emissions C = A * B and
 * emissions in Gg (D). uc_Load fills the gas combo from Data4UC. A committed gas choice, or
 * OnUCActivate, sets the sheet label, raises SelectedGasChanged, rebinds the factor drop-down and
 * calls Data4UC.FillData, which rebuilds the grid layout and rows. Notation keys kept in the
 * hidden a_nk and e_nk columns decide which cells InitializeRow locks, marks with icons or flags
 * as missing. BeforeCellUpdate and the two key dialogs depend on one another's order of steps.
 * Captions, units and formulas are all read from Data4UC at call time, so Data4UC must be set
 * before the control loads.
 */
namespace PRILANIX {
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MimeVex.Common.Events;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinCalcManager;

/// <summary>
/// Exposes the grid, the factor drop-down, three buttons and the header label texts through public
/// members. The current gas lives only in the selected item of cbxGas.
/// </summary>
public class ucTP2B8e :
    System.Windows.Forms.UserControl,
    IWorksheetUC,
    IFormWorksheetUC,
    IGasControl
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox gbxWorksheet;
    private System.Windows.Forms.Label lblLegendSector;
    private System.Windows.Forms.Label lblSector;
    private System.Windows.Forms.Label lblLegendSubcategory;
    private System.Windows.Forms.GroupBox gbxData;
    private System.Windows.Forms.Button btnRowSave;
    private System.Windows.Forms.Label lblSubCategory;
    private System.Windows.Forms.Label lblCategory;
    private System.Windows.Forms.Label lblSheet;
    private System.Windows.Forms.Label lblLegendSheet;
    private System.Windows.Forms.Label lblLegendCategory;
    private System.Windows.Forms.ComboBox cbxGas;
    private System.Windows.Forms.Label lblGas;
    private System.Windows.Forms.Button btnUncertainties;
    private System.Windows.Forms.Button btnDelSelRows;
    private Infragistics.Win.UltraWinGrid.UltraGrid grid2B8e;
    private System.Windows.Forms.Button btnTSEntry;
    /// <summary>
    /// Set once in the constructor and kept so OnUCDeactivate can detach the same two handlers
    /// later.
    /// </summary>
    private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }
    /// <summary>
    /// InitializeComponent must run first: the gas combo subscribed below is created there. The
    /// drop-down is also built here, so it exists before Load and layout.
    /// </summary>
    public ucTP2B8e(MimeVex.Common.Events.IEventDistributor eventDistributor)
    {
        // The designer code does not wire SelectionChangeCommitted, so it is attached at the end
        // of this constructor.
        this.InitializeComponent();

        // Starts false. Elsewhere it is only switched on and straight off again in OnUCActivate.
        Initialization = false;
        EventDistributor = eventDistributor;

        // Not added to Controls here. It serves only as the ValueList of proc_type, assigned in
        // grid_InitializeLayout.
        EmissionFactors = new Infragistics.Win.UltraWinGrid.UltraDropDown(); 
        // InitializeLayout fires when the gas handler binds a DataSource. Its captions read
        // Data4UC.SelectedGas, which must already point at the new gas by then.
        EmissionFactors.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.EmissionFactors_InitializeLayout);

        EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
        EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);

        cbxGas.SelectionChangeCommitted += new System.EventHandler(this.cbxGas_SelectionChangeCommitted);
      }

    /// <summary>
    /// Static labels are renamed first, then the grid and drop-down captions, whose getters look up
    /// the new language through Data4UC.
    /// </summary>
    private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
    {
      changeStaticTexts();
      changeDynamicTexts();
    }

    private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
    {
      // Applies the new scheme to both grids using the event's preferences. The layout handlers
      // make the same call with null when no scheme change triggered it.
      if (Grid != null)
      {
          UltraUtilities.ApplyStyle2Grid(Grid, e);
      }
      if (EmissionFactors != null)
      {
          UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
      }
    }

    /// <summary>
    /// Expects the table from GetEFTable to contain process and ef_value columns, which are styled
    /// and captioned here.
    /// </summary>
    private void EmissionFactors_InitializeLayout(Object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
    {
      // Display and value are both the process text, so proc_type stores that text itself, not a
      // key.
      EmissionFactors.DisplayMember = "process";
      EmissionFactors.ValueMember = "process";

      // Rows grow to fit the wrapped process text, and columns size to all rows. AutoFitStyle None
      // keeps the 250 width set below from being stretched.
      e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
      e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
      e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;
      e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
      e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
      // Two header lines fit the factor caption, which contains a line break.
      e.Layout.Bands[0].ColHeaderLines = 2;

      e.Layout.Bands[0].Columns["process"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
      e.Layout.Bands[0].Columns["process"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["process"].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
      e.Layout.Bands[0].Columns["process"].Width = 250;

      e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

      // Uses the same caption method as the language handler, so a fresh layout and a language
      // switch give the same texts.
      setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

      UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
   }

    /// <summary>
    /// Rerunning the gas handler reloads the drop-down and the grid for the gas currently selected.
    /// </summary>
    public void OnUCActivate()
    {
      Initialization = true;
      Initialization = false;

      // Passes cbxGas as the sender. If no gas is selected, the handler returns at once and
      // nothing is reloaded.
      cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());
    }

    /// <summary>
    /// Handlers are added only in the constructor. After this runs, language and colour changes no
    /// longer reach this control, even if it is activated again.
    /// </summary>
    public void OnUCDeactivate()
    {
      EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
      EventDistributor.LanguageChanged -= OnLanguageChanged;
    }

    public bool Initialization { get; set;  }

    public Infragistics.Win.UltraWinGrid.UltraDropDown EmissionFactors { get; set; }
    
    public Infragistics.Win.UltraWinGrid.UltraGrid Grid {
      get { return grid2B8e; }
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

    /// <summary>
    /// Assigned from outside after construction. Texts, the gas list, the factor table and FillData
    /// all come through it.
    /// </summary>
    public IData4WorksheetUC Data4UC { get; set; }

    public string Sector
    {
      get { return lblSector.Text; }
    }

    public string Category
    {
      get { return lblCategory.Text; }
      // The assigned value must not be null, because Trim is called on it. Leading and trailing
      // spaces are dropped before display.
      set { lblCategory.Text = value.Trim(); }
    }

    /// <summary>
    /// Returns the combined title whatever the gas; the visible sheet label changes per gas in the
    /// gas handler.
    /// </summary>
    public string Sheet
    {
      get { return "CO2 and CH4 Emissions from Acrylonitrile Production"; }
    }

    public string SubCategory
    {
      get { return lblSubCategory.Text; }
      set { lblSubCategory.Text = value.Trim(); }
    }

    /// <summary>
    /// Each text is fetched by numeric id through Data4UC on every read, so a language change is
    /// picked up without caching.
    /// </summary>
    private string Remark { get { return getText(144); } }
    private string NK { get { return getText(202); } }
    private string MissingValue { get { return getText(166); } }
    private string NotEstimated { get { return getText(214); } }
    private string Uncertainties { get { return getText(174); } }

    /// <summary>
    /// The format call only passes the looked-up text through unchanged.
    /// </summary>
    private string ProcessType { get { return string.Format("{0}", getText(273)); } }
    /// <summary>
    /// Argument 0 is the line break, so the caption is the text, a line break, then the unit in
    /// parentheses on the second header line.
    /// </summary>
    private string Produced { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(295), getText(158)); } }
    /// <summary>
    /// Returns an empty caption for any gas other than CO2 or CH4.
    /// </summary>
    private string EmissionFactor{ get {
        // For CO2 the unit is two looked-up texts joined by a slash. For CH4 the numerator is the
        // fixed text "kg CH4".
        if (Data4UC.SelectedGas.Formulae == "CO2")  
          return string.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(296));
        if (Data4UC.SelectedGas.Formulae == "CH4")  
          return string.Format("{1}{0}(kg CH4/{2})", Environment.NewLine, getText(220), getText(296));
        return "";
    } }
    private string Emissions{ get {
        // Caption for column C. The CO2 unit is looked up, while CH4 is always shown in kg,
        // matching the 10^6 divisor used for column D.
        if (Data4UC.SelectedGas.Formulae == "CO2")  
            return string.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(160));
        if (Data4UC.SelectedGas.Formulae == "CH4")  
            return string.Format("{1}{0}(kg)", Environment.NewLine, getText(203));
        return "";
    } }
    private string EmissionsGg { get {
        // Caption for column D. Both gases use a fixed Gg unit after the looked-up emissions word.
        if (Data4UC.SelectedGas.Formulae == "CO2")  
            return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(163));
        if (Data4UC.SelectedGas.Formulae == "CH4")  
            return string.Format("{1}{0}(Gg CH4)", Environment.NewLine, getText(203));
        return "";
    } }

    private string IncludedElsewhere { get { return getText(237); } }
    private string Confidential { get { return getText(238); } }
    private string NotOccuring { get { return getText(239); } }

    /// <summary>
    /// Header of the process column in the factor drop-down, set by setEFColumnTexts.
    /// </summary>
    private string ProcessConfiguration { get { return getText(510); } }
    private string EFValue { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(220), getText(536)); } }

    /// <summary>
    /// Blocks any change to produced while the activity key is IE or NO. This covers value
    /// assignments in code too, so the order of steps in grid_Activity_NK_Click depends on it.
    /// </summary>
    private void grid2B8e_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
    {
      // Reads the key already stored on the row, not a pending edit, so only a key that has been
      // committed blocks the update.
      string a_nk = (string)(e.Cell.Row.Cells["a_nk"].Value);

      // Only produced is guarded. emission_factor stays writable in code, and InitializeRow
      // disables it for the user instead.
      if (e.Cell.Column.Key == "produced")
      {
        if (a_nk == "IE" || a_nk == "NO")
        {
          e.Cancel = true;
        }
      }
    }

    /// <summary>
    /// Builds three header tiers per column: an outer group carrying the column letter, a middle
    /// group with the localized caption, and an inner group with the formula text. Data columns go
    /// into the inner groups, whose keys are f1, fA, fB, fC and fD.
    /// </summary>
    private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
    {
      // Needed so the SetColumnError calls in InitializeRow appear as error markers on individual
      // cells.
      e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.CellsOnly;
      // The add-new row stays fixed at the top, so new process rows are entered above the existing
      // data.
      e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
      e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
      e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
      e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
      e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
			e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

      // Column headers are hidden because the group captions act as headers.
      e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
      e.Layout.Bands[0].ColHeadersVisible = false;

      // Outer tier: one group per column carrying its letter. The first and last have no letter
      // because they hold the process and the documentation buttons.
      e.Layout.Bands[0].Groups.Add("grp1", "");
      e.Layout.Bands[0].Groups.Add("grpA", "A");
      e.Layout.Bands[0].Groups.Add("grpB", "B");
      e.Layout.Bands[0].Groups.Add("grpC", "C");
      e.Layout.Bands[0].Groups.Add("grpD", "D");
      e.Layout.Bands[0].Groups.Add("grpDoc", "");

      // Middle tier: localized captions. These groups are renamed later by setGridHeaderTexts
      // using the same keys col1 to colD.
      e.Layout.Bands[0].Groups.Add("col1", ProcessType);
      e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
      e.Layout.Bands[0].Groups.Add("colA", Produced);
      e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
      e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
      e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
      e.Layout.Bands[0].Groups.Add("colC", Emissions);
      e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
      e.Layout.Bands[0].Groups.Add("colD", EmissionsGg);
      e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
      e.Layout.Bands[0].Groups.Add("colDoc", "");
      e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

      // Inner tier: formula texts. Only C and D show a formula, since A and B are entered
      // directly.
      e.Layout.Bands[0].Groups.Add("f1", "");
      e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
      e.Layout.Bands[0].Groups.Add("fA", "");
      e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
      e.Layout.Bands[0].Groups.Add("fB", "");
      e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
      e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
      e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
      // The footer text must match the formula set for emissions_gg below. Only CO2 and CH4 add an
      // fD group.
      if (Data4UC.SelectedGas.Formulae == "CO2")  
          e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
      else if (Data4UC.SelectedGas.Formulae == "CH4") 
          e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
      e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
      e.Layout.Bands[0].Groups.Add("fDoc", "");
      e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

      // The record key stays bound but hidden, so it travels with each row without being shown.
      e.Layout.Bands[0].Columns["record_id"].Hidden = true;

      e.Layout.Bands[0].Columns["proc_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
      e.Layout.Bands[0].Columns["proc_type"].Tag = "ef_value";
      // Picking a process from this drop-down raises CellListSelect, which copies that process's
      // default factor into emission_factor.
      e.Layout.Bands[0].Columns["proc_type"].ValueList = EmissionFactors;
      e.Layout.Bands[0].Columns["proc_type"].Width = 300;

      // Each key-aware column gets its own editor instance with one button, shown at all times
      // rather than only while editing.
      e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
      e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
      Infragistics.Win.EditorWithText newEditorProduced = new Infragistics.Win.EditorWithText();
      Infragistics.Win.UltraWinEditors.EditorButton newButtonProduced = new Infragistics.Win.UltraWinEditors.EditorButton();
      newButtonProduced.Appearance.Image = Properties.Resources.NotationKey;
      newButtonProduced.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click);
      newEditorProduced.ButtonsRight.Add(newButtonProduced);
      e.Layout.Bands[0].Columns["produced"].Editor = newEditorProduced;
      e.Layout.Bands[0].Columns["produced"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

      // Negative production figures and negative factors are rejected.
      e.Layout.Bands[0].Columns["produced"].MinValue = 0;

      e.Layout.Bands[0].Columns["emission_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
      e.Layout.Bands[0].Columns["emission_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
      e.Layout.Bands[0].Columns["emission_factor"].MinValue = 0;

      // An unbound column added at layout time. Since layout reruns after each gas change, it is
      // recreated together with its formula.
      Infragistics.Win.UltraWinGrid.UltraGridColumn columnEmissions = e.Layout.Bands[0].Columns.Add("emissions");
      columnEmissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
      columnEmissions.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
      columnEmissions.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
      // Unbound calculated column. Both produced and the factor must hold values for a result to
      // appear. The sum_emissions total is taken from it.
      columnEmissions.Formula = "[produced] * [emission_factor]";
      
      // The same variable is reused for the second calculated column, so the settings below apply
      // to emissions_gg.
      columnEmissions = e.Layout.Bands[0].Columns.Add("emissions_gg");
      columnEmissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
      columnEmissions.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
      columnEmissions.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
      // Converts column C to Gg. CO2 uses a factor of 10^3, e.g. 4500 gives 4.5. For CH4, C is in
      // kg and 1 Gg is 10^6 kg, so 2,500,000 kg gives 2.5 Gg CH4.
      if (Data4UC.SelectedGas.Formulae == "CO2")  
          columnEmissions.Formula = "[emissions] / 1000";
      else 
          columnEmissions.Formula = "[emissions] / 1000000";

      Infragistics.Win.EditorWithText newEditorEmissionsGG = new Infragistics.Win.EditorWithText();
      Infragistics.Win.UltraWinEditors.EditorButton newButtonEmissionsGG = new Infragistics.Win.UltraWinEditors.EditorButton();
      newButtonEmissionsGG.Appearance.Image = Properties.Resources.NotationKey;
      newButtonEmissionsGG.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Emissions_NK_Click);
      newEditorEmissionsGG.ButtonsRight.Add(newButtonEmissionsGG);
      // The variable now refers to emissions_gg, so the NE notation-key button is placed in column
      // D, not in C.
      columnEmissions.Editor = newEditorEmissionsGG;
      columnEmissions.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

      // Adds the documentation action buttons under the last group. The bound documentation column
      // itself is hidden right after.
      UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
      // The key columns are hidden but stay bound. InitializeRow and BeforeCellUpdate read them
      // through the row's cells.
      e.Layout.Bands[0].Columns["documentation"].Hidden = true;
      e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
      e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

      // Three sums for columns A, C and D. Rows marked IE or NO hold no produced value, so they
      // add nothing to A or C.
      e.Layout.Bands[0].Summaries.Add("sum_produced", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
      e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

      e.Layout.Bands[0].Summaries.Add("sum_emissions", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
      e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

      e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
      e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";
      // The footer caption is the grid's own localized text. changeDynamicTexts sets it again
      // after a language switch.
      grid2B8e.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

      UltraUtilities.ApplyStyle2Grid(Grid, null);

      // Sets a fixed header height of 100 for column A. The captions contain line breaks and need
      // the extra space.
      e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
    }

    /// <summary>
    /// Turns the row's stored keys into cell states. Example: a_nk empty, produced null, factor
    /// null and e_nk NE flags only produced as missing, disables the factor and shows the ne icon
    /// on emissions_gg.
    /// </summary>
    private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
    {
      // InitializeRow runs again on every refresh, so activation, icons, tooltips and errors are
      // reset first. Otherwise state from a key that was since removed would stay on the row.
      e.Row.Cells["produced"].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
      e.Row.Cells["produced"].Appearance.Image = null;
      e.Row.Cells["produced"].ToolTipText = "";

      e.Row.Cells["emission_factor"].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;

      e.Row.Cells["emissions_gg"].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
      e.Row.Cells["emissions_gg"].Appearance.Image = null;
      e.Row.Cells["emissions_gg"].ToolTipText = "";

      // Assumes the grid is bound to DataTable rows, because each list object is cast to
      // DataRowView. Errors are stored on the DataRow and shown through SupportDataErrorInfo.
      DataRowView row = (DataRowView)e.Row.ListObject;
      row.Row.SetColumnError("produced", "");
      row.Row.SetColumnError("emission_factor", "");

      // A key cell holding DBNull would not compare equal to the empty string, so rows are
      // expected to carry an empty string when no key is set.
      string procA_NK = (string)e.Row.Cells["a_nk"].Value;
      string procE_NK = (string)e.Row.Cells["e_nk"].Value;

      // An empty key and C both mean a real production figure is expected. C only adds an icon;
      // the value stays editable and counts in the totals.
      if (procA_NK == "" || procA_NK == "C")
      {
        if (e.Row.Cells["produced"].Value == System.DBNull.Value)
        {
          row.Row.SetColumnError("produced", MissingValue);
        }
        // A missing factor is not flagged when an emission key such as NE explains it.
        if ((e.Row.Cells["emission_factor"].Value == System.DBNull.Value) && (procE_NK == ""))
        {
          row.Row.SetColumnError("emission_factor", MissingValue);
        }
        if (procA_NK == "C")
        {
          e.Row.Cells["produced"].Appearance.Image = Properties.Resources.c;
          e.Row.Cells["produced"].ToolTipText = Confidential;
        }
      }
      else
      {
        // Any other non-empty key still falls through to the locking below, but without an icon or
        // tooltip.
        if (procA_NK == "IE")
        {
          e.Row.Cells["produced"].Appearance.Image = Properties.Resources.ie;
          e.Row.Cells["produced"].ToolTipText = IncludedElsewhere;
        }
        else if (procA_NK == "NO")
        {
          e.Row.Cells["produced"].Appearance.Image = Properties.Resources.no;
          e.Row.Cells["produced"].ToolTipText = NotOccuring;
        }
        // For IE or NO the row carries no figures, so the factor and the emissions key cell are
        // locked.
        e.Row.Cells["emission_factor"].Activation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
        e.Row.Cells["emissions_gg"].Activation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
      }

      // NE is checked after the activity key, so it also applies on a C or empty-key row. It locks
      // only the factor; produced stays editable.
      if (procE_NK == "NE")
      {
        e.Row.Cells["emission_factor"].Activation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
        e.Row.Cells["emissions_gg"].Appearance.Image = Properties.Resources.ne;
        e.Row.Cells["emissions_gg"].ToolTipText = NotEstimated;
      }
    }

    /// <summary>
    /// Numeric ids and controls are resolved to text by Data4UC. The control overload gives the
    /// caption for that particular control.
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
    /// Only the save button is toggled. The delete and uncertainty buttons are left to the host
    /// through their public properties.
    /// </summary>
    public void SetControls(Boolean enabled)
    {
      btnRowSave.Enabled = enabled;
    }

    /// <summary>
    /// Rebuilds the sheet for the chosen gas. Headers, unit texts and the Gg formula all read the
    /// selected gas, so the data reload must come last.
    /// </summary>
    private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
    {
      Gas selGas = null;
      // SelectedValue is the Gas item itself because the combo has no ValueMember. With nothing
      // selected, the handler stops before touching labels or data.
      if ((selGas = (Gas)(cbxGas.SelectedValue)) == null)
        return;
      // Any gas other than CO2 or CH4 leaves the sheet label as it was.
      switch (selGas.Formulae) {
          case "CO2": lblSheet.Text = "CO2 Emissions from Acrylonitrile Production"; break;
          case "CH4": lblSheet.Text = "CH4 Emissions from Acrylonitrile Production"; break;
      }
      // Subscribers are told about the new gas before the drop-down and grid reload. The layout
      // handlers then read Data4UC.SelectedGas.
      raiseSelectedGasChanged(selGas);

      // Clearing the source first forces the drop-down to rebind even if the same table comes
      // back.
      EmissionFactors.DataSource = null;
      // Factors are requested for the current IPCC category and the chosen gas id, so the
      // drop-down lists only factors for that gas.
      EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, GasId = this.SelectedGas.Id });    
      // Refills the grid, which runs grid_InitializeLayout again with the new gas.
      Data4UC.FillData(this);
    }

    /// <summary>
    /// Offers the three activity keys. The chosen key is written to the row, and InitializeRow
    /// turns it into icons and locks.
    /// </summary>
    private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
    {
      FormNotationKey nkForm = new FormNotationKey();
      nkForm.NkList.Add("IE");
      nkForm.NkList.Add("C");
      nkForm.NkList.Add("NO");
      nkForm.ShowDialog(this);
      
      // Cancelling the dialog leaves the row unchanged.
      if (nkForm.DialogResult != DialogResult.OK)
        return;

      // Confirming with no key clears only a_nk. Values that an earlier IE or NO removed are not
      // restored.
      if (nkForm.SelectedNotationKey == null)
      {
          grid2B8e.ActiveRow.Cells["a_nk"].Value = ""; 
      }
      else if (nkForm.SelectedNotationKey.NotationKeyAbbreviation == "IE" ||
               nkForm.SelectedNotationKey.NotationKeyAbbreviation == "NO")
      {
          // Drops the pending edit in the active cell first so text typed before the button was
          // pressed does not overwrite the values cleared below.
          grid2B8e.ActiveCell.CancelUpdate();
          // Clear the values before setting a_nk: once a_nk is IE or NO, BeforeCellUpdate cancels
          // every change to produced, and this assignment would be rejected.
          grid2B8e.ActiveRow.Cells["produced"].CancelUpdate();
          grid2B8e.ActiveRow.Cells["produced"].Value = System.DBNull.Value;
          grid2B8e.ActiveRow.Cells["emission_factor"].Value = System.DBNull.Value;
          grid2B8e.ActiveRow.Cells["a_nk"].Value = nkForm.SelectedNotationKey.NotationKeyAbbreviation;
          // IE and NO also clear the emission key, so the ne icon disappears. Example: produced
          // 120 and factor 0.5 become null, with a_nk NO and e_nk empty.
          grid2B8e.ActiveRow.Cells["e_nk"].Value = ""; 
      }
      else if (nkForm.SelectedNotationKey.NotationKeyAbbreviation == "C")
      {
          // C keeps the entered figure and only marks it confidential.
          grid2B8e.ActiveRow.Cells["a_nk"].Value = "C"; 
      }
    }

    /// <summary>
    /// Offers only NE. Confirming with no key clears e_nk, and the factor becomes editable again
    /// once the row is initialized anew.
    /// </summary>
    private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
    {
      FormNotationKey nkForm = new FormNotationKey();
      nkForm.NkList.Add("NE");      
      nkForm.ShowDialog(this);

      if (nkForm.DialogResult != DialogResult.OK)
        return;

      if (nkForm.SelectedNotationKey == null)
      {
          grid2B8e.ActiveRow.Cells["e_nk"].Value = ""; 
      }
      else if (nkForm.SelectedNotationKey.NotationKeyAbbreviation == "NE")
      {
          // Clearing the factor makes column C and D empty for the row while produced keeps its
          // value.
          grid2B8e.ActiveRow.Cells["emission_factor"].Value = System.DBNull.Value;
          grid2B8e.ActiveRow.Cells["e_nk"].Value = "NE";
      }
    }

    /// <summary>
    /// Only cells bound to the factor drop-down are handled.
    /// </summary>
    private void grid_CellListSelect(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
    {
      if (!(e.Cell.ValueListResolved is Infragistics.Win.UltraWinGrid.UltraDropDown))
        return;

      Infragistics.Win.UltraWinGrid.UltraDropDown efList = (Infragistics.Win.UltraWinGrid.UltraDropDown)e.Cell.ValueListResolved;

      // If DefaultExists reports a match, the user is warned and the factor is not copied.
      if (UltraUtilities.DefaultExists(e.Cell))
      {
        // The warning names the chosen entry followed by a looked-up message, under a looked-up
        // title.
        MessageBox.Show(String.Format("{0} {1}", e.Cell.Text, getText(1577)), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      } 

      // The drop-down's active row is the entry just picked, so its ef_value becomes the row's
      // factor. It can still be edited afterwards.
      e.Cell.Row.Cells["emission_factor"].Value = efList.ActiveRow.Cells["ef_value"].Value;
    }

    /// <summary>
    /// The duplicate check runs only on proc_type. It is skipped when the edit is being cancelled.
    /// </summary>
    private void grid2B8e_BeforeExitEditMode(object sender, Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventArgs e)
    {
      if (e.CancellingEditOperation)
        return;

      // Reads the grid's active cell, which is expected to exist while a cell is leaving edit
      // mode.
      if (Grid.ActiveCell.Column.Key == "proc_type")
        UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
    }

    /// <summary>
    /// Legend labels get a trailing colon and space, and the delete button gets an ellipsis because
    /// it opens a confirmation.
    /// </summary>
    private void changeStaticTexts()
    {
      gbxWorksheet.Text = getText(gbxWorksheet);
      lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
      lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
      lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
      lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

      gbxData.Text = getText(gbxData);
      lblGas.Text = getText(247);
      btnUncertainties.Text = getText(btnUncertainties);
      btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
      btnRowSave.Text = getText(btnRowSave);
      btnTSEntry.Text = getText(1242);
    }

    /// <summary>
    /// Each step is guarded because a language change can arrive before the grid or drop-down has a
    /// layout.
    /// </summary>
    private void changeDynamicTexts()
    {
      // grid
      if (Grid != null)
      {
          if (grid2B8e.DisplayLayout != null && grid2B8e.DisplayLayout.Bands != null && grid2B8e.DisplayLayout.Bands.Count > 0 && grid2B8e.DisplayLayout.Bands[0].Groups != null && grid2B8e.DisplayLayout.Bands[0].Groups.Count > 0)
          {
              setGridHeaderTexts(grid2B8e.DisplayLayout.Bands[0].Groups);
          }

          if (grid2B8e.Rows != null && grid2B8e.Rows.Count > 0)
          {
              // The reload reruns InitializeRow, which refreshes the localized tooltips on
              // notation-key cells.
              grid2B8e.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.ReloadData);
          }

          if (grid2B8e.DisplayLayout != null && grid2B8e.DisplayLayout.Bands != null && grid2B8e.DisplayLayout.Bands.Count > 0)
          {
            // Resets the summary footer caption to the new language, matching what
            // grid_InitializeLayout sets.
            grid2B8e.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(Grid);
          }
      }

      // EF grid
      if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0 )
      {
        // The guard confirms the drop-down already has bound columns before renaming its two
        // headers.
        setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
      }
    }

    private void setGridHeaderTexts(GroupsCollection gc)
    {
      // Only col1 is null-checked; the other captions assume the layout already holds the colA to
      // colD groups.
      if (gc["col1"] != null)
        gc["col1"].Header.Caption = ProcessType;
      gc["colA"].Header.Caption = Produced;
      gc["colB"].Header.Caption = EmissionFactor;
      gc["colC"].Header.Caption = Emissions;
      gc["colD"].Header.Caption = EmissionsGg;
    }

    /// <summary>
    /// The factor header uses the same text as grid column B, so its unit follows the selected gas.
    /// </summary>
    private void setEFColumnTexts(ColumnsCollection cc)
    {
      cc["process"].Header.Caption = ProcessConfiguration;
      cc["ef_value"].Header.Caption = EmissionFactor;
    }

    /// <summary>
    /// Raised on every committed gas choice and on each OnUCActivate, even when the gas did not
    /// change.
    /// </summary>
    public event EventHandler<GasArgs> SelectedGasChanged;
    private void raiseSelectedGasChanged(Gas gas)
    {
      // Copying the handler to a local means a subscriber removed during the call cannot cause a
      // null invocation.
      EventHandler<GasArgs> handler = SelectedGasChanged;
      if (handler != null)
      {
        handler(this, new GasArgs() { SelectedGas = gas });
      }
    }

    public Gas SelectedGas
    {
      // Null when the combo has no selected item.
      get { return (Gas)cbxGas.SelectedItem; }
    }

    /// <summary>
    /// The gas combo is filled from Data4UC here, not in the constructor, because Data4UC is
    /// assigned after construction.
    /// </summary>
    private void uc_Load(object sender, System.EventArgs e)
    {
      changeStaticTexts();

      // The combo is bound to this list. Its items are the Gas objects that MngGas passes to the
      // callback.
      BindingSource bs = new BindingSource();
      // The combo offers the gases matched by the Formulae values CO2 and CH4. These are the only
      // gases the captions and formulas handle.
      Data4UC.MngGas.LoopAndExecute("Formulae", (gas) => { bs.Add(gas); }, new object[] { "CO2" }, new object[] { "CH4" });

      // Binding selects the first gas, but SelectionChangeCommitted fires only on user choices, so
      // the grid is not loaded here. OnUCActivate does that.
      cbxGas.DataSource = bs;
      cbxGas.DisplayMember = "FullName";
    }

    private void btnTSEntry_Click(object sender, EventArgs e)
    {
      // Passes this control and the shared worksheet to the dialog and waits until it is closed.
      FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
      f.ShowDialog(this);
      // Reloads the sheet so values entered in the time-series dialog are shown.
      OnUCActivate();
    }

    #region Designer
    /// <summary>
    /// Disposes the designer container. The factor drop-down created in the constructor is not in
    /// that container.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the labels, buttons, combo and grid, and wires the grid's layout, row, list-select,
    /// edit-exit and cell-update handlers along with Load. The gas combo handler is added later in
    /// the constructor.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
      this.gbxWorksheet = new System.Windows.Forms.GroupBox();
      this.lblLegendSector = new System.Windows.Forms.Label();
      this.lblSector = new System.Windows.Forms.Label();
      this.lblLegendSubcategory = new System.Windows.Forms.Label();
      this.gbxData = new System.Windows.Forms.GroupBox();
      this.btnTSEntry = new System.Windows.Forms.Button();
      this.grid2B8e = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.btnUncertainties = new System.Windows.Forms.Button();
      this.btnDelSelRows = new System.Windows.Forms.Button();
      this.cbxGas = new System.Windows.Forms.ComboBox();
      this.lblGas = new System.Windows.Forms.Label();
      this.btnRowSave = new System.Windows.Forms.Button();
      this.lblSubCategory = new System.Windows.Forms.Label();
      this.lblCategory = new System.Windows.Forms.Label();
      this.lblSheet = new System.Windows.Forms.Label();
      this.lblLegendSheet = new System.Windows.Forms.Label();
      this.lblLegendCategory = new System.Windows.Forms.Label();
      this.gbxWorksheet.SuspendLayout();
      this.gbxData.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid2B8e)).BeginInit();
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
      this.lblSector.Size = new System.Drawing.Size(184, 13);
      this.lblSector.TabIndex = 1;
      this.lblSector.Text = "Industrial Processes and Product Use";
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
      this.gbxData.Controls.Add(this.grid2B8e);
      this.gbxData.Controls.Add(this.btnUncertainties);
      this.gbxData.Controls.Add(this.btnDelSelRows);
      this.gbxData.Controls.Add(this.cbxGas);
      this.gbxData.Controls.Add(this.lblGas);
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
      this.btnTSEntry.Location = new System.Drawing.Point(473, 276);
      this.btnTSEntry.Name = "btnTSEntry";
      this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
      this.btnTSEntry.TabIndex = 47;
      this.btnTSEntry.Text = "Time Series data entry...";
      this.btnTSEntry.UseVisualStyleBackColor = true;
      this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
      // 
      // grid2B8e
      // 
      this.grid2B8e.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      appearance13.BackColor = System.Drawing.Color.White;
      this.grid2B8e.DisplayLayout.Appearance = appearance13;
      this.grid2B8e.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
      appearance14.BackColor = System.Drawing.SystemColors.InactiveCaption;
      appearance14.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      this.grid2B8e.DisplayLayout.CaptionAppearance = appearance14;
      appearance15.BackColor = System.Drawing.Color.Transparent;
      this.grid2B8e.DisplayLayout.Override.CardAreaAppearance = appearance15;
      appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      appearance16.FontData.BoldAsString = "True";
      appearance16.FontData.Name = "Arial";
      appearance16.FontData.SizeInPoints = 10F;
      appearance16.ForeColor = System.Drawing.Color.White;
      appearance16.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
      this.grid2B8e.DisplayLayout.Override.HeaderAppearance = appearance16;
      appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      this.grid2B8e.DisplayLayout.Override.RowSelectorAppearance = appearance17;
      appearance18.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
      appearance18.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.None;
      appearance18.ForeColor = System.Drawing.Color.Black;
      this.grid2B8e.DisplayLayout.Override.SelectedRowAppearance = appearance18;
      this.grid2B8e.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
      this.grid2B8e.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.grid2B8e.Location = new System.Drawing.Point(6, 35);
      this.grid2B8e.Name = "grid2B8e";
      this.grid2B8e.Size = new System.Drawing.Size(743, 241);
      this.grid2B8e.TabIndex = 26;
      this.grid2B8e.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
      this.grid2B8e.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
      this.grid2B8e.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellListSelect);
      this.grid2B8e.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid2B8e_BeforeExitEditMode);
      this.grid2B8e.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid2B8e_BeforeCellUpdate);
      // 
      // btnUncertainties
      // 
      this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUncertainties.Location = new System.Drawing.Point(338, 276);
      this.btnUncertainties.Name = "btnUncertainties";
      this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
      this.btnUncertainties.TabIndex = 25;
      this.btnUncertainties.Text = "Uncertainties";
      this.btnUncertainties.UseVisualStyleBackColor = true;
      // 
      // btnDelSelRows
      // 
      this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnDelSelRows.Enabled = false;
      this.btnDelSelRows.Location = new System.Drawing.Point(623, 276);
      this.btnDelSelRows.Name = "btnDelSelRows";
      this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
      this.btnDelSelRows.TabIndex = 24;
      this.btnDelSelRows.Text = "Delete selected rows...";
      this.btnDelSelRows.UseVisualStyleBackColor = true;
      // 
      // cbxGas
      // 
      this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxGas.FormattingEnabled = true;
      this.cbxGas.Location = new System.Drawing.Point(42, 11);
      this.cbxGas.Name = "cbxGas";
      this.cbxGas.Size = new System.Drawing.Size(170, 21);
      this.cbxGas.TabIndex = 23;
      // 
      // lblGas
      // 
      this.lblGas.AutoSize = true;
      this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblGas.Location = new System.Drawing.Point(7, 15);
      this.lblGas.Name = "lblGas";
      this.lblGas.Size = new System.Drawing.Size(29, 13);
      this.lblGas.TabIndex = 22;
      this.lblGas.Text = "Gas";
      // 
      // btnRowSave
      // 
      this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnRowSave.Enabled = false;
      this.btnRowSave.Location = new System.Drawing.Point(158, 276);
      this.btnRowSave.Name = "btnRowSave";
      this.btnRowSave.Size = new System.Drawing.Size(21, 23);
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
      this.lblCategory.Size = new System.Drawing.Size(308, 13);
      this.lblCategory.TabIndex = 3;
      this.lblCategory.Text = "Chemical Industry - Petrochemical and Carbon Black Production";
      // 
      // lblSheet
      // 
      this.lblSheet.AutoSize = true;
      this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblSheet.Location = new System.Drawing.Point(103, 64);
      this.lblSheet.Name = "lblSheet";
      this.lblSheet.Size = new System.Drawing.Size(255, 13);
      this.lblSheet.TabIndex = 7;
      this.lblSheet.Text = "CO2 and CH4 Emissions from Acrylonitrile Production";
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
      // ucTP2B8e
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.gbxWorksheet);
      this.Name = "ucTP2B8e";
      this.Size = new System.Drawing.Size(767, 392);
      this.Load += new System.EventHandler(this.uc_Load);
      this.gbxWorksheet.ResumeLayout(false);
      this.gbxWorksheet.PerformLayout();
      this.gbxData.ResumeLayout(false);
      this.gbxData.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid2B8e)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion Designer

  }
}
