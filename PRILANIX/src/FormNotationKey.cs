/*
 * Builds a dialog that lists a "none" entry followed by those keys from Managers.MngNK whose
 * abbreviation appears in NkList. Choosing an entry shows its definition and explanation below the
 * list. OK or a double click stores the choice in SelectedNotationKey, after an optional yes/no
 * confirmation. The form subscribes to language changes when created and unsubscribes when closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Lets the user pick one of the notation keys the caller lists in NkList, or none. After OK
    /// SelectedNotationKey holds the key, or null when none was chosen.
    /// </summary>
    public class FormNotationKey : Form, ITranslatable
    {
        private Label lblLegend;
        private ListBox lstNotationKeys;
        private Label lblExplanation;
        private Button btnOK;
        private Button btnCancel;

        public FormNotationKey()
        {
            // NkList is read only once, in Load, so the caller must fill it before showing the
            // form.
            NkList = new List<string>();
            InitializeComponent();

            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }

        /// <summary>
        /// Abbreviations of the notation keys offered, e.g. "NE", "IE".
        /// </summary>
        public List<string> NkList { get; private set; }

        /// <summary>
        /// The chosen key, null for none.
        /// </summary>
        public NotationKey SelectedNotationKey { get; private set; }

        /// <summary>
        /// When set, a key chosen with OK is applied only after the user confirms this text.
        /// </summary>
        public string ConfirmMessage { get; set; }

        private void FormNotationKey_Load(object sender, EventArgs e)
        {
            lstNotationKeys.Items.Clear();
            // Index 0 is the "none" string, so SelectedItem as NotationKey yields null for it.
            lstNotationKeys.Items.Add(getText(3041));
            // Keys follow NkList order; an abbreviation with no match adds nothing, and a repeated
            // abbreviation adds the key again.
            foreach (string abbr in NkList)
            {
                foreach (NotationKey nk in Managers.MngNK.GetItems())
                {
                    if (nk.NotationKeyAbbreviation == abbr)
                    {
                        lstNotationKeys.Items.Add(nk);
                    }
                }
            }
            // Selecting "none" first raises SelectedIndexChanged, which clears the explanation.
            lstNotationKeys.SelectedIndex = 0;
        }

        private void FormNotationKey_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing the handler stops the language manager from calling this form after it has
            // closed.
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        private void lstNotationKeys_SelectedIndexChanged(object sender, EventArgs e)
        {
            NotationKey nk = lstNotationKeys.SelectedItem as NotationKey;
            lblExplanation.Text = nk == null ? string.Empty : string.Format("{0}{1}{2}", nk.Definition, Environment.NewLine, nk.Explanation);
        }

        /// <summary>
        /// Only keys get reformatted, as "NE - definition"; the "none" string keeps its text.
        /// </summary>
        private void lstNotationKeys_Format(object sender, ListControlConvertEventArgs e)
        {
            NotationKey nk = e.ListItem as NotationKey;
            if (nk != null)
            {
                e.Value = string.Format("{0} - {1}", nk.NotationKeyAbbreviation, nk.Definition);
            }
        }

        /// <summary>
        /// Also handles the list's DoubleClick, so a double click acts like OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            NotationKey nk = lstNotationKeys.SelectedItem as NotationKey;
            // The question is asked only for a real key with a non-empty ConfirmMessage; any
            // answer but Yes leaves the dialog open and unchanged.
            if (nk != null && !string.IsNullOrEmpty(ConfirmMessage) &&
                MessageBox.Show(this, ConfirmMessage, getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            SelectedNotationKey = nk;
            DialogResult = DialogResult.OK;
            Close();
        }

        #region TRANSLATION METHODS

        /// <summary>
        /// A TranslationException yields its message as the text instead of stopping the form.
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
            Text = getText(3040);
            lblLegend.Text = getText(3042);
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
            this.lblLegend = new Label();
            this.lstNotationKeys = new ListBox();
            this.lblExplanation = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblLegend
            // 
            this.lblLegend.Location = new Point(12, 9);
            this.lblLegend.Name = "lblLegend";
            this.lblLegend.Size = new Size(300, 30);
            this.lblLegend.Text = "Choose a notation key, or none to remove it.";
            // 
            // lstNotationKeys
            // 
            this.lstNotationKeys.FormattingEnabled = true;
            this.lstNotationKeys.Location = new Point(12, 42);
            this.lstNotationKeys.Name = "lstNotationKeys";
            this.lstNotationKeys.Size = new Size(300, 82);
            this.lstNotationKeys.TabIndex = 0;
            this.lstNotationKeys.SelectedIndexChanged += new EventHandler(this.lstNotationKeys_SelectedIndexChanged);
            this.lstNotationKeys.Format += new ListControlConvertEventHandler(this.lstNotationKeys_Format);
            this.lstNotationKeys.DoubleClick += new EventHandler(this.btnOK_Click);
            // 
            // lblExplanation
            // 
            this.lblExplanation.Location = new Point(12, 130);
            this.lblExplanation.Name = "lblExplanation";
            this.lblExplanation.Size = new Size(300, 60);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(156, 196);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(237, 196);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // FormNotationKey
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(324, 233);
            this.Controls.Add(this.lblLegend);
            this.Controls.Add(this.lstNotationKeys);
            this.Controls.Add(this.lblExplanation);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNotationKey";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Notation Key";
            this.Load += new EventHandler(this.FormNotationKey_Load);
            this.FormClosed += new FormClosedEventHandler(this.FormNotationKey_FormClosed);
            this.ResumeLayout(false);
        }

        #endregion DESIGNER
    }
}
