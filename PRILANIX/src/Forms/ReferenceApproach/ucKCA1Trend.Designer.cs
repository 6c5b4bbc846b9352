namespace PRILANIX.Forms.ReferenceApproach
{
    partial class ucKCA1Trend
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.gridKCA1Trend = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.comBaseYear = new System.Windows.Forms.ComboBox();
            this.comYearT = new System.Windows.Forms.ComboBox();
            this.lblBaseYear = new System.Windows.Forms.Label();
            this.lblYearT = new System.Windows.Forms.Label();
            this.btnRefreshData = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridKCA1Trend)).BeginInit();
            this.SuspendLayout();
            // 
            // gridKCA1Trend
            // 
            this.gridKCA1Trend.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.BackColor = System.Drawing.Color.White;
            this.gridKCA1Trend.DisplayLayout.Appearance = appearance2;
            this.gridKCA1Trend.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.gridKCA1Trend.DisplayLayout.CaptionAppearance = appearance6;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.gridKCA1Trend.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.gridKCA1Trend.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.gridKCA1Trend.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance7.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance7.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance7.ForeColor = System.Drawing.Color.Black;
            this.gridKCA1Trend.DisplayLayout.Override.SelectedRowAppearance = appearance7;
            this.gridKCA1Trend.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.gridKCA1Trend.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.gridKCA1Trend.Location = new System.Drawing.Point(3, 33);
            this.gridKCA1Trend.Name = "gridKCA1Trend";
            this.gridKCA1Trend.Size = new System.Drawing.Size(778, 402);
            this.gridKCA1Trend.TabIndex = 27;
            this.gridKCA1Trend.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.gridKCA1Trend.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            // 
            // comBaseYear
            // 
            this.comBaseYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comBaseYear.FormattingEnabled = true;
            this.comBaseYear.Location = new System.Drawing.Point(229, 6);
            this.comBaseYear.Name = "comBaseYear";
            this.comBaseYear.Size = new System.Drawing.Size(91, 21);
            this.comBaseYear.TabIndex = 29;
            this.comBaseYear.SelectedIndexChanged += new System.EventHandler(this.comBaseYear_SelectedIndexChanged);
            // 
            // comYearT
            // 
            this.comYearT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comYearT.FormattingEnabled = true;
            this.comYearT.Location = new System.Drawing.Point(399, 7);
            this.comYearT.Name = "comYearT";
            this.comYearT.Size = new System.Drawing.Size(91, 21);
            this.comYearT.TabIndex = 31;
            this.comYearT.SelectedIndexChanged += new System.EventHandler(this.comYearT_SelectedIndexChanged);
            // 
            // lblBaseYear
            // 
            this.lblBaseYear.AutoSize = true;
            this.lblBaseYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBaseYear.Location = new System.Drawing.Point(3, 10);
            this.lblBaseYear.Name = "lblBaseYear";
            this.lblBaseYear.Size = new System.Drawing.Size(211, 13);
            this.lblBaseYear.TabIndex = 28;
            this.lblBaseYear.Text = "Base year for Key Category Analysis";
            // 
            // lblYearT
            // 
            this.lblYearT.AutoSize = true;
            this.lblYearT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblYearT.Location = new System.Drawing.Point(342, 10);
            this.lblYearT.Name = "lblYearT";
            this.lblYearT.Size = new System.Drawing.Size(41, 13);
            this.lblYearT.TabIndex = 30;
            this.lblYearT.Text = "Year t";
            // 
            // btnRefreshData
            // 
            this.btnRefreshData.Location = new System.Drawing.Point(500, 6);
            this.btnRefreshData.Name = "btnRefreshData";
            this.btnRefreshData.Size = new System.Drawing.Size(150, 23);
            this.btnRefreshData.TabIndex = 32;
            this.btnRefreshData.Text = "Refresh Data";
            this.btnRefreshData.UseVisualStyleBackColor = true;
            this.btnRefreshData.Click += new System.EventHandler(this.btnRefreshData_Click);
            // 
            // ucKCA1Trend
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnRefreshData);
            this.Controls.Add(this.comBaseYear);
            this.Controls.Add(this.comYearT);
            this.Controls.Add(this.lblBaseYear);
            this.Controls.Add(this.lblYearT);
            this.Controls.Add(this.gridKCA1Trend);
            this.Name = "ucKCA1Trend";
            this.Size = new System.Drawing.Size(784, 435);
            this.Load += new System.EventHandler(this.uc_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridKCA1Trend)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Component Designer generated code

        private Infragistics.Win.UltraWinGrid.UltraGrid gridKCA1Trend;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter excelExporter;
        private System.Windows.Forms.ComboBox comBaseYear;
        private System.Windows.Forms.ComboBox comYearT;
        private System.Windows.Forms.Label lblBaseYear;
        private System.Windows.Forms.Label lblYearT;
        private System.Windows.Forms.Button btnRefreshData;


    }
}
