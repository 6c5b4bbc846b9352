/*
 * Shows two reporting tables, each bound lazily to its own grid on its own tab, with a docked text
 * editor beside them for a per-table documentation note. Selecting a tab fills that table once and
 * loads its note; the Save button, or leaving the editor with changes, writes the note back to the
 * same table object. Row handlers colour header and aggregated rows and blank out cells not listed
 * in each row's enabled_cells. The decimal-place controls and user preferences rebuild the numeric
 * format on both grids, and the Excel button writes both tables and their notes into one workbook.
 * Inventory year changes, reactivation, logout and a closed connection reload or close the form
 * through handlers that are unsubscribed on close.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using System.IO;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win;
using Spirit.TranslationManager;
using System.Data.SqlClient;
using System.Diagnostics;
using PRILANIX.Properties;


namespace PRILANIX
{
    public partial class FormExportNai : Form, ITranslatable
    {
        /// <summary>
        /// Created once in the constructor and reused for the form's lifetime; the grids bind to
        /// these same instances, so refilling one changes what its grid shows.
        /// </summary>
        NaiExport1 naiTable1;
        NaiExport2 naiTable2;

        /// <summary>
        /// Written by excelExporter_EndExport during each Export call and read right after it to
        /// place the documentation block below the exported rows.
        /// </summary>
        int lastExportedRowNumber;
        /// <summary>
        /// Set on every Deactivate and never cleared in this class, so once the form has lost
        /// focus, each later activation reloads the selected table.
        /// </summary>
        bool mustRecalculate;

        /// <summary>
        /// Holds SharedItems.Instance, through which the current inventory's year and id are read
        /// and its year-change event is subscribed.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        #region Initialization

        /// <summary>
        /// The wait cursor set here stays until FormExportNai1_Shown resets it, covering component
        /// setup and the first translation. Each event subscribed here is removed in
        /// FormExportNai1_FormClosed; any new subscription must be removed there too, or the
        /// singletons keep this closed form alive and keep calling into it.
        /// </summary>
        public FormExportNai()
        {
            naiTable1 = new NaiExport1();
            naiTable2 = new NaiExport2();
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            ShrItems = SharedItems.Instance;

            Program.currentUser.BeforeUserLogout += new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
            ShrItems.CurrentInventory.InventoryYearChanged += new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
            DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);
            Program.frmPreferences.AppPreferencesChanged += new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
            Program.LanguageManager.AfterLanguageChange += new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);
            translateTexts();
        }

        private void DatabaseManager_OnConnectionClosed()
        {
            // The editor's state is a flag set, so Editing is tested with a bit mask; an edit
            // still in progress is cancelled before the form closes.
            if ((txtDocBox.CurrentState & Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditorState.Editing) == Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditorState.Editing)
                txtDocBox.PerformAction(Infragistics.Win.FormattedLinkLabel.FormattedLinkEditorAction.Cancel, false, false);
            this.Close();
        }

        /// <summary>
        /// Restyles both grids, not just the sender, and is also called from both InitializeLayout
        /// handlers with null args. For every bound grid it reapplies the computed-cell colours to
        /// aggregated rows, because those per-cell appearances are set directly and would otherwise
        /// keep the old preference values.
        /// </summary>
        private void frmPreferences_AppPreferencesChanged(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraGrid[] grids = new UltraGrid[2] { this.grid, this.grid2 };

            foreach (UltraGrid grd in grids)
            {
                UltraUtilities.ApplyStyle2Grid(grd, args);
                if(grd.DataSource!=null)
                {
                    foreach (UltraGridRow row in grd.Rows)
                    {
                        // Requires the hidden aggregated column to hold a bool in every row; the
                        // cast has no fallback for other values.
                        if ((bool)row.Cells["aggregated"].Value)
                        {
                            // Starts at index 1, so the first cell of the row keeps its own
                            // appearance.
                            for (int c = 1; c < row.Cells.Count; c++)
                            {
                                row.Cells[c].Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
                                row.Cells[c].Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
                                row.Cells[c].Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
                                row.Cells[c].Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;

                            }
                        }
                    }
                }
            }

            // Called last so the number format, including the thousand-separator preference, is
            // rebuilt after the styles change.
            AdjustDecimalPlaces();
        }

        private void currentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
        {
            // An id of -1 means no inventory is loaded, so there is nothing to reload.
            if (ShrItems.CurrentInventory.InventoryId == -1) return;
            Recalculate();
        }

        void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
        {
            this.Close();
        }


        private void FormExportNai1_Load(object sender, EventArgs e)
        {
            // Assigning these raises ValueChanged and CheckedChanged, which call
            // AdjustDecimalPlaces; at load no grid is bound yet, so that call only builds the
            // format string. The stored value must lie within the control's range of 0 to 8, or
            // the assignment throws.
            numDecimal.Value = Settings.Default.ReportDecimalPlaces;
            chkDecimalStrict.Checked = Settings.Default.ReportDecimalPlacesStrict;
        }

        private void FormExportNai1_Shown(object sender, EventArgs e)
        {
            // The wait cursor from the constructor is cleared here, after the form is first
            // displayed.
            if (Settings.Default.OpenReportsMaximized)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            Cursor.Current = Cursors.Default;
        }

        private void FormExportNai1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Mirrors the constructor's subscriptions one for one; removing with a new delegate
            // works because delegates to the same method on the same instance compare equal.
            Program.currentUser.BeforeUserLogout -= new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
            ShrItems.CurrentInventory.InventoryYearChanged -= new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
            DatabaseManager.Instance.OnConnectionClosed -= new Action(DatabaseManager_OnConnectionClosed);
            Program.frmPreferences.AppPreferencesChanged -= new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
            Program.LanguageManager.AfterLanguageChange -= new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);
        }

        #endregion Initialization

        #region DataManagement

        /// <summary>
        /// Keys "nai1" and "nai2" come from the tabs built in InitializeComponent; any other key
        /// does nothing. A failure while filling is shown to the user and the cursor is still
        /// reset, since the reset follows the catch.
        /// </summary>
        private void tab_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (e.Tab.Key == "nai1")
                {
                    // Fill. But only if not filled before
                    if (grid.DataSource == null)
                    {
                        // Binding raises grid_InitializeRow for every row, which writes DBNull
                        // into disabled cells of the underlying rows; AcceptChanges afterwards
                        // commits those writes together with the fresh data as the unchanged
                        // baseline.
                        naiTable1.Initialize();
                        naiTable1.FillData();
                        grid.DataSource = naiTable1;
                        naiTable1.AcceptChanges();
                    }
                    // Runs on every tab switch, not only the first fill, so the editor always
                    // shows the note of the table now selected.
                    txtDocBox.Text = naiTable1.Documentation;
                }
                else if (e.Tab.Key == "nai2")
                {
                    // Fill. But only if not filled before
                    if (grid2.DataSource == null)
                    {
                        naiTable2.Initialize();
                        naiTable2.FillData();
                        grid2.DataSource = naiTable2;
                        naiTable2.AcceptChanges();
                    }
                    txtDocBox.Text = naiTable2.Documentation;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0} {1}", getText(1326), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Stores the editor's text exactly as typed on the table of the selected tab and asks it
        /// to save; a save failure is reported by message box and the editor keeps its text.
        /// </summary>
        private void btnSaveDoc_Click(object sender, EventArgs e)
        {
            if (tab.SelectedTab == null) return;

            try
            {
                switch (tab.SelectedTab.Key)
                {
                    case "nai1":
                        naiTable1.Documentation = this.txtDocBox.Text;
                        naiTable1.SaveDocumentation();
                        break;
                    case "nai2":
                        naiTable2.Documentation = this.txtDocBox.Text;
                        naiTable2.SaveDocumentation();
                        break;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0} {1}", getText(1329), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Runs when focus leaves the editor, and only prompts when the text differs from the
        /// stored note. e.Cancel is never set, so focus moves on whether the user answers Yes or
        /// No; answering No leaves the unsaved text in the editor.
        /// </summary>
        private void txtDocBox_Validating(object sender, CancelEventArgs e)
        {
            if (tab.SelectedTab == null) return;
            // Stays -1 with an empty old text when the selected key is neither table; the save
            // switch then matches no case.
            Int16 tabIndex = -1;
            string oldText = "";
            switch (tab.SelectedTab.Key)
            {
                case "nai1":
                    tabIndex = 1;
                    oldText = naiTable1.Documentation;
                    break;
                case "nai2":
                    tabIndex = 2;
                    oldText = naiTable2.Documentation;
                    break;
            }

            // Apostrophes are replaced by backticks only for the comparison, so stored notes are
            // compared in that form; for example, typed "it's" is compared as "it`s" and causes no
            // prompt if that is what the table holds. The text saved below is the unreplaced
            // original.
            if (this.txtDocBox.Text.Replace("'", "`") != oldText)
            {
                DialogResult result = MessageBox.Show(getText(1327), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    try
                    {
                        switch (tabIndex)
                        {
                            case 1:
                                naiTable1.Documentation = this.txtDocBox.Text;
                                naiTable1.SaveDocumentation();
                                break;
                            case 2:
                                naiTable2.Documentation = this.txtDocBox.Text;
                                naiTable2.SaveDocumentation();
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("{0} {1}", getText(1329), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        #endregion DataManagement

        #region GridMethods

        /// <summary>
        /// Raised when grid gets a data source; every column key named here must exist in the bound
        /// table or the column indexer throws. All value columns are read-only and right-aligned,
        /// and the bookkeeping columns ipcc_code, enabled_cells and aggregated are hidden.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].ColHeaderLines = 3;

            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.UseFixedHeaders = true;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["category"].Width = 400;
            e.Layout.Bands[0].Columns["category"].Header.Caption = LegendGhgCategories;

            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co2"].CellActivation = Activation.NoEdit;
            // The caption puts the legend on the first line and the unit on the second; with three
            // header lines and wrapping enabled above, it fits without widening the column.
            e.Layout.Bands[0].Columns["em_co2"].Header.Caption = string.Format("{1}{0}(Gg)", System.Environment.NewLine, LegendCO2Emissions);

            e.Layout.Bands[0].Columns["em_co2_rem"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co2_rem"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_co2_rem"].Header.Caption = string.Format("{1}{0}(Gg)", System.Environment.NewLine, LegendCO2Removals);
            e.Layout.Bands[0].Columns["em_co2_rem"].Hidden = true;

            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_ch4"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_n2o"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["em_co"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["em_nox"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_nox"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["em_nmvoc"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_nmvoc"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["em_so2"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_so2"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;

            e.Layout.Bands[0].Columns["enabled_cells"].Hidden = true;

            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;

            // These gas columns belong to the second table's layout and are hidden here so that
            // only the first table's gases show.
            e.Layout.Bands[0].Columns["em_pfc"].Hidden = true;
            e.Layout.Bands[0].Columns["em_hfc"].Hidden = true;
            e.Layout.Bands[0].Columns["em_sf6"].Hidden = true;
            e.Layout.Bands[0].Columns["em_ohg1"].Hidden = true;
            e.Layout.Bands[0].Columns["em_ohg2"].Hidden = true;

            // The format and the aggregated-row styling are applied once the layout exists, since
            // both depend on the columns being present.
            AdjustDecimalPlaces();
            frmPreferences_AppPreferencesChanged(grid, null);

        }

        /// <summary>
        /// Called once per row when the grid binds and again whenever a row is reinitialized.
        /// Header rows return early, so their enabled_cells value is never read and their data is
        /// left untouched.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Bold formatting for header rows
            if ((string)e.Row.Cells["ipcc_code"].Value == "header")
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                // Greys every cell after the first; the first cell keeps only the bold font set
                // above.
                for (int c = 1; c < e.Row.Cells.Count; c++)
                {
                    e.Row.Cells[c].Appearance.BackColor = Color.LightGray;
                }
                return;
            }

            // Aggregated rows get the computed-cell colours from settings;
            // frmPreferences_AppPreferencesChanged repeats this same styling when those settings
            // change.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                for (int c = 1; c < e.Row.Cells.Count; c++)
                {
                    e.Row.Cells[c].Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells[c].Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells[c].Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells[c].Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;

                }

            }

            // Row Data
            ArrayList enabled_cells = (ArrayList)e.Row.Cells["enabled_cells"].Value;

            // The row's list object is the DataRowView behind it, so writing through drView.Row
            // changes the bound data itself and not only the display.
            DataRowView drView = (DataRowView)e.Row.ListObject;

            // Every cell is checked, hidden columns included; each key missing from enabled_cells
            // has its value set to DBNull and is greyed. For example, with enabled_cells holding
            // "category" and "em_co2", the em_ch4 cell of that row is emptied and shaded.
            foreach (UltraGridCell cell in e.Row.Cells)
            {
                if (!enabled_cells.Contains(cell.Column.Key))
                {
                    drView.Row[cell.Column.Key] = DBNull.Value;
                    e.Row.Cells[cell.Column.Key].Appearance.BackColor = Color.LightGray;
                }
            }
        }
        
        /// <summary>
        /// Lays out the second table as groups: an unnamed group over the category column and one
        /// group each for HFC, PFC and SF6, with each gas column assigned to its group and the
        /// first table's gas columns hidden.
        /// </summary>
        private void grid2_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].ColHeaderLines = 3;

            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.UseFixedHeaders = true;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Group layout is needed for the ParentGroup assignments below to place columns under
            // the group headers.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            e.Layout.Bands[0].Groups.Add("category", "");
            e.Layout.Bands[0].Groups.Add("hfc", "HFC");
            e.Layout.Bands[0].Groups.Add("pfc", "PFC");            
            e.Layout.Bands[0].Groups.Add("sf6", "SF6");

            e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["category"];
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["category"].Width = 400;
            e.Layout.Bands[0].Columns["category"].Header.Caption = LegendGhgCategories;

            e.Layout.Bands[0].Columns["em_hfc_23"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["hfc"];
            e.Layout.Bands[0].Columns["em_hfc_23"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_hfc_23"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["em_hfc_134"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["hfc"];
            e.Layout.Bands[0].Columns["em_hfc_134"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_hfc_134"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["em_hfc_other"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["hfc"];
            e.Layout.Bands[0].Columns["em_hfc_other"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_hfc_other"].CellActivation = Activation.NoEdit;
            // The "other" columns get a second-line unit of Gg-CO2; the named gas columns keep the
            // captions from the data source.
            e.Layout.Bands[0].Columns["em_hfc_other"].Header.Caption = string.Format("{1}{0}(Gg-CO2)", System.Environment.NewLine, getText(1739));
            
            e.Layout.Bands[0].Columns["em_pfc_cf4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["pfc"];
            e.Layout.Bands[0].Columns["em_pfc_cf4"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_pfc_cf4"].CellActivation = Activation.NoEdit;
            
            e.Layout.Bands[0].Columns["em_pfc_c2f6"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["pfc"];
            e.Layout.Bands[0].Columns["em_pfc_c2f6"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_pfc_c2f6"].CellActivation = Activation.NoEdit;
            
            e.Layout.Bands[0].Columns["em_pfc_other"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["pfc"];
            e.Layout.Bands[0].Columns["em_pfc_other"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_pfc_other"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_pfc_other"].Header.Caption = string.Format("{1}{0}(Gg-CO2)", System.Environment.NewLine, getText(1739));

            e.Layout.Bands[0].Columns["em_sf6"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["sf6"];
            e.Layout.Bands[0].Columns["em_sf6"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_sf6"].CellActivation = Activation.NoEdit;
            
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["enabled_cells"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;

            e.Layout.Bands[0].Columns["em_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["em_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["em_n2o"].Hidden = true;

            // Applied after the groups are built, like in grid_InitializeLayout, so formatting and
            // resizing see the final layout.
            AdjustDecimalPlaces();
            frmPreferences_AppPreferencesChanged(grid2, null);

        }

        /// <summary>
        /// Applies the same header, aggregated and enabled_cells rules as grid_InitializeRow to the
        /// second table's rows, with the same early return for header rows.
        /// </summary>
        private void grid2_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Bold formatting for header rows
            if ((string)e.Row.Cells["ipcc_code"].Value == "header")
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                for (int c = 1; c < e.Row.Cells.Count; c++)
                {
                    e.Row.Cells[c].Appearance.BackColor = Color.LightGray;
                }
                return;
            }

            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                for (int c = 1; c < e.Row.Cells.Count; c++)
                {
                    e.Row.Cells[c].Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells[c].Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells[c].Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells[c].Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;

                }

            }

            // Row Data
            ArrayList enabled_cells = (ArrayList)e.Row.Cells["enabled_cells"].Value;

            DataRowView drView = (DataRowView)e.Row.ListObject;

            foreach (UltraGridCell cell in e.Row.Cells)
            {
                if (!enabled_cells.Contains(cell.Column.Key))
                {
                    drView.Row[cell.Column.Key] = DBNull.Value;
                    e.Row.Cells[cell.Column.Key].Appearance.BackColor = Color.LightGray;
                }
            }
        }

        #endregion GridMethods

        #region Export

        /// <summary>
        /// Writes both tables to one workbook whatever tab is selected, filling and binding any
        /// grid not yet bound the same way tab_SelectedTabChanged does. The export reads from the
        /// grids, so the grids must be bound before Export is called. Every failure, including the
        /// save, is caught and reported after resetting the cursor.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            int exportCurrentRowIndex = 1;

            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.AddExtension = true;
                dlg.DefaultExt = "xls";
                dlg.Filter = "Excel files (*.xls)|*.xls";
                dlg.OverwritePrompt = true;
                dlg.Title = getText(1412);
                // An empty stored directory falls back to the user's documents folder; after a
                // successful choice the chosen folder is saved for next time.
                if (Settings.Default.InitialSaveFileDialogDirectory == "")
                {
                    dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    dlg.InitialDirectory = Settings.Default.InitialSaveFileDialogDirectory;
                }
                DialogResult res = dlg.ShowDialog(this);

                // Cancelling the dialog is reported with an information message and nothing is
                // written.
                if (res != DialogResult.OK)
                {
                    MessageBox.Show(getText(1331), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                Settings.Default.InitialSaveFileDialogDirectory = Path.GetDirectoryName(dlg.FileName);
                Settings.Default.Save();

                Cursor.Current = Cursors.WaitCursor;
                WorksheetMergedCellsRegion xlCellsRegion = null;

                Workbook wk = new Workbook();
                
                string sheetName = string.Format("{0} 1", getText(1432));
                // Excel limits worksheet names to 31 characters, so longer translated names are
                // cut to the first 31.
                sheetName = sheetName.Substring(0, sheetName.Length > 31 ? 31 : sheetName.Length);// restrict name to 31 chars
                Worksheet ws = wk.Worksheets.Add(sheetName);
                // Row 0 holds the inventory year in A1, which is why the table export starts at
                // row index 1.
                ws.GetCell("A1").Value = string.Format("{0}: {1}",getText(91),ShrItems.CurrentInventory.Year);                

                if (grid.DataSource == null)
                {
                    naiTable1.Initialize();
                    naiTable1.FillData();
                    grid.DataSource = naiTable1;
                    naiTable1.AcceptChanges();
                }                
                // Exports at row 1, column 0; EndExport stores the row index where the export
                // finished into lastExportedRowNumber before this call returns.
                this.excelExporter.Export(grid, ws, exportCurrentRowIndex, 0);
                //save last row number to write "Documentation box" text at appropriate row
                exportCurrentRowIndex = lastExportedRowNumber + 2;

                // The label goes two rows after the last exported row, leaving one blank row. For
                // example, if the export ends at row 40, the label sits at row 42 and the merged
                // box covers rows 43 to 52.
                ws.Rows[exportCurrentRowIndex].Cells[0].Value = getText(1333); //"Documentation box";
                ws.Rows[exportCurrentRowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

                // Merges ten rows across columns 0 to 8 into one bordered, top-aligned, wrapping
                // cell that holds the whole note.
                xlCellsRegion = ws.MergedCellsRegions.Add(exportCurrentRowIndex + 1, 0, exportCurrentRowIndex + 10, 8);

                xlCellsRegion.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                xlCellsRegion.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                xlCellsRegion.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                xlCellsRegion.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                xlCellsRegion.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;

                xlCellsRegion.CellFormat.WrapText = ExcelDefaultableBoolean.True;

                // Takes the note stored on the table object, not the editor's text, so unsaved
                // edits in the editor are not exported.
                xlCellsRegion.Value = naiTable1.Documentation;
                //end; "Documentation box"

                // Table 2
                exportCurrentRowIndex = 1;
                sheetName = string.Format("{0} 2", getText(1432));
                sheetName = sheetName.Substring(0, sheetName.Length > 31 ? 31 : sheetName.Length);// restrict name to 31 chars
                ws = wk.Worksheets.Add(sheetName);
                ws.GetCell("A1").Value = string.Format("{0}: {1}", getText(91), ShrItems.CurrentInventory.Year);
                if (grid2.DataSource == null)
                {
                    naiTable2.Initialize();
                    naiTable2.FillData();
                    grid2.DataSource = naiTable2;
                    naiTable2.AcceptChanges();
                }
                // Same layout as the first sheet: table from row 1, label two rows below the last
                // exported row, and a ten-row merged box holding the second table's stored note.
                this.excelExporter.Export(grid2, ws, exportCurrentRowIndex, 0);
                //save last row number to write "Documentation box" text at appropriate row
                exportCurrentRowIndex = lastExportedRowNumber + 2;

                ws.Rows[exportCurrentRowIndex].Cells[0].Value = getText(1333); //"Documentation box";
                ws.Rows[exportCurrentRowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

                xlCellsRegion = ws.MergedCellsRegions.Add(exportCurrentRowIndex + 1, 0, exportCurrentRowIndex + 10, 8);

                xlCellsRegion.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                xlCellsRegion.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                xlCellsRegion.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                xlCellsRegion.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                xlCellsRegion.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;

                xlCellsRegion.CellFormat.WrapText = ExcelDefaultableBoolean.True;

                xlCellsRegion.Value = naiTable2.Documentation;
                //end; "Documentation box"

                wk.Save(dlg.FileName);

                Cursor.Current = Cursors.Default;

                DialogResult result = MessageBox.Show(getText(1334), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // Opens the saved file with whatever program the system associates with its
                    // extension.
                    Process.Start(dlg.FileName);
                }

            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1325), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Only the row index of the finished export is kept; btnExcel_Click reads it right after
        /// each Export call.
        /// </summary>
        private void excelExporter_EndExport(object sender, EndExportEventArgs e)
        {

            lastExportedRowNumber = e.CurrentRowIndex;
        }


        #endregion Export

        #region FormatOptions

        /// <summary>
        /// Builds one numeric format string and applies it to the value columns and summaries of
        /// every bound grid. The integer part is "0", or "###,###,###,##0" when the thousand
        /// separator preference is on. Each decimal place adds "0" when the strict box is checked
        /// or "#" when it is not, so "0" always shows that digit while "#" drops trailing zeros.
        /// For example, 3 places with strict off and no separator gives "0.###", and 0 places adds
        /// no decimal point at all.
        /// </summary>
        private void AdjustDecimalPlaces()
        {
            string ss = "";

            if (this.chkDecimalStrict.Checked)
            {
                ss = "0";
            }
            else
            {
                ss = "#";
            }

            string format = "0";

            if (Settings.Default.GridUseThousandSeparator)
                format = "###,###,###,##0";

            string extFormat = "";
            // The decimal point is added only before the first decimal digit; every later pass
            // appends just the digit placeholder.
            for (int ix = 1; ix <= this.numDecimal.Value; ix++)
            {
                if (extFormat == "")
                    extFormat = extFormat + "." + ss;
                else
                    extFormat = extFormat + ss;
            }

            format = format + extFormat;

            // A grid without a data source has no columns yet, so it is skipped; its
            // InitializeLayout calls this method again once it is bound.
            if (grid.DataSource != null)
            {
                grid.DisplayLayout.Bands[0].Columns["em_co2"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_co2_rem"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_ch4"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_n2o"].Format = format;

                grid.DisplayLayout.Bands[0].Columns["em_co"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_nox"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_nmvoc"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_so2"].Format = format;

                foreach (SummarySettings summarySetting in this.grid.DisplayLayout.Bands[0].Summaries)
                {
                    // Summaries take a composite format string, so the same pattern is wrapped as
                    // "{0:...}".
                    summarySetting.DisplayFormat = "{0:" + format + "}";
                }

                foreach (UltraGridColumn col in grid.DisplayLayout.Bands[0].Columns)
                {
                    // Columns are resized to the newly formatted visible values, except category,
                    // which keeps the fixed width set in InitializeLayout.
                    if (col.Key != "category") col.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
                }
            }


            if (grid2.DataSource != null)
            {
                grid2.DisplayLayout.Bands[0].Columns["em_hfc_23"].Format = format;
                grid2.DisplayLayout.Bands[0].Columns["em_hfc_134"].Format = format;
                grid2.DisplayLayout.Bands[0].Columns["em_hfc_other"].Format = format;

                grid2.DisplayLayout.Bands[0].Columns["em_pfc_cf4"].Format = format;
                grid2.DisplayLayout.Bands[0].Columns["em_pfc_c2f6"].Format = format;
                grid2.DisplayLayout.Bands[0].Columns["em_pfc_other"].Format = format;

                grid2.DisplayLayout.Bands[0].Columns["em_sf6"].Format = format;

                foreach (SummarySettings summarySetting in this.grid2.DisplayLayout.Bands[0].Summaries)
                {
                    summarySetting.DisplayFormat = "{0:" + format + "}";
                }

                foreach (UltraGridColumn col in grid2.DisplayLayout.Bands[0].Columns)
                {
                    if (col.Key != "category") col.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
                }

            }

        }

        private void numDecimal_ValueChanged(object sender, EventArgs e)
        {
            AdjustDecimalPlaces();
        }

        private void chkDecimalStrict_CheckedChanged(object sender, EventArgs e)
        {
            AdjustDecimalPlaces();
        }

        #endregion FormatOptions

        #region Other

        /// <summary>
        /// Unbinds both grids, then refills and rebinds only the table of the selected tab and
        /// reloads its note. The other grid stays unbound until it is selected or exported, when it
        /// is filled again with Initialize and AcceptChanges. This overwrites the editor's text,
        /// which FormExportNai1_Activated restores when the note had been edited.
        /// </summary>
        private void Recalculate()
        {
            if (tab.SelectedTab == null) return;

            grid.DataSource = null;
            grid2.DataSource = null;
            try
            {
                switch (tab.SelectedTab.Key)
                {
                    case "nai1":
                        naiTable1.FillData();
                        grid.DataSource = naiTable1;
                        txtDocBox.Text = naiTable1.Documentation;
                        break;
                    case "nai2":
                        naiTable2.FillData();
                        grid2.DataSource = naiTable2;
                        txtDocBox.Text = naiTable2.Documentation;
                        break;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0} {1}", getText(1326), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reloads on activation only after a deactivation and only while the database connection
        /// is open; without an open connection the reload is skipped for this activation.
        /// </summary>
        private void FormExportNai1_Activated(object sender, EventArgs e)
        {
            if (!mustRecalculate) return;
            if (DatabaseManager.Instance.Connection.State != ConnectionState.Open) return;
            // A note typed in the box but not yet saved is put back after the reload.
            string pendingDoc = txtDocBox.Text;
            // Uses the same apostrophe-to-backtick comparison as txtDocBox_Validating; any
            // selected key other than "nai1" is compared against the second table's note.
            bool docEdited = tab.SelectedTab != null && pendingDoc.Replace("'", "`")
                != (tab.SelectedTab.Key == "nai1" ? naiTable1.Documentation : naiTable2.Documentation);
            Recalculate();
            if (docEdited) txtDocBox.Text = pendingDoc;
        }

        private void FormExportNai1_Deactivate(object sender, EventArgs e)
        {
            mustRecalculate = true;
        }


        #endregion Other

        #region Translation

        /// <summary>
        /// Looks the text up by numeric id in the program's current translator, so repeated calls
        /// follow language changes.
        /// </summary>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }

        /// <summary>
        /// These properties look the text up on each read, so grid captions built from them use the
        /// current language.
        /// </summary>
        private string LegendGhgCategories { get { return getText(1433); } }
        private string LegendCO2Emissions { get { return getText(1339); } }
        private string LegendCO2Removals { get { return getText(1434); } }

        /// <summary>
        /// Sets the form, control and docked-pane texts from the current language; it runs from the
        /// constructor and again on each language change.
        /// </summary>
        private void translateTexts()
        {
            this.Text = getText(1431);

            tab.Tabs[0].Text = string.Format("{0} 1", getText(1432));

            lblNumDecimal1.Text = getText(1337);
            chkDecimalStrict.Text = getText(1273);

            btnExcel.Text = getText(1239);

            // The documentation box is the dock manager's first control pane, as built in
            // InitializeComponent.
            this.ultraDockManager1.ControlPanes[0].Text = getText(1333);
            btnSaveDoc.Text = getText(571);

        }

        /// <summary>
        /// Grid captions are set once in InitializeLayout, so after a language change they are
        /// rewritten here for each grid that is bound and has columns; unbound grids get translated
        /// captions when InitializeLayout runs on binding.
        /// </summary>
        private void translateGrid()
        {
            if (this.grid.DataSource != null && this.grid.DisplayLayout.Bands[0] != null && this.grid.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                UltraGridBand band0 = this.grid.DisplayLayout.Bands[0];

                band0.Columns["category"].Header.Caption = LegendGhgCategories;
                band0.Columns["em_co2"].Header.Caption = string.Format("{1}{0}(Gg)", System.Environment.NewLine, LegendCO2Emissions);
                band0.Columns["em_co2_rem"].Header.Caption = string.Format("{1}{0}(Gg)", System.Environment.NewLine, LegendCO2Removals);
            }
            if (this.grid2.DataSource != null && this.grid2.DisplayLayout.Bands[0] != null && this.grid2.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                UltraGridBand band0 = this.grid2.DisplayLayout.Bands[0];

                band0.Columns["category"].Header.Caption = LegendGhgCategories;
                band0.Columns["em_hfc_other"].Header.Caption = string.Format("{1}{0}(Gg-CO2)", System.Environment.NewLine, getText(1739));
                band0.Columns["em_pfc_other"].Header.Caption = string.Format("{1}{0}(Gg-CO2)", System.Environment.NewLine, getText(1739));
                
            }
        }

        /// <summary>
        /// Subscribed in the constructor to the language manager's change event and removed when
        /// the form closes.
        /// </summary>
        public void OnChangeLanguage(Language toLng)
        {
            translateTexts();
            translateGrid();
        }

        #endregion Translation
    }
}
