namespace PRILANIX
{
    partial class FormInventoryNew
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
            this.lblNewInventoryYear = new System.Windows.Forms.Label();
            this.comInventoryYear = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comSrcInventoryYear = new System.Windows.Forms.ComboBox();
            this.optCreateCopy = new System.Windows.Forms.RadioButton();
            this.optCreateEmpty = new System.Windows.Forms.RadioButton();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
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
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(404, 33);
            this.lblWelcome.TabIndex = 4;
            this.lblWelcome.Text = "Create new Inventory Year";
            this.lblWelcome.WrapText = false;
            // 
            // lblNewInventoryYear
            // 
            this.lblNewInventoryYear.AutoSize = true;
            this.lblNewInventoryYear.Location = new System.Drawing.Point(16, 51);
            this.lblNewInventoryYear.Name = "lblNewInventoryYear";
            this.lblNewInventoryYear.Size = new System.Drawing.Size(104, 13);
            this.lblNewInventoryYear.TabIndex = 5;
            this.lblNewInventoryYear.Text = "New Inventory Year:";
            // 
            // comInventoryYear
            // 
            this.comInventoryYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comInventoryYear.FormattingEnabled = true;
            this.comInventoryYear.Location = new System.Drawing.Point(155, 48);
            this.comInventoryYear.Name = "comInventoryYear";
            this.comInventoryYear.Size = new System.Drawing.Size(129, 21);
            this.comInventoryYear.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.comSrcInventoryYear);
            this.panel1.Controls.Add(this.optCreateCopy);
            this.panel1.Controls.Add(this.optCreateEmpty);
            this.panel1.Location = new System.Drawing.Point(13, 85);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(378, 51);
            this.panel1.TabIndex = 9;
            // 
            // comSrcInventoryYear
            // 
            this.comSrcInventoryYear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comSrcInventoryYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comSrcInventoryYear.Enabled = false;
            this.comSrcInventoryYear.FormattingEnabled = true;
            this.comSrcInventoryYear.Location = new System.Drawing.Point(233, 24);
            this.comSrcInventoryYear.Name = "comSrcInventoryYear";
            this.comSrcInventoryYear.Size = new System.Drawing.Size(129, 21);
            this.comSrcInventoryYear.TabIndex = 11;
            // 
            // optCreateCopy
            // 
            this.optCreateCopy.AutoSize = true;
            this.optCreateCopy.Enabled = false;
            this.optCreateCopy.Location = new System.Drawing.Point(6, 25);
            this.optCreateCopy.Name = "optCreateCopy";
            this.optCreateCopy.Size = new System.Drawing.Size(168, 17);
            this.optCreateCopy.TabIndex = 10;
            this.optCreateCopy.Text = "Copy data from inventory year:";
            this.optCreateCopy.UseVisualStyleBackColor = true;
            this.optCreateCopy.CheckedChanged += new System.EventHandler(this.optCreateCopy_CheckedChanged);
            // 
            // optCreateEmpty
            // 
            this.optCreateEmpty.AutoSize = true;
            this.optCreateEmpty.Checked = true;
            this.optCreateEmpty.Location = new System.Drawing.Point(6, 5);
            this.optCreateEmpty.Name = "optCreateEmpty";
            this.optCreateEmpty.Size = new System.Drawing.Size(156, 17);
            this.optCreateEmpty.TabIndex = 9;
            this.optCreateEmpty.TabStop = true;
            this.optCreateEmpty.Text = "Create empty inventory year";
            this.optCreateEmpty.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCreate.Location = new System.Drawing.Point(13, 152);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(81, 28);
            this.btnCreate.TabIndex = 10;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(311, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 28);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormInventoryNew
            // 
            this.AcceptButton = this.btnCreate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(404, 188);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.comInventoryYear);
            this.Controls.Add(this.lblNewInventoryYear);
            this.Controls.Add(this.lblWelcome);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInventoryNew";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Inventory";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormInventoryNew_FormClosed);
            this.Load += new System.EventHandler(this.FormInventoryNew_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private System.Windows.Forms.Label lblNewInventoryYear;
        private System.Windows.Forms.ComboBox comInventoryYear;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton optCreateCopy;
        private System.Windows.Forms.RadioButton optCreateEmpty;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox comSrcInventoryYear;
    }
}
