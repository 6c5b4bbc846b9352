/*
 * Shows two key category analysis user controls, a level one and a trend one, as tabs of one tab
 * control, each with a grid that can be exported to Excel. The constructor subscribes to
 * application-wide events, and Form_FormClosed removes each of those subscriptions. Form_Load asks
 * the UC manager to find or create both controls; the manager builds them through UCSimpleFactory,
 * which adds each one to its own tab and hooks its grid handlers. Before the tab changes, the form
 * closes or the user logs out, the active grid is checked for pending edits and the user chooses
 * whether to discard them. Language changes relabel the buttons and tab captions, then go to every
 * UC through the shared EventDistributor.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using PRILANIX.Properties;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Excel;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using PRILANIX.Forms.ReferenceApproach;

namespace PRILANIX
{
    public partial class FormKeyCategoryAnalysis : Form, ITranslatable
    {
        /// <summary>
        /// Singleton shared data. Its CurrentInventory is both the source of the year-change event
        /// and the place where the loaded inventory id is read.
        /// </summary>
        private SharedItems ShrItems;

        /// <summary>
        /// Holds the created UCs by key. getSelectedUC looks them up by the active tab's key, which
        /// setAndAdd2Tab takes from the control's Name, so a UC is only found if its Name equals
        /// the key it was created under.
        /// </summary>
        private UCManager<IUCKeyCategoryAnalysis> ucManager { get; set; }

        /// <summary>
        /// One distributor shared by every UC built in UCSimpleFactory; it forwards preference
        /// changes and language changes to them.
        /// </summary>
        private EventDistributor EventDistributor { get; set; }

        private ITranslator Translator { get; set; }

        /// <summary>
        /// Used only by the grid mouse enter and leave handlers to show and hide cell tooltips.
        /// </summary>
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager TooltipMng { get; set; }

        #region Constructor

        /// <summary>
        /// The wait cursor set here stays until Form_Shown resets it. Every event subscribed below
        /// has a matching removal in Form_FormClosed. A new subscription needs its removal there
        /// too, or the long-lived publisher keeps holding a reference to the closed form.
        /// </summary>
        public FormKeyCategoryAnalysis()
        {
            //Start the waiting cursor
            Cursor.Current = Cursors.WaitCursor;

            //Init the form
            InitializeComponent();

            //Getting reference to the singleton class containing some shared data
            this.ShrItems = SharedItems.Instance;

            //Get translator
            Translator = Program.Translator;

            //Initialize the tooltip manager
            TooltipMng = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager();

            //Init the EventDistributor
            EventDistributor = new EventDistributor();

            //Registering the application preferences changed event
            Program.frmPreferences.AppPreferencesChanged +=
                new FormPreferences.AppPreferencesChangedEventHandler(EventDistributor.OnAppPreferencesChanged);

            //Registering the language changed event
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;

            //Registering the on connection close
            DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);

            //Hook on the user logout event
            Program.currentUser.BeforeUserLogout += new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);

            //Monitor the inventory year change
            ShrItems.CurrentInventory.InventoryYearChanged +=
                 new Inventory.InventoryYearEventHandler(CurrentInventory_InventoryYearChanged);

            //Initialize the UC(s) Manager
            ucManager = new UCManager<IUCKeyCategoryAnalysis>();
            // Must be set before Form_Load calls findOrCreateUCByKey, since that call builds the
            // UCs through this factory.
            ucManager.UCSimpleFactory = UCSimpleFactory;
        }

        /// <summary>
        /// Closing here still runs Form_FormClosing, so the user may be asked about pending grid
        /// edits first.
        /// </summary>
        void DatabaseManager_OnConnectionClosed()
        {
            // Close the fore currently being used
            this.Close();
        }

        /// <summary>
        /// An InventoryId of -1 means no inventory is loaded. Otherwise RefreshUCData reloads only
        /// the UCs that had already loaded their data.
        /// </summary>
        private void CurrentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args)
        {
            // If there is no loaded inventory, nothing to do
            if (ShrItems.CurrentInventory.InventoryId == -1)
                return;

            // Reload the data of the current emission in use
            RefreshUCData();
        }

        private void currentUser_BeforeUserLogout(object sender, UserEventArgs args)
        {
            // Get current UC
            //
            IUCKeyCategoryAnalysis selectedUC = getSelectedUC();
            // With no active UC there is nothing to check, so the form closes without a prompt.
            if ( selectedUC == null )
            {
                Close();
                return;
            }
            //
            if ( selectedUC.Grid != null && UltraUtilities.GridInEditOrRowDirty( selectedUC.Grid ) )
            {
                // Only Yes discards the pending cell and row edits and lets the logout go on; No
                // and Cancel both veto it.
                DialogResult res = MessageBox.Show( tab.SelectedTab.Text + " - " + getText( 129 ), getText( 122 ), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk );
                if ( res == DialogResult.Yes )
                {		// YES
                    // Cancel active cell value, if any
                    if ( UltraUtilities.GridInEdit( selectedUC.Grid ) )
                        selectedUC.Grid.ActiveCell.CancelUpdate();
                    //
                    // Cancel active record
                    selectedUC.Grid.ActiveRow.CancelUpdate();
                }
                else
                {
                    // Setting CancelLogout tells the publisher to stop the logout, and the form
                    // stays open.
                    args.CancelLogout = true;
                    return;
                }
            }
            // Close runs Form_FormClosing, which repeats the dirty-grid check on the selected UC.
            Close();
        }

        #endregion

        #region Event(s)

        /// <summary>
        /// Creates both UCs up front, each on its own tab, so later loops over tab.Tabs reach them
        /// both.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            // Create the UCs if not already done
            //
            ucManager.findOrCreateUCByKey("ucKCA1Level");
            ucManager.findOrCreateUCByKey("ucKCA1Trend");

            // Select first tab
            if (tab.Tabs["ucKCA1Level"] != null)
                tab.Tabs["ucKCA1Level"].Selected = true;
        }

        /// <summary>
        /// Ends the wait cursor that the constructor started.
        /// </summary>
        private void Form_Shown(object sender, EventArgs e)
        {
            // Reset cursor
            Cursor.Current = Cursors.Default;
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With no selected tab there is no grid to check, so closing goes on.
            if ( tab.SelectedTab == null )
                return;

            // Get current UC
            //
            IUCKeyCategoryAnalysis selectedUC = getSelectedUC();
            if ( selectedUC == null )
                return;
            //
            if ( selectedUC.Grid != null && UltraUtilities.GridInEditOrRowDirty( selectedUC.Grid ) )
            {
                // Yes discards the edits and lets the form close; No or Cancel sets e.Cancel and
                // the form stays open.
                DialogResult res = MessageBox.Show( tab.SelectedTab.Text + " - " + getText( 129 ), getText( 122 ), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk );
                if ( res == DialogResult.Yes )
                {		// YES
                    // Cancel active cell value, if any
                    if ( UltraUtilities.GridInEdit( selectedUC.Grid ) )
                        selectedUC.Grid.ActiveCell.CancelUpdate();
                    //
                    // Cancel active record
                    selectedUC.Grid.ActiveRow.CancelUpdate();
                }
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Each removal passes a new delegate; this works because delegates with the same target
        /// and method compare equal.
        /// </summary>
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            //Un-Registering the application preferences changed event
            Program.frmPreferences.AppPreferencesChanged -=
                new FormPreferences.AppPreferencesChangedEventHandler(EventDistributor.OnAppPreferencesChanged);

            //Un-Registering the language changed event
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;

            //Un-Registering the on connection close
            DatabaseManager.Instance.OnConnectionClosed -= new Action(DatabaseManager_OnConnectionClosed);

            // Un-Hook the user logout event
            Program.currentUser.BeforeUserLogout -= new User.BeforeUserLogoutEventHandler(currentUser_BeforeUserLogout);

            //Un-Monitor the inventory year change
            ShrItems.CurrentInventory.InventoryYearChanged -=
                 new Inventory.InventoryYearEventHandler(CurrentInventory_InventoryYearChanged);

            // Call OnUCDeactivate() for each tab-page
            IUCKeyCategoryAnalysis uc;
            // Each tab page is searched for its UC, and every UC found gets OnUCDeactivate, not
            // only the one on the selected tab.
            foreach ( UltraTab tabPage in tab.Tabs )
            {
                uc = findUC( tabPage.TabPage.Controls );
                if ( uc != null )
                    uc.OnUCDeactivate();
            }
        }

        #region Set commun grid(s) handler(s)

        /// <summary>
        /// Called once for each UC from UCSimpleFactory, so each grid gets these handlers once. A
        /// UC with no grid is skipped.
        /// </summary>
        private void setCommonGridHandlers( UltraGrid grid )
        {
            if ( grid == null )
                return;

            grid.MouseEnterElement += new UIElementEventHandler( grid_MouseEnterElement );
            grid.MouseLeaveElement += new UIElementEventHandler( grid_MouseLeaveElement );
            grid.ClickCellButton += new CellEventHandler( grid_ClickCellButton );
        }

        /// <summary>
        /// Only a cell button in the "remark" column does anything; it opens the remark editor with
        /// the "documentation" argument.
        /// </summary>
        private void grid_ClickCellButton( object sender, CellEventArgs e )
        {
            UltraGrid gridSender = sender as UltraGrid;
            if ( gridSender == null )
                return;
            //
            if ( e.Cell.Column.Key == "remark" )
                UltraUtilities.EditRemark( gridSender, e.Cell, "documentation" );
        }

        private void grid_MouseLeaveElement( object sender, UIElementEventArgs e )
        {
            // Hides the tooltip without checking the sender, unlike the enter handler.
            UltraUtilities.HideCellToolTip (TooltipMng, e.Element);
        }

        /// <summary>
        /// The tooltip is shown only when the sender is an UltraGrid.
        /// </summary>
        private void grid_MouseEnterElement( object sender, UIElementEventArgs e )
        {
            UltraGrid gridSender = sender as UltraGrid;
            if ( gridSender == null )
                return;

            UltraUtilities.DisplayCellToolTip( TooltipMng, gridSender, e.Element );
        }

        #endregion

        #region Button(s) event

        /// <summary>
        /// Exports every tab, not only the selected one, into one workbook, with one worksheet for
        /// each UC.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            try {
                // Create save file dialog
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.AddExtension = true;
                sfd.DefaultExt = "xls";
                sfd.Filter = "Excel files (*.xls)|*.xls";
                sfd.OverwritePrompt = true;
                sfd.Title = getText( 1412 );
                // An empty saved directory falls back to the user's Personal (My Documents)
                // folder.
                if ( Properties.Settings.Default.InitialSaveFileDialogDirectory == "" )
                    sfd.InitialDirectory = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
                else
                    sfd.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;

                // Ask the user where to export the Excel file
                //
                DialogResult res = sfd.ShowDialog(this);
                // On cancel, a message is shown and nothing is written.
                if (res != DialogResult.OK)
                {
                    MessageBox.Show( getText( 1331 ), getText( 122 ), MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
                    return;
                }

                // Save the target directory in application settings,
                // to be able to preselect the same directory the next time.
                // So we can avoid having to navigate through the entire directories each time.
                //
                Properties.Settings.Default.InitialSaveFileDialogDirectory = System.IO.Path.GetDirectoryName( sfd.FileName );
                // The directory is saved before the export runs, so it is kept even if the export
                // fails.
                Properties.Settings.Default.Save();

                // Start the waiting cursor
                Cursor.Current = Cursors.WaitCursor;

                // Export data to an Excel workbook
                
                Workbook workbook = new Workbook();

                //Export each UC to a new worksheet named after the UC name
                //
                foreach(UltraTab tabPage in tab.Tabs){
                    // Tabs with no UC among their page's direct controls get no worksheet.
                    IUCKeyCategoryAnalysis uc = findUC(tabPage.TabPage.Controls);
                    if (uc != null){
                        string sheetName = uc.Caption;
                        // Excel limits sheet names to 31 characters and does not allow ':' in
                        // them. For example, a 40-character caption keeps its first 31 characters,
                        // and each colon in those becomes a space.
                        sheetName = sheetName.Substring(0, sheetName.Length > 31 ? 31 : sheetName.Length).Replace(":", " ");
                        Worksheet sheet = workbook.Worksheets.Add(sheetName);
                        // A UC whose tab was never opened may not have loaded yet; loading it here
                        // keeps its worksheet from being empty.
                        if (!uc.DataLoaded)
                            uc.LoadData();
                        excelExporter.Export(uc.Grid,sheet);
                    }
                }
                
                //Save the workbook
                workbook.Save( sfd.FileName );

                // Stop the waiting cursor
                Cursor.Current = Cursors.Default;

                // Ask the user for opening the generated Excel file
                res = MessageBox.Show( getText( 1334 ), getText( 122 ), MessageBoxButtons.YesNo, MessageBoxIcon.Question );
                if ( res == DialogResult.Yes )
                {
                    // Create the Process
                    System.Diagnostics.Process rPro = new System.Diagnostics.Process();
                    rPro.StartInfo.FileName = sfd.FileName;
                    // Shell execute opens the file with whatever program the system links to .xls
                    // files.
                    rPro.StartInfo.UseShellExecute = true;

                    // Open the Excel file
                    rPro.Start();
                }
            }
            catch ( Exception ex ) {
                // Stop the waiting cursor
                Cursor.Current = Cursors.Default;

                // Message Box
                MessageBox.Show( string.Format("{0} {1}", getText( 1335 ), ex.Message),
                                getText( 122 ), MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Reloads only the selected UC, and does so whether or not it was loaded before.
        /// </summary>
        private void btnRefreshData_Click(object sender, EventArgs e)
        {
            IUCKeyCategoryAnalysis uc = getSelectedUC();
            if ( uc == null )
                return;
            //
            uc.LoadData();
        }

        #endregion

        #region Tab event

        /// <summary>
        /// Checks the UC of the current active tab. Yes discards its edits and lets the tab change;
        /// No or Cancel sets e.Cancel and keeps the tab.
        /// </summary>
        private void tab_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
        {
            IUCKeyCategoryAnalysis uc = getSelectedUC();
            if ( uc == null )
                return;
            //
            if ( uc.Grid != null && UltraUtilities.GridInEditOrRowDirty( uc.Grid ) )
            {
                DialogResult res = MessageBox.Show( tab.SelectedTab.Text + " - " + getText( 129 ), getText( 122 ), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk );
                if ( res == DialogResult.Yes )
                {		// YES
                    // Cancel active cell value, if any
                    if ( UltraUtilities.GridInEdit( uc.Grid ) )
                        uc.Grid.ActiveCell.CancelUpdate();
                    //
                    // Cancel active record
                    uc.Grid.ActiveRow.CancelUpdate();
                } else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// After the switch, the UC of the newly active tab is told it is active.
        /// </summary>
        private void tab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            IUCKeyCategoryAnalysis uc = getSelectedUC();
            if ( uc == null )
                return;
            //
            uc.OnUCActivate();
        }

        #endregion

        #endregion

        #region UC Manager

        /// <summary>
        /// An unknown name throws, with the name given in the message. A known name yields a UC
        /// that is already placed on a tab and has its grid handlers hooked.
        /// </summary>
        private IUCKeyCategoryAnalysis UCSimpleFactory(string ucName)
        {
            // Create kategory analysis factory
            //
            IUCKeyCategoryAnalysis retUC = null;
            switch (ucName)
            {
                // Each UC gets its own new data object but shares the form's EventDistributor and
                // Translator.
                case "ucKCA1Level": retUC = new ucKCA1Level(new KCA1LevelData(), EventDistributor, Translator); break;
                case "ucKCA1Trend": retUC = new ucKCA1Trend(new KCA1TrendData(), EventDistributor, Translator); break;
            }
            if (retUC == null)
                throw new ArgumentNullException(string.Format("Unable to create UC {0}", ucName));
            
            // Add it onto the tab and events
            setAndAdd2Tab( retUC );
            
            // Set commun grid(s) handler(s)
            setCommonGridHandlers( retUC.Grid );
            
            // Return UC
            return retUC;
        }

        /// <summary>
        /// Wraps the UC in a new tab page, which starts far off-screen at -10000,-10000. The tab's
        /// key is the UC's Name, which getSelectedUC and OnChangeLanguage rely on, and its text is
        /// the UC caption. Dock is set to Fill after the UC is added to the page.
        /// </summary>
        private void setAndAdd2Tab( IUCKeyCategoryAnalysis uc )
        {
            UltraTabPageControl tabPage = new UltraTabPageControl();
            tabPage.Controls.Add( (UserControl)uc );
            tabPage.Location = new System.Drawing.Point( -10000, -10000 );
            //
            UltraTab tabPages  = new UltraTab();
            tabPages.Key = ((UserControl)uc).Name;
            tabPages.TabPage = tabPage;
            tabPages.Text = uc.Caption;
            tab.Controls.Add( tabPage );
            tab.Tabs.Add( tabPages );

            // Add tab content
            ((UserControl)uc).Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Returns null when there is no active tab, or when the manager has nothing under that
        /// tab's key.
        /// </summary>
        private IUCKeyCategoryAnalysis getSelectedUC()
        {
            if ( tab == null || tab.ActiveTab == null )
                return null;
            return ucManager.findUCByKey(tab.ActiveTab.Key);
        }

        /// <summary>
        /// Works only when the grid's direct parent is the UC; otherwise the 'as' cast gives null.
        /// </summary>
        private IUCKeyCategoryAnalysis getUCBySender( object sender )
        {
            // Get sender UC
            if ( sender is UltraGrid )
                return ((UltraGrid)sender).Parent as IUCKeyCategoryAnalysis;
            //
            return null;
        }

        #endregion

        /// <summary>
        /// Looks only at the direct children of the collection, with no search into nested
        /// controls. The first control that implements the interface is returned, or null if none
        /// does.
        /// </summary>
        private IUCKeyCategoryAnalysis findUC( Control.ControlCollection ctrlColl ) {
            foreach ( Control ctrl in ctrlColl ) {
                // The first UC found detemines the UC name sought
                if ( ctrl is IUCKeyCategoryAnalysis )
                    return (IUCKeyCategoryAnalysis)ctrl;
            }
            return null;
        }

        /// <summary>
        /// Skips UCs that have not loaded yet, so only data already on screen is reloaded.
        /// </summary>
        public void RefreshUCData()
        {
            // Get all UCs
            //
            IUCKeyCategoryAnalysis uc;
            foreach ( UltraTab tabPage in tab.Tabs ) {
                uc = findUC( tabPage.TabPage.Controls );
                if ( uc != null && uc.DataLoaded )
                    uc.LoadData();
            }
        }

        #region Translation

        /// <summary>
        /// A TranslationException gives back its message as the text, so a missing id shows that
        /// message instead of throwing.
        /// </summary>
        public string getText( int id ) {
            try {
                return Translator.getTextByID( id );
            }
            catch ( TranslationException e ) {
                return e.Message;
            }
        }

        /// <summary>
        /// Looks the text up by the control's full path from UltraUtilities.getFullPath; a failed
        /// lookup returns the exception message, as the id overload does.
        /// </summary>
        public string getText( System.Windows.Forms.Control ctrl ) {
            try {
                return Translator.getTextByCtrlName( UltraUtilities.getFullPath( ctrl ) );
            }
            catch ( TranslationException e ) {
                return e.Message;
            }
        }

        /// <summary>
        /// Relabels the two buttons, then updates the caption of each UC whose tab exists under its
        /// Name, and last sends the new language to every UC through the distributor.
        /// </summary>
        public void OnChangeLanguage( Language toLng )
        {
            // Button(s)
            btnExcel.Text = getText(1239);          // "Exporter vers Excel"
            btnRefreshData.Text = getText(1717);    // "Actualiser les données"

            // Refresh UC(s) caption
            //
            foreach ( IUCKeyCategoryAnalysis uc in ucManager.Values )
            {
                // Check if the tab exists
                if( tab.Tabs.Exists( ((System.Windows.Forms.UserControl)uc).Name ) )
                    tab.Tabs[((System.Windows.Forms.UserControl)uc).Name].Text = uc.Caption;
            }

            // Trigger event to all UC(s)
            EventDistributor.OnLanguageChanged( Program.LanguageManager, new LanguageArgs() { Language = toLng } );
        }

        #endregion
    }
}
