/*
 * Provides a Windows Forms worksheet for coal mining and handling emissions. Each grid row is one
 * IPCC category, with coal produced (A), emission factor (B), volume emissions C=A*B and
 * conversion factor D, plus grid-computed columns E=C*D and G=E-F. Committing a gas in the combo
 * raises SelectedGasChanged and calls Data4UC.FillData. The grid's InitializeLayout then builds
 * captions, computed columns and summaries, and InitializeRow sets each row's editability and
 * errors from its two notation keys. Category 1.B.1.a.i.4 takes C directly, while A and its
 * notation key are copied to every other row. Data4UC must be assigned before Load, because nearly
 * every member reads it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

using PRILANIX.Properties;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
  // TP1B1_1: CH4 emissions from underground and surface coal mining and handling - Tier 1
  public class ucTP1B1_1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl, IMultiCategoryUC
  {
    /// <summary>
    /// Drop-down of default emission factors. BeforeEnterEditMode rebinds it for each B edit, and
    /// InitializeLayout uses it as the value list of b_emission_factor only when the selected gas
    /// is CH4.
    /// </summary>
    private UltraDropDown emissionFactors;
    /// <summary>
    /// Source of data, localized texts, emission factor tables and limits. It is assigned only from
    /// outside through Data4UC, so Load, InitializeLayout, InitializeRow and every getText call
    /// need it set first.
    /// </summary>
    private IData4WorksheetUC data4UC;
    /// <summary>
    /// Set to true only while OnUCActivate changes the gas selection in code. It is exposed through
    /// the public Initialization property.
    /// </summary>
    private bool initialization;

    private IContainer components;
    private GroupBox gbxWorksheet;
    private Label lblLegendSector;
    private Label lblSector;
    private Label lblLegendSubcategory;
    private GroupBox gbxData;
    private UltraGrid grid1B1_1;
    private Button btnRowSave;
    private Label lblSubCategory;
    private Label lblCategory;
    private Label lblSheet;
    private Label lblLegendSheet;
    private Label lblLegendCategory;
    private ComboBox cbxGas;
    private Label lblGas;
    private Button btnTSEntry;

    public event EventHandler<GasArgs> SelectedGasChanged;
    public event EventHandler<MultiCategoryUCArgs> SelectedCategoryChanged;

    /// <summary>
    /// Shared singleton. InitializeLayout reads its IpccCategory to choose which row to activate
    /// after binding.
    /// </summary>
    private SharedItems ShrItems { get; set; }

    private IEventDistributor EventDistributor { get; set; }

    /// <summary>
    /// InitializeComponent must run first, because the gas combo and the grid it creates are used
    /// below. The color and language subscriptions made here are removed again in OnUCDeactivate.
    /// The combo's commit handler is attached here, not in InitializeComponent, and it fires only
    /// on user commits, which is why OnUCActivate calls it directly.
    /// </summary>
    public ucTP1B1_1(IEventDistributor eventDistributor)
    {
      this.InitializeComponent();

      this.EventDistributor = eventDistributor;

      this.Initialization = false;

      this.EmissionFactors = new UltraDropDown();
      this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

      this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
      this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

      this.ShrItems = SharedItems.Instance;

      this.cbxGas.SelectionChangeCommitted += new EventHandler(this.cbxGas_SelectionChangeCommitted);
    }

    #region Event Handling

    private void OnLanguageChanged(object sender, LanguageArgs e)
    {
      // Static labels are translated first, then the grid and drop-down captions, which depend on
      // the currently selected gas.
      this.changeStaticTexts();
      this.changeDynamicTexts();
    }

    private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
    {
      // The grid is restyled and its scientific format for d_conversion_factor is set again
      // afterwards. The format is set only when a data source exists, so that Bands[0] has columns
      // to look up.
      if (this.Grid != null)
      {		
		UltraUtilities.ApplyStyle2Grid(this.Grid, e);

        if (this.Grid.DataSource != null)
          this.Grid.DisplayLayout.Bands[0].Columns["d_conversion_factor"].Format = "#.###E-0";
      }

      if (this.EmissionFactors != null)
        UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
    }

    #endregion

    public void OnUCActivate()
    {
      // Category 1.B.1.a.i.4 is only shown with the gas whose Id is 2. The cast assumes the combo
      // already holds a selected Gas.
      this.Initialization = true;

      if (this.Data4UC.SelectedIPCCCategory.IpccCode == "1.B.1.a.i.4" &&
          ((Gas)this.cbxGas.SelectedItem).Id != 2)
        this.cbxGas.SelectedItem = Managers.MngGas.GetItem((short)2);

      this.Initialization = false;

      // Setting SelectedItem in code does not raise SelectionChangeCommitted. This direct call is
      // therefore what updates titles, notifies listeners and reloads data through FillData on
      // every activation.
      this.cbxGas_SelectionChangeCommitted(this.cbxGas, new EventArgs());
    }

    public void OnUCDeactivate()
    {
      // A new delegate built from the same instance and method compares equal to the one added in
      // the constructor, so this removes that subscription. Nothing in this class subscribes
      // again.
      this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
      this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
    }

    public bool Initialization
    {
      get { return initialization; }
      set { initialization = value; }
    }

    public UltraDropDown EmissionFactors
    {
      get { return emissionFactors; }
      set { emissionFactors = value; }
    }

    #region Interface IWorksheetUC
    
    /// <summary>
    /// Handlers and InitializeLayout read this property and grid1B1_1 interchangeably; both name
    /// the same grid.
    /// </summary>
    public Infragistics.Win.UltraWinGrid.UltraGrid Grid
    { get { return this.grid1B1_1; } }

    public Button BtnRowSave
    { get { return this.btnRowSave; } }

    /// <summary>
    /// This sheet has no delete-rows or uncertainty buttons, so callers of these two properties
    /// receive null.
    /// </summary>
    public Button BtnDelRows
    { get { return null; } }

    public Button BtnUncertainties
    { get { return null; } }


    public IData4WorksheetUC Data4UC
    {
      get { return data4UC; }
      set { data4UC = value; }
    }
    #endregion

    #region Interface IMultiCategoryUC
    public string Sector
    {
      get { return this.lblSector.Text; }
    }

    public string Category
    {
      get { return this.lblCategory.Text; }
      // Trim makes a null value throw a NullReferenceException.
      set { this.lblCategory.Text = value.Trim(); }
    }

    public string SubCategory
    {
      // The getter returns this fixed text whatever the setter last wrote into lblSubCategory.
      get { return "1.B.1.a - Coal mining and handling"; }
      set { this.lblSubCategory.Text = value.Trim(); }
    }

    public string Sheet
    {
      get { return this.lblSheet.Text; }
    }
    #endregion

    #region Instance Properties
    /// <summary>
    /// Each property fetches its text on every read, so captions built from them follow the
    /// language in force at that moment.
    /// </summary>
    private string Remark
    { get { return this.getText(144); } }
    private string NK
    { get { return this.getText(202); } }
    private string MissingValue
    { get { return this.getText(166); } }
    private string NotEstimated
    { get { return this.getText(214); } }
    private string Uncertainties
    { get { return this.getText(174); } }
    /// <summary>
    /// Header captions are stacked on separate lines: a column letter, a localized name, a unit in
    /// parentheses, and for computed columns the formula, such as "C=A*B".
    /// </summary>
    private string A_AmountOfCoalProduced
    { get { return string.Format("A{0}{1}{0}({2})", Environment.NewLine, this.getText(248), this.getText(158)); } }
    private string B_EmissionFactor
    { get { return string.Format("B{0}{1}{0}(m3/{2})", Environment.NewLine, this.getText(220), this.getText(158)); } }
    private string C_Emissions_CO2
    { get { return string.Format("C{0}{1}{0}(m3){0}C=A*B", Environment.NewLine, this.getText(163));  } }
    private string C_Emissions_CH4
    { get { return string.Format("C{0}{1}{0}(m3){0}C=A*B", Environment.NewLine, this.getText(228)); } }
    private string D_ConversionFactor_CO2
    { get { return string.Format("D{0}{1}{0}(Gg CO2/m3)", Environment.NewLine, this.getText(218), this.getText(219)); } }
    private string D_ConversionFactor_CH4
    { get { return string.Format("D{0}{1}{0}(Gg CH4/m3)", Environment.NewLine, this.getText(218), this.getText(219)); } }

    /// <summary>
    /// Caption of the recovered column (F). It is the value subtracted in G=E-F.
    /// </summary>
    private string MethaneRecovered
    { get { return string.Format("F{0}{1}{0}(Gg CH4)", Environment.NewLine, this.getText(1629)); } }
    private string EmissionsReported
    { get { return string.Format("G{0}{1}{0}(Gg CH4){0}G=E-F", Environment.NewLine, this.getText(1630)); } }
    
    private string E_EmissionsGg_CO2
    { get { return string.Format("E{0}{1}{0}(Gg CO2){0}E=C*D", Environment.NewLine, this.getText(163)); } }
    private string E_EmissionsGg_CH4
    { get { return string.Format("E{0}{1}{0}(Gg CH4){0}E=C*D", Environment.NewLine, this.getText(228)); } }


    private string IncludedElsewhere
    { get { return this.getText(237); } }
    private string Confidential
    { get { return this.getText(238); } }
    private string NotOccuring
    { get { return this.getText(239); } }

    private string EFValue
    { get { return this.getText(347); } }
    private string EFUnit
    { get { return this.getText(543); } }
    private string EFLowerLimit
    { get { return this.getText(210); } }
    private string EFUpperLimit
    { get { return this.getText(211); } }
    private string EFMiningDepth
    { get { return this.getText(548); } }
    #endregion

    /// <summary>
    /// The cell must be validated!!! (with respect to the notation key, which is attached in another column)
    /// </summary>
    private void grid1B1_1_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
    {
      // Typing into coal produced is refused while the row's activity notation key is IE or NO;
      // with C or an empty key the edit goes through. The cast expects the key cell to hold a
      // string or null.
      if (e.Cell.Column.Key == "a_coal_produced")
      {
        string notationKey = (string)e.Cell.Row.Cells["a_notation_key"].Value;
        if (notationKey == "IE" ||
            notationKey == "NO")
            e.Cancel = true;
      }
    }

    private void grid_AfterCellUpdate(object sender, CellEventArgs e)
    {
      // A new activity notation key is copied to every other row except 1.B.1.a.i.4. Writing to
      // the underlying DataRow lets InitializeRow re-evaluate those rows from the new key.
      if (e.Cell.Column.Key == "a_notation_key")
      {
        foreach (UltraGridRow row in this.Grid.Rows)
        {
          if (row.Index != e.Cell.Row.Index && (string)row.Cells["ipcc_code"].Value != "1.B.1.a.i.4")
          {
            DataRowView dv = (DataRowView)row.ListObject;
            dv.Row["a_notation_key"] = e.Cell.Value;
          }
        }
      }
      // Coal produced is shared the same way, and C is recomputed for each copied row. For
      // example, A=1000 and B=18 give C=18000, and a missing A or B blanks C. The edited row
      // itself uses direct double casts on ActiveRow, which assumes the edited cell's row is the
      // active row.
      if ( e.Cell.Column.Key == "a_coal_produced")
      {
        foreach (UltraGridRow row in this.Grid.Rows)
        {
          if (row.Index != e.Cell.Row.Index && (string)row.Cells["ipcc_code"].Value != "1.B.1.a.i.4")
          {
            DataRowView dv = (DataRowView)row.ListObject;
            dv.Row["a_coal_produced"] = e.Cell.Value;
            if (dv.Row["a_coal_produced"] == DBNull.Value || dv.Row["b_emission_factor"] == DBNull.Value)
              dv.Row["c_emissions"] = DBNull.Value;
            else
              dv.Row["c_emissions"] = Utilities.Convert2DoubleOrDefault(dv.Row["a_coal_produced"], 0) *
                Utilities.Convert2DoubleOrDefault(dv.Row["b_emission_factor"], 0);
          }
        }
        // the emissions must be update
        // c_emissions = a_coal_produced * b_emission_factor
        if (e.Cell.Value != DBNull.Value && this.Grid.ActiveRow.Cells["b_emission_factor"].Value != DBNull.Value)
          this.Grid.ActiveRow.Cells["c_emissions"].Value = (double)e.Cell.Value * (double)this.Grid.ActiveRow.Cells["b_emission_factor"].Value;
        else
          this.Grid.ActiveRow.Cells["c_emissions"].Value = DBNull.Value;
      }
      // An emission factor belongs to its own row, so only that row's C is recomputed; other rows
      // keep their factors.
      if ( e.Cell.Column.Key == "b_emission_factor")
      {
        // the emissions must be update
        // c_emissions = a_coal_produced * b_emission_factor
        if (e.Cell.Value != DBNull.Value && this.Grid.ActiveRow.Cells["a_coal_produced"].Value != DBNull.Value)
          this.Grid.ActiveRow.Cells["c_emissions"].Value = (double)this.Grid.ActiveRow.Cells["a_coal_produced"].Value * (double)e.Cell.Value;
        else
          this.Grid.ActiveRow.Cells["c_emissions"].Value = DBNull.Value;
      }
    }

    private void grid_AfterRowActivate(object sender, EventArgs e)
    {
      if (this.Grid.ActiveRow == null)
        return;

      // The activated row's ipcc_code goes to SelectedCategoryChanged listeners. Rows with no
      // DataRow behind them are skipped.
      DataRowView dvActivated = (DataRowView)this.grid1B1_1.ActiveRow.ListObject;
      if (dvActivated.Row == null)
        return;
      this.raiseSelectedCategoryChanged((string)dvActivated.Row["ipcc_code"]);
    }

    private void grid_BeforeEnterEditMode(object sender, CancelEventArgs e)
    {
      // Only B edits on rows other than 1.B.1.a.i.4 load a factor table. That row disables B in
      // InitializeRow.
      if (this.Grid.ActiveCell.Column.Key == "b_emission_factor")
      {
        if ((string)this.Grid.ActiveRow.Cells["ipcc_code"].Value == "1.B.1.a.i.4")
          return;

        // The table is requested for the row's own category and the selected gas. When the cell is
        // empty and the table has rows, the first row's value is filled in as a starting choice.
        var ef_table = this.Data4UC.GetEFTable(new CrateEFParams() { IpccCode = (string)this.Grid.ActiveRow.Cells["ipcc_code"].Value, GasId = this.Data4UC.SelectedGas.Id });
        this.EmissionFactors.DataSource = ef_table;
        if (this.EmissionFactors.Rows.Count > 0 && this.grid1B1_1.ActiveCell.Value == DBNull.Value)
          this.grid1B1_1.ActiveCell.Value = this.EmissionFactors.Rows[0].Cells["value"].Value;
      }
    }

    private void grid_BeforeRowCancelUpdate(object sender, CancelableRowEventArgs e)
    {
      // C is written by AfterCellUpdate rather than typed. Resetting it to its OriginalValue when
      // the row edit is cancelled keeps it matched to the inputs the cancel restores.
      e.Row.Cells["c_emissions"].Value = e.Row.Cells["c_emissions"].OriginalValue;    
    }

    private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
    {
        // Header text wraps so the multi-line captions show in full. Rows can be added but not
        // deleted, and data errors set on DataRows appear on both rows and cells.
        e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
        e.Layout.Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Top;
        e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
        e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
        e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
        e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
        e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.None;

        e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
        e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

        // These columns are hidden but stay in the band, because handlers read ipcc_code on every
        // row.
        e.Layout.Bands[0].Columns["record_id"].Hidden = true;
        e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;

        // inaktiv schalten etc..
        e.Layout.Bands[0].Columns["category"].MergedCellStyle = MergedCellStyle.Never;
        // Category and subcategory are display-only.
        e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
        e.Layout.Bands[0].Columns["category"].CellMultiLine = DefaultableBoolean.True;
        e.Layout.Bands[0].Columns["category"].CellActivation = Activation.Disabled;

        e.Layout.Bands[0].Columns["subcategory"].CellAppearance.BackColor = Color.LightGray;
        e.Layout.Bands[0].Columns["subcategory"].CellActivation = Activation.Disabled;

        e.Layout.Bands[0].Columns["a_coal_produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
        // notation key
        EditorWithText col_ewt = new EditorWithText();
        // The always-visible button on coal produced opens the activity notation key dialog in
        // grid_Activity_NK_Click.
        EditorButton button = new EditorButton();
        button.Appearance.Image = Resources.NotationKey;
        button.Click += new EditorButtonEventHandler(this.grid_Activity_NK_Click);
        col_ewt.ButtonsRight.Add(button);
        e.Layout.Bands[0].Columns["a_coal_produced"].Editor = col_ewt;
        e.Layout.Bands[0].Columns["a_coal_produced"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
        // Zero is the smallest value the grid accepts for coal produced.
        e.Layout.Bands[0].Columns["a_coal_produced"].MinValue = 0;

        // Efs
        if (this.Data4UC.SelectedGas.Formulae == "CH4")
          e.Layout.Bands[0].Columns["b_emission_factor"].ValueList = this.EmissionFactors;
        else
          e.Layout.Bands[0].Columns["b_emission_factor"].ValueList = null;

        // The branch above attaches the EmissionFactors drop-down only for CH4; for any other gas
        // B takes typed values only. Like C, B rejects negative values.
        e.Layout.Bands[0].Columns["b_emission_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
        e.Layout.Bands[0].Columns["b_emission_factor"].MinValue = 0;

        // Emissions
        e.Layout.Bands[0].Columns["c_emissions"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
        // The switch covers CO2 and CH4 only; for any other formula the caption is left as it was.
        e.Layout.Bands[0].Columns["c_emissions"].CellAppearance.BackColor = Color.LightGreen;
        switch (this.Data4UC.SelectedGas.Formulae)
        {
          case "CO2":
            e.Layout.Bands[0].Columns["c_emissions"].Header.Caption = this.C_Emissions_CO2;
            break;
          case "CH4":
            e.Layout.Bands[0].Columns["c_emissions"].Header.Caption = this.C_Emissions_CH4;
            break;
        }
        e.Layout.Bands[0].Columns["c_emissions"].MinValue = 0;
        // conversion factor
        e.Layout.Bands[0].Columns["d_conversion_factor"].CellAppearance.BackColor = Color.LightGray;
        e.Layout.Bands[0].Columns["d_conversion_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
        // D is read-only; its values come from the data source.
        e.Layout.Bands[0].Columns["d_conversion_factor"].CellActivation = Activation.Disabled;
        switch (this.Data4UC.SelectedGas.Formulae)
        {
          case "CO2":
            e.Layout.Bands[0].Columns["d_conversion_factor"].Header.Caption = this.D_ConversionFactor_CO2;
            break;
          case "CH4":
            e.Layout.Bands[0].Columns["d_conversion_factor"].Header.Caption = this.D_ConversionFactor_CH4;
            break;
        }
        // new calced column: e_emissions
        UltraGridColumn col_e_emissions = e.Layout.Bands[0].Columns.Insert(8, "e_emissions");
        switch (this.Data4UC.SelectedGas.Formulae)
        {
          case "CO2":
            col_e_emissions.Header.Caption = this.E_EmissionsGg_CO2;
            break;
          case "CH4":
            col_e_emissions.Header.Caption = this.E_EmissionsGg_CH4;
            break;
        }
        col_e_emissions.CellAppearance.BackColor = Color.LightGreen;
        col_e_emissions.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
        // The grid computes E from C and D on its own, so nothing in code writes it. For example,
        // C=18000 and D=0.0000005 give E=0.009.
        col_e_emissions.Formula = "[c_emissions] * [d_conversion_factor]";
        EditorWithText col_e_ewt = new EditorWithText();
        EditorButton col_e_button = new EditorButton();
        col_e_button.Appearance.Image = Resources.NotationKey;
        // The always-visible button on E opens the NE dialog in grid_Emissions_NK_Click.
        col_e_button.Click += new EditorButtonEventHandler(this.grid_Emissions_NK_Click);
        col_e_ewt.ButtonsRight.Add(col_e_button);
        col_e_emissions.Editor = col_e_ewt;
        col_e_emissions.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
        
        // methane recovered
        e.Layout.Bands[0].Columns["recovered"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
        e.Layout.Bands[0].Columns["recovered"].Header.Caption = this.MethaneRecovered;
		// F and G are shown only when the selected category's parent is 1.B.1.a.i and the gas Id
		// is not 1; in every other case both are hidden.
		if (this.Data4UC.SelectedIPCCCategory.IpccParent != "1.B.1.a.i" ||
			this.Data4UC.SelectedGas.Id == 1 ) 
			e.Layout.Bands[0].Columns["recovered"].Hidden = true;

		// new calced column: em_reported
		UltraGridColumn col_em_reported = e.Layout.Bands[0].Columns.Add("em_reported");
		col_em_reported.Header.Caption = this.EmissionsReported;
        col_em_reported.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
        // G subtracts recovered methane from E. For example, E=0.009 and F=0.002 give G=0.007.
        col_em_reported.Formula = "[e_emissions] - [recovered]";
		if (this.Data4UC.SelectedIPCCCategory.IpccParent != "1.B.1.a.i" ||
			this.Data4UC.SelectedGas.Id == 1 ) 
			col_em_reported.Hidden = true;

        // adding the uncertainty feature
        UltraGridColumn col_uncert = e.Layout.Bands[0].Columns.Add("uncertainty", this.Uncertainties);
        col_uncert.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
        col_uncert.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
        col_uncert.CellButtonAppearance.Image = Resources.edit;
        col_uncert.CellButtonAppearance.ImageHAlign = Infragistics.Win.HAlign.Center;
        col_uncert.CellButtonAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;

        // Move "Action columns" at to the end
        UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, null );

        // Notation keys are shown as cell icons and tooltips by InitializeRow, so their raw
        // columns are hidden.
        e.Layout.Bands[0].Columns["documentation"].Hidden =
        e.Layout.Bands[0].Columns["a_notation_key"].Hidden =
        e.Layout.Bands[0].Columns["e_notation_key"].Hidden = true;

        // The footer shows the sums of C, E and G. E's summary is keyed "ch4_total" whatever gas
        // is selected.
        e.Layout.Bands[0].Summaries.Add("c_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["c_emissions"], SummaryPosition.UseSummaryPositionColumn);
        e.Layout.Bands[0].Summaries["c_emissions"].DisplayFormat = "{0}";

        e.Layout.Bands[0].Summaries.Add("ch4_total", SummaryType.Sum, e.Layout.Bands[0].Columns["e_emissions"], SummaryPosition.UseSummaryPositionColumn);
        e.Layout.Bands[0].Summaries["ch4_total"].DisplayFormat = "{0}";

        e.Layout.Bands[0].Summaries.Add("sum_em_reported", SummaryType.Sum, e.Layout.Bands[0].Columns["em_reported"], SummaryPosition.UseSummaryPositionColumn);
        e.Layout.Bands[0].Summaries["sum_em_reported"].DisplayFormat = "{0}";

      // setGridHeaderTexts needs the unbound columns added above, so it runs only after them. It
      // picks captions by the combo's selected gas, while the switches above used
      // Data4UC.SelectedGas.
      this.setGridHeaderTexts(e.Layout.Bands[0].Columns);
      this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

      UltraUtilities.ApplyStyle2Grid(this.Grid, null);

        // The first row whose ipcc_code matches the shared category is activated and selected.
        // Activation raises SelectedCategoryChanged through AfterRowActivate.
        foreach (UltraGridRow row in this.Grid.Rows)
        {
            if ((string)(row.Cells["ipcc_code"].Value) == ShrItems.IpccCategory.IpccCode) 
            {
                row.Activate();
                row.Selected = true;
                break;
            }
        }

        // Shows D in scientific notation, so 0.00067 displays as 6.7E-4.
        e.Layout.Bands[0].Columns["d_conversion_factor"].Format = "#.###E-0";
    }

    #region Initialize Row regarding the NK information
    private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      // InitializeRow runs again on the same row after its values change. Editability, images,
      // tooltips and errors are therefore reset first, then rebuilt from the current values.
      e.Row.Cells["a_coal_produced"].Activation = Activation.AllowEdit;
      e.Row.Cells["a_coal_produced"].Appearance.Image = null;
      e.Row.Cells["a_coal_produced"].ToolTipText = "";

      e.Row.Cells["b_emission_factor"].Activation = Activation.AllowEdit;

      e.Row.Cells["c_emissions"].Activation = Activation.Disabled;

      e.Row.Cells["e_emissions"].Activation = Activation.AllowEdit;
      e.Row.Cells["e_emissions"].Appearance.Image = null;
      e.Row.Cells["e_emissions"].ToolTipText = "";

      e.Row.Cells["recovered"].Activation = Activation.AllowEdit;
      // Errors go on the DataRow, which the grid shows because SupportDataErrorInfo is set to
      // RowsAndCells in InitializeLayout.
      DataRowView rowView = (DataRowView)e.Row.ListObject;
      rowView.Row.SetColumnError("a_coal_produced", "");
      rowView.Row.SetColumnError("b_emission_factor", "");
      rowView.Row.SetColumnError("c_emissions", "");

      // For 1.B.1.a.i.4, A and B are marked not applicable and locked, and C becomes editable so
      // emissions can be entered directly.
      if ((string)e.Row.Cells["ipcc_code"].Value == "1.B.1.a.i.4")
      {
        e.Row.Cells["a_coal_produced"].Appearance.BackColor = Color.LightGray;
        e.Row.Cells["a_coal_produced"].Appearance.Image = Resources.na;
        e.Row.Cells["a_coal_produced"].Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
        e.Row.Cells["a_coal_produced"].Activation = Activation.Disabled;

        e.Row.Cells["b_emission_factor"].Appearance.BackColor = Color.LightGray;
        e.Row.Cells["b_emission_factor"].Appearance.Image = Resources.na;
        e.Row.Cells["b_emission_factor"].Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
        e.Row.Cells["b_emission_factor"].Activation = Activation.Disabled;

        e.Row.Cells["c_emissions"].Activation = Activation.AllowEdit;

        e.Row.Cells["uncertainty"].Activation = Activation.NoEdit; // Activate muss erlaubt sein, damit der Uncertainties Button funktioniert!!!
      }

      // Both casts expect a string or null. A null activity key matches neither "" nor "C", so it
      // takes the else branch and disables B, C, E and recovered.
      string curNotationKey1 = (string)e.Row.Cells["a_notation_key"].Value;
      string curNotationKey2 = (string)e.Row.Cells["e_notation_key"].Value;


      // With no key or key C, values are expected and empty ones are flagged. For 1.B.1.a.i.4 only
      // C is checked; a row whose emissions key is set is excused from the C and B checks.
      if (curNotationKey1 == "" || curNotationKey1 == "C")
      {
        if ((string)e.Row.Cells["ipcc_code"].Value == "1.B.1.a.i.4")
        {
          if (e.Row.Cells["c_emissions"].Value == DBNull.Value && curNotationKey2 == "")
            rowView.Row.SetColumnError("c_emissions", this.MissingValue);
        }
        else
        {
          // A missing A is flagged even when the emissions key is NE, while a missing B is not.
          if (e.Row.Cells["a_coal_produced"].Value == DBNull.Value)
            rowView.Row.SetColumnError("a_coal_produced", this.MissingValue);

          if (e.Row.Cells["b_emission_factor"].Value == DBNull.Value && curNotationKey2 == "")
            rowView.Row.SetColumnError("b_emission_factor", this.MissingValue);

          if (curNotationKey1 == "C")
          {
            e.Row.Cells["a_coal_produced"].Appearance.Image = Resources.c;
            e.Row.Cells["a_coal_produced"].ToolTipText = this.Confidential;
          }
        }
      }
      else
      {
        // IE and NO mark A with an icon and tooltip and lock the dependent cells. A stays
        // AllowEdit, but BeforeCellUpdate refuses edits to it.
        if (curNotationKey1 == "IE")
        {
          e.Row.Cells["a_coal_produced"].Appearance.Image = Resources.ie;
          e.Row.Cells["a_coal_produced"].ToolTipText = this.IncludedElsewhere;
        }
        else if (curNotationKey1 == "NO")
        {
          e.Row.Cells["a_coal_produced"].Appearance.Image = Resources.no;
          e.Row.Cells["a_coal_produced"].ToolTipText = this.NotOccuring;
        }

        e.Row.Cells["b_emission_factor"].Activation = Activation.Disabled;
        e.Row.Cells["c_emissions"].Activation = Activation.Disabled;
        e.Row.Cells["e_emissions"].Activation = Activation.Disabled;

        e.Row.Cells["recovered"].Activation = Activation.Disabled;
      }

      // NE locks the row's emission input, C on 1.B.1.a.i.4 and B elsewhere, marks E with an icon
      // and tooltip, and locks recovered.
      if (curNotationKey2 == "NE")
      {
        if ((string)e.Row.Cells["ipcc_code"].Value == "1.B.1.a.i.4")
          e.Row.Cells["c_emissions"].Activation = Activation.Disabled;
        else
          e.Row.Cells["b_emission_factor"].Activation = Activation.Disabled;
        e.Row.Cells["e_emissions"].Appearance.Image = Resources.ne;
        e.Row.Cells["e_emissions"].ToolTipText = this.NotEstimated;

        e.Row.Cells["recovered"].Activation = Activation.Disabled;
      }

      // do some Error Value Testings
      if (e.Row.Cells["b_emission_factor"].Value != DBNull.Value)
      {
        // A limit of -1 means none is defined. A value outside a defined limit replaces any
        // missing-value error on B. For example, limits 10 and 25 with B=30 set the upper-limit
        // error. The cast expects B to hold a double.
        string errorText;
        DefaultEf1B defEF = new DefaultEf1B();
        defEF.IpccCode = (string)e.Row.Cells["ipcc_code"].Value;
        defEF.GasId = this.Data4UC.SelectedGas.Id;

        EfLimits limits = this.Data4UC.GetEmissionFactorLimits(defEF);
        // test if below the default lower limit - if defined
        if (limits.LowerLimit != -1)
          if ((double)e.Row.Cells["b_emission_factor"].Value < limits.LowerLimit)
          {
            errorText = string.Format("{1}{0}{2}: {3}", Environment.NewLine, this.getText(212), this.getText(210), limits.LowerLimit.ToString());
            rowView.Row.SetColumnError("b_emission_factor", errorText);
          }
        // test if above the default upper limit - if defined
        if (limits.UpperLimit != -1)
          if ((double)e.Row.Cells["b_emission_factor"].Value > limits.UpperLimit)
          {
            errorText = string.Format("{1}{0}{2}: {3}", Environment.NewLine, this.getText(213), this.getText(211), limits.UpperLimit.ToString());
            rowView.Row.SetColumnError("b_emission_factor", errorText);
          }
      }
    }
    #endregion

    private void EmissionFactors_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
    {
      // Value is used as both display and value member, so choosing a row writes its value number
      // into the B cell. The layout expects the columns value, unit, lower_limit, upper_limit and
      // mining_depth.
      this.EmissionFactors.DisplayMember = "value";
      this.EmissionFactors.ValueMember = "value";

      e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
      e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
      e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;

      e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
      e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
      e.Layout.Bands[0].Columns["lower_limit"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
      e.Layout.Bands[0].Columns["upper_limit"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

      // change texts
      this.setEFColumnTexts(e.Layout.Bands[0].Columns);

      UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
    }

    private string getText(int id)
    {
      // Data4UC is cast to IData4UC for text lookup, so the assigned object must implement both
      // interfaces or an InvalidCastException is thrown.
      return ((IData4UC)this.Data4UC).getText(id);
    }
    
    private string getText(Control ctrl)
    {
      // Looks up the localized text for a control.
      return ((IData4UC)this.Data4UC).getText(ctrl);
    }

    #region Interface IWorksheetUC

    /// <summary>
    /// Set and fit all controls to the underlying form situation
    /// </summary>
    public void SetControls(bool enabled)
    {
      // Toggles only the row-save button, which InitializeComponent creates disabled and hidden.
      this.btnRowSave.Enabled = enabled;
    }

    private void setEnabledOnNK(bool enabled)
    {
      // Enables or disables the grid and the gas combo together.
      this.Grid.Enabled = enabled;
      this.cbxGas.Enabled = enabled;
    }
    #endregion

    private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
    {
      Gas currentGas=null;

      // With no ValueMember set, SelectedValue returns the bound item itself, so the cast yields
      // the Gas. Before the combo is bound it is null and nothing happens.
      if ((currentGas = (Gas)this.cbxGas.SelectedValue) == null) 
        return;

      // Grid caption and sheet label are fixed English texts chosen by formula. Gases other than
      // CO2 and CH4 leave them unchanged.
      switch (currentGas.Formulae)
      {
        case "CO2":
          this.grid1B1_1.Text = "CO2 Emissions";
          this.lblSheet.Text = "CO2 emissions from underground and surface coal mining and handling - Tier 1";
          break;
        case "CH4":
          this.grid1B1_1.Text = "CH4 Emissions";
          this.lblSheet.Text = "CH4 emissions from underground and surface coal mining and handling - Tier 1";
          break;
      }

      // Listeners hear of the new gas before FillData is called for this control.
      this.raiseSelectedGasChanged(currentGas);

      this.Data4UC.FillData(this);
    }


    #region EmissionFactor and EmissionReason for CO2 and CH4
    private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
    {
      FormNotationKey frmNotationKey = new FormNotationKey();
      // Offers IE, C and NO. The chosen key is applied to every row except 1.B.1.a.i.4, which
      // keeps its own key.
      frmNotationKey.ConfirmMessage = this.getText(1632);
      frmNotationKey.NkList.Add("IE");
      frmNotationKey.NkList.Add("C");
      frmNotationKey.NkList.Add("NO");
      frmNotationKey.ShowDialog(this);

      if (frmNotationKey.DialogResult != DialogResult.OK)
        return;

      foreach (UltraGridRow row in this.Grid.Rows)
      {
		
		if ((string)(row.Cells["ipcc_code"].Value) == "1.B.1.a.i.4")
			continue;

        if (frmNotationKey.SelectedNotationKey == null)
        {
          // On OK with no key selected, the activity key is cleared.
          row.Cells["a_notation_key"].Value = "";
        }
        else
        {
          if (frmNotationKey.SelectedNotationKey.NotationKeyAbbreviation == "IE" ||
              frmNotationKey.SelectedNotationKey.NotationKeyAbbreviation == "NO")
          {
            // set all values to null
            this.Grid.ActiveCell.CancelUpdate();
            row.Cells["a_coal_produced"].Value = DBNull.Value;
            row.Cells["b_emission_factor"].Value = DBNull.Value;
            row.Cells["c_emissions"].Value = DBNull.Value;
            row.Cells["recovered"].Value = DBNull.Value;
            row.Cells["a_notation_key"].Value = frmNotationKey.SelectedNotationKey.NotationKeyAbbreviation;
            row.Cells["e_notation_key"].Value = "";
          }
          else if (frmNotationKey.SelectedNotationKey.NotationKeyAbbreviation == "C")
          {
            // C marks the data as confidential but keeps the entered values.
            row.Cells["a_notation_key"].Value = "C";
          }
        }
		// Commits each row's changes to the data source.
		row.Update();
      }
    }


    private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
    {
      FormNotationKey frmNotationKey = new FormNotationKey();
      // Offers only NE, and acts only on the active row. Choosing NE empties B, C and recovered,
      // but leaves A in place.
      frmNotationKey.NkList.Add("NE");
      frmNotationKey.ShowDialog(this);

      if (frmNotationKey.DialogResult != DialogResult.OK)
        return;

      if (frmNotationKey.SelectedNotationKey == null)
      {
        // On OK with no key selected, the emissions key is cleared.
        this.grid1B1_1.ActiveRow.Cells["e_notation_key"].Value = "";
      }
      else
      {
        if (frmNotationKey.SelectedNotationKey.NotationKeyAbbreviation == "NE")
        {
          // set all values to null
          this.grid1B1_1.ActiveRow.Cells["b_emission_factor"].Value = DBNull.Value;
          this.grid1B1_1.ActiveRow.Cells["c_emissions"].Value = DBNull.Value;
          this.grid1B1_1.ActiveRow.Cells["recovered"].Value = DBNull.Value;
          this.grid1B1_1.ActiveRow.Cells["e_notation_key"].Value = "NE";
        }
      }
    }

    private void grid_AfterRowCancelUpdate(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
    {
    }
    #endregion

    private void changeStaticTexts()
    {
      this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
      // Legend labels get a trailing ": ". The sector, category and sheet values are not
      // translated here.
      this.lblLegendSector.Text = string.Format("{0}: ", this.getText(this.lblLegendSector));
      this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(this.lblLegendCategory));
      this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(this.lblLegendSubcategory));
      this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(this.lblLegendSheet));

      this.gbxData.Text = this.getText(this.gbxData);

      this.lblGas.Text = this.getText(247);
      this.btnRowSave.Text = this.getText(this.btnRowSave);
      this.btnTSEntry.Text = this.getText(1242);
    }

    private void changeDynamicTexts()
    {
      if (this.Grid != null)
      {
        // Each step checks the grid's layout first, because the language can change before the
        // grid has been bound.
        if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 &&
          this.Grid.DisplayLayout.Bands[0].Columns != null && this.Grid.DisplayLayout.Bands[0].Columns.Count > 0)
          this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Columns);

        if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
        {
          // Reloads the rows from their data source.
          this.Grid.Rows.Refresh(RefreshRow.ReloadData);
        }

        if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
          this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
      }

      // EmissionFactors is created in the constructor, so only its layout is checked before its
      // captions are set.
      if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0 &&
        this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
        this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
    }

    private void setGridHeaderTexts(ColumnsCollection cc)
    {
      cc["a_coal_produced"].Header.Caption = A_AmountOfCoalProduced;
      cc["b_emission_factor"].Header.Caption = B_EmissionFactor;
      // The cast requires a selected Gas. The switch covers CO2 and CH4 only, and the columns
      // looked up must already exist, including e_emissions and em_reported.
      switch (((Gas)this.cbxGas.SelectedItem).Formulae)
      {
        case "CO2":
          cc["c_emissions"].Header.Caption = C_Emissions_CO2;
          cc["d_conversion_factor"].Header.Caption = D_ConversionFactor_CO2;
          cc["e_emissions"].Header.Caption = E_EmissionsGg_CO2;
          break;
        case "CH4":
          cc["c_emissions"].Header.Caption = C_Emissions_CH4;
          cc["d_conversion_factor"].Header.Caption = D_ConversionFactor_CH4;
          cc["e_emissions"].Header.Caption = E_EmissionsGg_CH4;
          break;
      }
      
      cc["uncertainty"].Header.Caption = this.Uncertainties;
      cc["recovered"].Header.Caption = this.MethaneRecovered;
      cc["em_reported"].Header.Caption = this.EmissionsReported;
    }

    private void setEFColumnTexts(ColumnsCollection cc)
    {
      // Expects the five columns of the emission factor table bound in BeforeEnterEditMode.
      cc["value"].Header.Caption = this.EFValue;
      cc["unit"].Header.Caption = this.EFUnit;
      cc["lower_limit"].Header.Caption = this.EFLowerLimit;
      cc["upper_limit"].Header.Caption = this.EFUpperLimit;
      cc["mining_depth"].Header.Caption = this.EFMiningDepth;
    }

    private void raiseSelectedGasChanged(Gas gas)
    {
      // Raised only when at least one listener is attached.
      if (SelectedGasChanged != null)
        SelectedGasChanged(this, new GasArgs() { SelectedGas = gas } );
    }

	public Gas SelectedGas
	{
		get 
		{
			// Null until the combo has a selection.
			return (Gas)this.cbxGas.SelectedItem; 
		}
	}

    private void raiseSelectedCategoryChanged(string ipccCode)
    {
      // Raised only when at least one listener is attached.
      if (SelectedCategoryChanged != null)
        SelectedCategoryChanged(this, new MultiCategoryUCArgs { IpccCode = ipccCode });
    }

    private void ucTP1B1_1_Load(object sender, EventArgs e)
    {
      // Static texts are set first, because they need only Data4UC, not a gas.
      this.changeStaticTexts();

      BindingSource bs = new BindingSource();
      // LoopAndExecute is given the filter values CO2 and CH4, and each Gas it passes to the
      // delegate is added to the binding source. Binding selects the first item without raising
      // SelectionChangeCommitted.
      this.Data4UC.MngGas.LoopAndExecute("Formulae",
                                        new Action<Gas>(delegate(Gas gas)
                                        {
                                          bs.Add(gas);
                                        }), new object[] { "CO2" }, new object[] { "CH4" });
      this.cbxGas.DataSource = bs;
      this.cbxGas.DisplayMember = "FullName";
    }

    private void btnTSEntry_Click(object sender, EventArgs e)
    {
      // The time-series dialog is modal. OnUCActivate then reruns the gas handler, so the grid is
      // reloaded with the entered data.
      var dialog = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
      dialog.ShowDialog(this);
      this.OnUCActivate();
    }

    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container, then the base control.
      if (disposing && (this.components != null))
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout and attaches the grid's eight event handlers. The gas combo's handler is
    /// attached in the constructor instead.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      this.gbxWorksheet = new GroupBox();
      this.lblLegendSector = new Label();
      this.lblSector = new Label();
      this.lblLegendSubcategory = new Label();
      this.gbxData = new GroupBox();
      this.btnTSEntry = new Button();
      this.cbxGas = new ComboBox();
      this.lblGas = new Label();
      this.grid1B1_1 = new UltraGrid();
      this.btnRowSave = new Button();
      this.lblSubCategory = new Label();
      this.lblCategory = new Label();
      this.lblSheet = new Label();
      this.lblLegendSheet = new Label();
      this.lblLegendCategory = new Label();
      this.gbxWorksheet.SuspendLayout();
      this.gbxData.SuspendLayout();
      ((ISupportInitialize)(this.grid1B1_1)).BeginInit();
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
      this.gbxWorksheet.Dock = DockStyle.Fill;
      this.gbxWorksheet.Location = new Point(0, 0);
      this.gbxWorksheet.Name = "gbxWorksheet";
      this.gbxWorksheet.Size = new Size(767, 392);
      this.gbxWorksheet.TabIndex = 14;
      this.gbxWorksheet.TabStop = false;
      this.gbxWorksheet.Text = "Worksheet";
      // 
      // lblLegendSector
      // 
      this.lblLegendSector.AutoSize = true;
      this.lblLegendSector.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
      this.lblLegendSector.Location = new Point(8, 16);
      this.lblLegendSector.Name = "lblLegendSector";
      this.lblLegendSector.Size = new Size(48, 13);
      this.lblLegendSector.TabIndex = 0;
      this.lblLegendSector.Text = "Sector:";
      // 
      // lblSector
      // 
      this.lblSector.AutoSize = true;
      this.lblSector.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
      this.lblSector.Location = new Point(103, 16);
      this.lblSector.Name = "lblSector";
      this.lblSector.Size = new Size(40, 13);
      this.lblSector.TabIndex = 1;
      this.lblSector.Text = "Energy";
      // 
      // lblLegendSubcategory
      // 
      this.lblLegendSubcategory.AutoSize = true;
      this.lblLegendSubcategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
      this.lblLegendSubcategory.Location = new Point(8, 48);
      this.lblLegendSubcategory.Name = "lblLegendSubcategory";
      this.lblLegendSubcategory.Size = new Size(82, 13);
      this.lblLegendSubcategory.TabIndex = 4;
      this.lblLegendSubcategory.Text = "Subcategory:";
      // 
      // gbxData
      // 
      this.gbxData.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
      this.gbxData.Controls.Add(this.btnTSEntry);
      this.gbxData.Controls.Add(this.cbxGas);
      this.gbxData.Controls.Add(this.lblGas);
      this.gbxData.Controls.Add(this.grid1B1_1);
      this.gbxData.Controls.Add(this.btnRowSave);
      this.gbxData.Location = new Point(6, 81);
      this.gbxData.Name = "gbxData";
      this.gbxData.Size = new Size(755, 305);
      this.gbxData.TabIndex = 8;
      this.gbxData.TabStop = false;
      this.gbxData.Text = "Data";
      // 
      // btnTSEntry
      // 
      this.btnTSEntry.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.btnTSEntry.Location = new Point(605, 276);
      this.btnTSEntry.Name = "btnTSEntry";
      this.btnTSEntry.Size = new Size(144, 23);
      this.btnTSEntry.TabIndex = 27;
      this.btnTSEntry.Text = "Time Series data entry...";
      this.btnTSEntry.UseVisualStyleBackColor = true;
      this.btnTSEntry.Click += new EventHandler(this.btnTSEntry_Click);
      // 
      // cbxGas
      // 
      this.cbxGas.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbxGas.FormattingEnabled = true;
      this.cbxGas.Location = new Point(42, 11);
      this.cbxGas.Name = "cbxGas";
      this.cbxGas.Size = new Size(170, 21);
      this.cbxGas.TabIndex = 23;
      // 
      // lblGas
      // 
      this.lblGas.AutoSize = true;
      this.lblGas.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
      this.lblGas.Location = new Point(7, 15);
      this.lblGas.Name = "lblGas";
      this.lblGas.Size = new Size(29, 13);
      this.lblGas.TabIndex = 22;
      this.lblGas.Text = "Gas";
      // 
      // grid1B1_1
      // 
      this.grid1B1_1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
      appearance1.BackColor = Color.White;
      this.grid1B1_1.DisplayLayout.Appearance = appearance1;
      this.grid1B1_1.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
      appearance2.BackColor = SystemColors.InactiveCaption;
      appearance2.BackColor2 = SystemColors.InactiveCaptionText;
      this.grid1B1_1.DisplayLayout.CaptionAppearance = appearance2;
      appearance3.BackColor = Color.Transparent;
      this.grid1B1_1.DisplayLayout.Override.CardAreaAppearance = appearance3;
      appearance4.BackColor = Color.FromArgb(168, 167, 191);
      appearance4.BackColor2 = Color.FromArgb(112, 111, 145);
      appearance4.BackGradientStyle = GradientStyle.Vertical;
      appearance4.FontData.BoldAsString = "True";
      appearance4.FontData.Name = "Arial";
      appearance4.FontData.SizeInPoints = 10F;
      appearance4.ForeColor = Color.White;
      appearance4.ThemedElementAlpha = Alpha.Transparent;
      this.grid1B1_1.DisplayLayout.Override.HeaderAppearance = appearance4;
      appearance5.BackColor = Color.FromArgb(168, 167, 191);
      appearance5.BackColor2 = Color.FromArgb(112, 111, 145);
      appearance5.BackGradientStyle = GradientStyle.Vertical;
      this.grid1B1_1.DisplayLayout.Override.RowSelectorAppearance = appearance5;
      appearance6.BackColor = SystemColors.InactiveCaptionText;
      appearance6.BackColor2 = SystemColors.InactiveCaptionText;
      appearance6.BackGradientStyle = GradientStyle.None;
      appearance6.ForeColor = Color.Black;
      this.grid1B1_1.DisplayLayout.Override.SelectedRowAppearance = appearance6;
      this.grid1B1_1.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
      this.grid1B1_1.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
      this.grid1B1_1.Location = new Point(6, 38);
      this.grid1B1_1.Name = "grid1B1_1";
      this.grid1B1_1.Size = new Size(743, 231);
      this.grid1B1_1.TabIndex = 9;
      this.grid1B1_1.Text = "CH4 Emissions";
      this.grid1B1_1.AfterCellUpdate += new CellEventHandler(this.grid_AfterCellUpdate);
      this.grid1B1_1.InitializeLayout += new InitializeLayoutEventHandler(this.grid_InitializeLayout);
      this.grid1B1_1.InitializeRow += new InitializeRowEventHandler(this.grid_InitializeRow);
      this.grid1B1_1.AfterRowActivate += new EventHandler(this.grid_AfterRowActivate);
      this.grid1B1_1.AfterRowCancelUpdate += new RowEventHandler(this.grid_AfterRowCancelUpdate);
      this.grid1B1_1.BeforeRowCancelUpdate += new CancelableRowEventHandler(this.grid_BeforeRowCancelUpdate);
      this.grid1B1_1.BeforeEnterEditMode += new CancelEventHandler(this.grid_BeforeEnterEditMode);
      this.grid1B1_1.BeforeCellUpdate += new BeforeCellUpdateEventHandler(this.grid1B1_1_BeforeCellUpdate);
      // 
      // btnRowSave
      // 
      this.btnRowSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.btnRowSave.Enabled = false;
      this.btnRowSave.Location = new Point(297, 275);
      this.btnRowSave.Name = "btnRowSave";
      this.btnRowSave.Size = new Size(22, 23);
      this.btnRowSave.TabIndex = 10;
      this.btnRowSave.Text = "Save current row";
      this.btnRowSave.UseVisualStyleBackColor = true;
      this.btnRowSave.Visible = false;
      // 
      // lblSubCategory
      // 
      this.lblSubCategory.AutoSize = true;
      this.lblSubCategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
      this.lblSubCategory.Location = new Point(103, 48);
      this.lblSubCategory.Name = "lblSubCategory";
      this.lblSubCategory.Size = new Size(65, 13);
      this.lblSubCategory.TabIndex = 5;
      this.lblSubCategory.Text = "subcategory";
      // 
      // lblCategory
      // 
      this.lblCategory.AutoSize = true;
      this.lblCategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
      this.lblCategory.Location = new Point(103, 32);
      this.lblCategory.Name = "lblCategory";
      this.lblCategory.Size = new Size(204, 13);
      this.lblCategory.TabIndex = 3;
      this.lblCategory.Text = "Fugitive Emissions from Fuels - Solid Fuels";
      // 
      // lblSheet
      // 
      this.lblSheet.AutoSize = true;
      this.lblSheet.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
      this.lblSheet.Location = new Point(103, 64);
      this.lblSheet.Name = "lblSheet";
      this.lblSheet.Size = new Size(377, 13);
      this.lblSheet.TabIndex = 7;
      this.lblSheet.Text = "CH4 emissions from underground and surface coal mining and handling - Tier 1";
      // 
      // lblLegendSheet
      // 
      this.lblLegendSheet.AutoSize = true;
      this.lblLegendSheet.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
      this.lblLegendSheet.Location = new Point(8, 64);
      this.lblLegendSheet.Name = "lblLegendSheet";
      this.lblLegendSheet.Size = new Size(44, 13);
      this.lblLegendSheet.TabIndex = 6;
      this.lblLegendSheet.Text = "Sheet:";
      // 
      // lblLegendCategory
      // 
      this.lblLegendCategory.AutoSize = true;
      this.lblLegendCategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
      this.lblLegendCategory.Location = new Point(8, 32);
      this.lblLegendCategory.Name = "lblLegendCategory";
      this.lblLegendCategory.Size = new Size(61, 13);
      this.lblLegendCategory.TabIndex = 2;
      this.lblLegendCategory.Text = "Category:";
      // 
      // ucTP1B1_1
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.gbxWorksheet);
      this.Name = "ucTP1B1_1";
      this.Size = new Size(767, 392);
      this.Load += new EventHandler(this.ucTP1B1_1_Load);
      this.gbxWorksheet.ResumeLayout(false);
      this.gbxWorksheet.PerformLayout();
      this.gbxData.ResumeLayout(false);
      this.gbxData.PerformLayout();
      ((ISupportInitialize)(this.grid1B1_1)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
