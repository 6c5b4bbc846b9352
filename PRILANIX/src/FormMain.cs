/*
 * The main window carries the session through three states in order: database open, user logged
 * in, inventory year chosen. updateMenu mirrors these states in the enabled menu items and in the
 * title. Opening a file first closes the current database, then loads SharedItems and Managers,
 * then runs the properties, backup and login steps the settings ask for. Login chains into a
 * password change, the year choice and opening the worksheets. Menu items are built in code; their
 * lambdas open modal dialogs through showDialog or modeless reports through showReport. Database,
 * user and language events refresh the window until FormClosed unsubscribes.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// The application window: its menu opens the database, logs in, chooses the inventory year
    /// and opens every top-level window of the program.
    /// </summary>
    public class FormMain : Form, ITranslatable
    {
        #region Variables

        private MenuStrip menuMain;
        private ToolStripMenuItem mnuDatabase;
        private ToolStripMenuItem mnuDatabaseNew;
        private ToolStripMenuItem mnuDatabaseOpen;
        private ToolStripMenuItem mnuDatabaseClose;
        private ToolStripMenuItem mnuDatabaseProperties;
        private ToolStripMenuItem mnuDatabaseCompact;
        private ToolStripMenuItem mnuDatabaseBackup;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem mnuUser;
        private ToolStripMenuItem mnuLogin;
        private ToolStripMenuItem mnuLogout;
        private ToolStripMenuItem mnuUsers;
        private ToolStripMenuItem mnuInventory;
        private ToolStripMenuItem mnuInventoryNew;
        private ToolStripMenuItem mnuInventoryChoose;
        private ToolStripMenuItem mnuWorksheets;
        private ToolStripMenuItem mnuLandTypes;
        private ToolStripMenuItem mnuLivestock;
        private ToolStripMenuItem mnuGwp;
        private ToolStripMenuItem mnuReports;
        private ToolStripMenuItem mnuReportSummary;
        private ToolStripMenuItem mnuReportShortSummary;
        private ToolStripMenuItem mnuReportEnergySectoral;
        private ToolStripMenuItem mnuReportEnergyBackground;
        private ToolStripMenuItem mnuReportSectoralIPPU;
        private ToolStripMenuItem mnuReportBackgroundIPPU;
        private ToolStripMenuItem mnuReportSectoralAFOLU;
        private ToolStripMenuItem mnuReportBackgroundAFOLU;
        private ToolStripMenuItem mnuReportSectoralWaste;
        private ToolStripMenuItem mnuReportBackgroundWaste;
        private ToolStripMenuItem mnuReferenceApproach;
        private ToolStripMenuItem mnuKeyCategoryAnalysis;
        private ToolStripMenuItem mnuReportUncertainty;
        private ToolStripMenuItem mnuUncertaintyAnalysis;
        private ToolStripMenuItem mnuExportNai;
        private ToolStripMenuItem mnuExchange;
        private ToolStripMenuItem mnuExportWorksheetData;
        private ToolStripMenuItem mnuImportWorksheetData;
        private ToolStripMenuItem mnuExportGwp;
        private ToolStripMenuItem mnuImportGwp;
        private ToolStripMenuItem mnuExportFGases;
        private ToolStripMenuItem mnuImportFGases;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuPreferences;
        private ToolStripMenuItem mnuLanguage;

        /// <summary>
        /// The worksheets window while it is open; there is one at a time.
        /// </summary>
        private FormWorksheets frmWorksheets;

        #endregion

        #region Constructor

        public FormMain()
        {
            InitializeComponent();
            // The stored window state is applied before the form is first shown.
            WindowState = Properties.Settings.Default.StartupWindowState;

            // These handlers keep the menu in step with changes made from any window;
            // FormMain_FormClosed removes each of them again.
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;
            Program.currentUser.UserLoggedIn += currentUser_Changed;
            Program.currentUser.UserLoggedOut += currentUser_Changed;
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;

            // The language items are built before translateTexts, which then also runs updateMenu;
            // at this point no database is open yet, so most items start disabled.
            fillLanguageMenu();
            translateTexts();
            updateMenu();
        }

        #endregion

        #region Methods the other windows call

        /// <summary>
        /// Opens the manager of the custom AFOLU land types.
        /// </summary>
        public void OpenLandTypeManager()
        {
            // The crate hands the land type form the shared managers, which are only filled after
            // a database has opened and Managers.Initialize has run.
            CrateLandType crate = new CrateLandType
            {
                MngLandType = Managers.MngLandType,
                MngSoilType = ManagersAfolu.MngSoilType,
                MngClimateRegion = ManagersAfolu.MngClimateRegion,
                MngForestType = ManagersAfolu.MngForestType,
                MngContinentType = ManagersAfolu.MngContinentType,
                MngAgeClass = ManagersAfolu.MngAgeClass,
                MngGSL = ManagersAfolu.MngGrowingStockLevel
            };
            // The form is used through using, so it is disposed after its ChangedData has been
            // read.
            using (FormLandType frm = new FormLandType(crate))
            {
                frm.Initialize();
                frm.ShowDialog(this);
                // ChangedData is read while the form still exists, before using disposes it.
                refreshWorksheets(frm.ChangedData);
            }
        }

        /// <summary>
        /// Opens the manager of the livestock categories.
        /// </summary>
        public void OpenLivestockManager()
        {
            // Same pattern as the land type manager: a modal dialog, then the open worksheet is
            // refreshed if data changed.
            using (FormLivestock frm = new FormLivestock(Program.Translator))
            {
                frm.ShowDialog(this);
                refreshWorksheets(frm.ChangedData);
            }
        }

        /// <summary>
        /// The open worksheet reads again what a manager has changed (its lists and rows).
        /// </summary>
        private void refreshWorksheets(bool changedData)
        {
            // The worksheets window may never have been opened (null) or may have been closed by
            // the user (disposed); in either case nothing is refreshed.
            if (changedData && frmWorksheets != null && !frmWorksheets.IsDisposed)
            {
                frmWorksheets.RefreshActualWorksheet();
            }
        }

        #endregion

        #region Start, database, login and inventory

        /// <summary>
        /// Once the window shows: open the last used database, then log in and choose the
        /// inventory year as the preferences say.
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            // Running on Shown rather than in the constructor means the window is already visible
            // to own the dialogs openDatabase may show.
            string lastDb = Properties.Settings.Default.LastUsedDatabase;
            // A missing or moved file is skipped without a message, and the program starts with no
            // database open.
            if (Properties.Settings.Default.OpenDbAtStartup && !string.IsNullOrEmpty(lastDb) && File.Exists(lastDb))
            {
                openDatabase(lastDb, false);
            }
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With ExitAskUser set, any answer but Yes cancels the close.
            if (Properties.Settings.Default.ExitAskUser &&
                MessageBox.Show(this, getText(3020), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }

            if (DatabaseManager.Instance.IsOpen)
            {
                // If UserId is still not -1 after DoLogout, the logout did not happen; the close
                // is cancelled and the database stays open.
                Program.currentUser.DoLogout();
                if (Program.currentUser.UserId != -1)
                {
                    e.Cancel = true;
                    return;
                }

                // The database is closed only after a logout that took effect.
                DatabaseManager.Instance.CloseDatabase();
            }
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Each subscription made in the constructor is removed here, because those objects
            // outlive the window.
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            Program.currentUser.UserLoggedIn -= currentUser_Changed;
            Program.currentUser.UserLoggedOut -= currentUser_Changed;
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        /// <summary>
        /// Opens a database file, or creates it and opens it (closing the open one first), fills
        /// the shared items and the code lists, then follows the preferences: properties, backup
        /// prompt, login.
        /// </summary>
        private void openDatabase(string fileName, bool create)
        {
            // The current database must close first; if the user declines or the logout does not
            // happen, the new file is neither created nor opened.
            if (DatabaseManager.Instance.IsOpen && !closeDatabase())
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (create)
                {
                    // With create set, the file is created first and then opened through the same
                    // path as an existing file.
                    DatabaseManager.Instance.CreateDatabase(fileName);
                }
                DatabaseManager.Instance.OpenDatabase(fileName);
                // These run only after OpenDatabase succeeded. A failure in either is caught
                // below, where the partly loaded database is closed again.
                SharedItems.Instance.Load();
                Managers.Initialize();
            }
            catch (Exception ex)
            {
                // The cursor is reset before the message box, so the message does not show under a
                // wait cursor.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, string.Format("{0} {1}", getText(3021), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The connection may already be open when Load or Initialize threw; closing it
                // keeps the menu from offering a half-loaded database.
                if (DatabaseManager.Instance.IsOpen)
                {
                    DatabaseManager.Instance.CloseDatabase();
                }
                updateMenu();
                return;
            }
            Cursor.Current = Cursors.Default;

            // The file is remembered only after a successful open, so the next startup reopens
            // only a file that opened.
            Properties.Settings.Default.LastUsedDatabase = fileName;
            Properties.Settings.Default.Save();
            updateMenu();

            // After a successful open the order is fixed: properties dialog, backup prompt, then
            // login.
            if (Properties.Settings.Default.ShowDbPropertiesAfterDbOpen)
            {
                using (FormDbProperties frm = new FormDbProperties())
                {
                    frm.ShowDialog(this);
                }
            }

            promptBackup();

            if (Properties.Settings.Default.ShowLoginDialogAfterDbOpen)
            {
                login();
            }
        }

        /// <summary>
        /// Logs out and closes the database; false when the user or an open window stopped it.
        /// </summary>
        private bool closeDatabase()
        {
            if (Properties.Settings.Default.PromptBeforeDbClose &&
                MessageBox.Show(this, getText(3022), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }

            Program.currentUser.DoLogout();
            if (Program.currentUser.UserId != -1)
            {
                return false;
            }

            DatabaseManager.Instance.CloseDatabase();
            updateMenu();
            return true;
        }

        /// <summary>
        /// Asks for a backup when the preferences say so always, or when the last backup is older
        /// than the backup interval.
        /// </summary>
        private void promptBackup()
        {
            // With BackupPromptAtStartup set, the prompt comes on every open; otherwise it depends
            // on the date of the last backup.
            bool prompt = Properties.Settings.Default.BackupPromptAtStartup;
            if (!prompt)
            {
                // ExecuteScalar returns the first column of the first row; an empty table gives
                // null.
                OleDbCommand cmd = new OleDbCommand("SELECT backup_last_run FROM db_properties", DatabaseManager.Instance.Connection);
                object lastRun = cmd.ExecuteScalar();
                // Anything that is not a DateTime, such as null or DBNull, forces the prompt.
                // Example: with an interval of 7, a backup 10 days old is past its limit and
                // prompts, while one 3 days old does not.
                prompt = !(lastRun is DateTime) ||
                         ((DateTime)lastRun).AddDays((double)Properties.Settings.Default.BackupInterval) < DateTime.Now;
            }

            if (prompt && MessageBox.Show(this, getText(3023), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                backupDatabase();
            }
        }

        /// <summary>
        /// Copies the open database beside itself with the date in its name, packs the copy with
        /// FormCompress and records the date of the backup.
        /// </summary>
        private void backupDatabase()
        {
            // For this OleDb connection, DataSource is the path of the open database file.
            string dbFile = DatabaseManager.Instance.Connection.DataSource;
            // The copy goes into the same folder as the file name without extension, an
            // underscore, the date as yyyyMMdd, an underscore, the time as HHmmss, and the
            // original extension. Two backups in the same second give the same name; File.Copy
            // then throws and the error is shown below.
            string backupFile = Path.Combine(Path.GetDirectoryName(dbFile),
                string.Format("{0}_{1:yyyyMMdd_HHmmss}{2}", Path.GetFileNameWithoutExtension(dbFile), DateTime.Now, Path.GetExtension(dbFile)));
            try
            {
                File.Copy(dbFile, backupFile);
                // FileName must be set before ShowDialog so FormCompress packs the copy and not
                // the open file.
                using (FormCompress frm = new FormCompress())
                {
                    frm.FileName = backupFile;
                    frm.ShowDialog(this);
                }

                // The date is stored only after the copy and compression succeeded; any exception
                // before this skips it, so the next open prompts again.
                OleDbCommand cmd = new OleDbCommand("UPDATE db_properties SET backup_last_run = ?", DatabaseManager.Instance.Connection);
                // OleDb binds parameters by position to the ? marks; the parameter name is not
                // used for matching.
                cmd.Parameters.AddWithValue("@backup_last_run", DateTime.Now);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format("{0} {1}", getText(3024), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the login dialog; after a login asks for a new password when the user must set
        /// one, chooses the inventory year and opens the worksheets as the preferences say.
        /// </summary>
        private void login()
        {
            using (FormLogin frm = new FormLogin())
            {
                // Cancelling the login ends here; the database stays open and no user is logged
                // in.
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }

            User user = Program.currentUser;
            // If the user cancels the set-password dialog, the flag stays set and the dialog
            // returns at the next login.
            if (user.SetPasswordAtLogon)
            {
                using (FormSetPassword frm = new FormSetPassword())
                {
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        user.SetPassword(frm.Password, frm.PasswordHint);
                        user.SetPasswordAtLogon = false;
                        user.Save();
                    }
                }
            }

            // With InventoryDialogAtStartup set, the choose dialog always appears and the stored
            // year is not tried. Otherwise the dialog appears only when chooseUsersInventory
            // returns false.
            if (Properties.Settings.Default.InventoryDialogAtStartup || !chooseUsersInventory())
            {
                chooseInventory(new FormInventoryChoose());
            }

            // The worksheets open only if a year is current after the choice, whether it came from
            // the dialog or from the user's stored year.
            if (Properties.Settings.Default.OpenWorksheetsAfterLogin && SharedItems.Instance.CurrentInventory.InventoryId != -1)
            {
                openWorksheets();
            }
        }

        /// <summary>
        /// Makes the inventory the user worked on last the current one; false if there is none.
        /// </summary>
        private bool chooseUsersInventory()
        {
            // An InventoryId of -1 on the user means no stored year.
            if (Program.currentUser.InventoryId == -1)
            {
                return false;
            }

            try
            {
                // Copy fills the shared CurrentInventory object in place rather than replacing it,
                // so code that holds that object sees the new year. An id that is no longer found
                // raises ArgumentOutOfRangeException, which returns false so the caller shows the
                // choose dialog.
                SharedItems.Instance.CurrentInventory.Copy(Inventory.GetInventoryById(Program.currentUser.InventoryId));
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }

            updateMenu();
            return true;
        }

        /// <summary>
        /// Shows the form that chooses or creates a year; FormInventoryNew closes without OK but
        /// makes the new year the current one, so a changed year is stored too.
        /// </summary>
        private void chooseInventory(Form frm)
        {
            // The id is taken before the dialog so a year changed without OK can still be
            // detected.
            int inventoryId = SharedItems.Instance.CurrentInventory.InventoryId;
            // using disposes the form the caller created.
            using (frm)
            {
                if (frm.ShowDialog(this) == DialogResult.OK || SharedItems.Instance.CurrentInventory.InventoryId != inventoryId)
                {
                    // The chosen year is stored on the user, so chooseUsersInventory can restore
                    // it at the next login.
                    Program.currentUser.SetInventory(SharedItems.Instance.CurrentInventory.InventoryId);
                }
            }
            updateMenu();
        }

        private void logout()
        {
            Program.currentUser.DoLogout();
            // The login dialog is offered again only if the logout actually took effect.
            if (Program.currentUser.UserId == -1 && Properties.Settings.Default.ShowLoginDialogAfterLogout)
            {
                login();
            }
        }

        private void openWorksheets()
        {
            // Only one worksheets window exists; a second menu click brings the existing one
            // forward.
            if (frmWorksheets == null || frmWorksheets.IsDisposed)
            {
                frmWorksheets = new FormWorksheets();
                // The gas manager is set before Show so the window has it from its first display.
                frmWorksheets.MngGas = Managers.MngGas;
                if (Properties.Settings.Default.OpenWorksheetsMaximized)
                {
                    frmWorksheets.WindowState = FormWindowState.Maximized;
                }
                // Show is modeless and owned by the main window, so the window stays above it and
                // closes with it.
                frmWorksheets.Show(this);
            }
            else
            {
                frmWorksheets.Activate();
            }
        }

        /// <summary>
        /// Shows a report window without blocking the main window.
        /// </summary>
        private void showReport(Form frm)
        {
            // The report is not disposed here; a form shown modeless disposes itself when it
            // closes.
            if (Properties.Settings.Default.OpenReportsMaximized)
            {
                frm.WindowState = FormWindowState.Maximized;
            }
            frm.Show(this);
        }

        private void showDialog(Form frm)
        {
            // A form shown with ShowDialog is not disposed on close, so using disposes it once the
            // dialog returns.
            using (frm)
            {
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// The connection can be closed by code outside this window; the menu follows that here.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            updateMenu();
        }

        private void currentUser_Changed(object sender, UserEventArgs args)
        {
            updateMenu();
        }

        /// <summary>
        /// Enables the items the state allows and shows the database, user and year in the title.
        /// </summary>
        private void updateMenu()
        {
            // Each state requires the one before it: no login without an open database, and no
            // year without a login. The null check covers a CurrentInventory that has not been
            // set.
            bool dbOpen = DatabaseManager.Instance.IsOpen;
            bool loggedIn = dbOpen && Program.currentUser.UserId != -1;
            bool inventory = loggedIn && SharedItems.Instance.CurrentInventory != null && SharedItems.Instance.CurrentInventory.InventoryId != -1;

            mnuDatabaseClose.Enabled = dbOpen;
            mnuDatabaseProperties.Enabled = dbOpen;
            mnuDatabaseCompact.Enabled = dbOpen;
            mnuDatabaseBackup.Enabled = dbOpen;
            mnuLogin.Enabled = dbOpen && !loggedIn;
            mnuLogout.Enabled = loggedIn;
            // Only a superuser gets the user manager.
            mnuUsers.Enabled = loggedIn && Program.currentUser.Superuser;
            mnuInventory.Enabled = loggedIn;
            mnuWorksheets.Enabled = inventory;
            mnuLandTypes.Enabled = inventory;
            mnuLivestock.Enabled = inventory;
            // GWP values need a login but no chosen year.
            mnuGwp.Enabled = loggedIn;
            mnuReports.Enabled = inventory;
            mnuExchange.Enabled = inventory;

            string title = getText(122);
            if (dbOpen)
            {
                title += " - " + Path.GetFileName(DatabaseManager.Instance.Connection.DataSource);
            }
            if (loggedIn)
            {
                title += " - " + Program.currentUser.Login;
            }
            if (inventory)
            {
                title += " - " + SharedItems.Instance.CurrentInventory.Year;
            }
            Text = title;
        }

        #endregion

        #region Menu handlers

        private void mnuDatabaseNew_Click(object sender, EventArgs e)
        {
            // A new database takes its name from a save dialog and goes through openDatabase with
            // create set.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = DB_FILTER;
                dlg.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    openDatabase(dlg.FileName, true);
                }
            }
        }

        private void mnuDatabaseOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = DB_FILTER;
                // The open dialog starts in the same folder setting as the save dialog.
                dlg.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    openDatabase(dlg.FileName, false);
                }
            }
        }

        private void mnuDatabaseClose_Click(object sender, EventArgs e)
        {
            // The open dialog follows only when the close actually happened.
            if (closeDatabase() && Properties.Settings.Default.ShowOpenDbAfterCloseDb)
            {
                mnuDatabaseOpen_Click(sender, e);
            }
        }

        private void mnuDatabaseCompact_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                DatabaseManager.Instance.CompactCurrentDatabase();
                // The cursor is reset before either message box, on success and on failure.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, getText(3026), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, string.Format("{0} {1}", getText(3027), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void mnuLanguage_Click(object sender, EventArgs e)
        {
            // Tag holds the Language set by fillLanguageMenu for this item.
            Language lng = (Language)((ToolStripMenuItem)sender).Tag;
            // Both the translator behind getText and the manager's selection are switched; the
            // checkmark moves when fillLanguageMenu runs again in OnChangeLanguage.
            Program.Translator.ChangeLanguage(lng);
            Program.LanguageManager.SelectedLanguage = lng;
        }

        #endregion

        #region TRANSLATION METHODS

        /// <summary>
        /// The filter is made of description and pattern pairs separated by |, and the .mdb pair
        /// comes first as the default.
        /// </summary>
        private const string DB_FILTER = "Database files (*.mdb)|*.mdb|All files (*.*)|*.*";

        /// <summary>
        /// A missing translation yields the exception's message as the text instead of failing.
        /// </summary>
        private string getText(int id)
        {
            try
            {
                return Program.Translator.getTextByID(id);
            }
            catch (TranslationException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// One item per language of the translations database; the selected one is checked.
        /// </summary>
        private void fillLanguageMenu()
        {
            // The list is cleared first so that rebuilding after a language change does not
            // duplicate items.
            mnuLanguage.DropDownItems.Clear();
            foreach (Language lng in Program.LanguageManager.LanguageList)
            {
                // Every item shares one click handler, which tells the languages apart by Tag.
                ToolStripMenuItem item = new ToolStripMenuItem(lng.Name, null, mnuLanguage_Click);
                item.Tag = lng;
                item.Checked = lng.Equals(Program.LanguageManager.SelectedLanguage);
                mnuLanguage.DropDownItems.Add(item);
            }
        }

        private void translateTexts()
        {
            mnuDatabase.Text = getText(3000);
            mnuDatabaseNew.Text = getText(3001);
            mnuDatabaseOpen.Text = getText(3002);
            mnuDatabaseClose.Text = getText(3003);
            mnuDatabaseProperties.Text = getText(1285);
            mnuDatabaseCompact.Text = getText(3004);
            mnuDatabaseBackup.Text = getText(3005);
            mnuExit.Text = getText(3006);
            mnuUser.Text = getText(3007);
            mnuLogin.Text = getText(3008);
            mnuLogout.Text = getText(3009);
            mnuUsers.Text = getText(1460);
            mnuInventory.Text = getText(3010);
            mnuInventoryNew.Text = getText(1310);
            mnuInventoryChoose.Text = getText(3011);
            mnuWorksheets.Text = getText(3012);
            mnuLandTypes.Text = getText(3013);
            mnuLivestock.Text = getText(567);
            mnuGwp.Text = getText(62);
            mnuReports.Text = getText(3014);
            mnuReportSummary.Text = getText(1336);
            mnuReportShortSummary.Text = getText(1342);
            mnuReportEnergySectoral.Text = getText(1345);
            mnuReportEnergyBackground.Text = getText(1349);
            mnuReportSectoralIPPU.Text = getText(564);
            mnuReportBackgroundIPPU.Text = getText(563);
            mnuReportSectoralAFOLU.Text = getText(892);
            mnuReportBackgroundAFOLU.Text = getText(894);
            mnuReportSectoralWaste.Text = getText(1215);
            mnuReportBackgroundWaste.Text = getText(1216);
            mnuReferenceApproach.Text = getText(3015);
            mnuKeyCategoryAnalysis.Text = getText(3016);
            mnuReportUncertainty.Text = getText(1544);
            mnuUncertaintyAnalysis.Text = getText(1393);
            mnuExportNai.Text = getText(1431);
            mnuExchange.Text = getText(3017);
            mnuExportWorksheetData.Text = getText(1413);
            mnuImportWorksheetData.Text = getText(1435);
            mnuExportGwp.Text = getText(1426);
            mnuImportGwp.Text = getText(1455);
            mnuExportFGases.Text = getText(1429);
            mnuImportFGases.Text = getText(1458);
            mnuTools.Text = getText(3018);
            mnuPreferences.Text = getText(1247);
            mnuLanguage.Text = getText(3019);
            updateMenu();
        }

        public void OnChangeLanguage(Language toLng)
        {
            // The language menu is rebuilt so the checkmark follows the new selection, then every
            // text is set again.
            fillLanguageMenu();
            translateTexts();
        }

        #endregion TRANSLATION METHODS

        #region DESIGNER

        /// <summary>
        /// Parent menus pass a null handler because they only open their submenu.
        /// </summary>
        private static ToolStripMenuItem newItem(string name, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Name = name;
            if (click != null)
            {
                item.Click += click;
            }
            return item;
        }

        /// <summary>
        /// Items are built in code and get no Text here; all captions come from translateTexts.
        /// Each lambda creates a new form on every click, modal through showDialog or modeless
        /// through showReport. Both inventory items go through chooseInventory, which also notices
        /// a year created by FormInventoryNew.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuMain = new MenuStrip();
            this.mnuDatabaseNew = newItem("mnuDatabaseNew", mnuDatabaseNew_Click);
            this.mnuDatabaseOpen = newItem("mnuDatabaseOpen", mnuDatabaseOpen_Click);
            this.mnuDatabaseClose = newItem("mnuDatabaseClose", mnuDatabaseClose_Click);
            this.mnuDatabaseProperties = newItem("mnuDatabaseProperties", (s, e) => showDialog(new FormDbProperties()));
            this.mnuDatabaseCompact = newItem("mnuDatabaseCompact", mnuDatabaseCompact_Click);
            this.mnuDatabaseBackup = newItem("mnuDatabaseBackup", (s, e) => backupDatabase());
            this.mnuExit = newItem("mnuExit", (s, e) => Close());
            this.mnuDatabase = newItem("mnuDatabase", null);
            this.mnuDatabase.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuDatabaseNew, this.mnuDatabaseOpen, this.mnuDatabaseClose, new ToolStripSeparator(),
                this.mnuDatabaseProperties, this.mnuDatabaseCompact, this.mnuDatabaseBackup, new ToolStripSeparator(),
                this.mnuExit });

            this.mnuLogin = newItem("mnuLogin", (s, e) => login());
            this.mnuLogout = newItem("mnuLogout", (s, e) => logout());
            this.mnuUsers = newItem("mnuUsers", (s, e) => showDialog(new FormUsers()));
            this.mnuUser = newItem("mnuUser", null);
            this.mnuUser.DropDownItems.AddRange(new ToolStripItem[] { this.mnuLogin, this.mnuLogout, new ToolStripSeparator(), this.mnuUsers });

            this.mnuInventoryNew = newItem("mnuInventoryNew", (s, e) => chooseInventory(new FormInventoryNew()));
            this.mnuInventoryChoose = newItem("mnuInventoryChoose", (s, e) => chooseInventory(new FormInventoryChoose()));
            this.mnuWorksheets = newItem("mnuWorksheets", (s, e) => openWorksheets());
            this.mnuLandTypes = newItem("mnuLandTypes", (s, e) => OpenLandTypeManager());
            this.mnuLivestock = newItem("mnuLivestock", (s, e) => OpenLivestockManager());
            this.mnuGwp = newItem("mnuGwp", (s, e) => showDialog(new FormGwp()));
            this.mnuInventory = newItem("mnuInventory", null);
            this.mnuInventory.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuInventoryNew, this.mnuInventoryChoose, new ToolStripSeparator(),
                this.mnuWorksheets, this.mnuLandTypes, this.mnuLivestock, this.mnuGwp });

            this.mnuReportSummary = newItem("mnuReportSummary", (s, e) => showReport(new FormReportSummary()));
            this.mnuReportShortSummary = newItem("mnuReportShortSummary", (s, e) => showReport(new FormReportShortSummary()));
            this.mnuReportEnergySectoral = newItem("mnuReportEnergySectoral", (s, e) => showReport(new FormReportEnergySectoral()));
            this.mnuReportEnergyBackground = newItem("mnuReportEnergyBackground", (s, e) => showReport(new FormReportEnergyBackground(Program.Translator)));
            this.mnuReportSectoralIPPU = newItem("mnuReportSectoralIPPU", (s, e) => showReport(new FormReportCommon(new SectoralIPPUReportManager())));
            this.mnuReportBackgroundIPPU = newItem("mnuReportBackgroundIPPU", (s, e) => showReport(new FormReportCommon(new BackgroundIPPUReportManager())));
            this.mnuReportSectoralAFOLU = newItem("mnuReportSectoralAFOLU", (s, e) => showReport(new FormReportCommon(new SectoralAFOLUReportManager())));
            this.mnuReportBackgroundAFOLU = newItem("mnuReportBackgroundAFOLU", (s, e) => showReport(new FormReportCommon(new BackgroundAFOLUReportManager())));
            this.mnuReportSectoralWaste = newItem("mnuReportSectoralWaste", (s, e) => showReport(new FormReportCommon(new SectoralWASTEReportManager())));
            this.mnuReportBackgroundWaste = newItem("mnuReportBackgroundWaste", (s, e) => showReport(new FormReportCommon(new BackgroundWASTEReportManager())));
            this.mnuReferenceApproach = newItem("mnuReferenceApproach", (s, e) => showReport(new FormReferenceApproach()));
            this.mnuKeyCategoryAnalysis = newItem("mnuKeyCategoryAnalysis", (s, e) => showReport(new FormKeyCategoryAnalysis()));
            this.mnuReportUncertainty = newItem("mnuReportUncertainty", (s, e) => showReport(new FormReportUncertainty()));
            this.mnuUncertaintyAnalysis = newItem("mnuUncertaintyAnalysis", (s, e) => showReport(new FormUncertaintyAnalysis(Managers.MngGas)));
            this.mnuExportNai = newItem("mnuExportNai", (s, e) => showReport(new FormExportNai()));
            this.mnuReports = newItem("mnuReports", null);
            this.mnuReports.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuReportSummary, this.mnuReportShortSummary, new ToolStripSeparator(),
                this.mnuReportEnergySectoral, this.mnuReportEnergyBackground, this.mnuReportSectoralIPPU, this.mnuReportBackgroundIPPU,
                this.mnuReportSectoralAFOLU, this.mnuReportBackgroundAFOLU, this.mnuReportSectoralWaste, this.mnuReportBackgroundWaste,
                new ToolStripSeparator(), this.mnuReferenceApproach, this.mnuKeyCategoryAnalysis,
                this.mnuReportUncertainty, this.mnuUncertaintyAnalysis, new ToolStripSeparator(), this.mnuExportNai });

            this.mnuExportWorksheetData = newItem("mnuExportWorksheetData", (s, e) => showDialog(new FormExportWorksheetData()));
            this.mnuImportWorksheetData = newItem("mnuImportWorksheetData", (s, e) => showDialog(new FormImportWorksheetData()));
            this.mnuExportGwp = newItem("mnuExportGwp", (s, e) => showDialog(new FormExportGWP()));
            this.mnuImportGwp = newItem("mnuImportGwp", (s, e) => showDialog(new FormImportGWP()));
            this.mnuExportFGases = newItem("mnuExportFGases", (s, e) => showDialog(new FormExportFGases()));
            this.mnuImportFGases = newItem("mnuImportFGases", (s, e) => showDialog(new FormImportFGases()));
            this.mnuExchange = newItem("mnuExchange", null);
            this.mnuExchange.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuExportWorksheetData, this.mnuImportWorksheetData, new ToolStripSeparator(),
                this.mnuExportGwp, this.mnuImportGwp, new ToolStripSeparator(),
                this.mnuExportFGases, this.mnuImportFGases });

            this.mnuPreferences = newItem("mnuPreferences", (s, e) => Program.frmPreferences.ShowDialog(this));
            this.mnuLanguage = newItem("mnuLanguage", null);
            this.mnuTools = newItem("mnuTools", null);
            this.mnuTools.DropDownItems.AddRange(new ToolStripItem[] { this.mnuPreferences, this.mnuLanguage });

            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Name = "menuMain";
            this.menuMain.Items.AddRange(new ToolStripItem[] {
                this.mnuDatabase, this.mnuUser, this.mnuInventory, this.mnuReports, this.mnuExchange, this.mnuTools });
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(800, 500);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.Name = "FormMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Shown += new EventHandler(this.FormMain_Shown);
            this.FormClosing += new FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FormMain_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion DESIGNER
    }
}
