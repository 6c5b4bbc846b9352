/*
 * A fixed dialog that closes with OK only when both masked password boxes hold the same text, and
 * then hands out the first box and the hint through read-only properties. Its texts come from the
 * translator when the form is built, and again on each language change until the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Asks for a new password, typed twice, and a hint; the caller stores them through
    /// User.SetPassword.
    /// </summary>
    public class FormSetPassword : Form, ITranslatable
    {
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblConfirm;
        private TextBox txtConfirm;
        private Label lblHint;
        private TextBox txtHint;
        private Button btnOK;
        private Button btnCancel;

        public FormSetPassword()
        {
            InitializeComponent();

            // The language manager holds this form through the handler until FormClosed removes
            // it.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        public string PasswordHint
        {
            get { return txtHint.Text; }
        }

        private void FormSetPassword_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The comparison is ordinal and case-sensitive; two empty boxes match, so an empty
            // password passes.
            if (txtPassword.Text != txtConfirm.Text)
            {
                MessageBox.Show(this, getText(3053), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Only the confirmation is cleared and DialogResult stays unset, so the dialog
                // remains open.
                txtConfirm.Clear();
                txtConfirm.Focus();
                return;
            }

            // btnOK carries no DialogResult of its own, so this line is what makes ShowDialog
            // return OK; Enter also reaches here because btnOK is the AcceptButton.
            DialogResult = DialogResult.OK;
            Close();
        }

        #region TRANSLATION METHODS

        /// <summary>
        /// A TranslationException shows its message in place of the text instead of stopping the
        /// form.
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
            Text = getText(3050);
            lblPassword.Text = getText(3051);
            lblConfirm.Text = getText(3052);
            lblHint.Text = getText(3035);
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
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.lblConfirm = new Label();
            this.txtConfirm = new TextBox();
            this.lblHint = new Label();
            this.txtHint = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new Point(12, 15);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(110, 20);
            this.lblPassword.Text = "New password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(125, 12);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(170, 20);
            this.txtPassword.TabIndex = 0;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblConfirm
            // 
            this.lblConfirm.Location = new Point(12, 43);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Size = new Size(110, 20);
            this.lblConfirm.Text = "Confirm password:";
            // 
            // txtConfirm
            // 
            this.txtConfirm.Location = new Point(125, 40);
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.Size = new Size(170, 20);
            this.txtConfirm.TabIndex = 1;
            this.txtConfirm.UseSystemPasswordChar = true;
            // 
            // lblHint
            // 
            this.lblHint.Location = new Point(12, 71);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new Size(110, 20);
            this.lblHint.Text = "Password hint:";
            // 
            // txtHint
            // 
            this.txtHint.Location = new Point(125, 68);
            this.txtHint.Name = "txtHint";
            this.txtHint.Size = new Size(170, 20);
            this.txtHint.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(139, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(220, 100);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // FormSetPassword
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(307, 137);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.txtConfirm);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.txtHint);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetPassword";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.FormSetPassword_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion DESIGNER
    }
}
