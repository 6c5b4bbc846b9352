#region

using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;

#endregion

namespace PRILANIX
{
    partial class ucTP3ACalculations
    {
        #region

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        #region Component Designer generated code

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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.btnLivestock = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.grid3ACalc = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.uttCalc = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3ACalc)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxWorksheet
            // 
            this.gbxWorksheet.Controls.Add(this.lblLegendSector);
            this.gbxWorksheet.Controls.Add(this.lblSector);
            this.gbxWorksheet.Controls.Add(this.lblLegendSubcategory);
            this.gbxWorksheet.Controls.Add(this.gbxData);
            this.gbxWorksheet.Controls.Add(this.lblSubCategory);
            this.gbxWorksheet.Controls.Add(this.lblCategory);
            this.gbxWorksheet.Controls.Add(this.lblSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendCategory);
            this.gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxWorksheet.Location = new System.Drawing.Point(0, 0);
            this.gbxWorksheet.Name = "gbxWorksheet";
            this.gbxWorksheet.Size = new System.Drawing.Size(974, 392);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            // 
            // lblLegendSector
            // 
            this.lblLegendSector.AutoSize = true;
            this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSector.Location = new System.Drawing.Point(8, 16);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new System.Drawing.Size(48, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSector.Location = new System.Drawing.Point(103, 16);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new System.Drawing.Size(199, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
            // 
            // lblLegendSubcategory
            // 
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            // 
            // gbxData
            // 
            this.gbxData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxData.Controls.Add(this.btnLivestock);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.grid3ACalc);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(962, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnLivestock
            // 
            this.btnLivestock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLivestock.Location = new System.Drawing.Point(827, 277);
            this.btnLivestock.Name = "btnLivestock";
            this.btnLivestock.Size = new System.Drawing.Size(129, 23);
            this.btnLivestock.TabIndex = 27;
            this.btnLivestock.Text = "Livestock";
            this.btnLivestock.UseVisualStyleBackColor = true;
            this.btnLivestock.Click += new System.EventHandler(this.btnLivestock_Click);
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(425, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(20, 23);
            this.btnDelSelRows.TabIndex = 27;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            this.btnDelSelRows.Visible = false;
            this.btnDelSelRows.Click += new System.EventHandler(this.btnDelSelRows_Click);
            // 
            // grid3ACalc
            // 
            this.grid3ACalc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3ACalc.DisplayLayout.Appearance = appearance1;
            this.grid3ACalc.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance3.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance3.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3ACalc.DisplayLayout.CaptionAppearance = appearance3;
            appearance5.BackColor = System.Drawing.Color.Transparent;
            this.grid3ACalc.DisplayLayout.Override.CardAreaAppearance = appearance5;
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance7.FontData.BoldAsString = "True";
            appearance7.FontData.Name = "Arial";
            appearance7.FontData.SizeInPoints = 10F;
            appearance7.ForeColor = System.Drawing.Color.White;
            appearance7.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3ACalc.DisplayLayout.Override.HeaderAppearance = appearance7;
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3ACalc.DisplayLayout.Override.RowSelectorAppearance = appearance8;
            appearance10.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance10.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance10.ForeColor = System.Drawing.Color.Black;
            this.grid3ACalc.DisplayLayout.Override.SelectedRowAppearance = appearance10;
            this.grid3ACalc.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3ACalc.Location = new System.Drawing.Point(6, 14);
            this.grid3ACalc.Name = "grid3ACalc";
            this.grid3ACalc.Size = new System.Drawing.Size(950, 261);
            this.grid3ACalc.TabIndex = 9;
            this.grid3ACalc.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid3ACalc_AfterCellUpdate);
            this.grid3ACalc.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3ACalc.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid3ACalc_InitializeRow);
            this.grid3ACalc.AfterEnterEditMode += new System.EventHandler(this.grid3ACalc_AfterEnterEditMode);
            this.grid3ACalc.AfterExitEditMode += new System.EventHandler(this.grid3ACalc_AfterExitEditMode);
            this.grid3ACalc.AfterRowActivate += new System.EventHandler(this.grid3ACalc_AfterRowActivate);
            this.grid3ACalc.AfterRowsDeleted += new System.EventHandler(this.grid3ACalc_AfterRowsDeleted);
            this.grid3ACalc.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid3A2_CellListSelect);
            this.grid3ACalc.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.grid3ACalc_AfterSelectChange);
            this.grid3ACalc.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grid3ACalc_BeforeEnterEditMode);
            this.grid3ACalc.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid3ACalc_BeforeExitEditMode);
            this.grid3ACalc.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid3ACalc_BeforeCellUpdate);
            this.grid3ACalc.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.grid3ACalc_BeforeRowsDeleted);
            this.grid3ACalc.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.grid3ACalc_MouseEnterElement);
            this.grid3ACalc.MouseLeaveElement += new Infragistics.Win.UIElementEventHandler(this.grid3ACalc_MouseLeaveElement);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(393, 276);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(26, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            this.btnRowSave.Click += new System.EventHandler(this.btnRowSave_Click);
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(26, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "3A1";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(53, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Livestock";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(34, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "1 of 1";
            // 
            // lblLegendSheet
            // 
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSheet.Location = new System.Drawing.Point(8, 64);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new System.Drawing.Size(44, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendCategory.Location = new System.Drawing.Point(8, 32);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new System.Drawing.Size(61, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            // 
            // uttCalc
            // 
            this.uttCalc.ContainingControl = this;
            // 
            // ucTP3ACalculations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3ACalculations";
            this.Size = new System.Drawing.Size(974, 392);
            this.Load += new System.EventHandler(this.ucTP3ACalculations_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid3ACalc)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region

        private GroupBox gbxWorksheet;
        private Label lblSector;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        private Label lblLegendSubcategory;
        private Label lblLegendSector;
        private GroupBox gbxData;
        private Button btnRowSave;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid3ACalc;
        private Button btnDelSelRows;
        private Button btnLivestock;
        private UltraToolTipManager uttCalc;

        #endregion
    }
}
