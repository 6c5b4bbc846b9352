namespace PRILANIX
{
    partial class FormExportNai
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("6156c2d5-8a81-43e5-a3e1-5a099da7ee73"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("ae426df6-b8b8-4e31-9519-573cb0e3d31c"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("6156c2d5-8a81-43e5-a3e1-5a099da7ee73"), -1);
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSaveDoc = new System.Windows.Forms.Button();
            this.txtDocBox = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grid2 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.chkDecimalStrict = new System.Windows.Forms.CheckBox();
            this.lblNumDecimal1 = new System.Windows.Forms.Label();
            this.numDecimal = new System.Windows.Forms.NumericUpDown();
            this.btnExcel = new System.Windows.Forms.Button();
            this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormExportNai1UnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormExportNai1UnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormExportNai1UnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormExportNai1UnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormExportNai1AutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.panel1.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSaveDoc);
            this.panel1.Controls.Add(this.txtDocBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(963, 152);
            this.panel1.TabIndex = 19;
            // 
            // btnSaveDoc
            // 
            this.btnSaveDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveDoc.Location = new System.Drawing.Point(881, 3);
            this.btnSaveDoc.Name = "btnSaveDoc";
            this.btnSaveDoc.Size = new System.Drawing.Size(75, 23);
            this.btnSaveDoc.TabIndex = 2;
            this.btnSaveDoc.Text = "Save";
            this.btnSaveDoc.UseVisualStyleBackColor = true;
            this.btnSaveDoc.Click += new System.EventHandler(this.btnSaveDoc_Click);
            // 
            // txtDocBox
            // 
            this.txtDocBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDocBox.Location = new System.Drawing.Point(1, 0);
            this.txtDocBox.Name = "txtDocBox";
            this.txtDocBox.Size = new System.Drawing.Size(877, 150);
            this.txtDocBox.TabIndex = 1;
            this.txtDocBox.Value = "";
            this.txtDocBox.Validating += new System.ComponentModel.CancelEventHandler(this.txtDocBox_Validating);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.grid);
            this.ultraTabPageControl1.Controls.Add(this.chkDecimalStrict);
            this.ultraTabPageControl1.Controls.Add(this.lblNumDecimal1);
            this.ultraTabPageControl1.Controls.Add(this.numDecimal);
            this.ultraTabPageControl1.Controls.Add(this.btnExcel);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(959, 472);
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid.DisplayLayout.Appearance = appearance1;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.grid.DisplayLayout.Override.CardAreaAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.FontData.BoldAsString = "False";
            appearance3.FontData.Name = "Arial";
            appearance3.FontData.SizeInPoints = 8F;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid.DisplayLayout.Override.HeaderAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance4;
            appearance5.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance5.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance5.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance5;
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(1, 1);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(956, 443);
            this.grid.TabIndex = 12;
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.grid2);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(959, 472);
            // 
            // grid2
            // 
            this.grid2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance6.BackColor = System.Drawing.Color.White;
            this.grid2.DisplayLayout.Appearance = appearance6;
            appearance7.BackColor = System.Drawing.Color.Transparent;
            this.grid2.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance8.FontData.BoldAsString = "False";
            appearance8.FontData.Name = "Arial";
            appearance8.FontData.SizeInPoints = 8F;
            appearance8.ForeColor = System.Drawing.Color.White;
            appearance8.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid2.DisplayLayout.Override.HeaderAppearance = appearance8;
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid2.DisplayLayout.Override.RowSelectorAppearance = appearance9;
            appearance10.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance10.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance10.ForeColor = System.Drawing.Color.Black;
            this.grid2.DisplayLayout.Override.SelectedRowAppearance = appearance10;
            this.grid2.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid2.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid2.Location = new System.Drawing.Point(1, 1);
            this.grid2.Name = "grid2";
            this.grid2.Size = new System.Drawing.Size(956, 443);
            this.grid2.TabIndex = 26;
            this.grid2.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid2_InitializeLayout);
            this.grid2.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid2_InitializeRow);
            // 
            // chkDecimalStrict
            // 
            this.chkDecimalStrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDecimalStrict.AutoSize = true;
            this.chkDecimalStrict.BackColor = System.Drawing.Color.Transparent;
            this.chkDecimalStrict.Location = new System.Drawing.Point(186, 455);
            this.chkDecimalStrict.Name = "chkDecimalStrict";
            this.chkDecimalStrict.Size = new System.Drawing.Size(247, 17);
            this.chkDecimalStrict.TabIndex = 25;
            this.chkDecimalStrict.Text = "Also for numbers with less or no decimal places";
            this.chkDecimalStrict.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.chkDecimalStrict.UseVisualStyleBackColor = false;
            this.chkDecimalStrict.CheckedChanged += new System.EventHandler(this.chkDecimalStrict_CheckedChanged);
            // 
            // lblNumDecimal1
            // 
            this.lblNumDecimal1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblNumDecimal1.AutoSize = true;
            this.lblNumDecimal1.BackColor = System.Drawing.Color.Transparent;
            this.lblNumDecimal1.Location = new System.Drawing.Point(3, 456);
            this.lblNumDecimal1.Name = "lblNumDecimal1";
            this.lblNumDecimal1.Size = new System.Drawing.Size(132, 13);
            this.lblNumDecimal1.TabIndex = 24;
            this.lblNumDecimal1.Text = "Number of decimal places:";
            // 
            // numDecimal
            // 
            this.numDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numDecimal.Location = new System.Drawing.Point(141, 452);
            this.numDecimal.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numDecimal.Name = "numDecimal";
            this.numDecimal.Size = new System.Drawing.Size(39, 20);
            this.numDecimal.TabIndex = 23;
            this.numDecimal.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDecimal.ValueChanged += new System.EventHandler(this.numDecimal_ValueChanged);
            // 
            // btnExcel
            // 
            this.btnExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExcel.Location = new System.Drawing.Point(805, 446);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(150, 23);
            this.btnExcel.TabIndex = 15;
            this.btnExcel.Text = "Export to Excel";
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Rounded1;
            this.ultraDockManager1.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Rounded1;
            this.ultraDockManager1.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2008;
            appearance11.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance11.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.ultraDockManager1.DefaultPaneSettings.ActiveCaptionAppearance = appearance11;
            this.ultraDockManager1.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager1.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Rounded1;
            appearance12.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance12.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.ultraDockManager1.DefaultPaneSettings.CaptionAppearance = appearance12;
            appearance13.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance13.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraDockManager1.DefaultPaneSettings.TabAppearance = appearance13;
            dockableControlPane1.Control = this.panel1;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(8, 8, 486, 195);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockableControlPane1.Text = "Documentation Box";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(978, 172);
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.SaveSettings = true;
            this.ultraDockManager1.SettingsKey = "FormExportNai.ultraDockManager1";
            this.ultraDockManager1.ShowCloseButton = false;
            this.ultraDockManager1.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
            // 
            // _FormExportNai1UnpinnedTabAreaLeft
            // 
            this._FormExportNai1UnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormExportNai1UnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormExportNai1UnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._FormExportNai1UnpinnedTabAreaLeft.Name = "_FormExportNai1UnpinnedTabAreaLeft";
            this._FormExportNai1UnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this._FormExportNai1UnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 675);
            this._FormExportNai1UnpinnedTabAreaLeft.TabIndex = 0;
            // 
            // _FormExportNai1UnpinnedTabAreaRight
            // 
            this._FormExportNai1UnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormExportNai1UnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormExportNai1UnpinnedTabAreaRight.Location = new System.Drawing.Point(963, 0);
            this._FormExportNai1UnpinnedTabAreaRight.Name = "_FormExportNai1UnpinnedTabAreaRight";
            this._FormExportNai1UnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this._FormExportNai1UnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 675);
            this._FormExportNai1UnpinnedTabAreaRight.TabIndex = 1;
            // 
            // _FormExportNai1UnpinnedTabAreaTop
            // 
            this._FormExportNai1UnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormExportNai1UnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormExportNai1UnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._FormExportNai1UnpinnedTabAreaTop.Name = "_FormExportNai1UnpinnedTabAreaTop";
            this._FormExportNai1UnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this._FormExportNai1UnpinnedTabAreaTop.Size = new System.Drawing.Size(963, 0);
            this._FormExportNai1UnpinnedTabAreaTop.TabIndex = 2;
            // 
            // _FormExportNai1UnpinnedTabAreaBottom
            // 
            this._FormExportNai1UnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormExportNai1UnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormExportNai1UnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 675);
            this._FormExportNai1UnpinnedTabAreaBottom.Name = "_FormExportNai1UnpinnedTabAreaBottom";
            this._FormExportNai1UnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this._FormExportNai1UnpinnedTabAreaBottom.Size = new System.Drawing.Size(963, 0);
            this._FormExportNai1UnpinnedTabAreaBottom.TabIndex = 3;
            // 
            // _FormExportNai1AutoHideControl
            // 
            this._FormExportNai1AutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormExportNai1AutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._FormExportNai1AutoHideControl.Name = "_FormExportNai1AutoHideControl";
            this._FormExportNai1AutoHideControl.Owner = this.ultraDockManager1;
            this._FormExportNai1AutoHideControl.Size = new System.Drawing.Size(0, 0);
            this._FormExportNai1AutoHideControl.TabIndex = 4;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 498);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager1;
            this.windowDockingArea1.Size = new System.Drawing.Size(963, 177);
            this.windowDockingArea1.TabIndex = 20;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.panel1);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager1;
            this.dockableWindow1.Size = new System.Drawing.Size(963, 172);
            this.dockableWindow1.TabIndex = 22;
            // 
            // tab
            // 
            this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tab.Controls.Add(this.ultraTabPageControl1);
            this.tab.Controls.Add(this.ultraTabPageControl2);
            this.tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab.Location = new System.Drawing.Point(0, 0);
            this.tab.Name = "tab";
            this.tab.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.chkDecimalStrict,
            this.lblNumDecimal1,
            this.numDecimal,
            this.btnExcel});
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(963, 498);
            this.tab.TabIndex = 21;
            ultraTab1.Key = "nai1";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "NAI Reporting Table 1";
            ultraTab2.Key = "nai2";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "NAI Reporting Table 2";
            this.tab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            this.tab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tab_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.chkDecimalStrict);
            this.ultraTabSharedControlsPage1.Controls.Add(this.lblNumDecimal1);
            this.ultraTabSharedControlsPage1.Controls.Add(this.numDecimal);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnExcel);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(959, 472);
            // 
            // excelExporter
            // 
            this.excelExporter.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.excelExporter_EndExport);
            // 
            // FormExportNai
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(963, 675);
            this.Controls.Add(this._FormExportNai1AutoHideControl);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._FormExportNai1UnpinnedTabAreaTop);
            this.Controls.Add(this._FormExportNai1UnpinnedTabAreaBottom);
            this.Controls.Add(this._FormExportNai1UnpinnedTabAreaLeft);
            this.Controls.Add(this._FormExportNai1UnpinnedTabAreaRight);
            this.Name = "FormExportNai";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "NAI Reporting Tables";
            this.Activated += new System.EventHandler(this.FormExportNai1_Activated);
            this.Deactivate += new System.EventHandler(this.FormExportNai1_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormExportNai1_FormClosed);
            this.Load += new System.EventHandler(this.FormExportNai1_Load);
            this.Shown += new System.EventHandler(this.FormExportNai1_Shown);
            this.panel1.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).EndInit();
            ((System.Configuration.IPersistComponentSettings)(this.ultraDockManager1)).LoadComponentSettings();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FormExportNai1AutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormExportNai1UnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormExportNai1UnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormExportNai1UnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormExportNai1UnpinnedTabAreaRight;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSaveDoc;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor txtDocBox;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private System.Windows.Forms.CheckBox chkDecimalStrict;
        private System.Windows.Forms.Label lblNumDecimal1;
        private System.Windows.Forms.NumericUpDown numDecimal;
        private System.Windows.Forms.Button btnExcel;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter excelExporter;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid2;
    }
}
