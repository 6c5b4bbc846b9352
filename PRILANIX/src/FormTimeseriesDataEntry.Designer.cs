namespace PRILANIX
{
    partial class FormTimeseriesDataEntry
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
            Infragistics.UltraChart.Resources.Appearance.PaintElement paintElement3 = new Infragistics.UltraChart.Resources.Appearance.PaintElement();
            Infragistics.UltraChart.Resources.Appearance.ColumnChartAppearance columnChartAppearance1 = new Infragistics.UltraChart.Resources.Appearance.ColumnChartAppearance();
            Infragistics.UltraChart.Resources.Appearance.GradientEffect gradientEffect1 = new Infragistics.UltraChart.Resources.Appearance.GradientEffect();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane documentAreaHost1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("9cdfb7aa-7ff1-4206-9639-deb9fad147db"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("733dedfe-59ec-4d28-bc5b-ee0311accfeb"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("9cdfb7aa-7ff1-4206-9639-deb9fad147db"), -1);
            this.uPnlTimeSeries = new Infragistics.Win.Misc.UltraPanel();
            this.chartWorksheet = new Infragistics.Win.UltraWinChart.UltraChart();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.udmTimeseriesDataEntry = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormReferenceApproachUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormReferenceApproachAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.uPnlTimeSeries.ClientArea.SuspendLayout();
            this.uPnlTimeSeries.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartWorksheet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udmTimeseriesDataEntry)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.SuspendLayout();
            // 
            // uPnlTimeSeries
            // 
            this.uPnlTimeSeries.ClientArea.Controls.Add(this.chartWorksheet);
            this.uPnlTimeSeries.Location = new System.Drawing.Point(0, 20);
            this.uPnlTimeSeries.Name = "uPnlTimeSeries";
            this.uPnlTimeSeries.Size = new System.Drawing.Size(952, 196);
            this.uPnlTimeSeries.TabIndex = 27;
            // 
            // chartWorksheet
            // 
            this.chartWorksheet.Axis.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(248)))), ((int)(((byte)(220)))));
            paintElement3.ElementType = Infragistics.UltraChart.Shared.Styles.PaintElementType.None;
            paintElement3.Fill = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(248)))), ((int)(((byte)(220)))));
            this.chartWorksheet.Axis.PE = paintElement3;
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
            this.chartWorksheet.Axis.X.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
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
            this.chartWorksheet.Axis.Y.Labels.ItemFormatString = "<DATA_VALUE:00.##>";
            this.chartWorksheet.Axis.Y.Labels.Layout.Behavior = Infragistics.UltraChart.Shared.Styles.AxisLabelLayoutBehaviors.Auto;
            this.chartWorksheet.Axis.Y.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.Font = new System.Drawing.Font("Verdana", 7F);
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.FontColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Axis.Y.Labels.SeriesLabels.FormatString = "";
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
            this.chartWorksheet.Axis.Y.TickmarkInterval = 50;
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
            this.chartWorksheet.Axis.Y2.TickmarkInterval = 50;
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
            this.chartWorksheet.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.LinearGradient;
            columnChartAppearance1.ColumnSpacing = 1;
            this.chartWorksheet.ColumnChart = columnChartAppearance1;
            this.chartWorksheet.Data.UseRowLabelsColumn = true;
            this.chartWorksheet.Data.ZeroAligned = true;
            this.chartWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartWorksheet.Effects.Effects.Add(gradientEffect1);
            this.chartWorksheet.EmptyChartText = "";
            this.chartWorksheet.Location = new System.Drawing.Point(0, 0);
            this.chartWorksheet.Name = "chartWorksheet";
            this.chartWorksheet.Size = new System.Drawing.Size(952, 196);
            this.chartWorksheet.TabIndex = 9;
            this.chartWorksheet.TitleBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.chartWorksheet.TitleBottom.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.TitleTop.Extent = 20;
            this.chartWorksheet.TitleTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.chartWorksheet.TitleTop.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.chartWorksheet.TitleTop.Text = "Emissions (Gg CO2 Equivalents)";
            this.chartWorksheet.Tooltips.FormatString = "<DATA_VALUE:0.####>";
            this.chartWorksheet.Tooltips.HighlightFillColor = System.Drawing.Color.DimGray;
            this.chartWorksheet.Tooltips.HighlightOutlineColor = System.Drawing.Color.DarkGray;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(948, 465);
            // 
            // tab
            // 
            this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab.Location = new System.Drawing.Point(0, 0);
            this.tab.Name = "tab";
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(952, 488);
            this.tab.TabIndex = 21;
            this.tab.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler(this.tab_SelectedTabChanging);
            this.tab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tab_SelectedTabChanged);
            // 
            // udmTimeseriesDataEntry
            // 
            this.udmTimeseriesDataEntry.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.udmTimeseriesDataEntry.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.udmTimeseriesDataEntry.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.Smart;
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.udmTimeseriesDataEntry.DefaultPaneSettings.ActiveCaptionAppearance = appearance1;
            this.udmTimeseriesDataEntry.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.udmTimeseriesDataEntry.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.udmTimeseriesDataEntry.DefaultPaneSettings.CaptionAppearance = appearance2;
            appearance4.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance4.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.udmTimeseriesDataEntry.DefaultPaneSettings.TabAppearance = appearance4;
            dockableControlPane1.Control = this.uPnlTimeSeries;
            dockableControlPane1.Key = "ra_time_series";
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(395, 374, 200, 100);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockableControlPane1.Text = "Time Series";
            documentAreaHost1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dockableControlPane1 });
            documentAreaHost1.Size = new System.Drawing.Size(952, 216);
            this.udmTimeseriesDataEntry.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] { documentAreaHost1});
            this.udmTimeseriesDataEntry.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.ExactOutline;
            this.udmTimeseriesDataEntry.HostControl = this;
            this.udmTimeseriesDataEntry.SaveSettings = true;
            this.udmTimeseriesDataEntry.SettingsKey = "FormTimeseriesDataEntry.udmTimeseriesDataEntry";
            this.udmTimeseriesDataEntry.ShowCloseButton = false;
            this.udmTimeseriesDataEntry.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.udmTimeseriesDataEntry.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.DockableWindowWithoutExternalBorder;
            // 
            // _FormReferenceApproachUnpinnedTabAreaLeft
            // 
            this._FormReferenceApproachUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormReferenceApproachUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReferenceApproachUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._FormReferenceApproachUnpinnedTabAreaLeft.Name = "_FormReferenceApproachUnpinnedTabAreaLeft";
            this._FormReferenceApproachUnpinnedTabAreaLeft.Owner = this.udmTimeseriesDataEntry;
            this._FormReferenceApproachUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 709);
            this._FormReferenceApproachUnpinnedTabAreaLeft.TabIndex = 22;
            // 
            // _FormReferenceApproachUnpinnedTabAreaRight
            // 
            this._FormReferenceApproachUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormReferenceApproachUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReferenceApproachUnpinnedTabAreaRight.Location = new System.Drawing.Point(952, 0);
            this._FormReferenceApproachUnpinnedTabAreaRight.Name = "_FormReferenceApproachUnpinnedTabAreaRight";
            this._FormReferenceApproachUnpinnedTabAreaRight.Owner = this.udmTimeseriesDataEntry;
            this._FormReferenceApproachUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 709);
            this._FormReferenceApproachUnpinnedTabAreaRight.TabIndex = 23;
            // 
            // _FormReferenceApproachUnpinnedTabAreaTop
            // 
            this._FormReferenceApproachUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormReferenceApproachUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReferenceApproachUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._FormReferenceApproachUnpinnedTabAreaTop.Name = "_FormReferenceApproachUnpinnedTabAreaTop";
            this._FormReferenceApproachUnpinnedTabAreaTop.Owner = this.udmTimeseriesDataEntry;
            this._FormReferenceApproachUnpinnedTabAreaTop.Size = new System.Drawing.Size(952, 0);
            this._FormReferenceApproachUnpinnedTabAreaTop.TabIndex = 24;
            // 
            // _FormReferenceApproachUnpinnedTabAreaBottom
            // 
            this._FormReferenceApproachUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormReferenceApproachUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReferenceApproachUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 709);
            this._FormReferenceApproachUnpinnedTabAreaBottom.Name = "_FormReferenceApproachUnpinnedTabAreaBottom";
            this._FormReferenceApproachUnpinnedTabAreaBottom.Owner = this.udmTimeseriesDataEntry;
            this._FormReferenceApproachUnpinnedTabAreaBottom.Size = new System.Drawing.Size(952, 0);
            this._FormReferenceApproachUnpinnedTabAreaBottom.TabIndex = 25;
            // 
            // _FormReferenceApproachAutoHideControl
            // 
            this._FormReferenceApproachAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormReferenceApproachAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._FormReferenceApproachAutoHideControl.Name = "_FormReferenceApproachAutoHideControl";
            this._FormReferenceApproachAutoHideControl.Owner = this.udmTimeseriesDataEntry;
            this._FormReferenceApproachAutoHideControl.Size = new System.Drawing.Size(0, 0);
            this._FormReferenceApproachAutoHideControl.TabIndex = 26;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 488);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.udmTimeseriesDataEntry;
            this.windowDockingArea1.Size = new System.Drawing.Size(952, 221);
            this.windowDockingArea1.TabIndex = 28;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.uPnlTimeSeries);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.udmTimeseriesDataEntry;
            this.dockableWindow1.Size = new System.Drawing.Size(952, 216);
            this.dockableWindow1.TabIndex = 29;
            // 
            // FormTimeseriesDataEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(952, 709);
            this.Controls.Add(this._FormReferenceApproachAutoHideControl);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._FormReferenceApproachUnpinnedTabAreaTop);
            this.Controls.Add(this._FormReferenceApproachUnpinnedTabAreaBottom);
            this.Controls.Add(this._FormReferenceApproachUnpinnedTabAreaLeft);
            this.Controls.Add(this._FormReferenceApproachUnpinnedTabAreaRight);
            this.Name = "FormTimeseriesDataEntry";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Time Series Data Entry";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_FormClosed);
            this.Load += new System.EventHandler(this.Form_Load);
            this.Shown += new System.EventHandler(this.Form_Shown);
            this.uPnlTimeSeries.ClientArea.ResumeLayout(false);
            this.uPnlTimeSeries.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartWorksheet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            this.udmTimeseriesDataEntry.LoadComponentSettings();
            ((System.ComponentModel.ISupportInitialize)(this.udmTimeseriesDataEntry)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;

        private Infragistics.Win.UltraWinDock.UltraDockManager udmTimeseriesDataEntry;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FormReferenceApproachAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormReferenceApproachUnpinnedTabAreaLeft;
        private Infragistics.Win.Misc.UltraPanel uPnlTimeSeries;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinChart.UltraChart chartWorksheet;
    }
}
