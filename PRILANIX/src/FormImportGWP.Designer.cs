namespace PRILANIX
{
    partial class FormImportGWP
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
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.lblImportFile = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.tree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.lblImportVersion = new System.Windows.Forms.Label();
            this.txtVersion = new System.Windows.Forms.TextBox();
            this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
            this.btnViewFile = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            this.SuspendLayout();
            // 
            // lblImportFile
            // 
            this.lblImportFile.AutoSize = true;
            this.lblImportFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblImportFile.Location = new System.Drawing.Point(16, 49);
            this.lblImportFile.Name = "lblImportFile";
            this.lblImportFile.Size = new System.Drawing.Size(95, 13);
            this.lblImportFile.TabIndex = 0;
            this.lblImportFile.Text = "XML import file:";
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(153, 46);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(325, 20);
            this.txtFileName.TabIndex = 1;
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(486, 41);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(80, 28);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.Text = "Open...";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.tree);
            this.gbxMain.Location = new System.Drawing.Point(16, 98);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(546, 422);
            this.gbxMain.TabIndex = 3;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "GWP types to import";
            // 
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tree.Location = new System.Drawing.Point(3, 16);
            this.tree.Name = "tree";
            this.tree.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.tree.Override = _override1;
            this.tree.Size = new System.Drawing.Size(540, 403);
            this.tree.TabIndex = 1;
            this.tree.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.tree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeCategories_AfterCheck);
            // 
            // lblImportVersion
            // 
            this.lblImportVersion.AutoSize = true;
            this.lblImportVersion.Location = new System.Drawing.Point(16, 75);
            this.lblImportVersion.Name = "lblImportVersion";
            this.lblImportVersion.Size = new System.Drawing.Size(100, 13);
            this.lblImportVersion.TabIndex = 0;
            this.lblImportVersion.Text = "XML import version:";
            // 
            // txtVersion
            // 
            this.txtVersion.Location = new System.Drawing.Point(153, 72);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.ReadOnly = true;
            this.txtVersion.Size = new System.Drawing.Size(65, 20);
            this.txtVersion.TabIndex = 2;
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
            this.lblWelcome.Size = new System.Drawing.Size(578, 33);
            this.lblWelcome.TabIndex = 15;
            this.lblWelcome.Text = "Import - CO2 Equivalents";
            this.lblWelcome.WrapText = false;
            // 
            // btnViewFile
            // 
            this.btnViewFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewFile.Enabled = false;
            this.btnViewFile.Location = new System.Drawing.Point(252, 527);
            this.btnViewFile.Name = "btnViewFile";
            this.btnViewFile.Size = new System.Drawing.Size(128, 34);
            this.btnViewFile.TabIndex = 16;
            this.btnViewFile.Text = "View XML file";
            this.btnViewFile.UseVisualStyleBackColor = true;
            this.btnViewFile.Click += new System.EventHandler(this.btnViewFile_Click);
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImport.Enabled = false;
            this.btnImport.Location = new System.Drawing.Point(386, 527);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(92, 34);
            this.btnImport.TabIndex = 17;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(482, 527);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 34);
            this.btnClose.TabIndex = 18;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // FormImportGWP
            // 
            this.AcceptButton = this.btnImport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(578, 570);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnViewFile);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.gbxMain);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.lblImportFile);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.lblImportVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormImportGWP";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import - CO2 Equivalents";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormImport_FormClosed);
            this.Load += new System.EventHandler(this.FormImport_Load);
            this.Shown += new System.EventHandler(this.FormImport_Shown);
            this.gbxMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblImportFile;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.TextBox txtVersion;
        private System.Windows.Forms.Label lblImportVersion;
        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private System.Windows.Forms.Button btnViewFile;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnClose;
        private Infragistics.Win.UltraWinTree.UltraTree tree;
    }
}
