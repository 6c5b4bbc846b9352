/*
 * Hosts one time-series data-entry user control in a tab, with a docked chart below it that plots
 * the grid's active row. The control is built on demand: Form_Load asks ucManager for a key,
 * ucManager calls UCSimpleFactory, and the factory adds the tab, hooks the grid events and
 * subscribes to the data's DataUpdated. Grid events save committed rows, toggle the save-row
 * button and redraw the chart through getUCBySender. The constructor subscribes to
 * application-wide events and Form_FormClosed removes every one of them. Tab switching, closing
 * and user logout all ask for confirmation first when the grid holds uncommitted edits.
 */
using System;
using System.Windows.Forms;
using System.Data;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.UltraChart.Shared.Data;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.Win;

namespace PRILANIX
{
    public partial class FormTimeseriesDataEntry : Form, ITranslatable
    {
        /// <summary>
        /// Singleton reference whose CurrentInventory is subscribed in the constructor and
        /// unsubscribed in Form_FormClosed.
        /// </summary>
        private SharedItems ShrItems;

        #region Properties

        /// <summary>
        /// Creates controls through UCSimpleFactory and later finds them by key; getSelectedUC
        /// relies on the key being the same as the tab key.
        /// </summary>
        private UCManager<IUCTimeseriesDataEntry> ucManager { get; set; }

        /// <summary>
        /// Event distributor object
        /// </summary>
        private EventDistributor EventDistributor { get; set; }

        private ITranslator Translator { get; set; }

        /// <summary>
        /// ParentUC and WorksheetName are not used by the form itself; they are passed through to
        /// the control built in UCSimpleFactory.
        /// </summary>
        private IWorksheetUC ParentUC { get; set; }

        private string WorksheetName { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because the handlers and the factory reach tab,
        /// chartWorksheet and the dock manager. Each event subscribed here is removed again in
        /// Form_FormClosed.
        /// </summary>
        public FormTimeseriesDataEntry(IWorksheetUC parentUC, string worksheetName)
        {
            // The wait cursor stays on through loading and is reset in Form_Shown.
            Cursor.Current = Cursors.WaitCursor;

            this.InitializeComponent();

            this.ShrItems = SharedItems.Instance;

            this.Translator = Program.Translator;
            this.ParentUC = parentUC;
            this.WorksheetName = worksheetName;

            // Created before the subscriptions, because it is itself the target of the preferences
            // handler, and it is shared with the control built in UCSimpleFactory.
            this.EventDistributor = new EventDistributor();
            Program.frmPreferences.AppPreferencesChanged += new FormPreferences.AppPreferencesChangedEventHandler(this.EventDistributor.OnAppPreferencesChanged);
            Program.LanguageManager.AfterLanguageChange += new Action<Language>(this.OnChangeLanguage);
            DatabaseManager.Instance.OnConnectionClosed += new Action(this.DatabaseManager_OnConnectionClosed);
            Program.currentUser.BeforeUserLogout += new User.BeforeUserLogoutEventHandler(this.currentUser_BeforeUserLogout);
            ShrItems.CurrentInventory.InventoryYearChanged += new Inventory.InventoryYearEventHandler(this.CurrentInventory_InventoryYearChanged);

            #region Initialize UC Manager
            // The factory must be assigned before Form_Load calls findOrCreateUCByKey.
            this.ucManager = new UCManager<IUCTimeseriesDataEntry>();
            this.ucManager.UCSimpleFactory = new CreateInstance<IUCTimeseriesDataEntry>(this.UCSimpleFactory);
            #endregion Initialize UC Manager
        }
        #endregion Constructors

        /// <summary>
        /// Close still raises FormClosing, so the unsaved-edit prompt can keep the form open even
        /// here.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            this.Close();
        }

        private void CurrentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
        {
            // An inventory id of -1 skips the refresh.
            if (ShrItems.CurrentInventory.InventoryId == -1) return;

            this.RefreshActualWorksheet();
        }

        /// <summary>
        /// With no selected control the form just closes. With pending grid edits, a Yes answer
        /// discards them and the form closes; No or Cancel sets CancelLogout and the form stays
        /// open.
        /// </summary>
        private void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
        {
            IUCTimeseriesDataEntry currUC = this.getSelectedUC();
            if (currUC == null)
            {
                this.Close();
                return;
            }
            if (currUC.Grid != null && currUC.Grid.GridInEditOrRowDirty())
            {
                DialogResult dlgResult = MessageBox.Show(this.tab.SelectedTab.Text + " - " + this.getText(129), this.getText(122), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                if (dlgResult == DialogResult.Yes)
                {
                    // The cell edit is cancelled before the row so that the row cancel reverts the
                    // whole row, not only the committed cells.
                    if (currUC.Grid != null && currUC.Grid.GridInEdit())
                        currUC.Grid.ActiveCell.CancelUpdate();
                    currUC.Grid.ActiveRow.CancelUpdate();
                }
                else
                {
                    args.CancelLogout = true;
                    return;
                }
            }
            this.Close();
        }

        /// <summary>
        /// The factory adds the tab as a side effect. The tab is selected only if the control's
        /// Name equals the key used here, because setAndAdd2Tab keys tabs by Name. Texts are
        /// translated last so the new tab already exists.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            ucManager.findOrCreateUCByKey("ucTimeSeriesDataEntry");

            if (this.tab.Tabs["ucTimeSeriesDataEntry"] != null)
                this.tab.Tabs["ucTimeSeriesDataEntry"].Selected = true;

            this.translateTexts();
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The dock layout is saved before the grid check, so it is stored even when the close is
        /// then cancelled.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.udmTimeseriesDataEntry.SaveComponentSettings();

            // grid check
            if (this.tab.SelectedTab == null)
                return;

            IUCTimeseriesDataEntry currUC = this.getSelectedUC();
            if (currUC == null)
                return;
            if (currUC.Grid != null && currUC.Grid.GridInEditOrRowDirty())
            {
                DialogResult dlgResult = MessageBox.Show(this.tab.SelectedTab.Text + " - " + this.getText(129), this.getText(122), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                if (dlgResult == DialogResult.Yes)
                {
                    if (currUC.Grid != null && currUC.Grid.GridInEdit())
                        currUC.Grid.ActiveCell.CancelUpdate();
                    currUC.Grid.ActiveRow.CancelUpdate();
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }

            // The handler is removed only from the selected control's data, which is the one
            // UCSimpleFactory hooked.
            IDataTimeseries data = currUC.Data;
            data.DataUpdated -= new EventHandler<EventArgs>(this.handleDataUpdated);
        }

        /// <summary>
        /// A new delegate with the same target and method removes the earlier subscription. After
        /// the handlers are removed, the control on every tab page gets OnUCDeactivate.
        /// </summary>
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.frmPreferences.AppPreferencesChanged -= new FormPreferences.AppPreferencesChangedEventHandler(this.EventDistributor.OnAppPreferencesChanged);
            DatabaseManager.Instance.OnConnectionClosed -= new Action(this.DatabaseManager_OnConnectionClosed);
            Program.LanguageManager.AfterLanguageChange -= new Action<Language>(this.OnChangeLanguage);
            Program.currentUser.BeforeUserLogout -= new User.BeforeUserLogoutEventHandler(this.currentUser_BeforeUserLogout);
            ShrItems.CurrentInventory.InventoryYearChanged -= new Inventory.InventoryYearEventHandler(this.CurrentInventory_InventoryYearChanged);

            foreach (UltraTab tab in this.tab.Tabs)
            {
                IUCTimeseriesDataEntry uc = this.findUC(tab.TabPage.Controls);
                if (uc != null)
                    uc.OnUCDeactivate();
            }
        }

        /// <summary>
        /// A control without a grid gets none of these handlers, so it neither saves rows nor
        /// updates the chart from grid events.
        /// </summary>
        private void setCommonGridHandlers(Infragistics.Win.UltraWinGrid.UltraGrid grid)
        {
            if (grid == null)
                return;

            grid.AfterCellCancelUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_AfterCellCancelUpdate);
            grid.AfterRowCancelUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid_AfterRowCancelUpdate);
            grid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellChange);
            grid.AfterExitEditMode += new EventHandler(this.grid_AfterExitEditMode);
            grid.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid_AfterRowUpdate);
            grid.AfterRowActivate += new EventHandler(this.grid_AfterRowActivate);
        }

        private void grid_AfterRowActivate(object sender, EventArgs e)
        {
            this.processChartData(sender);
        }

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            this.setControls(sender);
        }

        private void grid_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            this.setControls(sender);
        }

        /// <summary>
        /// The save runs first so that setControls sees the row state after the commit.
        /// </summary>
        private void grid_AfterRowUpdate(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            this.saveData(sender);
            this.setControls(sender);
        }

        private void grid_AfterRowCancelUpdate(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            this.setControls(sender);
        }

        private void grid_AfterCellCancelUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            this.setControls(sender);
        }

        private void saveData(object sender)
        {
            IUCTimeseriesDataEntry currentUC = this.getUCBySender(sender);
            if (currentUC == null)
                return;
            currentUC.Data.SaveTimeseriesData();
        }

        /// <summary>
        /// Enables the save-row button only while the active grid row has uncommitted changes. This
        /// works only when getUCBySender can resolve the sender.
        /// </summary>
        private void setControls(object sender)
        {
            IUCTimeseriesDataEntry currentUC = this.getUCBySender(sender);
            if (currentUC == null)
                return;

            currentUC.ButtonSaveRow.Enabled = currentUC.Grid.GridRowDirty();
        }

        /// <summary>
        /// Uses the same prompt as closing: Yes discards the edits and the switch goes ahead, any
        /// other answer cancels the switch.
        /// </summary>
        private void tab_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
        {
            IUCTimeseriesDataEntry currUC = this.getSelectedUC();
            if (currUC == null)
                return;

            if (currUC.Grid != null && currUC.Grid.GridInEditOrRowDirty())
            {
                DialogResult dlgResult = MessageBox.Show(this.tab.SelectedTab.Text + " - " + this.getText(129), this.getText(122), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                if (dlgResult == DialogResult.Yes)
                {
                    if (currUC.Grid != null && currUC.Grid.GridInEdit())
                        currUC.Grid.ActiveCell.CancelUpdate();
                    currUC.Grid.ActiveRow.CancelUpdate();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        private void tab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            IUCTimeseriesDataEntry currUC = this.getSelectedUC();
            if (currUC == null)
                return;
            currUC.OnUCActivate();
        }

        /// <summary>
        /// Only one control name is recognised here; any other name throws. After building the
        /// control, the factory adds its tab, hooks its grid and subscribes to its data updates, so
        /// handleDataUpdated can redraw the chart.
        /// </summary>
        private IUCTimeseriesDataEntry UCSimpleFactory(string ucName)
        {
            IUCTimeseriesDataEntry newUC = null;
            switch (ucName)
            {
                case "ucTimeSeriesDataEntry":
                        newUC = new ucTimeSeriesDataEntry(this.ParentUC, this.WorksheetName, this.EventDistributor, this.Translator);
                    break;
            }

            if (newUC == null)
                throw new ArgumentNullException(string.Format("Unable to create UC {0}", ucName));

            this.setAndAdd2Tab(newUC);
            this.setCommonGridHandlers(newUC.Grid);
            IDataTimeseries data = newUC.Data;
            data.DataUpdated += new EventHandler<EventArgs>(this.handleDataUpdated);

            return newUC;
        }

        /// <summary>
        /// The page is added to the tab control's Controls before the tab that refers to it is
        /// added. The tab key is the control's Name and the tab text is its Caption.
        /// </summary>
        private void setAndAdd2Tab(IUCTimeseriesDataEntry uc)
        {
            UltraTabPageControl utpc = new UltraTabPageControl();

            utpc.Controls.Add(((System.Windows.Forms.UserControl)uc));
            // The page starts at -10000, -10000, outside the visible area, until the tab control
            // positions it.
            utpc.Location = new System.Drawing.Point(-10000, -10000);

            Infragistics.Win.UltraWinTabControl.UltraTab newTab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            newTab.Key = ((System.Windows.Forms.UserControl)uc).Name;
            newTab.TabPage = utpc;
            newTab.Text = uc.Caption;

            this.tab.Controls.Add(utpc);
            this.tab.Tabs.Add(newTab);

            ((System.Windows.Forms.UserControl)uc).Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Returns null when there is no active tab; otherwise the active tab key is looked up in
        /// ucManager.
        /// </summary>
        private IUCTimeseriesDataEntry getSelectedUC()
        {
            if (this.tab == null || this.tab.ActiveTab == null)
                return null;

            return ucManager.findUCByKey(this.tab.ActiveTab.Key);
        }

        /// <summary>
        /// A grid resolves only if its direct Parent is the data-entry control, and a data object
        /// resolves through its Container. Any other sender returns null, and the callers then do
        /// nothing.
        /// </summary>
        private IUCTimeseriesDataEntry getUCBySender(object sender)
        {
            if (sender is Infragistics.Win.UltraWinGrid.UltraGrid)
                return (((Infragistics.Win.UltraWinGrid.UltraGrid)sender).Parent) as IUCTimeseriesDataEntry;

            if (sender is IDataTimeseries)
                return ((IDataTimeseries)sender).Container;

            return null;
        }

        /// <summary>
        /// Checks only direct children and returns the first control that implements the interface.
        /// </summary>
        private IUCTimeseriesDataEntry findUC(Control.ControlCollection ctrlColl)
        {
            foreach (Control cntrl in ctrlColl)
            {
                if (cntrl is IUCTimeseriesDataEntry)
                    return (IUCTimeseriesDataEntry)cntrl;
            }

            return null;
        }

        /// <summary>
        /// Re-activates the selected control so it reloads its content; it runs when the inventory
        /// year changes.
        /// </summary>
        public void RefreshActualWorksheet()
        {
            IUCTimeseriesDataEntry actualUC = this.getSelectedUC();
            if (actualUC == null) return;

            actualUC.OnUCActivate();
        }

        private void handleDataUpdated(object sender, EventArgs e)
        {
            this.processChartData(sender);
        }

        /// <summary>
        /// Needs an active row. Its ListObject is cast to DataRowView, so the grid must be bound to
        /// a DataTable or DataView. The chart's top title is replaced by the selected parameter
        /// caption, and the bottom title shows the row legend.
        /// </summary>
        private void processChartData(object sender)
        {
            IUCTimeseriesDataEntry actualUC = this.getUCBySender(sender);
            if (actualUC == null || actualUC.Grid == null || actualUC.Grid.ActiveRow == null) return;

            DataRowView drv = (DataRowView)actualUC.Grid.ActiveRow.ListObject;
            TimeseriesChartData chartData = actualUC.Data.GetChartData(drv);

            this.chartWorksheet.DataSource = chartData.DataTable;
            this.chartWorksheet.TitleTop.Text = actualUC.Data.SelectedParameter.Caption;
            this.chartWorksheet.TitleBottom.Text = chartData.ActiveRowLegend;
        }

        #region Translate methods
        /// <summary>
        /// returns the text in the actual language
        /// </summary>
        public string getText(int id)
        {
            // A failed lookup returns the exception message as the text, so the UI shows it rather
            // than throwing.
            try { return Translator.getTextByID(id); }
            catch (TranslationException ex) { return ex.Message; }
        }

        /// <summary>
        /// returns the text in the actual language
        /// </summary>
        public string getText(Control ctrl)
        {
            try { return Translator.getTextByCtrlName(ctrl.getFullPath()); }
            catch (TranslationException ex) { return ex.Message; }
        }

        /// <summary>
        /// Apply the text translations to all the controls
        /// </summary>
        private void translateTexts()
        {
            // The pane key must match the "ra_time_series" key given to the dockable pane in
            // InitializeComponent.
            this.Text = this.getText(1241);
            this.udmTimeseriesDataEntry.ControlPanes["ra_time_series"].Text = this.getText(156);
        }

        /// <summary>
        /// This method is needed, because the form must implement the ITranslatable interface
        /// </summary>
        public void OnChangeLanguage(Language toLng)
        {
            // Own texts are refreshed first, then the change is forwarded through EventDistributor
            // to the controls that share it.
            this.translateTexts();
            EventDistributor.OnLanguageChanged(Program.LanguageManager, new LanguageArgs() { Language = toLng });
        }
        #endregion Translate methods

    }
}
