/*
 * Shows a fixed dialog with a status label and a progress bar, which the caller drives through the
 * ProgressBar property. Texts are translated on creation and again on every language change until
 * the form closes and the handler is removed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Shows the progress of an import; the caller sets ProgressBar.Maximum, shows the form and
    /// calls ProgressBar.IncrementValue per item.
    /// </summary>
    public class FormProgress : Form, ITranslatable
    {
        private Label lblStatus;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pBar;

        public FormProgress()
        {
            InitializeComponent();

            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }

        /// <summary>
        /// Returns the bar itself, so the caller sets its range and advances it directly.
        /// </summary>
        public Infragistics.Win.UltraWinProgressBar.UltraProgressBar ProgressBar
        {
            get { return this.pBar; }
        }

        private void FormProgress_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        #region TRANSLATION METHODS

        /// <summary>
        /// Falls back to the exception message when an id can't be translated.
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

        private void translateTexts()
        {
            this.Text = getText(122);
            this.lblStatus.Text = getText(1424); //Progress...
        }

        public void OnChangeLanguage(Language toLng)
        {
            translateTexts();
        }

        #endregion TRANSLATION METHODS

        #region DESIGNER

        /// <summary>
        /// ControlBox is off, so the title bar has no close button and the caller must close the
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.pBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(10, 9);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Text = "Progress...";
            // 
            // pBar
            // 
            this.pBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.pBar.Location = new Point(13, 28);
            this.pBar.Name = "pBar";
            this.pBar.Size = new Size(390, 22);
            this.pBar.TabIndex = 0;
            // 
            // FormProgress
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(416, 62);
            this.ControlBox = false;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pBar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FormProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.FormProgress_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion DESIGNER
    }
}
