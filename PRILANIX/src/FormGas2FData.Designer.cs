namespace PRILANIX
{
    partial class FormGas2FData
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
            this.lblGas = new System.Windows.Forms.Label();
            this.comGas = new System.Windows.Forms.ComboBox();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.gbx2F2 = new System.Windows.Forms.GroupBox();
            this.uneEfOtherYear = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneEfFirstYear = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblEfOtherYear = new System.Windows.Forms.Label();
            this.lblEfFirstYear = new System.Windows.Forms.Label();
            this.gbx2F1 = new System.Windows.Forms.GroupBox();
            this.lblGrowthRate = new System.Windows.Forms.Label();
            this.uneGrowthRate = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLifetime = new System.Windows.Forms.Label();
            this.uneLifetime = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblEF = new System.Windows.Forms.Label();
            this.uneDestroyed = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneEF = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblDestroyed = new System.Windows.Forms.Label();
            this.uneIntroYear = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblIntroYear = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblCountry = new System.Windows.Forms.Label();
            this.txtCountry = new System.Windows.Forms.TextBox();
            this.txtCategory = new System.Windows.Forms.TextBox();
            this.lblCategory = new System.Windows.Forms.Label();
            this.gbxData.SuspendLayout();
            this.gbx2F2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneEfOtherYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEfFirstYear)).BeginInit();
            this.gbx2F1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneGrowthRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLifetime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDestroyed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneIntroYear)).BeginInit();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            this.lblWelcome.Appearance = appearance1;
            this.lblWelcome.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWelcome.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblWelcome.Location = new System.Drawing.Point(0, 0);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(411, 33);
            this.lblWelcome.TabIndex = 17;
            this.lblWelcome.Text = "F-Gases Data";
            this.lblWelcome.WrapText = false;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(231, 302);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 28);
            this.btnSave.TabIndex = 19;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(9, 101);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(29, 13);
            this.lblGas.TabIndex = 21;
            this.lblGas.Text = "Gas";
            // 
            // comGas
            // 
            this.comGas.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comGas.FormattingEnabled = true;
            this.comGas.Location = new System.Drawing.Point(134, 98);
            this.comGas.Name = "comGas";
            this.comGas.Size = new System.Drawing.Size(263, 21);
            this.comGas.TabIndex = 20;
            this.comGas.SelectedIndexChanged += new System.EventHandler(this.comGas_SelectedIndexChanged);
            // 
            // gbxData
            // 
            this.gbxData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxData.Controls.Add(this.gbx2F2);
            this.gbxData.Controls.Add(this.gbx2F1);
            this.gbxData.Controls.Add(this.uneIntroYear);
            this.gbxData.Controls.Add(this.lblIntroYear);
            this.gbxData.Location = new System.Drawing.Point(12, 125);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(385, 166);
            this.gbxData.TabIndex = 22;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // gbx2F2
            // 
            this.gbx2F2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbx2F2.Controls.Add(this.uneEfOtherYear);
            this.gbx2F2.Controls.Add(this.uneEfFirstYear);
            this.gbx2F2.Controls.Add(this.lblEfOtherYear);
            this.gbx2F2.Controls.Add(this.lblEfFirstYear);
            this.gbx2F2.Location = new System.Drawing.Point(9, 39);
            this.gbx2F2.Name = "gbx2F2";
            this.gbx2F2.Size = new System.Drawing.Size(365, 65);
            this.gbx2F2.TabIndex = 43;
            this.gbx2F2.TabStop = false;
            this.gbx2F2.Visible = false;
            // 
            // uneEfOtherYear
            // 
            this.uneEfOtherYear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneEfOtherYear.FormatString = "";
            this.uneEfOtherYear.Location = new System.Drawing.Point(276, 36);
            this.uneEfOtherYear.MaskInput = "{double:3.2}%";
            this.uneEfOtherYear.MaxValue = ((object)(100));
            this.uneEfOtherYear.MinValue = ((object)(0));
            this.uneEfOtherYear.Name = "uneEfOtherYear";
            this.uneEfOtherYear.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneEfOtherYear.PromptChar = ' ';
            this.uneEfOtherYear.Size = new System.Drawing.Size(79, 21);
            this.uneEfOtherYear.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.uneEfOtherYear.TabIndex = 45;
            // 
            // uneEfFirstYear
            // 
            this.uneEfFirstYear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneEfFirstYear.FormatString = "";
            this.uneEfFirstYear.Location = new System.Drawing.Point(276, 12);
            this.uneEfFirstYear.MaskInput = "{double:3.2}%";
            this.uneEfFirstYear.MaxValue = ((object)(100));
            this.uneEfFirstYear.MinValue = ((object)(0));
            this.uneEfFirstYear.Name = "uneEfFirstYear";
            this.uneEfFirstYear.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneEfFirstYear.PromptChar = ' ';
            this.uneEfFirstYear.Size = new System.Drawing.Size(79, 21);
            this.uneEfFirstYear.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.uneEfFirstYear.TabIndex = 44;
            // 
            // lblEfOtherYear
            // 
            this.lblEfOtherYear.AutoSize = true;
            this.lblEfOtherYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblEfOtherYear.Location = new System.Drawing.Point(6, 40);
            this.lblEfOtherYear.Name = "lblEfOtherYear";
            this.lblEfOtherYear.Size = new System.Drawing.Size(178, 13);
            this.lblEfOtherYear.TabIndex = 43;
            this.lblEfOtherYear.Text = "Emission Factor in subsequent years";
            // 
            // lblEfFirstYear
            // 
            this.lblEfFirstYear.AutoSize = true;
            this.lblEfFirstYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblEfFirstYear.Location = new System.Drawing.Point(6, 16);
            this.lblEfFirstYear.Name = "lblEfFirstYear";
            this.lblEfFirstYear.Size = new System.Drawing.Size(134, 13);
            this.lblEfFirstYear.TabIndex = 42;
            this.lblEfFirstYear.Text = "Emission Factor in first year";
            // 
            // gbx2F1
            // 
            this.gbx2F1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbx2F1.Controls.Add(this.lblGrowthRate);
            this.gbx2F1.Controls.Add(this.uneGrowthRate);
            this.gbx2F1.Controls.Add(this.lblLifetime);
            this.gbx2F1.Controls.Add(this.uneLifetime);
            this.gbx2F1.Controls.Add(this.lblEF);
            this.gbx2F1.Controls.Add(this.uneDestroyed);
            this.gbx2F1.Controls.Add(this.uneEF);
            this.gbx2F1.Controls.Add(this.lblDestroyed);
            this.gbx2F1.Location = new System.Drawing.Point(9, 39);
            this.gbx2F1.Name = "gbx2F1";
            this.gbx2F1.Size = new System.Drawing.Size(365, 113);
            this.gbx2F1.TabIndex = 42;
            this.gbx2F1.TabStop = false;
            this.gbx2F1.Visible = false;
            // 
            // lblGrowthRate
            // 
            this.lblGrowthRate.AutoSize = true;
            this.lblGrowthRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGrowthRate.Location = new System.Drawing.Point(6, 16);
            this.lblGrowthRate.Name = "lblGrowthRate";
            this.lblGrowthRate.Size = new System.Drawing.Size(185, 13);
            this.lblGrowthRate.TabIndex = 30;
            this.lblGrowthRate.Text = "Growth Rate in New Equipment Sales";
            // 
            // uneGrowthRate
            // 
            this.uneGrowthRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneGrowthRate.FormatString = "";
            this.uneGrowthRate.Location = new System.Drawing.Point(276, 12);
            this.uneGrowthRate.MaskInput = "{double:3.2}%";
            this.uneGrowthRate.MaxValue = ((object)(100));
            this.uneGrowthRate.MinValue = ((object)(0));
            this.uneGrowthRate.Name = "uneGrowthRate";
            this.uneGrowthRate.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneGrowthRate.Size = new System.Drawing.Size(79, 21);
            this.uneGrowthRate.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.uneGrowthRate.TabIndex = 31;
            // 
            // lblLifetime
            // 
            this.lblLifetime.AutoSize = true;
            this.lblLifetime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLifetime.Location = new System.Drawing.Point(6, 40);
            this.lblLifetime.Name = "lblLifetime";
            this.lblLifetime.Size = new System.Drawing.Size(176, 13);
            this.lblLifetime.TabIndex = 32;
            this.lblLifetime.Text = "Assumed Equipment Lifetime (years)";
            // 
            // uneLifetime
            // 
            this.uneLifetime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneLifetime.FormatString = "";
            this.uneLifetime.Location = new System.Drawing.Point(276, 36);
            this.uneLifetime.MaskInput = "nnnn";
            this.uneLifetime.MaxValue = ((object)(1000));
            this.uneLifetime.MinValue = ((object)(0));
            this.uneLifetime.Name = "uneLifetime";
            this.uneLifetime.Size = new System.Drawing.Size(79, 21);
            this.uneLifetime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.uneLifetime.TabIndex = 33;
            // 
            // lblEF
            // 
            this.lblEF.AutoSize = true;
            this.lblEF.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblEF.Location = new System.Drawing.Point(6, 64);
            this.lblEF.Name = "lblEF";
            this.lblEF.Size = new System.Drawing.Size(173, 13);
            this.lblEF.TabIndex = 34;
            this.lblEF.Text = "Emission Factor from Installed Base";
            // 
            // uneDestroyed
            // 
            this.uneDestroyed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneDestroyed.FormatString = "";
            this.uneDestroyed.Location = new System.Drawing.Point(276, 84);
            this.uneDestroyed.MaskInput = "{double:3.2}%";
            this.uneDestroyed.MaxValue = ((object)(100));
            this.uneDestroyed.MinValue = ((object)(0));
            this.uneDestroyed.Name = "uneDestroyed";
            this.uneDestroyed.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDestroyed.PromptChar = ' ';
            this.uneDestroyed.Size = new System.Drawing.Size(79, 21);
            this.uneDestroyed.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.uneDestroyed.TabIndex = 37;
            // 
            // uneEF
            // 
            this.uneEF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneEF.FormatString = "";
            this.uneEF.Location = new System.Drawing.Point(276, 60);
            this.uneEF.MaskInput = "{double:3.2}%";
            this.uneEF.MaxValue = ((object)(100));
            this.uneEF.MinValue = ((object)(0));
            this.uneEF.Name = "uneEF";
            this.uneEF.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneEF.PromptChar = ' ';
            this.uneEF.Size = new System.Drawing.Size(79, 21);
            this.uneEF.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.uneEF.TabIndex = 35;
            // 
            // lblDestroyed
            // 
            this.lblDestroyed.AutoSize = true;
            this.lblDestroyed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblDestroyed.Location = new System.Drawing.Point(6, 88);
            this.lblDestroyed.Name = "lblDestroyed";
            this.lblDestroyed.Size = new System.Drawing.Size(166, 13);
            this.lblDestroyed.TabIndex = 36;
            this.lblDestroyed.Text = "% of Gas Destroyed at End of Life";
            // 
            // uneIntroYear
            // 
            this.uneIntroYear.FormatString = "";
            this.uneIntroYear.Location = new System.Drawing.Point(122, 12);
            this.uneIntroYear.MaskInput = "nnnn";
            this.uneIntroYear.MaxValue = ((object)(2100));
            this.uneIntroYear.MinValue = ((object)(1990));
            this.uneIntroYear.Name = "uneIntroYear";
            this.uneIntroYear.Nullable = true;
            this.uneIntroYear.PromptChar = ' ';
            this.uneIntroYear.Size = new System.Drawing.Size(79, 21);
            this.uneIntroYear.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.uneIntroYear.TabIndex = 29;
            this.uneIntroYear.ValueChanged += new System.EventHandler(this.uneIntroYear_ValueChanged);
            // 
            // lblIntroYear
            // 
            this.lblIntroYear.AutoSize = true;
            this.lblIntroYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblIntroYear.Location = new System.Drawing.Point(6, 16);
            this.lblIntroYear.Name = "lblIntroYear";
            this.lblIntroYear.Size = new System.Drawing.Size(100, 13);
            this.lblIntroYear.TabIndex = 28;
            this.lblIntroYear.Text = "Year of Introduction";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(317, 302);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 28);
            this.btnClose.TabIndex = 23;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblCountry
            // 
            this.lblCountry.AutoSize = true;
            this.lblCountry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCountry.Location = new System.Drawing.Point(9, 49);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(103, 13);
            this.lblCountry.TabIndex = 24;
            this.lblCountry.Text = "Country/Territory";
            // 
            // txtCountry
            // 
            this.txtCountry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCountry.Location = new System.Drawing.Point(134, 46);
            this.txtCountry.Name = "txtCountry";
            this.txtCountry.ReadOnly = true;
            this.txtCountry.Size = new System.Drawing.Size(263, 20);
            this.txtCountry.TabIndex = 25;
            // 
            // txtCategory
            // 
            this.txtCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCategory.Location = new System.Drawing.Point(134, 72);
            this.txtCategory.Name = "txtCategory";
            this.txtCategory.ReadOnly = true;
            this.txtCategory.Size = new System.Drawing.Size(263, 20);
            this.txtCategory.TabIndex = 26;
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(9, 75);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(57, 13);
            this.lblCategory.TabIndex = 27;
            this.lblCategory.Text = "Category";
            // 
            // FormGas2FData
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(411, 342);
            this.Controls.Add(this.lblCategory);
            this.Controls.Add(this.txtCategory);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtCountry);
            this.Controls.Add(this.lblCountry);
            this.Controls.Add(this.gbxData);
            this.Controls.Add(this.lblGas);
            this.Controls.Add(this.comGas);
            this.Controls.Add(this.lblWelcome);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGas2FData";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "F-Gases data";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormGas2FData_FormClosed);
            this.Load += new System.EventHandler(this.FormGas2FData_Load);
            this.Shown += new System.EventHandler(this.FormGas2FData_Shown);
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            this.gbx2F2.ResumeLayout(false);
            this.gbx2F2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneEfOtherYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEfFirstYear)).EndInit();
            this.gbx2F1.ResumeLayout(false);
            this.gbx2F1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneGrowthRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLifetime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDestroyed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneIntroYear)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblGas;
        private System.Windows.Forms.ComboBox comGas;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Label lblIntroYear;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneIntroYear;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneGrowthRate;
        private System.Windows.Forms.Label lblGrowthRate;
        private System.Windows.Forms.Label lblEF;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneLifetime;
        private System.Windows.Forms.Label lblLifetime;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneEF;
        private System.Windows.Forms.Label lblDestroyed;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDestroyed;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.TextBox txtCountry;
        private System.Windows.Forms.GroupBox gbx2F1;
        private System.Windows.Forms.GroupBox gbx2F2;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneEfOtherYear;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneEfFirstYear;
        private System.Windows.Forms.Label lblEfOtherYear;
        private System.Windows.Forms.Label lblEfFirstYear;
        private System.Windows.Forms.TextBox txtCategory;
        private System.Windows.Forms.Label lblCategory;
    }
}
