/*
 * Fills a drop down with the neutral cultures, except the invariant one, sorted by English name.
 * Each item is shown as "name - two-letter code" through the Format event. OK stays disabled until
 * an item is selected. The dialog result comes from the buttons' DialogResult.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace TranslationEditor
{
    /// <summary>
    /// Lets the user pick the culture of a new language; the caller reads it from NewCI after OK.
    /// </summary>
    public class FrmNewLanguage : Form
    {
        private Label lblCulture;
        private ComboBox cbxCulture;
        private Button btnOK;
        private Button btnCancel;

        public FrmNewLanguage()
        {
            InitializeComponent();

            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.NeutralCultures);
            // The comparison follows the current culture, so the order can differ between machines
            // set to other cultures.
            Array.Sort(cultures, (a, b) => string.Compare(a.EnglishName, b.EnglishName, StringComparison.CurrentCulture));
            foreach (CultureInfo ci in cultures)
            {
                // The invariant culture has no language of its own.
                if (ci.Name.Length > 0)
                {
                    cbxCulture.Items.Add(ci);
                }
            }
        }

        /// <summary>
        /// The chosen culture; null until one is chosen.
        /// </summary>
        public CultureInfo NewCI
        {
            get { return cbxCulture.SelectedItem as CultureInfo; }
        }

        private void cbxCulture_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = NewCI != null;
        }

        private void cbxCulture_Format(object sender, ListControlConvertEventArgs e)
        {
            CultureInfo ci = (CultureInfo)e.ListItem;
            // For example, the neutral culture "de" shows as "German - de". The item itself stays
            // the CultureInfo that NewCI returns.
            e.Value = string.Format("{0} - {1}", ci.EnglishName, ci.TwoLetterISOLanguageName);
        }

        #region DESIGNER

        private void InitializeComponent()
        {
            this.lblCulture = new Label();
            this.cbxCulture = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblCulture
            // 
            this.lblCulture.Location = new Point(12, 12);
            this.lblCulture.Name = "lblCulture";
            this.lblCulture.Size = new Size(260, 18);
            this.lblCulture.Text = "Language:";
            // 
            // cbxCulture
            // 
            this.cbxCulture.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxCulture.FormattingEnabled = true;
            this.cbxCulture.Location = new Point(12, 33);
            this.cbxCulture.Name = "cbxCulture";
            this.cbxCulture.Size = new Size(260, 21);
            this.cbxCulture.TabIndex = 0;
            this.cbxCulture.SelectedIndexChanged += new EventHandler(this.cbxCulture_SelectedIndexChanged);
            this.cbxCulture.Format += new ListControlConvertEventHandler(this.cbxCulture_Format);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new Point(116, 66);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(197, 66);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // FrmNewLanguage
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(284, 103);
            this.Controls.Add(this.lblCulture);
            this.Controls.Add(this.cbxCulture);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNewLanguage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New Language";
            this.ResumeLayout(false);
        }

        #endregion DESIGNER
    }
}
