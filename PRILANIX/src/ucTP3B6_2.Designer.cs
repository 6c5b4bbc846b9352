namespace PRILANIX
{
    partial class ucTP3B6_2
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            gbxWorksheet = new System.Windows.Forms.GroupBox();
            lblLegendSector = new System.Windows.Forms.Label();
            lblSector = new System.Windows.Forms.Label();
            lblLegendSubcategory = new System.Windows.Forms.Label();
            gbxData = new System.Windows.Forms.GroupBox();
            btnTSEntry = new System.Windows.Forms.Button();
            btnResetData = new System.Windows.Forms.Button();
            btnLandTypeManager = new System.Windows.Forms.Button();
            grid3B6_2 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            btnUncertainties = new System.Windows.Forms.Button();
            btnRowSave = new System.Windows.Forms.Button();
            lblSubCategory = new System.Windows.Forms.Label();
            lblCategory = new System.Windows.Forms.Label();
            lblSheet = new System.Windows.Forms.Label();
            lblLegendSheet = new System.Windows.Forms.Label();
            lblLegendCategory = new System.Windows.Forms.Label();
            gbxWorksheet.SuspendLayout();
            gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grid3B6_2).BeginInit();
            SuspendLayout();
            // 
            // gbxWorksheet
            // 
            gbxWorksheet.Controls.Add(lblLegendSector);
            gbxWorksheet.Controls.Add(lblSector);
            gbxWorksheet.Controls.Add(lblLegendSubcategory);
            gbxWorksheet.Controls.Add(gbxData);
            gbxWorksheet.Controls.Add(lblSubCategory);
            gbxWorksheet.Controls.Add(lblCategory);
            gbxWorksheet.Controls.Add(lblSheet);
            gbxWorksheet.Controls.Add(lblLegendSheet);
            gbxWorksheet.Controls.Add(lblLegendCategory);
            gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            gbxWorksheet.Location = new System.Drawing.Point(0, 0);
            gbxWorksheet.Name = "gbxWorksheet";
            gbxWorksheet.Size = new System.Drawing.Size(767, 392);
            gbxWorksheet.TabIndex = 14;
            gbxWorksheet.TabStop = false;
            gbxWorksheet.Text = "Worksheet";
            // 
            // lblLegendSector
            // 
            lblLegendSector.AutoSize = true;
            lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            lblLegendSector.Location = new System.Drawing.Point(8, 16);
            lblLegendSector.Name = "lblLegendSector";
            lblLegendSector.Size = new System.Drawing.Size(48, 13);
            lblLegendSector.TabIndex = 0;
            lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            lblSector.AutoSize = true;
            lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
            lblSector.Location = new System.Drawing.Point(103, 16);
            lblSector.Name = "lblSector";
            lblSector.Size = new System.Drawing.Size(199, 13);
            lblSector.TabIndex = 1;
            lblSector.Text = "Agriculture, Forestry and Other Land Use";
            // 
            // lblLegendSubcategory
            // 
            lblLegendSubcategory.AutoSize = true;
            lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
            lblLegendSubcategory.Name = "lblLegendSubcategory";
            lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
            lblLegendSubcategory.TabIndex = 4;
            lblLegendSubcategory.Text = "Subcategory:";
            // 
            // gbxData
            // 
            gbxData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbxData.Controls.Add(btnTSEntry);
            gbxData.Controls.Add(btnResetData);
            gbxData.Controls.Add(btnLandTypeManager);
            gbxData.Controls.Add(grid3B6_2);
            gbxData.Controls.Add(btnUncertainties);
            gbxData.Controls.Add(btnRowSave);
            gbxData.Location = new System.Drawing.Point(6, 81);
            gbxData.Name = "gbxData";
            gbxData.Size = new System.Drawing.Size(755, 305);
            gbxData.TabIndex = 8;
            gbxData.TabStop = false;
            gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            btnTSEntry.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnTSEntry.Location = new System.Drawing.Point(605, 277);
            btnTSEntry.Name = "btnTSEntry";
            btnTSEntry.Size = new System.Drawing.Size(144, 23);
            btnTSEntry.TabIndex = 67;
            btnTSEntry.Text = "Time Series data entry...";
            btnTSEntry.UseVisualStyleBackColor = true;
            btnTSEntry.Click += btnTSEntry_Click;
            // 
            // btnResetData
            // 
            btnResetData.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnResetData.Location = new System.Drawing.Point(52, 276);
            btnResetData.Name = "btnResetData";
            btnResetData.Size = new System.Drawing.Size(22, 23);
            btnResetData.TabIndex = 29;
            btnResetData.Text = "Reset Data";
            btnResetData.UseVisualStyleBackColor = true;
            btnResetData.Visible = false;
            btnResetData.Click += btnResetData_Click;
            // 
            // btnLandTypeManager
            // 
            btnLandTypeManager.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnLandTypeManager.Location = new System.Drawing.Point(335, 277);
            btnLandTypeManager.Name = "btnLandTypeManager";
            btnLandTypeManager.Size = new System.Drawing.Size(129, 23);
            btnLandTypeManager.TabIndex = 27;
            btnLandTypeManager.Text = "Land Type Manager";
            btnLandTypeManager.UseVisualStyleBackColor = true;
            btnLandTypeManager.Click += btnLandTypeManager_Click;
            // 
            // grid3B6_2
            // 
            grid3B6_2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            appearance1.BackColor = System.Drawing.Color.White;
            grid3B6_2.DisplayLayout.Appearance = appearance1;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            grid3B6_2.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            grid3B6_2.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Opaque;
            grid3B6_2.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            grid3B6_2.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            grid3B6_2.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            grid3B6_2.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            grid3B6_2.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            grid3B6_2.Location = new System.Drawing.Point(6, 15);
            grid3B6_2.Name = "grid3B6_2";
            grid3B6_2.Size = new System.Drawing.Size(743, 261);
            grid3B6_2.TabIndex = 26;
            grid3B6_2.InitializeLayout += grid_InitializeLayout;
            grid3B6_2.InitializeRow += grid_InitializeRow;
            grid3B6_2.AfterExitEditMode += grid_AfterExitEditMode;
            // 
            // btnUncertainties
            // 
            btnUncertainties.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnUncertainties.Location = new System.Drawing.Point(470, 277);
            btnUncertainties.Name = "btnUncertainties";
            btnUncertainties.Size = new System.Drawing.Size(129, 23);
            btnUncertainties.TabIndex = 25;
            btnUncertainties.Text = "Uncertainties";
            btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            btnRowSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnRowSave.Enabled = false;
            btnRowSave.Location = new System.Drawing.Point(21, 277);
            btnRowSave.Name = "btnRowSave";
            btnRowSave.Size = new System.Drawing.Size(25, 23);
            btnRowSave.TabIndex = 10;
            btnRowSave.Text = "Save current row";
            btnRowSave.UseVisualStyleBackColor = true;
            btnRowSave.Visible = false;
            // 
            // lblSubCategory
            // 
            lblSubCategory.AutoSize = true;
            lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
            lblSubCategory.Location = new System.Drawing.Point(103, 48);
            lblSubCategory.Name = "lblSubCategory";
            lblSubCategory.Size = new System.Drawing.Size(65, 13);
            lblSubCategory.TabIndex = 5;
            lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            lblCategory.AutoSize = true;
            lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
            lblCategory.Location = new System.Drawing.Point(103, 32);
            lblCategory.Name = "lblCategory";
            lblCategory.Size = new System.Drawing.Size(60, 13);
            lblCategory.TabIndex = 3;
            lblCategory.Text = "Other Land";
            // 
            // lblSheet
            // 
            lblSheet.AutoSize = true;
            lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
            lblSheet.Location = new System.Drawing.Point(103, 64);
            lblSheet.Name = "lblSheet";
            lblSheet.Size = new System.Drawing.Size(230, 13);
            lblSheet.TabIndex = 7;
            lblSheet.Text = "Annual change in carbon stocks in mineral soils";
            // 
            // lblLegendSheet
            // 
            lblLegendSheet.AutoSize = true;
            lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            lblLegendSheet.Location = new System.Drawing.Point(8, 64);
            lblLegendSheet.Name = "lblLegendSheet";
            lblLegendSheet.Size = new System.Drawing.Size(44, 13);
            lblLegendSheet.TabIndex = 6;
            lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            lblLegendCategory.AutoSize = true;
            lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            lblLegendCategory.Location = new System.Drawing.Point(8, 32);
            lblLegendCategory.Name = "lblLegendCategory";
            lblLegendCategory.Size = new System.Drawing.Size(61, 13);
            lblLegendCategory.TabIndex = 2;
            lblLegendCategory.Text = "Category:";
            // 
            // ucTP3B6_2
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(gbxWorksheet);
            Name = "ucTP3B6_2";
            Size = new System.Drawing.Size(767, 392);
            Load += uc_Load;
            gbxWorksheet.ResumeLayout(false);
            gbxWorksheet.PerformLayout();
            gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grid3B6_2).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.Button btnUncertainties;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid3B6_2;
        private System.Windows.Forms.Button btnLandTypeManager;
        private System.Windows.Forms.Button btnResetData;
        private System.Windows.Forms.Button btnTSEntry;
    }
}
