namespace PRILANIX
{
    partial class FormReportEnergySectoral
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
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
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReportEnergySectoral));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane bottomDockArea1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("b527995b-bf17-4034-9443-0a0f90790aa7"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("8bd4b581-c2a9-4770-8f20-e21f80ce0d9e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("b527995b-bf17-4034-9443-0a0f90790aa7"), -1);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("b005f9a0-dc33-4dec-96bc-a0aa43f75969"), new System.Guid("5a9fb9ca-cd78-48fa-ae38-3c861b8348fa"), -1, new System.Guid("b527995b-bf17-4034-9443-0a0f90790aa7"), 0);
            Infragistics.Win.UltraWinDock.DockAreaPane floatingDockArea1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("5a9fb9ca-cd78-48fa-ae38-3c861b8348fa"));
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnGridColors = new System.Windows.Forms.Button();
            this.chkDecimalStrict = new System.Windows.Forms.CheckBox();
            this.lblNumDecimal1 = new System.Windows.Forms.Label();
            this.numDecimal = new System.Windows.Forms.NumericUpDown();
            this.btnExcel = new System.Windows.Forms.Button();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gridMemo = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.legend = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSaveDoc = new System.Windows.Forms.Button();
            this.txtDocBox = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormReportEnergySectoralUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergySectoralUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergySectoralUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergySectoralUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergySectoralAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridMemo)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.grid);
            this.ultraTabPageControl1.Controls.Add(this.btnGridColors);
            this.ultraTabPageControl1.Controls.Add(this.chkDecimalStrict);
            this.ultraTabPageControl1.Controls.Add(this.lblNumDecimal1);
            this.ultraTabPageControl1.Controls.Add(this.numDecimal);
            this.ultraTabPageControl1.Controls.Add(this.btnExcel);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(959, 453);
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
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance3.FontData.BoldAsString = "False";
            appearance3.FontData.Name = "Arial";
            appearance3.FontData.SizeInPoints = 8F;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Opaque;
            this.grid.DisplayLayout.Override.HeaderAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance4;
            appearance5.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance5.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance5.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance5;
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(1, 1);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(956, 424);
            this.grid.TabIndex = 11;
            this.grid.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_AfterCellUpdate);
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid_AfterRowUpdate);
            // 
            // btnGridColors
            // 
            this.btnGridColors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGridColors.Location = new System.Drawing.Point(440, 427);
            this.btnGridColors.Name = "btnGridColors";
            this.btnGridColors.Size = new System.Drawing.Size(120, 23);
            this.btnGridColors.TabIndex = 20;
            this.btnGridColors.Text = "Adjust grid colors...";
            this.btnGridColors.UseVisualStyleBackColor = true;
            this.btnGridColors.Visible = false;
            this.btnGridColors.Click += new System.EventHandler(this.btnGridColors_Click);
            // 
            // chkDecimalStrict
            // 
            this.chkDecimalStrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDecimalStrict.AutoSize = true;
            this.chkDecimalStrict.BackColor = System.Drawing.Color.Transparent;
            this.chkDecimalStrict.Location = new System.Drawing.Point(187, 433);
            this.chkDecimalStrict.Name = "chkDecimalStrict";
            this.chkDecimalStrict.Size = new System.Drawing.Size(247, 17);
            this.chkDecimalStrict.TabIndex = 19;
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
            this.lblNumDecimal1.Location = new System.Drawing.Point(4, 434);
            this.lblNumDecimal1.Name = "lblNumDecimal1";
            this.lblNumDecimal1.Size = new System.Drawing.Size(132, 13);
            this.lblNumDecimal1.TabIndex = 18;
            this.lblNumDecimal1.Text = "Number of decimal places:";
            // 
            // numDecimal
            // 
            this.numDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numDecimal.Location = new System.Drawing.Point(142, 430);
            this.numDecimal.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numDecimal.Name = "numDecimal";
            this.numDecimal.Size = new System.Drawing.Size(39, 20);
            this.numDecimal.TabIndex = 17;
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
            this.btnExcel.Location = new System.Drawing.Point(805, 427);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(150, 23);
            this.btnExcel.TabIndex = 14;
            this.btnExcel.Text = "Export table to Excel";
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.gridMemo);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(959, 453);
            // 
            // gridMemo
            // 
            this.gridMemo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance6.BackColor = System.Drawing.Color.White;
            this.gridMemo.DisplayLayout.Appearance = appearance6;
            appearance7.BackColor = System.Drawing.Color.Transparent;
            this.gridMemo.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance8.FontData.BoldAsString = "False";
            appearance8.FontData.Name = "Arial";
            appearance8.FontData.SizeInPoints = 8F;
            appearance8.ForeColor = System.Drawing.Color.White;
            appearance8.ThemedElementAlpha = Infragistics.Win.Alpha.Opaque;
            this.gridMemo.DisplayLayout.Override.HeaderAppearance = appearance8;
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            this.gridMemo.DisplayLayout.Override.RowSelectorAppearance = appearance9;
            appearance10.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance10.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance10.ForeColor = System.Drawing.Color.Black;
            this.gridMemo.DisplayLayout.Override.SelectedRowAppearance = appearance10;
            this.gridMemo.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridMemo.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.gridMemo.Location = new System.Drawing.Point(1, 1);
            this.gridMemo.Name = "gridMemo";
            this.gridMemo.Size = new System.Drawing.Size(956, 424);
            this.gridMemo.TabIndex = 15;
            this.gridMemo.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.gridMemo_AfterCellUpdate);
            this.gridMemo.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridMemo_InitializeLayout);
            this.gridMemo.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.gridMemo_InitializeRow);
            this.gridMemo.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.gridMemo_AfterRowUpdate);
            // 
            // legend
            // 
            appearance11.FontData.BoldAsString = "False";
            appearance11.FontData.ItalicAsString = "False";
            appearance11.FontData.Name = "Microsoft Sans Serif";
            appearance11.FontData.SizeInPoints = 8.25F;
            appearance11.FontData.StrikeoutAsString = "False";
            appearance11.FontData.UnderlineAsString = "False";
            this.legend.Appearance = appearance11;
            this.legend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.legend.Location = new System.Drawing.Point(0, 20);
            this.legend.Name = "legend";
            this.legend.Size = new System.Drawing.Size(532, 153);
            this.legend.TabIndex = 14;
            this.legend.TabStop = true;
            this.legend.Value = resources.GetString("legend.Value");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSaveDoc);
            this.panel1.Controls.Add(this.txtDocBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(426, 153);
            this.panel1.TabIndex = 7;
            // 
            // btnSaveDoc
            // 
            this.btnSaveDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveDoc.Location = new System.Drawing.Point(344, 3);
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
            this.txtDocBox.Size = new System.Drawing.Size(340, 151);
            this.txtDocBox.TabIndex = 1;
            this.txtDocBox.Value = "";
            this.txtDocBox.Validating += new System.ComponentModel.CancelEventHandler(this.txtDocBox_Validating);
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
            this.btnGridColors,
            this.chkDecimalStrict,
            this.lblNumDecimal1,
            this.numDecimal,
            this.btnExcel});
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(963, 479);
            this.tab.TabIndex = 0;
            ultraTab1.Key = "est";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Table 1 Energy Sectoral Table";
            ultraTab2.Key = "estMemo";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Memo and Information Items";
            this.tab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            this.tab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tab_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnGridColors);
            this.ultraTabSharedControlsPage1.Controls.Add(this.chkDecimalStrict);
            this.ultraTabSharedControlsPage1.Controls.Add(this.lblNumDecimal1);
            this.ultraTabSharedControlsPage1.Controls.Add(this.numDecimal);
            this.ultraTabSharedControlsPage1.Controls.Add(this.btnExcel);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(959, 453);
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraDockManager1.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraDockManager1.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.Medium;
            appearance14.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance14.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.ultraDockManager1.DefaultPaneSettings.ActiveCaptionAppearance = appearance14;
            this.ultraDockManager1.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager1.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance15.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance15.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.ultraDockManager1.DefaultPaneSettings.CaptionAppearance = appearance15;
            appearance16.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance16.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            this.ultraDockManager1.DefaultPaneSettings.TabAppearance = appearance16;
            bottomDockArea1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            bottomDockArea1.DockedBefore = new System.Guid("5a9fb9ca-cd78-48fa-ae38-3c861b8348fa");
            dockableControlPane1.Control = this.legend;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(8, 8, 497, 107);
            dockableControlPane1.Size = new System.Drawing.Size(111, 100);
            dockableControlPane1.Text = "Legend";
            dockableControlPane2.Control = this.panel1;
            dockableControlPane2.FlyoutSize = new System.Drawing.Size(-1, 173);
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(305, 93, 200, 100);
            dockableControlPane2.Size = new System.Drawing.Size(89, 100);
            dockableControlPane2.Text = "Documentation Box";
            bottomDockArea1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1,
            dockableControlPane2});
            bottomDockArea1.Size = new System.Drawing.Size(963, 173);
            floatingDockArea1.FloatingLocation = new System.Drawing.Point(226, 790);
            floatingDockArea1.Size = new System.Drawing.Size(977, 95);
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            bottomDockArea1,
            floatingDockArea1});
            this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.DockableWindowWithoutPreview;
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.SaveSettings = true;
            this.ultraDockManager1.SettingsKey = "FormReportEnergySectoral.ultraDockManager1";
            this.ultraDockManager1.ShowCloseButton = false;
            this.ultraDockManager1.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.SingleFloatingWindow;
            // 
            // _FormReportEnergySectoralUnpinnedTabAreaLeft
            // 
            this._FormReportEnergySectoralUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormReportEnergySectoralUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportEnergySectoralUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._FormReportEnergySectoralUnpinnedTabAreaLeft.Name = "_FormReportEnergySectoralUnpinnedTabAreaLeft";
            this._FormReportEnergySectoralUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this._FormReportEnergySectoralUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 657);
            this._FormReportEnergySectoralUnpinnedTabAreaLeft.TabIndex = 1;
            // 
            // _FormReportEnergySectoralUnpinnedTabAreaRight
            // 
            this._FormReportEnergySectoralUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormReportEnergySectoralUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportEnergySectoralUnpinnedTabAreaRight.Location = new System.Drawing.Point(963, 0);
            this._FormReportEnergySectoralUnpinnedTabAreaRight.Name = "_FormReportEnergySectoralUnpinnedTabAreaRight";
            this._FormReportEnergySectoralUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this._FormReportEnergySectoralUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 657);
            this._FormReportEnergySectoralUnpinnedTabAreaRight.TabIndex = 2;
            // 
            // _FormReportEnergySectoralUnpinnedTabAreaTop
            // 
            this._FormReportEnergySectoralUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormReportEnergySectoralUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportEnergySectoralUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._FormReportEnergySectoralUnpinnedTabAreaTop.Name = "_FormReportEnergySectoralUnpinnedTabAreaTop";
            this._FormReportEnergySectoralUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this._FormReportEnergySectoralUnpinnedTabAreaTop.Size = new System.Drawing.Size(963, 0);
            this._FormReportEnergySectoralUnpinnedTabAreaTop.TabIndex = 3;
            // 
            // _FormReportEnergySectoralUnpinnedTabAreaBottom
            // 
            this._FormReportEnergySectoralUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormReportEnergySectoralUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportEnergySectoralUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 657);
            this._FormReportEnergySectoralUnpinnedTabAreaBottom.Name = "_FormReportEnergySectoralUnpinnedTabAreaBottom";
            this._FormReportEnergySectoralUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this._FormReportEnergySectoralUnpinnedTabAreaBottom.Size = new System.Drawing.Size(963, 0);
            this._FormReportEnergySectoralUnpinnedTabAreaBottom.TabIndex = 4;
            // 
            // _FormReportEnergySectoralAutoHideControl
            // 
            this._FormReportEnergySectoralAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReportEnergySectoralAutoHideControl.Location = new System.Drawing.Point(0, 454);
            this._FormReportEnergySectoralAutoHideControl.Name = "_FormReportEnergySectoralAutoHideControl";
            this._FormReportEnergySectoralAutoHideControl.Owner = this.ultraDockManager1;
            this._FormReportEnergySectoralAutoHideControl.Size = new System.Drawing.Size(963, 178);
            this._FormReportEnergySectoralAutoHideControl.TabIndex = 5;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Controls.Add(this.dockableWindow2);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 479);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager1;
            this.windowDockingArea1.Size = new System.Drawing.Size(963, 178);
            this.windowDockingArea1.TabIndex = 6;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.legend);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager1;
            this.dockableWindow1.Size = new System.Drawing.Size(532, 173);
            this.dockableWindow1.TabIndex = 7;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.panel1);
            this.dockableWindow2.Location = new System.Drawing.Point(537, 5);
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.ultraDockManager1;
            this.dockableWindow2.Size = new System.Drawing.Size(426, 173);
            this.dockableWindow2.TabIndex = 8;
            // 
            // windowDockingArea3
            // 
            this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.windowDockingArea3.Location = new System.Drawing.Point(4, 4);
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.ultraDockManager1;
            this.windowDockingArea3.Size = new System.Drawing.Size(977, 95);
            this.windowDockingArea3.TabIndex = 0;
            // 
            // excelExporter
            // 
            this.excelExporter.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.excelExporter_EndExport);
            // 
            // FormReportEnergySectoral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(963, 657);
            this.Controls.Add(this._FormReportEnergySectoralAutoHideControl);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._FormReportEnergySectoralUnpinnedTabAreaTop);
            this.Controls.Add(this._FormReportEnergySectoralUnpinnedTabAreaBottom);
            this.Controls.Add(this._FormReportEnergySectoralUnpinnedTabAreaLeft);
            this.Controls.Add(this._FormReportEnergySectoralUnpinnedTabAreaRight);
            this.Name = "FormReportEnergySectoral";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Energy Sectoral Table";
            this.Activated += new System.EventHandler(this.FormReportEnergySectoral_Activated);
            this.Deactivate += new System.EventHandler(this.FormReportEnergySectoral_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormReportEnergySectoral_FormClosed);
            this.Load += new System.EventHandler(this.FormReportEnergySectoral_Load);
            this.Shown += new System.EventHandler(this.FormReportEnergySectoral_Shown);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridMemo)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.PerformLayout();
            ((System.Configuration.IPersistComponentSettings)(this.ultraDockManager1)).LoadComponentSettings();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
