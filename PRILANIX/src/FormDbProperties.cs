/*
 * Shows a read-only summary of the open database: its data source path, the version and last
 * backup date from db_properties, the file size and timestamps from the file system, the selected
 * GWP type name, and the lists of inventory years and user logins. FillData fills everything once
 * on Load through the connection held by DatabaseManager. The form closes itself when that manager
 * reports the connection closed and relabels itself on language changes; the constructor adds both
 * subscriptions and FormClosed removes them. The Compact button hands off to
 * DatabaseManager.CompactCurrentDatabase.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Form that displays database properties.
    /// </summary>
    public partial class FormDbProperties : Form, ITranslatable
    {
        #region Variables

        /// <summary>
        /// Cached from Program.Translator at construction; both getText overloads go through it.
        /// </summary>
        private ITranslator Translator;

        #endregion

        #region Properties

        /// <summary>
        /// Program class that contains all shared data.
        /// </summary>
        private SharedItems ShrItems
        {
            // Holds SharedItems.Instance; FillData reads the current GWP type from it.
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// FormDbProperties constructor.
        /// </summary>
        public FormDbProperties()
        {
            this.Translator = Program.Translator;

            InitializeComponent();
            ShrItems = SharedItems.Instance;

            // Subscribed for the whole life of the form, so a connection closed at any point,
            // including during compacting, closes the dialog.
            DatabaseManager.Instance.OnConnectionClosed +=
                new Action(DatabaseManager_OnConnectionClosed);
            
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
        }

        #endregion

        #region Events

        /// <summary>
        /// Close form when database connection is closed.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            Close();
        }

        /// <summary>
        /// Load form.
        /// </summary>
        private void FormDbProperties_Load(object sender, EventArgs e)
        {
            this.translateTexts();
            FillData();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fill form with properties.
        /// </summary>
        private void FillData()
        {
            // One command serves all three queries by swapping CommandText; each reader is closed
            // before the next ExecuteReader on the same connection.
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader reader = null;

            try
            {
                // show Database connection Properties.
                txtDbFile.Text = DatabaseManager.Instance.Connection.DataSource;

                // show properties from database.
                String strQuery = "SELECT db_version, backup_last_run FROM db_properties";
                cmd.CommandText = strQuery;
                reader = cmd.ExecuteReader();
                // Only the first row of db_properties is read; with no rows, the version and
                // backup fields keep their designer-empty text.
                if (reader.Read())
                {
                    // A database that was never backed up has no date; the field stays empty.
                    txtDbVersion.Text = (String)reader["db_version"];
                    txtLastBackup.Text = reader["backup_last_run"] is DateTime ? ((DateTime)reader["backup_last_run"]).ToShortDateString() : String.Empty;
                }
                reader.Close();

                // show properties from the operating system.
                FileInfo finfoDbFile = new FileInfo(DatabaseManager.Instance.Connection.DataSource);
                // Raw byte count with no unit conversion, for example "1048576 bytes".
                txtDbSize.Text = finfoDbFile.Length.ToString() + " bytes";
                txtCreated.Text = finfoDbFile.CreationTime.ToString();
                txtModified.Text = finfoDbFile.LastWriteTime.ToString();

                // show GWP.
                txtGwp.Text = this.ShrItems.GwpType.GwpTypeName;

                // show inventory years.
                strQuery = "SELECT [year] FROM inventory ORDER BY [year]";
                cmd.CommandText = strQuery;
                reader = cmd.ExecuteReader();
                // The list is cleared before filling so a repeated call does not duplicate
                // entries.
                lbYears.Items.Clear();
                while (reader.Read())
                {
                    lbYears.Items.Add(reader["year"]);
                }
                reader.Close();

                // show users.
                strQuery = "SELECT [login] FROM [user] ORDER BY [login]";
                cmd.CommandText = strQuery;
                reader = cmd.ExecuteReader();
                lbUsers.Items.Clear();
                while (reader.Read())
                {
                    lbUsers.Items.Add(reader["login"]);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                // Closes a reader left open by the failing query so the shared connection can run
                // other commands; fields filled before the failure keep their values.
                if ((reader != null) && (!reader.IsClosed))
                {
                    reader.Close();
                }
                // The message is text 1498 followed by the exception message, under the caption
                // from text 122.
                MessageBox.Show(string.Format("{0} {1}", 
                                                getText(1498), 
                                                ex.Message),
                                getText(122), 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Form closing event.
        /// </summary>
        private void FormDbProperties_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing a newly created Action works because delegates compare equal when they wrap
            // the same method on the same instance.
            DatabaseManager.Instance.OnConnectionClosed -=
                new Action(DatabaseManager_OnConnectionClosed);
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        private void btnCompact_Click(object sender, EventArgs e)
        {
            // If compacting raises OnConnectionClosed, the handler subscribed in the constructor
            // closes this dialog.
            DatabaseManager.Instance.CompactCurrentDatabase();
        }

        /// <summary>
        /// Get text for controls from translation file
        /// </summary>
        /// <param name="id">text id</param>
        /// <returns>text</returns>
        public string getText(int id)
        {
            // A TranslationException is turned into its message, so a missing text shows that
            // message instead of failing the form.
            string text;

            try
            {
                text = Translator.getTextByID(id);
            }
            catch (TranslationException ex)
            {
                text = ex.Message;
            }
            return text;
        }

        /// <summary>
        /// Get text for controls from translation file
        /// </summary>
        /// <param name="ctrl">control</param>
        /// <returns>text</returns>
        public string getText(Control ctrl)
        {
            // The lookup key is the control's full path from UltraUtilities.getFullPath; failures
            // are handled as in the id overload.
            string text;

            try
            {
                text = Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
            }
            catch (TranslationException ex)
            {
                text = ex.Message;
            }
            return text;
        }

        private void translateTexts()
        {

            // The title and the banner label share text 1285.
            this.Text = getText(1285);
            this.lblWelcome.Text = getText(1285);
            this.lblDbFile.Text = getText(68); // File name
            this.lblDbVersion.Text = getText(1286);
            this.lblDbSize.Text = getText(1287);
            this.lblDateCreated.Text = getText(1288);
            this.lblDateModified.Text = getText(1289);
            this.lblLastBackup.Text = getText(1290);
            this.lblGwp.Text = getText(62); // CO2 Equivalents
            this.gbxInventoryYears.Text = getText(1291);
            this.gbxUsers.Text = getText(1292);
            this.btnClose.Text = getText(398); // close
            this.btnCompact.Text = getText(1300); // Compact and Repair database.
        }

        public void OnChangeLanguage(Language toLng)
        {
            // Only relabels; the data fields that FillData filled are not reloaded.
            translateTexts();
        }

        #endregion      
    }
}
