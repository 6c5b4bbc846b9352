/*
 * Shows the by-product gas emission rows of one worksheet in an Infragistics grid and computes
 * each row's emissions with a grid formula. On Load the gas combo is filled from the gas manager.
 * A gas pick, or OnUCActivate, which calls the same handler, raises SelectedGasChanged, filters
 * the emission-factor drop-down by gas_id and asks Data4UC to fill the grid. The ef_value column
 * uses that drop-down as its value list, narrowed again by the row's bp_gas_id when that cell is
 * activated. Captions come from Data4UC.getText by numeric id and are reapplied on language
 * change, so Data4UC must be set before Load or activation.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MimeVex.Common.Events;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;

namespace PRILANIX {
  /// <summary>
  /// The host must assign Data4UC before the control loads. The constructor subscribes to the
  /// distributor's events, and OnUCDeactivate removes those subscriptions.
  /// </summary>
  public class ucTP2E_T2A_BPG : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {
    private ITranslator trans;
    /// <summary>
    /// Every text lookup, the gas list, the factor table and the grid fill go through this object,
    /// so Load, activation and language changes all need it to be non-null.
    /// </summary>
    private IData4WorksheetUC data4UC;
    private UltraDropDown emissionFactors;
    /// <summary>
    /// Backing field of Initialization; it is true only between the two assignments in
    /// OnUCActivate.
    /// </summary>
    private bool initialization;

    /// <summary>
    /// Holds designer components; Dispose frees it only when it is non-null.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox gbxWorksheet;
    private System.Windows.Forms.Label lblLegendSector;
    private System.Windows.Forms.Label lblSector;
    private System.Windows.Forms.Label lblLegendSubcategory;
    private System.Windows.Forms.GroupBox gbxData;
    private System.Windows.Forms.Button btnUncertainties;
    private System.Windows.Forms.Button btnDelSelRows;
    private Infragistics.Win.UltraWinGrid.UltraGrid grid;
    private System.Windows.Forms.Button btnRowSave;
    private System.Windows.Forms.Label lblSubCategory;
    private System.Windows.Forms.Label lblCategory;
    private System.Windows.Forms.Label lblSheet;
    private System.Windows.Forms.Label lblLegendSheet;
    private System.Windows.Forms.Label lblLegendCategory;
    private System.Windows.Forms.Button btnTSEntry;
    private System.Windows.Forms.ComboBox cbxGas;
    private System.Windows.Forms.Label lblGas;

    /// <summary>
    /// Must be non-null when passed to the constructor, which subscribes to it at once.
    /// </summary>
    private IEventDistributor EventDistributor { get; set; }
    /// <summary>
    /// InitializeComponent runs first, so cbxGas and the grid exist before any handler below is
    /// attached to them.
    /// </summary>
    public ucTP2E_T2A_BPG(IEventDistributor eventDistributor) {
      InitializeComponent();

      Initialization = false;
      EventDistributor = eventDistributor;

      // The drop-down is built here, not by the designer. Its layout handler is attached before
      // any data source is set, so the first bind already runs it.
      EmissionFactors = new UltraDropDown();
      EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
      EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
      EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
      // Attached in code rather than by the designer; the combo raises it only when the user
      // commits a choice.
      cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
    }

    /// <summary>
    /// Static labels are retranslated first, then the grid group captions and row values.
    /// </summary>
    private void OnLanguageChanged(object sender, LanguageArgs e) {
      changeStaticTexts();
      changeDynamicTexts();
    }

    /// <summary>
    /// Both grids are restyled with the new preferences; the drop-down is styled separately because
    /// it is its own grid.
    /// </summary>
    private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
      if (Grid != null) UltraUtilities.ApplyStyle2Grid(Grid, e);
      if (EmissionFactors != null) UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
    }

    public void OnUCActivate() {
      // Initialization stays true while the drop-down is rebound, and false again before the grid
      // is refilled. Clearing the source first makes the drop-down bind the table returned now
      // rather than keep the old binding.
      Initialization = true;
      EmissionFactors.DataSource = null;
      // The table is requested by IPCC code only; narrowing by gas and by by-product gas happens
      // afterwards on the drop-down's band. A null SelectedIPCCCategory makes this line throw.
      EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode });
      Initialization = false;

      // SelectionChangeCommitted fires only on a user pick, so it is called here by hand. This
      // reapplies the gas filter to the newly bound factor table and refills the grid.
      cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());
    }

    public void OnUCDeactivate() {
      // Removing a new delegate works because delegates compare equal by target and method. The
      // handlers attached in the constructor are removed only here.
      EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
      EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
    }

    /// <summary>
    /// Plain flag with no side effects; setting it changes nothing else in this control.
    /// </summary>
    public bool Initialization {
      get { return initialization; }
      set { initialization = value; }
    }

    public IData4WorksheetUC Data4UC {
      get { return data4UC; }
      set { data4UC = value; }
    }

    public ITranslator Translator {
      get { return trans; }
      set { trans = value; }
    }

    public UltraDropDown EmissionFactors {
      get { return emissionFactors; }
      set { emissionFactors = value; }
    }

    #region IWorksheetUC Members

    /// <summary>
    /// Read-only; the grid is created by the designer and is never replaced.
    /// </summary>
    public UltraGrid Grid {
      get { return grid; }
    }

    /// <summary>
    /// The interface also exposes buttons; save and delete exist but are hidden and disabled by the
    /// designer.
    /// </summary>
    public ComboBox FuelTypes {
      // This sheet has no fuel-type or gas combo for the shared interface, so callers get null.
      get { return null; }
    }

    public ComboBox GasWTS {
      get { return null; }
    }

    public Button BtnRowSave {
      get { return btnRowSave; }
    }

    public Button BtnDelRows {
      get { return btnDelSelRows; }
    }

    public Button BtnUncertainties {
      get { return btnUncertainties; }
    }

    /// <summary>
    /// Read-only and taken from the label text, which the designer sets and nothing here
    /// retranslates.
    /// </summary>
    public String Sector {
      get { return lblSector.Text; }
    }

    public String Category {
      get { return lblCategory.Text; }
      // Trims the caption; a null value throws.
      set { lblCategory.Text = value.Trim(); }
    }

    public String SubCategory {
      get { return lblSubCategory.Text; }
      set { lblSubCategory.Text = value.Trim(); }
    }

    public String Sheet {
      get { return lblSheet.Text; }
    }

    /// <summary>
    /// Each legend is looked up again on every read, so reading it after a language change yields
    /// the new language.
    /// </summary>
    String LegendPlant { get { return getText(1764); } }

    String LegendBpGas {
      // Formatting with "{0}" passes the text through unchanged, and a null text becomes an empty
      // string.
      get { return String.Format("{0}", getText(1828)); }
    }

    String LegendConsumption {
      // {0} is a line break, so the unit goes on a second header line, e.g. "<text 1820>" then
      // "(kg)".
      get { return String.Format("{1}{0}(kg)", System.Environment.NewLine, getText(1820)); }
    }

    String LegendEmissionFactor {
      // Gives "<text 220>, B" on the first line and "(<text 1829>/<text 1830>)" on the second, so
      // the unit is built from two separate texts.
      get { return String.Format("{1}, B{0}({2}/{3})", System.Environment.NewLine, getText(220), getText(1829), getText(1830)); }
    }

    String LegendHeel {
      // The ", hi" tag stays on the caption line; text 162 is the unit, reused by the ec and dec
      // headers.
      get { return String.Format("{1}, hi{0}({2})", System.Environment.NewLine, getText(1818), getText(162)); }
    }

    String LegendEmissionControl {
      get { return String.Format("{1}, ai{0}({2})", System.Environment.NewLine, getText(1823), getText(162)); }
    }

    String LegendDestroyed {
      get { return String.Format("{1}, di{0}({2})", System.Environment.NewLine, getText(1831), getText(162)); }
    }

    String LegendEmissionsGg {
      // The second line is the fixed "(Gg)", matching the division by 10^6 in the em_gg formula.
      get { return String.Format("{1} i, BPEi{0}(Gg)", System.Environment.NewLine, getText(1832)); }
    }
    #endregion

    #region ucTPxx grid methods

    /// <summary>
    /// Runs when the grid lays out its bound data. It expects band 0 to hold record_id, plant,
    /// bp_gas, consumption, ef_value, heel, ec, dec, documentation and e_nk, and looks up each one
    /// by key.
    /// </summary>
    private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
      // Lets errors set on the underlying data rows, as SetNKAndErrorToRow does, show on rows and
      // cells.
      e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
      // Users can neither add nor delete rows in the grid itself.
      e.Layout.Override.AllowAddNew = AllowAddNew.No;
      e.Layout.Override.AllowDelete = DefaultableBoolean.False;
      e.Layout.Override.RowSizing = RowSizing.AutoFixed;
      e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
      e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
      e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

      //row layout
      e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
      e.Layout.Bands[0].ColHeadersVisible = false;

      #region dynamic headers
      // Headers form three levels: a letter group (grpA), a caption group (colA) and an empty
      // group (fA) that holds the column. Column headers are hidden, so these group headers are
      // the only headers.
      e.Layout.Bands[0].Groups.Add("grp1", "");

      e.Layout.Bands[0].Groups.Add("grpA", "A");
      e.Layout.Bands[0].Groups.Add("grpB", "B");
      e.Layout.Bands[0].Groups.Add("grpC", "C");
      e.Layout.Bands[0].Groups.Add("grpD", "D");
      e.Layout.Bands[0].Groups.Add("grpE", "E");
      e.Layout.Bands[0].Groups.Add("grpF", "F");
      e.Layout.Bands[0].Groups.Add("grpG", "G");

      e.Layout.Bands[0].Groups.Add("grpDoc", "");

      // add column headers
      e.Layout.Bands[0].Groups.Add("col1", LegendPlant);
      // Each caption group is nested under its letter group, giving the letter, then the caption,
      // then the column.
      e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
      // Fixes the first caption's height at 100, leaving room for the two-line captions in the
      // other groups.
      e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);

      e.Layout.Bands[0].Groups.Add("colA", LegendBpGas);
      e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

      e.Layout.Bands[0].Groups.Add("colB", LegendConsumption);
      e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

      e.Layout.Bands[0].Groups.Add("colC", LegendEmissionFactor);
      e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

      e.Layout.Bands[0].Groups.Add("colD", LegendHeel);
      e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

      e.Layout.Bands[0].Groups.Add("colE", LegendEmissionControl);
      e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

      e.Layout.Bands[0].Groups.Add("colF", LegendDestroyed);
      e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];

      e.Layout.Bands[0].Groups.Add("colG", LegendEmissionsGg);
      e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];

      e.Layout.Bands[0].Groups.Add("colDoc", "");
      e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

      // Each f-group is an empty third level that holds exactly one column; only fG shows text.
      e.Layout.Bands[0].Groups.Add("f1", "");
      e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
      e.Layout.Bands[0].Groups.Add("fA", "");
      e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
      e.Layout.Bands[0].Groups.Add("fB", "");
      e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
      e.Layout.Bands[0].Groups.Add("fC", "");
      e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
      e.Layout.Bands[0].Groups.Add("fD", "");
      e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
      e.Layout.Bands[0].Groups.Add("fE", "");
      e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
      e.Layout.Bands[0].Groups.Add("fF", "");
      e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
      // This caption sits under the emissions column and spells out the em_gg formula for the
      // user.
      e.Layout.Bands[0].Groups.Add("fG", "F=B*C*(1-D)*(1-E*F)/10^6");
      e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];
      e.Layout.Bands[0].Groups.Add("fDoc", "");
      e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];
      #endregion dynamic headers

      // hide meta data
      e.Layout.Bands[0].Columns["record_id"].Hidden = true;

      // plant
      e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
      // Only ef_value is editable. The other data columns are disabled and shaded grey as
      // read-only inputs.
      e.Layout.Bands[0].Columns["plant"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["plant"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
      // Plant cells are never merged, even when neighbouring rows hold the same plant.
      e.Layout.Bands[0].Columns["plant"].MergedCellStyle = MergedCellStyle.Never;

      // bp_gas
      e.Layout.Bands[0].Columns["bp_gas"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
      e.Layout.Bands[0].Columns["bp_gas"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["bp_gas"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

      // consumption
      e.Layout.Bands[0].Columns["consumption"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
      e.Layout.Bands[0].Columns["consumption"].CellAppearance.TextHAlign = HAlign.Right;
      e.Layout.Bands[0].Columns["consumption"].Tag = UltraUtilities.ColumnTag.skip;
      e.Layout.Bands[0].Columns["consumption"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["consumption"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

      // ef_value
      e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
      e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
      // Stops the cell from taking a negative emission factor.
      e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
      // One drop-down serves every row, so the filter set in grid_AfterCellActivate applies to
      // whichever row is active.
      e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
      e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

      // heel
      e.Layout.Bands[0].Columns["heel"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
      e.Layout.Bands[0].Columns["heel"].CellAppearance.TextHAlign = HAlign.Right;
      e.Layout.Bands[0].Columns["heel"].Tag = UltraUtilities.ColumnTag.skip;
      e.Layout.Bands[0].Columns["heel"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["heel"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

      // ec [emission control]
      e.Layout.Bands[0].Columns["ec"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
      e.Layout.Bands[0].Columns["ec"].CellAppearance.TextHAlign = HAlign.Right;
      e.Layout.Bands[0].Columns["ec"].Tag = UltraUtilities.ColumnTag.skip;
      e.Layout.Bands[0].Columns["ec"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["ec"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

      // dec [destroyed emission control]
      e.Layout.Bands[0].Columns["dec"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
      e.Layout.Bands[0].Columns["dec"].CellAppearance.TextHAlign = HAlign.Right;
      e.Layout.Bands[0].Columns["dec"].Tag = UltraUtilities.ColumnTag.skip;
      e.Layout.Bands[0].Columns["dec"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["dec"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

      // final computed column
      UltraGridColumn colgg = e.Layout.Bands[0].Columns.Add("em_gg");
      colgg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
      colgg.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
      colgg.CellAppearance.TextHAlign = HAlign.Right;
      // em_gg is an unbound column computed by the grid, not stored in the data table. The header
      // gives consumption in kg and the result in Gg, and 1 Gg is 10^6 kg. Example: 2000 kg,
      // factor 0.1, heel 0.1, ec 0.9, dec 0.5 gives 2000*0.1*0.9*(1-0.45)/10^6 = 0.000099 Gg.
      colgg.Formula = "([consumption] * [ef_value] * (1-[heel]) * (1-[ec]*[dec])) / 1000000";
      colgg.Tag = UltraUtilities.ColumnTag.total_gg;

      //nk-edit button for emissions
      UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], grid_Emissions_NK_Click);

      // hide e_nk and documentation columns
      UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
      e.Layout.Bands[0].Columns["documentation"].Hidden = true;
      e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

      // Styles the grid once here with null arguments; later restyles come through
      // OnColorSchemeChanged with the new preferences.
      UltraUtilities.ApplyStyle2Grid(grid, null);
    }

    /// <summary>
    /// Fires for each row on binding and again when changeDynamicTexts refreshes the rows, so NK
    /// and error texts follow the current language.
    /// </summary>
    private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
      // These casts hold only while rows are DataRowView items and e_nk holds a string or null.
      UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, "", (string)e.Row.Cells["e_nk"].Value);
    }

    private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e) {
      // The NK state is kept in the row's hidden e_nk column.
      UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
      // Leaves the active cell after the NK edit so the grid stops editing it.
      if (Grid.ActiveCell != null && Grid.ActiveCell.Activated) Grid.ActiveCell.Activated = false;
    }

    /// <summary>
    /// Runs before any cell loses focus, passing the active cell and the row's NK text to the
    /// shared handler.
    /// </summary>
    private void grid2B2_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e) {
      // Requires an active row whose e_nk value is not null.
      UltraUtilities.OnChangeCell(Grid.ActiveCell, "", Grid.ActiveRow.Cells["e_nk"].Value.ToString());
    }

    private void grid_AfterCellActivate(object sender, EventArgs e) {
      // Narrows the factor list to the by-product gas of the row being edited. The gas combo
      // filter applies gas_id; this one applies bp_gas_id.
      if (Grid.ActiveCell.Column.Key == "ef_value") {
        // bp_gas must hold a Gas object; any other value gives null here and the Id read below
        // throws.
        Gas selectedGas = Grid.ActiveCell.Row.Cells["bp_gas"].Value as Gas;
        UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "bp_gas_id", selectedGas.Id, true);
      }
    }
    #endregion ucTPxx grid methods

    #region EmissionFactor DropDown Grid
    private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
      // Display and value are both ef_value, so picking an entry writes the number itself into the
      // cell, not an id.
      EmissionFactors.DisplayMember = "ef_value";
      EmissionFactors.ValueMember = "ef_value";

      // Column headers are hidden, so the list shows bare values.
      e.Layout.Bands[0].ColHeadersVisible = false;

      // The id columns are hidden from view but stay in the band, which the gas and by-product gas
      // filters use.
      e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
      e.Layout.Bands[0].Columns["bp_gas_id"].Hidden = true;
      e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;

      // Styled once at layout; later changes arrive through OnColorSchemeChanged.
      UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
    }

    #endregion EmissionFactor DropDown Grid

    private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e) {
      Gas selectedGas = null;
      // No ValueMember is set on cbxGas, so SelectedValue is the Gas item itself. Null means no
      // item is selected, and then nothing is raised, filtered or filled.
      if ((selectedGas = (Gas)cbxGas.SelectedValue) == null) return;

      // Listeners are told of the new gas before the filter and the data fill run.
      raiseSelectedGasChanged(selectedGas);
      // apply filter for emission factor grid
      UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "gas_id", selectedGas.Id, true);

      // fill data
      Data4UC.FillData(this);
    }

    public void SetControls(bool enabled) {
      // Only the save button follows the enabled flag.
      btnRowSave.Enabled = enabled;
    }

    /// <summary>
    /// Both overloads delegate to Data4UC, so they throw if it has not been assigned.
    /// </summary>
    string getText(int id) { return Data4UC.getText(id); }
    string getText(Control ctrl) { return Data4UC.getText(ctrl); }

    /// <summary>
    /// Runs on Load and on every language change. Legend labels get ": " appended to the looked-up
    /// text, while the sector, category and sheet values are left alone.
    /// </summary>
    void changeStaticTexts() {
      gbxWorksheet.Text = getText(gbxWorksheet);

      lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
      lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
      lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
      lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

      btnUncertainties.Text = getText(btnUncertainties);
      btnTSEntry.Text = getText(1242);
      lblGas.Text = getText(247);
    }

    void changeDynamicTexts() {
      if (Grid != null) {
        // A language change can arrive before InitializeLayout has built the groups; then only the
        // row refresh runs.
        if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
          Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
          setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
        }
        // force a refresh of values coming from dynamic texts
        if (Grid.Rows != null && Grid.Rows.Count > 0) Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
      }
    }

    /// <summary>
    /// The group keys and captions must match those created in grid_InitializeLayout.
    /// </summary>
    void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc) {
      // Only the caption level changes; the letter groups and the formula caption under fG keep
      // the texts set at layout.
      gc["col1"].Header.Caption = LegendPlant;
      gc["colA"].Header.Caption = LegendBpGas;
      gc["colB"].Header.Caption = LegendConsumption;
      gc["colC"].Header.Caption = LegendEmissionFactor;
      gc["colD"].Header.Caption = LegendHeel;
      gc["colE"].Header.Caption = LegendEmissionControl;
      gc["colF"].Header.Caption = LegendDestroyed;
      gc["colG"].Header.Caption = LegendEmissionsGg;
    }

    #region IGasControl Members

    /// <summary>
    /// Raised only from the gas combo handler, before the factor filter and the grid fill.
    /// </summary>
    public event EventHandler<GasArgs> SelectedGasChanged;
    void raiseSelectedGasChanged(Gas gas) {
      // Each raise sends a new GasArgs; with no subscribers nothing happens.
      if (SelectedGasChanged != null) SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
    }

    public Gas SelectedGas {
      get {
        // The cast yields null when nothing is selected, and otherwise the same Gas object that
        // SelectedValue returns.
        return (Gas)cbxGas.SelectedItem;
      }
    }

    #endregion

    /// <summary>
    /// Attached to Load by the designer. Binding the combo selects its first item without raising
    /// SelectionChangeCommitted, so no grid fill happens here; that waits for OnUCActivate or a
    /// user pick.
    /// </summary>
    private void ucTP2B2_Load(object sender, EventArgs e) {
      changeStaticTexts();

      // The binding source is filled by the callback, once for each gas that the index returns.
      BindingSource bs = new BindingSource();
      // Loads only the gases indexed under the current category code and worksheet.
      Data4UC.MngGas.LoopAndExecute("IpccCodeWS", (gas) => { bs.Add(gas); }, new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));

      // The data source is set after the list is complete, so the combo binds to the full set of
      // gases in one step.
      cbxGas.DataSource = bs;
      // FullName is shown, while the Gas object stays the item and SelectedValue.
      cbxGas.DisplayMember = "FullName";
    }

    private void btnTSEntry_Click(object sender, EventArgs e) {
      // The dialog is modal. When it closes, OnUCActivate reloads the factor table and the grid so
      // the edits show.
      FormTimeseriesDataEntry ftde = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
      ftde.ShowDialog(this);
      OnUCActivate();
    }

    /// <summary>
    /// Frees designer components, then lets the base class dispose the child controls.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Designer-generated layout. Layout is suspended and the grid's BeginInit is called first, and
    /// both are ended at the close. The grid's activate, layout, row and deactivate handlers are
    /// wired here, while the combo handler is attached in the constructor.
    /// </summary>
    private void InitializeComponent() {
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
      this.cbxGas = new System.Windows.Forms.ComboBox();
      this.lblGas = new System.Windows.Forms.Label();
      this.btnTSEntry = new System.Windows.Forms.Button();
      this.btnUncertainties = new System.Windows.Forms.Button();
      this.btnDelSelRows = new System.Windows.Forms.Button();
      this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.btnRowSave = new System.Windows.Forms.Button();
      this.lblSubCategory = new System.Windows.Forms.Label();
      this.lblCategory = new System.Windows.Forms.Label();
      this.lblSheet = new System.Windows.Forms.Label();
      this.lblLegendSheet = new System.Windows.Forms.Label();
      this.lblLegendCategory = new System.Windows.Forms.Label();
      this.gbxWorksheet.SuspendLayout();
      this.gbxData.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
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
      this.gbxData.Controls.Add(this.cbxGas);
      this.gbxData.Controls.Add(this.lblGas);
      this.gbxData.Controls.Add(this.btnTSEntry);
      this.gbxData.Controls.Add(this.btnUncertainties);
      this.gbxData.Controls.Add(this.btnDelSelRows);
      this.gbxData.Controls.Add(this.grid);
      this.gbxData.Controls.Add(this.btnRowSave);
      this.gbxData.Location = new System.Drawing.Point(6, 81);
      this.gbxData.Name = "gbxData";
      this.gbxData.Size = new System.Drawing.Size(755, 305);
      this.gbxData.TabIndex = 8;
      this.gbxData.TabStop = false;
      this.gbxData.Text = "Data";
      // 
      // cbxGas
      // 
      this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxGas.FormattingEnabled = true;
      this.cbxGas.Location = new System.Drawing.Point(42, 11);
      this.cbxGas.Name = "cbxGas";
      this.cbxGas.Size = new System.Drawing.Size(170, 21);
      this.cbxGas.TabIndex = 39;
      // 
      // lblGas
      // 
      this.lblGas.AutoSize = true;
      this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblGas.Location = new System.Drawing.Point(7, 15);
      this.lblGas.Name = "lblGas";
      this.lblGas.Size = new System.Drawing.Size(29, 13);
      this.lblGas.TabIndex = 38;
      this.lblGas.Text = "Gas";
      // 
      // btnTSEntry
      // 
      this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnTSEntry.Location = new System.Drawing.Point(605, 277);
      this.btnTSEntry.Name = "btnTSEntry";
      this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
      this.btnTSEntry.TabIndex = 36;
      this.btnTSEntry.Text = "Time Series data entry...";
      this.btnTSEntry.UseVisualStyleBackColor = true;
      this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
      // 
      // btnUncertainties
      // 
      this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUncertainties.Location = new System.Drawing.Point(470, 277);
      this.btnUncertainties.Name = "btnUncertainties";
      this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
      this.btnUncertainties.TabIndex = 19;
      this.btnUncertainties.Text = "Uncertainties";
      this.btnUncertainties.UseVisualStyleBackColor = true;
      // 
      // btnDelSelRows
      // 
      this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnDelSelRows.Enabled = false;
      this.btnDelSelRows.Location = new System.Drawing.Point(193, 277);
      this.btnDelSelRows.Name = "btnDelSelRows";
      this.btnDelSelRows.Size = new System.Drawing.Size(24, 23);
      this.btnDelSelRows.TabIndex = 15;
      this.btnDelSelRows.Text = "Delete selected rows...";
      this.btnDelSelRows.UseVisualStyleBackColor = true;
      this.btnDelSelRows.Visible = false;
      // 
      // grid
      // 
      this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      appearance1.BackColor = System.Drawing.Color.White;
      this.grid.DisplayLayout.Appearance = appearance1;
      this.grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
      appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
      appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      this.grid.DisplayLayout.CaptionAppearance = appearance2;
      appearance3.BackColor = System.Drawing.Color.Transparent;
      this.grid.DisplayLayout.Override.CardAreaAppearance = appearance3;
      appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      appearance4.FontData.BoldAsString = "True";
      appearance4.FontData.Name = "Arial";
      appearance4.FontData.SizeInPoints = 10F;
      appearance4.ForeColor = System.Drawing.Color.White;
      appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
      this.grid.DisplayLayout.Override.HeaderAppearance = appearance4;
      appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance5;
      appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
      appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
      appearance6.ForeColor = System.Drawing.Color.Black;
      this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
      this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
      this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.grid.Location = new System.Drawing.Point(6, 35);
      this.grid.Name = "grid";
      this.grid.Size = new System.Drawing.Size(743, 239);
      this.grid.TabIndex = 9;
      this.grid.AfterCellActivate += new System.EventHandler(this.grid_AfterCellActivate);
      this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
      this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
      this.grid.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid2B2_BeforeCellDeactivate);
      // 
      // btnRowSave
      // 
      this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnRowSave.Enabled = false;
      this.btnRowSave.Location = new System.Drawing.Point(164, 277);
      this.btnRowSave.Name = "btnRowSave";
      this.btnRowSave.Size = new System.Drawing.Size(23, 23);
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
      this.lblSubCategory.Text = "2.E - Tier 2a";
      // 
      // lblCategory
      // 
      this.lblCategory.AutoSize = true;
      this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblCategory.Location = new System.Drawing.Point(103, 32);
      this.lblCategory.Name = "lblCategory";
      this.lblCategory.Size = new System.Drawing.Size(98, 13);
      this.lblCategory.TabIndex = 3;
      this.lblCategory.Text = "Electronics industry";
      // 
      // lblSheet
      // 
      this.lblSheet.AutoSize = true;
      this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblSheet.Location = new System.Drawing.Point(103, 64);
      this.lblSheet.Name = "lblSheet";
      this.lblSheet.Size = new System.Drawing.Size(407, 13);
      this.lblSheet.TabIndex = 7;
      this.lblSheet.Text = "By-product emissions from the gas FCi used in the production process (BPEi) - Tier 2a";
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
      // ucTP2E_T2A_BPG
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.gbxWorksheet);
      this.Name = "ucTP2E_T2A_BPG";
      this.Size = new System.Drawing.Size(767, 392);
      this.Load += new System.EventHandler(this.ucTP2B2_Load);
      this.gbxWorksheet.ResumeLayout(false);
      this.gbxWorksheet.PerformLayout();
      this.gbxData.ResumeLayout(false);
      this.gbxData.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
