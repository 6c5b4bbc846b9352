using PRILANIX.Properties;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;


namespace PRILANIX
{
    partial class FormKeyCategoryAnalysis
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
        
        #region Création de controle(s)

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.udmReferenceApproach = new Infragistics.Win.UltraWinDock.UltraDockManager( this.components );
            this._FormReferenceApproachUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.btnExcel = new System.Windows.Forms.Button();
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter( this.components );
            this.btnRefreshData = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udmReferenceApproach)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point( 1, 20 );
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size( 863, 478 );
            // 
            // tab
            // 
            this.tab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tab.Controls.Add( this.ultraTabSharedControlsPage1 );
            this.tab.Location = new System.Drawing.Point( 0, 0 );
            this.tab.Name = "tab";
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size( 867, 501 );
            this.tab.TabIndex = 21;
            this.tab.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler( this.tab_SelectedTabChanging );
            this.tab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler( this.tab_SelectedTabChanged );
            // 
            // udmReferenceApproach
            // 
            this.udmReferenceApproach.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Dashed;
            this.udmReferenceApproach.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Dashed;
            this.udmReferenceApproach.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.BoldCenter;
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.udmReferenceApproach.DefaultPaneSettings.ActiveCaptionAppearance = appearance1;
            this.udmReferenceApproach.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.udmReferenceApproach.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Dashed;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.udmReferenceApproach.DefaultPaneSettings.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance3.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.udmReferenceApproach.DefaultPaneSettings.TabAppearance = appearance3;
            this.udmReferenceApproach.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.SolidRectangle;
            this.udmReferenceApproach.HostControl = this;
            this.udmReferenceApproach.SaveSettings = true;
            this.udmReferenceApproach.SettingsKey = "FormReferenceApproach.udmReferenceApproach";
            this.udmReferenceApproach.ShowCloseButton = false;
            this.udmReferenceApproach.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.udmReferenceApproach.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
            // 
            // _FormReferenceApproachUnpinnedTabAreaLeft
            // 
            this._FormReferenceApproachUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormReferenceApproachUnpinnedTabAreaLeft.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)) );
            this._FormReferenceApproachUnpinnedTabAreaLeft.Location = new System.Drawing.Point( 0, 0 );
            this._FormReferenceApproachUnpinnedTabAreaLeft.Name = "_FormReferenceApproachUnpinnedTabAreaLeft";
            this._FormReferenceApproachUnpinnedTabAreaLeft.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachUnpinnedTabAreaLeft.Size = new System.Drawing.Size( 0, 532 );
            this._FormReferenceApproachUnpinnedTabAreaLeft.TabIndex = 22;
            // 
            // _FormReferenceApproachUnpinnedTabAreaRight
            // 
            this._FormReferenceApproachUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormReferenceApproachUnpinnedTabAreaRight.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)) );
            this._FormReferenceApproachUnpinnedTabAreaRight.Location = new System.Drawing.Point( 867, 0 );
            this._FormReferenceApproachUnpinnedTabAreaRight.Name = "_FormReferenceApproachUnpinnedTabAreaRight";
            this._FormReferenceApproachUnpinnedTabAreaRight.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachUnpinnedTabAreaRight.Size = new System.Drawing.Size( 0, 532 );
            this._FormReferenceApproachUnpinnedTabAreaRight.TabIndex = 23;
            // 
            // _FormReferenceApproachUnpinnedTabAreaTop
            // 
            this._FormReferenceApproachUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormReferenceApproachUnpinnedTabAreaTop.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)) );
            this._FormReferenceApproachUnpinnedTabAreaTop.Location = new System.Drawing.Point( 0, 0 );
            this._FormReferenceApproachUnpinnedTabAreaTop.Name = "_FormReferenceApproachUnpinnedTabAreaTop";
            this._FormReferenceApproachUnpinnedTabAreaTop.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachUnpinnedTabAreaTop.Size = new System.Drawing.Size( 867, 0 );
            this._FormReferenceApproachUnpinnedTabAreaTop.TabIndex = 24;
            // 
            // _FormReferenceApproachUnpinnedTabAreaBottom
            // 
            this._FormReferenceApproachUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormReferenceApproachUnpinnedTabAreaBottom.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)) );
            this._FormReferenceApproachUnpinnedTabAreaBottom.Location = new System.Drawing.Point( 0, 532 );
            this._FormReferenceApproachUnpinnedTabAreaBottom.Name = "_FormReferenceApproachUnpinnedTabAreaBottom";
            this._FormReferenceApproachUnpinnedTabAreaBottom.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachUnpinnedTabAreaBottom.Size = new System.Drawing.Size( 867, 0 );
            this._FormReferenceApproachUnpinnedTabAreaBottom.TabIndex = 25;
            // 
            // _FormReferenceApproachAutoHideControl
            // 
            this._FormReferenceApproachAutoHideControl.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)) );
            this._FormReferenceApproachAutoHideControl.Location = new System.Drawing.Point( 0, 0 );
            this._FormReferenceApproachAutoHideControl.Name = "_FormReferenceApproachAutoHideControl";
            this._FormReferenceApproachAutoHideControl.Owner = this.udmReferenceApproach;
            this._FormReferenceApproachAutoHideControl.Size = new System.Drawing.Size( 0, 0 );
            this._FormReferenceApproachAutoHideControl.TabIndex = 26;
            // 
            // btnExcel
            // 
            this.btnExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExcel.Location = new System.Drawing.Point( 714, 504 );
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size( 150, 23 );
            this.btnExcel.TabIndex = 27;
            this.btnExcel.Text = "Export to Excel";
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler( this.btnExcel_Click );
            // 
            // btnRefreshData
            // 
            this.btnRefreshData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefreshData.Location = new System.Drawing.Point( 558, 504 );
            this.btnRefreshData.Name = "btnRefreshData";
            this.btnRefreshData.Size = new System.Drawing.Size( 150, 23 );
            this.btnRefreshData.TabIndex = 28;
            this.btnRefreshData.Text = "Refresh Data";
            this.btnRefreshData.UseVisualStyleBackColor = true;
            this.btnRefreshData.Click += new System.EventHandler( this.btnRefreshData_Click );

            // 
            // FormKeyCategoryAnalysis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size( 867, 532 );
            this.Controls.Add( this.btnRefreshData );
            this.Controls.Add( this.btnExcel );
            this.Controls.Add( this._FormReferenceApproachAutoHideControl );
            this.Controls.Add( this.tab );
            this.Controls.Add( this._FormReferenceApproachUnpinnedTabAreaTop );
            this.Controls.Add( this._FormReferenceApproachUnpinnedTabAreaBottom );
            this.Controls.Add( this._FormReferenceApproachUnpinnedTabAreaLeft );
            this.Controls.Add( this._FormReferenceApproachUnpinnedTabAreaRight );
            this.Name = "FormKeyCategoryAnalysis";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Key Category Analysis";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.Form_FormClosing );
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.Form_FormClosed );
            this.Load += new System.EventHandler( this.Form_Load );
            this.Shown += new System.EventHandler( this.Form_Shown );
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout( false );
            ((System.Configuration.IPersistComponentSettings)(this.udmReferenceApproach)).LoadComponentSettings();
            ((System.ComponentModel.ISupportInitialize)(this.udmReferenceApproach)).EndInit();
            this.ResumeLayout( false );

        }

        #endregion

        #region Passage des déclarations des controles de la first-discovery

        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
        private Infragistics.Win.UltraWinDock.UltraDockManager udmReferenceApproach;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FormReferenceApproachAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaLeft;
        private System.Windows.Forms.Button btnExcel;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter excelExporter;
        private System.Windows.Forms.Button btnRefreshData;

        #endregion
    }
}
