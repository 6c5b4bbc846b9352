/*
 * A dialog for editing a copy of a CFlkdData object. The constructor clones the data it is given,
 * and Load copies its values into the numeric editors. Each edit writes the value back into the
 * copy and refreshes the read-only result editor from CFlkdDbValue. The form subscribes to
 * connection-closed and language-change events in the constructor and unsubscribes in Form_Closed;
 * if the connection closes, the form closes itself. The Save and Cancel buttons close the form
 * with an OK or Cancel DialogResult, and Data exposes the edited copy.
 */
using System;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public class FormCFlkd : Form, ITranslatable
    {
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private System.Windows.Forms.Button btnCancel;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMd;
        private System.Windows.Forms.Label lblMd;
        private System.Windows.Forms.Label lblMl;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMl;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCd;
        private System.Windows.Forms.Label lblCd;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneFd;
        private System.Windows.Forms.Label lblFd;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCFlkd;
        private System.Windows.Forms.Label lblCFckd;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCopyLast;
        private System.Windows.Forms.Label lblLimeType;

        /// <summary>
        /// Edits in this dialog go to the object returned by Clone, not to the instance passed to
        /// the constructor.
        /// </summary>
        public CFlkdData Data { get; private set; }

        public FormCFlkd()
            : this(new CFlkdData())
        {
        }

        public FormCFlkd(CFlkdData data)
        {
            this.Data = data.Clone();
            // The wait cursor covers control construction and is reset in Form_Shown.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();

            // Both handlers are removed in Form_Closed; otherwise the long-lived managers would
            // keep referencing this form after it closes.
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            // Replaces the designer's English texts with translated ones.
            this.translateTexts();
        }

        private void From_Load(object sender, EventArgs e)
        {
            // Runs after InitializeComponent, so the editors exist. Setting their values fires
            // une_ValueChanged, which writes the same values back into Data.
            this.data2Controls();
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        private void Form_Closed(object sender, FormClosedEventArgs e)
        {
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        // Si cambia la base de datos mientras esta ventana este abierta, la cerramos.
        private void DatabaseManager_OnConnectionClosed()
        {
            this.Close();
        }

        public void OnChangeLanguage(Language toLng)
        {
            this.translateTexts();
        }

        string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        private void translateTexts()
        {
            // The title bar and the header label share one text id.
            this.Text = getText(1768);
            this.lblWelcome.Text = getText(1768);
            this.lblMd.Text = getText(1758);
            this.lblMl.Text = getText(1759);
            this.lblCd.Text = getText(1760);
            this.lblFd.Text = getText(1761);
            this.btnSave.Text = getText(1882);
            this.btnCancel.Text = getText(113);
            this.btnCopyLast.Text = getText(1756);
        }
        #region UI > Data

        private void data2Controls()
        {
            // LimeType must not be null here.
            this.lblLimeType.Text = Data.LimeType.Name;

            this.uneMd.Value =       toDbValue(Data.Md);
            this.uneMl.Value =       toDbValue(Data.Ml);
            this.uneCd.Value =       toDbValue(Data.Cd);
            this.uneFd.Value =       toDbValue(Data.Fd);
            this.uneCFlkd.Value =    Data.CFlkdDbValue;
        }

        /// <summary>
        /// Turns null into DBNull.Value so an unset field reaches the nullable editor as DBNull;
        /// for example, null gives DBNull and 2.5 gives a boxed 2.5.
        /// </summary>
        private object toDbValue(double? value)
        {
            if (!value.HasValue)
                return DBNull.Value;
            return value;
        }

        /// <summary>
        /// A shared handler for the four input editors, which picks the field by sender reference.
        /// The result editor has no handler, so setting it below does not recurse.
        /// </summary>
        private void une_ValueChanged(object sender, EventArgs e)
        {
            if (sender == uneMd)
            {
                this.Data.Md = Utilities.Convert2DoubleOrNull(uneMd.Value);
            }
            else if (sender == uneMl)
            {
                this.Data.Ml = Utilities.Convert2DoubleOrNull(uneMl.Value);
            }
            else if (sender == uneCd)
            {
                this.Data.Cd = Utilities.Convert2DoubleOrNull(uneCd.Value);
            }
            else if (sender == uneFd)
            {
                this.Data.Fd = Utilities.Convert2DoubleOrNull(uneFd.Value);
            }

            // Recomputed after every input change, so the result always reflects Data's current
            // inputs.
            this.uneCFlkd.Value = this.Data.CFlkdDbValue;
        }
        
        #endregion

        #region Events

        private void btnSave_Click(object sender, EventArgs e)
        {     
            // Data is already current from ValueChanged. The designer gives this button
            // DialogResult.OK, which becomes the dialog's result.
            Close();
        }

        private void btnCopyLast_Click(object sender, EventArgs e)
        {
            // Data is changed first, then data2Controls redisplays all fields from it.
            this.Data.CopyLast();
            this.data2Controls();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Cd and Fd accept 0 to 1, while Md, Ml and the result accept 0 to 999999999999; all
        /// editors are nullable doubles.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.uneMd = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblMd = new System.Windows.Forms.Label();
            this.lblMl = new System.Windows.Forms.Label();
            this.uneMl = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneCd = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCd = new System.Windows.Forms.Label();
            this.uneFd = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblFd = new System.Windows.Forms.Label();
            this.uneCFlkd = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCFckd = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCopyLast = new System.Windows.Forms.Button();
            this.lblLimeType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.uneMd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneFd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCFlkd)).BeginInit();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            this.lblWelcome.Appearance = appearance1;
            this.lblWelcome.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWelcome.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblWelcome.Location = new System.Drawing.Point(0, 0);
            this.lblWelcome.Margin = new System.Windows.Forms.Padding(4);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(570, 41);
            this.lblWelcome.TabIndex = 0;
            this.lblWelcome.Text = "Correction Factor for Lime Kiln Dust (CF lkd)";
            this.lblWelcome.WrapText = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(483, 243);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // uneMd
            // 
            this.uneMd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneMd.Location = new System.Drawing.Point(441, 75);
            this.uneMd.Margin = new System.Windows.Forms.Padding(0);
            this.uneMd.MaskInput = "{double:9.3}";
            this.uneMd.MaxValue = 999999999999D;
            this.uneMd.MinValue = 0D;
            this.uneMd.Name = "uneMd";
            this.uneMd.Nullable = true;
            this.uneMd.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMd.PromptChar = ' ';
            this.uneMd.Size = new System.Drawing.Size(117, 21);
            this.uneMd.SpinIncrement = 1D;
            this.uneMd.TabIndex = 1;
            this.uneMd.Value = null;
            this.uneMd.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            // 
            // lblMd
            // 
            this.lblMd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMd.AutoEllipsis = true;
            this.lblMd.Location = new System.Drawing.Point(12, 79);
            this.lblMd.Name = "lblMd";
            this.lblMd.Size = new System.Drawing.Size(426, 14);
            this.lblMd.TabIndex = 16;
            this.lblMd.Text = "Weight of LKD not recylcled to the kiln (tonnes), Md";
            this.lblMd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMl
            // 
            this.lblMl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMl.AutoEllipsis = true;
            this.lblMl.Location = new System.Drawing.Point(12, 109);
            this.lblMl.Name = "lblMl";
            this.lblMl.Size = new System.Drawing.Size(426, 14);
            this.lblMl.TabIndex = 17;
            this.lblMl.Text = "Weight of lime produced (tonnes), Ml";
            this.lblMl.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uneMl
            // 
            this.uneMl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneMl.Location = new System.Drawing.Point(441, 105);
            this.uneMl.Margin = new System.Windows.Forms.Padding(0);
            this.uneMl.MaskInput = "{double:9.3}";
            this.uneMl.MaxValue = 999999999999D;
            this.uneMl.MinValue = 0D;
            this.uneMl.Name = "uneMl";
            this.uneMl.Nullable = true;
            this.uneMl.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMl.PromptChar = ' ';
            this.uneMl.Size = new System.Drawing.Size(117, 21);
            this.uneMl.SpinIncrement = 1D;
            this.uneMl.TabIndex = 2;
            this.uneMl.Value = null;
            this.uneMl.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            // 
            // uneCd
            // 
            this.uneCd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneCd.Location = new System.Drawing.Point(441, 135);
            this.uneCd.Margin = new System.Windows.Forms.Padding(0);
            this.uneCd.MaskInput = "{double:1.3}";
            this.uneCd.MaxValue = 1D;
            this.uneCd.MinValue = 0D;
            this.uneCd.Name = "uneCd";
            this.uneCd.Nullable = true;
            this.uneCd.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCd.PromptChar = ' ';
            this.uneCd.Size = new System.Drawing.Size(117, 21);
            this.uneCd.SpinIncrement = 1D;
            this.uneCd.TabIndex = 3;
            this.uneCd.Value = null;
            this.uneCd.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            // 
            // lblCd
            // 
            this.lblCd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCd.AutoEllipsis = true;
            this.lblCd.Location = new System.Drawing.Point(12, 139);
            this.lblCd.Name = "lblCd";
            this.lblCd.Size = new System.Drawing.Size(426, 14);
            this.lblCd.TabIndex = 20;
            this.lblCd.Text = "Fraction of original carbonate in the LKD (i.e. before calcination) (fraction), Cd";
            this.lblCd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uneFd
            // 
            this.uneFd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneFd.Location = new System.Drawing.Point(441, 165);
            this.uneFd.Margin = new System.Windows.Forms.Padding(0);
            this.uneFd.MaskInput = "{double:1.3}";
            this.uneFd.MaxValue = 1D;
            this.uneFd.MinValue = 0D;
            this.uneFd.Name = "uneFd";
            this.uneFd.Nullable = true;
            this.uneFd.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneFd.PromptChar = ' ';
            this.uneFd.Size = new System.Drawing.Size(117, 21);
            this.uneFd.SpinIncrement = 1D;
            this.uneFd.TabIndex = 4;
            this.uneFd.Value = null;
            this.uneFd.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            // 
            // lblFd
            // 
            this.lblFd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFd.AutoEllipsis = true;
            this.lblFd.Location = new System.Drawing.Point(12, 169);
            this.lblFd.Name = "lblFd";
            this.lblFd.Size = new System.Drawing.Size(426, 14);
            this.lblFd.TabIndex = 22;
            this.lblFd.Text = "Fraction calcination of the original carbonate in the LKD (fraction), Fd";
            this.lblFd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uneCFlkd
            // 
            this.uneCFlkd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneCFlkd.Location = new System.Drawing.Point(441, 195);
            this.uneCFlkd.Margin = new System.Windows.Forms.Padding(0);
            this.uneCFlkd.MaskInput = "{double:9.3}";
            this.uneCFlkd.MaxValue = 999999999999D;
            this.uneCFlkd.MinValue = 0D;
            this.uneCFlkd.Name = "uneCFlkd";
            this.uneCFlkd.Nullable = true;
            this.uneCFlkd.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCFlkd.PromptChar = ' ';
            this.uneCFlkd.ReadOnly = true;
            this.uneCFlkd.Size = new System.Drawing.Size(117, 21);
            this.uneCFlkd.SpinIncrement = 1D;
            this.uneCFlkd.TabIndex = 7;
            this.uneCFlkd.Value = null;
            // 
            // lblCFckd
            // 
            this.lblCFckd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCFckd.AutoEllipsis = true;
            this.lblCFckd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCFckd.Location = new System.Drawing.Point(12, 199);
            this.lblCFckd.Name = "lblCFckd";
            this.lblCFckd.Size = new System.Drawing.Size(426, 14);
            this.lblCFckd.TabIndex = 28;
            this.lblCFckd.Text = "CF lkd";
            this.lblCFckd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(332, 243);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(142, 28);
            this.btnSave.TabIndex = 10;
            this.btnSave.Text = "Apply to worksheet cell";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCopyLast
            // 
            this.btnCopyLast.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCopyLast.Location = new System.Drawing.Point(12, 243);
            this.btnCopyLast.Name = "btnCopyLast";
            this.btnCopyLast.Size = new System.Drawing.Size(75, 28);
            this.btnCopyLast.TabIndex = 8;
            this.btnCopyLast.Text = "Copy last";
            this.btnCopyLast.UseVisualStyleBackColor = true;
            this.btnCopyLast.Click += new System.EventHandler(this.btnCopyLast_Click);
            // 
            // lblLimeType
            // 
            this.lblLimeType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLimeType.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLimeType.Location = new System.Drawing.Point(25, 47);
            this.lblLimeType.Name = "lblLimeType";
            this.lblLimeType.Size = new System.Drawing.Size(533, 23);
            this.lblLimeType.TabIndex = 31;
            this.lblLimeType.Text = "Lime Type";
            this.lblLimeType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FormCFlkd
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(570, 283);
            this.Controls.Add(this.lblLimeType);
            this.Controls.Add(this.btnCopyLast);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblCFckd);
            this.Controls.Add(this.uneCFlkd);
            this.Controls.Add(this.lblFd);
            this.Controls.Add(this.uneFd);
            this.Controls.Add(this.lblCd);
            this.Controls.Add(this.uneCd);
            this.Controls.Add(this.uneMl);
            this.Controls.Add(this.lblMl);
            this.Controls.Add(this.lblMd);
            this.Controls.Add(this.uneMd);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblWelcome);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCFlkd";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Closed);
            this.Load += new System.EventHandler(this.From_Load);
            this.Shown += new System.EventHandler(this.Form_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.uneMd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneFd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCFlkd)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
