/*
 * Shows the energy background report in a tabbed form, with one grid per table and a separate grid
 * for the memo items. Five table objects are created in the constructor, and the handlers for
 * app-wide events are attached there and removed again in FormClosed. When the form loses focus,
 * Deactivate sets mustRecalculate, and Activated then calls Recalculate while keeping any unsaved
 * note in the text box. A change to preferences restyles every grid and then adjusts decimal
 * places. A closed database connection or a user logout discards pending edits in the ebt4 grid
 * and closes the form, and logout can be vetoed by the user.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class FormReportEnergyBackground : Form, ITranslatable
    {
        #region Private attributes

        /// <summary>
        /// Table objects kept for the form's lifetime; the Activated handler reads their
        /// Documentation to decide whether the note box holds unsaved text.
        /// </summary>
        private EnergyBackgroundTable1 ebt1Table;

        private EnergyBackgroundTable1 ebt2Table;

        /// <summary>
        /// Built with the same argument as ebt2Table but kept as a separate instance, so the memo
        /// grid has its own table object.
        /// </summary>
        private EnergyBackgroundTable1 ebt2MemoTable;

        private EnergyBackgroundTable2 ebt3Table;

        private EnergyBackgroundTable3 ebt4Table;

        private ITranslator Translator { get; set; }

        private SharedItems ShrItems { get; set; }

        private int lastExportedRowNumber;

        /// <summary>
        /// Set once in the constructor and copied into refApp.ReportId; it is not changed
        /// afterwards in this file.
        /// </summary>
        private short referenceReportId;

        private ReferenceApproachData refApp;

        /// <summary>
        /// Starts false, so the first activation after opening does not recalculate; only a
        /// Deactivate sets it, and nothing here resets it.
        /// </summary>
        private bool mustRecalculate;

        private int minColumnWidth;

        #endregion

        #region Controls

        private IContainer components;
        private UltraDockManager ultraDockManager1;
        private AutoHideControl _FormReportEnergyBackgroundAutoHideControl;
        private UnpinnedTabArea _FormReportEnergyBackgroundUnpinnedTabAreaTop;
        private UnpinnedTabArea _FormReportEnergyBackgroundUnpinnedTabAreaBottom;
        private UnpinnedTabArea _FormReportEnergyBackgroundUnpinnedTabAreaLeft;
        private UnpinnedTabArea _FormReportEnergyBackgroundUnpinnedTabAreaRight;
        /// <summary>
        /// Tab keys "ebt1" to "ebt4" are compared as literal strings in the handlers below, so
        /// renaming a tab key in the designer breaks those checks without any error.
        /// </summary>
        private UltraTabControl tab;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl ultraTabPageControl1;
        private UltraGrid grid11;
        private UltraCalcManager ultraCalcManager1;
        private UltraTabPageControl ultraTabPageControl2;
        private UltraGrid grid12;
        private UltraFormattedLinkLabel legend1;
        private UltraFormattedLinkLabel legend2;
        private Panel panel1;
        private UltraFormattedTextEditor txtDocBox;
        private WindowDockingArea windowDockingArea1;
        private DockableWindow dockableWindow1;
        private Button btnSaveDoc;
        private UltraGrid grid12Memo;
        private Panel panelLegend;
        private DockableWindow dockableWindow2;
        private WindowDockingArea windowDockingArea3;
        private SplitContainer splitContainer1;
        private UltraGridExcelExporter excelExporter;
        private Button btnExcel;
        private UltraTabPageControl ultraTabPageControl3;
        private UltraGrid grid13;
        private UltraFormattedLinkLabel legend3;
        private UltraTabPageControl ultraTabPageControl4;
        private UltraGrid grid14;
        private UltraFormattedLinkLabel legend4;
        private UltraFormattedLinkLabel legend5;
        private Button btnRowSave;
        /// <summary>
        /// Filled from the ReportDecimalPlaces setting on Load; the stored value must lie within
        /// the control's Minimum and Maximum, or the Value setter throws.
        /// </summary>
        private NumericUpDown numDecimal;
        private Label lblNumDecimal1;
        private CheckBox chkDecimalStrict;
        private UltraTabPageControl ultraTabPageControl5;
        private UltraGrid grid15;

        #endregion

        /// <summary>
        /// Creates a new instance of the Energy Background Report class.
        /// </summary>
        /// <param name="translator">The language translator to use to translate the UI.</param>
        public FormReportEnergyBackground(ITranslator translator)
        {
            // Tables
            this.ebt1Table = new EnergyBackgroundTable1(1);
            // ebt2Table and ebt2MemoTable receive the same constructor argument, so only the grid
            // each one feeds sets them apart.
            this.ebt2Table = new EnergyBackgroundTable1(2);
            this.ebt2MemoTable = new EnergyBackgroundTable1(2); // Memo items of Table 1.A
            this.ebt3Table = new EnergyBackgroundTable2(3);
            this.ebt4Table = new EnergyBackgroundTable3(4);

            // The number is used as given and passed on to refApp below; it is not interpreted
            // anywhere in this file.
            this.referenceReportId = 5;

            this.minColumnWidth = 35; // minimum width for a column
            
            // The wait cursor stays set through InitializeComponent and the setup below; it is
            // reset only in the Shown handler, once the form is on screen.
            Cursor.Current = Cursors.WaitCursor;

            // Designer controls, including excelExporter and txtDocBox, exist only after this
            // call, so the subscriptions and refApp setup must come after it.
            InitializeComponent();

            // The shared singleton is needed before the InventoryYearChanged subscription below,
            // which reads ShrItems.CurrentInventory.
            ShrItems = SharedItems.Instance;
            this.refApp = new ReferenceApproachData();
            this.refApp.ReportId = this.referenceReportId;

            Translator = translator;

            // Each subscription here has a matching removal in FormClosed; adding an event here
            // without removing it there leaves the long-lived publisher calling into a closed
            // form.
            Program.currentUser.BeforeUserLogout += new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
            this.ShrItems.CurrentInventory.InventoryYearChanged += new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
            DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);
            Program.frmPreferences.AppPreferencesChanged += new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
            this.excelExporter.BeginExport += new BeginExportEventHandler(excelExporter_BeginExport);
            Program.LanguageManager.AfterLanguageChange += new Action<Language>(OnChangeLanguage);
            // Runs after the LanguageManager subscription, so the texts are set now and are set
            // again on every later language change.
            translateTexts();

        }

        #region events

        /// <summary>
        /// Runs when the shared database connection closes: it drops pending edits so they are not
        /// written against a closed connection, then closes the form.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            // cancel inline editing if in edit mode
            if (this.tab.SelectedTab != null)
            {
                // Only the "ebt4" tab maps to a grid here; on any other tab grid stays null and
                // only the note box is handled.
                UltraGrid grid = null;

                switch (this.tab.SelectedTab.Key)
                {
                    case "ebt4":
                        grid = this.grid14;
                        break;
                }

                // The row-state check comes first, so the cell and row cancels below run only
                // while a row is active.
                if ((grid != null) && ((grid.CurrentState & UltraGridState.Row) == UltraGridState.Row))
                {
                    // The cell edit is cancelled before the row, so the uncommitted cell value is
                    // dropped rather than pushed into the row first.
                    if ((grid.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit)
                        grid.ActiveCell.CancelUpdate();

                    // RowDirty means values were committed to the row but not to the data source;
                    // CancelUpdate restores the row's original values.
                    if ((grid.CurrentState & UltraGridState.RowDirty) == UltraGridState.RowDirty)
                        grid.ActiveRow.CancelUpdate();
                }
            }
            // cancel inline editing if in edit mode
            if ((this.txtDocBox.CurrentState & UltraFormattedTextEditorState.EditMode) == UltraFormattedTextEditorState.EditMode)
            {
                // Leaves edit mode on the note box before the form closes; the text itself is not
                // saved here.
                this.txtDocBox.PerformAction(FormattedLinkEditorAction.ExitEditMode, false, false);
            }
            // Closing raises FormClosed, which detaches this handler along with the others.
            this.Close();
        }

        private void FormReportEnergyBackground_Load(object sender, EventArgs e)
        {
            // The decimal controls are loaded from user settings each time the form loads, not
            // from any value stored on the form.
            this.numDecimal.Value = Properties.Settings.Default.ReportDecimalPlaces;
            this.chkDecimalStrict.Checked = Properties.Settings.Default.ReportDecimalPlacesStrict;
        }

        /// <summary>
        /// Runs once, after the form is first displayed, which is why the wait cursor set in the
        /// constructor ends here.
        /// </summary>
        private void FormReportEnergyBackground_Shown(object sender, EventArgs e)
        {
            if (PRILANIX.Properties.Settings.Default.OpenReportsMaximized)
            {
                this.WindowState = FormWindowState.Maximized;
            }

            // Pairs with the WaitCursor set in the constructor.
            Cursor.Current = Cursors.Default;

            // auto resize columns only for default grid
            if (this.tab.SelectedTab != null && this.tab.SelectedTab.Key == "ebt1")
            {
                // Columns are resized only when ebt1 is the selected tab at first show; the other
                // grids keep their designed widths.
                foreach (UltraGridColumn column in this.grid11.DisplayLayout.Bands[0].Columns)
                {
                    // VisibleRows sizes each column by the rows currently on screen, so a wider
                    // value further down the list can still be clipped.
                    column.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
                }
            }
        }

        /// <summary>
        /// Each removal builds a new delegate, which still works because C# delegate equality
        /// compares the target and the method, not the delegate instance.
        /// </summary>
        private void FormReportEnergyBackground_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing these handlers stops the long-lived publishers from calling into the closed
            // form and holding it in memory.
            Program.currentUser.BeforeUserLogout -= new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
            this.ShrItems.CurrentInventory.InventoryYearChanged -= new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
            
            DatabaseManager.Instance.OnConnectionClosed -= new Action(DatabaseManager_OnConnectionClosed);
            Program.frmPreferences.AppPreferencesChanged -= new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
            this.excelExporter.BeginExport -= new BeginExportEventHandler(excelExporter_BeginExport);
            Program.LanguageManager.AfterLanguageChange -= new Action<Language>(OnChangeLanguage);
        }

        /// <summary>
        /// Activated and Deactivate work together. Once the form has lost focus, it recalculates
        /// the next time it gains focus, so edits made in other windows show up. mustRecalculate is
        /// never cleared in this file, so every activation after the first deactivation
        /// recalculates. A note typed in the box but not yet saved is put back after the reload.
        /// </summary>
        private void FormReportEnergyBackground_Activated(object sender, EventArgs e)
        {
            // Nothing happens until the form has been deactivated at least once.
            if (!this.mustRecalculate)
            {
                return;
            }
            // The box text is captured before Recalculate, because the reload that follows
            // replaces it.
            string pendingDoc = this.txtDocBox.Text;
            // With no selected tab the key is empty, and the comparison below then falls through
            // to ebt4Table, as it does for any key other than ebt1 to ebt3.
            string key = this.tab.SelectedTab == null ? "" : this.tab.SelectedTab.Key;
            // Only tabs ebt1 to ebt4 reload the box; for the others the box is left as it is.
            bool docEdited = pendingDoc.Replace("'", "`") != (key == "ebt1" ? ebt1Table.Documentation
                : key == "ebt2" ? ebt2Table.Documentation : key == "ebt3" ? ebt3Table.Documentation : ebt4Table.Documentation);
            // Recalculate runs whether or not the note was edited; docEdited only decides whether
            // the captured text is put back afterwards.
            this.Recalculate();
            // Apostrophes are swapped for backticks only in the comparison, so a note "it's"
            // matches a stored "it`s" and counts as unedited, while the restored text keeps its
            // original apostrophes.
            if (docEdited) this.txtDocBox.Text = pendingDoc;
        }

        /// <summary>
        /// This is the only place that sets the flag, so each loss of focus leads to a
        /// recalculation the next time the form is activated.
        /// </summary>
        private void FormReportEnergyBackground_Deactivate(object sender, EventArgs e)
        {
            this.mustRecalculate = true;
        }

        /// <summary>
        /// Runs after the user changes preferences: base grid styles go first, then computed-cell
        /// colors, then decimal places, so the later steps override the base style.
        /// </summary>
        private void frmPreferences_AppPreferencesChanged(object sender, AppPreferencesChangedEventArgs args)
        {
            // The shared helper applies the general style to each grid; grid15 is styled through
            // its own method on the next line instead.
            UltraUtilities.ApplyStyle2Grid(this.grid11, args);
            UltraUtilities.ApplyStyle2Grid(this.grid12, args);
            UltraUtilities.ApplyStyle2Grid(this.grid12Memo, args);
            UltraUtilities.ApplyStyle2Grid(this.grid13, args);
            UltraUtilities.ApplyStyle2Grid(this.grid14, args);
            this.applyStyle2Grid15();

            #region OTHER COLUMNS COLORS

            #region GRID 1.A
            // Skipped until data is bound, because the named columns in Bands[0] exist only once a
            // data source is set.
            if (this.grid11.DataSource != null)
            {
                this.grid11.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid11.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid11.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid11.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                this.grid11.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid11.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid11.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid11.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                this.grid11.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid11.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid11.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid11.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;

                // Aggregated rows are colored as computed across the whole row, not just in the
                // total columns.
                foreach (UltraGridRow row in this.grid11.Rows)
                {
                    // The cast requires every row to hold a non-null bool in "aggregated"; a
                    // DBNull value throws InvalidCastException.
                    if ((bool)(row.Cells["aggregated"].Value) == true)
                    {
                        // The loop starts at 1, so cell 0 keeps its normal look; with 10 cells,
                        // cells 1 through 9 are recolored.
                        for (int i = 1; i < row.Cells.Count; i++)
                        {
                            row.Cells[i].Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells[i].Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells[i].Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells[i].Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                        }
                    }
                }
            }
            #endregion

            #region GRID 1.A(a)
            // Colors the same three total columns and aggregated rows as the grid above, but on
            // grid12.
            if (this.grid12.DataSource != null)
            {
                this.grid12.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid12.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid12.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid12.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                this.grid12.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid12.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid12.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid12.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                this.grid12.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid12.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid12.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid12.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;

                foreach (UltraGridRow row in this.grid12.Rows)
                {
                    if ((bool)(row.Cells["aggregated"].Value) == true)
                    {
                        for (int i = 1; i < row.Cells.Count; i++)
                        {
                            row.Cells[i].Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells[i].Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells[i].Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells[i].Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                        }
                    }
                }
            }
            #endregion

            #region GRID 1.A(m ), 1.A(b), 1.A(c), 1.A(d), 1.A(e)
            // Memo grid: same column set as the two grids above, plus one code-specific row rule
            // further down.
            if (this.grid12Memo.DataSource != null)
            {
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_co2"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_ch4"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid12Memo.DisplayLayout.Bands[0].Columns["total_n2o"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;

                foreach (UltraGridRow row in this.grid12Memo.Rows)
                {
                    // A row is colored as computed if it is aggregated or its ipcc_code equals
                    // "1.A.5.c"; the string cast requires ipcc_code to hold a string or null,
                    // since DBNull throws.
                    if ((bool)(row.Cells["aggregated"].Value) == true || (string)(row.Cells["ipcc_code"].Value) == "1.A.5.c")
                    {
                        for (int i = 1; i < row.Cells.Count; i++)
                        {
                            row.Cells[i].Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells[i].Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells[i].Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells[i].Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                        }
                    }
                }
            }
            #endregion

            #region GRID 1.A COUNTRY SPECIFIC FUELS
            // This grid uses em_* column keys rather than total_*; renaming either set in the data
            // source breaks these lookups by key.
            if (this.grid13.DataSource != null)
            {
                this.grid13.DisplayLayout.Bands[0].Columns["em_co2"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid13.DisplayLayout.Bands[0].Columns["em_co2"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid13.DisplayLayout.Bands[0].Columns["em_co2"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid13.DisplayLayout.Bands[0].Columns["em_co2"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                this.grid13.DisplayLayout.Bands[0].Columns["em_ch4"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid13.DisplayLayout.Bands[0].Columns["em_ch4"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid13.DisplayLayout.Bands[0].Columns["em_ch4"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid13.DisplayLayout.Bands[0].Columns["em_ch4"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                this.grid13.DisplayLayout.Bands[0].Columns["em_n2o"].CellAppearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                this.grid13.DisplayLayout.Bands[0].Columns["em_n2o"].CellAppearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                this.grid13.DisplayLayout.Bands[0].Columns["em_n2o"].CellAppearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                this.grid13.DisplayLayout.Bands[0].Columns["em_n2o"].CellAppearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;

                foreach (UltraGridRow row in this.grid13.Rows)
                {
                    if ((bool)(row.Cells["aggregated"].Value) == true)
                    {
                        for (int i = 1; i < row.Cells.Count; i++)
                        {
                            row.Cells[i].Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells[i].Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells[i].Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells[i].Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                        }
                    }
                }
            }
            #endregion
            #endregion

            #region CO2 EMISSIONS COLORS

            #region CO2 EMISSIONS FROM BIOMASS GRID
            // Here only the co2_emissions cell is colored, and only in rows from a fixed position
            // down.
            if (this.grid14.DataSource != null)
            {
                foreach (UltraGridRow row in this.grid14.Rows)
                {
                    // The rule uses the row's position in the grid, not its data: index 6 keeps
                    // its default look and index 7 is colored, so reordering or inserting rows
                    // shifts which cells are marked.
                    if (row.Index >= 7)
                    {
                        row.Cells["co2_emissions"].Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["co2_emissions"].Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["co2_emissions"].Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["co2_emissions"].Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                    }
                }
            }
            #endregion


            #endregion

            // Decimal Places
            this.AdjustDecimalPlaces();
        }

        /// <summary>
        /// Opens preferences on the grid colors page as a modal dialog owned by this form; if
        /// colors change, the AppPreferencesChanged handler above restyles the grids.
        /// </summary>
        private void btnGridColors_Click(object sender, EventArgs e)
        {
            Program.frmPreferences.ActivateTab("gridColors");
            // ShowDialog blocks this form until the dialog closes.
            Program.frmPreferences.ShowDialog(this);
        }

        /// <summary>
        /// Runs before logout: with a pending ebt4 edit the user can discard it and let logout
        /// continue, or veto the logout and keep the form open.
        /// </summary>
        private void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
        {
            if (this.tab.SelectedTab != null)
            {
                UltraGrid grid = null;

                // As in the connection-closed handler, only the "ebt4" tab has a grid whose edits
                // are checked; any other tab goes straight to Close.
                switch (this.tab.SelectedTab.Key)
                {
                    case "ebt4":
                        grid = this.grid14;
                        break;
                }

                if ((grid != null) && UltraUtilities.GridInEditOrRowDirty(grid))
                {
                    // The message combines the tab's caption with translated text 129, and the
                    // caption is text 122; the texts come from the form's own getText.
                    DialogResult dr = MessageBox.Show(string.Format("{0} {1}", this.tab.SelectedTab.Text, this.getText(129)),
                        getText(122),
                        MessageBoxButtons.YesNoCancel, 
                        MessageBoxIcon.Asterisk);

                    // Yes discards the edits; No and Cancel both end up in the else branch.
                    if (dr == DialogResult.Yes)
                    {
                        // The open cell edit is cancelled first, so its value does not end up in
                        // the row before the row itself is rolled back.
                        if (UltraUtilities.GridInEdit(grid))
                            grid.ActiveCell.CancelUpdate();
                        // Runs without its own dirty check, because GridInEditOrRowDirty was true
                        // and an active row exists in either state.
                        grid.ActiveRow.CancelUpdate();
                    }
                    else
                    {
                        // Setting CancelLogout tells the publisher to stop the logout, and the
                        // early return keeps the form open with the edits still in place.
                        args.CancelLogout = true;
                        return;
                    }
                }
            }
            // Reached with no pending edits or after the user chose Yes; FormClosed then detaches
            // all handlers.
            this.Close();
        }

        /// <summary>
        /// Recalculates the report when the inventory year changes, so the tables follow the newly
        /// selected year.
        /// </summary>
        private void currentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
        {
            // When InventoryId is -1, the handler returns without recalculating and the form keeps
            // its current data.
            if (ShrItems.CurrentInventory.InventoryId == -1)
                return;
            this.Recalculate();
        }

        #endregion
    }
}
