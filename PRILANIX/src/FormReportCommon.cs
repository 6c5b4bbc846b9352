/*
 * Shows a set of report tables, one UltraGrid tab per report handler supplied by an
 * IReportManager, with a docked legend, a notes editor and number-format settings. Assigning
 * ReportManager raises ReportManagerChanged, which rebuilds the tabs through SetTabs; gridManager
 * then creates each grid through ultraGridFactory and setAndAdd2Tab. Selecting a tab reloads that
 * report's data and fills its legend and notes. Editing a plain row's cell adds the change to the
 * aggregated ancestor rows and then saves it. Export writes every tab to one workbook, and global
 * events trigger reloads or close the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Data;

using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;

namespace PRILANIX
{
    public partial class FormReportCommon : Form, ITranslatable
    {
        /// <summary>
        /// Baseline for detecting unsaved notes: the last loaded or saved notes text with every '
        /// replaced by `. Comparisons apply the same replacement to the editor text first.
        /// </summary>
        private string documentation = "";
        /// <summary>
        /// Row index where the last grid export ended. excelExporter_EndExport sets it, and
        /// btnExcel_Click advances it to place the notes blocks below the table.
        /// </summary>
        private int lastExportedRowNumber;
        /// <summary>
        /// Set by Deactivate and read by Activated, so data edited elsewhere while the form was
        /// inactive is reloaded on return.
        /// </summary>
        private bool mustRecalculate;

        /// <summary>
        /// Raised only by the ReportManager setter when a different manager is assigned; the
        /// constructor wires it to the tab rebuild.
        /// </summary>
        private event EventHandler ReportManagerChanged;

        /// <summary>
        /// The two layout handlers are stored once so the same delegate instances can be swapped on
        /// a grid during export and restored afterwards.
        /// </summary>
        private InitializeLayoutEventHandler standardHandler;
        private InitializeLayoutEventHandler exportHandler;

        private IReportManager reportManager;

        /// <summary>
        /// Extra controls handed to the report manager through BindControls; tab_SelectedTabChanged
        /// hides all of them on every tab switch.
        /// </summary>
        public IDictionary<string, Control> ReportControls { get; set; }
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Holds one UltraGrid per report tab key and creates missing grids with ultraGridFactory.
        /// </summary>
        private UCManager<UltraGrid> gridManager { get; set; }

        /// <summary>
        /// Assigning the instance already held does nothing; a different one, including the first,
        /// triggers a full rebuild of the tabs.
        /// </summary>
        public IReportManager ReportManager
        {
            get { return this.reportManager; }
            set
            {
                if (this.reportManager == value)
                    return;

                this.reportManager = value;
                raiseReportManagerChanged();
            }
        }

        private void raiseReportManagerChanged()
        {
            if (this.ReportManagerChanged != null)
            {
                this.ReportManagerChanged(this, null);
            }
        }

        /// <summary>
        /// Translated caption, looked up by text ID, that the export writes above each sheet's
        /// notes block.
        /// </summary>
        private string Documentation
        {
            get { return Program.Translator.getTextByID(484); }
        }

        #region Constructor

        /// <summary>
        /// The order matters: the grid manager and the ReportManagerChanged subscription must exist
        /// before ReportManager is assigned, because that assignment immediately builds the tabs
        /// and grids.
        /// </summary>
        public FormReportCommon(IReportManager reportManager)
        {
            // The wait cursor stays until FormReportSectoral_Shown resets it.
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            ShrItems = SharedItems.Instance;

            this.ReportControls = new Dictionary<string, Control>();
            this.ReportControls.Add("chkAfolu32_1", this.chkAfolu32_1);

            this.standardHandler = new InitializeLayoutEventHandler(grid_InitializeLayout);
            this.exportHandler = new InitializeLayoutEventHandler(grid_InitializeLayout4Export);

            this.ReportManagerChanged += this.FormReportSectoral_ReportManagerChanged;

            // Every subscription made here on a global object, including the language one below,
            // is removed again in FormReportSectoral_FormClosed.
            Program.currentUser.BeforeUserLogout += new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
            ShrItems.CurrentInventory.InventoryYearChanged += new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
            DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);
            Program.frmPreferences.AppPreferencesChanged += new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);

            this.gridManager = new UCManager<UltraGrid>();
            this.gridManager.UCSimpleFactory = this.ultraGridFactory;

            // This assignment raises ReportManagerChanged, so the tabs are built here, before
            // BindControls runs.
            this.ReportManager = reportManager;
            this.ReportManager.BindControls(this.ReportControls);

            // Cancels the grid's own column header rows during export; each report writes its own
            // header instead.
            this.excelExporter.HeaderRowExporting += new Infragistics.Win.UltraWinGrid.ExcelExport.HeaderRowExportingEventHandler(excelExporter_HeaderRowExporting);
            
            Program.LanguageManager.AfterLanguageChange += this.OnChangeLanguage;
            this.translateTexts();
        }

        /// <summary>
        /// Detaches the handlers from each existing grid and drops it from gridManager, then clears
        /// the tabs and builds them anew for the current manager. On the first assignment there are
        /// no tabs, so only SetTabs has an effect.
        /// </summary>
        private void FormReportSectoral_ReportManagerChanged(object sender, EventArgs e)
        {
            UltraGrid uGrid = null;
            foreach (UltraTab ultraTab in this.tab.Tabs)
            {
                uGrid = gridManager.findUCByKey(ultraTab.Key);
                if (uGrid != null)
                {
                    uGrid.InitializeLayout -= this.standardHandler;
                    uGrid.InitializeRow -= new InitializeRowEventHandler(grid_InitializeRow);
                    uGrid.AfterCellUpdate -= new CellEventHandler(grid_AfterCellUpdate);
                    uGrid.AfterRowUpdate -= new RowEventHandler(grid_AfterRowUpdate);
                }

                gridManager.removeUCByKey(ultraTab.Key);
            }

            // Removing the grids from gridManager alone would leave the old tabs on screen;
            // clearing them lets SetTabs recreate one per report.
            this.tab.Tabs.Clear();
            this.SetTabs();
        }

        /// <summary>
        /// Creating a grid through findOrCreateUCByKey also creates its tab via ultraGridFactory,
        /// so tabs follow the order of ReportManager.Reports.
        /// </summary>
        private void SetTabs()
        {
            UltraGrid uGrid = null;
            foreach (ICrateReportHandler report in this.ReportManager.Reports.Values)
            {
                uGrid = gridManager.findOrCreateUCByKey(report.TabKey);
                uGrid.InitializeLayout += this.standardHandler;
                uGrid.InitializeRow += new InitializeRowEventHandler(this.grid_InitializeRow);
                uGrid.AfterCellUpdate += new CellEventHandler(this.grid_AfterCellUpdate);
                uGrid.AfterRowUpdate += new RowEventHandler(this.grid_AfterRowUpdate);
            }

            // The decimal setting is restored only when at least one grid exists, because
            // AdjustDecimalPlaces, run through ValueChanged, needs an active tab.
            if (gridManager.Values.Count > 0)
            {
                // Selecting the first tab raises SelectedTabChanged, which loads that report's
                // data, legend and notes.
                this.tab.SelectedTab = this.tab.Tabs[0];
                this.numDecimal.Value = Properties.Settings.Default.ReportDecimalPlaces;
            }
            this.chkDecimalStrict.Checked = Properties.Settings.Default.ReportDecimalPlacesStrict;
            this.tab.Select();
        }

        #endregion

        #region Events
        private void FormReportSectoral_Shown(object sender, EventArgs e)
        {
            // Maximize when setting is True
            if (Properties.Settings.Default.OpenReportsMaximized)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            Cursor.Current = Cursors.Default;
        }

        private void FormReportSectoral_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribe
            Program.currentUser.BeforeUserLogout -= new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
            ShrItems.CurrentInventory.InventoryYearChanged -= new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
            DatabaseManager.Instance.OnConnectionClosed -= new Action(DatabaseManager_OnConnectionClosed);
            Program.frmPreferences.AppPreferencesChanged -= new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
            Program.LanguageManager.AfterLanguageChange -= this.OnChangeLanguage;
        }

        /// <summary>
        /// One undo action is performed if the editor reports a changed state, then the form closes
        /// without saving.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            if ((this.txtDocBox.CurrentState & UltraFormattedTextEditorState.Changed) == UltraFormattedTextEditorState.Changed)
            {
                this.txtDocBox.PerformAction(FormattedLinkEditorAction.Undo, false, false);
            }
            this.Close();
        }

        /// <summary>
        /// Reloads only when the form was deactivated earlier and the database connection is open;
        /// otherwise the data stays as shown.
        /// </summary>
        private void FormReportSectoral_Activated(object sender, System.EventArgs e)
        {
            // Recalculate when needed
            if (mustRecalculate && DatabaseManager.Instance.Connection.State == ConnectionState.Open)
            {
                // Unsaved notes in the box are put back after the reload.
                string pendingDoc = this.txtDocBox.Text;
                // Recalculate reloads the stored notes into the editor and overwrites what was
                // typed. The unsaved text is put back afterwards, while the baseline keeps the
                // stored version, so the save prompt still fires on leaving the editor.
                bool docEdited = pendingDoc.Replace("'", "`") != this.documentation;
                this.Recalculate();
                if (docEdited) this.txtDocBox.Text = pendingDoc;
            }
        }

        private void FormReportSectoral_Deactivate(object sender, System.EventArgs e)
        {
            mustRecalculate = true;
        }

        /// <summary>
        /// Reapplies each report's grid style with the new preferences, then the number format,
        /// which may use the thousand-separator setting.
        /// </summary>
        private void frmPreferences_AppPreferencesChanged(object sender, AppPreferencesChangedEventArgs args)
        {
            foreach (UltraTab ultraTab in this.tab.Tabs)
            {
                // The tab key is both the Reports key and the gridManager key.
                this.ReportManager.Reports[ultraTab.Key].ApplyStyleToGrid(this.gridManager.findUCByKey(ultraTab.Key), args);
            }
            AdjustDecimalPlaces();
        }

        private void currentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
        {
            // because the UI cannot be cleared when inventory is empty
            if (ShrItems.CurrentInventory.InventoryId == -1) return;
            Recalculate();
        }

        private void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
        {
            this.Close();
        }

        /// <summary>
        /// Rebuilds the selected tab from scratch: it detaches the grid, lets the report
        /// reinitialize and reload its data source, then rebinds it. Rebinding raises
        /// InitializeLayout and InitializeRow, which the report handles. OnChangeLanguage calls
        /// this directly to refresh translated texts.
        /// </summary>
        private void tab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Hide al controls
            foreach (KeyValuePair<string, Control> control in this.ReportControls)
            {
                // The constructor registers only chkAfolu32_1, so that checkbox is hidden at each
                // switch.
                control.Value.Visible = false;
            }

            UltraGrid grid = gridManager.findUCByKey(e.Tab.Key);

            // Detaching before Reload keeps the grid off the source while it is rebuilt.
            grid.DataSource = null;
            this.ReportManager.Reports[e.Tab.Key].InitializeDataSource();
            this.ReportManager.Reports[e.Tab.Key].Reload();

            grid.DataSource = this.ReportManager.Reports[e.Tab.Key].DataSource;
            e.Tab.Text = this.ReportManager.Reports[e.Tab.Key].TabText;

            // The legend, notes and number format all follow the newly selected tab.
            this.ReportManager.Reports[e.Tab.Key].FillLegends(this.legend);
            FillDocumentation();

            AdjustDecimalPlaces();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Used by gridManager as its factory; the name passed in is the report's tab key. Each new
        /// grid is placed in its own new tab.
        /// </summary>
        private UltraGrid ultraGridFactory(String name)
        {
            UltraGrid uGrid = new UltraGrid();
            // The two-letter prefix is what sender2tabKey strips to recover the key, e.g. key "A1"
            // becomes name "ugA1" and back to "A1".
            uGrid.Name = "ug" + name;

            setAndAdd2Tab(uGrid, name, this.ReportManager.Reports[name].TabText);

            return uGrid;
        }

        private void setAndAdd2Tab(Control ctrl, String ultraTabKey, String ultraTabText)
        {
            ctrl.Dock = DockStyle.Fill;

            UltraTabPageControl upc = new UltraTabPageControl();
            upc.Controls.Add(ctrl);
            // The page starts far off-screen with a fixed size; Dock Fill on the grid sizes it
            // once the tab control shows the page.
            upc.Location = new Point(-10000, -10000);
            upc.Size = new Size(767, 392);

            UltraTab ut = new UltraTab();
            ut.Key = ultraTabKey;
            ut.TabPage = upc;
            ut.Text = ultraTabText;
            ut.Visible = true;

            this.tab.Controls.Add(upc);
            this.tab.Tabs.Add(ut);
        }

        /// <summary>
        /// Normal layout; the report receives an empty mode string. The export variant below passes
        /// "export" instead.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.ReportManager.Reports[sender2tabKey(sender)].InitializeLayout(e, "");
        }
        private void grid_InitializeLayout4Export(object sender, InitializeLayoutEventArgs e)
        {
            this.ReportManager.Reports[sender2tabKey(sender)].InitializeLayout(e, "export");
        }
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            this.ReportManager.Reports[sender2tabKey(sender)].InitializeRow(e);
        }

        /// <summary>
        /// Pushes the change of one plain row's cell into every aggregated row of the same
        /// collection whose IPCC code is an ancestor of the edited row's code. Rows flagged as
        /// aggregated are never edited this way.
        /// </summary>
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if ((bool)e.Cell.Row.Cells["aggregated"].Value) return;

            // The change is new minus old, with null counted as none. For example, 10 to 14 gives
            // +4; 10 to null gives -10; null to 6 gives +6; null to null gives 0.
            double value = 0;
            if (e.Cell.Value != DBNull.Value)
            {
                if (e.Cell.OriginalValue != DBNull.Value)
                    value = (double)e.Cell.Value - (double)e.Cell.OriginalValue;
                else
                    value = (double)e.Cell.Value;
            }
            else
            {
                if (e.Cell.OriginalValue != DBNull.Value)
                    value = 0d - (double)e.Cell.OriginalValue;
            }

            double newValue = 0;
            DataRowView drToUpdate;
            // Only rows in the same parent collection are checked, so aggregates in other bands or
            // groups are not touched.
            foreach (UltraGridRow row in e.Cell.Row.ParentCollection)
            {
                if ((bool)row.Cells["aggregated"].Value)
                {
                    if (this.isChild((string)row.Cells["ipcc_code"].Value, (string)e.Cell.Row.Cells["ipcc_code"].Value))
                    {
                        // isChild returns true when the two codes are equal, so the row's own code
                        // is excluded here to avoid adding the change to itself.
                        if ((string)row.Cells["ipcc_code"].Value != (string)e.Cell.Row.Cells["ipcc_code"].Value)
                        {
                            newValue = 0;
                            if (row.Cells[e.Cell.Column.Key].Value != DBNull.Value) newValue = (double)row.Cells[e.Cell.Column.Key].Value;
                            newValue = newValue + value;
                            // The aggregated row is written directly on its DataRow and
                            // AcceptChanges marks it unmodified, so the save that follows does not
                            // store derived totals.
                            drToUpdate = row.ListObject as DataRowView;
                            drToUpdate.Row[e.Cell.Column.Key] = newValue;
                            drToUpdate.Row.AcceptChanges();
                        }
                    }
                }
            }
            // Commits the edited row, which raises AfterRowUpdate and leads to SaveChanges for the
            // report.
            e.Cell.Row.Update();
        }

        /// <summary>
        /// Walks the category tree from the parent code. For each category returned for that code,
        /// a child code containing the category's code either matches it exactly (true) or is
        /// searched further below it; other branches are skipped. It returns false when no branch
        /// leads to the child code.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            foreach (IpccCategory delcodeipcc in Managers.MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
            {
                {
                    if (ipccChildCode.Contains(delcodeipcc.IpccCode))
                    {
                        if (ipccChildCode.Equals(delcodeipcc.IpccCode)) return true;
                        else
                        {
                            if (isChild(delcodeipcc.IpccCode, ipccChildCode)) return true;
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A failed save shows the translated error text with the exception message; the edit stays
        /// in the grid.
        /// </summary>
        private void grid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            try
            {
                this.ReportManager.Reports[sender2tabKey(sender)].SaveChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("{0} {1}", this.getText(142), ex.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Recovers the tab key from a grid's "ug"-prefixed name; any sender that is not an
        /// UltraGrid yields an empty string.
        /// </summary>
        private string sender2tabKey(object sender)
        {
            string str = string.Empty;
            if (sender is UltraGrid)
            {
                str = ((UltraGrid)sender).Name.Substring(2);
            }

            return str;
        }

        #region Documentation
        private void btnSaveDoc_Click(object sender, System.EventArgs e)
        {
            this.SaveDocumentation();
        }

        /// <summary>
        /// Fires when focus leaves the notes editor; if the text differs from the baseline, the
        /// user is asked whether to save. Answering No keeps the edit in the box unsaved.
        /// </summary>
        private void txtDocBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.txtDocBox.Text.Replace("'", "`") != this.documentation)
            {
                DialogResult r = MessageBox.Show(this.getText(1327), this.getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (r == DialogResult.Yes) this.SaveDocumentation();
            }
        }

        /// <summary>
        /// Loads the active tab's notes and sets the baseline from them. On failure both are
        /// emptied, so an empty box counts as unchanged.
        /// </summary>
        private void FillDocumentation()
        {
            try
            {
                this.txtDocBox.Text = this.ReportManager.Reports[this.tab.ActiveTab.Key].LoadDocumentation();
                this.documentation = this.txtDocBox.Text.Replace("'", "`");
            }
            catch (Exception ex)
            {
                this.txtDocBox.Text = string.Empty;
                this.documentation = string.Empty;
                MessageBox.Show(String.Format("{0} {1}", this.getText(1328), ex.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The baseline is updated only after a successful save, so a failed save keeps the box
        /// flagged as changed.
        /// </summary>
        private void SaveDocumentation()
        {
            try
            {
                this.ReportManager.Reports[this.tab.ActiveTab.Key].SaveDocumentation(this.txtDocBox.Text);
                this.documentation = this.txtDocBox.Text.Replace("'", "`");
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("{0} {1}", this.getText(1329), ex.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Builds one workbook sheet per tab. Each sheet gets the report's own header rows, then
        /// the grid values, then a caption row and a merged notes block. The workbook is saved to
        /// the chosen file, which can then be opened.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlgSave = new SaveFileDialog();
                dlgSave.AddExtension = true;
                dlgSave.DefaultExt = "xls";
                dlgSave.Filter = "Excel files (*.xls)|*.xls";
                dlgSave.OverwritePrompt = true;
                dlgSave.Title = this.getText(1390);
                // An empty stored directory falls back to the user's documents folder.
                if (Properties.Settings.Default.InitialSaveFileDialogDirectory == "")
                {
                    dlgSave.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    dlgSave.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;
                }
                DialogResult dlgResult = dlgSave.ShowDialog(this);
                if (dlgResult != DialogResult.OK)
                {
                    MessageBox.Show(this.getText(1331), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }


                // The chosen folder is saved so the next export dialog starts there.
                Properties.Settings.Default.InitialSaveFileDialogDirectory = Path.GetDirectoryName(dlgSave.FileName);
                Properties.Settings.Default.Save();

                Cursor.Current = Cursors.WaitCursor;

                Workbook workbook = new Workbook();

                ICrateReportHandler crtReport = null;

                UltraGrid grid = null;
                Worksheet worksheet = null;
                WorksheetMergedCellsRegion mergedCellsRegion = null;

                string worksheetName;
                // Tabs are exported in tab order, including tabs the user never opened.
                foreach (UltraTab ut in this.tab.Tabs)
                {
                    worksheetName = ut.Text;
                    // Sheet names may not contain : \ / ? * [ ] and may be at most 31 characters,
                    // so those characters become spaces and the name is cut. For example, "Table
                    // 1: CO2/CH4" becomes "Table 1  CO2 CH4".
                    worksheetName = worksheetName.Replace(':', ' ');
                    worksheetName = worksheetName.Replace('\\', ' ');
                    worksheetName = worksheetName.Replace('/', ' ');
                    worksheetName = worksheetName.Replace('?', ' ');
                    worksheetName = worksheetName.Replace('*', ' ');
                    worksheetName = worksheetName.Replace('[', ' ');
                    worksheetName = worksheetName.Replace(']', ' ');

                    worksheet = workbook.Worksheets.Add(worksheetName.Substring(0, worksheetName.Length > 31 ? 31 : worksheetName.Length));

                    if ((grid = gridManager.findUCByKey(ut.Key)) != null)
                    {
                        if ((crtReport = this.ReportManager.Reports[ut.Key]) != null) 
                        {
                            // temporarily switching of DB interactions
                            grid.InitializeLayout -= standardHandler;
                            // During export the grid uses the export layout; the handlers are
                            // swapped before rebinding so that layout applies when the data source
                            // is reattached.
                            grid.InitializeLayout += exportHandler;
                            grid.DataSource = null;
                            this.ReportManager.Reports[ut.Key].Reload();
                            grid.DataSource = this.ReportManager.Reports[ut.Key].DataSource;

                            // create custom header
                            crtReport.CreateHeader(worksheet, Properties.Settings.Default.GridHeaderBackColor1, Properties.Settings.Default.GridHeaderTextColor);

                            // (re)export from values to new workbook
                            this.excelExporter.Export(grid, worksheet, crtReport.HeaderRowsCount, 0);

                            // The sheet rows after the grid: if the export ended at row 20, the
                            // caption goes in row 21 and the notes fill rows 22 to 27. Both blocks
                            // are merged across columns 0 to 5.
                            this.lastExportedRowNumber++;
                            mergedCellsRegion = worksheet.MergedCellsRegions.Add(this.lastExportedRowNumber, 0, this.lastExportedRowNumber, 5);
                            mergedCellsRegion.Value = this.Documentation;
                            UltraUtilities.SetCellFormat(mergedCellsRegion.CellFormat, Properties.Settings.Default.GridHeaderBackColor1, Properties.Settings.Default.GridHeaderTextColor);

                            this.lastExportedRowNumber++;
                            mergedCellsRegion = worksheet.MergedCellsRegions.Add(this.lastExportedRowNumber, 0, this.lastExportedRowNumber + 5, 5);
                            mergedCellsRegion.Value = crtReport.LoadDocumentation();
                            UltraUtilities.SetCellFormat(mergedCellsRegion.CellFormat, Color.White, Color.Black);

                            // restore DB interactions
                            grid.InitializeLayout -= exportHandler;
                            // Rebinding without Reload reapplies the standard layout to the data
                            // already loaded.
                            grid.InitializeLayout += standardHandler;
                            grid.DataSource = null;
                            grid.DataSource = this.ReportManager.Reports[ut.Key].DataSource;

                            // Formats only the active tab's grid, which restores that tab's format
                            // after its layout was reset.
                            AdjustDecimalPlaces();
                        }
                    }
                }

                // The file is written once, after all tabs, so a failure in any tab leaves no
                // file.
                workbook.Save(dlgSave.FileName);

                Cursor.Current = Cursors.Default;

                dlgResult = MessageBox.Show(this.getText(1334), this.getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dlgResult == DialogResult.Yes)
                {
                    //open
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo.FileName = dlgSave.FileName;
                    // Shell execute opens the file with whatever program is associated with its
                    // extension.
                    proc.StartInfo.UseShellExecute = true;
                    proc.Start();
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(String.Format("{0} {1}", this.getText(1335), ex.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The exporter reports where it stopped; btnExcel_Click reads this right after each Export
        /// call.
        /// </summary>
        private void excelExporter_EndExport(object sender, EndExportEventArgs e)
        {
            this.lastExportedRowNumber = e.CurrentRowIndex;
        }

        private void excelExporter_HeaderRowExporting(object sender, HeaderRowExportingEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Adjust decimal places
        /// </summary>
        private void AdjustDecimalPlaces()
        {
            // Builds a .NET numeric format string from the settings. The strict box uses "0"
            // (always shown) rather than "#" (optional) for decimals; the thousand separator
            // changes the integer part. Example: 3 places, strict off, separator on gives
            // "###,###,###,##0.###"; 2 places, strict on, separator off gives "0.00"; 0 places
            // gives "0".
            String endPart;
            if (this.chkDecimalStrict.Checked)
            {
                endPart = "0";
            }
            else
            {
                endPart = "#";
            }

            String startPart = "0";
            if (Properties.Settings.Default.GridUseThousandSeparator)
            {
                startPart = "###,###,###,##0";
            }

            string decPart = "";
            // The point is written only before the first decimal digit; the designer caps the
            // count at 8.
            for (int i = 1; i <= this.numDecimal.Value; i++)
            {
                if (decPart == "")
                {
                    decPart = decPart + "." + endPart;
                }
                else
                {
                    decPart += endPart;
                }
            }
            startPart += decPart;

            // Nothing is formatted when the active tab has no grid, no data source or no columns
            // yet.
            UltraGrid grid = gridManager.findUCByKey(this.tab.ActiveTab.Key);
            if (grid == null) return;
            if (grid.DataSource == null) return;
            if (grid.DisplayLayout.Bands[0].Columns.Count == 0) return;

            this.ReportManager.Reports[this.tab.ActiveTab.Key].SetColumnFormat(grid.DisplayLayout.Bands[0].Columns, startPart);

            // Summaries use the same format, wrapped as a composite format item.
            foreach (SummarySettings summarySetting in grid.DisplayLayout.Bands[0].Summaries)
            {
                summarySetting.DisplayFormat = "{0:" + startPart + "}";
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn col in grid.DisplayLayout.Bands[0].Columns)
            {
                if (!col.Hidden)
                {
                    // Widths are refit to the visible rows because the new format changes the text
                    // length.
                    col.PerformAutoResize(Infragistics.Win.UltraWinGrid.PerformAutoSizeType.VisibleRows, true);
                }
            }
        }

        private void numDecimal_ValueChanged(object sender, EventArgs e)
        {
            this.AdjustDecimalPlaces();
        }

        /// <summary>
        /// Reloads every tab, not only the visible one; the notes are refilled first, from the
        /// active tab.
        /// </summary>
        private void Recalculate()
        {
            FillDocumentation();

            // Without a selected tab there are no grids to reload.
            if (this.tab.SelectedTab == null) return;

            Cursor.Current = Cursors.WaitCursor;

            foreach (UltraTab ultraTab in this.tab.Tabs)
            {
                gridManager.findUCByKey(ultraTab.Key).DataSource = null;
                this.ReportManager.Reports[ultraTab.Key].Reload();
                gridManager.findUCByKey(ultraTab.Key).DataSource = this.ReportManager.Reports[ultraTab.Key].DataSource;
            }

            AdjustDecimalPlaces();
            Cursor.Current = Cursors.Default;
        }
        #endregion

        private void chkDecimalStrict_CheckedChanged(object sender, EventArgs e)
        {
            AdjustDecimalPlaces();
        }

        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }

        #region ITranslatable Members

        /// <summary>
        /// The window caption comes from the report manager, not the translation table.
        /// </summary>
        private void translateTexts()
        {
            this.Text = this.ReportManager.Caption;

            this.lblNumberDecPlaces.Text = this.getText(1337);
            this.chkDecimalStrict.Text = this.getText(1273);
            this.btnExcel.Text = this.getText(1239);

            // Index 0 is the Legend pane and 1 the Documentation Box pane, following the order the
            // designer adds them.
            this.ultraDockManager1.ControlPanes[0].Text = this.getText(1338);
            this.ultraDockManager1.ControlPanes[1].Text = this.getText(1333);
            this.btnSaveDoc.Text = getText(571);
        }

        /// <summary>
        /// Retranslates the fixed texts, then reloads the current tab so its legend and notes are
        /// rebuilt, then renames every tab from its report's TabText.
        /// </summary>
        public void OnChangeLanguage(Spirit.TranslationManager.Language toLng)
        {
            this.translateTexts();

            if (this.tab.SelectedTab != null)
            {
                // Called directly with the current tab as both new and previous tab, since
                // selecting an already selected tab raises no event.
                this.tab_SelectedTabChanged(this, new SelectedTabChangedEventArgs(this.tab.SelectedTab, this.tab.SelectedTab));
            }

            foreach (KeyValuePair<String, ICrateReportHandler> kvp in this.ReportManager.Reports)
            {
                this.tab.Tabs[kvp.Value.TabKey].Text = kvp.Value.TabText;
            }
        }

        #endregion
    }
}
