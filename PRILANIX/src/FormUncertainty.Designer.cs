namespace PRILANIX
{
    partial class FormUncertainty
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.btnSave = new System.Windows.Forms.Button();
            this.lblLowerAd = new System.Windows.Forms.Label();
            this.ad_u_lower = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblUpperAd = new System.Windows.Forms.Label();
            this.ad_u_upper = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.gbxADU = new System.Windows.Forms.GroupBox();
            this.gbxEFU = new System.Windows.Forms.GroupBox();
            this.lblGas = new System.Windows.Forms.Label();
            this.comGas = new System.Windows.Forms.ComboBox();
            this.ef_u_lower = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ef_u_upper = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblUpperEf = new System.Windows.Forms.Label();
            this.lblLowerEf = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.txtIpccCategory = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ad_u_lower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_u_upper)).BeginInit();
            this.gbxADU.SuspendLayout();
            this.gbxEFU.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ef_u_lower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ef_u_upper)).BeginInit();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            this.lblWelcome.Appearance = appearance1;
            this.lblWelcome.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWelcome.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblWelcome.Location = new System.Drawing.Point(0, 0);
            this.lblWelcome.Margin = new System.Windows.Forms.Padding(4);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(470, 41);
            this.lblWelcome.TabIndex = 3;
            this.lblWelcome.Text = "Uncertainties";
            this.lblWelcome.WrapText = false;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSave.Location = new System.Drawing.Point(12, 243);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 28);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblLowerAd
            // 
            this.lblLowerAd.AutoSize = true;
            this.lblLowerAd.Location = new System.Drawing.Point(11, 23);
            this.lblLowerAd.Name = "lblLowerAd";
            this.lblLowerAd.Size = new System.Drawing.Size(36, 13);
            this.lblLowerAd.TabIndex = 6;
            this.lblLowerAd.Text = "Lower";
            // 
            // ad_u_lower
            // 
            this.ad_u_lower.FormatString = "";
            this.ad_u_lower.Location = new System.Drawing.Point(78, 19);
            this.ad_u_lower.MaskInput = "{double:-3.2} %";
            this.ad_u_lower.MaxValue = 0;
            this.ad_u_lower.MinValue = -1000;
            this.ad_u_lower.Name = "ad_u_lower";
            this.ad_u_lower.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.ad_u_lower.PromptChar = ' ';
            this.ad_u_lower.Size = new System.Drawing.Size(100, 21);
            this.ad_u_lower.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.ad_u_lower.TabIndex = 1;
            this.ad_u_lower.ValueChanged += new System.EventHandler(this.ad_u_lower_ValueChanged);
            this.ad_u_lower.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.ad_u_lower_ValidationError);
            // 
            // lblUpperAd
            // 
            this.lblUpperAd.AutoSize = true;
            this.lblUpperAd.Location = new System.Drawing.Point(259, 23);
            this.lblUpperAd.Name = "lblUpperAd";
            this.lblUpperAd.Size = new System.Drawing.Size(36, 13);
            this.lblUpperAd.TabIndex = 7;
            this.lblUpperAd.Text = "Upper";
            // 
            // ad_u_upper
            // 
            this.ad_u_upper.FormatString = "";
            this.ad_u_upper.Location = new System.Drawing.Point(328, 19);
            this.ad_u_upper.MaskInput = "{double:+3.2} %";
            this.ad_u_upper.MaxValue = 1000;
            this.ad_u_upper.MinValue = 0;
            this.ad_u_upper.Name = "ad_u_upper";
            this.ad_u_upper.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.ad_u_upper.PromptChar = ' ';
            this.ad_u_upper.Size = new System.Drawing.Size(100, 21);
            this.ad_u_upper.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.ad_u_upper.TabIndex = 2;
            this.ad_u_upper.ValueChanged += new System.EventHandler(this.ad_u_upper_ValueChanged);
            this.ad_u_upper.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.ad_u_upper_ValidationError);
            // 
            // gbxADU
            // 
            this.gbxADU.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxADU.Controls.Add(this.ad_u_lower);
            this.gbxADU.Controls.Add(this.ad_u_upper);
            this.gbxADU.Controls.Add(this.lblUpperAd);
            this.gbxADU.Controls.Add(this.lblLowerAd);
            this.gbxADU.Location = new System.Drawing.Point(12, 86);
            this.gbxADU.Name = "gbxADU";
            this.gbxADU.Size = new System.Drawing.Size(446, 53);
            this.gbxADU.TabIndex = 9;
            this.gbxADU.TabStop = false;
            this.gbxADU.Text = "Activitiy Data Uncertainties";
            // 
            // gbxEFU
            // 
            this.gbxEFU.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxEFU.Controls.Add(this.lblGas);
            this.gbxEFU.Controls.Add(this.comGas);
            this.gbxEFU.Controls.Add(this.ef_u_lower);
            this.gbxEFU.Controls.Add(this.ef_u_upper);
            this.gbxEFU.Controls.Add(this.lblUpperEf);
            this.gbxEFU.Controls.Add(this.lblLowerEf);
            this.gbxEFU.Location = new System.Drawing.Point(12, 150);
            this.gbxEFU.Name = "gbxEFU";
            this.gbxEFU.Size = new System.Drawing.Size(446, 82);
            this.gbxEFU.TabIndex = 10;
            this.gbxEFU.TabStop = false;
            this.gbxEFU.Text = "Emission Factors Uncertainties";
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(11, 22);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(26, 13);
            this.lblGas.TabIndex = 13;
            this.lblGas.Text = "Gas";
            // 
            // comGas
            // 
            this.comGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comGas.FormattingEnabled = true;
            this.comGas.Location = new System.Drawing.Point(78, 19);
            this.comGas.Name = "comGas";
            this.comGas.Size = new System.Drawing.Size(350, 21);
            this.comGas.TabIndex = 3;
            this.comGas.SelectedIndexChanged += new System.EventHandler(this.comGas_SelectedIndexChanged);
            // 
            // ef_u_lower
            // 
            this.ef_u_lower.FormatString = "";
            this.ef_u_lower.Location = new System.Drawing.Point(78, 46);
            this.ef_u_lower.MaskInput = "{double:-3.2} %";
            this.ef_u_lower.MaxValue = 0;
            this.ef_u_lower.MinValue = -1000;
            this.ef_u_lower.Name = "ef_u_lower";
            this.ef_u_lower.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.ef_u_lower.PromptChar = ' ';
            this.ef_u_lower.Size = new System.Drawing.Size(100, 21);
            this.ef_u_lower.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.ef_u_lower.TabIndex = 4;
            this.ef_u_lower.ValueChanged += new System.EventHandler(this.ef_u_lower_ValueChanged);
            this.ef_u_lower.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.ef_u_lower_ValidationError);
            // 
            // ef_u_upper
            // 
            this.ef_u_upper.FormatString = "";
            this.ef_u_upper.Location = new System.Drawing.Point(328, 48);
            this.ef_u_upper.MaskInput = "{double:+3.2} %";
            this.ef_u_upper.MaxValue = 1000;
            this.ef_u_upper.MinValue = 0;
            this.ef_u_upper.Name = "ef_u_upper";
            this.ef_u_upper.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.ef_u_upper.PromptChar = ' ';
            this.ef_u_upper.Size = new System.Drawing.Size(100, 21);
            this.ef_u_upper.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.ef_u_upper.TabIndex = 5;
            this.ef_u_upper.ValueChanged += new System.EventHandler(this.ef_u_upper_ValueChanged);
            this.ef_u_upper.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.ef_u_upper_ValidationError);
            // 
            // lblUpperEf
            // 
            this.lblUpperEf.AutoSize = true;
            this.lblUpperEf.Location = new System.Drawing.Point(259, 52);
            this.lblUpperEf.Name = "lblUpperEf";
            this.lblUpperEf.Size = new System.Drawing.Size(36, 13);
            this.lblUpperEf.TabIndex = 11;
            this.lblUpperEf.Text = "Upper";
            // 
            // lblLowerEf
            // 
            this.lblLowerEf.AutoSize = true;
            this.lblLowerEf.Location = new System.Drawing.Point(11, 52);
            this.lblLowerEf.Name = "lblLowerEf";
            this.lblLowerEf.Size = new System.Drawing.Size(36, 13);
            this.lblLowerEf.TabIndex = 10;
            this.lblLowerEf.Text = "Lower";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Location = new System.Drawing.Point(12, 58);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(49, 13);
            this.lblCategory.TabIndex = 11;
            this.lblCategory.Text = "Category";
            // 
            // txtIpccCategory
            // 
            this.txtIpccCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIpccCategory.Location = new System.Drawing.Point(90, 55);
            this.txtIpccCategory.Name = "txtIpccCategory";
            this.txtIpccCategory.ReadOnly = true;
            this.txtIpccCategory.Size = new System.Drawing.Size(368, 20);
            this.txtIpccCategory.TabIndex = 12;
            this.txtIpccCategory.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(383, 243);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormUncertainty
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(470, 283);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtIpccCategory);
            this.Controls.Add(this.lblCategory);
            this.Controls.Add(this.gbxEFU);
            this.Controls.Add(this.gbxADU);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblWelcome);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUncertainty";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Uncertainties";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormUncertainty_FormClosed);
            this.Load += new System.EventHandler(this.FormUncertainty_Load);
            this.Shown += new System.EventHandler(this.FormUncertainty_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.ad_u_lower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_u_upper)).EndInit();
            this.gbxADU.ResumeLayout(false);
            this.gbxADU.PerformLayout();
            this.gbxEFU.ResumeLayout(false);
            this.gbxEFU.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ef_u_lower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ef_u_upper)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblLowerAd;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor ad_u_lower;
        private System.Windows.Forms.Label lblUpperAd;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor ad_u_upper;
        private System.Windows.Forms.GroupBox gbxADU;
        private System.Windows.Forms.GroupBox gbxEFU;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor ef_u_lower;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor ef_u_upper;
        private System.Windows.Forms.Label lblUpperEf;
        private System.Windows.Forms.Label lblLowerEf;
        private System.Windows.Forms.Label lblGas;
        private System.Windows.Forms.ComboBox comGas;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.TextBox txtIpccCategory;
        private System.Windows.Forms.Button btnCancel;

    }
}
