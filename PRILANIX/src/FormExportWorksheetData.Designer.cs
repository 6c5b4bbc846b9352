namespace PRILANIX
{
    partial class FormExportWorksheetData
    {
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinTree.UltraTree treeCategories;
        private System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnExport;
        private Infragistics.Win.Misc.UltraLabel lblWelcome;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.treeCategories = new Infragistics.Win.UltraWinTree.UltraTree();
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.treeCategories)).BeginInit();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeCategories
            // 
            this.treeCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeCategories.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.treeCategories.Location = new System.Drawing.Point(3, 16);
            this.treeCategories.Name = "treeCategories";
            this.treeCategories.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.treeCategories.Override = _override1;
            this.treeCategories.Size = new System.Drawing.Size(598, 528);
            this.treeCategories.TabIndex = 0;
            this.treeCategories.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.treeCategories.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeCategories_AfterCheck);
            // 
            // gbxMain
            // 
            this.gbxMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxMain.Controls.Add(this.treeCategories);
            this.gbxMain.Location = new System.Drawing.Point(12, 39);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(604, 547);
            this.gbxMain.TabIndex = 1;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "2006 IPCC Categories to export";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(538, 587);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Enabled = false;
            this.btnExport.Location = new System.Drawing.Point(457, 587);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 28);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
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
            this.lblWelcome.Size = new System.Drawing.Size(628, 33);
            this.lblWelcome.TabIndex = 16;
            this.lblWelcome.Text = "Export - Worksheet Data";
            this.lblWelcome.WrapText = false;
            // 
            // FormExportWorksheetData
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(628, 622);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbxMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExportWorksheetData";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export - Worksheet Data";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormExport_FormClosed);
            this.Load += new System.EventHandler(this.FormExport_Load);
            this.Shown += new System.EventHandler(this.FormExport_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.treeCategories)).EndInit();
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
