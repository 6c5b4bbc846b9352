/*
 * Runs the energy sectoral report form: each grid is filled from its EnergySectoralTable and bound
 * the first time its tab is selected, then styled row by row from hidden flag columns. An edited
 * cell is saved through SaveChanges after the row update, and its change is added as a difference
 * to aggregate rows in the main grid or to the second memo row. A per-inventory note is read from
 * and written to est_documentation. Display formats follow the decimal controls, export writes
 * both grids and the note into one sheet, and inventory, logout, connection, preference and
 * language events reload, close, restyle or retranslate the form.
 */
namespace PRILANIX
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Collections;
    using System.IO;

    using Infragistics.Win;
    using Infragistics.Win.FormattedLinkLabel;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinGrid.ExcelExport;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Excel;

    using Spirit.TranslationManager;

    public partial class FormReportEnergySectoral : Form
    {
        /// <summary>
        /// The wait cursor set before InitializeComponent is only set back to default in the Shown
        /// handler. The tables exist before any data is bound, and the note baseline stays empty
        /// until FillDocumentation runs on Load.
        /// </summary>
        public FormReportEnergySectoral()
        {
            estTable = new EnergySectoralTable();
            estMemoTable = new EnergySectoralTable();
            documentation = "";

            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            // ShrItems must be assigned before the next lines, which subscribe to its current
            // inventory.
            ShrItems = SharedItems.Instance;

            // event handlers - language and user permission changes
            Program.currentUser.BeforeUserLogout += new User.BeforeUserLogoutEventHandler(this.currentUser_BeforeUserLogout);
            // Each subscription here is removed in FormClosed; a handler added here without a
            // matching removal would keep the closed form referenced by the shared publisher and
            // still called by it.
            ShrItems.CurrentInventory.InventoryYearChanged += new Inventory.InventoryYearEventHandler(this.currentInventory_InventoryYearChanged);
            DatabaseManager.Instance.OnConnectionClosed += this.DatabaseManager_OnConnectionClosed;
            Program.frmPreferences.AppPreferencesChanged += new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged);
            Program.LanguageManager.AfterLanguageChange += new Action<Language>(this.OnChangeLanguage);

            // bottom panel
            translateTexts();
        }

        private void DatabaseManager_OnConnectionClosed()
        {
            // If the note box is still being edited, it leaves edit mode before the form closes;
            // this handler closes the form whenever the database connection closes, as the logout
            // handler does on logout.
            if ((txtDocBox.CurrentState & FormattedLinkLabelState.Edit) == FormattedLinkLabelState.Edit)
            {
                txtDocBox.PerformAction(FormattedLinkEditorAction.ExitEditMode, false, false);
            }
            this.Close();
        }

        private void FormReportEnergySectoral_Load(object sender, EventArgs e)
        {
            // Setting these two controls may raise their change handlers, which call
            // AdjustDecimalPlaces; that only touches grids that already have a data source.
            numDecimal.Value = PRILANIX.Properties.Settings.Default.ReportDecimalPlaces;
            chkDecimalStrict.Checked = PRILANIX.Properties.Settings.Default.ReportDecimalPlacesStrict;

            // Loads the note of the current inventory and sets the baseline used for unsaved-edit
            // checks.
            this.FillDocumentation();
        }

        /// <summary>
        /// Runs after the first display, so maximizing and auto-sizing here work on the final
        /// window size; it also ends the wait cursor set in the constructor.
        /// </summary>
        private void FormReportEnergySectoral_Shown(object sender, EventArgs e)
        {
            if (PRILANIX.Properties.Settings.Default.OpenReportsMaximized)
            {
                this.WindowState = FormWindowState.Maximized;
            }

            Cursor.Current = Cursors.Default;

            // Columns are auto-sized again only when the main "est" tab is the one selected.
            if (tab.SelectedTab != null && tab.SelectedTab.Key == "est")
            {
                foreach (UltraGridColumn col in grid.DisplayLayout.Bands[0].Columns)
                {
                    col.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
                }
            }
        }

        /// <summary>
        /// Detaches every handler attached in the constructor so the shared publishers stop calling
        /// this closed form.
        /// </summary>
        private void FormReportEnergySectoral_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Each removal builds a new delegate; it still detaches the handler, because delegates
            // compare equal when target and method match.
            Program.currentUser.BeforeUserLogout -= new User.BeforeUserLogoutEventHandler(this.currentUser_BeforeUserLogout);
            ShrItems.CurrentInventory.InventoryYearChanged -= new Inventory.InventoryYearEventHandler(this.currentInventory_InventoryYearChanged);
            DatabaseManager.Instance.OnConnectionClosed -= this.DatabaseManager_OnConnectionClosed;
            Program.frmPreferences.AppPreferencesChanged -= new FormPreferences.AppPreferencesChangedEventHandler(this.frmPreferences_AppPreferencesChanged);
            Program.LanguageManager.AfterLanguageChange -= new Action<Language>(this.OnChangeLanguage);
        }

        /// <summary>
        /// Reapplies the grid style from the preferences and then paints computed cells with the
        /// computed-cell colours: in the main grid every emission cell of rows flagged aggregated,
        /// in the memo grid those of rows with code "bunkers" or "1.A.5.c". The two
        /// InitializeLayout handlers also call it, passing the grid as sender and null as args.
        /// </summary>
        private void frmPreferences_AppPreferencesChanged(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(this.grid, args);
            UltraUtilities.ApplyStyle2Grid(this.gridMemo, args);

            // cellcolors
            if (grid.DataSource != null)
            {
                foreach (UltraGridRow row in grid.Rows)
                {
                    // Rows with aggregated false are left as they are; nothing here clears colours
                    // set before.
                    if ((bool)row.Cells["aggregated"].Value)
                    {
                        row.Cells["em_co2"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["em_co2"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["em_co2"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["em_co2"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                        row.Cells["em_ch4"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["em_ch4"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["em_ch4"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["em_ch4"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                        row.Cells["em_n2o"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["em_n2o"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["em_n2o"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["em_n2o"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                        row.Cells["em_nox"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["em_nox"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["em_nox"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["em_nox"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                        row.Cells["em_co"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["em_co"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["em_co"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["em_co"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                        row.Cells["em_nmvoc"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["em_nmvoc"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["em_nmvoc"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["em_nmvoc"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                        row.Cells["em_so2"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["em_so2"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["em_so2"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["em_so2"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    }
                }
            }

            if (gridMemo.DataSource != null)
            {
                foreach (UltraGridRow row in gridMemo.Rows)
                {
                    // DBNull is tested first because casting DBNull.Value to string throws.
                    if (row.Cells["ipcc_code"].Value != DBNull.Value)
                    {
                        if ((string)row.Cells["ipcc_code"].Value == "bunkers" || (string)row.Cells["ipcc_code"].Value == "1.A.5.c")
                        {
                            row.Cells["em_co2"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells["em_co2"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells["em_co2"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells["em_co2"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                            row.Cells["em_ch4"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells["em_ch4"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells["em_ch4"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells["em_ch4"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                            row.Cells["em_n2o"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells["em_n2o"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells["em_n2o"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells["em_n2o"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                            row.Cells["em_nox"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells["em_nox"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells["em_nox"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells["em_nox"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                            row.Cells["em_co"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells["em_co"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells["em_co"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells["em_co"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                            row.Cells["em_nmvoc"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells["em_nmvoc"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells["em_nmvoc"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells["em_nmvoc"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                            row.Cells["em_so2"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                            row.Cells["em_so2"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                            row.Cells["em_so2"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                            row.Cells["em_so2"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                        }
                    }
                }
            }

            // Reformats both grids, since the preferences include the thousand-separator setting
            // that AdjustDecimalPlaces reads.
            this.AdjustDecimalPlaces();
        }

        private void currentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
        {
            // An inventory id of -1 makes the handler return without reloading; any other id
            // reloads the note and the selected table through Recalculate.
            if (ShrItems.CurrentInventory.InventoryId == -1)
            {
                return;
            }

            this.Recalculate();
        }

        private void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
        {
            // Closes on logout; FormClosed then detaches all handlers.
            this.Close();
        }

        private void tab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // The wait cursor covers any fill below and is reset after both the normal and the
            // error path.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Binding is lazy: a grid is filled and bound only while its DataSource is null,
                // so the first visit to a tab loads it and later visits reuse it until Recalculate
                // clears both sources. Initialize runs before the fill here, and AcceptChanges
                // after binding marks the loaded rows, with any values InitializeRow has written
                // into them by then, as unchanged, so they are not seen as edits.
                if (e.Tab.Key == "est" && grid.DataSource == null)
                {
                    estTable.Initialize();
                    estTable.FillData();

                    grid.DataSource = estTable;
                    estTable.AcceptChanges();
                }

                // Same lazy path for the memo tab, filled with FillMemoItems instead of FillData.
                if (e.Tab.Key == "estMemo" && gridMemo.DataSource == null)
                {
                    estMemoTable.Initialize();
                    estMemoTable.FillMemoItems();

                    gridMemo.DataSource = estMemoTable;
                    estMemoTable.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("{0} {1}", this.getText(1326), exc.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Runs when the main grid is bound: sets options, groups, column looks and hidden helper
        /// columns, then formats, colours and sizes the columns. The auto-size runs last so it
        /// measures the formatted values.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            /* OPTIONS */
            e.Layout.Bands[0].GroupHeaderLines = 2;
            // Rows can be neither added nor deleted; the row set comes only from the fill.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.UseFixedHeaders = true;

            /* GROUPS */
            e.Layout.Bands[0].Groups.Add("grpCategories", "");
            // The caption from TransEmissionsGg holds a line break, so the two group header lines
            // set above show both of its parts.
            e.Layout.Bands[0].Groups.Add("grpEmissions", this.TransEmissionsGg);

            /* COLUMNS */
            e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["grpCategories"];
            // The category column is fixed on the left, read-only and greyed; translateGrid
            // replaces its caption again on a language change.
            e.Layout.Bands[0].Columns["category"].Header.Caption = this.TransCategories;
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["category"].Width = 400;
            e.Layout.Bands[0].Columns["category"].Header.Fixed = true;

            // The first three gases are read-only for the whole column; NOx, CO, NMVOC and SO2
            // stay editable unless InitializeRow locks them in a given row.
            e.Layout.Bands[0].Columns["em_co2"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co2"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_ch4"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_ch4"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_n2o"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_n2o"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_nox"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_nox"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_co"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_nmvoc"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_nmvoc"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_so2"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_so2"].CellAppearance.TextHAlign = HAlign.Right;

            // These hidden columns drive the row rules: InitializeRow reads ipcc_level, memo_item,
            // disabled_cells and aggregated, and AfterCellUpdate matches ipcc_code against
            // agg_list.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["memo_item"].Hidden = true;
            e.Layout.Bands[0].Columns["disabled_cells"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["agg_list"].Hidden = true;

            // The notation-key columns hold text that InitializeRow copies into the matching
            // emission cells.
            e.Layout.Bands[0].Columns["co2_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["n2o_nk"].Hidden = true;

            /* AppPrefs */
            this.AdjustDecimalPlaces();

            // Computed-cell colours and the grid style are applied after the formats set just
            // above.
            this.frmPreferences_AppPreferencesChanged(grid, null);

            foreach (UltraGridColumn col in e.Layout.Bands[0].Columns)
            {
                col.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
            }
        }

        /// <summary>
        /// Styles and prepares one main-grid row; several steps write into the underlying DataRow,
        /// not only into cell appearance. The rules run in a fixed order, and the final
        /// missing-value step only colours cells that no earlier rule has coloured.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The row behind the grid row; writes go to it directly rather than through cell
            // values.
            DataRowView rowView = (DataRowView)e.Row.ListObject;

            // Aggregated rows get computed-cell colours and their four otherwise editable gases
            // are locked, so their totals change only through the deltas added by
            // grid_AfterCellUpdate.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                e.Row.Cells["em_co2"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                e.Row.Cells["em_co2"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                e.Row.Cells["em_co2"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                e.Row.Cells["em_co2"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                e.Row.Cells["em_ch4"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                e.Row.Cells["em_ch4"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                e.Row.Cells["em_ch4"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                e.Row.Cells["em_ch4"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                e.Row.Cells["em_n2o"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                e.Row.Cells["em_n2o"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                e.Row.Cells["em_n2o"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                e.Row.Cells["em_n2o"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                e.Row.Cells["em_nox"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                e.Row.Cells["em_nox"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                e.Row.Cells["em_nox"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                e.Row.Cells["em_nox"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                e.Row.Cells["em_nox"].Activation = Activation.NoEdit;
                e.Row.Cells["em_co"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                e.Row.Cells["em_co"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                e.Row.Cells["em_co"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                e.Row.Cells["em_co"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                e.Row.Cells["em_co"].Activation = Activation.NoEdit;
                e.Row.Cells["em_nmvoc"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                e.Row.Cells["em_nmvoc"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                e.Row.Cells["em_nmvoc"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                e.Row.Cells["em_nmvoc"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                e.Row.Cells["em_nmvoc"].Activation = Activation.NoEdit;
                e.Row.Cells["em_so2"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                e.Row.Cells["em_so2"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                e.Row.Cells["em_so2"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                e.Row.Cells["em_so2"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                e.Row.Cells["em_so2"].Activation = Activation.NoEdit;
            }

            // Notation Key Fields
            if ((string)e.Row.Cells["co2_nk"].Value != "")
            {
                e.Row.Cells["em_co2"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["em_co2"].Appearance.BackColor = Color.LightGray;
                rowView.Row["em_co2"] = e.Row.Cells["co2_nk"].Value;

                switch ((string)e.Row.Cells["co2_nk"].Value)
                {
                    // The tooltip texts are fixed English strings and are not passed through the
                    // translator.
                    case "IE": e.Row.Cells["em_co2"].ToolTipText = "Included Elsewhere"; break;
                    case "C": e.Row.Cells["em_co2"].ToolTipText = "Confidential"; break;
                    case "NE": e.Row.Cells["em_co2"].ToolTipText = "Not Estimated"; break;
                    case "NO": e.Row.Cells["em_co2"].ToolTipText = "Not Occuring"; break;
                }
            }
            // Same handling for the CH4 key.
            if ((string)e.Row.Cells["ch4_nk"].Value != "")
            {
                e.Row.Cells["em_ch4"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["em_ch4"].Appearance.BackColor = Color.LightGray;
                rowView.Row["em_ch4"] = e.Row.Cells["ch4_nk"].Value;

                switch ((string)e.Row.Cells["ch4_nk"].Value)
                {
                    case "IE": e.Row.Cells["em_ch4"].ToolTipText = "Included Elsewhere"; break;
                    case "C": e.Row.Cells["em_ch4"].ToolTipText = "Confidential"; break;
                    case "NE": e.Row.Cells["em_ch4"].ToolTipText = "Not Estimated"; break;
                    case "NO": e.Row.Cells["em_ch4"].ToolTipText = "Not Occuring"; break;
                }
            }
            // Same handling for the N2O key.
            if ((string)e.Row.Cells["n2o_nk"].Value != "")
            {
                e.Row.Cells["em_n2o"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["em_n2o"].Appearance.BackColor = Color.LightGray;
                rowView.Row["em_n2o"] = e.Row.Cells["n2o_nk"].Value;

                switch ((string)e.Row.Cells["n2o_nk"].Value)
                {
                    case "IE": e.Row.Cells["em_n2o"].ToolTipText = "Included Elsewhere"; break;
                    case "C": e.Row.Cells["em_n2o"].ToolTipText = "Confidential"; break;
                    case "NE": e.Row.Cells["em_n2o"].ToolTipText = "Not Estimated"; break;
                    case "NO": e.Row.Cells["em_n2o"].ToolTipText = "Not Occuring"; break;
                }
            }

            // Disabled Cells
            System.Collections.ArrayList disabled_cells = (System.Collections.ArrayList)e.Row.Cells["disabled_cells"].Value;
            // Each name in disabled_cells is a column: its value is cleared to DBNull and greyed,
            // and only NOx, CO, NMVOC and SO2 need locking here because the first three gases are
            // already read-only for the whole column. An empty list changes nothing.
            foreach (string cell in disabled_cells)
            {
                // After this the missing-value step sees a DBNull here, but the LightGray set next
                // keeps it from turning DarkGray.
                rowView.Row[cell] = DBNull.Value;
                e.Row.Cells[cell].Appearance.BackColor = Color.LightGray;

                switch (cell)
                {
                    case "em_nox":
                    case "em_co":
                    case "em_nmvoc":
                    case "em_so2":
                        e.Row.Cells[cell].Activation = Activation.NoEdit;
                        break;
                }
            }

            // Memo Item
            if ((string)e.Row.Cells["memo_item"].Value == "Y")
            {
                // Starting at 1 leaves the cell at index 0 unchanged; every other cell of a memo
                // row turns salmon and read-only.
                for (int i = 1; i < e.Row.Cells.Count; i++)
                {
                    e.Row.Cells[i].Appearance.BackColor = Color.LightSalmon;
                    e.Row.Cells[i].Activation = Activation.NoEdit;
                }
            }

            // LEVEL < 3 => bold
            if ((int)e.Row.Cells["ipcc_level"].Value <= 2)
            {
                // Levels 1 and 2 are bold, level 3 and deeper are not; the cast needs ipcc_level
                // to hold an int.
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            // Find Missing Values
            foreach (UltraGridCell cell in e.Row.Cells)
            {
                // This runs last so earlier rules win: a null cell already greyed as disabled
                // stays LightGray, while a null cell with no colour set becomes DarkGray.
                if (cell.Value == DBNull.Value)
                {
                    if (cell.Appearance.BackColor.IsEmpty)
                    {
                        cell.Appearance.BackColor = Color.DarkGray;
                    }
                }
            }
        }

        /// <summary>
        /// Same layout as the main grid, except that ipcc_level and the notation-key columns are
        /// not hidden here.
        /// </summary>
        private void gridMemo_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            /* OPTIONS */
            e.Layout.Bands[0].GroupHeaderLines = 2;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.UseFixedHeaders = true;

            /* GROUPS */
            e.Layout.Bands[0].Groups.Add("grpCategories", "");
            // translateGrid later refreshes this caption and the category caption when the
            // language changes.
            e.Layout.Bands[0].Groups.Add("grpEmissions", this.TransEmissionsGg);

            /* COLUMNS */
            e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["grpCategories"];
            e.Layout.Bands[0].Columns["category"].Header.Caption = this.TransCategories;
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["category"].Width = 400;
            e.Layout.Bands[0].Columns["category"].Header.Fixed = true;

            e.Layout.Bands[0].Columns["em_co2"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co2"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_ch4"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_ch4"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_n2o"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_n2o"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_nox"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_nox"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_co"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_nmvoc"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_nmvoc"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_so2"].Group = e.Layout.Bands[0].Groups["grpEmissions"];
            e.Layout.Bands[0].Columns["em_so2"].CellAppearance.TextHAlign = HAlign.Right;

            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["memo_item"].Hidden = true;
            e.Layout.Bands[0].Columns["disabled_cells"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["agg_list"].Hidden = true;

            /* AppPrefs */
            this.AdjustDecimalPlaces();

            // Same colour and format pass as in the main layout handler, run before the column
            // auto-size.
            this.frmPreferences_AppPreferencesChanged(gridMemo, null);

            foreach (UltraGridColumn col in e.Layout.Bands[0].Columns)
            {
                col.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
            }
        }

        /// <summary>
        /// Styles one memo row: the code-based rules first, then disabled cells, then missing
        /// values; memo rows have no notation-key, memo_item or level handling.
        /// </summary>
        private void gridMemo_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Rows with a DBNull code skip both code rules; the string casts below need a non-null
            // code.
            if (e.Row.Cells["ipcc_code"].Value != DBNull.Value)
            {
                // "header" rows get a bold category and greyed emission cells, with the four
                // editable gases locked.
                if ((string)e.Row.Cells["ipcc_code"].Value == "header")
                {
                    e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                    e.Row.Cells["em_co2"].Appearance.BackColor = Color.LightGray;
                    e.Row.Cells["em_ch4"].Appearance.BackColor = Color.LightGray;
                    e.Row.Cells["em_n2o"].Appearance.BackColor = Color.LightGray;
                    e.Row.Cells["em_nox"].Appearance.BackColor = Color.LightGray;
                    e.Row.Cells["em_nox"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_co"].Appearance.BackColor = Color.LightGray;
                    e.Row.Cells["em_co"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_nmvoc"].Appearance.BackColor = Color.LightGray;
                    e.Row.Cells["em_nmvoc"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_so2"].Appearance.BackColor = Color.LightGray;
                    e.Row.Cells["em_so2"].Activation = Activation.NoEdit;
                }

                // Bunker and 1.A.5.c rows are shown as computed and locked, matching the colouring
                // in frmPreferences_AppPreferencesChanged.
                if ((string)e.Row.Cells["ipcc_code"].Value == "bunkers" || (string)e.Row.Cells["ipcc_code"].Value == "1.A.5.c")
                {
                    e.Row.Cells["em_co2"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells["em_co2"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells["em_co2"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells["em_co2"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    e.Row.Cells["em_ch4"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells["em_ch4"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells["em_ch4"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells["em_ch4"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    e.Row.Cells["em_n2o"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells["em_n2o"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells["em_n2o"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells["em_n2o"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    e.Row.Cells["em_nox"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells["em_nox"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells["em_nox"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells["em_nox"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    e.Row.Cells["em_nox"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_co"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells["em_co"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells["em_co"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells["em_co"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    e.Row.Cells["em_co"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_nmvoc"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells["em_nmvoc"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells["em_nmvoc"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells["em_nmvoc"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    e.Row.Cells["em_nmvoc"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_so2"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                    e.Row.Cells["em_so2"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                    e.Row.Cells["em_so2"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                    e.Row.Cells["em_so2"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    e.Row.Cells["em_so2"].Activation = Activation.NoEdit;
                }
            }

            DataRowView rowView = (DataRowView)e.Row.ListObject;

            // Disabled Cells
            System.Collections.ArrayList disabled_cells = (System.Collections.ArrayList)e.Row.Cells["disabled_cells"].Value;
            // Same disabled-cell rule as in the main grid.
            foreach (string cell in disabled_cells)
            {
                rowView.Row[cell] = DBNull.Value;
                e.Row.Cells[cell].Appearance.BackColor = Color.LightGray;

                switch (cell)
                {
                    case "em_nox":
                    case "em_co":
                    case "em_nmvoc":
                    case "em_so2":
                        e.Row.Cells[cell].Activation = Activation.NoEdit;
                        break;
                }
            }

            // Find Missing Values
            foreach (UltraGridCell cell in e.Row.Cells)
            {
                // This runs last, so colours set above take precedence over the DarkGray for
                // missing values.
                if (cell.Value == DBNull.Value)
                {
                    if (cell.Appearance.BackColor.IsEmpty)
                    {
                        cell.Appearance.BackColor = Color.DarkGray;
                    }
                }
            }
        }

        /// <summary>
        /// Saves without a prompt; the Validating handler asks only when the box is left with
        /// changes.
        /// </summary>
        private void btnSaveDoc_Click(object sender, EventArgs e)
        {
            this.SaveDocumentation();
        }

        private void txtDocBox_Validating(object sender, CancelEventArgs e)
        {
            // The box text is compared after the same apostrophe-to-backtick replacement that
            // SaveDocumentation applies, so text with apostrophes that was just saved does not
            // count as changed. Answering No keeps the edit in the box; focus leaves either way,
            // since Cancel is never set.
            if (txtDocBox.Text.Replace("'", "`") != documentation)
            {
                DialogResult res = MessageBox.Show(this.getText(1327), this.getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    this.SaveDocumentation();
                }
            }
        }

        /// <summary>
        /// Reads the note of the current inventory with one scalar query; no row (null) and a
        /// DBNull value both give an empty box. The box text then becomes the new baseline. If the
        /// query fails, an error message is shown and the box and the baseline keep their previous
        /// contents.
        /// </summary>
        private void FillDocumentation()
        {
            // text box
            OleDbCommand command = new OleDbCommand("", DatabaseManager.Instance.Connection);
            try
            {
                string sql = "SELECT documentation FROM est_documentation WHERE ";
                // OLE DB parameters are positional: the ? placeholders take values in the order
                // they are added, and the names given are not matched.
                sql += "inventory_id = ?";

                command.CommandText = sql;
                command.Parameters.AddWithValue("@inventory_id", ShrItems.CurrentInventory.InventoryId);
                // ExecuteScalar returns the first column of the first row, or null when no row
                // matches.
                object obj = command.ExecuteScalar();

                if (obj != null && obj != DBNull.Value)
                {
                    txtDocBox.Text = (string)obj;
                }
                else
                {
                    txtDocBox.Text = "";
                }

                documentation = txtDocBox.Text;

            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("{0} {1}", this.getText(1328), exc.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves the note as an upsert: UPDATE first, and an INSERT only when no row was updated,
        /// so an inventory's row is created only when none exists. Apostrophes become backticks
        /// before writing, and the box is set to the stored text so it equals the baseline
        /// afterwards. On an error a message is shown; the baseline has already been updated by
        /// then.
        /// </summary>
        private void SaveDocumentation()
        {
            OleDbCommand command = new OleDbCommand("", DatabaseManager.Instance.Connection);
            try
            {
                documentation = txtDocBox.Text.Replace("'", "`");

                string sql;
                sql = "UPDATE est_documentation ";
                sql = sql + "SET documentation = ? ";
                sql += "WHERE ";
                sql = sql + "inventory_id = ?";

                command.CommandText = sql;
                // The parameters follow the order of the ? marks: the note first, then the
                // inventory id.
                command.Parameters.Add("@documentation", OleDbType.LongVarWChar).Value = documentation;
                command.Parameters.AddWithValue("@inventory_id", ShrItems.CurrentInventory.InventoryId);
                // Example: for a new inventory the UPDATE affects 0 rows, so the INSERT runs with
                // the parameters added again in its own order, id first.
                if (command.ExecuteNonQuery() == 0)
                {
                    sql = "INSERT INTO est_documentation (inventory_id, documentation) VALUES (?, ?)";

                    command.CommandText = sql;
                    // Clear is needed because the UPDATE parameters are in the opposite order.
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@inventory_id", ShrItems.CurrentInventory.InventoryId);
                    command.Parameters.Add("@documentation", OleDbType.LongVarWChar).Value = documentation;
                    command.ExecuteNonQuery();
                }

                txtDocBox.Text = documentation;

            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("{0} {1}", this.getText(1329), exc.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes one worksheet: the inventory year in A1, the main grid from the second row, the
        /// memo grid below it, then a caption and a merged box holding the note. Both grids are
        /// bound first if their tabs were never opened. Cancelling the file dialog shows a notice
        /// and writes nothing; any error resets the cursor and shows a message.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            // Sheet rows are zero-based, so 1 is the second row; the first row holds the inventory
            // year.
            int row = 1;
            try
            {
                // file dialog
                SaveFileDialog fdlg = new SaveFileDialog();
                // With AddExtension and DefaultExt, ".xls" is appended when the typed name has no
                // extension.
                fdlg.AddExtension = true;
                fdlg.DefaultExt = "xls";
                fdlg.Filter = "Excel files (*.xls)|*.xls";
                fdlg.OverwritePrompt = true;
                fdlg.Title = this.getText(1347);
                // An empty stored folder falls back to the user's documents folder.
                if (Properties.Settings.Default.InitialSaveFileDialogDirectory == "")
                {
                    fdlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    fdlg.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;
                }

                DialogResult res = fdlg.ShowDialog(this);
                if (res != DialogResult.OK)
                {
                    // Cancelling is reported as an information notice, not an error.
                    MessageBox.Show(this.getText(1331), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The chosen folder is stored for the next dialog.
                Properties.Settings.Default.InitialSaveFileDialogDirectory = Path.GetDirectoryName(fdlg.FileName);
                Properties.Settings.Default.Save();

                // waitcursor
                Cursor.Current = Cursors.WaitCursor;

                WorksheetMergedCellsRegion mergedCellsRegion = null;

                // Excel workbook
                Workbook workbook = new Workbook();
                // The sheet takes the same translated text as the main tab caption.
                string sheetName = this.getText(1346);
                // Worksheet names are limited to 31 characters; a 40-character title keeps only
                // its first 31.
                sheetName = sheetName.Substring(0, sheetName.Length > 31 ? 31 : sheetName.Length);
                Worksheet worksheet = workbook.Worksheets.Add(sheetName);

                // INVENTORY YEAR
                worksheet.GetCell("A1").Value = this.getText(91) + ": " + ShrItems.CurrentInventory.Year;

                // grid 1
                if (grid.DataSource == null)
                {
                    estTable.Initialize();
                    estTable.FillData();

                    grid.DataSource = estTable;
                    estTable.AcceptChanges();
                }

                // After this call lastExportedRowNumber holds the row reported by
                // excelExporter_EndExport.
                excelExporter.Export(grid, worksheet, row, 0);

                // grid 2
                row = lastExportedRowNumber + 1;

                if (gridMemo.DataSource == null)
                {
                    estMemoTable.Initialize();
                    estMemoTable.FillMemoItems();

                    gridMemo.DataSource = estMemoTable;
                    estMemoTable.AcceptChanges();
                }

                // Starts two rows after the reported row, leaving one row empty: if EndExport
                // reported 60, the memo grid begins at row 62.
                excelExporter.Export(gridMemo, worksheet, row + 1, 0);

                // CAPTION Documentation
                row = lastExportedRowNumber + 2;
                // The caption goes two rows after the memo block: if EndExport reported 80 for the
                // memo grid, the caption lands on row 82.
                worksheet.Rows[row].Cells[0].Value = this.getText(1333);
                worksheet.Rows[row].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

                // documentation
                mergedCellsRegion = worksheet.MergedCellsRegions.Add(row + 1, 0, row + 10, 8);
                // The note goes into one merged block of ten rows by nine columns (A to I) just
                // below the caption, rows 83 to 92 in the example above, top-aligned, framed and
                // wrapped.
                mergedCellsRegion.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                mergedCellsRegion.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                mergedCellsRegion.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                mergedCellsRegion.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                mergedCellsRegion.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                mergedCellsRegion.CellFormat.WrapText = ExcelDefaultableBoolean.True;
                // This is the last loaded or saved note, so edits not yet saved in the box are not
                // exported.
                mergedCellsRegion.Value = documentation;

                // An existing file is replaced; the dialog already asked for confirmation through
                // OverwritePrompt.
                workbook.Save(fdlg.FileName);

                Cursor.Current = Cursors.Default;

                // Yes opens the saved file with the program that the shell associates with its
                // extension.
                res = MessageBox.Show(this.getText(1334), this.getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    Process proc = new Process();
                    proc.StartInfo.FileName = fdlg.FileName;
                    // UseShellExecute lets the shell open a document rather than start an
                    // executable.
                    proc.StartInfo.UseShellExecute = true;
                    proc.Start();
                }
            }
            catch (Exception exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(String.Format("{0} {1}", this.getText(1335), exc.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void excelExporter_EndExport(object sender, EndExportEventArgs e)
        {
            // Raised at the end of each Export call; e.CurrentRowIndex is the sheet row the
            // exporter reached.
            lastExportedRowNumber = e.CurrentRowIndex;
        }

        /// <summary>
        /// Pushes a manual edit into totals: the change of the edited cell is added to the same
        /// column of each row whose ipcc_code is in this row's agg_list, then the row is committed
        /// with Update, and the row-update handler saves the table. Aggregated rows return at once,
        /// so edits to them are not propagated.
        /// </summary>
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if ((bool)e.Cell.Row.Cells["aggregated"].Value)
            {
                return;
            }

            // DBNull counts as zero on either side: 5.0 to 7.5 gives +2.5, empty to 3.0 gives
            // +3.0, 4.0 to empty gives -4.0, and empty to empty gives 0.
            double delta = 0.0;

            if (e.Cell.Value != DBNull.Value)
            {
                // OriginalValue is the cell's value before this edit.
                if (e.Cell.OriginalValue != DBNull.Value)
                {
                    delta = (double)e.Cell.Value - (double)e.Cell.OriginalValue;
                }
                else
                {
                    delta = (double)e.Cell.Value;
                }
            }
            else
            {
                if (e.Cell.OriginalValue != DBNull.Value)
                {
                    delta = (-1.0) * ((double)e.Cell.OriginalValue);
                }
            }

            // agg_list holds the ipcc_code values of the rows this row adds into; with an empty
            // list no total changes, but the row is still committed.
            System.Collections.ArrayList agg_list = (System.Collections.ArrayList)e.Cell.Row.Cells["agg_list"].Value;
            DataRowView rowView = null;

            // For each code only the first grid row with that ipcc_code is updated (break); codes
            // with no matching row are skipped, and the target value must already hold a double.
            foreach (string strCode in agg_list)
            {
                for (int i = 0; i < grid.Rows.Count; i++)
                {
                    if (strCode == (string)grid.Rows[i].Cells["ipcc_code"].Value)
                    {
                        rowView = (DataRowView)grid.Rows[i].ListObject;
                        rowView.Row[e.Cell.Column.Key] = (double)rowView.Row[e.Cell.Column.Key] + delta;
                        break;
                    }
                }
            }

            // Commits the edited row, after which grid_AfterRowUpdate saves the table.
            e.Cell.Row.Update();
        }

        private void grid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            try
            {
                // Saves through the table, which by now also holds the deltas written into the
                // aggregate rows.
                estTable.SaveChanges();
            }
            catch (Exception exc)
            {
                // On failure only a message is shown; nothing is undone here.
                MessageBox.Show(String.Format("{0} {1}", this.getText(142), exc.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same delta rule as in the main grid, but the change always goes to the same column of
        /// the second memo row (index 1) instead of to rows found through agg_list.
        /// </summary>
        private void gridMemo_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Aggregated rows return at once, as in the main grid.
            if ((bool)e.Cell.Row.Cells["aggregated"].Value)
            {
                return;
            }

            double delta = 0.0;

            if (e.Cell.Value != DBNull.Value)
            {
                if (e.Cell.OriginalValue != DBNull.Value)
                {
                    delta = (double)e.Cell.Value - (double)e.Cell.OriginalValue;
                }
                else
                {
                    delta = (double)e.Cell.Value;
                }
            }
            else
            {
                if (e.Cell.OriginalValue != DBNull.Value)
                {
                    delta = (-1.0) * ((double)e.Cell.OriginalValue);
                }
            }

            // Example: changing a cell from 2.0 to 3.5 adds 1.5 to that column in row 1, whose
            // value must already hold a double.
            DataRowView rowView = (DataRowView)gridMemo.Rows[1].ListObject;
            rowView.Row[e.Cell.Column.Key] = (double)rowView.Row[e.Cell.Column.Key] + delta;

            e.Cell.Row.Update();

        }

        private void gridMemo_AfterRowUpdate(object sender, RowEventArgs e)
        {
            try
            {
                estMemoTable.SaveChanges();
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("{0} {1}", this.getText(142), exc.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds one custom numeric format string for all seven emission columns and the band
        /// summaries of both bound grids, then auto-sizes the columns to the new text widths.
        /// </summary>
        private void AdjustDecimalPlaces()
        {
            // strict or not
            string strNul;
            // Strict uses "0", so every decimal place is shown; otherwise "#" drops trailing
            // zeros.
            if (chkDecimalStrict.Checked)
            {
                strNul = "0";
            }
            else
            {
                strNul = "#";
            }

            // thousand separator
            string format = "0";
            if (PRILANIX.Properties.Settings.Default.GridUseThousandSeparator)
            {
                format = "###,###,###,##0";
            }

            // number of decimal places
            string strHlp = "";
            // Only the first place adds the decimal point. Example: 3 places, strict, with
            // separator gives "###,###,###,##0.000", so 12345.6 shows as 12,345.600; not strict
            // gives "###,###,###,##0.###" and 12,345.6. With 0 places the format stays "0" or
            // "###,###,###,##0".
            for (int i = 1; i <= numDecimal.Value; i++)
            {
                if (strHlp == "")
                {
                    strHlp = strHlp + "." + strNul;
                }
                else
                {
                    strHlp = strHlp + strNul;
                }
            }

            format = format + strHlp;

            // apply format
            if (grid.DataSource != null)
            {
                // Only the seven emission columns get the format; category and the hidden columns
                // keep theirs.
                grid.DisplayLayout.Bands[0].Columns["em_co2"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_ch4"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_n2o"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_nox"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_co"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_nmvoc"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_so2"].Format = format;

                foreach (SummarySettings ss in grid.DisplayLayout.Bands[0].Summaries)
                {
                    // Summaries use the same pattern wrapped in a composite format item,
                    // "{0:...}".
                    ss.DisplayFormat = "{0:" + format + "}";
                }

                foreach (UltraGridColumn col in grid.DisplayLayout.Bands[0].Columns)
                {
                    // Widths are recomputed because the new format changes the length of the shown
                    // text.
                    col.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
                }
            }

            // The memo grid gets the same format; unbound grids are skipped and get it from their
            // InitializeLayout handlers.
            if (gridMemo.DataSource != null)
            {
                gridMemo.DisplayLayout.Bands[0].Columns["em_co2"].Format = format;
                gridMemo.DisplayLayout.Bands[0].Columns["em_ch4"].Format = format;
                gridMemo.DisplayLayout.Bands[0].Columns["em_n2o"].Format = format;
                gridMemo.DisplayLayout.Bands[0].Columns["em_nox"].Format = format;
                gridMemo.DisplayLayout.Bands[0].Columns["em_co"].Format = format;
                gridMemo.DisplayLayout.Bands[0].Columns["em_nmvoc"].Format = format;
                gridMemo.DisplayLayout.Bands[0].Columns["em_so2"].Format = format;

                foreach (SummarySettings ss in gridMemo.DisplayLayout.Bands[0].Summaries)
                {
                    ss.DisplayFormat = "{0:" + format + "}";
                }

                foreach (UltraGridColumn col in gridMemo.DisplayLayout.Bands[0].Columns)
                {
                    col.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
                }
            }
        }

        private void numDecimal_ValueChanged(object sender, EventArgs e)
        {
            this.AdjustDecimalPlaces();
        }

        private void chkDecimalStrict_CheckedChanged(object sender, EventArgs e)
        {
            this.AdjustDecimalPlaces();
        }

        private void btnGridColors_Click(object sender, EventArgs e)
        {
            // Opens the preferences dialog on its grid-colours tab; changes come back through the
            // AppPreferencesChanged handler. The button is hidden in the designer layout.
            Program.frmPreferences.ActivateTab("gridColors");
            Program.frmPreferences.ShowDialog(this);
        }

        /// <summary>
        /// Reloads after an inventory change or reactivation: the note is always reread, both grids
        /// are unbound, and only the selected tab's table is refilled and rebound, so the other tab
        /// reloads through the lazy path in tab_SelectedTabChanged when it is next selected. Unlike
        /// that path, Initialize is not called before the fill. With no tab selected only the note
        /// is reloaded.
        /// </summary>
        private void Recalculate()
        {
            this.FillDocumentation();

            if (tab.SelectedTab == null)
            {
                return;
            }

            // Clearing both sources here is what makes the other tab's grid count as not loaded.
            grid.DataSource = null;
            gridMemo.DataSource = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                switch (tab.SelectedTab.Key)
                {
                    case "est":
                        estTable.FillData();
                        grid.DataSource = estTable;
                        estTable.AcceptChanges();
                        break;

                    case "estMemo":
                        estMemoTable.FillMemoItems();
                        gridMemo.DataSource = estMemoTable;
                        estMemoTable.AcceptChanges();
                        break;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("{0} {1}", this.getText(1326), exc.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Each activation that follows a deactivation reloads the documentation and the selected
        /// table. A note edited in the box but not yet saved is kept in the box.
        /// </summary>
        private void FormReportEnergySectoral_Activated(object sender, EventArgs e)
        {
            if (!mustRecalculate)
            {
                return;
            }

            // Cleared first so one deactivation leads to one reload.
            mustRecalculate = false;
            // Captured before Recalculate, because FillDocumentation replaces the box text with
            // the stored note.
            string unsavedText = txtDocBox.Text;
            bool hasUnsavedNote = unsavedText.Replace("'", "`") != documentation;

            this.Recalculate();

            // Otherwise the reloaded note stays in the box, equal to the new baseline.
            if (hasUnsavedNote)
            {
                txtDocBox.Text = unsavedText;
            }
        }

        private void FormReportEnergySectoral_Deactivate(object sender, EventArgs e)
        {
            // Any deactivation sets it, such as switching to another window, so the next
            // activation reloads the note and the table.
            this.mustRecalculate = true;
        }

        #region Translatation

        private string getText(int id)
        {
            // Looks up a translated text by numeric id.
            return Program.Translator.getTextByID(id);
        }

        private string getText(Control ctrl)
        {
            // Looks up a translated text by the control's full path.
            return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }

        /// <summary>
        /// Sets translated texts for the form title, the tab captions, the decimal controls, the
        /// export button, the dock pane captions and the save button; grid headers are left to
        /// translateGrid.
        /// </summary>
        private void translateTexts()
        {
            this.Text = getText(1345);

            // The indexes follow the designer order: tab 0 is "est" and tab 1 is "estMemo"; pane 0
            // holds the legend and pane 1 the documentation box.
            tab.Tabs[0].Text = getText(1346);
            tab.Tabs[1].Text = getText(1348);

            lblNumDecimal1.Text = getText(1337);

            chkDecimalStrict.Text = getText(1273);

            btnExcel.Text = getText(1239);

            ultraDockManager1.ControlPanes[0].Text = getText(1338);
            ultraDockManager1.ControlPanes[1].Text = getText(1333);
            btnSaveDoc.Text = getText(571);
        }

        /// <summary>
        /// Refreshes the two translated captions of each bound grid; it is called after
        /// translateTexts on a language change.
        /// </summary>
        private void translateGrid()
        {
            // Groups and columns exist only after binding has laid out the grid, so unbound grids
            // are skipped; they take the current captions in InitializeLayout.
            if (grid.DataSource != null && grid.DisplayLayout.Bands[0] != null && grid.DisplayLayout.Bands[0].Columns.Count != 0)
            {
                UltraGridBand band = grid.DisplayLayout.Bands[0];

                band.Groups["grpEmissions"].Header.Caption = this.TransEmissionsGg;
                band.Columns["category"].Header.Caption = this.TransCategories;
            }

            if (gridMemo.DataSource != null && gridMemo.DisplayLayout.Bands[0] != null && gridMemo.DisplayLayout.Bands[0].Columns.Count != 0)
            {
                UltraGridBand band = gridMemo.DisplayLayout.Bands[0];

                band.Groups["grpEmissions"].Header.Caption = this.TransEmissionsGg;
                band.Columns["category"].Header.Caption = this.TransCategories;
            }
        }

        private string TransEmissionsGg
        {
            // The line break splits the caption over the two group header lines set in the layout
            // handlers.
            get { return this.getText(311) + System.Environment.NewLine + "(Gg)"; }
        }

        /// <summary>
        /// Caption text for the category column in both grids.
        /// </summary>
        private string TransCategories
        {
            get { return this.getText(481); }
        }

        public void OnChangeLanguage(Language toLng)
        {
            // Called by the language manager after each change; both the static texts and the
            // captions of bound grids are refreshed.
            this.translateTexts();
            this.translateGrid();
        }
        #endregion
    }
}
