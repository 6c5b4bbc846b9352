/*
 * A modal login dialog. OK passes the login name and password to Program.currentUser.DoLogin and
 * closes the dialog only when that returns true. A false result or an exception shows a message
 * and leaves the dialog open for another try. Hint shows the stored password hint for whatever
 * login name is typed. Texts follow language changes until FormClosed unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Login to the open database through User.DoLogin; the dialog stays open after a wrong
    /// login name or password.
    /// </summary>
    public class FormLogin : Form, ITranslatable
    {
        private Label lblLogin;
        private TextBox txtLogin;
        private Label lblPassword;
        private TextBox txtPassword;
        private Button btnHint;
        private Button btnOK;
        private Button btnCancel;

        public FormLogin()
        {
            InitializeComponent();

            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }

        private void FormLogin_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            bool loggedIn;
            try
            {
                // Only the login name is trimmed; the password goes as typed, so leading or
                // trailing spaces count.
                loggedIn = Program.currentUser.DoLogin(txtLogin.Text.Trim(), txtPassword.Text);
            }
            catch (Exception ex)
            {
                // An exception is reported as an error, but the fields are kept as they were.
                MessageBox.Show(this, string.Format("{0} {1}", getText(3034), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!loggedIn)
            {
                MessageBox.Show(this, getText(3034), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // After a refused login the password is emptied and focused for retyping, while
                // the login name stays.
                txtPassword.Clear();
                txtPassword.Focus();
                return;
            }

            // btnOK has no DialogResult in the designer, so the OK result is set here only after a
            // successful login; this is what keeps the dialog open on failure.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnHint_Click(object sender, EventArgs e)
        {
            // Nothing here checks that the name exists; the hint text is whatever GetPasswordHint
            // returns for the trimmed name.
            string hint = User.GetPasswordHint(txtLogin.Text.Trim());
            MessageBox.Show(this, string.Format("{0} {1}", getText(3035), hint), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #region TRANSLATION METHODS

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
            Text = getText(3030);
            lblLogin.Text = getText(3031);
            lblPassword.Text = getText(3032);
            btnHint.Text = getText(3033);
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
            this.lblLogin = new Label();
            this.txtLogin = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.btnHint = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblLogin
            // 
            this.lblLogin.Location = new Point(12, 15);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.Size = new Size(90, 20);
            this.lblLogin.Text = "Login name:";
            // 
            // txtLogin
            // 
            this.txtLogin.Location = new Point(105, 12);
            this.txtLogin.Name = "txtLogin";
            this.txtLogin.Size = new Size(170, 20);
            this.txtLogin.TabIndex = 0;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new Point(12, 43);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(90, 20);
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(105, 40);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(170, 20);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnHint
            // 
            this.btnHint.Location = new Point(12, 75);
            this.btnHint.Name = "btnHint";
            this.btnHint.Size = new Size(75, 25);
            this.btnHint.TabIndex = 4;
            this.btnHint.Text = "Hint";
            this.btnHint.Click += new EventHandler(this.btnHint_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(119, 75);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(200, 75);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // FormLogin
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(287, 112);
            this.Controls.Add(this.lblLogin);
            this.Controls.Add(this.txtLogin);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnHint);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLogin";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Login";
            this.FormClosed += new FormClosedEventHandler(this.FormLogin_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion DESIGNER
    }
}
