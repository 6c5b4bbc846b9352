/*
 * Shows a grid bound to a ShortSummaryTable for the current inventory, plus a documentation editor
 * whose text is read from and written to short_sum_documentation by inventory id over OleDb. The
 * grid is bound lazily, when the "sst" tab is selected or when an Excel export needs it. Binding
 * raises grid_InitializeLayout, which sets groups, captions, formats and colors, and
 * grid_InitializeRow, which styles header and aggregated rows and blanks disabled cells;
 * AcceptChanges follows each bind. Year changes and reactivation after a deactivation go through
 * Recalculate, which reloads the documentation and rebinds the refilled table. The documentation
 * field holds the stored text and is the baseline that validation, reactivation and export use.
 * Handlers on application-wide events are added in the constructor and removed in
 * FormReportShortSummary_FormClosed.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.OleDb;
using System.IO;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Excel;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Report window showing the short summary table for the current inventory year, together with
    /// documentation notes stored per inventory. The table loads when its tab is selected and
    /// reloads on a year change and on reactivation.
    /// </summary>
    public class FormReportShortSummary : System.Windows.Forms.Form, ITranslatable
    {
        #region Attributes
        /// <summary>
        /// One table instance is reused for every bind. Initialize runs only on the first bind,
        /// while FillData refills it on each rebind.
        /// </summary>
        private ShortSummaryTable sstTable;
        /// <summary>
        /// Text as last loaded or saved, with apostrophes already turned into backticks. Starts
        /// empty until FillDocumentation runs on Load.
        /// </summary>
        private string documentation;
        /// <summary>
        /// Last worksheet row index written by the grid exporter, set in excelExport_EndExport.
        /// </summary>
        private int lastExportedRowNumber;
        /// <summary>
        /// This is set on deactivation and never cleared. After the first deactivation, every
        /// activation recalculates.
        /// </summary>
        private bool mustRecalculate;

        /// <summary>
        /// Set once in the constructor from SharedItems.Instance. Every inventory lookup in this
        /// form goes through CurrentInventory on it.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        #endregion

        #region Initialization and Shared Events
        /// <summary>
        /// Fields are set before InitializeComponent. The controls must exist before translateTexts
        /// assigns their texts, and before any handler can touch them.
        /// </summary>
        public FormReportShortSummary()
        {
            sstTable = new ShortSummaryTable();
            documentation = "";
            // The wait cursor set here is reset in FormReportShortSummary_Shown.
            Cursor.Current = Cursors.WaitCursor;
            // Builds the controls and wires the form and grid events that drive loading and
            // formatting.
            InitializeComponent();

            // Must be assigned before the InventoryYearChanged subscription below, which reads
            // ShrItems.
            ShrItems = SharedItems.Instance;

            // delegates registration
            Program.currentUser.BeforeUserLogout += new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
            ShrItems.CurrentInventory.InventoryYearChanged += new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
            DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);
            Program.frmPreferences.AppPreferencesChanged += new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
            // These subscriptions sit on long-lived objects. The form stays registered with them
            // until FormClosed removes each one.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;

            // texts translation
            translateTexts();
        }

        /// <summary>
        /// Leaves edit mode in the documentation box before the form closes when the database
        /// connection closes.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            // Checks the InEditMode flag with a bitwise AND, because CurrentState can hold several
            // flags at once.
            if ((txtDocBox.CurrentState & Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditorState.InEditMode) == Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditorState.InEditMode) {
                txtDocBox.PerformAction(Infragistics.Win.FormattedLinkLabel.FormattedLinkEditorAction.ExitEditMode, false, false);
            }
            // Closing raises FormClosed, which removes this handler and the other subscriptions.
            Close();
        }

        /// <summary>
        /// Runs both from the preferences event and directly from grid_InitializeLayout, which
        /// passes null args. It reapplies the grid style, the computed-cell colors and the number
        /// formats.
        /// </summary>
        private void frmPreferences_AppPreferencesChanged(object sender, AppPreferencesChangedEventArgs args)
        {
            // aplicando los colores definidos en Preferencias
            UltraUtilities.ApplyStyle2Grid(grid, args);

            // aplicando el color definido en Preferencias a las celdas con valores computados (agregados)
            if (grid.DataSource != null) {
                // InitializeRow only colors aggregated rows at bind time. This loop repaints them
                // when the colors change later. Starting at index 1 leaves the first cell as it
                // is.
                foreach (UltraGridRow row in grid.Rows) {
                    if ((bool)row.Cells["aggregated"].Value) {
                        for (int i = 1; i < row.Cells.Count; i++) {
                            row.Cells[i].Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells[i].Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells[i].Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells[i].Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                        }
                    }
                }
            }
            // Column widths are recomputed there as well, after the new colors are applied.
            AdjustDecimalPlaces();
        }

        /// <summary>
        /// Copies the saved decimal settings into the controls. Their change events call
        /// AdjustDecimalPlaces, which does nothing while the grid is unbound. A saved value outside
        /// numDecimal's 0 to 8 range would make NumericUpDown throw.
        /// </summary>
        private void FormReportShortSummary_Load(object sender, EventArgs e)
        {
            // Mostrar la informacion almacenada en base de datos 
            numDecimal.Value = Properties.Settings.Default.ReportDecimalPlaces;
            chkDecimalStrict.Checked = Properties.Settings.Default.ReportDecimalPlacesStrict;

            // Loads the note for the inventory that is current when the form loads, and sets the
            // comparison baseline.
            FillDocumentation();
        }

        private void FormReportShortSummary_Shown(object sender, EventArgs e)
        {
            // The maximize preference is applied in Shown, after the form first appears.
            if (Properties.Settings.Default.OpenReportsMaximized) {
                this.WindowState = FormWindowState.Maximized;
            }
            // Resets the wait cursor set in the constructor.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Removes each handler added in the constructor, so the closed form no longer reacts to
        /// logout, year, connection, preference or language events.
        /// </summary>
        private void FormReportShortSummary_FormClosed(object sender, FormClosedEventArgs e)
        {
            // delegates unregistration
            Program.currentUser.BeforeUserLogout -= new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
            // Removal with a new delegate instance works because delegates compare equal by target
            // and method.
            ShrItems.CurrentInventory.InventoryYearChanged -= new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
            DatabaseManager.Instance.OnConnectionClosed -= new Action(DatabaseManager_OnConnectionClosed);
            Program.frmPreferences.AppPreferencesChanged -= new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        /// <summary>
        /// Raised by the shared inventory when its year changes while this form is open.
        /// </summary>
        private void currentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
        {
            // An inventory id of -1 leaves the form unchanged.
            if (ShrItems.CurrentInventory.InventoryId == -1) return;

            // Recalculate reloads the documentation and, when a tab is selected, refills and
            // rebinds the grid.
            Recalculate();
        }

        private void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
        {
            // Closing runs FormClosed, which removes the handlers.
            this.Close();
        }

        private void tab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // The cursor is reset after the try block. An exception shows a message and does not
            // skip the reset.
            Cursor.Current = Cursors.WaitCursor;
            try {
                // "sst" is the key of the only tab the designer creates.
                if (e.Tab.Key == "sst") // Ver datos para tab de Short Summary Table
                {
                    // A non-null DataSource means the table is already bound. Later tab changes
                    // then leave the grid alone, and reloads go through Recalculate.
                    if (grid.DataSource == null) {
                        // Initialize comes before FillData. btnExcel_Click repeats this same order
                        // when it has to bind the table.
                        sstTable.Initialize();
                        sstTable.FillData();
                        // Binding raises InitializeLayout and InitializeRow. AcceptChanges must
                        // come after it so the DBNull values written into disabled cells count as
                        // unchanged.
                        grid.DataSource = sstTable;
                        sstTable.AcceptChanges();
                    }
                }
            } catch (Exception excep) {
                // The error text is a translated prefix followed by the exception message.
                MessageBox.Show(string.Format("{0} {1}", getText(1326), excep.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
        }
        #endregion
        #region Documentation Events
        private void btnSaveDoc_Click(object sender, EventArgs e)
        {
            // Saves the note immediately, with no prompt or comparison.
            SaveDocumentation();
        }

        /// <summary>
        /// Runs when focus leaves the box. The event is never cancelled, so focus moves on whether
        /// the user saves or not.
        /// </summary>
        private void txtDocBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The comparison uses the same apostrophe replacement as SaveDocumentation. The prompt
            // therefore appears only when saving would store something different.
            if (txtDocBox.Text.Replace("'", "`") != documentation) {
                // Answering No keeps the edited text in the box without saving it, and the
                // baseline is not changed.
                DialogResult res = MessageBox.Show(getText(1327), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes) SaveDocumentation();
            }
        }

        /// <summary>
        /// Reads the single documentation value for the current inventory id. ExecuteScalar returns
        /// the first column of the first row, or null when no row exists.
        /// </summary>
        private void FillDocumentation()
        {
            OleDbCommand command = new OleDbCommand("", DatabaseManager.Instance.Connection);
            try {
                string sql = "SELECT documentation FROM short_sum_documentation WHERE ";
                // The id is an integer and is concatenated into the SQL as its decimal text.
                sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                command.CommandText = sql;

                object res = command.ExecuteScalar();
                // Both null (no row) and DBNull (a NULL column) give an empty box.
                if (res != null && res != DBNull.Value) {
                    txtDocBox.Text = (string)res;
                } else {
                    txtDocBox.Text = "";
                }

                // documentation is the baseline that txtDocBox_Validating compares against. A null
                // or DBNull result leaves both empty.
                documentation = txtDocBox.Text;
            } catch (Exception excep) {
                // If the query throws, neither the box nor the baseline is changed.
                MessageBox.Show(string.Format("{0} {1}", getText(1328), excep.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores the box text for the current inventory. It updates the row if one exists and
        /// inserts one otherwise.
        /// </summary>
        private void SaveDocumentation()
        {
            OleDbCommand command = new OleDbCommand("", DatabaseManager.Instance.Connection);
            try {
                // Apostrophes are stored as backticks. The box is then set to the converted text
                // so that it equals documentation, and Validating sees no change.
                documentation = txtDocBox.Text.Replace("'", "`");

                string sql = "UPDATE short_sum_documentation ";
                sql += "SET documentation = ? ";
                sql += "WHERE ";
                sql += "inventory_id = ?";

                command.CommandText = sql;
                // OLE DB binds ? placeholders by position, so the parameters are added in
                // statement order: documentation, then inventory_id.
                command.Parameters.Add("@documentation", OleDbType.LongVarWChar).Value = documentation;
                command.Parameters.AddWithValue("@inventory_id", ShrItems.CurrentInventory.InventoryId);
                // The update runs first. When no row exists for this inventory it affects zero
                // rows and the note is inserted instead, so later saves update that row.
                if (command.ExecuteNonQuery() == 0) {
                    sql = "INSERT INTO short_sum_documentation (inventory_id, documentation) VALUES (";
                    sql += "?, ";
                    sql += "?)";

                    command.CommandText = sql;
                    // The parameters are cleared and re-added because the INSERT lists
                    // inventory_id before documentation.
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@inventory_id", ShrItems.CurrentInventory.InventoryId);
                    command.Parameters.Add("@documentation", OleDbType.LongVarWChar).Value = documentation;
                    command.ExecuteNonQuery();
                }
                // After a failure the catch leaves the box unchanged. The baseline, however,
                // already holds the converted text.
                txtDocBox.Text = documentation;
            } catch (Exception excep) {
                MessageBox.Show(string.Format("{0} {1}", getText(1329), excep.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion # DocumentationEvents
        #region Grid Events
        /// <summary>
        /// Runs when a data source is bound. It arranges the band into a fixed category group and
        /// three emission groups, with captions taken from the Trans properties.
        /// </summary>
        private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Two group header lines fit the two-line captions built with Environment.NewLine in
            // TransEmissionsGg and TransEmissionsEq.
            e.Layout.Bands[0].GroupHeaderLines = 2;
            // Six header lines leave room for wrapped column captions. WrapHeaderText is enabled
            // further down.
            e.Layout.Bands[0].ColHeaderLines = 6;
            // The grid is read-only for structure. Rows cannot be added or deleted, and every
            // visible column below uses NoEdit.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.UseFixedHeaders = true;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // The category group has an empty caption and a fixed header, so it stays in view
            // while the emission columns scroll horizontally.
            e.Layout.Bands[0].Groups.Add("grpCategories", "");
            e.Layout.Bands[0].Groups["grpCategories"].Header.Fixed = true;
            e.Layout.Bands[0].Groups.Add("grpEmissions1", TransEmissionsGg);
            e.Layout.Bands[0].Groups.Add("grpEmissions2", TransEmissionsEq);
            e.Layout.Bands[0].Groups.Add("grpEmissions3", TransEmissionsGg);

            e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["grpCategories"];
            e.Layout.Bands[0].Columns["category"].Header.Caption = TransCategories;
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["category"].Width = 400;

            // Group membership: grpEmissions1 takes em_co2, em_ch4 and em_n2o. grpEmissions2 takes
            // em_hfc, em_pfc, em_sf6 and em_ohg1. grpEmissions3 takes em_ohg2, em_nox, em_co,
            // em_nmvoc and em_so2.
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
            // Only the two OHG columns get a maximum width of 100.
            e.Layout.Bands[0].Columns["em_ohg1"].MaxWidth = 100;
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
            // These columns are hidden but still read by grid_InitializeRow and
            // frmPreferences_AppPreferencesChanged.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["enabled_cells"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;

            // Number formats are set before the column widths are auto-sized at the end of this
            // method.
            AdjustDecimalPlaces();

            // aplicando los colores definidos en Preferencias
            frmPreferences_AppPreferencesChanged(grid, null);

            // Widths are sized to the visible rows after formats and colors are applied.
            foreach (UltraGridColumn column in e.Layout.Bands[0].Columns) {
                column.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
            }
        }

        /// <summary>
        /// Runs for each row as it is bound. Header rows and aggregated rows are styled. For other
        /// rows, cells not listed in enabled_cells are blanked.
        /// </summary>
        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // Header rows are checked first and return early, so their enabled_cells and
            // aggregated values are never read here.
            if ((string)e.Row.Cells["ipcc_code"].Value == "header") {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                for (int i = 1; i < e.Row.Cells.Count; i++) {
                    e.Row.Cells[i].Appearance.BackColor = Color.LightGray;
                }
                return;
            }

            // Aggregated rows get the computed-cell colors from the settings and skip the
            // enabled_cells pass, so none of their values are cleared. The loop starts at 1 and
            // leaves the first cell's colors as the column sets them.
            if ((bool)e.Row.Cells["aggregated"].Value) {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                for (int i = 1; i < e.Row.Cells.Count; i++) {
                    e.Row.Cells[i].Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells[i].Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells[i].Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells[i].Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                }
                return;
            }

            // listado de campos que deben estar habilitados. Es especificado en las querries de la tabla "categories"
            ArrayList enabledCells = (ArrayList)e.Row.Cells["enabled_cells"].Value;

            // Cells not listed in enabled_cells are cleared in the bound DataRow itself, not only
            // in the grid, so they show blank. Every caller binds and then calls AcceptChanges, so
            // these DBNull writes do not stay as pending row changes.
            DataRowView AccessDataRow = (DataRowView)e.Row.ListObject;
            // The loop writes through the row's DataRowView. The grid redisplays the value as
            // DBNull, and the gray back color marks the cell as disabled.
            foreach (UltraGridCell cell in e.Row.Cells) {
                if (!enabledCells.Contains(cell.Column.Key)) {
                    AccessDataRow.Row[cell.Column.Key] = DBNull.Value;
                    e.Row.Cells[cell.Column.Key].Appearance.BackColor = Color.LightGray;
                }
            }
        }
        #endregion
        #region Excel Export, Decimal Places adjust
        /// <summary>
        /// Writes a workbook with a title in A1, the grid below it, and the stored documentation in
        /// a merged box. The user may then open the file.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            // Index 1 is the second worksheet row, one below the A1 title.
            int currentRowNumber = 1;
            try {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.AddExtension = true;
                // AddExtension with DefaultExt "xls" appends .xls when the user types a name
                // without an extension.
                dialog.DefaultExt = "xls";
                dialog.Filter = "Excel files (*.xls)|*.xls";
                dialog.OverwritePrompt = true;
                dialog.Title = getText(1344);
                // An empty setting falls back to the user's Documents folder.
                if (Properties.Settings.Default.InitialSaveFileDialogDirectory == "") {
                    dialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                } else {
                    dialog.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;
                }

                DialogResult result = dialog.ShowDialog(this);
                // Cancelling the dialog writes no file and shows an information message.
                if (result != DialogResult.OK) {
                    MessageBox.Show(getText(1331), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The chosen folder is saved at once and becomes the starting folder for later
                // save dialogs.
                Properties.Settings.Default.InitialSaveFileDialogDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
                // The settings are saved before the export runs, so a failed export still keeps
                // the chosen folder.
                Properties.Settings.Default.Save();

                Cursor.Current = Cursors.WaitCursor;
                // Assigned only once the merged documentation region is created below.
                WorksheetMergedCellsRegion wmcr = null;
                Workbook workbook = new Workbook();
                string worksheetName = getText(1343);
                worksheetName = worksheetName.Substring(0, worksheetName.Length > 31 ? 31 : worksheetName.Length); // nombre de hoja no puede superar los 31 caracteres
                // The translated tab title, cut to 31 characters, names the sheet.
                Worksheet worksheet = workbook.Worksheets.Add(worksheetName);

                // ponemos en el worksheet como celda displonible la info del replorte (nombre del reporte + inentario)
                worksheet.GetCell("A1").Value = getText(91) + ": " + ShrItems.CurrentInventory.Year;

                // The table is built here if the tab has never loaded it, in the same order as in
                // tab_SelectedTabChanged.
                if (grid.DataSource == null) {
                    sstTable.Initialize();
                    sstTable.FillData();
                    grid.DataSource = sstTable;
                    sstTable.AcceptChanges();
                }
                // The grid export starts at row index 1 in the first column, below the title
                // written to A1.
                excelExporter.Export(grid, worksheet, currentRowNumber, 0);

                // EndExport stores the exporter's last row index during Export. Adding 2 leaves
                // one empty row before the documentation heading. For example, a last grid row at
                // index 40 puts the heading at 42 and the box over rows 43 to 52.
                currentRowNumber = lastExportedRowNumber + 2;

                // ponemos la documentacion en la hoja
                worksheet.Rows[currentRowNumber].Cells[0].Value = getText(1333);
                // The heading text is a translated string, shown in bold.
                worksheet.Rows[currentRowNumber].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                // The merged box spans the ten rows under the heading and columns 0 to 8. WrapText
                // keeps long notes inside it.
                wmcr = worksheet.MergedCellsRegions.Add(currentRowNumber + 1, 0, currentRowNumber + 10, 8);
                wmcr.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                wmcr.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                wmcr.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                wmcr.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                wmcr.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                wmcr.CellFormat.WrapText = ExcelDefaultableBoolean.True;
                // This exports the documentation as last loaded or saved, not unsaved text still
                // in the box.
                wmcr.Value = documentation;

                // grabamos y abrimos el archivo
                workbook.Save(dialog.FileName);
                Cursor.Current = Cursors.Default;
                result = MessageBox.Show(getText(1334), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // The file is opened through the shell, so whatever program is associated with
                // .xls opens it.
                if (result == DialogResult.Yes) {
                    // Shell execution hands the .xls path to its associated program.
                    Process p = new Process();
                    p.StartInfo.FileName = dialog.FileName;
                    p.StartInfo.UseShellExecute = true;
                    p.Start();
                }
            } catch (Exception excep) {
                // Any failure from the dialog onward ends here. The wait cursor is reset and an
                // error message is shown.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1335), excep.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores the last row index the exporter reports. btnExcel_Click then places the
        /// documentation two rows below it.
        /// </summary>
        private void excelExport_EndExport(object sender, EndExportEventArgs e)
        {
            lastExportedRowNumber = e.CurrentRowIndex;
        }

        /// <summary>
        /// Builds one .NET custom numeric format from the two decimal controls and the
        /// thousand-separator setting. It applies the format to the twelve emission columns and to
        /// every summary.
        /// </summary>
        private void AdjustDecimalPlaces()
        {
            // With 2 places, strict gives "0.00", which pads 1.5 to 1.50. Not strict gives "0.##",
            // which shows 1.5. With the thousand separator setting the base becomes
            // "###,###,###,##0", giving for example "###,###,###,##0.00". Zero places adds no
            // decimal part. numDecimal allows 0 to 8.
            string strict;
            if (chkDecimalStrict.Checked) {
                strict = "0";
            } else {
                strict = "#";
            }

            string format = "0";
            if (Properties.Settings.Default.GridUseThousandSeparator) {
                format = "###,###,###,##0";
            }
            string decimals = "";
            // The first pass adds "." and one placeholder, and each later pass adds another. For
            // example, 3 places with strict off gives ".###", so "0.###" shows 1.5 as 1.5.
            for (int i = 1; i <= numDecimal.Value; i++) {
                if (decimals == "") {
                    decimals = decimals + "." + strict;
                } else {
                    decimals = decimals + strict;
                }
            }
            format = format + decimals;

            // Nothing is formatted before the grid is bound. grid_InitializeLayout calls this
            // again once the layout exists.
            if (grid.DataSource != null) {
                grid.DisplayLayout.Bands[0].Columns["em_co2"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_ch4"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_n2o"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_hfc"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_pfc"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_sf6"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_ohg1"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_ohg2"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_nox"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_co"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_nmvoc"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_so2"].Format = format;

                // Summary rows use the same pattern, wrapped as a composite format string.
                foreach (SummarySettings summarySettings in grid.DisplayLayout.Bands[0].Summaries) {
                    // For example, the pattern "0.00" becomes "{0:0.00}".
                    summarySettings.DisplayFormat = "{0:" + format + "}";
                }
            
                // Widths are recomputed because the widest formatted value changes with the
                // format.
                foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns) {
                    column.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
                }
            }
        }

        /// <summary>
        /// Refreshes the formats as soon as the decimal count changes.
        /// </summary>
        private void numDecimal_ValueChanged(object sender, EventArgs e)
        {
            AdjustDecimalPlaces();
        }

        /// <summary>
        /// Switches between fixed ("0") and optional ("#") decimal placeholders.
        /// </summary>
        private void chkDecimalStrict_CheckedChanged(object sender, EventArgs e)
        {
            AdjustDecimalPlaces();
        }
        #endregion

        #region OtherPrivateMethods
        /// <summary>
        /// Opens the shared preferences dialog on its grid-colors tab, modally over this form. The
        /// designer sets this button to not visible.
        /// </summary>
        private void btnGridColors_Click(object sender, EventArgs e)
        {
            Program.frmPreferences.ActivateTab("gridColors");
            Program.frmPreferences.ShowDialog(this);
        }

        /// <summary>
        /// Reloads the documentation and, when a tab is selected, refills and rebinds the table.
        /// Initialize is not called here. Only FillData runs on the existing table.
        /// </summary>
        private void Recalculate()
        {
            // The documentation is reloaded from the database even when no tab is selected,
            // replacing whatever the box holds.
            FillDocumentation();
            if (tab.SelectedTab == null) return;
            
            // Unbinding first makes the rebind raise InitializeLayout and InitializeRow again.
            // Formats, colors and cleared cells are then reapplied to the refilled data.
            grid.DataSource = null;
            Cursor.Current = Cursors.WaitCursor;
            try {
                // FillData runs while the grid is unbound. The rebind then shows the new rows.
                sstTable.FillData();
                grid.DataSource = sstTable;
                // AcceptChanges after binding keeps the DBNull writes from grid_InitializeRow from
                // counting as row changes.
                sstTable.AcceptChanges();
            } catch (Exception excep) {
                MessageBox.Show(string.Format("{0} {1}", getText(1326), excep.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Reloads the report whenever the form regains focus after a deactivation, keeping any
        /// unsaved note.
        /// </summary>
        private void FormReportShortSummary_Activated(object sender, EventArgs e)
        {
            // Nothing is reloaded until the form has been deactivated once.
            if (!mustRecalculate) return;

            // Unsaved notes in the box are put back after the reload.
            string pendingDoc = txtDocBox.Text;
            // Uses the same apostrophe conversion as txtDocBox_Validating. Text that would save
            // unchanged is therefore not treated as edited.
            bool docEdited = pendingDoc.Replace("'", "`") != documentation;
            this.Recalculate();
            // The baseline is still the reloaded text. The restored edit will therefore differ
            // from it and trigger the save prompt on validation.
            if (docEdited) txtDocBox.Text = pendingDoc;
        }

        private void FormReportShortSummary_Deactivate(object sender, EventArgs e)
        {
            // Once set, this flag stays true. Every later activation runs Recalculate.
            mustRecalculate = true;
        }
        #endregion
        #region Translation
        /// <summary>
        /// Looks up a translated string by numeric id through the application translator.
        /// </summary>
        private string getText(int id) { return Program.Translator.getTextByID(id); }
        /// <summary>
        /// Looks up a translated string by the control's full path as built by
        /// UltraUtilities.getFullPath.
        /// </summary>
        private string getText(Control ctrl) { return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl)); }

        /// <summary>
        /// Sets the translated texts of the window, the tab, the decimal controls, the export and
        /// save buttons, and both dock panes.
        /// </summary>
        private void translateTexts()
        {
            this.Text = getText(1342);
            tab.Tabs[0].Text = getText(1343);
            lblNumDecimal1.Text = getText(1337);
            chkDecimalStrict.Text = getText(1273);
            btnExcel.Text = getText(1239);
            // Pane 0 holds the legend and pane 1 holds the documentation panel, in the order the
            // designer adds them.
            ultraDockManager1.ControlPanes[0].Text = getText(1338);
            ultraDockManager1.ControlPanes[1].Text = getText(1333);
            btnSaveDoc.Text = getText(571);
        }

        private void translateGrid()
        {
            // Before the grid is bound there are no groups or columns to retitle.
            // grid_InitializeLayout sets the captions at that point.
            if (this.grid.DataSource == null || this.grid.DisplayLayout.Bands[0] == null || this.grid.DisplayLayout.Bands[0].Columns.Count == 0) return;

            // Only the captions that grid_InitializeLayout sets are retitled here. Other columns
            // keep their existing headers.
            UltraGridBand band = this.grid.DisplayLayout.Bands[0];
            band.Groups["grpEmissions1"].Header.Caption = TransEmissionsGg;
            band.Groups["grpEmissions2"].Header.Caption = TransEmissionsEq;
            band.Groups["grpEmissions3"].Header.Caption = TransEmissionsGg;
            band.Columns["category"].Header.Caption = TransCategories;
            band.Columns["em_co2"].Header.Caption = TransNetCO2;
            band.Columns["em_ohg1"].Header.Caption = TransOHG1;
            band.Columns["em_ohg2"].Header.Caption = TransOHG2;
        }

        /// <summary>
        /// Captions are properties, so each read uses the current language. {1} comes first, giving
        /// the translated text, a line break, then "(Gg)".
        /// </summary>
        private string TransEmissionsGg { get { return string.Format("{1}{0}(Gg)",Environment.NewLine ,getText(311)); } }
        /// <summary>
        /// Gives the translated text 311, a line break, then translated text 62 followed by "
        /// (Gg)".
        /// </summary>
        private string TransEmissionsEq { get { return string.Format("{1}{0}{2} (Gg)", Environment.NewLine,getText(311), getText(62)); } }
        /// <summary>
        /// Caption of the category column.
        /// </summary>
        private string TransCategories { get { return getText(481); } }
        /// <summary>
        /// The markers "(1)(2)", "(3)" and "(4)" are appended literally to these translated
        /// captions.
        /// </summary>
        private string TransNetCO2 { get { return string.Format("{0} (1)(2)", getText(1339)); } }
        /// <summary>
        /// These translated captions head the two OHG columns.
        /// </summary>
        private string TransOHG1 { get { return string.Format("{0} (3)",getText(1340)); } }
        private string TransOHG2 { get { return string.Format("{0} (4)", getText(1341)); } }

        /// <summary>
        /// The form texts and the grid headers are both refreshed after a language change.
        /// </summary>
        public void OnChangeLanguage(Language toLng) { translateTexts(); translateGrid(); }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Holds the dock manager and the Excel exporter, both created with this container. Dispose
        /// releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// SaveSettings is on, with a fixed SettingsKey. InitializeComponent calls
        /// LoadComponentSettings, so the pane layout a user leaves is restored the next time the
        /// form opens.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FormReportShortSummaryAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportShortSummaryUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportShortSummaryUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportShortSummaryUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportShortSummaryUnpinnedTabAreaRight;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel legend;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSaveDoc;
        /// <summary>
        /// Its Validating event prompts to save unsaved changes. FillDocumentation and
        /// SaveDocumentation overwrite its text.
        /// </summary>
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor txtDocBox;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
        /// <summary>
        /// Bound only after the "sst" tab is selected or an export runs. Its InitializeLayout and
        /// InitializeRow handlers do all the formatting.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;
        private System.Windows.Forms.Button btnExcel;
        /// <summary>
        /// Its EndExport event records the last exported row.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter excelExporter;
        private System.Windows.Forms.CheckBox chkDecimalStrict;
        private System.Windows.Forms.Label lblNumDecimal1;
        /// <summary>
        /// The designer sets a maximum of 8 and a default of 4. The Load handler then replaces the
        /// value with the saved setting.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numDecimal;
        private System.Windows.Forms.Button btnGridColors;

        /// <summary>
        /// Disposes the component container when disposing is true, then defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls, docks the legend and documentation panels at the
        /// bottom, and creates the single "sst" tab. It shares the decimal controls and buttons
        /// across tabs, and wires the form, grid, tab, editor and exporter events used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReportShortSummary));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("11b5e318-36ee-4bf2-b162-88b895eef3f3"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("c48dfcd8-7fbc-4bcf-803d-b822b2693e2e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("11b5e318-36ee-4bf2-b162-88b895eef3f3"), -1);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("f5cd7bf4-d84a-4591-bc7e-4891827b5538"), new System.Guid("2de25a48-3436-42ce-a4d3-5e692c648733"), -1, new System.Guid("11b5e318-36ee-4bf2-b162-88b895eef3f3"), 0);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("2de25a48-3436-42ce-a4d3-5e692c648733"));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.legend = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSaveDoc = new System.Windows.Forms.Button();
            this.txtDocBox = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnGridColors = new System.Windows.Forms.Button();
            this.chkDecimalStrict = new System.Windows.Forms.CheckBox();
            this.lblNumDecimal1 = new System.Windows.Forms.Label();
            this.numDecimal = new System.Windows.Forms.NumericUpDown();
            this.btnExcel = new System.Windows.Forms.Button();
            this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormReportShortSummaryUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportShortSummaryUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportShortSummaryUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportShortSummaryUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportShortSummaryAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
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
            this.legend.Size = new System.Drawing.Size(468, 187);
            this.legend.TabIndex = 15;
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
            this.panel1.Size = new System.Drawing.Size(467, 187);
            this.panel1.TabIndex = 17;
            // 
            // btnSaveDoc
            // 
            this.btnSaveDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveDoc.Location = new System.Drawing.Point(385, 3);
            this.btnSaveDoc.Name = "btnSaveDoc";
            this.btnSaveDoc.Size = new System.Drawing.Size(75, 23);
            this.btnSaveDoc.TabIndex = 2;
            this.btnSaveDoc.Text = "Save";
            this.btnSaveDoc.UseVisualStyleBackColor = true;
            this.btnSaveDoc.Click += new System.EventHandler(this.btnSaveDoc_Click);
            // 
            // txtDocBox
            // 
            this.txtDocBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDocBox.Location = new System.Drawing.Point(1, 0);
            this.txtDocBox.Name = "txtDocBox";
            this.txtDocBox.Size = new System.Drawing.Size(381, 185);
            this.txtDocBox.TabIndex = 1;
            this.txtDocBox.Value = "";
            this.txtDocBox.Validating += new System.ComponentModel.CancelEventHandler(this.txtDocBox_Validating);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.grid);
            this.ultraTabPageControl1.Controls.Add(this.btnGridColors);
            this.ultraTabPageControl1.Controls.Add(this.chkDecimalStrict);
            this.ultraTabPageControl1.Controls.Add(this.lblNumDecimal1);
            this.ultraTabPageControl1.Controls.Add(this.numDecimal);
            this.ultraTabPageControl1.Controls.Add(this.btnExcel);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(936, 394);
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(1, 1);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(933, 365);
            this.grid.TabIndex = 12;
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            // 
            // btnGridColors
            // 
            this.btnGridColors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGridColors.Location = new System.Drawing.Point(439, 368);
            this.btnGridColors.Name = "btnGridColors";
            this.btnGridColors.Size = new System.Drawing.Size(120, 23);
            this.btnGridColors.TabIndex = 23;
            this.btnGridColors.Text = "Adjust grid colors...";
            this.btnGridColors.UseVisualStyleBackColor = true;
            this.btnGridColors.Visible = false;
            this.btnGridColors.Click += new System.EventHandler(this.btnGridColors_Click);
            // 
            // chkDecimalStrict
            // 
            this.chkDecimalStrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDecimalStrict.AutoSize = true;
            this.chkDecimalStrict.BackColor = System.Drawing.Color.Transparent;
            this.chkDecimalStrict.Location = new System.Drawing.Point(186, 377);
            this.chkDecimalStrict.Name = "chkDecimalStrict";
            this.chkDecimalStrict.Size = new System.Drawing.Size(247, 17);
            this.chkDecimalStrict.TabIndex = 22;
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
            this.lblNumDecimal1.Location = new System.Drawing.Point(3, 378);
            this.lblNumDecimal1.Name = "lblNumDecimal1";
            this.lblNumDecimal1.Size = new System.Drawing.Size(132, 13);
            this.lblNumDecimal1.TabIndex = 21;
            this.lblNumDecimal1.Text = "Number of decimal places:";
            // 
            // numDecimal
            // 
            this.numDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numDecimal.Location = new System.Drawing.Point(141, 374);
            this.numDecimal.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numDecimal.Name = "numDecimal";
            this.numDecimal.Size = new System.Drawing.Size(39, 20);
            this.numDecimal.TabIndex = 20;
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
            this.btnExcel.Location = new System.Drawing.Point(782, 368);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(150, 23);
            this.btnExcel.TabIndex = 15;
            this.btnExcel.Text = "Export table to Excel";
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Rounded1;
            this.ultraDockManager1.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Rounded1;
            this.ultraDockManager1.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2008;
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
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockAreaPane1.DockedBefore = new System.Guid("2de25a48-3436-42ce-a4d3-5e692c648733");
            dockableControlPane1.Control = this.legend;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(8, 8, 532, 153);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockableControlPane1.Text = "Legend";
            dockableControlPane2.Control = this.panel1;
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(0, 106, 426, 153);
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            dockableControlPane2.Text = "Documentation Box";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1,
            dockableControlPane2});
            dockAreaPane1.SelectedTabIndex = 1;
            dockAreaPane1.Size = new System.Drawing.Size(940, 207);
            dockAreaPane2.FloatingLocation = new System.Drawing.Point(4, 710);
            dockAreaPane2.Size = new System.Drawing.Size(961, 95);
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
            this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.SaveSettings = true;
            this.ultraDockManager1.SettingsKey = "FormReportShortSummary.ultraDockManager1";
            this.ultraDockManager1.ShowCloseButton = false;
            this.ultraDockManager1.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
            // 
            // _FormReportShortSummaryUnpinnedTabAreaLeft
            // 
            this._FormReportShortSummaryUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormReportShortSummaryUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportShortSummaryUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._FormReportShortSummaryUnpinnedTabAreaLeft.Name = "_FormReportShortSummaryUnpinnedTabAreaLeft";
            this._FormReportShortSummaryUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this._FormReportShortSummaryUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 632);
            this._FormReportShortSummaryUnpinnedTabAreaLeft.TabIndex = 0;
            // 
            // _FormReportShortSummaryUnpinnedTabAreaRight
            // 
            this._FormReportShortSummaryUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormReportShortSummaryUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportShortSummaryUnpinnedTabAreaRight.Location = new System.Drawing.Point(940, 0);
            this._FormReportShortSummaryUnpinnedTabAreaRight.Name = "_FormReportShortSummaryUnpinnedTabAreaRight";
            this._FormReportShortSummaryUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this._FormReportShortSummaryUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 632);
            this._FormReportShortSummaryUnpinnedTabAreaRight.TabIndex = 1;
            // 
            // _FormReportShortSummaryUnpinnedTabAreaTop
            // 
            this._FormReportShortSummaryUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormReportShortSummaryUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportShortSummaryUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._FormReportShortSummaryUnpinnedTabAreaTop.Name = "_FormReportShortSummaryUnpinnedTabAreaTop";
            this._FormReportShortSummaryUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this._FormReportShortSummaryUnpinnedTabAreaTop.Size = new System.Drawing.Size(940, 0);
            this._FormReportShortSummaryUnpinnedTabAreaTop.TabIndex = 2;
            // 
            // _FormReportShortSummaryUnpinnedTabAreaBottom
            // 
            this._FormReportShortSummaryUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormReportShortSummaryUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportShortSummaryUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 632);
            this._FormReportShortSummaryUnpinnedTabAreaBottom.Name = "_FormReportShortSummaryUnpinnedTabAreaBottom";
            this._FormReportShortSummaryUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this._FormReportShortSummaryUnpinnedTabAreaBottom.Size = new System.Drawing.Size(940, 0);
            this._FormReportShortSummaryUnpinnedTabAreaBottom.TabIndex = 3;
            // 
            // _FormReportShortSummaryAutoHideControl
            // 
            this._FormReportShortSummaryAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportShortSummaryAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._FormReportShortSummaryAutoHideControl.Name = "_FormReportShortSummaryAutoHideControl";
            this._FormReportShortSummaryAutoHideControl.Owner = this.ultraDockManager1;
            this._FormReportShortSummaryAutoHideControl.Size = new System.Drawing.Size(0, 0);
            this._FormReportShortSummaryAutoHideControl.TabIndex = 4;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Controls.Add(this.dockableWindow2);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 420);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager1;
            this.windowDockingArea1.Size = new System.Drawing.Size(940, 212);
            this.windowDockingArea1.TabIndex = 16;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.legend);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager1;
            this.dockableWindow1.Size = new System.Drawing.Size(468, 207);
            this.dockableWindow1.TabIndex = 18;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.panel1);
            this.dockableWindow2.Location = new System.Drawing.Point(473, 5);
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.ultraDockManager1;
            this.dockableWindow2.Size = new System.Drawing.Size(467, 207);
            this.dockableWindow2.TabIndex = 19;
            // 
            // windowDockingArea3
            // 
            this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.windowDockingArea3.Location = new System.Drawing.Point(4, 4);
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.ultraDockManager1;
            this.windowDockingArea3.Size = new System.Drawing.Size(961, 95);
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
            this.btnGridColors,
            this.chkDecimalStrict,
            this.lblNumDecimal1,
            this.numDecimal,
            this.btnExcel});
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(940, 420);
            this.tab.TabIndex = 17;
            ultraTab1.Key = "sst";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Table B Short Summary Table";
            this.tab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
            this.tab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tab_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnGridColors);
            this.ultraTabSharedControlsPage1.Controls.Add(this.chkDecimalStrict);
            this.ultraTabSharedControlsPage1.Controls.Add(this.lblNumDecimal1);
            this.ultraTabSharedControlsPage1.Controls.Add(this.numDecimal);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnExcel);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(936, 394);
            // 
            // excelExporter
            // 
            this.excelExporter.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.excelExport_EndExport);
            // 
            // FormReportShortSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 632);
            this.Controls.Add(this._FormReportShortSummaryAutoHideControl);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._FormReportShortSummaryUnpinnedTabAreaTop);
            this.Controls.Add(this._FormReportShortSummaryUnpinnedTabAreaBottom);
            this.Controls.Add(this._FormReportShortSummaryUnpinnedTabAreaLeft);
            this.Controls.Add(this._FormReportShortSummaryUnpinnedTabAreaRight);
            this.Name = "FormReportShortSummary";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Short Summary Table";
            this.Activated += new System.EventHandler(this.FormReportShortSummary_Activated);
            this.Deactivate += new System.EventHandler(this.FormReportShortSummary_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormReportShortSummary_FormClosed);
            this.Load += new System.EventHandler(this.FormReportShortSummary_Load);
            this.Shown += new System.EventHandler(this.FormReportShortSummary_Shown);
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
        #endregion
    }
}
