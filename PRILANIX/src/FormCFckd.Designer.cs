using System.Windows.Forms;
using Infragistics.Win.Misc;
using System;
using Infragistics.Win;

namespace PRILANIX
{
    partial class FormCFckd
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private UltraLabel lblWelcome;
        private Button btnCancel;

        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMd;
        private Label lblMd;
        private Label lblMcl;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMcl;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCd;
        private Label lblCd;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneFd;
        private Label lblFd;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneEFc;
        private Label lblEFc;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneEFcl;
        private Label lblEFcl;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCFckd;
        private Label lblCFckd;
        private Button btnSave;
        private Button btnCopyLast;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.uneMd = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblMd = new System.Windows.Forms.Label();
            this.lblMcl = new System.Windows.Forms.Label();
            this.uneMcl = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneCd = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCd = new System.Windows.Forms.Label();
            this.uneFd = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblFd = new System.Windows.Forms.Label();
            this.uneEFc = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblEFc = new System.Windows.Forms.Label();
            this.uneEFcl = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblEFcl = new System.Windows.Forms.Label();
            this.uneCFckd = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCFckd = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCopyLast = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.uneMd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMcl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneFd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFcl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCFckd)).BeginInit();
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
            this.lblWelcome.Size = new System.Drawing.Size(599, 41);
            this.lblWelcome.TabIndex = 0;
            this.lblWelcome.Text = "Correction Factor for Cement Kiln Dust, CF ckd";
            this.lblWelcome.WrapText = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(512, 298);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // uneMd
            // 
            this.uneMd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneMd.Location = new System.Drawing.Point(470, 58);
            this.uneMd.Margin = new System.Windows.Forms.Padding(0);
            this.uneMd.MaskInput = "{double:9.5}";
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
            this.lblMd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMd.AutoEllipsis = true;
            this.lblMd.Location = new System.Drawing.Point(12, 62);
            this.lblMd.Name = "lblMd";
            this.lblMd.Size = new System.Drawing.Size(455, 14);
            this.lblMd.TabIndex = 16;
            this.lblMd.Text = "Weight of CKD not recylcled to the kiln (tonnes), Md";
            this.lblMd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMcl
            // 
            this.lblMcl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMcl.AutoEllipsis = true;
            this.lblMcl.Location = new System.Drawing.Point(12, 92);
            this.lblMcl.Name = "lblMcl";
            this.lblMcl.Size = new System.Drawing.Size(455, 14);
            this.lblMcl.TabIndex = 17;
            this.lblMcl.Text = "Weight of clinker produced (tonnes), Mcl";
            this.lblMcl.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uneMcl
            // 
            this.uneMcl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneMcl.Location = new System.Drawing.Point(470, 88);
            this.uneMcl.Margin = new System.Windows.Forms.Padding(0);
            this.uneMcl.MaskInput = "{double:9.5}";
            this.uneMcl.MaxValue = 999999999999D;
            this.uneMcl.MinValue = 0D;
            this.uneMcl.Name = "uneMcl";
            this.uneMcl.Nullable = true;
            this.uneMcl.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMcl.PromptChar = ' ';
            this.uneMcl.Size = new System.Drawing.Size(117, 21);
            this.uneMcl.SpinIncrement = 1D;
            this.uneMcl.TabIndex = 2;
            this.uneMcl.Value = null;
            this.uneMcl.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            // 
            // uneCd
            // 
            this.uneCd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneCd.Location = new System.Drawing.Point(470, 118);
            this.uneCd.Margin = new System.Windows.Forms.Padding(0);
            this.uneCd.MaskInput = "{double:1.5}";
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
            this.lblCd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCd.AutoEllipsis = true;
            this.lblCd.Location = new System.Drawing.Point(12, 122);
            this.lblCd.Name = "lblCd";
            this.lblCd.Size = new System.Drawing.Size(455, 14);
            this.lblCd.TabIndex = 20;
            this.lblCd.Text = "Weight of Fraction of original carbonate in the CKD (i.e., before calcination) (f" +
                "raction), Cd";
            this.lblCd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uneFd
            // 
            this.uneFd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneFd.Location = new System.Drawing.Point(470, 148);
            this.uneFd.Margin = new System.Windows.Forms.Padding(0);
            this.uneFd.MaskInput = "{double:1.5}";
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
            this.lblFd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFd.AutoEllipsis = true;
            this.lblFd.Location = new System.Drawing.Point(12, 152);
            this.lblFd.Name = "lblFd";
            this.lblFd.Size = new System.Drawing.Size(455, 14);
            this.lblFd.TabIndex = 22;
            this.lblFd.Text = "Fraction calcination of the original carbonate in the CKD (fraction), Fd";
            this.lblFd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uneEFc
            // 
            this.uneEFc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneEFc.Location = new System.Drawing.Point(470, 179);
            this.uneEFc.Margin = new System.Windows.Forms.Padding(0);
            this.uneEFc.MaskInput = "{double:9.5}";
            this.uneEFc.MaxValue = 999999999999D;
            this.uneEFc.MinValue = 0D;
            this.uneEFc.Name = "uneEFc";
            this.uneEFc.Nullable = true;
            this.uneEFc.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneEFc.PromptChar = ' ';
            this.uneEFc.Size = new System.Drawing.Size(117, 21);
            this.uneEFc.SpinIncrement = 1D;
            this.uneEFc.TabIndex = 5;
            this.uneEFc.Value = null;
            this.uneEFc.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            // 
            // lblEFc
            // 
            this.lblEFc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEFc.AutoEllipsis = true;
            this.lblEFc.Location = new System.Drawing.Point(12, 183);
            this.lblEFc.Name = "lblEFc";
            this.lblEFc.Size = new System.Drawing.Size(455, 14);
            this.lblEFc.TabIndex = 24;
            this.lblEFc.Text = "Emission factor for the carbonate (tonnes CO2/ tonne carbonate), EFc";
            this.lblEFc.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uneEFcl
            // 
            this.uneEFcl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneEFcl.Location = new System.Drawing.Point(470, 210);
            this.uneEFcl.Margin = new System.Windows.Forms.Padding(0);
            this.uneEFcl.MaskInput = "{double:9.5}";
            this.uneEFcl.MaxValue = 999999999999D;
            this.uneEFcl.MinValue = 0D;
            this.uneEFcl.Name = "uneEFcl";
            this.uneEFcl.Nullable = true;
            this.uneEFcl.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneEFcl.PromptChar = ' ';
            this.uneEFcl.Size = new System.Drawing.Size(117, 21);
            this.uneEFcl.SpinIncrement = 1D;
            this.uneEFcl.TabIndex = 6;
            this.uneEFcl.Value = null;
            this.uneEFcl.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            // 
            // lblEFcl
            // 
            this.lblEFcl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEFcl.AutoEllipsis = true;
            this.lblEFcl.Location = new System.Drawing.Point(12, 214);
            this.lblEFcl.Name = "lblEFcl";
            this.lblEFcl.Size = new System.Drawing.Size(455, 14);
            this.lblEFcl.TabIndex = 26;
            this.lblEFcl.Text = "Emission factor for clinker uncorrected for CKD (tonnes CO2/tonne clinker), EFcl";
            this.lblEFcl.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uneCFckd
            // 
            this.uneCFckd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneCFckd.Location = new System.Drawing.Point(470, 254);
            this.uneCFckd.Margin = new System.Windows.Forms.Padding(0);
            this.uneCFckd.MaskInput = "{double:9.5}";
            this.uneCFckd.MaxValue = 999999999999D;
            this.uneCFckd.MinValue = 0D;
            this.uneCFckd.Name = "uneCFckd";
            this.uneCFckd.Nullable = true;
            this.uneCFckd.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCFckd.PromptChar = ' ';
            this.uneCFckd.ReadOnly = true;
            this.uneCFckd.Size = new System.Drawing.Size(117, 21);
            this.uneCFckd.SpinIncrement = 1D;
            this.uneCFckd.TabIndex = 7;
            this.uneCFckd.Value = null;
            // 
            // lblCFckd
            // 
            this.lblCFckd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCFckd.AutoEllipsis = true;
            this.lblCFckd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCFckd.Location = new System.Drawing.Point(12, 258);
            this.lblCFckd.Name = "lblCFckd";
            this.lblCFckd.Size = new System.Drawing.Size(455, 14);
            this.lblCFckd.TabIndex = 28;
            this.lblCFckd.Text = "CF ckd";
            this.lblCFckd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(364, 298);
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
            this.btnCopyLast.Location = new System.Drawing.Point(15, 298);
            this.btnCopyLast.Name = "btnCopyLast";
            this.btnCopyLast.Size = new System.Drawing.Size(75, 28);
            this.btnCopyLast.TabIndex = 8;
            this.btnCopyLast.Text = "Copy last";
            this.btnCopyLast.UseVisualStyleBackColor = true;
            this.btnCopyLast.Click += new System.EventHandler(this.btnCopyLast_Click);
            // 
            // FormCFckd
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(599, 338);
            this.Controls.Add(this.btnCopyLast);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblCFckd);
            this.Controls.Add(this.uneCFckd);
            this.Controls.Add(this.lblEFcl);
            this.Controls.Add(this.uneEFcl);
            this.Controls.Add(this.lblEFc);
            this.Controls.Add(this.uneEFc);
            this.Controls.Add(this.lblFd);
            this.Controls.Add(this.uneFd);
            this.Controls.Add(this.lblCd);
            this.Controls.Add(this.uneCd);
            this.Controls.Add(this.uneMcl);
            this.Controls.Add(this.lblMcl);
            this.Controls.Add(this.lblMd);
            this.Controls.Add(this.uneMd);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblWelcome);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCFckd";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Closed);
            this.Load += new System.EventHandler(this.From_Load);
            this.Shown += new System.EventHandler(this.Form_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.uneMd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMcl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneFd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFcl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCFckd)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
