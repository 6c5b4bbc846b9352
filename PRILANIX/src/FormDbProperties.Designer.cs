namespace PRILANIX
{
    partial class FormDbProperties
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
            this.lblDbFile = new System.Windows.Forms.Label();
            this.txtDbFile = new System.Windows.Forms.TextBox();
            this.lblDbVersion = new System.Windows.Forms.Label();
            this.txtDbVersion = new System.Windows.Forms.TextBox();
            this.lblDbSize = new System.Windows.Forms.Label();
            this.txtDbSize = new System.Windows.Forms.TextBox();
            this.btnCompact = new System.Windows.Forms.Button();
            this.lblDateCreated = new System.Windows.Forms.Label();
            this.txtCreated = new System.Windows.Forms.TextBox();
            this.lblDateModified = new System.Windows.Forms.Label();
            this.txtModified = new System.Windows.Forms.TextBox();
            this.gbxInventoryYears = new System.Windows.Forms.GroupBox();
            this.lbYears = new System.Windows.Forms.ListBox();
            this.gbxUsers = new System.Windows.Forms.GroupBox();
            this.lbUsers = new System.Windows.Forms.ListBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
            this.txtGwp = new System.Windows.Forms.TextBox();
            this.lblGwp = new System.Windows.Forms.Label();
            this.txtLastBackup = new System.Windows.Forms.TextBox();
            this.lblLastBackup = new System.Windows.Forms.Label();
            this.gbxInventoryYears.SuspendLayout();
            this.gbxUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDbFile
            // 
            this.lblDbFile.AutoSize = true;
            this.lblDbFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblDbFile.Location = new System.Drawing.Point(13, 49);
            this.lblDbFile.Name = "lblDbFile";
            this.lblDbFile.Size = new System.Drawing.Size(72, 13);
            this.lblDbFile.TabIndex = 0;
            this.lblDbFile.Text = "Database file:";
            // 
            // txtDbFile
            // 
            this.txtDbFile.Location = new System.Drawing.Point(156, 46);
            this.txtDbFile.Name = "txtDbFile";
            this.txtDbFile.ReadOnly = true;
            this.txtDbFile.Size = new System.Drawing.Size(382, 20);
            this.txtDbFile.TabIndex = 1;
            // 
            // lblDbVersion
            // 
            this.lblDbVersion.AutoSize = true;
            this.lblDbVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblDbVersion.Location = new System.Drawing.Point(13, 74);
            this.lblDbVersion.Name = "lblDbVersion";
            this.lblDbVersion.Size = new System.Drawing.Size(93, 13);
            this.lblDbVersion.TabIndex = 2;
            this.lblDbVersion.Text = "Database version:";
            // 
            // txtDbVersion
            // 
            this.txtDbVersion.Location = new System.Drawing.Point(156, 71);
            this.txtDbVersion.Name = "txtDbVersion";
            this.txtDbVersion.ReadOnly = true;
            this.txtDbVersion.Size = new System.Drawing.Size(53, 20);
            this.txtDbVersion.TabIndex = 3;
            // 
            // lblDbSize
            // 
            this.lblDbSize.AutoSize = true;
            this.lblDbSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblDbSize.Location = new System.Drawing.Point(12, 99);
            this.lblDbSize.Name = "lblDbSize";
            this.lblDbSize.Size = new System.Drawing.Size(77, 13);
            this.lblDbSize.TabIndex = 4;
            this.lblDbSize.Text = "Database size:";
            // 
            // txtDbSize
            // 
            this.txtDbSize.Location = new System.Drawing.Point(156, 96);
            this.txtDbSize.Name = "txtDbSize";
            this.txtDbSize.ReadOnly = true;
            this.txtDbSize.Size = new System.Drawing.Size(122, 20);
            this.txtDbSize.TabIndex = 5;
            // 
            // btnCompact
            // 
            this.btnCompact.Location = new System.Drawing.Point(288, 91);
            this.btnCompact.Name = "btnCompact";
            this.btnCompact.Size = new System.Drawing.Size(182, 28);
            this.btnCompact.TabIndex = 6;
            this.btnCompact.Text = "Compact and repair";
            this.btnCompact.UseVisualStyleBackColor = true;
            this.btnCompact.Click += new System.EventHandler(this.btnCompact_Click);
            // 
            // lblDateCreated
            // 
            this.lblDateCreated.AutoSize = true;
            this.lblDateCreated.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblDateCreated.Location = new System.Drawing.Point(13, 124);
            this.lblDateCreated.Name = "lblDateCreated";
            this.lblDateCreated.Size = new System.Drawing.Size(72, 13);
            this.lblDateCreated.TabIndex = 7;
            this.lblDateCreated.Text = "Date created:";
            // 
            // txtCreated
            // 
            this.txtCreated.Location = new System.Drawing.Point(156, 121);
            this.txtCreated.Name = "txtCreated";
            this.txtCreated.ReadOnly = true;
            this.txtCreated.Size = new System.Drawing.Size(122, 20);
            this.txtCreated.TabIndex = 8;
            // 
            // lblDateModified
            // 
            this.lblDateModified.AutoSize = true;
            this.lblDateModified.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblDateModified.Location = new System.Drawing.Point(13, 149);
            this.lblDateModified.Name = "lblDateModified";
            this.lblDateModified.Size = new System.Drawing.Size(75, 13);
            this.lblDateModified.TabIndex = 9;
            this.lblDateModified.Text = "Date modified:";
            // 
            // txtModified
            // 
            this.txtModified.Location = new System.Drawing.Point(156, 146);
            this.txtModified.Name = "txtModified";
            this.txtModified.ReadOnly = true;
            this.txtModified.Size = new System.Drawing.Size(122, 20);
            this.txtModified.TabIndex = 10;
            // 
            // gbxInventoryYears
            // 
            this.gbxInventoryYears.Controls.Add(this.lbYears);
            this.gbxInventoryYears.Location = new System.Drawing.Point(13, 228);
            this.gbxInventoryYears.Name = "gbxInventoryYears";
            this.gbxInventoryYears.Size = new System.Drawing.Size(263, 132);
            this.gbxInventoryYears.TabIndex = 11;
            this.gbxInventoryYears.TabStop = false;
            this.gbxInventoryYears.Text = "Inventory Years";
            // 
            // lbYears
            // 
            this.lbYears.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbYears.ColumnWidth = 70;
            this.lbYears.FormattingEnabled = true;
            this.lbYears.Location = new System.Drawing.Point(6, 17);
            this.lbYears.MultiColumn = true;
            this.lbYears.Name = "lbYears";
            this.lbYears.Size = new System.Drawing.Size(250, 108);
            this.lbYears.TabIndex = 0;
            // 
            // gbxUsers
            // 
            this.gbxUsers.Controls.Add(this.lbUsers);
            this.gbxUsers.Location = new System.Drawing.Point(282, 228);
            this.gbxUsers.Name = "gbxUsers";
            this.gbxUsers.Size = new System.Drawing.Size(263, 132);
            this.gbxUsers.TabIndex = 12;
            this.gbxUsers.TabStop = false;
            this.gbxUsers.Text = "Users";
            // 
            // lbUsers
            // 
            this.lbUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbUsers.ColumnWidth = 100;
            this.lbUsers.FormattingEnabled = true;
            this.lbUsers.Location = new System.Drawing.Point(6, 17);
            this.lbUsers.MultiColumn = true;
            this.lbUsers.Name = "lbUsers";
            this.lbUsers.Size = new System.Drawing.Size(250, 108);
            this.lbUsers.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(465, 366);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 28);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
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
            this.lblWelcome.Size = new System.Drawing.Size(557, 33);
            this.lblWelcome.TabIndex = 14;
            this.lblWelcome.Text = "Database properties";
            this.lblWelcome.WrapText = false;
            // 
            // txtGwp
            // 
            this.txtGwp.Location = new System.Drawing.Point(156, 196);
            this.txtGwp.Name = "txtGwp";
            this.txtGwp.ReadOnly = true;
            this.txtGwp.Size = new System.Drawing.Size(382, 20);
            this.txtGwp.TabIndex = 16;
            // 
            // lblGwp
            // 
            this.lblGwp.AutoSize = true;
            this.lblGwp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGwp.Location = new System.Drawing.Point(13, 199);
            this.lblGwp.Name = "lblGwp";
            this.lblGwp.Size = new System.Drawing.Size(89, 13);
            this.lblGwp.TabIndex = 15;
            this.lblGwp.Text = "CO2 Equivalents:";
            // 
            // txtLastBackup
            // 
            this.txtLastBackup.Location = new System.Drawing.Point(156, 171);
            this.txtLastBackup.Name = "txtLastBackup";
            this.txtLastBackup.ReadOnly = true;
            this.txtLastBackup.Size = new System.Drawing.Size(122, 20);
            this.txtLastBackup.TabIndex = 18;
            // 
            // lblLastBackup
            // 
            this.lblLastBackup.AutoSize = true;
            this.lblLastBackup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLastBackup.Location = new System.Drawing.Point(13, 174);
            this.lblLastBackup.Name = "lblLastBackup";
            this.lblLastBackup.Size = new System.Drawing.Size(69, 13);
            this.lblLastBackup.TabIndex = 17;
            this.lblLastBackup.Text = "Last backup:";
            // 
            // FormDbProperties
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(557, 405);
            this.Controls.Add(this.txtLastBackup);
            this.Controls.Add(this.lblLastBackup);
            this.Controls.Add(this.txtGwp);
            this.Controls.Add(this.lblGwp);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.gbxUsers);
            this.Controls.Add(this.gbxInventoryYears);
            this.Controls.Add(this.txtModified);
            this.Controls.Add(this.lblDateModified);
            this.Controls.Add(this.txtCreated);
            this.Controls.Add(this.lblDateCreated);
            this.Controls.Add(this.btnCompact);
            this.Controls.Add(this.txtDbSize);
            this.Controls.Add(this.lblDbSize);
            this.Controls.Add(this.txtDbVersion);
            this.Controls.Add(this.lblDbVersion);
            this.Controls.Add(this.txtDbFile);
            this.Controls.Add(this.lblDbFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDbProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Database Properties";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDbProperties_FormClosed);
            this.Load += new System.EventHandler(this.FormDbProperties_Load);
            this.gbxInventoryYears.ResumeLayout(false);
            this.gbxUsers.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblDbFile;
        private System.Windows.Forms.TextBox txtDbFile;
        private System.Windows.Forms.Label lblDbVersion;
        private System.Windows.Forms.TextBox txtDbVersion;
        private System.Windows.Forms.Label lblDbSize;
        private System.Windows.Forms.TextBox txtDbSize;
        private System.Windows.Forms.Button btnCompact;
        private System.Windows.Forms.Label lblDateCreated;
        private System.Windows.Forms.TextBox txtCreated;
        private System.Windows.Forms.Label lblDateModified;
        private System.Windows.Forms.TextBox txtModified;
        private System.Windows.Forms.GroupBox gbxInventoryYears;
        private System.Windows.Forms.GroupBox gbxUsers;
        private System.Windows.Forms.ListBox lbUsers;
        private System.Windows.Forms.ListBox lbYears;
        private System.Windows.Forms.Button btnClose;
        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private System.Windows.Forms.TextBox txtGwp;
        private System.Windows.Forms.Label lblGwp;
        private System.Windows.Forms.TextBox txtLastBackup;
        private System.Windows.Forms.Label lblLastBackup;
    }
}
