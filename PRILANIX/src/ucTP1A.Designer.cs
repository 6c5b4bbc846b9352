namespace PRILANIX {
    partial class ucTP1A {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.uddNCV = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.pnlOptions = new System.Windows.Forms.Panel();
            this.optGCV = new System.Windows.Forms.RadioButton();
            this.optNCV = new System.Windows.Forms.RadioButton();
            this.lblConversionFactorType = new System.Windows.Forms.Label();
            this.cbxFuelType = new System.Windows.Forms.ComboBox();
            this.lblFuelType = new System.Windows.Forms.Label();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.grid1A = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uddNCV)).BeginInit();
            this.gbxData.SuspendLayout();
            this.pnlOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid1A)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxWorksheet
            // 
            this.gbxWorksheet.Controls.Add(this.uddNCV);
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
            this.gbxWorksheet.Size = new System.Drawing.Size(767, 392);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            // 
            // uddNCV
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uddNCV.DisplayLayout.Appearance = appearance1;
            this.uddNCV.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uddNCV.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance3.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance3.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            this.uddNCV.DisplayLayout.GroupByBox.Appearance = appearance3;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uddNCV.DisplayLayout.GroupByBox.BandLabelAppearance = appearance5;
            this.uddNCV.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uddNCV.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.uddNCV.DisplayLayout.MaxColScrollRegions = 1;
            this.uddNCV.DisplayLayout.MaxRowScrollRegions = 1;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            appearance7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uddNCV.DisplayLayout.Override.ActiveCellAppearance = appearance7;
            appearance8.BackColor = System.Drawing.SystemColors.Highlight;
            appearance8.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uddNCV.DisplayLayout.Override.ActiveRowAppearance = appearance8;
            this.uddNCV.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uddNCV.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            this.uddNCV.DisplayLayout.Override.CardAreaAppearance = appearance9;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            appearance10.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uddNCV.DisplayLayout.Override.CellAppearance = appearance10;
            this.uddNCV.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.uddNCV.DisplayLayout.Override.CellPadding = 0;
            appearance11.BackColor = System.Drawing.SystemColors.Control;
            appearance11.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance11.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance11.BorderColor = System.Drawing.SystemColors.Window;
            this.uddNCV.DisplayLayout.Override.GroupByRowAppearance = appearance11;
            appearance12.TextHAlignAsString = "Left";
            this.uddNCV.DisplayLayout.Override.HeaderAppearance = appearance12;
            this.uddNCV.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.uddNCV.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.BorderColor = System.Drawing.Color.Silver;
            this.uddNCV.DisplayLayout.Override.RowAppearance = appearance13;
            this.uddNCV.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uddNCV.DisplayLayout.Override.TemplateAddRowAppearance = appearance14;
            this.uddNCV.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uddNCV.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uddNCV.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uddNCV.Location = new System.Drawing.Point(358, 11);
            this.uddNCV.Name = "uddNCV";
            this.uddNCV.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uddNCV.Size = new System.Drawing.Size(272, 34);
            this.uddNCV.TabIndex = 10;
            this.uddNCV.Text = "ultraDropDown1";
            this.uddNCV.Visible = false;
            this.uddNCV.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddNCV_InitializeLayout);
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
            this.lblSector.Size = new System.Drawing.Size(40, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Energy";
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
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.pnlOptions);
            this.gbxData.Controls.Add(this.lblConversionFactorType);
            this.gbxData.Controls.Add(this.cbxFuelType);
            this.gbxData.Controls.Add(this.lblFuelType);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Controls.Add(this.grid1A);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(473, 275);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 26;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // pnlOptions
            // 
            this.pnlOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlOptions.Controls.Add(this.optGCV);
            this.pnlOptions.Controls.Add(this.optNCV);
            this.pnlOptions.Location = new System.Drawing.Point(641, 11);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Size = new System.Drawing.Size(108, 21);
            this.pnlOptions.TabIndex = 25;
            // 
            // optGCV
            // 
            this.optGCV.AutoSize = true;
            this.optGCV.Location = new System.Drawing.Point(57, 2);
            this.optGCV.Name = "optGCV";
            this.optGCV.Size = new System.Drawing.Size(47, 17);
            this.optGCV.TabIndex = 1;
            this.optGCV.Text = "GCV";
            this.optGCV.UseVisualStyleBackColor = true;
            this.optGCV.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
            // 
            // optNCV
            // 
            this.optNCV.AutoSize = true;
            this.optNCV.Checked = true;
            this.optNCV.Location = new System.Drawing.Point(4, 3);
            this.optNCV.Name = "optNCV";
            this.optNCV.Size = new System.Drawing.Size(47, 17);
            this.optNCV.TabIndex = 0;
            this.optNCV.TabStop = true;
            this.optNCV.Text = "NCV";
            this.optNCV.UseVisualStyleBackColor = true;
            this.optNCV.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
            // 
            // lblConversionFactorType
            // 
            this.lblConversionFactorType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblConversionFactorType.AutoSize = true;
            this.lblConversionFactorType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblConversionFactorType.Location = new System.Drawing.Point(482, 15);
            this.lblConversionFactorType.Name = "lblConversionFactorType";
            this.lblConversionFactorType.Size = new System.Drawing.Size(142, 13);
            this.lblConversionFactorType.TabIndex = 24;
            this.lblConversionFactorType.Text = "Conversion Factor Type";
            // 
            // cbxFuelType
            // 
            this.cbxFuelType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFuelType.FormattingEnabled = true;
            this.cbxFuelType.Location = new System.Drawing.Point(76, 11);
            this.cbxFuelType.Name = "cbxFuelType";
            this.cbxFuelType.Size = new System.Drawing.Size(170, 21);
            this.cbxFuelType.TabIndex = 23;
            this.cbxFuelType.SelectedIndexChanged += new System.EventHandler(this.cbxFuelType_SelectedIndexChanged);
            // 
            // lblFuelType
            // 
            this.lblFuelType.AutoSize = true;
            this.lblFuelType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblFuelType.Location = new System.Drawing.Point(7, 15);
            this.lblFuelType.Name = "lblFuelType";
            this.lblFuelType.Size = new System.Drawing.Size(63, 13);
            this.lblFuelType.TabIndex = 22;
            this.lblFuelType.Text = "Fuel Type";
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Location = new System.Drawing.Point(252, 11);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(220, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 275);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 15;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(297, 275);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(26, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // grid1A
            // 
            this.grid1A.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance15.BackColor = System.Drawing.Color.White;
            this.grid1A.DisplayLayout.Appearance = appearance15;
            this.grid1A.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance16.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance16.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid1A.DisplayLayout.CaptionAppearance = appearance16;
            appearance17.BackColor = System.Drawing.Color.Transparent;
            this.grid1A.DisplayLayout.Override.CardAreaAppearance = appearance17;
            appearance18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance18.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance18.FontData.BoldAsString = "True";
            appearance18.FontData.Name = "Arial";
            appearance18.FontData.SizeInPoints = 10F;
            appearance18.ForeColor = System.Drawing.Color.White;
            appearance18.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid1A.DisplayLayout.Override.HeaderAppearance = appearance18;
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid1A.DisplayLayout.Override.RowSelectorAppearance = appearance19;
            appearance20.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance20.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance20.ForeColor = System.Drawing.Color.Black;
            this.grid1A.DisplayLayout.Override.SelectedRowAppearance = appearance20;
            this.grid1A.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid1A.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid1A.Location = new System.Drawing.Point(6, 38);
            this.grid1A.Name = "grid1A";
            this.grid1A.Size = new System.Drawing.Size(743, 231);
            this.grid1A.TabIndex = 9;
            this.grid1A.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid1A_AfterCellUpdate);
            this.grid1A.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid1A.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid1A.AfterEnterEditMode += new System.EventHandler(this.grid1A_AfterEnterEditMode);
            this.grid1A.BeforeRowUpdate += new Infragistics.Win.UltraWinGrid.CancelableRowEventHandler(this.grid_BeforeRowUpdate);
            this.grid1A.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid1A_BeforeCellDeactivate);
            this.grid1A.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grid1A_BeforeEnterEditMode);
            this.grid1A.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid_BeforeExitEditMode);
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(65, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(130, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Fuel Combustion Activities";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(340, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "CO2, CH4 and N2O from fuel combustion by source categories – Tier 1";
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
            // ucTP1A
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP1A";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP1A_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uddNCV)).EndInit();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            this.pnlOptions.ResumeLayout(false);
            this.pnlOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid1A)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnUncertainties;
        private System.Windows.Forms.Button btnDelSelRows;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid1A;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.Label lblConversionFactorType;
        private System.Windows.Forms.ComboBox cbxFuelType;
        private System.Windows.Forms.Label lblFuelType;
        private System.Windows.Forms.Panel pnlOptions;
        private System.Windows.Forms.RadioButton optGCV;
        private System.Windows.Forms.RadioButton optNCV;
        private System.Windows.Forms.Button btnTSEntry;
        private Infragistics.Win.UltraWinGrid.UltraDropDown uddNCV;
    }
}
