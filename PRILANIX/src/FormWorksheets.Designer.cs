namespace PRILANIX
{
    public partial class FormWorksheets : System.Windows.Forms.Form, ITranslatable, IData4WorksheetUC, IData4ChartUC, IData43BMatrixUC, IUCWindowManager, IData4UC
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.UltraChart.Resources.Appearance.PaintElement paintElement1 = new Infragistics.UltraChart.Resources.Appearance.PaintElement();
            Infragistics.UltraChart.Resources.Appearance.GradientEffect gradientEffect1 = new Infragistics.UltraChart.Resources.Appearance.GradientEffect();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("3ff774b9-7a04-4c7d-9673-d1c791c008ac"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("bfd24263-32d1-46b2-90e1-eb8487ba171e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("3ff774b9-7a04-4c7d-9673-d1c791c008ac"), -1);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane6 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("ac78121f-8239-424d-90c1-00d364fb501f"), new System.Guid("a8f68ecd-3d8c-46f5-947c-c5510a78fa30"), -1, new System.Guid("3ff774b9-7a04-4c7d-9673-d1c791c008ac"), 0);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("d3b6a913-7313-431f-9f20-d4ff66ffa64b"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane12 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("29c3b247-11c6-4e7f-96ea-57c1c26cdcdb"), new System.Guid("11122b0e-1785-427d-b323-7ba4da764427"), -1, new System.Guid("d3b6a913-7313-431f-9f20-d4ff66ffa64b"), 0);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane13 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("ff7bcbb3-9991-4056-9e42-acbe11f32f0b"), new System.Guid("acb77d3b-eb77-4d4e-9a78-1e65f013b941"), -1, new System.Guid("d3b6a913-7313-431f-9f20-d4ff66ffa64b"), 0);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("11122b0e-1785-427d-b323-7ba4da764427"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane4 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("acb77d3b-eb77-4d4e-9a78-1e65f013b941"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane5 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("a8f68ecd-3d8c-46f5-947c-c5510a78fa30"));
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.treeCategories = new Infragistics.Win.UltraWinTree.UltraTree();
            this.uftGuidelinesText = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.pnlWorksheetRemark = new System.Windows.Forms.Panel();
            this.txtWorksheetRemark = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.btnWorksheetRemarkSave = new System.Windows.Forms.Button();
            this.pnlWTS = new System.Windows.Forms.Panel();
            this.chartWorksheet = new Infragistics.Win.UltraWinChart.UltraChart();
            this.lblGasWTS = new System.Windows.Forms.Label();
            this.comGasWTS = new System.Windows.Forms.ComboBox();
            this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormWorksheetsUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormWorksheetsUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormWorksheetsUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormWorksheetsUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormWorksheetsAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow5 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow3 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea5 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.lblNoSheet = new Infragistics.Win.Misc.UltraLabel();
            this.lblNoSheetInfo = new Infragistics.Win.Misc.UltraLabel();
            this.pnlNoSheet = new System.Windows.Forms.Panel();
            this.windowDockingArea6 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea7 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.toolTip = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.comEmissionFactors = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.pnlWorksheet = new System.Windows.Forms.SplitContainer();
            this.cbxTier = new System.Windows.Forms.ComboBox();
            this.lblTier = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.treeCategories)).BeginInit();
            this.pnlWorksheetRemark.SuspendLayout();
            this.pnlWTS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartWorksheet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            this.dockableWindow2.SuspendLayout();
            this.windowDockingArea2.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.dockableWindow5.SuspendLayout();
            this.dockableWindow3.SuspendLayout();
            this.windowDockingArea5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            this.pnlNoSheet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comEmissionFactors)).BeginInit();
            this.pnlWorksheet.Panel1.SuspendLayout();
            this.pnlWorksheet.Panel2.SuspendLayout();
            this.pnlWorksheet.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeCategories
            // 
            this.treeCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeCategories.HideSelection = false;
            this.treeCategories.Location = new System.Drawing.Point(0, 20);
            this.treeCategories.Name = "treeCategories";
            this.treeCategories.Size = new System.Drawing.Size(227, 399);
            this.treeCategories.TabIndex = 0;
            this.treeCategories.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeCategories_AfterActivate);
            this.treeCategories.BeforeActivate += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.treeCategories_BeforeActivate);
            // 
            // uftGuidelinesText
            // 
            this.uftGuidelinesText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.uftGuidelinesText.Location = new System.Drawing.Point(0, 20);
            this.uftGuidelinesText.Name = "uftGuidelinesText";
            this.uftGuidelinesText.ReadOnly = true;
            this.uftGuidelinesText.Size = new System.Drawing.Size(227, 185);
            this.uftGuidelinesText.TabIndex = 13;
            this.uftGuidelinesText.Value = "";
            // 
            // pnlWorksheetRemark
            // 
            this.pnlWorksheetRemark.Controls.Add(this.txtWorksheetRemark);
            this.pnlWorksheetRemark.Controls.Add(this.btnWorksheetRemarkSave);
            this.pnlWorksheetRemark.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWorksheetRemark.Enabled = false;
            this.pnlWorksheetRemark.Location = new System.Drawing.Point(0, 20);
            this.pnlWorksheetRemark.Name = "pnlWorksheetRemark";
            this.pnlWorksheetRemark.Size = new System.Drawing.Size(285, 186);
            this.pnlWorksheetRemark.TabIndex = 12;
            this.pnlWorksheetRemark.EnabledChanged += new System.EventHandler(this.panel2_EnabledChanged);
            // 
            // txtWorksheetRemark
            // 
            this.txtWorksheetRemark.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.FontData.UnderlineAsString = "True";
            appearance5.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.txtWorksheetRemark.LinkAppearance = appearance5;
            this.txtWorksheetRemark.Location = new System.Drawing.Point(3, 3);
            this.txtWorksheetRemark.Name = "txtWorksheetRemark";
            this.txtWorksheetRemark.Size = new System.Drawing.Size(279, 150);
            this.txtWorksheetRemark.TabIndex = 0;
            this.txtWorksheetRemark.UnderlineLinks = Infragistics.Win.FormattedLinkLabel.UnderlineLink.WhenHovered;
            this.txtWorksheetRemark.Value = "";
            this.txtWorksheetRemark.Validating += new System.ComponentModel.CancelEventHandler(this.txtWorksheetRemark_Validating);
            // 
            // btnWorksheetRemarkSave
            // 
            this.btnWorksheetRemarkSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnWorksheetRemarkSave.Location = new System.Drawing.Point(3, 159);
            this.btnWorksheetRemarkSave.Name = "btnWorksheetRemarkSave";
            this.btnWorksheetRemarkSave.Size = new System.Drawing.Size(68, 24);
            this.btnWorksheetRemarkSave.TabIndex = 1;
            this.btnWorksheetRemarkSave.Text = "Save";
            this.btnWorksheetRemarkSave.UseVisualStyleBackColor = true;
            this.btnWorksheetRemarkSave.Click += new System.EventHandler(this.btnWorksheetRemarkSave_Click);
            // 
            // pnlWTS
            // 
            this.pnlWTS.Controls.Add(this.chartWorksheet);
            this.pnlWTS.Controls.Add(this.lblGasWTS);
            this.pnlWTS.Controls.Add(this.comGasWTS);
            this.pnlWTS.Enabled = false;
            this.pnlWTS.Location = new System.Drawing.Point(0, 20);
            this.pnlWTS.Name = "pnlWTS";
            this.pnlWTS.Size = new System.Drawing.Size(481, 186);
            this.pnlWTS.TabIndex = 12;
            this.pnlWTS.EnabledChanged += new System.EventHandler(this.panel3_EnabledChanged);
            // 
            // chartWorksheet
            // 
            this.chartWorksheet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.chartWorksheet.Axis.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(248)))), ((int)(((byte)(220)))));
            paintElement1.ElementType = Infragistics.UltraChart.Shared.Styles.PaintElementType.None;
            paintElement1.Fill = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(248)))), ((int)(((byte)(220)))));
            this.chartWorksheet.Axis.PE = paintElement1;
            this.chartWorksheet.Axis.X.Extent = 30;
            this.chartWorksheet.Axis.X.Labels.Font = new System.Drawing.Font("Verdana", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.chartWorksheet.Axis.X.Labels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.X.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.X.Labels.ItemFormatString = "<ITEM_LABEL>";
            this.chartWorksheet.Axis.X.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.X.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Custom;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.OrientationAngle = 90;
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X.Labels.Visible = false;
            this.chartWorksheet.Axis.X.LineThickness = 1;
            this.chartWorksheet.Axis.X.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.X.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.X.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.X.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.X.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.X.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.X.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.X.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.X.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.X.Visible = true;
            this.chartWorksheet.Axis.X2.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.X2.Labels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.X2.Labels.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.chartWorksheet.Axis.X2.Labels.ItemFormatString = "<ITEM_LABEL>";
            this.chartWorksheet.Axis.X2.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.X2.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.X2.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X2.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.X2.Labels.Visible = false;
            this.chartWorksheet.Axis.X2.LineThickness = 1;
            this.chartWorksheet.Axis.X2.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.X2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.X2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.X2.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.X2.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.X2.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.X2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.X2.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.X2.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.X2.Visible = false;
            this.chartWorksheet.Axis.Y.Extent = 30;
            this.chartWorksheet.Axis.Y.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Y.Labels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.Y.Labels.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.chartWorksheet.Axis.Y.Labels.ItemFormatString = "<DATA_VALUE:0.####>";
            this.chartWorksheet.Axis.Y.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Y.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.FormatString = "<SERIES_LABEL:0.####>";
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Y.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Y.LineThickness = 1;
            this.chartWorksheet.Axis.Y.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Y.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.Y.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Y.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.Y.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Y.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.Y.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Y.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.Y.TickmarkInterval = 100;
            this.chartWorksheet.Axis.Y.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.Y.Visible = true;
            this.chartWorksheet.Axis.Y2.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Y2.Labels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.Y2.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Y2.Labels.ItemFormatString = "<DATA_VALUE:00.##>";
            this.chartWorksheet.Axis.Y2.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Y2.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.FormatString = "";
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.chartWorksheet.Axis.Y2.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Y2.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Y2.Labels.Visible = false;
            this.chartWorksheet.Axis.Y2.LineThickness = 1;
            this.chartWorksheet.Axis.Y2.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Y2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.Y2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Y2.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.Y2.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Y2.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.Y2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Y2.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.Y2.TickmarkInterval = 100;
            this.chartWorksheet.Axis.Y2.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.Y2.Visible = false;
            this.chartWorksheet.Axis.Z.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Z.Labels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.Z.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Z.Labels.ItemFormatString = "<ITEM_LABEL>";
            this.chartWorksheet.Axis.Z.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Z.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.Z.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Z.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Z.Labels.Visible = false;
            this.chartWorksheet.Axis.Z.LineThickness = 1;
            this.chartWorksheet.Axis.Z.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Z.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.Z.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Z.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.Z.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Z.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.Z.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Z.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.Z.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.Z.Visible = false;
            this.chartWorksheet.Axis.Z2.Labels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Z2.Labels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.Z2.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Z2.Labels.ItemFormatString = "";
            this.chartWorksheet.Axis.Z2.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Z2.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.FontColor = System.Drawing.Color.Gray;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.Z2.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Z2.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.Axis.Z2.Labels.Visible = false;
            this.chartWorksheet.Axis.Z2.LineThickness = 1;
            this.chartWorksheet.Axis.Z2.MajorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Z2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.chartWorksheet.Axis.Z2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Z2.MajorGridLines.Visible = true;
            this.chartWorksheet.Axis.Z2.MinorGridLines.AlphaLevel = ((byte)(255));
            this.chartWorksheet.Axis.Z2.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.chartWorksheet.Axis.Z2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.chartWorksheet.Axis.Z2.MinorGridLines.Visible = false;
            this.chartWorksheet.Axis.Z2.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            this.chartWorksheet.Axis.Z2.Visible = false;
            this.chartWorksheet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.chartWorksheet.ColorModel.AlphaLevel = ((byte)(150));
            this.chartWorksheet.ColorModel.ColorBegin = System.Drawing.Color.Pink;
            this.chartWorksheet.ColorModel.ColorEnd = System.Drawing.Color.DarkRed;
            this.chartWorksheet.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
            this.chartWorksheet.Data.UseRowLabelsColumn = true;
            this.chartWorksheet.Data.ZeroAligned = true;
            this.chartWorksheet.Effects.Effects.Add(gradientEffect1);
            this.chartWorksheet.EmptyChartText = "";
            this.chartWorksheet.Legend.SpanPercentage = 10;
            this.chartWorksheet.Location = new System.Drawing.Point(3, 3);
            this.chartWorksheet.Name = "chartWorksheet";
            this.chartWorksheet.Size = new System.Drawing.Size(475, 150);
            this.chartWorksheet.TabIndex = 8;
            this.chartWorksheet.TitleBottom.Extent = 20;
            this.chartWorksheet.TitleBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.chartWorksheet.TitleBottom.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.chartWorksheet.TitleBottom.Text = "Base Year:";
            this.chartWorksheet.TitleTop.Extent = 20;
            this.chartWorksheet.TitleTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.chartWorksheet.TitleTop.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.TitleTop.Text = "Emissions (Gg CO2 Equivalents)";
            this.chartWorksheet.Tooltips.FormatString = "<DATA_VALUE:0.####>";
            this.chartWorksheet.Tooltips.HighlightFillColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Tooltips.HighlightOutlineColor = System.Drawing.Color.DarkGray;
            this.chartWorksheet.Visible = false;
            // 
            // lblGasWTS
            // 
            this.lblGasWTS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblGasWTS.AutoSize = true;
            this.lblGasWTS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGasWTS.Location = new System.Drawing.Point(4, 167);
            this.lblGasWTS.Name = "lblGasWTS";
            this.lblGasWTS.Size = new System.Drawing.Size(29, 13);
            this.lblGasWTS.TabIndex = 5;
            this.lblGasWTS.Text = "Gas";
            // 
            // comGasWTS
            // 
            this.comGasWTS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.comGasWTS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comGasWTS.FormattingEnabled = true;
            this.comGasWTS.Location = new System.Drawing.Point(60, 159);
            this.comGasWTS.Name = "comGasWTS";
            this.comGasWTS.Size = new System.Drawing.Size(417, 21);
            this.comGasWTS.TabIndex = 6;
            this.comGasWTS.SelectedIndexChanged += new System.EventHandler(this.comGasWTS_SelectedIndexChanged);
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Etched;
            this.ultraDockManager1.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Etched;
            this.ultraDockManager1.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.WindowsVista;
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
            dockAreaPane1.DockedBefore = new System.Guid("d3b6a913-7313-431f-9f20-d4ff66ffa64b");
            dockableControlPane1.Control = this.treeCategories;
            dockableControlPane1.FlyoutSize = new System.Drawing.Size(163, -1);
            dockableControlPane1.Key = "treeCategories";
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(12, 12, 186, 625);
            dockableControlPane1.Size = new System.Drawing.Size(100, 130);
            dockableControlPane1.Text = "2006 IPCC Categories";
            dockableControlPane6.Control = this.uftGuidelinesText;
            dockableControlPane6.Key = "uftGuidelinesText";
            dockableControlPane6.OriginalControlBounds = new System.Drawing.Rectangle(45, -44, 677, 483);
            dockableControlPane6.Size = new System.Drawing.Size(100, 64);
            dockableControlPane6.Text = "uftGuidelinesText";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
                dockableControlPane1,
                dockableControlPane6});
            dockAreaPane1.SelectedTabIndex = 1;
            dockAreaPane1.Size = new System.Drawing.Size(227, 629);
            dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockAreaPane2.DockedBefore = new System.Guid("11122b0e-1785-427d-b323-7ba4da764427");
            dockableControlPane12.Control = this.pnlWorksheetRemark;
            dockableControlPane12.Key = "pnlWorksheetRemark";
            dockableControlPane12.OriginalControlBounds = new System.Drawing.Rectangle(3, 9, 943, 186);
            dockableControlPane12.Size = new System.Drawing.Size(72, 100);
            dockableControlPane12.Text = "Worksheet remarks";
            dockableControlPane13.Control = this.pnlWTS;
            dockableControlPane13.Key = "time_series";
            dockableControlPane13.OriginalControlBounds = new System.Drawing.Rectangle(216, 146, 291, 138);
            dockableControlPane13.Size = new System.Drawing.Size(122, 100);
            dockableControlPane13.Text = "Time Series";
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
                dockableControlPane12,
                dockableControlPane13});
            dockAreaPane2.SelectedTabIndex = 1;
            dockAreaPane2.Size = new System.Drawing.Size(771, 206);
            dockAreaPane3.DockedBefore = new System.Guid("acb77d3b-eb77-4d4e-9a78-1e65f013b941");
            dockAreaPane3.FloatingLocation = new System.Drawing.Point(105, 809);
            dockAreaPane3.Size = new System.Drawing.Size(943, 95);
            dockAreaPane4.DockedBefore = new System.Guid("a8f68ecd-3d8c-46f5-947c-c5510a78fa30");
            dockAreaPane4.FloatingLocation = new System.Drawing.Point(294, 727);
            dockAreaPane4.Size = new System.Drawing.Size(807, 95);
            dockAreaPane5.FloatingLocation = new System.Drawing.Point(151, 536);
            dockAreaPane5.Size = new System.Drawing.Size(272, 163);
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
                dockAreaPane1,
                dockAreaPane2,
                dockAreaPane3,
                dockAreaPane4,
                dockAreaPane5});
            this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.SolidRectangleOnly;
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.SaveSettings = true;
            this.ultraDockManager1.SettingsKey = "FormWorksheets.ultraDockManager1";
            this.ultraDockManager1.ShowCloseButton = false;
            this.ultraDockManager1.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.WindowsVista;
            // 
            // _FormWorksheetsUnpinnedTabAreaLeft
            // 
            this._FormWorksheetsUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormWorksheetsUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormWorksheetsUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._FormWorksheetsUnpinnedTabAreaLeft.Name = "_FormWorksheetsUnpinnedTabAreaLeft";
            this._FormWorksheetsUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this._FormWorksheetsUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 629);
            this._FormWorksheetsUnpinnedTabAreaLeft.TabIndex = 1;
            // 
            // _FormWorksheetsUnpinnedTabAreaRight
            // 
            this._FormWorksheetsUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormWorksheetsUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormWorksheetsUnpinnedTabAreaRight.Location = new System.Drawing.Point(1003, 0);
            this._FormWorksheetsUnpinnedTabAreaRight.Name = "_FormWorksheetsUnpinnedTabAreaRight";
            this._FormWorksheetsUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this._FormWorksheetsUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 629);
            this._FormWorksheetsUnpinnedTabAreaRight.TabIndex = 2;
            // 
            // _FormWorksheetsUnpinnedTabAreaTop
            // 
            this._FormWorksheetsUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormWorksheetsUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormWorksheetsUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._FormWorksheetsUnpinnedTabAreaTop.Name = "_FormWorksheetsUnpinnedTabAreaTop";
            this._FormWorksheetsUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this._FormWorksheetsUnpinnedTabAreaTop.Size = new System.Drawing.Size(1003, 0);
            this._FormWorksheetsUnpinnedTabAreaTop.TabIndex = 3;
            // 
            // _FormWorksheetsUnpinnedTabAreaBottom
            // 
            this._FormWorksheetsUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormWorksheetsUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormWorksheetsUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 629);
            this._FormWorksheetsUnpinnedTabAreaBottom.Name = "_FormWorksheetsUnpinnedTabAreaBottom";
            this._FormWorksheetsUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this._FormWorksheetsUnpinnedTabAreaBottom.Size = new System.Drawing.Size(1003, 0);
            this._FormWorksheetsUnpinnedTabAreaBottom.TabIndex = 4;
            // 
            // _FormWorksheetsAutoHideControl
            // 
            this._FormWorksheetsAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormWorksheetsAutoHideControl.Location = new System.Drawing.Point(0, 382);
            this._FormWorksheetsAutoHideControl.Name = "_FormWorksheetsAutoHideControl";
            this._FormWorksheetsAutoHideControl.Owner = this.ultraDockManager1;
            this._FormWorksheetsAutoHideControl.Size = new System.Drawing.Size(1004, 155);
            this._FormWorksheetsAutoHideControl.TabIndex = 5;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.treeCategories);
            this.dockableWindow2.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.ultraDockManager1;
            this.dockableWindow2.Size = new System.Drawing.Size(227, 419);
            this.dockableWindow2.TabIndex = 18;
            // 
            // windowDockingArea2
            // 
            this.windowDockingArea2.Controls.Add(this.dockableWindow2);
            this.windowDockingArea2.Controls.Add(this.dockableWindow1);
            this.windowDockingArea2.Dock = System.Windows.Forms.DockStyle.Left;
            this.windowDockingArea2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea2.Location = new System.Drawing.Point(0, 0);
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.ultraDockManager1;
            this.windowDockingArea2.Size = new System.Drawing.Size(232, 629);
            this.windowDockingArea2.TabIndex = 11;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.uftGuidelinesText);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 424);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager1;
            this.dockableWindow1.Size = new System.Drawing.Size(227, 205);
            this.dockableWindow1.TabIndex = 19;
            // 
            // dockableWindow5
            // 
            this.dockableWindow5.Controls.Add(this.pnlWorksheetRemark);
            this.dockableWindow5.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow5.Name = "dockableWindow5";
            this.dockableWindow5.Owner = this.ultraDockManager1;
            this.dockableWindow5.Size = new System.Drawing.Size(285, 206);
            this.dockableWindow5.TabIndex = 20;
            // 
            // dockableWindow3
            // 
            this.dockableWindow3.Controls.Add(this.pnlWTS);
            this.dockableWindow3.Location = new System.Drawing.Point(290, 5);
            this.dockableWindow3.Name = "dockableWindow3";
            this.dockableWindow3.Owner = this.ultraDockManager1;
            this.dockableWindow3.Size = new System.Drawing.Size(481, 206);
            this.dockableWindow3.TabIndex = 21;
            // 
            // windowDockingArea5
            // 
            this.windowDockingArea5.Controls.Add(this.dockableWindow3);
            this.windowDockingArea5.Controls.Add(this.dockableWindow5);
            this.windowDockingArea5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea5.Location = new System.Drawing.Point(232, 418);
            this.windowDockingArea5.Name = "windowDockingArea5";
            this.windowDockingArea5.Owner = this.ultraDockManager1;
            this.windowDockingArea5.Size = new System.Drawing.Size(771, 211);
            this.windowDockingArea5.TabIndex = 13;
            // 
            // tab
            // 
            this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab.Location = new System.Drawing.Point(0, 0);
            this.tab.Name = "tab";
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(771, 386);
            this.tab.TabIndex = 14;
            this.tab.Visible = false;
            this.tab.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler(this.tab_SelectedTabChanging);
            this.tab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tab_SelectedTabChanged);
            this.tab.Click += new System.EventHandler(this.btnRowSave_Click_new);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(767, 363);
            // 
            // lblNoSheet
            // 
            appearance1.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblNoSheet.Appearance = appearance1;
            this.lblNoSheet.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblNoSheet.Location = new System.Drawing.Point(0, 0);
            this.lblNoSheet.Name = "lblNoSheet";
            this.lblNoSheet.Size = new System.Drawing.Size(720, 23);
            this.lblNoSheet.TabIndex = 15;
            this.lblNoSheet.Text = "There are no worksheets available within selected IPCC category";
            // 
            // lblNoSheetInfo
            // 
            this.lblNoSheetInfo.AutoSize = true;
            this.lblNoSheetInfo.Location = new System.Drawing.Point(3, 32);
            this.lblNoSheetInfo.Name = "lblNoSheetInfo";
            this.lblNoSheetInfo.Size = new System.Drawing.Size(337, 14);
            this.lblNoSheetInfo.TabIndex = 16;
            this.lblNoSheetInfo.Text = "IPCC categories containing worksheets are marked with blue color";
            // 
            // pnlNoSheet
            // 
            this.pnlNoSheet.Controls.Add(this.lblNoSheet);
            this.pnlNoSheet.Controls.Add(this.lblNoSheetInfo);
            this.pnlNoSheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlNoSheet.Location = new System.Drawing.Point(232, 0);
            this.pnlNoSheet.Name = "pnlNoSheet";
            this.pnlNoSheet.Size = new System.Drawing.Size(771, 418);
            this.pnlNoSheet.TabIndex = 17;
            // 
            // windowDockingArea6
            // 
            this.windowDockingArea6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea6.Location = new System.Drawing.Point(4, 4);
            this.windowDockingArea6.Name = "windowDockingArea6";
            this.windowDockingArea6.Owner = this.ultraDockManager1;
            this.windowDockingArea6.Size = new System.Drawing.Size(943, 95);
            this.windowDockingArea6.TabIndex = 0;
            // 
            // windowDockingArea7
            // 
            this.windowDockingArea7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea7.Location = new System.Drawing.Point(4, 4);
            this.windowDockingArea7.Name = "windowDockingArea7";
            this.windowDockingArea7.Owner = this.ultraDockManager1;
            this.windowDockingArea7.Size = new System.Drawing.Size(807, 95);
            this.windowDockingArea7.TabIndex = 0;
            // 
            // toolTip
            // 
            this.toolTip.ContainingControl = this;
            // 
            // comEmissionFactors
            // 
            this.comEmissionFactors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.comEmissionFactors.Location = new System.Drawing.Point(485, 32);
            this.comEmissionFactors.Name = "comEmissionFactors";
            this.comEmissionFactors.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.comEmissionFactors.Size = new System.Drawing.Size(234, 29);
            this.comEmissionFactors.TabIndex = 11;
            this.comEmissionFactors.Visible = false;
            this.comEmissionFactors.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.comEmissionFactors_InitializeLayout_new);
            // 
            // windowDockingArea3
            // 
            this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea3.Location = new System.Drawing.Point(8, 8);
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.ultraDockManager1;
            this.windowDockingArea3.Size = new System.Drawing.Size(272, 163);
            this.windowDockingArea3.TabIndex = 0;
            // 
            // pnlWorksheet
            // 
            this.pnlWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWorksheet.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.pnlWorksheet.IsSplitterFixed = true;
            this.pnlWorksheet.Location = new System.Drawing.Point(232, 0);
            this.pnlWorksheet.Name = "pnlWorksheet";
            this.pnlWorksheet.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // pnlWorksheet.Panel1
            // 
            this.pnlWorksheet.Panel1.Controls.Add(this.cbxTier);
            this.pnlWorksheet.Panel1.Controls.Add(this.lblTier);
            // 
            // pnlWorksheet.Panel2
            // 
            this.pnlWorksheet.Panel2.Controls.Add(this.tab);
            this.pnlWorksheet.Size = new System.Drawing.Size(771, 418);
            this.pnlWorksheet.SplitterDistance = 28;
            this.pnlWorksheet.TabIndex = 17;
            this.pnlWorksheet.Visible = false;
            // 
            // cbxTier
            // 
            this.cbxTier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTier.FormattingEnabled = true;
            this.cbxTier.Location = new System.Drawing.Point(36, 5);
            this.cbxTier.Name = "cbxTier";
            this.cbxTier.Size = new System.Drawing.Size(121, 21);
            this.cbxTier.TabIndex = 1;
            // 
            // lblTier
            // 
            this.lblTier.AutoSize = true;
            this.lblTier.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTier.Location = new System.Drawing.Point(4, 9);
            this.lblTier.Name = "lblTier";
            this.lblTier.Size = new System.Drawing.Size(29, 13);
            this.lblTier.TabIndex = 0;
            this.lblTier.Text = "Tier";
            // 
            // FormWorksheets
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1003, 629);
            this.Controls.Add(this._FormWorksheetsAutoHideControl);
            this.Controls.Add(this.pnlWorksheet);
            this.Controls.Add(this.pnlNoSheet);
            this.Controls.Add(this.windowDockingArea5);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this._FormWorksheetsUnpinnedTabAreaTop);
            this.Controls.Add(this._FormWorksheetsUnpinnedTabAreaBottom);
            this.Controls.Add(this._FormWorksheetsUnpinnedTabAreaLeft);
            this.Controls.Add(this._FormWorksheetsUnpinnedTabAreaRight);
            this.Name = "FormWorksheets";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Worksheets";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormWorksheets_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormWorksheets_FormClosed);
            this.Load += new System.EventHandler(this.FormWorksheets_Load);
            this.Shown += new System.EventHandler(this.FormWorksheets_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.treeCategories)).EndInit();
            this.pnlWorksheetRemark.ResumeLayout(false);
            this.pnlWTS.ResumeLayout(false);
            this.pnlWTS.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartWorksheet)).EndInit();
            ((System.Configuration.IPersistComponentSettings)(this.ultraDockManager1)).LoadComponentSettings();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            this.dockableWindow2.ResumeLayout(false);
            this.windowDockingArea2.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.dockableWindow5.ResumeLayout(false);
            this.dockableWindow3.ResumeLayout(false);
            this.windowDockingArea5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            this.pnlNoSheet.ResumeLayout(false);
            this.pnlNoSheet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comEmissionFactors)).EndInit();
            this.pnlWorksheet.Panel1.ResumeLayout(false);
            this.pnlWorksheet.Panel1.PerformLayout();
            this.pnlWorksheet.Panel2.ResumeLayout(false);
            this.pnlWorksheet.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code

        private Infragistics.Win.UltraWinTree.UltraTree treeCategories;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FormWorksheetsAutoHideControl;
        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormWorksheetsUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormWorksheetsUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormWorksheetsUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormWorksheetsUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow3;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea5;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.Misc.UltraLabel lblNoSheet;
        private Infragistics.Win.Misc.UltraLabel lblNoSheetInfo;
        private System.Windows.Forms.Panel pnlNoSheet;
        private System.Windows.Forms.Panel pnlWorksheetRemark;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor txtWorksheetRemark;
        private System.Windows.Forms.Button btnWorksheetRemarkSave;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea6;
        private System.Windows.Forms.Panel pnlWTS;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow5;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea7;
        private System.Windows.Forms.Label lblGasWTS;
        private System.Windows.Forms.ComboBox comGasWTS;
        private Infragistics.Win.UltraWinChart.UltraChart chartWorksheet;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTip;
        private Infragistics.Win.UltraWinGrid.UltraDropDown comEmissionFactors;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor uftGuidelinesText;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
        private System.Windows.Forms.SplitContainer pnlWorksheet;
        private System.Windows.Forms.ComboBox cbxTier;
        private System.Windows.Forms.Label lblTier;
    }
}
