/*
 * The main worksheets window, with a category tree on the left, worksheet UCs on tabs in the
 * middle, and remark and time-series panes below. Activating a tree node stores the category in
 * SharedItems, creates the category's UCs, shows and orders their tabs and selects the first one.
 * Selecting a tab then prepares util.DataTable and activates the UC, which loads its data. Before
 * the node, tab, form or user session changes, a grid with pending edits triggers a prompt that
 * can cancel the change. The form also follows language, preference, GWP, inventory, country and
 * connection changes, and detaches from those events when it closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.FormattedLinkLabel;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    ///
    /// This form holds all worksheet panels
    ///
    public partial class FormWorksheets : System.Windows.Forms.Form, ITranslatable, IData4WorksheetUC, IData4ChartUC, IData43BMatrixUC, IData4UC, IUCWindowManager
    {

        private IpccSubcategoryTable scTable;
        private Utilities util = Utilities.Instance;
        private ITranslator translator;
        /// <summary>
        /// Creates UCs on demand through UCSimpleFactory and keeps them by worksheet key. It is
        /// assigned in FormWorksheets_Load, so handlers that use it must not run before then.
        /// </summary>
        private UCManager<IFormWorksheetUC> ucManager;
        /// <summary>
        /// Set while cbxTier is reverted in code, so that change is not taken as a tier choice by
        /// the user.
        /// </summary>
        private bool tierChangeEventBlocked;
        /// <summary>
        /// Set while tabs are hidden in bulk, so the selection changes this causes do not activate
        /// UCs.
        /// </summary>
        private bool blockSelectedTabChangedEvent;
        /// <summary>
        /// Kept so that the same delegate instance can be removed on close; a new lambda would not
        /// match it.
        /// </summary>
        private Action<Language> languageChangedHandler;

        private SharedItems ShrItems { get; set; }

        private EventDistributor EventDistributor { get; set; }

        private Data4WasteUC CtrlData4WasteUC { get; set; }

        private Data4HWPUC CtrlData4HWPUC { get; set; }

        private ITranslator Translator
        {
            get { return translator; }
            set { translator = value; }
        }

        /// Creates a new instance of the FormWorksheets IPCCForm class.
        ///

        public FormWorksheets()
        {
            // set cursor from striped line to hourglass
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Load any needed initial settings
            InitializeComponent();

            // ShrItems must be set before the subscriptions below use it. Every event subscribed
            // here is removed again in FormWorksheets_FormClosed. The publishers are shared
            // objects whose handler lists would otherwise still reference this form.
            ShrItems = SharedItems.Instance;
            EventDistributor = new EventDistributor(); 

            // Create event handler binds for handling certain events that require attention

            // Create an even handler for the BeforeLogout event.  This way we can catch
            // the event and see to it that all changes are saved before the user
            // the user object is destroyed
            Program.currentUser.BeforeUserLogout += new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);

            // Create an even handler for the InventoryYearChanged event.  This is similar
            // to the one above, but handles things when the user switches from one
            // inventory year to another
            ShrItems.CurrentInventory.InventoryYearChanged += new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);

            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;

            //handle application preferences when they are reset
            Program.frmPreferences.AppPreferencesChanged += new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged_new);

            ShrItems.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ShrItems_PropertyChanged);
            ShrItems.GwpType.GwpTypeChanged += new GwpType.GwpTypeChangedEventHandler(GwpType_GwpTypeChanged);

            // initialize blank data table for datasource
            util.initDataTable();

            Translator = Program.Translator;

            // Update the text labels on the form based upon the given language selection
            // Event Handler to change lables on the Worksheetpanel using a different Language.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;

            // EventDistributor passes preference and language changes on to every UC created with
            // it.
            Program.frmPreferences.AppPreferencesChanged += new FormPreferences.AppPreferencesChangedEventHandler(EventDistributor.OnAppPreferencesChanged);
            languageChangedHandler = (language) => { EventDistributor.OnLanguageChanged(Program.LanguageManager, new LanguageArgs { Language = language }); };
            Program.LanguageManager.AfterLanguageChange += languageChangedHandler;

            UltraUtilities.ApplyStyle2Grid(comEmissionFactors, null);

        }

        #region GUI event handling

        /// <summary>
        /// When the database connection closes and the selected UC's grid has a dirty row, its
        /// pending input is discarded without asking. An edited cell is cancelled, and a new row is
        /// deleted or an existing row restored. The form then closes.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            var control = getSelectedUC();
            if (control is IWorksheetUC)
            {
                IWorksheetUC wUC = (IWorksheetUC)control;
                if (wUC.Grid != null && (wUC.Grid.CurrentState & UltraGridState.RowDirty) == UltraGridState.RowDirty)
                {
                    if ((wUC.Grid.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit)
                        wUC.Grid.ActiveCell.CancelUpdate();
                    if ((wUC.Grid.CurrentState & UltraGridState.AddRow) == UltraGridState.AddRow)
                    {
                        if (wUC.Grid.ActiveRow.IsAddRow)
                            wUC.Grid.ActiveRow.Delete(false);
                    }
                    else
                        wUC.Grid.ActiveRow.CancelUpdate();
                }
            }

            Close();

        }

        /// <summary>
        /// Order matters here. The gas list is bound and the tree built before ucManager exists,
        /// and ucManager must exist before a node is activated, because activation creates UCs
        /// through it. Auto-navigation restores the category saved by treeCategories_AfterActivate,
        /// which runs as soon as ActiveNode is set.
        /// </summary>
        private void FormWorksheets_Load(object sender, EventArgs e)
        {
            // set language
            OnChangeLanguage(Program.LanguageManager.SelectedLanguage);

            initChart(chartWorksheet);
            BindingSource bsGases = new BindingSource();
            FillGases(bsGases);
            comGasWTS.DataSource = bsGases;

            // Add Tree level base nodes and make them look nice
            CreateCategoryTree();
            if (Properties.Settings.Default.ExpandWorksheetsTree) treeCategories.ExpandAll();

            ucManager = new UCManager<IFormWorksheetUC>();
            ucManager.UCSimpleFactory = UCSimpleFactory;

            if (Properties.Settings.Default.AutoNavigateToLastVisitedIpccCategory)
            {
                UltraTreeNode node = treeCategories.GetNodeByKey(Properties.Settings.Default.LastVisitedIpccCategory);
                if (node != null)
                {
                    treeCategories.ActiveNode = node;
                    node.Selected = true;
                    treeCategories.ActiveNode.BringIntoView();
                }        
            }
    
        }

  
        private void FormWorksheets_Shown(object sender, EventArgs e)
        {
            // this operation must be after all commands which affect form size
            if (Properties.Settings.Default.OpenWorksheetsMaximized)
            {
                // Mono only asks a window manager to maximize; where none runs (Xvfb) the window takes the screen itself.
                Bounds = Screen.FromControl(this).WorkingArea;
                WindowState = FormWindowState.Maximized;
            }

            // chage mouse cursor to default
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        ///
        /// If there is unsaved data, checks with the user to see if they want to save the data
        ///

        private void FormWorksheets_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing asks only when the selected UC's grid is in edit mode or has a dirty row. On
            // Yes the pending changes are discarded, a new row deleted or an existing row
            // restored, and closing goes on. No and Cancel both keep the form open.
            if (tab.SelectedTab == null) return;

            var control = getSelectedUC();
            if (control is IWorksheetUC)
            {
                IWorksheetUC wUC = (IWorksheetUC)control;
                if (wUC.Grid != null && UltraUtilities.GridInEditOrRowDirty(wUC.Grid))
                {
                    DialogResult dr = MessageBox.Show(tab.SelectedTab.Text + " - " + getText(129), getText(122), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                    if (dr == System.Windows.Forms.DialogResult.Yes)
                    {
                        // batch-update wasn't managed
                        if (UltraUtilities.GridInEdit(wUC.Grid))
                            wUC.Grid.ActiveCell.CancelUpdate();

                        if (wUC.Grid.ActiveRow.IsAddRow)
                            wUC.Grid.ActiveRow.Delete(false);
                        else
                            wUC.Grid.ActiveRow.CancelUpdate();
                    }
                    else
                        e.Cancel = true;
                }

            }
        }

        ///
        /// Detaches event handlers and deactivates all worksheet controls
        ///

        private void FormWorksheets_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Each -= builds a new delegate for the same method and target. That removes the
            // earlier subscription, because delegates compare equal by target and method.
            Program.currentUser.BeforeUserLogout -= new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);
            ShrItems.CurrentInventory.InventoryYearChanged -= new Inventory.InventoryYearEventHandler(currentInventory_InventoryYearChanged);
            ShrItems.GwpType.GwpTypeChanged -= new GwpType.GwpTypeChangedEventHandler(GwpType_GwpTypeChanged);
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            Program.frmPreferences.AppPreferencesChanged -= new FormPreferences.AppPreferencesChangedEventHandler(frmPreferences_AppPreferencesChanged_new);
            ShrItems.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(ShrItems_PropertyChanged);
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
            Program.frmPreferences.AppPreferencesChanged -= new FormPreferences.AppPreferencesChangedEventHandler(EventDistributor.OnAppPreferencesChanged);
            Program.LanguageManager.AfterLanguageChange -= languageChangedHandler;
            // we need to close all opened conversion shema databases
            foreach (UltraTab ult in tab.Tabs)
            {
                // Every UC with a tab page gets OnUCDeactivate, not only the selected one.
                var uc = findIFormWorksheetUC(ult.TabPage.Controls);
                if (uc != null)
                    uc.OnUCDeactivate();
            }
        }

        /// <summary>
        /// Changes from any sender other than FormPreferences are ignored. Every UC created so far
        /// is restyled, grids and charts alike, along with the drop-down and the shared chart. The
        /// series is refilled only while a tab is selected.
        /// </summary>
        private void frmPreferences_AppPreferencesChanged_new(object sender, AppPreferencesChangedEventArgs args)
        {
            if (sender is FormPreferences)
            {
                // apply to all controls, there is no guarantee that all worksheets are initialized
                foreach (IFormWorksheetUC uc in ucManager.Values)
                {
                    if (uc is IWorksheetUC)
                        UltraUtilities.ApplyStyle2Grid(((IWorksheetUC)uc).Grid, args);
                    else if (uc is IChartUC)
                        initChart(((IChartUC)uc).Chart);
                    else if (uc is I3BMatrixUC)
                        UltraUtilities.ApplyStyle2Grid(((I3BMatrixUC)uc).Grid, args);
                }
                UltraUtilities.ApplyStyle2Grid(comEmissionFactors, args);

                // this chart is accessible from many worksheets
                initChart(chartWorksheet);

                // refresh chart if needed
                if (tab.SelectedTab != null)
                    util.TimeSeriesTable.FillData(ShrItems.IpccCategory.IpccCode, ShrItems.Gas);

            }

        }


        ///
        /// Checks unsaved changes before the user logs out
        ///

        private void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
        {
            // Before logout the same prompt runs as on closing. No or Cancel sets CancelLogout and
            // keeps the form open; otherwise the form closes itself.
            var control = getSelectedUC();
            if (control is IWorksheetUC)
            {
                IWorksheetUC wUC = (IWorksheetUC)control;
                if (wUC.Grid != null && UltraUtilities.GridInEditOrRowDirty(wUC.Grid))
                {
                    DialogResult dr = MessageBox.Show(tab.SelectedTab.Text + " - " + getText(129), getText(122), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                    if (dr == System.Windows.Forms.DialogResult.Yes)
                    {
                        // batch-update wasn't managed
                        if (UltraUtilities.GridInEdit(wUC.Grid))
                            wUC.Grid.ActiveCell.CancelUpdate();

                        if (wUC.Grid.ActiveRow.IsAddRow)
                            wUC.Grid.ActiveRow.Delete(false);
                        else
                            wUC.Grid.ActiveRow.CancelUpdate();
                    }
                    else
                    {
                        // User has cancelled the close event
                        args.CancelLogout = true;
                        return;
                    }
                }
            }

            Close();
        }

        private void GwpType_GwpTypeChanged(object sender, EventArgs args)
        {
            if (tab.SelectedTab != null)
            {
                RefreshActualWorksheet();
            }
        }

        /// <summary>
        /// Reloads only while a tab is selected, and ignores the change while InventoryId is -1.
        /// </summary>
        private void currentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
        {
            if (ShrItems.CurrentInventory.InventoryId == -1) return;

            if (tab.SelectedTab != null)
            {
                RefreshActualWorksheet();
            }
        }

        private void ShrItems_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Country":
                    // Only a Country change to a code other than 000 reloads the worksheet; other
                    // property names are ignored.
                    if (ShrItems.Country.Code != "000")
                    {
                        // Refresh the datatable and the screen
                        RefreshActualWorksheet();
                    }
                    break;
            }

        }

        private void treeCategories_BeforeActivate(object sender, CancelableNodeEventArgs e)
        {
            var control = getSelectedUC();
            if (control is IWorksheetUC)
            {
                IWorksheetUC wUC = (IWorksheetUC)control;
                // Unlike the other prompts, this one tests only for a dirty row, not for edit
                // mode. No or Cancel cancels the node change.
                if (wUC.Grid != null && UltraUtilities.GridRowDirty(wUC.Grid))
                {
                    DialogResult dr = MessageBox.Show(tab.SelectedTab.Text + " - " + getText(129), getText(122), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                    if (dr == System.Windows.Forms.DialogResult.Yes)
                    {
                        // batch-update wasn't managed
                        if (UltraUtilities.GridInEdit(wUC.Grid))
                            wUC.Grid.ActiveCell.CancelUpdate();

                        if (wUC.Grid.ActiveRow.IsAddRow)
                            wUC.Grid.ActiveRow.Delete(false);
                        else
                            wUC.Grid.ActiveRow.CancelUpdate();
                    }
                    else
                        e.Cancel = true;
                }
            }
        }

        private void treeCategories_AfterActivate(object sender, NodeEventArgs e)
        {
            // Handles a newly activated category. It stores and saves the category, resets the
            // panels and the tier combo, clears the shared tables and loads the guideline text. It
            // then checks where data lies and creates the UCs. Finally it shows messages, the
            // time-series tab alone, or the worksheet tabs.
            if (e.TreeNode == null) return;

            // a new category, keep IPCC category code & name in shared data
            ShrItems.IpccCategory = Managers.MngIpccCategory.GetItem(e.TreeNode.Key);
            // The time series pane names the category at once, also where the rules below stop early.
            this.ultraDockManager1.ControlPanes["time_series"].Text = string.Format("{0} - {1}", ShrItems.IpccCategory.IpccCode, getText(156));

            // Saved at once, so the next load can return here when auto-navigation is on.
            Properties.Settings.Default.LastVisitedIpccCategory = e.TreeNode.Key;
            Properties.Settings.Default.Save();

            SelectedTabChangedEventArgs arg = null;

            bool hasDataAtDisaggregatedLevel = false;
            bool hasDataAtAggregatedLevel = false;
            pnlWorksheetRemark.Enabled = false;
            pnlWTS.Enabled = false;

            pnlWorksheet.Visible = true;
            // The handler is removed while the combo is refilled, so setting SelectedItem does not
            // start a tier change. It is added back only when tiers exist; because it was removed
            // first, it is never attached twice.
            cbxTier.SelectedIndexChanged -= cbxTier_SelectedIndexChanged;
            cbxTier.Items.Clear();
            if (ShrItems.IpccCategory.AvailableTiers.Count > 0)
            {
                pnlWorksheet.Panel1Collapsed = false;
                pnlWorksheet.Panel1.Show();
                //fill cbx with available tiers
                cbxTier.Items.AddRange(ShrItems.IpccCategory.AvailableTiers.ToArray());
                cbxTier.SelectedItem = ShrItems.IpccCategory.CurrentTier;
                cbxTier.SelectedIndexChanged += cbxTier_SelectedIndexChanged;
            }
            else
            {
                pnlWorksheet.Panel1Collapsed = true;
                pnlWorksheet.Panel1.Hide();
            }

            // The previous category's tables are cleared before the new worksheets are set up.
            util.DataTable.Clear();
            util.EFTable.Clear();
            uftGuidelinesText.Value = new IPCCGuidelinesInfoText(ShrItems.IpccCategory).Value;
            try
            {
                // A failure here hides the tabs, reports the error and ends the activation.
                hasDataAtDisaggregatedLevel = ShrItems.IpccCategory.HasDataAtDisaggregatedLevel();
                hasDataAtAggregatedLevel = ShrItems.IpccCategory.HasDataAtAggregatedLevel();
            }
            catch (Exception err)
            {
                tab.Visible = false;
                MessageBox.Show(getText(132) + " " + getText(90) + " " + err.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // walk through worksheets
            foreach (string wName in ShrItems.IpccCategory.Worksheets)
            {
                // a new worksheet, keep worksheet name in shared data
                ShrItems.Worksheet = wName;
                // A UC is requested for each worksheet of the category. ShrItems.Worksheet is set
                // before each request and ends up holding the last name.
                ucManager.findOrCreateUCByKey(wName);
            }

            // For a category that is not final, lower-level data gives a notice, and data at this
            // level hides the tabs and stops. With lower-level data or no worksheets, only the
            // time-series tab is shown.
            if (!ShrItems.IpccCategory.IsFinal)
            {
                if (hasDataAtDisaggregatedLevel) MessageBox.Show(getText(133), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);

                if (hasDataAtAggregatedLevel)
                {
                    tab.Visible = false;
                    MessageBox.Show(getText(134), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (hasDataAtDisaggregatedLevel || ShrItems.IpccCategory.Worksheets.Count == 0)
                {
                    // Tabs are hidden only when the selected tab is not already time_series, with
                    // tab events blocked meanwhile.
                    blockSelectedTabChangedEvent = true;
                    // deactivate all tabs
                    if (tab.SelectedTab != null && tab.SelectedTab.Key != "time_series")
                        foreach (UltraTab ult in tab.Tabs)
                            ult.Visible = false;

                    blockSelectedTabChangedEvent = false;

                    // thene create time_series userControl
                    ucManager.findOrCreateUCByKey("time_series");

                    // activate tab before and send event
                    tab.Visible = true;
                    tab.Tabs["time_series"].Visible = true;
                    arg = new SelectedTabChangedEventArgs(tab.Tabs["time_series"], null);
                    // The handler is called directly with the time_series tab, so its chart UC is
                    // activated here.
                    if (arg != null) tab_SelectedTabChanged(this, arg);
                    return;
                }
            }
            else if (hasDataAtAggregatedLevel)
            {
                tab.Visible = false;
                MessageBox.Show(getText(134), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Hiding every tab can move the selection; the flag keeps those moves from activating
            // UCs.
            blockSelectedTabChangedEvent = true;

            // deactivate all tabs to be able to activate tab before sending event
            foreach (UltraTab ult in tab.Tabs)
                ult.Visible = false;

            // reactivate tab in order to take some next actions
            blockSelectedTabChangedEvent = false;

            bool setActiveWorksheet = false;
            if (ShrItems.IpccCategory.Worksheets.Count > 0)
            {
                foreach (string w in ShrItems.IpccCategory.Worksheets)
                {
                    // ShrItems.Worksheet is set to the first worksheet listed.
                    if (!setActiveWorksheet)
                    {
                        ShrItems.Worksheet = w;
                        setActiveWorksheet = true;
                    }
                    tab.Tabs[w].Visible = true;
                    var dynESU = findDynamicLabelUC(tab.Tabs[w].TabPage.Controls);
                    // UCs implementing IDynamicLabel set their caption from the category.
                    if (dynESU != null)
                        tab.Tabs[w].Text = dynESU.GetLabel(ShrItems.IpccCategory);
                }
                tab.Visible = true;

                // The panels are enabled when the currently selected UC is a grid or matrix UC.
                // tab_SelectedTabChanged sets them again for the tab selected below.
                if (getSelectedUC() is IWorksheetUC || getSelectedUC() is I3BMatrixUC)
                {
                    pnlWorksheetRemark.Enabled = true;
                    pnlWTS.Enabled = true;
                }
                UltraTab prevTab = null;
                UltraTab firstTab = null;
                // Tabs are placed in the order of the category's worksheet list, each after the
                // previous one. The first becomes selected, which raises tab_SelectedTabChanged
                // when the selection changes.
                foreach (string w in ShrItems.IpccCategory.Worksheets)
                {
                    if (tab.Tabs.Exists(w))
                    {
                        tab.Tabs[w].Reposition(prevTab, RelativePosition.AfterTarget);
                        if (prevTab == null) firstTab = tab.Tabs[w];
                        prevTab = tab.Tabs[w];
                    }
                }
                // set active to first tab before sending event
                if (firstTab != null)
                    tab.SelectedTab = firstTab;
            }
            else
                tab.Visible = false;

        }

        private void cbxTier_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A tier change accepted by the category activates the current tree node again by
            // clearing and then restoring ActiveNode, which rebuilds the tabs. A refused change
            // puts the combo back on the current tier, and tierChangeEventBlocked stops this
            // handler from reacting to that reset.
            if (tierChangeEventBlocked)
                return;
            if (!(cbxTier.SelectedItem is Tier))
                return;
            if (ShrItems.IpccCategory.ChangeTier((Tier)cbxTier.SelectedItem))
            {
                var act = treeCategories.ActiveNode;
                treeCategories.ActiveNode = null;
                treeCategories.ActiveNode = act;
            }
            else
            {
                tierChangeEventBlocked = true;
                cbxTier.SelectedItem = ShrItems.IpccCategory.CurrentTier;
                tierChangeEventBlocked = false;
            }
        }

        // Worksheet Notes Panel

        private void txtWorksheetRemark_Validating(object sender, CancelEventArgs e)
        {
            if (tab.SelectedTab == null) return;

            // On leaving the remark box, the text with apostrophes turned into backticks is
            // compared with the stored remark. Only a difference leads to a Yes/No question, and
            // Yes saves the text. Errors are shown and not rethrown, and Validating is never
            // cancelled here.
            if (txtWorksheetRemark.Text.Replace("'", "`") != util.DataTable.WorksheetRemark)
            {
                DialogResult dr = MessageBox.Show(getText(136), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        util.DataTable.WorksheetRemark = txtWorksheetRemark.Text;
                        util.DataTable.SaveWorksheetRemark();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(getText(137) + " " + getText(90) + " " + ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void btnWorksheetRemarkSave_Click(object sender, System.EventArgs e)
        {
            // Saves the remark without asking; a tab must be selected.
            if (tab.SelectedTab == null) return;

            try
            {
                util.DataTable.WorksheetRemark = txtWorksheetRemark.Text;
                util.DataTable.SaveWorksheetRemark();
            }
            catch (Exception ex)
            {
                MessageBox.Show(getText(137) + " " + getText(90) + " " + ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Disabling the remarks panel, as tab_SelectedTabChanged does for the chart tab, empties
        /// the text box. A modal box disables the whole form under Mono; that leaves the text.
        /// </summary>
        private void panel2_EnabledChanged(object sender, System.EventArgs e)
        {
            if (!pnlWorksheetRemark.Enabled && Enabled)
            {
                txtWorksheetRemark.Text = "";
            }
        }

        ///
        /// Tab Events
        ///

        private void tab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // Sets up the newly selected tab according to the UC's type; the flag lets bulk tab
            // hiding pass without effect. Grid UCs get a fresh data table and EF table before
            // OnUCActivate, which needs them ready. The chart UC disables both panels, which
            // clears the chart. Matrix, waste and HWP UCs have their data table filled and their
            // remark loaded here, and the time-series panel stays off for waste and HWP.
            if (blockSelectedTabChangedEvent) return;

            // Nothing to do if no tabs are selected
            if (e.Tab == null || e.Tab.TabPage == null || e.Tab.TabPage.Controls == null || e.Tab.TabPage.Controls.Count == 0)
                return;

            IFormWorksheetUC ifws = getSelectedUC();
            if (ifws is IWorksheetUC)
            {
                // The chart UC does not need IPCC category
                ShrItems.Worksheet = e.Tab.Key;

                // propagate the event to UC
                ifws.SubCategory = ShrItems.IpccCategory.FullName;

                // initialize data table class object
                InitializeDataTable_New(e.Tab.Key);

                // initialize emission factor data table
                InitializeEfTable(e.Tab.Key);

                // chart
                pnlWorksheetRemark.Enabled = true;
                pnlWTS.Enabled = true;
                ifws.OnUCActivate();
            }
            // no additional action is needed here
            else if (ifws is IChartUC)
            {
                // disable controls
                pnlWorksheetRemark.Enabled = false;
                pnlWTS.Enabled = false;
                ((IChartUC)ifws).OnUCActivate();

            }
            else if (ifws is I3BMatrixUC)
            {
                // The chart UC does not need IPCC category
                ShrItems.Worksheet = e.Tab.Key;

                // initialize data table class object
                InitializeDataTable_New(e.Tab.Key);

                //fill with data
                util.DataTable.FillData();

                txtWorksheetRemark.Text = util.DataTable.WorksheetRemark;

                // chart
                pnlWorksheetRemark.Enabled = true;
                pnlWTS.Enabled = true;
                ifws.SubCategory = ShrItems.IpccCategory.FullName;
                ifws.OnUCActivate();
            }
            // waste category
            else if (ifws is IWasteWorksheetUC || ifws is IHWPWorksheetUC)
            {
                // The chart UC does not need IPCC category
                ShrItems.Worksheet = e.Tab.Key;

                // initialize data table class object
                InitializeDataTable_New(e.Tab.Key);

                //fill with data
                util.DataTable.FillData();

                //Load Worksheet Remark if present
                txtWorksheetRemark.Text = util.DataTable.WorksheetRemark;

                // chart
                pnlWorksheetRemark.Enabled = true;
                pnlWTS.Enabled = false;
                ifws.OnUCActivate();
            }

            // Runs for every UC type, including when no branch matched.
            refreshInventoryYearLabel(getSelectedUC() as Control);
        }

        private void tab_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
        {

            // Leaving a tab whose grid is in edit mode or has a dirty row asks first. Yes discards
            // the changes and lets the switch go on; No and Cancel keep the current tab.
            var control = getSelectedUC();
            if (control is IWorksheetUC)
            {
                IWorksheetUC wUC = (IWorksheetUC)control;
                if (wUC.Grid != null && UltraUtilities.GridInEditOrRowDirty(wUC.Grid))
                {
                    DialogResult dr = MessageBox.Show(tab.SelectedTab.Text + " - " + getText(129), getText(122), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                    if (dr == System.Windows.Forms.DialogResult.Yes)
                    {
                        // batch-update wasn't managed
                        if (UltraUtilities.GridInEdit(wUC.Grid))
                            wUC.Grid.ActiveCell.CancelUpdate();

                        if (wUC.Grid.ActiveRow.IsAddRow)
                            wUC.Grid.ActiveRow.Delete(false);
                        else
                            wUC.Grid.ActiveRow.CancelUpdate();
                    }
                    else
                        e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Disabling clears the data source so no old series is kept. Enabling only shows the
        /// chart; the FillData methods bind it again. A modal box disables the whole form under
        /// Mono; that leaves the chart bound.
        /// </summary>
        private void panel3_EnabledChanged(object sender, EventArgs e)
        {
            if (!pnlWTS.Enabled && Enabled)
            {
                chartWorksheet.DataSource = null;
                chartWorksheet.Visible = false;
                return;
            }
            chartWorksheet.Visible = true;
        }

        private void comGasWTS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo must hold Gas items. The chart's single column is labelled with the gas
            // formula and the title with the gas name. The series is then refilled for the
            // category and the gas.
            Gas g = (Gas)comGasWTS.SelectedItem;
            // if no data sources are available, do nothing
            if (util.TimeSeriesTable == null || ShrItems.IpccCategory == null) return;

            // ok, data is available
            chartWorksheet.Data.SetColumnLabels(new string[] { g.Formulae });
            chartWorksheet.TitleTop.Text = g.ToString() + " " + getText(138);
            util.TimeSeriesTable.FillData(ShrItems.IpccCategory.IpccCode, g);
        }

        // Opens new form - form with uncertanity analysis
        private void btnUncertainties_Click(object sender, System.EventArgs e)
        {
            // The uncertainty form gets the selected tab key and category, plus the fuel type and
            // gas when the UC offers them.
            IFormWorksheetUC control = getSelectedUC();
            if (control == null) return;

            FormUncertainty uncertainty = new FormUncertainty();
            uncertainty.Worksheet = tab.SelectedTab.Key;
            uncertainty.IpccCategory = ShrItems.IpccCategory;
            uncertainty.MngGas = MngGas;
            IFuelTypeControl fuelTypeControl = control as IFuelTypeControl;
            if (fuelTypeControl != null && fuelTypeControl.BSFuelTypes.Current is FuelType)
                uncertainty.FuelType = (FuelType)fuelTypeControl.BSFuelTypes.Current;
            IGasControl gasControl = control as IGasControl;
            if (gasControl != null)
                uncertainty.SelectedGas = gasControl.SelectedGas;

            uncertainty.ShowDialog(this);
        }

        private void uc_SelectedGasChanged(object sender, GasArgs e)
        {
            // The shared gas follows the UC even when it is null. The combo follows only a
            // non-null gas, and changing it refills the series.
            ShrItems.Gas = e.SelectedGas;
            if (e.SelectedGas != null)
                comGasWTS.SelectedItem = e.SelectedGas;
        }

        private void uc_SelectedCategoryChanged(object sender, MultiCategoryUCArgs e)
        {
            // The time-series pane is renamed and refilled for the category the UC now shows,
            // which can differ from the tree's category.
            this.ultraDockManager1.ControlPanes["time_series"].Text = string.Format("{0} - {1}", e.IpccCode, getText(156));
            util.TimeSeriesTable.FillData(e.IpccCode, ShrItems.Gas);
        }

        #endregion GUI event handling

        #region Translation

        public void OnChangeLanguage(Language toLng)
        {
            // The pane keys must match the keys set in InitializeComponent. Calling
            // tab_SelectedTabChanged with the current tab activates its UC again; before any tab
            // is selected, the handler returns at once.
            this.ultraDockManager1.ControlPanes["treeCategories"].Text = getText(153);
            this.ultraDockManager1.ControlPanes["uftGuidelinesText"].Text = getText(154);
            this.ultraDockManager1.ControlPanes["pnlWorksheetRemark"].Text = getText(155);
            this.ultraDockManager1.ControlPanes["time_series"].Text = getText(156);
            btnWorksheetRemarkSave.Text = getText(571);
            lblGasWTS.Text = getText(247);
            lblNoSheet.Text = getText(1320);
            lblNoSheetInfo.Text = getText(1321);
            tab_SelectedTabChanged(this, new SelectedTabChangedEventArgs(tab.SelectedTab, tab.SelectedTab));
        }

        public string getText(int id)
        {
            try
            {
                // A missing translation gives the exception message as the text instead of an
                // exception.
                return Translator.getTextByID(id);
            }
            catch (TranslationException ex)
            {
                return ex.Message;
            }
        }

        public string getText(Control ctrl)
        {
            try
            {
                // The path loses its .pnlWorksheet. segment, so A.pnlWorksheet.B becomes A.B.
                // Controls inside the split container are therefore looked up as if placed
                // directly under its parent.
                string path = UltraUtilities.getFullPath(ctrl);
                if (path != null)
                    path = path.Replace(".pnlWorksheet.", ".");
                return Translator.getTextByCtrlName(path);
            }
            catch (TranslationException ex)
            {
                return ex.Message;
            }
        }

        #endregion Translation
    }
}
