namespace PRILANIX
{
    partial class FormReportCommon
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
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("b527995b-bf17-4034-9443-0a0f90790aa7"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("8bd4b581-c2a9-4770-8f20-e21f80ce0d9e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("b527995b-bf17-4034-9443-0a0f90790aa7"), -1);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("b005f9a0-dc33-4dec-96bc-a0aa43f75969"), new System.Guid("5a9fb9ca-cd78-48fa-ae38-3c861b8348fa"), -1, new System.Guid("b527995b-bf17-4034-9443-0a0f90790aa7"), 0);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("5a9fb9ca-cd78-48fa-ae38-3c861b8348fa"));
            this.legend = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.pnlDocumentationBox = new System.Windows.Forms.Panel();
            this.btnSaveDoc = new System.Windows.Forms.Button();
            this.txtDocBox = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormReportEnergySectoralUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergySectoralUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergySectoralUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergySectoralUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReportEnergySectoralAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.uGbxSettings = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkAfolu32_1 = new System.Windows.Forms.CheckBox();
            this.chkDecimalStrict = new System.Windows.Forms.CheckBox();
            this.lblNumberDecPlaces = new System.Windows.Forms.Label();
            this.numDecimal = new System.Windows.Forms.NumericUpDown();
            this.btnExcel = new System.Windows.Forms.Button();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.pnlDocumentationBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            this.windowDockingArea3.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uGbxSettings)).BeginInit();
            this.uGbxSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // legend
            // 
            appearance1.FontData.BoldAsString = "False";
            appearance1.FontData.ItalicAsString = "False";
            appearance1.FontData.Name = "Microsoft Sans Serif";
            appearance1.FontData.SizeInPoints = 8.25F;
            appearance1.FontData.StrikeoutAsString = "False";
            appearance1.FontData.UnderlineAsString = "False";
            this.legend.Appearance = appearance1;
            this.legend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.legend.Location = new System.Drawing.Point(0, 20);
            this.legend.Name = "legend";
            this.legend.ScrollBarDisplayStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarDisplayStyle.Never;
            this.legend.Size = new System.Drawing.Size(532, 98);
            this.legend.TabIndex = 14;
            this.legend.TabStop = true;
            this.legend.Value = "";
            // 
            // pnlDocumentationBox
            // 
            this.pnlDocumentationBox.Controls.Add(this.btnSaveDoc);
            this.pnlDocumentationBox.Controls.Add(this.txtDocBox);
            this.pnlDocumentationBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDocumentationBox.Location = new System.Drawing.Point(0, 20);
            this.pnlDocumentationBox.Name = "pnlDocumentationBox";
            this.pnlDocumentationBox.Size = new System.Drawing.Size(426, 98);
            this.pnlDocumentationBox.TabIndex = 7;
            // 
            // btnSaveDoc
            // 
            this.btnSaveDoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveDoc.Location = new System.Drawing.Point(401, 3);
            this.btnSaveDoc.Name = "btnSaveDoc";
            this.btnSaveDoc.Size = new System.Drawing.Size(22, 92);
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
            this.txtDocBox.Size = new System.Drawing.Size(397, 95);
            this.txtDocBox.TabIndex = 1;
            this.txtDocBox.Value = "";
            this.txtDocBox.Validating += new System.ComponentModel.CancelEventHandler(this.txtDocBox_Validating);
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Etched;
            this.ultraDockManager1.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Etched;
            this.ultraDockManager1.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2008;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.ultraDockManager1.DefaultPaneSettings.ActiveCaptionAppearance = appearance2;
            this.ultraDockManager1.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager1.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Etched;
            appearance3.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance3.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.ultraDockManager1.DefaultPaneSettings.CaptionAppearance = appearance3;
            appearance4.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance4.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraDockManager1.DefaultPaneSettings.TabAppearance = appearance4;
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.VerticalSplit;
            dockAreaPane1.DockedBefore = new System.Guid("5a9fb9ca-cd78-48fa-ae38-3c861b8348fa");
            dockableControlPane1.Control = this.legend;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(8, 8, 497, 107);
            dockableControlPane1.Size = new System.Drawing.Size(111, 100);
            dockableControlPane1.Text = "Legend";
            dockableControlPane2.Control = this.pnlDocumentationBox;
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(305, 93, 200, 100);
            dockableControlPane2.Size = new System.Drawing.Size(89, 100);
            dockableControlPane2.Text = "Documentation Box";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1,
            dockableControlPane2});
            dockAreaPane1.SelectedTabIndex = 1;
            dockAreaPane1.Size = new System.Drawing.Size(963, 118);
            dockAreaPane2.FloatingLocation = new System.Drawing.Point(226, 790);
            dockAreaPane2.Size = new System.Drawing.Size(977, 95);
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
            this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.SaveSettings = true;
            this.ultraDockManager1.SettingsKey = "FormReportCommon.ultraDockManager1";
            this.ultraDockManager1.ShowCloseButton = false;
            this.ultraDockManager1.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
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
            this._FormReportEnergySectoralAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._FormReportEnergySectoralAutoHideControl.Name = "_FormReportEnergySectoralAutoHideControl";
            this._FormReportEnergySectoralAutoHideControl.Owner = this.ultraDockManager1;
            this._FormReportEnergySectoralAutoHideControl.Size = new System.Drawing.Size(0, 0);
            this._FormReportEnergySectoralAutoHideControl.TabIndex = 5;
            // 
            // excelExporter
            // 
            this.excelExporter.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.excelExporter_EndExport);
            // 
            // windowDockingArea3
            // 
            this.windowDockingArea3.Controls.Add(this.dockableWindow1);
            this.windowDockingArea3.Controls.Add(this.dockableWindow2);
            this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.windowDockingArea3.Location = new System.Drawing.Point(0, 534);
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.ultraDockManager1;
            this.windowDockingArea3.Size = new System.Drawing.Size(963, 123);
            this.windowDockingArea3.TabIndex = 0;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.legend);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager1;
            this.dockableWindow1.Size = new System.Drawing.Size(532, 118);
            this.dockableWindow1.TabIndex = 8;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.pnlDocumentationBox);
            this.dockableWindow2.Location = new System.Drawing.Point(537, 5);
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.ultraDockManager1;
            this.dockableWindow2.Size = new System.Drawing.Size(426, 118);
            this.dockableWindow2.TabIndex = 9;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 479);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager1;
            this.windowDockingArea1.Size = new System.Drawing.Size(977, 95);
            this.windowDockingArea1.TabIndex = 6;
            // 
            // uGbxSettings
            // 
            this.uGbxSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uGbxSettings.Controls.Add(this.chkAfolu32_1);
            this.uGbxSettings.Controls.Add(this.chkDecimalStrict);
            this.uGbxSettings.Controls.Add(this.lblNumberDecPlaces);
            this.uGbxSettings.Controls.Add(this.numDecimal);
            this.uGbxSettings.Controls.Add(this.btnExcel);
            this.uGbxSettings.Location = new System.Drawing.Point(3, 490);
            this.uGbxSettings.Name = "uGbxSettings";
            this.uGbxSettings.Size = new System.Drawing.Size(957, 43);
            this.uGbxSettings.TabIndex = 6;
            // 
            // chkAfolu32_1
            // 
            this.chkAfolu32_1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkAfolu32_1.AutoSize = true;
            this.chkAfolu32_1.BackColor = System.Drawing.Color.Transparent;
            this.chkAfolu32_1.Location = new System.Drawing.Point(441, 16);
            this.chkAfolu32_1.Name = "chkAfolu32_1";
            this.chkAfolu32_1.Size = new System.Drawing.Size(211, 17);
            this.chkAfolu32_1.TabIndex = 25;
            this.chkAfolu32_1.Text = "Include carbon emitted as CH4 and CO";
            this.chkAfolu32_1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.chkAfolu32_1.UseVisualStyleBackColor = false;
            this.chkAfolu32_1.Visible = false;
            // 
            // chkDecimalStrict
            // 
            this.chkDecimalStrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDecimalStrict.AutoSize = true;
            this.chkDecimalStrict.BackColor = System.Drawing.Color.Transparent;
            this.chkDecimalStrict.Location = new System.Drawing.Point(188, 18);
            this.chkDecimalStrict.Name = "chkDecimalStrict";
            this.chkDecimalStrict.Size = new System.Drawing.Size(247, 17);
            this.chkDecimalStrict.TabIndex = 24;
            this.chkDecimalStrict.Text = "Also for numbers with less or no decimal places";
            this.chkDecimalStrict.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.chkDecimalStrict.UseVisualStyleBackColor = false;
            this.chkDecimalStrict.CheckedChanged += new System.EventHandler(this.chkDecimalStrict_CheckedChanged);
            // 
            // lblNumberDecPlaces
            // 
            this.lblNumberDecPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblNumberDecPlaces.AutoSize = true;
            this.lblNumberDecPlaces.BackColor = System.Drawing.Color.Transparent;
            this.lblNumberDecPlaces.Location = new System.Drawing.Point(5, 19);
            this.lblNumberDecPlaces.Name = "lblNumberDecPlaces";
            this.lblNumberDecPlaces.Size = new System.Drawing.Size(132, 13);
            this.lblNumberDecPlaces.TabIndex = 23;
            this.lblNumberDecPlaces.Text = "Number of decimal places:";
            // 
            // numDecimal
            // 
            this.numDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numDecimal.Location = new System.Drawing.Point(143, 15);
            this.numDecimal.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numDecimal.Name = "numDecimal";
            this.numDecimal.Size = new System.Drawing.Size(39, 20);
            this.numDecimal.TabIndex = 22;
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
            this.btnExcel.Location = new System.Drawing.Point(805, 14);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(150, 23);
            this.btnExcel.TabIndex = 21;
            this.btnExcel.Text = "Export table to Excel";
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(951, 463);
            // 
            // tab
            // 
            this.tab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tab.Location = new System.Drawing.Point(3, 3);
            this.tab.Name = "tab";
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(955, 486);
            this.tab.TabIndex = 0;
            this.tab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tab_SelectedTabChanged);
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.tab);
            this.pnlContent.Controls.Add(this.uGbxSettings);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(963, 534);
            this.pnlContent.TabIndex = 7;
            // 
            // FormReportCommon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(963, 657);
            this.Controls.Add(this._FormReportEnergySectoralAutoHideControl);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.windowDockingArea3);
            this.Controls.Add(this._FormReportEnergySectoralUnpinnedTabAreaTop);
            this.Controls.Add(this._FormReportEnergySectoralUnpinnedTabAreaBottom);
            this.Controls.Add(this._FormReportEnergySectoralUnpinnedTabAreaLeft);
            this.Controls.Add(this._FormReportEnergySectoralUnpinnedTabAreaRight);
            this.Name = "FormReportCommon";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Energy Sectoral Table";
            this.Activated += new System.EventHandler(this.FormReportSectoral_Activated);
            this.Deactivate += new System.EventHandler(this.FormReportSectoral_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormReportSectoral_FormClosed);
            this.Shown += new System.EventHandler(this.FormReportSectoral_Shown);
            this.pnlDocumentationBox.ResumeLayout(false);
            ((System.Configuration.IPersistComponentSettings)(this.ultraDockManager1)).LoadComponentSettings();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            this.windowDockingArea3.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uGbxSettings)).EndInit();
            this.uGbxSettings.ResumeLayout(false);
            this.uGbxSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel legend;
        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FormReportEnergySectoralAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportEnergySectoralUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportEnergySectoralUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportEnergySectoralUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReportEnergySectoralUnpinnedTabAreaRight;
        private System.Windows.Forms.Panel pnlDocumentationBox;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor txtDocBox;
        private System.Windows.Forms.Button btnSaveDoc;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter excelExporter;
        private Infragistics.Win.Misc.UltraGroupBox uGbxSettings;
        private System.Windows.Forms.CheckBox chkDecimalStrict;
        private System.Windows.Forms.Label lblNumberDecPlaces;
        private System.Windows.Forms.NumericUpDown numDecimal;
        private System.Windows.Forms.Button btnExcel;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.CheckBox chkAfolu32_1;
    }
}
