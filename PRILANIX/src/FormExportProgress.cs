/*
 * Shows export progress in a fixed dialog with a progress bar, a status label and a read-only
 * event log, each exposed through a public property so the code running the export can drive it.
 * Load hides the control box and disables Close, so the user cannot dismiss the dialog until code
 * holding ButtonClose enables that button. Captions come from the translator at construction and
 * again on every language change, until FormClosed drops the subscriptions.
 */
using System;
using System.Windows.Forms;

namespace PRILANIX
{
    public partial class FormExportProgress : Form, ITranslatable
    {
        #region Properties

        /// <summary>
        /// The bar is handed out as the control itself, so the caller sets its range and value
        /// directly.
        /// </summary>
        public Infragistics.Win.UltraWinProgressBar.UltraProgressBar ProgressBar
        {
            get 
            {
                return this.pBar;
            }
            set 
            { 
                this.pBar=value;
            }
        }

        public Label Status
        {
            get 
            {
                return this.lblStatus;
            }
            set 
            { 
                this.lblStatus=value;
            }
        }

        public TextBox ExportEvents
        {
            get 
            {
                return this.txtEvents;
            }
            set 
            { 
                this.txtEvents=value;
            }
        }

        public Button ButtonClose
        {
            get 
            {
                return this.btnClose;
            }
            set 
            {
                this.btnClose=value;
            }
        }

        #endregion
        #region Construction
        public FormExportProgress()
        {
            InitializeComponent();
            // Refresh repaints the log as soon as its text changes, so new lines are drawn at once
            // instead of waiting for the next paint message.
            txtEvents.TextChanged += new EventHandler(txtEvents_TextChanged);
            Program.LanguageManager.AfterLanguageChange += new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);
            this.translateTexts();
        }
        private void FormExportProgress_FormClosed(object sender, FormClosedEventArgs e)
        {
            txtEvents.TextChanged -= new EventHandler(txtEvents_TextChanged);
            // Removing a freshly created delegate works because delegates compare equal by target
            // and method. Without this, the shared language manager would keep calling into a
            // closed form.
            Program.LanguageManager.AfterLanguageChange -= new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);
        }

        #endregion

        #region Textbox handlers

        private void txtEvents_TextChanged(object sender, EventArgs e)
        {
            txtEvents.Refresh();
        }

        #endregion

        #region Button handlers

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FormExportProgress_Load(object sender, EventArgs e)
        {
            // Removing the control box takes away the title-bar close button. Together with the
            // disabled Close button, this keeps the dialog open until ButtonClose is enabled from
            // outside.
            ControlBox = false;
            this.btnClose.Enabled = false;
        }

        #endregion
        #region Form initialization

        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
        }

        private void translateTexts()
        {
            this.Text = getText(1423); //Export progress
            this.lblStatus.Text = getText(1424); //Progress...
            this.gbxEvents.Text = getText(1425); //Events
            this.btnClose.Text = getText(398); //Close
        }

        /// <summary>
        /// The language argument is not used, because translateTexts asks the translator again for
        /// each text.
        /// </summary>
        public void OnChangeLanguage(Spirit.TranslationManager.Language toLng)
        {
            this.translateTexts();
        }

        #endregion
    }
}
