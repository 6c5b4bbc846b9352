/*
 * A fixed-size modal dialog for one line of text. Value reads and writes the text box directly. OK
 * and Cancel close the dialog through their DialogResult, so Enter and Esc work through
 * AcceptButton and CancelButton. While the dialog is open, the Cancel caption follows language
 * changes; FormClosed drops that subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Asks for one line of text; the caller sets Text (the title) and reads Value after OK.
    /// </summary>
    public class FormInputBox : Form, ITranslatable
    {
        private TextBox txtValue;
        private Button btnOK;
        private Button btnCancel;

        public FormInputBox()
        {
            InitializeComponent();

            // Removed again in FormInputBox_FormClosed; otherwise the language manager would keep
            // the closed form reachable and keep calling translateTexts on it.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }

        /// <summary>
        /// The text entered.
        /// </summary>
        public string Value
        {
            get { return txtValue.Text; }
            set { txtValue.Text = value; }
        }

        private void FormInputBox_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        #region TRANSLATION METHODS

        /// <summary>
        /// A missing translation shows the exception's message as the text, so the form still
        /// opens.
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
            // Only Cancel is translated; the title comes from the caller and OK keeps its designer
            // text.
            btnCancel.Text = getText(113);
        }

        public void OnChangeLanguage(Language toLng)
        {
            translateTexts();
        }

        #endregion TRANSLATION METHODS

        #region DESIGNER

        private void InitializeComponent()
        {
            this.txtValue = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // txtValue
            // 
            this.txtValue.Location = new Point(12, 12);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new Size(260, 20);
            this.txtValue.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(116, 44);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(197, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // FormInputBox
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(284, 81);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInputBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.FormInputBox_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion DESIGNER
    }
}
