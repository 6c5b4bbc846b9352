/*
 * Shows a dialog for editing a private copy of a ChData object. Edits to X and Y are written into
 * that copy, and the read-only Ch box is refreshed from the copy's ChDbValue after each change.
 * The caller reads the result from Data once the dialog closes with OK or Cancel. The constructor
 * subscribes to connection-closed and language-change events and Form_Closed removes them, so the
 * form closes itself when the connection drops and re-translates its captions live.
 */
using System;
using System.Windows.Forms;
using Spirit.TranslationManager;
using System.ComponentModel;

namespace PRILANIX
{
	public class FormCh : Form, ITranslatable
	{
		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.Misc.UltraLabel lblWelcome;
		private System.Windows.Forms.Button btnCancel;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneX;
		private System.Windows.Forms.Label lblX;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneY;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCopyLast;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCh;
		private System.Windows.Forms.Label lblCh;
		private System.Windows.Forms.Label lblLimeType;

		public ChData Data { get; private set; }
		public FormCh()
            : this(new ChData())
		{
		}
		public FormCh(ChData data)
		{
			// Cloning keeps edits away from the caller's instance, so a cancelled dialog leaves
			// the original values unchanged.
			this.Data = data.Clone();
			
			// The wait cursor set here is reset in Form_Shown once the form is on screen.
			Cursor.Current = Cursors.WaitCursor;
			this.InitializeComponent();
			
			// Both handlers are removed in Form_Closed; without that, these long-lived event
			// sources would keep referencing the closed form and calling into it.
			DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;
			Program.LanguageManager.AfterLanguageChange += this.OnChangeLanguage;
			this.translateTexts();
		}

		private void From_Load(object sender, EventArgs e)
		{
			this.data2Controls();
		}
		private void Form_Shown(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.Default;
		}
		
		private void Form_Closed(object sender, FormClosedEventArgs e)
		{
			DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
			Program.LanguageManager.AfterLanguageChange -= this.OnChangeLanguage;
		}
		
		private void DatabaseManager_OnConnectionClosed()
		{
			Close();
		}
		
		public void OnChangeLanguage(Language toLng)
		{
			this.translateTexts();
		}
		
		private string getText(int id)
		{
			return Program.Translator.getTextByID(id);
		}
		
		private void translateTexts()
		{
			this.Text = getText(1769); //Correction Factor for Hydrated Lime (C h)
			lblWelcome.Text = getText(1769); //Correction Factor for Hydrated Lime (C h)
			lblX.Text = getText(1762); //Proportion of hydrated lime, X
			lblY.Text = getText(1763); //Water content, Y
			btnSave.Text = getText(1882); //Apply
			btnCancel.Text = getText(113); //Cancel
			btnCopyLast.Text = getText(1756); //Copy last
		}

        private void data2Controls()
        {
            // Copies every field of Data into the controls; it runs on Load and again after Copy
            // last replaces Data's values.
            lblLimeType.Text = Data.LimeType.Name;
			this.uneX.Value = toDbValue(Data.X);
			this.uneY.Value = toDbValue(Data.Y);
			this.uneCh.Value = Data.ChDbValue;
        }		
		/// <summary>
		/// Turns a missing value into DBNull.Value for the nullable editors, e.g. null becomes
		/// DBNull while 2.5 stays 2.5.
		/// </summary>
		private object toDbValue(double? value)
		{
			if (!value.HasValue)
				return DBNull.Value;
			return value.Value;
		}
		
		/// <summary>
		/// Shared by uneX and uneY: the sender picks which field of Data to update, and Ch is then
		/// recomputed from both values.
		/// </summary>
		private void une_ValueChanged(object sender, EventArgs e)
		{
			if (sender == this.uneX)
				Data.X = Utilities.Convert2DoubleOrNull(this.uneX.Value);
			else if (sender == this.uneY)
				Data.Y = Utilities.Convert2DoubleOrNull(this.uneY.Value);
			
			this.uneCh.Value = Data.ChDbValue;
		}
		
		private void btnSave_Click(object sender, EventArgs e)
		{
			// btnSave's DialogResult is OK, set in InitializeComponent, so closing here reports OK
			// while Data already holds the edits.
			Close();
		}
		private void btnCopyLast_Click(object sender, EventArgs e)
		{
            Data.CopyLast();
            // CopyLast changes Data's values in place, so the controls must be reloaded to show
            // them.
            data2Controls();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.uneX = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.lblX = new System.Windows.Forms.Label();
			this.uneY = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.lblY = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCopyLast = new System.Windows.Forms.Button();
			this.uneCh = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.lblCh = new System.Windows.Forms.Label();
			this.lblLimeType = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.uneX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uneY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uneCh)).BeginInit();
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
			this.lblWelcome.Size = new System.Drawing.Size(439, 41);
			this.lblWelcome.TabIndex = 0;
			this.lblWelcome.Text = "Correction Factor for Hydrated Lime (C h)";
			this.lblWelcome.WrapText = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(352, 183);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 28);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// uneX
			// 
			this.uneX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.uneX.Location = new System.Drawing.Point(310, 76);
			this.uneX.Margin = new System.Windows.Forms.Padding(0);
			this.uneX.MaskInput = "{double:9.3}";
			this.uneX.MaxValue = 999999999999D;
			this.uneX.MinValue = 0D;
			this.uneX.Name = "uneX";
			this.uneX.Nullable = true;
			this.uneX.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.uneX.PromptChar = ' ';
			this.uneX.Size = new System.Drawing.Size(117, 21);
			this.uneX.SpinIncrement = 1D;
			this.uneX.TabIndex = 5;
			this.uneX.Value = null;
			this.uneX.ValueChanged += new System.EventHandler(this.une_ValueChanged);
			// 
			// lblX
			// 
			this.lblX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblX.AutoEllipsis = true;
			this.lblX.Location = new System.Drawing.Point(12, 80);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(295, 14);
			this.lblX.TabIndex = 24;
			this.lblX.Text = "Proportion of hydrated lime, X";
			this.lblX.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// uneY
			// 
			this.uneY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.uneY.Location = new System.Drawing.Point(310, 107);
			this.uneY.Margin = new System.Windows.Forms.Padding(0);
			this.uneY.MaskInput = "{double:9.3}";
			this.uneY.MaxValue = 999999999999D;
			this.uneY.MinValue = 0D;
			this.uneY.Name = "uneY";
			this.uneY.Nullable = true;
			this.uneY.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.uneY.PromptChar = ' ';
			this.uneY.Size = new System.Drawing.Size(117, 21);
			this.uneY.SpinIncrement = 1D;
			this.uneY.TabIndex = 6;
			this.uneY.Value = null;
			this.uneY.ValueChanged += new System.EventHandler(this.une_ValueChanged);
			// 
			// lblY
			// 
			this.lblY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblY.AutoEllipsis = true;
			this.lblY.Location = new System.Drawing.Point(12, 111);
			this.lblY.Name = "lblY";
			this.lblY.Size = new System.Drawing.Size(295, 14);
			this.lblY.TabIndex = 26;
			this.lblY.Text = "Water content, Y";
			this.lblY.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Location = new System.Drawing.Point(204, 183);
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
			this.btnCopyLast.Location = new System.Drawing.Point(12, 183);
			this.btnCopyLast.Name = "btnCopyLast";
			this.btnCopyLast.Size = new System.Drawing.Size(75, 28);
			this.btnCopyLast.TabIndex = 8;
			this.btnCopyLast.Text = "Copy last";
			this.btnCopyLast.UseVisualStyleBackColor = true;
			this.btnCopyLast.Click += new System.EventHandler(this.btnCopyLast_Click);
			// 
			// uneCh
			// 
			this.uneCh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.uneCh.Location = new System.Drawing.Point(310, 138);
			this.uneCh.Margin = new System.Windows.Forms.Padding(0);
			this.uneCh.MaskInput = "{double:9.3}";
			this.uneCh.MaxValue = 999999999999D;
			this.uneCh.MinValue = 0D;
			this.uneCh.Name = "uneCh";
			this.uneCh.Nullable = true;
			this.uneCh.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.uneCh.PromptChar = ' ';
			this.uneCh.ReadOnly = true;
			this.uneCh.Size = new System.Drawing.Size(117, 21);
			this.uneCh.SpinIncrement = 1D;
			this.uneCh.TabIndex = 29;
			this.uneCh.Value = null;
			// 
			// lblCh
			// 
			this.lblCh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblCh.AutoEllipsis = true;
			this.lblCh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCh.Location = new System.Drawing.Point(12, 142);
			this.lblCh.Name = "lblCh";
			this.lblCh.Size = new System.Drawing.Size(295, 14);
			this.lblCh.TabIndex = 30;
			this.lblCh.Text = "C h";
			this.lblCh.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblLimeType
			// 
			this.lblLimeType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblLimeType.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLimeType.Location = new System.Drawing.Point(25, 47);
			this.lblLimeType.Name = "lblLimeType";
			this.lblLimeType.Size = new System.Drawing.Size(402, 23);
			this.lblLimeType.TabIndex = 31;
			this.lblLimeType.Text = "Lime Type";
			this.lblLimeType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// FormCh
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(439, 223);
			this.Controls.Add(this.lblLimeType);
			this.Controls.Add(this.lblCh);
			this.Controls.Add(this.uneCh);
			this.Controls.Add(this.btnCopyLast);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.lblY);
			this.Controls.Add(this.uneY);
			this.Controls.Add(this.lblX);
			this.Controls.Add(this.uneX);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblWelcome);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormCh";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Closed);
			this.Load += new System.EventHandler(this.From_Load);
			this.Shown += new System.EventHandler(this.Form_Shown);
			((System.ComponentModel.ISupportInitialize)(this.uneX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uneY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uneCh)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
