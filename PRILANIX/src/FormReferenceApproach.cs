/*
 * Hosts three sheet controls, each created once by a name-keyed factory, placed on its own tab
 * page and given the same set of grid handlers. Any sheet's data update refills a time series
 * table that is bound to a stacked column chart in a docked pane. Pending grid edits on the
 * selected sheet are checked before a tab switch, before closing and before user logout; Yes
 * throws the edits away, and No or Cancel stop the action. Excel export, import and validation
 * walk ucManager.Values in one order and pair the n-th control with the n-th worksheet. They
 * report outcomes through events rather than by throwing. Handlers that the constructor attaches
 * to long-lived program objects are detached again in FormClosed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinChart;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using PRILANIX.Forms.ReferenceApproach;
using Spirit.TranslationManager;
using PRILANIX.Properties;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.Win;

namespace PRILANIX
{
    /// <summary>
    /// The reference approach window. It hosts one tab per sheet and a docked time series chart. It
    /// also exposes Excel import, export and validation, reporting each stage through the events
    /// below.
    /// </summary>
    public class FormReferenceApproach : Form, ITranslatable, IExcelWorkbookImporter, IExcelWorkbookExporter
    {
        /// <summary>
        /// The SharedItems singleton. It supplies the year range, base year, country and current
        /// inventory that the chart, the time series refill and the year-change handler read.
        /// </summary>
        private SharedItems ShrItems;

        /// <summary>
        /// Creates user controls on first lookup through UCSimpleFactory and holds them by key. Its
        /// Values order drives sheet order in export, import and validation.
        /// </summary>
        private UCManager<IUCReferenceApproach> ucManager { get; set; }

        #region  events

        #region events delegates

        /// <summary>
        /// ExportExcelWorkbook raises ExportBegin once, then ExportProgressUpdate once per sheet,
        /// then ExportFinish. If any step throws, it raises ExportError instead of finishing.
        /// </summary>
        public event EventHandler<ExcelWorkbookExportErrorEventArgs> ExportError;

        public event EventHandler<ExcelWorkbookExportProgressEventArgs> ExportProgressUpdate;

        public event EventHandler<ExcelWorkbookExportBeginEventArgs> ExportBegin;

        public event EventHandler<ExcelWorkbookExportBeforeBeginEventArgs> ExportBeforeBegin;

        public event EventHandler<ExcelWorkbookExportFinishEventArgs> ExportFinish;

        public event EventHandler<ExcelWorkbookExportCancelEventArgs> ExportCancel;

        /// <summary>
        /// ImportExcelWorkbook raises ImportBeforeBegin first and then either ImportCancel or
        /// ImportBegin. ImportProgressUpdate follows for each sheet, then ImportFinish, or
        /// ImportError if anything throws.
        /// </summary>
        public event EventHandler<ExcelWorkbookImportErrorEventArgs> ImportError;

        public event EventHandler<ExcelWorkbookImportProgressEventArgs> ImportProgressUpdate;

        public event EventHandler<ExcelWorkbookImportBeginEventArgs> ImportBegin;

        public event EventHandler<ExcelWorkbookImportBeforeBeginEventArgs> ImportBeforeBegin;

        public event EventHandler<ExcelWorkbookImportFinishEventArgs> ImportFinish;

        public event EventHandler<ExcelWorkbookImportCancelEventArgs> ImportCancel;

        /// <summary>
        /// Raised once by ValidateExcelWorkbook with the overall result. The same delegate is also
        /// handed to each sheet's data object so that it can report per-sheet findings to the same
        /// subscribers.
        /// </summary>
        public event EventHandler<ExcelWorkbookValidateEventArgs> WorkbookValidate;
        #endregion

        #region event throwers

        /// <summary>
        /// Each helper raises its event only when at least one handler is attached.
        /// </summary>
        private void OnExportError(ExcelWorkbookExportErrorEventArgs args)
        {
            if (ExportError != null)
                ExportError(this, args);
        }

        private void OnExportProgressUpdate(ExcelWorkbookExportProgressEventArgs args)
        {
            if (ExportProgressUpdate != null)
                ExportProgressUpdate(this, args);
        }

        private void OnExportBegin(ExcelWorkbookExportBeginEventArgs args)
        {
            if (ExportBegin != null)
                ExportBegin(this, args);
        }

        private void OnExportBeforeBegin(ExcelWorkbookExportBeforeBeginEventArgs args)
        {
            if (ExportBeforeBegin != null)
                ExportBeforeBegin(this, args);
        }

        private void OnExportFinish(ExcelWorkbookExportFinishEventArgs args)
        {
            if (ExportFinish != null)
                ExportFinish(this, args);
        }

        private void OnExportCancel(ExcelWorkbookExportCancelEventArgs args)
        {
            if (ExportCancel != null)
                ExportCancel(this, args);
        }

        private void OnImportError(ExcelWorkbookImportErrorEventArgs args)
        {
            if (ImportError != null)
                ImportError(this, args);
        }

        private void OnImportProgressUpdate(ExcelWorkbookImportProgressEventArgs args)
        {
            if (ImportProgressUpdate != null)
                ImportProgressUpdate(this, args);
        }

        private void OnImportBegin(ExcelWorkbookImportBeginEventArgs args)
        {
            if (ImportBegin != null)
                ImportBegin(this, args);
        }

        private void OnImportBeforeBegin(ExcelWorkbookImportBeforeBeginEventArgs args)
        {
            if (ImportBeforeBegin != null)
                ImportBeforeBegin(this, args);
        }

        private void OnImportFinish(ExcelWorkbookImportFinishEventArgs args)
        {
            if (ImportFinish != null)
                ImportFinish(this, args);
        }

        private void OnImportCancel(ExcelWorkbookImportCancelEventArgs args)
        {
            if (ImportCancel != null)
                ImportCancel(this, args);
        }

        private void OnValidation(ExcelWorkbookValidateEventArgs args)
        {
            if (WorkbookValidate != null)
                WorkbookValidate(this, args);
        }
        #endregion

        #endregion

        /// <summary>
        /// One distributor is shared by every sheet control through the factory. It carries
        /// preference changes and language changes from the form to all of them.
        /// </summary>
        private EventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Captured from Program.Translator at construction. getText uses it, and the factory
        /// passes the same instance to each control.
        /// </summary>
        private ITranslator Translator { get; set; }

        /// <summary>
        /// A single tooltip manager serves every grid. Tooltips are shown on mouse enter and hidden
        /// on mouse leave of grid elements.
        /// </summary>
        private UltraToolTipManager TooltipMng { get; set; }

        /// <summary>
        /// Backs the chart. Its table is bound once as the chart's data source, and
        /// handleDataUpdated refills it in place.
        /// </summary>
        private IReferenceApproachTimeSeries TimeSeriesData { get; set; }

        /// <summary>
        /// The order of steps matters. InitializeComponent must run first so that chartWorksheet
        /// and the tab control exist before initializeChart and the data binding use them.
        /// </summary>
        public FormReferenceApproach()
        {
            // The wait cursor stays until Form_Shown resets it.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();

            ShrItems = SharedItems.Instance;
            Translator = Program.Translator;
            TooltipMng = new UltraToolTipManager();
            EventDistributor = new EventDistributor();

            // These handlers attach to objects that outlive the form. Form_FormClosed removes each
            // one, and any handler added here needs a matching removal there, or the form stays
            // referenced after closing.
            Program.frmPreferences.AppPreferencesChanged += EventDistributor.OnAppPreferencesChanged;
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;
            Program.currentUser.BeforeUserLogout += currentUser_BeforeUserLogout;

            ShrItems.CurrentInventory.InventoryYearChanged += CurrentInventory_InventoryYearChanged;

            // Only the factory delegate is set here. No sheet control exists until Form_Load asks
            // ucManager for the three keys.
            ucManager = new UCManager<IUCReferenceApproach>();
            ucManager.UCSimpleFactory = UCSimpleFactory;
            // The chart labels are set up before the data table is bound. Both depend on the
            // SharedItems year range read at construction.
            TimeSeriesData = new ReferenceApproachTimeSeriesData(); 
            initializeChart(chartWorksheet);
            // The chart is bound to the table object itself, so the later refills through
            // FillTimeSeriesDataTable are what change the plotted values.
            chartWorksheet.DataSource = TimeSeriesData.TimeSeriesDataTable;

        }

        /// <summary>
        /// Form closes when database connection is terminated
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            // Close raises FormClosing, so even here the unsaved-edit prompt can appear, and
            // answering No or Cancel keeps the form open.
            this.Close();
        }

        /// <summary>
        /// If inventory year is changed, time series data are refreshed
        /// </summary>
        void CurrentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
        {
            // When InventoryId is -1, the refresh is skipped.
            if (ShrItems.CurrentInventory.InventoryId == -1) return;

            // Only the selected sheet is reactivated. The other sheets pick up the new year when
            // they are next selected, because tab selection calls OnUCActivate.
            RefreshActualWorksheet();
        }

        /// <summary>
        /// Hande the event of the attempted logging out of the current user. Checks if there are any unsaved data
        /// </summary>
        void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
        {
            // The selected control is found through the active tab's key, not through keyboard
            // focus.
            var udc = getSelectedUC();
            // With no selected sheet there is nothing to check, so the form closes without asking.
            if (udc == null)
            {
                Close();
                return;
            }
            if (udc.Grid != null && UltraUtilities.GridInEditOrRowDirty(udc.Grid))
            {
                // The prompt text is the tab's caption joined to translated text 129, and the
                // dialog title is text 122. The same pair is used at tab switch and at form
                // closing.
                DialogResult result = MessageBox.Show(tab.SelectedTab.Text + " - " + getText(129),
                                                      getText(122), MessageBoxButtons.YesNoCancel,
                                                      MessageBoxIcon.Asterisk);
                // Yes discards the pending edits rather than saving them. The active cell is
                // cancelled first so its editor value is dropped, and then the whole row is
                // reverted. No and Cancel both block the logout.
                if (result == DialogResult.Yes)
                {
                    if (UltraUtilities.GridInEdit(udc.Grid))
                        udc.Grid.ActiveCell.CancelUpdate();

                    udc.Grid.ActiveRow.CancelUpdate();
                }
                else
                {
                    // Setting CancelLogout on the shared args stops the logout, and the form stays
                    // open with its edits intact.
                    args.CancelLogout = true;
                    return;
                }
            }
            // Close still raises FormClosing, which repeats the unsaved-edit check on the selected
            // sheet before the form actually closes.
            Close();
        }

        /// <summary>
        /// Runs after the constructor, so the factory delegate is already in place when the three
        /// lookups create their controls.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            // Creation order sets the tab order, because each factory call appends a tab.
            ucManager.findOrCreateUCByKey("ucRefApp_Step1");
            ucManager.findOrCreateUCByKey("ucRefApp_Auxiliary");
            ucManager.findOrCreateUCByKey("ucRefApp_Compared");
           

            // Selecting the first tab raises SelectedTabChanged, which activates that control.
            if(tab.Tabs["ucRefApp_Step1"]!=null)
                tab.Tabs["ucRefApp_Step1"].Selected = true;
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// With no selected tab or no matching control, the close goes ahead without any prompt.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (tab.SelectedTab == null) return;
            var udc = getSelectedUC();
            if (udc == null)
                return;

            if (udc.Grid != null && UltraUtilities.GridInEditOrRowDirty(udc.Grid))
            {
                DialogResult result = MessageBox.Show(tab.SelectedTab.Text + " - " + getText(129), getText(122), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                // Same rule as at logout: Yes discards the edits, while No and Cancel keep the
                // form open.
                if (result == DialogResult.Yes)
                {
                    if (UltraUtilities.GridInEdit(udc.Grid))
                        udc.Grid.ActiveCell.CancelUpdate();
                    udc.Grid.ActiveRow.CancelUpdate();
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Runs only when the close is not cancelled. Only the selected control's DataUpdated
            // handler is removed here; the factory attached one to every control.
            udc.Data.DataUpdated -= handleDataUpdated;
        }

        /// <summary>
        /// Mirrors the constructor's subscriptions one for one, so the form can be collected once
        /// it is closed.
        /// </summary>
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.frmPreferences.AppPreferencesChanged -= EventDistributor.OnAppPreferencesChanged;
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            Program.currentUser.BeforeUserLogout -= currentUser_BeforeUserLogout;

            ShrItems.CurrentInventory.InventoryYearChanged -= CurrentInventory_InventoryYearChanged;
            // Every tab's control is deactivated, not just the selected one.
            foreach (Infragistics.Win.UltraWinTabControl.UltraTab ut in tab.Tabs)
            {
                // findUC scans the page's direct children, which is where setAndAdd2Tab put each
                // control.
                var uc = findUC(ut.TabPage.Controls);
                if (uc != null)
                    uc.OnUCDeactivate();
            }
        }

        /// <summary>
        /// Sets event handlers for the ultragrid
        /// </summary>
        private void setCommonGridHandlers(UltraGrid grid)
        {
            // A control whose Grid is null gets no grid handlers, so its save, undo and tooltip
            // behaviour comes only from the control itself.
            if (grid == null)
                return;
            // The handlers are added with += and never removed in this form, so this must be
            // called once per grid, or every event would run twice.
            grid.CellChange += grid_CellChange;
            grid.AfterRowUpdate += grid_AfterRowUpdate;
            grid.MouseEnterElement += grid_MouseEnterElement;
            grid.MouseLeaveElement += grid_MouseLeaveElement;
            grid.ClickCellButton += grid_ClickCellButton;
            grid.InitializeRow += grid_InitializeRow;
            grid.CellDataError += grid_CellDataError;
            grid.Error += grid_Error;
        }

        void grid_Error(object sender, ErrorEventArgs e)
        {
            // Suppresses the grid's own error dialog, and a translated message is shown instead.
            e.Cancel = true;
            // GetGridErrorMessage builds the message text from the event args. The dialog title is
            // the same text 122 used by the other prompts.
            string errMess = UltraUtilities.GetGridErrorMessage(e);
            MessageBox.Show(errMess, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);

        }

        /// <summary>
        /// Handles values the grid cannot convert to the cell's type. The sender is expected to be
        /// the grid, and the message is built from its active cell.
        /// </summary>
        void grid_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            UltraGrid grid = sender as UltraGrid;
            if (grid == null || grid.ActiveCell == null)
                return;

            // Keeps the grid's Error event from firing as well, so only one message is shown.
            e.RaiseErrorEvent = false;

            // When the grid forces its way out of edit mode, no message box is shown.
            if (e.ForceExit)
                return;

            string errMess = UltraUtilities.GetCellErrorMessage(grid.ActiveCell);
            MessageBox.Show(errMess, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            
        }

        /// <summary>
        /// InitializeRow fires for rows as they are bound or refreshed, so the remark icon matches
        /// loaded data before any edit happens.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UpdateRowState(sender, e.Row);
        }

        /// <summary>
        /// Three column keys are checked one after another. A button in any other column does
        /// nothing here.
        /// </summary>
        private void grid_ClickCellButton(object sender, CellEventArgs e)
        {
            UltraGrid grid = sender as UltraGrid;
            if (grid == null)
                return;
            if (e.Cell.Column.Key == "remark")
            {
                // The remark button edits the text of the same row's documentation column, which
                // is the column UpdateRowState reads to choose the icon.
                UltraUtilities.EditRemark(grid, e.Cell, "documentation");
                return;
            }
            if (e.Cell.Column.Key == "_btnUndo")
            {
                if (UltraUtilities.GridInEdit(grid))
                    grid.ActiveCell.CancelUpdate();
                // An add row has no stored values to return to, so undo deletes it. Passing false
                // skips the delete confirmation.
                if (e.Cell.Row.IsAddRow)
                    e.Cell.Row.Delete(false);
                else
                {
                    e.Cell.Row.CancelUpdate();
                    // After the revert the documentation value may have changed back, so the
                    // remark icon is recomputed from the restored values.
                    UpdateRowState(sender, e.Cell.Row);
                }
            }
            if (e.Cell.Column.Key == "_btnSave")
            {
                // Update() raises AfterRowUpdate, which saves the data. It is skipped while a cell
                // is still being edited.
                if (!UltraUtilities.GridInEdit(grid))
                    e.Cell.Row.Update();
            }
        }

        private void grid_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            // Uses the shared TooltipMng, so a tooltip shown by one grid is hidden through the
            // same manager.
            UltraUtilities.HideCellToolTip(TooltipMng, e.Element);
        }

        private void grid_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            UltraGrid grid = sender as UltraGrid;
            if (grid == null)
                return;
            UltraUtilities.DisplayCellToolTip(TooltipMng, grid, e.Element);
        }

        private void grid_CellChange(object sender, CellEventArgs e)
        {
            // Keeps the remark icon in step with the row while it is being edited, before
            // AfterRowUpdate commits and saves.
            UpdateRowState(sender, e.Cell.Row);
        }

        /// <summary>
        /// After row update saves the data and refreshes the row state.
        /// </summary>
        private void grid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            // Saves first, then refreshes the remark icon from the values just committed.
            saveData(sender);
            UpdateRowState(sender, e.Row);
        }

        /// <summary>
        /// SaveData takes no row, so every committed row triggers a save at the level of the whole
        /// sheet's data object.
        /// </summary>
        private void saveData(object sender)
        {
            var udc = getUCBySender(sender);
            if (udc == null)
                return;
            udc.Data.SaveData();
        }


        /// <summary>
        /// The sender is not read; the icon depends only on the row's cells. For example,
        /// documentation "" or DBNull shows edit, while "note" shows edit2. A row without both
        /// columns is left unchanged.
        /// </summary>
        private void UpdateRowState(object sender, UltraGridRow row)
        {
            if (row == null || (row.IsDeleted))
                return;
            // The remark button shows edit2 only when the documentation cell holds non-empty text.
            // Otherwise it shows edit. The value is cast to string, so the documentation column
            // must hold strings.
            if (row != null && row.Cells.Exists("documentation") && row.Cells.Exists("remark"))
                if (row.Cells["documentation"].Value != null 
                    && (row.Cells["documentation"].Value != DBNull.Value) 
                    && (((string)row.Cells["documentation"].Value) != ""))
                    row.Cells["remark"].ButtonAppearance.Image = PRILANIX.Properties.Resources.edit2;
                else
                    row.Cells["remark"].ButtonAppearance.Image = PRILANIX.Properties.Resources.edit;
        }

        /// <summary>
        /// Runs before the switch, so the check applies to the sheet being left, not to the sheet
        /// being selected.
        /// </summary>
        private void tab_SelectedTabChanging(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventArgs e)
        {
            var udc = getSelectedUC();
            if (udc == null)
                return;

            if (udc.Grid != null && UltraUtilities.GridInEditOrRowDirty(udc.Grid))
            {
                var result = MessageBox.Show(tab.SelectedTab.Text + " - " + getText(129), getText(122), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                // Yes discards the edits and lets the tab switch. No and Cancel both keep the
                // current tab selected.
                if (result == DialogResult.Yes)
                {
                    if (UltraUtilities.GridInEdit(udc.Grid))
                        udc.Grid.ActiveCell.CancelUpdate();
                    udc.Grid.ActiveRow.CancelUpdate();
                }
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// OnUCActivate is the same call RefreshActualWorksheet uses, so selecting a tab also
        /// reloads that sheet.
        /// </summary>
        private void tab_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            var udc = getSelectedUC();
            if (udc == null)
                return;

            udc.OnUCActivate();
        }

        /// <summary>
        /// ucManager calls this on the first lookup of a key and keeps the returned control, so
        /// each key is built at most once.
        /// </summary>
        private IUCReferenceApproach UCSimpleFactory(string ucName)
        {
            IUCReferenceApproach ret = null;
            switch (ucName)
            {
                case "ucRefApp_Step1":
                    // Each control gets its own new data object but shares the form's
                    // EventDistributor and Translator.
                    ret = new ucRefApp_Step1(new ReferenceApproachData(), EventDistributor, Translator);
                    break;
                case "ucRefApp_Auxiliary":
                    ret = new ucRefApp_Auxiliary(new ReferenceApproachAuxiliaryData(), EventDistributor, Translator);
                    break;
                case "ucRefApp_Compared":
                    ret = new ucRefApp_Compared(new ReferenceApproachDataCompared(), EventDistributor, Translator);
                    break;
            }
            // Any key other than the three listed throws, so a new sheet needs a case here.
            if (ret == null)
                throw new ArgumentNullException(String.Format("Unable to create UC {0}",ucName));

            // Every created control is added as a tab and gets the shared grid handlers. Each data
            // update also refills the time series chart.
            setAndAdd2Tab(ret);
            setCommonGridHandlers(ret.Grid);
            ret.Data.DataUpdated += handleDataUpdated;
            return ret;
        }

        /// <summary>
        /// The page is added both to the tab control's Controls and as the new tab's TabPage. The
        /// tab's text comes from the control's Caption, which OnChangeLanguage reapplies later.
        /// </summary>
        private void setAndAdd2Tab(IUCReferenceApproach uc)
        {
            var page = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();

            page.Controls.Add((UserControl)uc);
            page.Location = new System.Drawing.Point(-10000, -10000);

            var tabOverview = new Infragistics.Win.UltraWinTabControl.UltraTab();
            // The tab key is the control's Name, and getSelectedUC looks the control up in
            // ucManager by that key. Each control's Name must therefore equal its factory key, for
            // example "ucRefApp_Step1".
            tabOverview.Key = ((UserControl)uc).Name;
            tabOverview.TabPage = page;
            tabOverview.Text = uc.Caption;
            this.tab.Controls.Add(page);
            this.tab.Tabs.Add(tabOverview);

            ((UserControl)uc).Dock = DockStyle.Fill;

        }

        /// <summary>
        /// Uses findUCByKey rather than findOrCreateUCByKey, so it returns only a control that
        /// already exists, or whatever ucManager gives back for an unknown key.
        /// </summary>
        private IUCReferenceApproach getSelectedUC()
        {
            if (tab == null || tab.ActiveTab == null)
                return null;
            return ucManager.findUCByKey(tab.ActiveTab.Key);
        }

        private IUCReferenceApproach getUCBySender(object sender)
        {
            // This only works when the grid is a direct child of the user control. Otherwise null
            // is returned and nothing is saved.
            if (sender is UltraGrid)
                return ((UltraGrid)sender).Parent as IUCReferenceApproach;
            return null;
        }

        /// <summary>
        /// The search is not recursive. A sheet control nested deeper inside the page would not be
        /// found.
        /// </summary>
        private IUCReferenceApproach findUC(Control.ControlCollection ctrlColl)
        {
            foreach (Control ctrl in ctrlColl)
            {
                if (ctrl is IUCReferenceApproach)
                    return (IUCReferenceApproach)ctrl;
            }
            return null;
        }

        #region export

        /// <summary>
        /// Refreshes the selectedUserControl data
        /// </summary>
        public void RefreshActualWorksheet()
        {
            var udc = getSelectedUC();
            if (udc == null)
                return;
            udc.OnUCActivate();
        }

        /// <summary>
        /// Gets Text for given Id;
        /// </summary>
        public string getText(int id)
        {
            // A missing translation returns the exception message instead of throwing, so callers
            // always get a string.
            try
            {
                return Translator.getTextByID(id);
            }
            catch (TranslationException te)
            {
                return te.Message;
            }
        }

        /// <summary>
        /// Gets Text for given control;
        /// </summary>
        public string getText(Control ctrl)
        {
            try
            {
                return Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
            }
            catch (TranslationException te)
            {
                return te.Message;
            }
        }
        #endregion

        #region Time series
        /// <summary>
        /// Repopulates time series data when the data of a worksheet are updated
        /// </summary>
        private void handleDataUpdated(object sender, EventArgs e)
        {
            // Rebuilds the whole series from YearStart to YearEnd for the current country,
            // whichever sheet changed.
            TimeSeriesData.FillTimeSeriesDataTable(ShrItems.YearStart,ShrItems.YearEnd,ShrItems.Country);
        }

        /// <summary>
        /// Initialozes the Chart - sets row and column labels and base year
        /// </summary>
        private void initializeChart(UltraChart uChart)
        {
            // One chart row label per year, inclusive. For example, YearStart 1990 and YearEnd
            // 2012 give 23 labels. If 1990 is YearBaseKP, the first label is "*1990". Equal start
            // and end years give a single label.
            decimal numOfItems = (decimal)(ShrItems.YearEnd - ShrItems.YearStart + 1);
            string[] rLabels = new string[(int)numOfItems];
            int indx = 0;
            // indx rises in step with x from YearStart, so indx always equals x minus YearStart
            // and stays within the array.
            for (decimal x = ShrItems.YearStart; x <= ShrItems.YearEnd; x++)
            {
                if (x == ShrItems.YearBaseKP)
                    rLabels[indx++] = "*" + x.ToString();
                else
                    rLabels[indx++] = x.ToString();
            }
            // UseRowLabelsColumn is set in the designer, so these labels are what appear along the
            // years axis.
            uChart.Data.SetRowLabels(rLabels);
            // Column labels are fixed fuel categories. Their order must match the column order of
            // TimeSeriesDataTable.
            uChart.Data.SetColumnLabels("Liquid Fuels", "Solid Fuels", "Gaseous Fuels", "Other Fossil Fuels", "Peat");
                       
            // The same title format is rebuilt in OnChangeLanguage. Keep the two in sync.
            uChart.TitleBottom.Text = String.Format("{0}: {1}", getText(1591), ShrItems.YearBaseKP.ToString());


        }

        #endregion 





        #region LanguageChange

        /// <summary>
        /// Called by the LanguageManager after each language change. The sequence is: pane caption,
        /// chart title, tab captions, the forward to the controls, then the two buttons.
        /// </summary>
        public void OnChangeLanguage(Language toLng)
        {
            // The key "ra_time_series" must match the dockable pane key set in
            // InitializeComponent, or the lookup fails.
            this.udmReferenceApproach.ControlPanes["ra_time_series"].Text = getText(156);
            this.chartWorksheet.TitleBottom.Text = String.Format("{0}: {1}", getText(1591), ShrItems.YearBaseKP.ToString());
            foreach (IUCReferenceApproach uc in ucManager.Values)
            { 
                // Tabs are looked up by control Name. A control without a tab is skipped.
                if(tab.Tabs.Exists(((UserControl)uc).Name))    
                    tab.Tabs[((UserControl)uc).Name].Text = uc.Caption;
            }
            // Forwards the language change to the user controls through the shared
            // EventDistributor.
            EventDistributor.OnLanguageChanged(Program.LanguageManager,new LanguageArgs {Language = toLng});
            // The designer gives the buttons English default texts, and these translated texts
            // replace them only when the language changes.
            btnExport.Text = getText(1239);
            btnImport.Text = getText(1240);
        }
        #endregion



        /// <summary>
        /// The dialog receives this form as its IExcelWorkbookExporter. It is shown modally, so the
        /// form is blocked until the export dialog closes.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            FormExportExcel feE = new FormExportExcel(this);
            feE.ShowDialog(this);
        }

        /// <summary>
        /// Same pattern for import. The dialog drives ValidateExcelWorkbook and ImportExcelWorkbook
        /// through the IExcelWorkbookImporter interface.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            FormImportExcel dlg = new FormImportExcel(this);
            dlg.ShowDialog(this);
        }

        #region IExcelWorkbookExporter Members

        /// <summary>
        /// Builds one worksheet per sheet control, named by its Caption, then cross-links the first
        /// two sheets. It returns the workbook, or null after raising ExportError.
        /// </summary>
        public Workbook ExportExcelWorkbook()
        {
            try
            {
                var workbook = new Workbook();
                // The total passed to ExportBegin is the number of controls. Progress counts from
                // 1 up to that total.
                OnExportBegin(new ExcelWorkbookExportBeginEventArgs(ucManager.Values.Count));
                int i = 1;
                foreach (var uc in ucManager.Values)
                {
                    var ws = workbook.Worksheets.Add(uc.Caption);
                    // Each exported sheet is protected in the workbook.
                    ws.Protected = true;
                    uc.Data.ExportToExcelWorksheet(ws);
                    OnExportProgressUpdate(new ExcelWorkbookExportProgressEventArgs(i++, uc.Caption));
                }

                // link the first worksheet to the matching rows of the auxiliary worksheet
                var wsMain = workbook.Worksheets[0];
                var wsAux = workbook.Worksheets[1];
                // Row 0 is skipped as a header. The scan stops at the first row whose column 0 is
                // empty, so a blank key cell ends the linking even if filled rows follow it.
                for (int row = 1; wsMain.Rows[row].Cells[0].Value != null; row++)
                {
                    string key = wsMain.Rows[row].Cells[0].Value.ToString();
                    // Each main row does a linear search of the auxiliary sheet, so cost grows
                    // with rows × rows. Keys are compared as text. If the auxiliary sheet has
                    // duplicate keys, only the first match is used.
                    for (int auxRow = 1; wsAux.Rows[auxRow].Cells[0].Value != null; auxRow++)
                    {
                        // Zero-based indices become A1 labels. For example, auxRow 4 with column
                        // index 6 is cell G5 of the auxiliary sheet, and main column index 12 is
                        // column M.
                        if (wsAux.Rows[auxRow].Cells[0].Value.ToString() == key)
                        {
                            // Column 12 of the main row gets a formula pointing at column 6 of the
                            // matching auxiliary row. The reference is written in A1 form and
                            // includes the worksheet name, so it resolves across sheets. Main rows
                            // with no match keep the value the export wrote.
                            wsMain.Rows[row].Cells[12].ApplyFormula("=" + wsAux.Rows[auxRow].Cells[6].ToString(CellReferenceMode.A1, true));
                            break;
                        }
                    }
                }
                // The finish message is translated text 1237, and the error path prefixes text
                // 1238 to the exception message.
                OnExportFinish(new ExcelWorkbookExportFinishEventArgs(getText(1237)));
                return workbook;
            }
            catch (Exception ex)
            {
                // On any failure the caller gets null, and the message goes to ExportError
                // instead.
                OnExportError(new ExcelWorkbookExportErrorEventArgs(String.Format("{0} {1}", getText(1238), ex.Message)));
                return null;
            }
        }

        #endregion

        #region IExcelWorkbookImporter Members

        /// <summary>
        /// Each sheet's data object performs the actual read. This method only orders the calls,
        /// pairs sheets by position and raises the events.
        /// </summary>
        public void ImportExcelWorkbook(Workbook workbook)
        {
            try
            {
                // getTextByID is called directly here, without getText's fallback, so a
                // translation failure inside the try is reported as an import error.
                var caption = Program.Translator.getTextByID(1217);
                var evtArgs = new ExcelWorkbookImportBeforeBeginEventArgs(caption);
                // A handler may set CancelImport to stop before any sheet is touched.
                OnImportBeforeBegin(evtArgs);
                // cancel, if user doesn't want to continue in action
                if (evtArgs.CancelImport)
                {
                    OnImportCancel(new ExcelWorkbookImportCancelEventArgs(Program.Translator.getTextByID(1169)));
                    return;
                }
                // The total passed to ImportBegin is the number of controls, and the per-sheet
                // progress counter i runs from 1 up to it.
                OnImportBegin(new ExcelWorkbookImportBeginEventArgs(ucManager.Values.Count));
                int i = 1;
                int ind = 0;
                foreach (var uc in ucManager.Values)
                {
                    // Sheets are matched to user controls only by position in ucManager.Values.
                    // Sheet names are not checked, so reordered sheets import into the wrong
                    // control. A missing sheet throws and is reported through ImportError.
                    var ws = workbook.Worksheets[ind++];
                    uc.Data.ImportFromExcelWorksheet(ws);
                    OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(i++, uc.Caption));
                   }
                // ImportFinish is raised only after every sheet has imported without throwing.
                OnImportFinish(new ExcelWorkbookImportFinishEventArgs(getText(1170)));

            }
            catch (Exception ex)
            {
                var msg = Program.Translator.getTextByID(1171) + " " + ex.Message;
                OnImportError(new ExcelWorkbookImportErrorEventArgs(msg));
            }
        }

        /// <summary>
        /// Checks the sheet count first, then lets each sheet's data object validate its paired
        /// worksheet. One final WorkbookValidate event carries the overall result.
        /// </summary>
        public void ValidateExcelWorkbook(Workbook workbook)
        {
            try
            {
                // At least three sheets are required. Any sheets beyond the number of user
                // controls are ignored.
                if (workbook.Worksheets.Count < 3)
                {
                    // Text 1236 is the message for too few sheets. No per-sheet validation runs in
                    // that case.
                    OnValidation(new ExcelWorkbookValidateEventArgs(getText(1236), false));
                    return;
                }
                int ind = 0;
                bool valid = true;
                
                foreach (var uc in ucManager.Values)
                {
                    Worksheet ws = workbook.Worksheets[ind++];
                    // The non-short-circuit &= makes every sheet get validated, and report through
                    // WorkbookValidate, even after an earlier sheet has failed.
                    valid &= uc.Data.ValidateExcelWorksheet(ws, this.WorkbookValidate);
                }
                // A null message with the combined flag. For example, sheet results true, false
                // and true give false.
                OnValidation(new ExcelWorkbookValidateEventArgs(null, valid));
            }
            catch (Exception ex)
            {
                // An exception during validation is reported as invalid, with the exception
                // message.
                OnValidation(new ExcelWorkbookValidateEventArgs(ex.Message, false));
            }
        } 

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The designer's container. It owns components created with it, such as
        /// udmReferenceApproach, and they are disposed along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container only. The event handlers on long-lived objects are
        /// detached in Form_FormClosed, not here.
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
        /// Builds a content panel holding the tab control and two buttons, and a bottom dock area
        /// whose pane "ra_time_series" holds the chart panel. The chart's bottom title, the pane
        /// text and the button texts set here are defaults that initializeChart and
        /// OnChangeLanguage replace.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.UltraChart.Resources.Appearance.PaintElement paintElement1 = new Infragistics.UltraChart.Resources.Appearance.PaintElement();
            Infragistics.UltraChart.Resources.Appearance.ColumnChartAppearance columnChartAppearance1 = new Infragistics.UltraChart.Resources.Appearance.ColumnChartAppearance();
            Infragistics.UltraChart.Resources.Appearance.GradientEffect gradientEffect1 = new Infragistics.UltraChart.Resources.Appearance.GradientEffect();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("9cdfb7aa-7ff1-4206-9639-deb9fad147db"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("733dedfe-59ec-4d28-bc5b-ee0311accfeb"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("9cdfb7aa-7ff1-4206-9639-deb9fad147db"), -1);
            this.uPnlTimeSeries = new Infragistics.Win.Misc.UltraPanel();
            this.chartWorksheet = new Infragistics.Win.UltraWinChart.UltraChart();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.udmReferenceApproach = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormReferenceApproachUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.uPnlTimeSeries.ClientArea.SuspendLayout();
            this.uPnlTimeSeries.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartWorksheet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udmReferenceApproach)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // uPnlTimeSeries
            // 
            // 
            // uPnlTimeSeries.ClientArea
            // 
            this.uPnlTimeSeries.ClientArea.Controls.Add(this.chartWorksheet);
            this.uPnlTimeSeries.Location = new System.Drawing.Point(0, 20);
            this.uPnlTimeSeries.Name = "uPnlTimeSeries";
            this.uPnlTimeSeries.Size = new System.Drawing.Size(867, 149);
            this.uPnlTimeSeries.TabIndex = 27;
            // 
            // chartWorksheet
            // 
            this.chartWorksheet.ChartType = Infragistics.UltraChart.Shared.Styles.ChartType.StackColumnChart;
            this.chartWorksheet.Axis.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(248)))), ((int)(((byte)(220)))));
            paintElement1.ElementType = Infragistics.UltraChart.Shared.Styles.PaintElementType.None;
            paintElement1.Fill = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(248)))), ((int)(((byte)(220)))));
            this.chartWorksheet.Axis.PE = paintElement1;
            this.chartWorksheet.Axis.X.Extent = 30;
            this.chartWorksheet.Axis.X.Labels.Font = new System.Drawing.Font("Verdana", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.chartWorksheet.Axis.X.Labels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.X.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.X.Labels.ItemFormatString = "<ITEM_LABEL>";
            this.chartWorksheet.Axis.X.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.X.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.OrientationAngle = 90;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X.Labels.Visible = false;
            this.chartWorksheet.Axis.X.LineThickness = 1;
            this.chartWorksheet.Axis.X.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.X.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.X.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.X.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.X.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.X.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.X.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.X.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.X.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.X.Visible = true;
            this.chartWorksheet.Axis.X2.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.X2.Labels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.X2.Labels.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.chartWorksheet.Axis.X2.Labels.ItemFormatString = "<ITEM_LABEL>";
            this.chartWorksheet.Axis.X2.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.X2.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X2.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X2.Labels.Visible = false;
            this.chartWorksheet.Axis.X2.LineThickness = 1;
            this.chartWorksheet.Axis.X2.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.X2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.X2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.X2.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.X2.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.X2.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.X2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.X2.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.X2.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.X2.Visible = false;
            this.chartWorksheet.Axis.Y.Extent = 30;
            this.chartWorksheet.Axis.Y.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Y.Labels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.Y.Labels.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.chartWorksheet.Axis.Y.Labels.ItemFormatString = "<DATA_VALUE:00.##>";
            this.chartWorksheet.Axis.Y.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Y.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.FormatString = "";
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Y.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Y.LineThickness = 1;
            this.chartWorksheet.Axis.Y.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Y.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.Y.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Y.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.Y.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Y.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.Y.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Y.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.Y.TickmarkInterval = 400D;
            this.chartWorksheet.Axis.Y.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.Y.Visible = true;
            this.chartWorksheet.Axis.Y2.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Y2.Labels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.Y2.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Y2.Labels.ItemFormatString = "<DATA_VALUE:00.##>";
            this.chartWorksheet.Axis.Y2.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Y2.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.FormatString = "";
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Y2.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Y2.Labels.Visible = false;
            this.chartWorksheet.Axis.Y2.LineThickness = 1;
            this.chartWorksheet.Axis.Y2.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Y2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.Y2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Y2.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.Y2.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Y2.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.Y2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Y2.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.Y2.TickmarkInterval = 400D;
            this.chartWorksheet.Axis.Y2.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.Y2.Visible = false;
            this.chartWorksheet.Axis.Z.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Z.Labels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.Z.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Z.Labels.ItemFormatString = "<ITEM_LABEL>";
            this.chartWorksheet.Axis.Z.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Z.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Z.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Z.Labels.Visible = false;
            this.chartWorksheet.Axis.Z.LineThickness = 1;
            this.chartWorksheet.Axis.Z.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Z.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.Z.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Z.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.Z.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Z.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.Z.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Z.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.Z.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.Z.Visible = false;
            this.chartWorksheet.Axis.Z2.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Z2.Labels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.Z2.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Z2.Labels.ItemFormatString = "";
            this.chartWorksheet.Axis.Z2.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Z2.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Z2.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Z2.Labels.Visible = false;
            this.chartWorksheet.Axis.Z2.LineThickness = 1;
            this.chartWorksheet.Axis.Z2.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Z2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.Z2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Z2.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.Z2.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Z2.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.Z2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Z2.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.Z2.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.Z2.Visible = false;
            this.chartWorksheet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.chartWorksheet.ColorModel.AlphaLevel = ((byte)(150));
            this.chartWorksheet.ColorModel.ColorBegin = System.Drawing.Color.Pink;
            this.chartWorksheet.ColorModel.ColorEnd = System.Drawing.Color.DarkRed;
            this.chartWorksheet.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
            columnChartAppearance1.ColumnSpacing = 1;
            this.chartWorksheet.ColumnChart = columnChartAppearance1;
            this.chartWorksheet.Data.UseRowLabelsColumn = true;
            this.chartWorksheet.Data.ZeroAligned = true;
            this.chartWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartWorksheet.Effects.Effects.Add(gradientEffect1);
            this.chartWorksheet.EmptyChartText = "";
            this.chartWorksheet.Legend.SpanPercentage = 10;
            this.chartWorksheet.Legend.Visible = true;
            this.chartWorksheet.Location = new System.Drawing.Point(0, 0);
            this.chartWorksheet.Name = "chartWorksheet";
            this.chartWorksheet.Size = new System.Drawing.Size(867, 149);
            this.chartWorksheet.TabIndex = 9;
            this.chartWorksheet.TitleBottom.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.TitleBottom.Text = "Base Year:";
            this.chartWorksheet.TitleTop.Extent = 20;
            this.chartWorksheet.TitleTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.chartWorksheet.TitleTop.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.TitleTop.Text = "Emissions (Gg CO2 Equivalents)";
            this.chartWorksheet.Tooltips.FormatString = "<DATA_VALUE:0.####>";
            this.chartWorksheet.Tooltips.HighlightFillColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Tooltips.HighlightOutlineColor = System.Drawing.Color.DarkGray;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(857, 300);
            // 
            // tab
            // 
            this.tab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tab.Location = new System.Drawing.Point(3, 3);
            this.tab.Name = "tab";
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(861, 323);
            this.tab.TabIndex = 21;
            this.tab.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler(this.tab_SelectedTabChanging);
            this.tab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tab_SelectedTabChanged);
            // 
            // udmReferenceApproach
            // 
            this.udmReferenceApproach.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Etched;
            this.udmReferenceApproach.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Etched;
            this.udmReferenceApproach.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2008;
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.udmReferenceApproach.DefaultPaneSettings.ActiveCaptionAppearance = appearance1;
            this.udmReferenceApproach.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.udmReferenceApproach.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Etched;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.udmReferenceApproach.DefaultPaneSettings.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance3.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.udmReferenceApproach.DefaultPaneSettings.TabAppearance = appearance3;
            dockableControlPane1.Control = this.uPnlTimeSeries;
            dockableControlPane1.Key = "ra_time_series";
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(395, 374, 200, 100);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockableControlPane1.Text = "Time Series";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(867, 169);
            this.udmReferenceApproach.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.udmReferenceApproach.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.udmReferenceApproach.HostControl = this;
            this.udmReferenceApproach.SettingsKey = "FormReferenceApproach.udmReferenceApproach";
            this.udmReferenceApproach.ShowCloseButton = false;
            this.udmReferenceApproach.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.udmReferenceApproach.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
            // 
            // _FormReferenceApproachUnpinnedTabAreaLeft
            // 
            this._FormReferenceApproachUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormReferenceApproachUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormReferenceApproachUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._FormReferenceApproachUnpinnedTabAreaLeft.Name = "_FormReferenceApproachUnpinnedTabAreaLeft";
            this._FormReferenceApproachUnpinnedTabAreaLeft.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 532);
            this._FormReferenceApproachUnpinnedTabAreaLeft.TabIndex = 22;
            // 
            // _FormReferenceApproachUnpinnedTabAreaRight
            // 
            this._FormReferenceApproachUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormReferenceApproachUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormReferenceApproachUnpinnedTabAreaRight.Location = new System.Drawing.Point(867, 0);
            this._FormReferenceApproachUnpinnedTabAreaRight.Name = "_FormReferenceApproachUnpinnedTabAreaRight";
            this._FormReferenceApproachUnpinnedTabAreaRight.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 532);
            this._FormReferenceApproachUnpinnedTabAreaRight.TabIndex = 23;
            // 
            // _FormReferenceApproachUnpinnedTabAreaTop
            // 
            this._FormReferenceApproachUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormReferenceApproachUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormReferenceApproachUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._FormReferenceApproachUnpinnedTabAreaTop.Name = "_FormReferenceApproachUnpinnedTabAreaTop";
            this._FormReferenceApproachUnpinnedTabAreaTop.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachUnpinnedTabAreaTop.Size = new System.Drawing.Size(867, 0);
            this._FormReferenceApproachUnpinnedTabAreaTop.TabIndex = 24;
            // 
            // _FormReferenceApproachUnpinnedTabAreaBottom
            // 
            this._FormReferenceApproachUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormReferenceApproachUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormReferenceApproachUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 532);
            this._FormReferenceApproachUnpinnedTabAreaBottom.Name = "_FormReferenceApproachUnpinnedTabAreaBottom";
            this._FormReferenceApproachUnpinnedTabAreaBottom.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachUnpinnedTabAreaBottom.Size = new System.Drawing.Size(867, 0);
            this._FormReferenceApproachUnpinnedTabAreaBottom.TabIndex = 25;
            // 
            // _FormReferenceApproachAutoHideControl
            // 
            this._FormReferenceApproachAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormReferenceApproachAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._FormReferenceApproachAutoHideControl.Name = "_FormReferenceApproachAutoHideControl";
            this._FormReferenceApproachAutoHideControl.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachAutoHideControl.Size = new System.Drawing.Size(0, 0);
            this._FormReferenceApproachAutoHideControl.TabIndex = 26;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 358);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.udmReferenceApproach;
            this.windowDockingArea1.Size = new System.Drawing.Size(867, 174);
            this.windowDockingArea1.TabIndex = 28;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.uPnlTimeSeries);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.udmReferenceApproach;
            this.dockableWindow1.Size = new System.Drawing.Size(867, 169);
            this.dockableWindow1.TabIndex = 41;
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImport.Location = new System.Drawing.Point(738, 332);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(126, 23);
            this.btnImport.TabIndex = 39;
            this.btnImport.Text = "Import from Excel";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(606, 332);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(126, 23);
            this.btnExport.TabIndex = 38;
            this.btnExport.Text = "Export to Excel";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.btnExport);
            this.pnlContent.Controls.Add(this.btnImport);
            this.pnlContent.Controls.Add(this.tab);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(867, 358);
            this.pnlContent.TabIndex = 40;
            // 
            // FormReferenceApproach
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(867, 532);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this._FormReferenceApproachAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._FormReferenceApproachUnpinnedTabAreaTop);
            this.Controls.Add(this._FormReferenceApproachUnpinnedTabAreaBottom);
            this.Controls.Add(this._FormReferenceApproachUnpinnedTabAreaLeft);
            this.Controls.Add(this._FormReferenceApproachUnpinnedTabAreaRight);
            this.Name = "FormReferenceApproach";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "1.A - Reference Approach";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_FormClosed);
            this.Load += new System.EventHandler(this.Form_Load);
            this.Shown += new System.EventHandler(this.Form_Shown);
            this.uPnlTimeSeries.ClientArea.ResumeLayout(false);
            this.uPnlTimeSeries.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartWorksheet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udmReferenceApproach)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        /// <summary>
        /// Holds one tab per sheet control. Each tab's key is the control's Name, which links the
        /// tab back to ucManager.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
        /// <summary>
        /// Hosts the docked time series pane. OnChangeLanguage finds that pane by its key to set
        /// its caption.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager udmReferenceApproach;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FormReferenceApproachAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaLeft;
        private Infragistics.Win.Misc.UltraPanel uPnlTimeSeries;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        /// <summary>
        /// A stacked column chart whose row labels are years and whose column labels are the fuel
        /// categories set in initializeChart.
        /// </summary>
        private Infragistics.Win.UltraWinChart.UltraChart chartWorksheet;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Panel pnlContent;

        #endregion

    }
}
