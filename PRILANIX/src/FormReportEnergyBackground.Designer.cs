namespace PRILANIX
{
    partial class FormReportEnergyBackground
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinDock.DockAreaPane bottomDockArea1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("3f0c7a52-6d1e-4b8a-9c27-51e4d0b6a1f3"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("a8d2e4c1-0b7f-4e39-8d56-2c9f1e7b3a04"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("3f0c7a52-6d1e-4b8a-9c27-51e4d0b6a1f3"), -1);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("c41b9f07-5e2a-4d6c-b813-7a0e5d2f9c68"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("3f0c7a52-6d1e-4b8a-9c27-51e4d0b6a1f3"), 0);
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grid11 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.grid12 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.grid12Memo = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.grid13 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.grid14 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.grid15 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ultraCalcManager1 = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager(this.components);
            this.lblNumDecimal1 = new System.Windows.Forms.Label();
            this.numDecimal = new System.Windows.Forms.NumericUpDown();
            this.chkDecimalStrict = new System.Windows.Forms.CheckBox();
            this.btnExcel = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.panelLegend = new System.Windows.Forms.Panel();
            this.legend1 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.legend2 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.legend3 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.legend4 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.legend5 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtDocBox = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.btnSaveDoc = new System.Windows.Forms.Button();
            this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormReportEnergyBackgroundUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergyBackgroundUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergyBackgroundUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergyBackgroundUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergyBackgroundAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid12Memo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            this.panelLegend.SuspendLayout();
            this.panel1.SuspendLayout();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid11
            // 
            this.grid11.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grid11.Location = new System.Drawing.Point(1, 1);
            this.grid11.Size = new System.Drawing.Size(956, 424);
            this.grid11.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid11.Name = "grid11";
            this.grid11.TabIndex = 1;
            this.grid11.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid11.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid11_InitializeRow);
            // 
            // grid12
            // 
            this.grid12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid12.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid12.Name = "grid12";
            this.grid12.TabIndex = 2;
            this.grid12.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid12_InitializeLayout);
            this.grid12.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid12_InitializeRow);
            // 
            // grid12Memo
            // 
            this.grid12Memo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid12Memo.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid12Memo.Name = "grid12Memo";
            this.grid12Memo.TabIndex = 3;
            this.grid12Memo.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid12Memo_InitializeLayout);
            this.grid12Memo.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid12Memo_InitializeRow);
            // 
            // grid13
            // 
            this.grid13.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grid13.Location = new System.Drawing.Point(1, 1);
            this.grid13.Size = new System.Drawing.Size(956, 424);
            this.grid13.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid13.Name = "grid13";
            this.grid13.TabIndex = 4;
            this.grid13.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid13_InitializeLayout);
            this.grid13.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid13_InitializeRow);
            // 
            // grid14
            // 
            this.grid14.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grid14.Location = new System.Drawing.Point(1, 1);
            this.grid14.Size = new System.Drawing.Size(956, 424);
            this.grid14.CalcManager = this.ultraCalcManager1;
            this.grid14.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid14.Name = "grid14";
            this.grid14.TabIndex = 5;
            this.grid14.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid14_InitializeLayout);
            this.grid14.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid14_InitializeRow);
            this.grid14.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid14_AfterCellUpdate);
            this.grid14.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid14_AfterRowUpdate);
            this.grid14.AfterCellCancelUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid14_AfterCellCancelUpdate);
            this.grid14.AfterRowCancelUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid14_AfterRowCancelUpdate);
            this.grid14.AfterEnterEditMode += new System.EventHandler(this.grid14_AfterEnterEditMode);
            this.grid14.AfterCellActivate += new System.EventHandler(this.grid14_AfterCellActivate);
            // 
            // grid15
            // 
            this.grid15.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grid15.Location = new System.Drawing.Point(1, 1);
            this.grid15.Size = new System.Drawing.Size(956, 424);
            this.grid15.CalcManager = this.ultraCalcManager1;
            this.grid15.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid15.Name = "grid15";
            this.grid15.TabIndex = 6;
            this.grid15.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid15_InitializeLayout);
            this.grid15.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid15_InitializeRow);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(1, 1);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.grid12);
            this.splitContainer1.Panel2.Controls.Add(this.grid12Memo);
            this.splitContainer1.Size = new System.Drawing.Size(956, 424);
            this.splitContainer1.SplitterDistance = 300;
            this.splitContainer1.TabIndex = 7;
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.grid11);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(959, 453);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.splitContainer1);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(959, 453);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.grid13);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(959, 453);
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.grid14);
            this.ultraTabPageControl4.Controls.Add(this.btnRowSave);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(959, 453);
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.grid15);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(959, 453);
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
            this.chkDecimalStrict.UseVisualStyleBackColor = false;
            this.chkDecimalStrict.CheckedChanged += new System.EventHandler(this.chkDecimalStrict_CheckedChanged);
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
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Location = new System.Drawing.Point(724, 427);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(75, 23);
            this.btnRowSave.TabIndex = 15;
            this.btnRowSave.Text = "Save";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Click += new System.EventHandler(this.btnRowSave_Click);
            // 
            // tab
            // 
            this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tab.Controls.Add(this.ultraTabPageControl1);
            this.tab.Controls.Add(this.ultraTabPageControl2);
            this.tab.Controls.Add(this.ultraTabPageControl3);
            this.tab.Controls.Add(this.ultraTabPageControl4);
            this.tab.Controls.Add(this.ultraTabPageControl5);
            this.tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab.Location = new System.Drawing.Point(0, 0);
            this.tab.Name = "tab";
            this.tab.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.chkDecimalStrict,
            this.lblNumDecimal1,
            this.numDecimal,
            this.btnExcel});
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(963, 479);
            this.tab.TabIndex = 0;
            ultraTab1.Key = "ebt1";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Table 1.1";
            ultraTab2.Key = "ebt2";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Table 1.2";
            ultraTab3.Key = "ebt3";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Table 1.3";
            ultraTab4.Key = "ebt4";
            ultraTab4.TabPage = this.ultraTabPageControl4;
            ultraTab4.Text = "Table 1.4b";
            ultraTab5.Key = "ebt5";
            ultraTab5.TabPage = this.ultraTabPageControl5;
            ultraTab5.Text = "Table 1.5";
            this.tab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5});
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
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(959, 453);
            // 
            // legend1
            // 
            this.legend1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.legend1.Location = new System.Drawing.Point(0, 0);
            this.legend1.Name = "legend1";
            this.legend1.Size = new System.Drawing.Size(532, 153);
            this.legend1.TabIndex = 1;
            this.legend1.TabStop = true;
            // 
            // legend2
            // 
            this.legend2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.legend2.Location = new System.Drawing.Point(0, 0);
            this.legend2.Name = "legend2";
            this.legend2.Size = new System.Drawing.Size(532, 153);
            this.legend2.TabIndex = 2;
            this.legend2.TabStop = true;
            // 
            // legend3
            // 
            this.legend3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.legend3.Location = new System.Drawing.Point(0, 0);
            this.legend3.Name = "legend3";
            this.legend3.Size = new System.Drawing.Size(532, 153);
            this.legend3.TabIndex = 3;
            this.legend3.TabStop = true;
            // 
            // legend4
            // 
            this.legend4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.legend4.Location = new System.Drawing.Point(0, 0);
            this.legend4.Name = "legend4";
            this.legend4.Size = new System.Drawing.Size(532, 153);
            this.legend4.TabIndex = 4;
            this.legend4.TabStop = true;
            // 
            // legend5
            // 
            this.legend5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.legend5.Location = new System.Drawing.Point(0, 0);
            this.legend5.Name = "legend5";
            this.legend5.Size = new System.Drawing.Size(532, 153);
            this.legend5.TabIndex = 5;
            this.legend5.TabStop = true;
            // 
            // panelLegend
            // 
            this.panelLegend.Controls.Add(this.legend5);
            this.panelLegend.Controls.Add(this.legend4);
            this.panelLegend.Controls.Add(this.legend3);
            this.panelLegend.Controls.Add(this.legend2);
            this.panelLegend.Controls.Add(this.legend1);
            this.panelLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLegend.Location = new System.Drawing.Point(0, 20);
            this.panelLegend.Name = "panelLegend";
            this.panelLegend.Size = new System.Drawing.Size(532, 153);
            this.panelLegend.TabIndex = 8;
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
            this.txtDocBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDocBox.Location = new System.Drawing.Point(1, 0);
            this.txtDocBox.Name = "txtDocBox";
            this.txtDocBox.Size = new System.Drawing.Size(340, 151);
            this.txtDocBox.TabIndex = 1;
            this.txtDocBox.Value = "";
            this.txtDocBox.Validating += new System.ComponentModel.CancelEventHandler(this.txtDocBox_Validating);
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            bottomDockArea1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockableControlPane1.Control = this.panelLegend;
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
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            bottomDockArea1});
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.ShowCloseButton = false;
            // 
            // _FormReportEnergyBackgroundUnpinnedTabAreaLeft
            // 
            this._FormReportEnergyBackgroundUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormReportEnergyBackgroundUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._FormReportEnergyBackgroundUnpinnedTabAreaLeft.Name = "_FormReportEnergyBackgroundUnpinnedTabAreaLeft";
            this._FormReportEnergyBackgroundUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this._FormReportEnergyBackgroundUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 657);
            this._FormReportEnergyBackgroundUnpinnedTabAreaLeft.TabIndex = 1;
            // 
            // _FormReportEnergyBackgroundUnpinnedTabAreaRight
            // 
            this._FormReportEnergyBackgroundUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormReportEnergyBackgroundUnpinnedTabAreaRight.Location = new System.Drawing.Point(963, 0);
            this._FormReportEnergyBackgroundUnpinnedTabAreaRight.Name = "_FormReportEnergyBackgroundUnpinnedTabAreaRight";
            this._FormReportEnergyBackgroundUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this._FormReportEnergyBackgroundUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 657);
            this._FormReportEnergyBackgroundUnpinnedTabAreaRight.TabIndex = 2;
            // 
            // _FormReportEnergyBackgroundUnpinnedTabAreaTop
            // 
            this._FormReportEnergyBackgroundUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormReportEnergyBackgroundUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._FormReportEnergyBackgroundUnpinnedTabAreaTop.Name = "_FormReportEnergyBackgroundUnpinnedTabAreaTop";
            this._FormReportEnergyBackgroundUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this._FormReportEnergyBackgroundUnpinnedTabAreaTop.Size = new System.Drawing.Size(963, 0);
            this._FormReportEnergyBackgroundUnpinnedTabAreaTop.TabIndex = 3;
            // 
            // _FormReportEnergyBackgroundUnpinnedTabAreaBottom
            // 
            this._FormReportEnergyBackgroundUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormReportEnergyBackgroundUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 657);
            this._FormReportEnergyBackgroundUnpinnedTabAreaBottom.Name = "_FormReportEnergyBackgroundUnpinnedTabAreaBottom";
            this._FormReportEnergyBackgroundUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this._FormReportEnergyBackgroundUnpinnedTabAreaBottom.Size = new System.Drawing.Size(963, 0);
            this._FormReportEnergyBackgroundUnpinnedTabAreaBottom.TabIndex = 4;
            // 
            // _FormReportEnergyBackgroundAutoHideControl
            // 
            this._FormReportEnergyBackgroundAutoHideControl.Location = new System.Drawing.Point(0, 454);
            this._FormReportEnergyBackgroundAutoHideControl.Name = "_FormReportEnergyBackgroundAutoHideControl";
            this._FormReportEnergyBackgroundAutoHideControl.Owner = this.ultraDockManager1;
            this._FormReportEnergyBackgroundAutoHideControl.Size = new System.Drawing.Size(963, 178);
            this._FormReportEnergyBackgroundAutoHideControl.TabIndex = 5;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Controls.Add(this.dockableWindow2);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 479);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager1;
            this.windowDockingArea1.Size = new System.Drawing.Size(963, 178);
            this.windowDockingArea1.TabIndex = 6;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.panelLegend);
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
            // FormReportEnergyBackground
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(963, 657);
            this.Controls.Add(this._FormReportEnergyBackgroundAutoHideControl);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._FormReportEnergyBackgroundUnpinnedTabAreaTop);
            this.Controls.Add(this._FormReportEnergyBackgroundUnpinnedTabAreaBottom);
            this.Controls.Add(this._FormReportEnergyBackgroundUnpinnedTabAreaLeft);
            this.Controls.Add(this._FormReportEnergyBackgroundUnpinnedTabAreaRight);
            this.Name = "FormReportEnergyBackground";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Energy Background Tables";
            this.Activated += new System.EventHandler(this.FormReportEnergyBackground_Activated);
            this.Deactivate += new System.EventHandler(this.FormReportEnergyBackground_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormReportEnergyBackground_FormClosed);
            this.Load += new System.EventHandler(this.FormReportEnergyBackground_Load);
            this.Shown += new System.EventHandler(this.FormReportEnergyBackground_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid12Memo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            this.panelLegend.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
