using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;

namespace PRILANIX {
	partial class FormReportUncertainty {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("ce4ab67b-b4aa-442c-a369-03e25e089d41"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane3 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("fefc910d-7f0e-47d5-8dae-ff0d7e891369"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("ce4ab67b-b4aa-442c-a369-03e25e089d41"), -1);
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnExcel = new System.Windows.Forms.Button();
			this.chkDecimalStrict = new System.Windows.Forms.CheckBox();
			this.lblNumDecimal1 = new System.Windows.Forms.Label();
			this.numDecimal = new System.Windows.Forms.NumericUpDown();
			this.comBaseYear = new System.Windows.Forms.ComboBox();
			this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.ultraCalcManager1 = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager(this.components);
			this.comYearT = new System.Windows.Forms.ComboBox();
			this.lblBaseYear = new System.Windows.Forms.Label();
			this.lblYearT = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnSaveDoc = new System.Windows.Forms.Button();
			this.txtDocBox = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
			this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this._FormUncertaintyAnalysisUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FormUncertaintyAnalysisUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FormUncertaintyAnalysisUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FormUncertaintyAnalysisUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FormUncertaintyAnalysisAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
			this.btnCalculate = new System.Windows.Forms.Button();
			this.ultraTabPageControl1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDecimal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
			this.tab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
			this.windowDockingArea1.SuspendLayout();
			this.dockableWindow1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.panel1);
			this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(823, 431);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnCalculate);
			this.panel1.Controls.Add(this.btnExcel);
			this.panel1.Controls.Add(this.chkDecimalStrict);
			this.panel1.Controls.Add(this.lblNumDecimal1);
			this.panel1.Controls.Add(this.numDecimal);
			this.panel1.Controls.Add(this.comBaseYear);
			this.panel1.Controls.Add(this.grid);
			this.panel1.Controls.Add(this.comYearT);
			this.panel1.Controls.Add(this.lblBaseYear);
			this.panel1.Controls.Add(this.lblYearT);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(823, 431);
			this.panel1.TabIndex = 0;
			// 
			// btnExcel
			// 
			this.btnExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExcel.Location = new System.Drawing.Point(669, 404);
			this.btnExcel.Name = "btnExcel";
			this.btnExcel.Size = new System.Drawing.Size(150, 23);
			this.btnExcel.TabIndex = 23;
			this.btnExcel.Text = "Export to Excel";
			this.btnExcel.UseVisualStyleBackColor = true;
			this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
			// 
			// chkDecimalStrict
			// 
			this.chkDecimalStrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDecimalStrict.AutoSize = true;
			this.chkDecimalStrict.BackColor = System.Drawing.Color.Transparent;
			this.chkDecimalStrict.Location = new System.Drawing.Point(185, 408);
			this.chkDecimalStrict.Name = "chkDecimalStrict";
			this.chkDecimalStrict.Size = new System.Drawing.Size(247, 17);
			this.chkDecimalStrict.TabIndex = 22;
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
			this.lblNumDecimal1.Location = new System.Drawing.Point(2, 409);
			this.lblNumDecimal1.Name = "lblNumDecimal1";
			this.lblNumDecimal1.Size = new System.Drawing.Size(132, 13);
			this.lblNumDecimal1.TabIndex = 21;
			this.lblNumDecimal1.Text = "Number of decimal places:";
			// 
			// numDecimal
			// 
			this.numDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.numDecimal.Location = new System.Drawing.Point(140, 405);
			this.numDecimal.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.numDecimal.Name = "numDecimal";
			this.numDecimal.Size = new System.Drawing.Size(39, 20);
			this.numDecimal.TabIndex = 20;
			this.numDecimal.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
			this.numDecimal.ValueChanged += new System.EventHandler(this.numDecimal_ValueChanged);
			// 
			// comBaseYear
			// 
			this.comBaseYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comBaseYear.FormattingEnabled = true;
			this.comBaseYear.Location = new System.Drawing.Point(300, 11);
			this.comBaseYear.Name = "comBaseYear";
			this.comBaseYear.Size = new System.Drawing.Size(91, 21);
			this.comBaseYear.TabIndex = 12;
			this.comBaseYear.SelectedIndexChanged += new System.EventHandler(this.comBaseYear_SelectedIndexChanged);
			// 
			// grid
			// 
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.grid.CalcManager = this.ultraCalcManager1;
			appearance6.BackColor = System.Drawing.Color.White;
			this.grid.DisplayLayout.Appearance = appearance6;
			appearance7.BackColor = System.Drawing.Color.Transparent;
			this.grid.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance15.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance15.FontData.BoldAsString = "True";
			appearance15.FontData.Name = "Arial";
			appearance15.FontData.SizeInPoints = 10F;
			appearance15.ForeColor = System.Drawing.Color.White;
			appearance15.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid.DisplayLayout.Override.HeaderAppearance = appearance15;
			appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance17;
			appearance80.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance80.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			appearance80.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance80.ForeColor = System.Drawing.Color.Black;
			this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance80;
			this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.grid.Location = new System.Drawing.Point(3, 39);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(817, 361);
			this.grid.TabIndex = 10;
			this.grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
			this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			// 
			// ultraCalcManager1
			// 
			this.ultraCalcManager1.ContainingControl = this;
			// 
			// comYearT
			// 
			this.comYearT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comYearT.FormattingEnabled = true;
			this.comYearT.Location = new System.Drawing.Point(471, 11);
			this.comYearT.Name = "comYearT";
			this.comYearT.Size = new System.Drawing.Size(91, 21);
			this.comYearT.TabIndex = 14;
			this.comYearT.SelectedIndexChanged += new System.EventHandler(this.comYearT_SelectedIndexChanged);
			// 
			// lblBaseYear
			// 
			this.lblBaseYear.AutoSize = true;
			this.lblBaseYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblBaseYear.Location = new System.Drawing.Point(2, 14);
			this.lblBaseYear.Name = "lblBaseYear";
			this.lblBaseYear.Size = new System.Drawing.Size(280, 13);
			this.lblBaseYear.TabIndex = 11;
			this.lblBaseYear.Text = "Base year for assessment of uncertainty in trend";
			// 
			// lblYearT
			// 
			this.lblYearT.AutoSize = true;
			this.lblYearT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblYearT.Location = new System.Drawing.Point(412, 14);
			this.lblYearT.Name = "lblYearT";
			this.lblYearT.Size = new System.Drawing.Size(41, 13);
			this.lblYearT.TabIndex = 13;
			this.lblYearT.Text = "Year t";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.btnSaveDoc);
			this.panel2.Controls.Add(this.txtDocBox);
			this.panel2.Location = new System.Drawing.Point(0, 20);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(827, 102);
			this.panel2.TabIndex = 22;
			// 
			// btnSaveDoc
			// 
			this.btnSaveDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSaveDoc.Location = new System.Drawing.Point(749, 0);
			this.btnSaveDoc.Name = "btnSaveDoc";
			this.btnSaveDoc.Size = new System.Drawing.Size(75, 23);
			this.btnSaveDoc.TabIndex = 3;
			this.btnSaveDoc.Text = "Save";
			this.btnSaveDoc.UseVisualStyleBackColor = true;
			this.btnSaveDoc.Click += new System.EventHandler(this.btnSaveDoc_Click);
			// 
			// txtDocBox
			// 
			this.txtDocBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDocBox.Location = new System.Drawing.Point(0, 0);
			this.txtDocBox.Name = "txtDocBox";
			this.txtDocBox.Size = new System.Drawing.Size(746, 102);
			this.txtDocBox.TabIndex = 1;
			this.txtDocBox.Value = "";
			this.txtDocBox.Validating += new System.ComponentModel.CancelEventHandler(this.txtDocBox_Validating);
			// 
			// tab
			// 
			this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
			this.tab.Controls.Add(this.ultraTabPageControl1);
			this.tab.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tab.Location = new System.Drawing.Point(0, 0);
			this.tab.Name = "tab";
			this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.tab.Size = new System.Drawing.Size(827, 457);
			this.tab.TabIndex = 16;
			ultraTab1.Key = "ua1";
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "Table 7a - Uncertainties";
			this.tab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(823, 431);
			// 
			// ultraDockManager1
			// 
			this.ultraDockManager1.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.ultraDockManager1.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.ultraDockManager1.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.LightweightSmooth;
			appearance3.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance3.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			this.ultraDockManager1.DefaultPaneSettings.ActiveCaptionAppearance = appearance3;
			this.ultraDockManager1.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			this.ultraDockManager1.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance5.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance5.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			this.ultraDockManager1.DefaultPaneSettings.CaptionAppearance = appearance5;
			appearance33.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance33.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			appearance33.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			this.ultraDockManager1.DefaultPaneSettings.TabAppearance = appearance33;
			dockableControlPane3.Control = this.panel2;
			dockableControlPane3.OriginalControlBounds = new System.Drawing.Rectangle(163, 327, 426, 153);
			dockableControlPane3.Size = new System.Drawing.Size(100, 100);
			dockableControlPane3.Text = "Documentation Box";
			dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane3});
			dockAreaPane1.Size = new System.Drawing.Size(827, 122);
			this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
			this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.TabGroupPreview;
			this.ultraDockManager1.HostControl = this;
			this.ultraDockManager1.SaveSettings = true;
			this.ultraDockManager1.SettingsKey = "FormReportUncertainty.ultraDockManager1";
			this.ultraDockManager1.ShowCloseButton = false;
			this.ultraDockManager1.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
			this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.FloatingPinboard;
			// 
			// _FormUncertaintyAnalysisUnpinnedTabAreaLeft
			// 
			this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
			this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Name = "_FormUncertaintyAnalysisUnpinnedTabAreaLeft";
			this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
			this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 584);
			this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.TabIndex = 17;
			// 
			// _FormUncertaintyAnalysisUnpinnedTabAreaRight
			// 
			this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
			this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Location = new System.Drawing.Point(827, 0);
			this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Name = "_FormUncertaintyAnalysisUnpinnedTabAreaRight";
			this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
			this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 584);
			this._FormUncertaintyAnalysisUnpinnedTabAreaRight.TabIndex = 18;
			// 
			// _FormUncertaintyAnalysisUnpinnedTabAreaTop
			// 
			this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
			this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Name = "_FormUncertaintyAnalysisUnpinnedTabAreaTop";
			this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
			this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Size = new System.Drawing.Size(827, 0);
			this._FormUncertaintyAnalysisUnpinnedTabAreaTop.TabIndex = 19;
			// 
			// _FormUncertaintyAnalysisUnpinnedTabAreaBottom
			// 
			this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 584);
			this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Name = "_FormUncertaintyAnalysisUnpinnedTabAreaBottom";
			this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
			this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Size = new System.Drawing.Size(827, 0);
			this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.TabIndex = 20;
			// 
			// _FormUncertaintyAnalysisAutoHideControl
			// 
			this._FormUncertaintyAnalysisAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this._FormUncertaintyAnalysisAutoHideControl.Location = new System.Drawing.Point(0, 0);
			this._FormUncertaintyAnalysisAutoHideControl.Name = "_FormUncertaintyAnalysisAutoHideControl";
			this._FormUncertaintyAnalysisAutoHideControl.Owner = this.ultraDockManager1;
			this._FormUncertaintyAnalysisAutoHideControl.Size = new System.Drawing.Size(0, 0);
			this._FormUncertaintyAnalysisAutoHideControl.TabIndex = 21;
			// 
			// windowDockingArea1
			// 
			this.windowDockingArea1.Controls.Add(this.dockableWindow1);
			this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.windowDockingArea1.Location = new System.Drawing.Point(0, 457);
			this.windowDockingArea1.Name = "windowDockingArea1";
			this.windowDockingArea1.Owner = this.ultraDockManager1;
			this.windowDockingArea1.Size = new System.Drawing.Size(827, 127);
			this.windowDockingArea1.TabIndex = 23;
			// 
			// dockableWindow1
			// 
			this.dockableWindow1.Controls.Add(this.panel2);
			this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
			this.dockableWindow1.Name = "dockableWindow1";
			this.dockableWindow1.Owner = this.ultraDockManager1;
			this.dockableWindow1.Size = new System.Drawing.Size(827, 122);
			this.dockableWindow1.TabIndex = 24;
			// 
			// excelExporter
			// 
			this.excelExporter.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.excelExporter_EndExport);
			// 
			// btnCalculate
			// 
			this.btnCalculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCalculate.Location = new System.Drawing.Point(552, 404);
			this.btnCalculate.Name = "btnCalculate";
			this.btnCalculate.Size = new System.Drawing.Size(111, 23);
			this.btnCalculate.TabIndex = 24;
			this.btnCalculate.Text = "Refresh Data";
			this.btnCalculate.UseVisualStyleBackColor = true;
			this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
			// 
			// FormReportUncertainty
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(827, 584);
			this.Controls.Add(this._FormUncertaintyAnalysisAutoHideControl);
			this.Controls.Add(this.tab);
			this.Controls.Add(this.windowDockingArea1);
			this.Controls.Add(this._FormUncertaintyAnalysisUnpinnedTabAreaTop);
			this.Controls.Add(this._FormUncertaintyAnalysisUnpinnedTabAreaBottom);
			this.Controls.Add(this._FormUncertaintyAnalysisUnpinnedTabAreaLeft);
			this.Controls.Add(this._FormUncertaintyAnalysisUnpinnedTabAreaRight);
			this.Name = "FormReportUncertainty";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reporting Table 7a - Uncertainties";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormUncertaintyAnalysis_FormClosed);
			this.Load += new System.EventHandler(this.FormReportUncertainty_Load);
			this.Shown += new System.EventHandler(this.FormReportUncertainty_Shown);
			this.ultraTabPageControl1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDecimal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
			this.tab.ResumeLayout(false);
			((System.Configuration.IPersistComponentSettings)(this.ultraDockManager1)).LoadComponentSettings();
			((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
			this.windowDockingArea1.ResumeLayout(false);
			this.dockableWindow1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private Infragistics.Win.UltraWinGrid.UltraGrid grid;
		private System.Windows.Forms.Label lblBaseYear;
		private System.Windows.Forms.ComboBox comBaseYear;
		private System.Windows.Forms.Label lblYearT;
		private System.Windows.Forms.ComboBox comYearT;
		private UltraTabControl tab;
		private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private UltraTabPageControl ultraTabPageControl1;
		private System.Windows.Forms.Panel panel1;
		private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
		private Infragistics.Win.UltraWinDock.AutoHideControl _FormUncertaintyAnalysisAutoHideControl;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormUncertaintyAnalysisUnpinnedTabAreaTop;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormUncertaintyAnalysisUnpinnedTabAreaBottom;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormUncertaintyAnalysisUnpinnedTabAreaLeft;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormUncertaintyAnalysisUnpinnedTabAreaRight;
		private System.Windows.Forms.Panel panel2;
		private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor txtDocBox;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
		private Infragistics.Win.UltraWinCalcManager.UltraCalcManager ultraCalcManager1;
		private System.Windows.Forms.CheckBox chkDecimalStrict;
		private System.Windows.Forms.Label lblNumDecimal1;
		private System.Windows.Forms.NumericUpDown numDecimal;
		private System.Windows.Forms.Button btnExcel;
		private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter excelExporter;
		private System.Windows.Forms.Button btnSaveDoc;
		private System.Windows.Forms.Button btnCalculate;
	}
}
