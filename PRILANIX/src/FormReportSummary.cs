/*
 * Shows an emissions summary table for the current inventory in an Infragistics grid, keeps one
 * documentation note per inventory in the sum_documentation table, and exports both to an .xls
 * workbook. The SummaryTable is bound either on first tab selection or on first export. Binding
 * raises InitializeLayout, which sets groups, captions and number formats, and InitializeRow,
 * which styles header, aggregated and ordinary rows. The note moves between the text box, the
 * documentation field and the database through FillDocumentation and SaveDocumentation. The
 * documentation field is the baseline for change checks and the text the export writes. App-wide
 * events are subscribed in the constructor and removed in FormClosed.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Excel;
using Spirit.TranslationManager;
using PRILANIX.Properties;

namespace PRILANIX
{
  public class FormReportSummary : Form, ITranslatable
  {
    /// <summary>
    /// Set once in the constructor. CurrentInventory supplies the InventoryId used in every query
    /// and the Year written to the export.
    /// </summary>
    private SharedItems ShrItems { get; set; }
    /// <summary>
    /// The only data source bound to the grid. Initialize runs once on first load, and FillData
    /// runs again on each reload.
    /// </summary>
    SummaryTable stTable;
    /// <summary>
    /// The last loaded or saved note, with quotes already swapped for backticks on save. Validating
    /// and Activated compare the box against it, and the Excel export writes it.
    /// </summary>
    string documentation;

    /// <summary>
    /// Set by excelExporter_EndExport while Export runs, and read right after it to place the
    /// documentation block below the grid.
    /// </summary>
    int lastExportedRowNumber;             // Used to build complementary information in Excel

    /// <summary>
    /// False after construction and set to true by Deactivate.
    /// </summary>
    bool mustRecalculate;                  // Indicates when it is necesary to perform a manual recalculation

    //_______________________________________________________________________________________________________________________________________________
    // Events
    //_______________________________________________________________________________________________________________________________________________

    public FormReportSummary()
    {
      stTable = new SummaryTable();
      // Stays empty until Load calls FillDocumentation.
      documentation = "";

      // The wait cursor stays until FormReportSummary_Shown resets it.
      Cursor.Current = Cursors.WaitCursor;

      //
      // The InitializeComponent() call is required for Windows Forms designer support.
      //
      InitializeComponent();

      // Must come before the subscriptions below, because the year-change subscription goes
      // through ShrItems.CurrentInventory.
      ShrItems = SharedItems.Instance;
      // Each subscription here has a matching removal in FormReportSummary_FormClosed. A new
      // subscription needs its removal there too, or the shared publisher keeps a reference to the
      // closed form and keeps calling its handlers.
      Program.currentUser.BeforeUserLogout += new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
      ShrItems.CurrentInventory.InventoryYearChanged += new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
      DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);
      Program.frmPreferences.AppPreferencesChanged += new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
      Program.LanguageManager.AfterLanguageChange += new Action<Language>(OnChangeLanguage);

      // Runs after InitializeComponent because it writes to controls and dock panes created there.
      // Grid captions are set later, in InitializeLayout.
      translateTexts();
    }

    /// <summary>
    /// Closes the form whenever the shared database connection is closed, since every query here
    /// uses that connection.
    /// </summary>
    private void DatabaseManager_OnConnectionClosed()
    {
      // Leaves edit mode of the documentation box before the form closes.
      if ((txtDocBox.CurrentState & FormattedTextEditorState.Edit) == FormattedTextEditorState.Edit)
      {
        txtDocBox.PerformAction(FormattedLinkEditorAction.ExitEditMode, false, false);
      }
      Close();
    }

    private void frmPreferences_AppPreferencesChanged(object sender, AppPreferencesChangedEventArgs args)
    {
      // args is null when this runs from grid_InitializeLayout.
      UltraUtilities.ApplyStyle2Grid(grid, args);

      if (grid.DataSource != null)
      {
        // Reapplies the same computed-cell colours InitializeRow gives aggregated rows, so a
        // colour change in preferences reaches rows that are already displayed. Ordinary and
        // header rows keep their colours.
        foreach (UltraGridRow row in grid.Rows)
        {
          // The cast runs on every row, header rows included, so aggregated must hold a non-null
          // bool on all rows. Unboxing DBNull to bool throws.
          if ((bool)row.Cells["aggregated"].Value)
          {
            // Starts at 1, so the first cell keeps its own appearance.
            for (int i = 1; i < row.Cells.Count; i++)
            {
              row.Cells[i].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
              row.Cells[i].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
              row.Cells[i].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
              row.Cells[i].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
            }
          }
        }
      }

      // Preferences may change the thousand separator setting, so the mask is rebuilt.
      AdjustDecimalPlaces();
    }

    /// <summary>
    /// Load runs before Shown. Until these settings are applied, numDecimal holds its initial value
    /// of 4.
    /// </summary>
    private void FormReportSummary_Load(object sender, System.EventArgs e)
    {
      // Setting these fires their change handlers. NumericUpDown throws if the stored value is
      // outside 0 to 8.
      numDecimal.Value = PRILANIX.Properties.Settings.Default.ReportDecimalPlaces;
      chkDecimalStrict.Checked = PRILANIX.Properties.Settings.Default.ReportDecimalPlacesStrict;

      // Loads the note before the box can raise its first Validating, so the comparison there has
      // a real baseline.
      FillDocumentation();
    }

    /// <summary>
    /// Restores the cursor the constructor set to waiting.
    /// </summary>
    private void FormReportSummary_Shown(object sender, System.EventArgs e)
    {
      if (Settings.Default.OpenReportsMaximized)
      {
        this.WindowState = FormWindowState.Maximized;
      }
      Cursor.Current = Cursors.Default;
    }

    private void FormReportSummary_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Removal with a new delegate works because delegates compare equal by target and method.
      Program.currentUser.BeforeUserLogout -= new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
      ShrItems.CurrentInventory.InventoryYearChanged -= new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
      DatabaseManager.Instance.OnConnectionClosed -= new Action(DatabaseManager_OnConnectionClosed);
      Program.frmPreferences.AppPreferencesChanged -= new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
      Program.LanguageManager.AfterLanguageChange -= new Action<Language>(OnChangeLanguage);
    }

    /// <summary>
    /// A year change reloads both the grid and the note for the current inventory.
    /// </summary>
    private void currentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
    {
      // -1 means no inventory is selected, so there is nothing to load.
      if (ShrItems.CurrentInventory.InventoryId == -1)
      { return; }
      Recalculate();
    }

    private void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
    {
      // Closing raises FormClosed, which detaches every handler.
      Close();
    }

    private void tab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
    {
      // The catch does not rethrow, so the cursor is always reset at the end.
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        // "st" is the key of the only tab. Data loads on first selection only; later reloads go
        // through Recalculate.
        if (e.Tab.Key == "st")
        {
          // Also false when an earlier export already bound the table, in which case no reload
          // happens.
          if (grid.DataSource == null)
          {
            stTable.Initialize();
            stTable.FillData();

            grid.DataSource = stTable;
            // This must come after binding. Binding raises InitializeRow, which writes DBNull into
            // disabled cells. AcceptChanges then marks those writes as unchanged.
            stTable.AcceptChanges();
          }
        }
      }
      catch (Exception ex)
      {
        // On failure the grid stays unbound, so the next selection or export tries to load again.
        MessageBox.Show(string.Format("{0} {1}", getText(1326), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      Cursor.Current = Cursors.Default;
    }

    private void btnSaveDoc_Click(object sender, EventArgs e)
    {
      SaveDocumentation();
    }

    private void txtDocBox_Validating(object sender, CancelEventArgs e)
    {
      // The stored text has quotes already swapped for backticks, so the same swap is applied
      // before comparing. Without it, any text with a quote would always look changed.
      if (txtDocBox.Text.Replace("'", "`") != documentation)
      {
        // Choosing No leaves documentation unchanged, so the question comes back on the next
        // validation. Cancel is never set, so focus leaves the box either way.
        DialogResult result = MessageBox.Show(getText(1327), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (result == DialogResult.Yes)
        {
          SaveDocumentation();
        }
      }
    }

    private void FillDocumentation()
    {
      // Runs on the shared connection held by DatabaseManager.
      OleDbCommand oleCmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
      string commandText;

      try
      {
        // Checks whether the inventory has documentation entered
        commandText = "SELECT documentation FROM sum_documentation WHERE ";
        commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
        oleCmd.CommandText = commandText;
        // ExecuteScalar returns only the first column of the first row.
        Object oValue = oleCmd.ExecuteScalar();
        // null means there is no row, and DBNull means the column is empty. Both show an empty
        // box.
        if (oValue != null && oValue != DBNull.Value)
        {
          txtDocBox.Text = (string)oValue;
        }
        else
        {
          txtDocBox.Text = "";
        }
        // This is the baseline for Validating and the text written by the Excel export.
        documentation = txtDocBox.Text;
      }
      catch (Exception ex)
      {
        // On failure, both the box and the documentation field keep their previous values.
        MessageBox.Show(string.Format("{0} {1}", getText(1328), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Stores the note for the current inventory as an update, followed by an insert when no row
    /// was updated.
    /// </summary>
    private void SaveDocumentation()
    {
      string commandText;
      OleDbCommand oleCmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

      try
      {
        // Example: it's is stored as it`s.
        documentation = txtDocBox.Text.Replace("'", "`"); // Single quote not allowed (except when doubled)
        commandText = "UPDATE sum_documentation ";
        commandText += "SET documentation = ? ";
        commandText += "WHERE ";
        commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
        oleCmd.CommandText = commandText;
        oleCmd.Parameters.Add("@documentation", OleDbType.LongVarWChar).Value = documentation;
        // If no row exists yet, the UPDATE affects zero rows and an INSERT follows. OleDb binds
        // parameters by position, so the @documentation parameter added above fills the INSERT's
        // single "?" too. Do not clear Parameters between the two statements.
        if (oleCmd.ExecuteNonQuery() == 0)
        {
          commandText = "INSERT INTO sum_documentation (inventory_id, documentation) VALUES (";
          commandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
          commandText += "?)";
          oleCmd.CommandText = commandText;
          oleCmd.ExecuteNonQuery();
        }
        // The box gets the stored form, so the next Validating sees no difference.
        txtDocBox.Text = documentation;
      }
      catch (Exception ex)
      {
        MessageBox.Show(string.Format("{0} {1}", getText(1329), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Runs each time a data source is bound, including every rebind in Recalculate. Groups and
    /// captions are therefore rebuilt with the current translations.
    /// </summary>
    private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
    {
      // Group captions hold one line break (see TransEmissionsGg), so two lines are needed. Six
      // header lines leave room for wrapped column captions.
      e.Layout.Bands[0].GroupHeaderLines = 2;
      e.Layout.Bands[0].ColHeaderLines = 6;

      // Along with NoEdit on every visible column below, this makes the grid read-only.
      e.Layout.Override.AllowAddNew = AllowAddNew.No;
      e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
      // Shows errors that the data source reports per cell, but not per row.
      e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
      e.Layout.UseFixedHeaders = true;
      e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

      // The category group has no caption. Its fixed header keeps the category column in view
      // while scrolling sideways.
      e.Layout.Bands[0].Groups.Add("grpCategories", "");
      e.Layout.Bands[0].Groups["grpCategories"].Header.Fixed = true;
      // These group keys are reused by translateGrid to retranslate captions.
      e.Layout.Bands[0].Groups.Add("grpEmissions1", TransEmissionsGg);
      e.Layout.Bands[0].Groups.Add("grpEmissions2", TransEmissionsEq);
      e.Layout.Bands[0].Groups.Add("grpEmissions3", TransEmissionsGg);

      {
        // These keys name columns of the bound SummaryTable.
        e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["grpCategories"];
        e.Layout.Bands[0].Columns["category"].Header.Caption = TransCategories;
        e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
        e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
        e.Layout.Bands[0].Columns["category"].Width = 400;
      }

      {
        // grpEmissions1 holds CO2, CH4 and N2O under the Gg caption. Only CO2 gets a translated
        // caption; the others keep the caption the grid takes from the bound column.
        e.Layout.Bands[0].Columns["em_co2"].Group = e.Layout.Bands[0].Groups["grpEmissions1"];
        e.Layout.Bands[0].Columns["em_co2"].Header.Caption = TransNetCO2;
        e.Layout.Bands[0].Columns["em_co2"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_co2"].CellActivation = Activation.NoEdit;

        e.Layout.Bands[0].Columns["em_ch4"].Group = e.Layout.Bands[0].Groups["grpEmissions1"];
        e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_ch4"].CellActivation = Activation.NoEdit;

        e.Layout.Bands[0].Columns["em_n2o"].Group = e.Layout.Bands[0].Groups["grpEmissions1"];
        e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_n2o"].CellActivation = Activation.NoEdit;
      }

      {
        // grpEmissions2 holds HFC, PFC, SF6 and em_ohg1 under the TransEmissionsEq caption.
        e.Layout.Bands[0].Columns["em_hfc"].Group = e.Layout.Bands[0].Groups["grpEmissions2"];
        e.Layout.Bands[0].Columns["em_hfc"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_hfc"].CellActivation = Activation.NoEdit;

        e.Layout.Bands[0].Columns["em_pfc"].Group = e.Layout.Bands[0].Groups["grpEmissions2"];
        e.Layout.Bands[0].Columns["em_pfc"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_pfc"].CellActivation = Activation.NoEdit;

        e.Layout.Bands[0].Columns["em_sf6"].Group = e.Layout.Bands[0].Groups["grpEmissions2"];
        e.Layout.Bands[0].Columns["em_sf6"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_sf6"].CellActivation = Activation.NoEdit;

        e.Layout.Bands[0].Columns["em_ohg1"].Group = e.Layout.Bands[0].Groups["grpEmissions2"];
        e.Layout.Bands[0].Columns["em_ohg1"].Header.Caption = TransOHG1;
        e.Layout.Bands[0].Columns["em_ohg1"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_ohg1"].CellActivation = Activation.NoEdit;
        // Caps the width that autosizing can give this column.
        e.Layout.Bands[0].Columns["em_ohg1"].MaxWidth = 100;
      }

      {
        // grpEmissions3 holds em_ohg2 and the five remaining columns, again under the Gg caption.
        e.Layout.Bands[0].Columns["em_ohg2"].Group = e.Layout.Bands[0].Groups["grpEmissions3"];
        e.Layout.Bands[0].Columns["em_ohg2"].Header.Caption = TransOHG2;
        e.Layout.Bands[0].Columns["em_ohg2"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_ohg2"].CellActivation = Activation.NoEdit;
        e.Layout.Bands[0].Columns["em_ohg2"].MaxWidth = 100;

        e.Layout.Bands[0].Columns["em_nox"].Group = e.Layout.Bands[0].Groups["grpEmissions3"];
        e.Layout.Bands[0].Columns["em_nox"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_nox"].CellActivation = Activation.NoEdit;

        e.Layout.Bands[0].Columns["em_co"].Group = e.Layout.Bands[0].Groups["grpEmissions3"];
        e.Layout.Bands[0].Columns["em_co"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_co"].CellActivation = Activation.NoEdit;

        e.Layout.Bands[0].Columns["em_nmvoc"].Group = e.Layout.Bands[0].Groups["grpEmissions3"];
        e.Layout.Bands[0].Columns["em_nmvoc"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_nmvoc"].CellActivation = Activation.NoEdit;

        e.Layout.Bands[0].Columns["em_so2"].Group = e.Layout.Bands[0].Groups["grpEmissions3"];
        e.Layout.Bands[0].Columns["em_so2"].CellAppearance.TextHAlign = HAlign.Right;
        e.Layout.Bands[0].Columns["em_so2"].CellActivation = Activation.NoEdit;
      }

      // These columns are hidden, not removed, because InitializeRow and the preferences handler
      // read them.
      e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
      e.Layout.Bands[0].Columns["enabled_cells"].Hidden = true;
      e.Layout.Bands[0].Columns["aggregated"].Hidden = true;

      // The data source is already set here, so this is the first call that applies the mask.
      // Earlier calls from Load did nothing.
      AdjustDecimalPlaces();
      // Reuses the preferences handler to colour aggregated rows. args is null on this path.
      frmPreferences_AppPreferencesChanged(grid, null);

      // Autosizing comes after formatting, so the widths fit the formatted text.
      foreach (UltraGridColumn column in e.Layout.Bands[0].Columns)
      {
        column.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
      }
    }

    /// <summary>
    /// Runs for each bound row, and again after every rebind. A row falls into one of three cases:
    /// header, aggregated, or ordinary with some cells disabled.
    /// </summary>
    private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
    {
      // Shared by the header and aggregated loops. The cast in the next check requires ipcc_code
      // to hold a string or null, and DBNull would throw.
      int i;

      // Header rows return early, so they never reach the enabled_cells lookup.
      if ((string)e.Row.Cells["ipcc_code"].Value == "header")
      {
        e.Row.Cells["category"].Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;

        // Starts at 1, so the category cell keeps its own column appearance.
        for (i = 1; i < e.Row.Cells.Count; i++)
        {
          e.Row.Cells[i].Appearance.BackColor = Color.LightGray;
        }

        return;
      }

      // Rows that are not headers need a non-null bool in aggregated, or the cast throws.
      if ((bool)e.Row.Cells["aggregated"].Value)
      {
        // The row contains computed values
        e.Row.Cells["category"].Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;

        // The same colours are reapplied by frmPreferences_AppPreferencesChanged after a
        // preference change.
        for (i = 1; i < e.Row.Cells.Count; i++)
        {
          e.Row.Cells[i].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
          e.Row.Cells[i].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
          e.Row.Cells[i].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
          e.Row.Cells[i].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
        }

        // Returning here means computed rows never have cells cleared by the step below.
        return;
      }

      // Disables non valid cells
      ArrayList enabledCells = (ArrayList)e.Row.Cells["enabled_cells"].Value;
      // The underlying data row, so the clearing below changes stored values and not only what the
      // grid shows.
      DataRowView rv = (DataRowView)e.Row.ListObject;
      // Every column key is tested, hidden ones included. enabled_cells must therefore list every
      // column whose value should survive, and it must hold a non-null ArrayList of key strings.
      foreach (UltraGridCell cell in e.Row.Cells)
      {
        if (!enabledCells.Contains(cell.Column.Key))
        {
          // Writing through the DataRowView clears the value in the data itself, so it is also
          // blank in the export.
          rv.Row[cell.Column.Key] = DBNull.Value;
          // Greys the cleared cell so it stands apart from cells holding values.
          e.Row.Cells[cell.Column.Key].Appearance.BackColor = Color.LightGray;
        }
      }
    }

    /// <summary>
    /// Asks for a path, builds a workbook with a year line, the grid and a bordered documentation
    /// block, saves it, and offers to open it. Any failure is reported in one message.
    /// </summary>
    private void btnExcel_Click(object sender, System.EventArgs e)
    {
      // Row index 0 holds the year line, so the grid export starts at index 1.
      int currentRow = 1;
      try
      {
        SaveFileDialog dialog = new SaveFileDialog();
        dialog.AddExtension = true;
        dialog.DefaultExt = "xls";
        dialog.Filter = "Excel files (*.xls)|*.xls";
        dialog.OverwritePrompt = true;
        dialog.Title = getText(1330);

        // An empty setting falls back to the user's Personal (My Documents) folder.
        if (Settings.Default.InitialSaveFileDialogDirectory == "")
        {
          dialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
        else
        {
          dialog.InitialDirectory = Settings.Default.InitialSaveFileDialogDirectory;
        }

        DialogResult result = dialog.ShowDialog(this);
        // On cancel, the saved directory is left unchanged.
        if (result != DialogResult.OK)
        {
          // Nothing is written when the dialog is cancelled.
          MessageBox.Show(getText(1331), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          return;
        }

        // The chosen folder becomes the starting folder for the next save dialog.
        Settings.Default.InitialSaveFileDialogDirectory = Path.GetDirectoryName(dialog.FileName);
        Settings.Default.Save();

        Cursor.Current = Cursors.WaitCursor;

        WorksheetMergedCellsRegion mergedCells = null;

        Workbook workbook = new Workbook();
        string wsheetName = getText(1332); // Summary Table
        // Excel limits sheet names to 31 characters, so longer translations are cut.
        wsheetName = wsheetName.Substring(0, (wsheetName.Length > 31 ? 31 : wsheetName.Length));
        Worksheet worksheet = workbook.Worksheets.Add(wsheetName);
        // A1 is row 0, column 0, directly above where the grid starts.
        worksheet.GetCell("A1").Value = getText(91) + ": " + ShrItems.CurrentInventory.Year;

        // The export also works when the tab was never selected, loading the table the same way
        // tab_SelectedTabChanged does.
        if (grid.DataSource == null)
        {
          stTable.Initialize();
          stTable.FillData();
          grid.DataSource = stTable;
          stTable.AcceptChanges();
        }

        // Export raises EndExport, which sets lastExportedRowNumber before this call returns. Row
        // 0 holds the year line, so the grid starts at row index 1.
        excelExporter.Export(grid, worksheet, currentRow, 0);            // Export the grid

        // One blank row separates the grid from the title. Example: last grid row 40 puts the
        // title at row 42 and the box on rows 43 to 52.
        currentRow = lastExportedRowNumber + 2;
        // Uses the same text id as the Documentation Box pane caption in translateTexts.
        worksheet.Rows[currentRow].Cells[0].Value = getText(1333);
        worksheet.Rows[currentRow].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

        // The box spans ten rows and columns 0 to 8, that is A to I.
        mergedCells = worksheet.MergedCellsRegions.Add(currentRow + 1, 0, currentRow + 10, 8);
        mergedCells.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
        mergedCells.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
        mergedCells.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
        mergedCells.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
        mergedCells.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
        mergedCells.CellFormat.WrapText = ExcelDefaultableBoolean.True;
        // This writes the last loaded or saved text, not unsaved edits still in the box.
        mergedCells.Value = documentation;

        // The dialog has already confirmed any overwrite.
        workbook.Save(dialog.FileName);

        // Open file

        Cursor.Current = Cursors.Default;

        // The question runs after the save, so the file exists whatever the answer.
        result = MessageBox.Show(getText(1334), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (result == DialogResult.Yes)
        {
          Process proc = new Process();
          proc.StartInfo.FileName = dialog.FileName;
          // Shell execution opens the file with the program Windows associates with .xls.
          proc.StartInfo.UseShellExecute = true;
          proc.Start();
        }
      }
      catch (Exception ex)
      {
        // The success path resets the cursor before its question, so the error path must do it
        // here.
        Cursor.Current = Cursors.Default;
        MessageBox.Show(string.Format("{0} {1}", getText(1335), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Stores the worksheet row index the exporter reached. btnExcel_Click offsets the
    /// documentation block from this value.
    /// </summary>
    private void excelExporter_EndExport(object sender, EndExportEventArgs e)
    {
      // Read by btnExcel_Click as soon as Export returns.
      lastExportedRowNumber = e.CurrentRowIndex;
    }

    /// <summary>
    /// Builds a .NET custom numeric format from the decimal controls and the thousand-separator
    /// setting. It applies the format to the twelve emission columns and every band summary.
    /// </summary>
    private void AdjustDecimalPlaces()
    {
      string decimalPlaceholder;

      // "0" always prints the digit and "#" prints it only when needed. Example: 1.5 with 3 places
      // shows as 1.500 under "0.000" and as 1.5 under "0.###".
      if (chkDecimalStrict.Checked)
        decimalPlaceholder = "0";
      else
        decimalPlaceholder = "#";

      // Example: 2 strict places with the separator setting on gives "###,###,###,##0.00". With
      // the setting off it gives "0.00".
      string formatMask = "0";
      if (PRILANIX.Properties.Settings.Default.GridUseThousandSeparator)
      {
        // A comma between digit placeholders turns on grouping with the culture's separator.
        // Example: 1234567.8 at 2 strict places shows as 1,234,567.80.
        formatMask = "###,###,###,##0";
      }

      // Builds the decimal part. Example: 3 places gives ".000" when strict and ".###" otherwise.
      // Zero places adds no point at all.
      string decPlaces = "";
      // numDecimal allows 0 to 8, so the loop runs at most eight times.
      for (int i = 1; i <= numDecimal.Value; i++)
      {
        if (decPlaces == "")
        {
          decPlaces = decPlaces + "." + decimalPlaceholder;
        }
        else
        {
          decPlaces += decimalPlaceholder;
        }
      }

      // Example: 2 places, not strict, with the separator setting off gives "0.##".
      formatMask = formatMask + decPlaces;

      // The columns exist only after binding. Before that the mask is built and dropped.
      if (grid.DataSource != null)
      {
        grid.DisplayLayout.Bands[0].Columns["em_co2"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_ch4"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_n2o"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_hfc"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_pfc"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_sf6"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_ohg1"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_ohg2"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_nox"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_co"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_nmvoc"].Format = formatMask;
        grid.DisplayLayout.Bands[0].Columns["em_so2"].Format = formatMask;

        foreach (SummarySettings smSettings in grid.DisplayLayout.Bands[0].Summaries)
        {
          // Summary formats take a composite string, so the mask is wrapped as {0:mask}.
          smSettings.DisplayFormat = "{0:" + formatMask + "}";
        }

        // Resizes after the format change so the widths fit the longer or shorter text.
        foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
        {
          column.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
        }
      }
    }

    /// <summary>
    /// Also runs while Load sets the stored value, before any binding exists.
    /// </summary>
    private void numDecimal_ValueChanged(object sender, EventArgs e)
    {
      AdjustDecimalPlaces();
    }

    private void chkDecimalStrict_CheckedChanged(object sender, EventArgs e)
    {
      AdjustDecimalPlaces();
    }

    /// <summary>
    /// Opens preferences modally on the grid colours tab. Colour changes made there reach this grid
    /// through frmPreferences_AppPreferencesChanged.
    /// </summary>
    private void btnGridColors_Click(object sender, EventArgs e)
    {
      Program.frmPreferences.ActivateTab("gridColors");
      Program.frmPreferences.ShowDialog(this);
    }

    /// <summary>
    /// Reloads the note and, when a tab is selected, refills and rebinds the table. It is called on
    /// inventory year changes and on activation after a deactivation.
    /// </summary>
    private void Recalculate()
    {
      // Runs before the tab check, so the documentation is always reloaded. Unsaved text in the
      // box is replaced.
      FillDocumentation();

      // Information is only displayed for the selected tab
      if (tab.SelectedTab == null) { return; }
      // Unbinding first makes the grid rebind, so InitializeLayout and InitializeRow run again on
      // the new data.
      grid.DataSource = null;

      // The catch does not rethrow, so the cursor is always reset.
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        // Only FillData is called here. Initialize runs on first load in tab_SelectedTabChanged or
        // btnExcel_Click.
        stTable.FillData();
        // Rebinding fires InitializeLayout and InitializeRow again. AcceptChanges must follow, as
        // in tab_SelectedTabChanged.
        grid.DataSource = stTable;
        stTable.AcceptChanges();
      }
      catch (Exception ex)
      {
        // On failure the grid stays unbound. tab_SelectedTabChanged would then call Initialize
        // again on the next selection.
        MessageBox.Show(string.Format("{0} {1}", getText(1326), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Runs each time the form gains focus, and does work only once mustRecalculate is set.
    /// </summary>
    private void FormReportSummary_Activated(object sender, EventArgs e)
    {
      if (!mustRecalculate)
      {
        return;
      }
      // Unsaved notes in the box are put back after the reload.
      string pendingDoc = txtDocBox.Text;
      // Uses the same quote swap as txtDocBox_Validating. Example: unchanged text containing it's
      // still matches a stored it`s.
      bool docEdited = pendingDoc.Replace("'", "`") != documentation;
      Recalculate();
      // documentation now holds the reloaded text. A restored edit therefore still differs from
      // it, and Validating still prompts to save.
      if (docEdited) txtDocBox.Text = pendingDoc;
    }

    private void FormReportSummary_Deactivate(object sender, EventArgs e)
    {
      // Nothing sets this back to false, so every activation after the first deactivation reloads
      // the table and documentation.
      mustRecalculate = true;
    }

    //_______________________________________________________________________________________________________________________________________________
    // Translate methods
    //_______________________________________________________________________________________________________________________________________________

    private string getText(int id)
    {
      // Looks up a translated string by numeric id through the shared translator.
      return Program.Translator.getTextByID(id);
    }

    /// <summary>
    /// Looks up a translated string by the control's full path as built by
    /// UltraUtilities.getFullPath.
    /// </summary>
    private string getText(Control ctrl)
    {
      return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
    }

    private void translateTexts()
    {
      this.Text = getText(1336); // Summary Table window title

      tab.Tabs[0].Text = getText(1332); // Summary Table
      lblNumDecimal1.Text = getText(1337); // Number of decimal places:
      chkDecimalStrict.Text = getText(1273); // Also for numbers with less or no decimal places
      btnExcel.Text = getText(1239); // Export to Excel

      // Pane index 0 is the legend and index 1 the documentation panel, in the order the panes are
      // added in InitializeComponent.
      this.ultraDockManager1.ControlPanes[0].Text = getText(1338); // Legend
      this.ultraDockManager1.ControlPanes[1].Text = getText(1333); // Documentation Box

      btnSaveDoc.Text = getText(571); // Save
    }

    /// <summary>
    /// Updates captions on the bound layout in place, without a rebind.
    /// </summary>
    private void translateGrid()
    {
      // Before binding there are no groups or columns. InitializeLayout later reads the same Trans
      // properties, so captions come out in the current language.
      if (grid.DataSource == null) { return; }
      if (grid.DisplayLayout.Bands[0] == null) { return; }
      if (grid.DisplayLayout.Bands[0].Columns.Count == 0) { return; }

      // Band 0 is the only band, since the grid uses the SingleBand view style.
      UltraGridBand b = grid.DisplayLayout.Bands[0];

      b.Groups["grpEmissions1"].Header.Caption = TransEmissionsGg;
      b.Groups["grpEmissions2"].Header.Caption = TransEmissionsEq;
      b.Groups["grpEmissions3"].Header.Caption = TransEmissionsGg;

      b.Columns["category"].Header.Caption = TransCategories;
      b.Columns["em_co2"].Header.Caption = TransNetCO2;
      b.Columns["em_ohg1"].Header.Caption = TransOHG1;
      b.Columns["em_ohg2"].Header.Caption = TransOHG2;
    }

    /// <summary>
    /// {1}{0} puts the translated word on the first line and "(Gg)" on the second.
    /// </summary>
    private string TransEmissionsGg { get { return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(311)); } }
    /// <summary>
    /// Puts the translated word on the first line and the second text followed by "(Gg)" on the
    /// next.
    /// </summary>
    private string TransEmissionsEq { get { return string.Format("{1}{0}{2} (Gg)", Environment.NewLine, getText(311), getText(62)); } }
    private string TransCategories { get { return getText(481); } }
    /// <summary>
    /// The bracketed numbers here and in the two properties below are literal text. Only {0} is
    /// replaced.
    /// </summary>
    private string TransNetCO2 { get { return string.Format("{0} (1)(2)", getText(1339)); } }
    private string TransOHG1 { get { return string.Format("{0} (3)", getText(1340)); } }
    private string TransOHG2 { get { return string.Format("{0} (4)", getText(1341)); } }

    /// <summary>
    /// Subscribed to AfterLanguageChange in the constructor. It retranslates the fixed texts, then
    /// the grid captions when a layout exists.
    /// </summary>
    public void OnChangeLanguage(Language toLng)
    {
      translateTexts();
      translateGrid();
    }

    //_______________________________________________________________________________________________________________________________________________
    // Designer
    //_______________________________________________________________________________________________________________________________________________

    private System.ComponentModel.IContainer components;
    private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
    private Infragistics.Win.UltraWinDock.AutoHideControl _FormReportSummaryAutoHideControl;
    private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportSummaryUnpinnedTabAreaTop;
    private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportSummaryUnpinnedTabAreaBottom;
    private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportSummaryUnpinnedTabAreaLeft;
    private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportSummaryUnpinnedTabAreaRight;
    /// <summary>
    /// Its EndExport event is wired to excelExporter_EndExport in InitializeComponent.
    /// </summary>
    private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter excelExporter;
    private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel legend;
    private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
    private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button btnSaveDoc;
    /// <summary>
    /// Its Validating event prompts to save when the text differs from documentation.
    /// </summary>
    private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor txtDocBox;
    private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
    private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
    private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
    private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private System.Windows.Forms.Button btnExcel;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
    private Infragistics.Win.UltraWinGrid.UltraGrid grid;
    private System.Windows.Forms.CheckBox chkDecimalStrict;
    private System.Windows.Forms.Label lblNumDecimal1;
    private System.Windows.Forms.NumericUpDown numDecimal;

    /// <summary>
    /// The components container holds the dock manager and the Excel exporter. Child controls are
    /// disposed by base.Dispose.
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
    /// Creates and lays out the controls and wires every form, grid, tab and control event handler
    /// used above. numDecimal is limited to 0 to 8. The dock manager saves its pane layout under
    /// its SettingsKey and restores it through LoadComponentSettings before EndInit.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReportSummary));
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("d0b213b6-f053-4b98-b5b8-0e1c6e7330c5"));
      Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("b01eb2a5-2f89-4f91-8686-370133d5e531"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("d0b213b6-f053-4b98-b5b8-0e1c6e7330c5"), -1);
      Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("e90f921a-7e39-4dff-8998-cd19fa0d46b7"), new System.Guid("cd81878c-6a08-42ba-a59a-92b826e1a425"), -1, new System.Guid("d0b213b6-f053-4b98-b5b8-0e1c6e7330c5"), 0);
      Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("cd81878c-6a08-42ba-a59a-92b826e1a425"));
      Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
      this.legend = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.btnSaveDoc = new System.Windows.Forms.Button();
      this.txtDocBox = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
      this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
      this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.chkDecimalStrict = new System.Windows.Forms.CheckBox();
      this.lblNumDecimal1 = new System.Windows.Forms.Label();
      this.numDecimal = new System.Windows.Forms.NumericUpDown();
      this.btnExcel = new System.Windows.Forms.Button();
      this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
      this._FormReportSummaryUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
      this._FormReportSummaryUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
      this._FormReportSummaryUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
      this._FormReportSummaryUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
      this._FormReportSummaryAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
      this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
      this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
      this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
      this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
      this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
      this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
      this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
      this.panel1.SuspendLayout();
      this.ultraTabPageControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
      this.windowDockingArea1.SuspendLayout();
      this.dockableWindow1.SuspendLayout();
      this.dockableWindow2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
      this.tab.SuspendLayout();
      this.ultraTabSharedControlsPage1.SuspendLayout();
      this.SuspendLayout();
      //
      // legend
      //
      this.legend.Dock = System.Windows.Forms.DockStyle.Fill;
      this.legend.Location = new System.Drawing.Point(0, 20);
      this.legend.Name = "legend";
      this.legend.Size = new System.Drawing.Size(487, 195);
      this.legend.TabIndex = 16;
      this.legend.TabStop = true;
      this.legend.Value = resources.GetString("legend.Value");
      //
      // panel1
      //
      this.panel1.Controls.Add(this.btnSaveDoc);
      this.panel1.Controls.Add(this.txtDocBox);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 20);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(486, 195);
      this.panel1.TabIndex = 18;
      //
      // btnSaveDoc
      //
      this.btnSaveDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSaveDoc.Location = new System.Drawing.Point(404, 3);
      this.btnSaveDoc.Name = "btnSaveDoc";
      this.btnSaveDoc.Size = new System.Drawing.Size(75, 23);
      this.btnSaveDoc.TabIndex = 2;
      this.btnSaveDoc.Text = "Save";
      this.btnSaveDoc.UseVisualStyleBackColor = true;
      this.btnSaveDoc.Click += new System.EventHandler(this.btnSaveDoc_Click);
      //
      // txtDocBox
      //
      this.txtDocBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtDocBox.Location = new System.Drawing.Point(1, 0);
      this.txtDocBox.Name = "txtDocBox";
      this.txtDocBox.Size = new System.Drawing.Size(400, 193);
      this.txtDocBox.TabIndex = 1;
      this.txtDocBox.Value = "";
      this.txtDocBox.Validating += new System.ComponentModel.CancelEventHandler(this.txtDocBox_Validating);
      //
      // ultraTabPageControl1
      //
      this.ultraTabPageControl1.Controls.Add(this.grid);
      this.ultraTabPageControl1.Controls.Add(this.chkDecimalStrict);
      this.ultraTabPageControl1.Controls.Add(this.lblNumDecimal1);
      this.ultraTabPageControl1.Controls.Add(this.numDecimal);
      this.ultraTabPageControl1.Controls.Add(this.btnExcel);
      this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
      this.ultraTabPageControl1.Name = "ultraTabPageControl1";
      this.ultraTabPageControl1.Size = new System.Drawing.Size(974, 429);
      //
      // grid
      //
      this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      appearance1.BackColor = System.Drawing.Color.White;
      this.grid.DisplayLayout.Appearance = appearance1;
      appearance2.BackColor = System.Drawing.Color.Transparent;
      this.grid.DisplayLayout.Override.CardAreaAppearance = appearance2;
      appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      appearance3.FontData.BoldAsString = "False";
      appearance3.FontData.Name = "Arial";
      appearance3.FontData.SizeInPoints = 8F;
      appearance3.ForeColor = System.Drawing.Color.White;
      appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
      this.grid.DisplayLayout.Override.HeaderAppearance = appearance3;
      appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance4;
      appearance5.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
      appearance5.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.None;
      appearance5.ForeColor = System.Drawing.Color.Black;
      this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance5;
      this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
      this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.grid.Location = new System.Drawing.Point(1, 1);
      this.grid.Name = "grid";
      this.grid.Size = new System.Drawing.Size(971, 400);
      this.grid.TabIndex = 12;
      this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
      this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
      //
      // chkDecimalStrict
      //
      this.chkDecimalStrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkDecimalStrict.AutoSize = true;
      this.chkDecimalStrict.BackColor = System.Drawing.Color.Transparent;
      this.chkDecimalStrict.Location = new System.Drawing.Point(214, 412);
      this.chkDecimalStrict.Name = "chkDecimalStrict";
      this.chkDecimalStrict.Size = new System.Drawing.Size(247, 17);
      this.chkDecimalStrict.TabIndex = 25;
      this.chkDecimalStrict.Text = "Also for numbers with less or no decimal places";
      this.chkDecimalStrict.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.chkDecimalStrict.UseVisualStyleBackColor = false;
      this.chkDecimalStrict.CheckedChanged += new System.EventHandler(this.chkDecimalStrict_CheckedChanged);
      //
      // lblNumDecimal1
      //
      this.lblNumDecimal1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblNumDecimal1.AutoSize = true;
      this.lblNumDecimal1.BackColor = System.Drawing.Color.Transparent;
      this.lblNumDecimal1.Location = new System.Drawing.Point(3, 413);
      this.lblNumDecimal1.Name = "lblNumDecimal1";
      this.lblNumDecimal1.Size = new System.Drawing.Size(132, 13);
      this.lblNumDecimal1.TabIndex = 24;
      this.lblNumDecimal1.Text = "Number of decimal places:";
      //
      // numDecimal
      //
      this.numDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.numDecimal.Location = new System.Drawing.Point(169, 409);
      this.numDecimal.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
      this.numDecimal.Name = "numDecimal";
      this.numDecimal.Size = new System.Drawing.Size(39, 20);
      this.numDecimal.TabIndex = 23;
      this.numDecimal.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
      this.numDecimal.ValueChanged += new System.EventHandler(this.numDecimal_ValueChanged);
      //
      // btnExcel
      //
      this.btnExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnExcel.Location = new System.Drawing.Point(820, 403);
      this.btnExcel.Name = "btnExcel";
      this.btnExcel.Size = new System.Drawing.Size(150, 23);
      this.btnExcel.TabIndex = 15;
      this.btnExcel.Text = "Export to Excel";
      this.btnExcel.UseVisualStyleBackColor = true;
      this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
      //
      // ultraDockManager1
      //
      this.ultraDockManager1.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Rounded1;
      this.ultraDockManager1.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Rounded1;
      this.ultraDockManager1.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2005;
      appearance6.BackColor = System.Drawing.SystemColors.InactiveCaption;
      appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      this.ultraDockManager1.DefaultPaneSettings.ActiveCaptionAppearance = appearance6;
      this.ultraDockManager1.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
      this.ultraDockManager1.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Rounded1;
      appearance7.BackColor = System.Drawing.SystemColors.InactiveCaption;
      appearance7.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      this.ultraDockManager1.DefaultPaneSettings.CaptionAppearance = appearance7;
      appearance8.BackColor = System.Drawing.SystemColors.InactiveCaption;
      appearance8.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      this.ultraDockManager1.DefaultPaneSettings.TabAppearance = appearance8;
      dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.VerticalSplit;
      dockAreaPane1.DockedBefore = new System.Guid("cd81878c-6a08-42ba-a59a-92b826e1a425");
      dockableControlPane1.Control = this.legend;
      dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(8, 8, 468, 187);
      dockableControlPane1.Size = new System.Drawing.Size(100, 100);
      dockableControlPane1.Text = "Legend";
      dockableControlPane2.Control = this.panel1;
      dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(0, 94, 467, 187);
      dockableControlPane2.Size = new System.Drawing.Size(100, 100);
      dockableControlPane2.Text = "Documentation Box";
      dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1,
            dockableControlPane2});
      dockAreaPane1.SelectedTabIndex = 1;
      dockAreaPane1.Size = new System.Drawing.Size(978, 215);
      dockAreaPane2.FloatingLocation = new System.Drawing.Point(46, 773);
      dockAreaPane2.Size = new System.Drawing.Size(978, 95);
      this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
      this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
      this.ultraDockManager1.HostControl = this;
      this.ultraDockManager1.SaveSettings = true;
      this.ultraDockManager1.SettingsKey = "FormReportSummary.ultraDockManager1";
      this.ultraDockManager1.ShowCloseButton = false;
      this.ultraDockManager1.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
      this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
      //
      // _FormReportSummaryUnpinnedTabAreaLeft
      //
      this._FormReportSummaryUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this._FormReportSummaryUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this._FormReportSummaryUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
      this._FormReportSummaryUnpinnedTabAreaLeft.Name = "_FormReportSummaryUnpinnedTabAreaLeft";
      this._FormReportSummaryUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
      this._FormReportSummaryUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 675);
      this._FormReportSummaryUnpinnedTabAreaLeft.TabIndex = 0;
      //
      // _FormReportSummaryUnpinnedTabAreaRight
      //
      this._FormReportSummaryUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
      this._FormReportSummaryUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this._FormReportSummaryUnpinnedTabAreaRight.Location = new System.Drawing.Point(978, 0);
      this._FormReportSummaryUnpinnedTabAreaRight.Name = "_FormReportSummaryUnpinnedTabAreaRight";
      this._FormReportSummaryUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
      this._FormReportSummaryUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 675);
      this._FormReportSummaryUnpinnedTabAreaRight.TabIndex = 1;
      //
      // _FormReportSummaryUnpinnedTabAreaTop
      //
      this._FormReportSummaryUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
      this._FormReportSummaryUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this._FormReportSummaryUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
      this._FormReportSummaryUnpinnedTabAreaTop.Name = "_FormReportSummaryUnpinnedTabAreaTop";
      this._FormReportSummaryUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
      this._FormReportSummaryUnpinnedTabAreaTop.Size = new System.Drawing.Size(978, 0);
      this._FormReportSummaryUnpinnedTabAreaTop.TabIndex = 2;
      //
      // _FormReportSummaryUnpinnedTabAreaBottom
      //
      this._FormReportSummaryUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._FormReportSummaryUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this._FormReportSummaryUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 675);
      this._FormReportSummaryUnpinnedTabAreaBottom.Name = "_FormReportSummaryUnpinnedTabAreaBottom";
      this._FormReportSummaryUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
      this._FormReportSummaryUnpinnedTabAreaBottom.Size = new System.Drawing.Size(978, 0);
      this._FormReportSummaryUnpinnedTabAreaBottom.TabIndex = 3;
      //
      // _FormReportSummaryAutoHideControl
      //
      this._FormReportSummaryAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this._FormReportSummaryAutoHideControl.Location = new System.Drawing.Point(0, 0);
      this._FormReportSummaryAutoHideControl.Name = "_FormReportSummaryAutoHideControl";
      this._FormReportSummaryAutoHideControl.Owner = this.ultraDockManager1;
      this._FormReportSummaryAutoHideControl.Size = new System.Drawing.Size(0, 0);
      this._FormReportSummaryAutoHideControl.TabIndex = 4;
      //
      // excelExporter
      //
      this.excelExporter.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.excelExporter_EndExport);
      //
      // windowDockingArea1
      //
      this.windowDockingArea1.Controls.Add(this.dockableWindow1);
      this.windowDockingArea1.Controls.Add(this.dockableWindow2);
      this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.windowDockingArea1.Location = new System.Drawing.Point(0, 455);
      this.windowDockingArea1.Name = "windowDockingArea1";
      this.windowDockingArea1.Owner = this.ultraDockManager1;
      this.windowDockingArea1.Size = new System.Drawing.Size(978, 220);
      this.windowDockingArea1.TabIndex = 17;
      //
      // dockableWindow1
      //
      this.dockableWindow1.Controls.Add(this.legend);
      this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
      this.dockableWindow1.Name = "dockableWindow1";
      this.dockableWindow1.Owner = this.ultraDockManager1;
      this.dockableWindow1.Size = new System.Drawing.Size(487, 215);
      this.dockableWindow1.TabIndex = 19;
      //
      // dockableWindow2
      //
      this.dockableWindow2.Controls.Add(this.panel1);
      this.dockableWindow2.Location = new System.Drawing.Point(492, 5);
      this.dockableWindow2.Name = "dockableWindow2";
      this.dockableWindow2.Owner = this.ultraDockManager1;
      this.dockableWindow2.Size = new System.Drawing.Size(486, 215);
      this.dockableWindow2.TabIndex = 20;
      //
      // windowDockingArea3
      //
      this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.windowDockingArea3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.windowDockingArea3.Location = new System.Drawing.Point(4, 4);
      this.windowDockingArea3.Name = "windowDockingArea3";
      this.windowDockingArea3.Owner = this.ultraDockManager1;
      this.windowDockingArea3.Size = new System.Drawing.Size(978, 95);
      this.windowDockingArea3.TabIndex = 0;
      //
      // tab
      //
      this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
      this.tab.Controls.Add(this.ultraTabPageControl1);
      this.tab.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tab.Location = new System.Drawing.Point(0, 0);
      this.tab.Name = "tab";
      this.tab.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.chkDecimalStrict,
            this.lblNumDecimal1,
            this.numDecimal,
            this.btnExcel});
      this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
      this.tab.Size = new System.Drawing.Size(978, 455);
      this.tab.TabIndex = 18;
      ultraTab1.Key = "st";
      ultraTab1.TabPage = this.ultraTabPageControl1;
      ultraTab1.Text = "Table A Summary Table";
      this.tab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
      this.tab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tab_SelectedTabChanged);
      //
      // ultraTabSharedControlsPage1
      //
      this.ultraTabSharedControlsPage1.Controls.Add(this.chkDecimalStrict);
      this.ultraTabSharedControlsPage1.Controls.Add(this.lblNumDecimal1);
      this.ultraTabSharedControlsPage1.Controls.Add(this.numDecimal);
      this.ultraTabSharedControlsPage1.Controls.Add(this.btnExcel);
      this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
      this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
      this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(974, 429);
      //
      // FormReportSummary
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(978, 675);
      this.Controls.Add(this._FormReportSummaryAutoHideControl);
      this.Controls.Add(this.tab);
      this.Controls.Add(this.windowDockingArea1);
      this.Controls.Add(this._FormReportSummaryUnpinnedTabAreaTop);
      this.Controls.Add(this._FormReportSummaryUnpinnedTabAreaBottom);
      this.Controls.Add(this._FormReportSummaryUnpinnedTabAreaLeft);
      this.Controls.Add(this._FormReportSummaryUnpinnedTabAreaRight);
      this.Name = "FormReportSummary";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "Summary Table";
      this.Activated += new System.EventHandler(this.FormReportSummary_Activated);
      this.Deactivate += new System.EventHandler(this.FormReportSummary_Deactivate);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormReportSummary_FormClosed);
      this.Load += new System.EventHandler(this.FormReportSummary_Load);
      this.Shown += new System.EventHandler(this.FormReportSummary_Shown);
      this.panel1.ResumeLayout(false);
      this.ultraTabPageControl1.ResumeLayout(false);
      this.ultraTabPageControl1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).EndInit();
      ((System.Configuration.IPersistComponentSettings)(this.ultraDockManager1)).LoadComponentSettings();
      ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
      this.windowDockingArea1.ResumeLayout(false);
      this.dockableWindow1.ResumeLayout(false);
      this.dockableWindow2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
      this.tab.ResumeLayout(false);
      this.ultraTabSharedControlsPage1.ResumeLayout(false);
      this.ultraTabSharedControlsPage1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
