// Stand-in for the Infragistics chart control and its settings namespaces, written from this
// project's callers only. The chart draws its bound DataTable itself with GDI+: one category per
// row, one series per numeric column, as columns, stacked columns or lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Shared.Styles
{
    public enum ChartType
    {
        ColumnChart,
        StackColumnChart,
        LineChart
    }

    public enum ColorModels
    {
        Default,
        CustomLinear,
        LinearGradient
    }

    public enum TextOrientation
    {
        Horizontal,
        VerticalLeftFacing,
        Custom
    }

    public enum AxisTickStyle
    {
        Smart
    }

    public enum AxisLabelLayoutBehaviors
    {
        None,
        Auto
    }

    public enum LineDrawStyle
    {
        Solid,
        Dot
    }

    public enum PaintElementType
    {
        None
    }
}

namespace Infragistics.UltraChart.Resources.Appearance
{
    /// <summary>Fill of a chart element.</summary>
    public class PaintElement
    {
        public Color Fill { get; set; }
        public PaintElementType ElementType { get; set; }
    }

    /// <summary>
    /// An empty marker: effects added to the chart are kept but never drawn, so columns are filled
    /// with solid colours, unlike the library's chart, where a gradient effect shades them.
    /// </summary>
    public class GradientEffect
    {
    }

    public class EffectsCollection : IEnumerable
    {
        private readonly ArrayList effects = new ArrayList();

        public int Add(object effect)
        {
            return effects.Add(effect);
        }

        public IEnumerator GetEnumerator()
        {
            return effects.GetEnumerator();
        }
    }

    public class EffectsAppearance
    {
        private readonly EffectsCollection effects = new EffectsCollection();

        public EffectsCollection Effects
        {
            get { return effects; }
        }
    }

    public class ColumnChartAppearance
    {
        public int ColumnSpacing { get; set; }
    }

    public class TitleAppearance
    {
        public TitleAppearance()
        {
            Text = string.Empty;
            Extent = 20;
        }

        public string Text { get; set; }
        public Font Font { get; set; }
        public StringAlignment HorizontalAlign { get; set; }
        public int Extent { get; set; }
    }

    public class ColorAppearance
    {
        public ColorModels ModelStyle { get; set; }
        public Color ColorBegin { get; set; }
        public Color ColorEnd { get; set; }
        public byte AlphaLevel { get; set; } = 255;
    }

    public class LabelLayoutAppearance
    {
        public AxisLabelLayoutBehaviors Behavior { get; set; }
    }

    public class AxisSeriesLabelsAppearance
    {
        private readonly LabelLayoutAppearance layout = new LabelLayoutAppearance();

        public Font Font { get; set; }
        public Color FontColor { get; set; }
        public StringAlignment HorizontalAlign { get; set; }
        public StringAlignment VerticalAlign { get; set; }
        public TextOrientation Orientation { get; set; }
        public int OrientationAngle { get; set; }
        public string FormatString { get; set; }

        public LabelLayoutAppearance Layout
        {
            get { return layout; }
        }
    }

    public class AxisLabelsAppearance
    {
        private readonly LabelLayoutAppearance layout = new LabelLayoutAppearance();
        private readonly AxisSeriesLabelsAppearance seriesLabels = new AxisSeriesLabelsAppearance();

        public Font Font { get; set; }
        public Color FontColor { get; set; }
        public StringAlignment HorizontalAlign { get; set; }
        public StringAlignment VerticalAlign { get; set; }
        /// <summary>
        /// Orientation is never read here, so the row labels are always drawn horizontally on one
        /// line, unlike the library's chart, which turns them, for instance to VerticalLeftFacing.
        /// </summary>
        public TextOrientation Orientation { get; set; }
        /// <summary>
        /// Never read: value labels are always written as "0.####" in the current culture, unlike
        /// the library's chart, which formats axis labels with this string.
        /// </summary>
        public string ItemFormatString { get; set; }
        /// <summary>
        /// The chart in this stub draws the labels of both axes whatever this holds, unlike the
        /// library, where false hides them.
        /// </summary>
        public bool Visible { get; set; } = true;

        public LabelLayoutAppearance Layout
        {
            get { return layout; }
        }

        public AxisSeriesLabelsAppearance SeriesLabels
        {
            get { return seriesLabels; }
        }
    }

    public class GridlinesAppearance
    {
        public bool Visible { get; set; }
        public LineDrawStyle DrawStyle { get; set; }
        public Color Color { get; set; }
        public byte AlphaLevel { get; set; } = 255;
    }

    public class AxisItem
    {
        private readonly AxisLabelsAppearance labels = new AxisLabelsAppearance();
        /// <summary>
        /// Only the Y axis's major grid lines are drawn in this stub; X grid lines and all minor
        /// grid lines never are, whatever Visible holds, and AlphaLevel is not applied, unlike the
        /// library's chart, which draws each visible set.
        /// </summary>
        private readonly GridlinesAppearance majorGridLines = new GridlinesAppearance { Visible = true, Color = Color.Gainsboro };
        private readonly GridlinesAppearance minorGridLines = new GridlinesAppearance();

        /// <summary>
        /// Visible, Extent, LineThickness and TickmarkInterval are never read by the drawing code:
        /// both axis lines are always drawn one pixel wide, the room for labels comes from
        /// measuring the text, and the step comes from NiceStep, unlike the library, where Extent
        /// sets the label area and the interval can be fixed.
        /// </summary>
        public bool Visible { get; set; } = true;
        public int Extent { get; set; }
        public int LineThickness { get; set; } = 1;
        public AxisTickStyle TickmarkStyle { get; set; }
        public double TickmarkInterval { get; set; }

        public AxisLabelsAppearance Labels
        {
            get { return labels; }
        }

        public GridlinesAppearance MajorGridLines
        {
            get { return majorGridLines; }
        }

        public GridlinesAppearance MinorGridLines
        {
            get { return minorGridLines; }
        }
    }

    public class AxisAppearance
    {
        public AxisAppearance()
        {
            X = new AxisItem();
            Y = new AxisItem();
            // The secondary axes are never drawn in this stub, even when set visible, unlike the
            // library's chart.
            Z = new AxisItem { Visible = false };
            X2 = new AxisItem { Visible = false };
            Y2 = new AxisItem { Visible = false };
            Z2 = new AxisItem { Visible = false };
        }

        public AxisItem X { get; private set; }
        public AxisItem Y { get; private set; }
        public AxisItem Z { get; private set; }
        public AxisItem X2 { get; private set; }
        public AxisItem Y2 { get; private set; }
        public AxisItem Z2 { get; private set; }
        public Color BackColor { get; set; }
        public PaintElement PE { get; set; }
    }

    public class LegendAppearance
    {
        public bool Visible { get; set; }
        public int SpanPercentage { get; set; } = 25;
    }

    /// <summary>
    /// Stored only: this stub shows no tooltips and highlights nothing on hover, unlike the
    /// library's chart, which shows tooltips over its data points.
    /// </summary>
    public class ChartTooltipsAppearance
    {
        public string FormatString { get; set; }
        public Color HighlightFillColor { get; set; }
        public Color HighlightOutlineColor { get; set; }
    }

    /// <summary>Labels and options for the bound data.</summary>
    public class ChartDataAppearance
    {
        internal string[] RowLabels { get; private set; }
        internal string[] ColumnLabels { get; private set; }
        internal Action Changed;

        public bool UseRowLabelsColumn { get; set; }
        public bool ZeroAligned { get; set; }

        public void SetRowLabels(string[] labels)
        {
            RowLabels = labels;
            if (Changed != null) Changed();
        }

        public void SetColumnLabels(params string[] labels)
        {
            ColumnLabels = labels;
            if (Changed != null) Changed();
        }
    }
}

namespace Infragistics.Win.UltraWinChart
{
    /// <summary>
    /// Draws the rows of its DataTable as categories and its numeric columns as series.
    /// </summary>
    public class UltraChart : Control, ISupportInitialize
    {
        private static readonly Color[] palette =
        {
            Color.SteelBlue, Color.IndianRed, Color.OliveDrab, Color.DarkOrange, Color.MediumPurple,
            Color.Teal, Color.Goldenrod, Color.SlateGray, Color.Sienna, Color.CadetBlue
        };

        private readonly TitleAppearance titleTop = new TitleAppearance();
        private readonly TitleAppearance titleBottom = new TitleAppearance();
        private readonly ColorAppearance colorModel = new ColorAppearance();
        private readonly AxisAppearance axis = new AxisAppearance();
        private readonly EffectsAppearance effects = new EffectsAppearance();
        private readonly LegendAppearance legend = new LegendAppearance();
        private readonly ChartTooltipsAppearance tooltips = new ChartTooltipsAppearance();
        private readonly ChartDataAppearance data = new ChartDataAppearance();
        private DataTable table;

        public UltraChart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            EmptyChartText = string.Empty;
            ColumnChart = new ColumnChartAppearance();
            data.Changed = Invalidate;
        }

        public ChartType ChartType { get; set; }

        public TitleAppearance TitleTop
        {
            get { return titleTop; }
        }

        public TitleAppearance TitleBottom
        {
            get { return titleBottom; }
        }

        public ColorAppearance ColorModel
        {
            get { return colorModel; }
        }

        public AxisAppearance Axis
        {
            get { return axis; }
        }

        public EffectsAppearance Effects
        {
            get { return effects; }
        }

        public LegendAppearance Legend
        {
            get { return legend; }
        }

        public ChartTooltipsAppearance Tooltips
        {
            get { return tooltips; }
        }

        public ChartDataAppearance Data
        {
            get { return data; }
        }

        public ColumnChartAppearance ColumnChart { get; set; }

        public string EmptyChartText { get; set; }

        /// <summary>A DataTable (or a DataView of one); the chart redraws when its rows change.</summary>
        public object DataSource
        {
            get { return table; }
            set
            {
                if (table != null)
                {
                    table.RowChanged -= TableChanged;
                    table.RowDeleted -= TableChanged;
                    table.TableCleared -= TableCleared;
                }
                // Only a DataTable or a DataView is taken; any other source, such as an array or a
                // list, leaves the chart with no data, so it shows EmptyChartText, unlike the
                // library's chart, which also binds arrays and lists.
                table = value is DataView ? ((DataView)value).Table : value as DataTable;
                if (table != null)
                {
                    table.RowChanged += TableChanged;
                    table.RowDeleted += TableChanged;
                    table.TableCleared += TableCleared;
                }
                Invalidate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private void TableChanged(object sender, DataRowChangeEventArgs e)
        {
            Invalidate();
        }

        private void TableCleared(object sender, DataTableClearEventArgs e)
        {
            Invalidate();
        }

        #region Drawing

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle area = ClientRectangle;
            area.Inflate(-4, -4);
            area = DrawTitle(g, titleTop, area, true);
            area = DrawTitle(g, titleBottom, area, false);

            List<DataColumn> series = new List<DataColumn>();
            DataColumn labelColumn = null;
            if (table != null)
            {
                foreach (DataColumn c in table.Columns)
                {
                    if (IsNumeric(c.DataType)) series.Add(c);
                    else if (labelColumn == null) labelColumn = c;
                }
            }
            List<DataRow> rows = new List<DataRow>();
            if (table != null)
                foreach (DataRow r in table.Rows)
                    if (r.RowState != DataRowState.Deleted) rows.Add(r);
            if (series.Count == 0 || rows.Count == 0 || area.Width < 40 || area.Height < 30)
            {
                TextRenderer.DrawText(g, EmptyChartText, Font, area, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
                return;
            }

            bool stacked = ChartType == ChartType.StackColumnChart;
            double[,] values = new double[rows.Count, series.Count];
            double min = 0, max = 0;
            for (int r = 0; r < rows.Count; r++)
            {
                double pos = 0, neg = 0;
                for (int s = 0; s < series.Count; s++)
                {
                    object v = rows[r][series[s]];
                    double d = v == null || v is DBNull ? 0 : Convert.ToDouble(v, CultureInfo.InvariantCulture);
                    if (double.IsNaN(d) || double.IsInfinity(d)) d = 0;
                    values[r, s] = d;
                    if (stacked)
                    {
                        if (d >= 0) pos += d;
                        else neg += d;
                    }
                    else
                    {
                        max = Math.Max(max, d);
                        min = Math.Min(min, d);
                    }
                }
                if (stacked)
                {
                    max = Math.Max(max, pos);
                    min = Math.Min(min, neg);
                }
            }
            if (max == min) max = min + 1;
            double step = NiceStep((max - min) / 5);
            max = Math.Ceiling(max / step) * step;
            min = Math.Floor(min / step) * step;

            string[] seriesNames = new string[series.Count];
            for (int s = 0; s < series.Count; s++)
                seriesNames[s] = data.ColumnLabels != null && s < data.ColumnLabels.Length ? data.ColumnLabels[s] : series[s].Caption;
            if (legend.Visible)
            {
                int legendWidth = Math.Max(60, area.Width * Math.Max(5, legend.SpanPercentage) / 100);
                DrawLegend(g, seriesNames, new Rectangle(area.Right - legendWidth, area.Top, legendWidth, area.Height));
                area.Width -= legendWidth + 4;
            }

            Font labelFont = axis.Y.Labels.Font ?? Font;
            int yLabelWidth = 0;
            for (double v = min; v <= max + step / 2; v += step)
                yLabelWidth = Math.Max(yLabelWidth, TextRenderer.MeasureText(FormatValue(v), labelFont).Width);
            int xLabelHeight = TextRenderer.MeasureText("0", axis.X.Labels.Font ?? Font).Height + 4;
            Rectangle plot = new Rectangle(area.Left + yLabelWidth + 6, area.Top + 4, area.Width - yLabelWidth - 10, area.Height - xLabelHeight - 8);
            if (plot.Width < 10 || plot.Height < 10) return;

            Color plotBack = axis.PE != null && axis.PE.Fill.A > 0 ? axis.PE.Fill : axis.BackColor;
            if (!plotBack.IsEmpty)
                using (Brush b = new SolidBrush(plotBack)) g.FillRectangle(b, plot);

            Func<double, float> toY = v => (float)(plot.Bottom - (v - min) / (max - min) * plot.Height);
            using (Pen grid = new Pen(axis.Y.MajorGridLines.Color.IsEmpty ? Color.Gainsboro : axis.Y.MajorGridLines.Color))
            {
                if (axis.Y.MajorGridLines.DrawStyle == LineDrawStyle.Dot) grid.DashStyle = DashStyle.Dot;
                for (double v = min; v <= max + step / 2; v += step)
                {
                    float y = toY(v);
                    if (axis.Y.MajorGridLines.Visible) g.DrawLine(grid, plot.Left, y, plot.Right, y);
                    TextRenderer.DrawText(g, FormatValue(v), labelFont, new Rectangle(area.Left, (int)y - 8, yLabelWidth + 2, 16),
                        axis.Y.Labels.FontColor.IsEmpty ? ForeColor : axis.Y.Labels.FontColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
                }
            }

            float slot = (float)plot.Width / rows.Count;
            float zeroY = toY(0);
            string[] rowLabels = new string[rows.Count];
            for (int r = 0; r < rows.Count; r++)
                rowLabels[r] = data.RowLabels != null && r < data.RowLabels.Length ? data.RowLabels[r]
                    : labelColumn != null ? Convert.ToString(rows[r][labelColumn], CultureInfo.CurrentCulture) : (r + 1).ToString(CultureInfo.CurrentCulture);

            Color[] colors = SeriesColors(series.Count);
            if (ChartType == ChartType.LineChart)
            {
                for (int s = 0; s < series.Count; s++)
                {
                    PointF[] points = new PointF[rows.Count];
                    for (int r = 0; r < rows.Count; r++) points[r] = new PointF(plot.Left + slot * (r + 0.5f), toY(values[r, s]));
                    using (Pen p = new Pen(colors[s], 2))
                        if (points.Length > 1) g.DrawLines(p, points);
                }
            }
            else
            {
                float gap = Math.Max(1, Math.Min(slot * 0.2f, (ColumnChart != null ? ColumnChart.ColumnSpacing : 0) + slot * 0.15f));
                for (int r = 0; r < rows.Count; r++)
                {
                    float left = plot.Left + slot * r + gap / 2;
                    float width = slot - gap;
                    double pos = 0, neg = 0;
                    for (int s = 0; s < series.Count; s++)
                    {
                        double v = values[r, s];
                        RectangleF bar;
                        if (stacked)
                        {
                            double from = v >= 0 ? pos : neg;
                            double to = from + v;
                            if (v >= 0) pos = to;
                            else neg = to;
                            float y1 = toY(Math.Max(from, to)), y2 = toY(Math.Min(from, to));
                            bar = new RectangleF(left, y1, width, y2 - y1);
                        }
                        else
                        {
                            float w = width / series.Count;
                            float y = toY(v);
                            bar = new RectangleF(left + w * s, Math.Min(y, zeroY), w, Math.Abs(zeroY - y));
                        }
                        if (bar.Height <= 0 || bar.Width <= 0) continue;
                        using (Brush b = new SolidBrush(colors[s])) g.FillRectangle(b, bar);
                    }
                }
            }

            g.DrawLine(Pens.DimGray, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawLine(Pens.DimGray, plot.Left, zeroY, plot.Right, zeroY);
            Font xFont = axis.X.Labels.Font ?? Font;
            int every = Math.Max(1, (int)Math.Ceiling(rows.Count / Math.Max(1f, plot.Width / (float)(TextRenderer.MeasureText("0000*", xFont).Width + 4))));
            for (int r = 0; r < rows.Count; r += every)
            {
                Rectangle cell = new Rectangle((int)(plot.Left + slot * r - slot * (every - 1) / 2), plot.Bottom + 2, (int)(slot * every), xLabelHeight);
                TextRenderer.DrawText(g, rowLabels[r], xFont, cell, axis.X.Labels.FontColor.IsEmpty ? ForeColor : axis.X.Labels.FontColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.SingleLine);
            }
        }

        private Rectangle DrawTitle(Graphics g, TitleAppearance title, Rectangle area, bool top)
        {
            if (string.IsNullOrEmpty(title.Text)) return area;
            Font font = title.Font ?? Font;
            int height = Math.Max(title.Extent, TextRenderer.MeasureText(title.Text, font).Height + 2);
            Rectangle r = new Rectangle(area.Left, top ? area.Top : area.Bottom - height, area.Width, height);
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis
                | (title.HorizontalAlign == StringAlignment.Center ? TextFormatFlags.HorizontalCenter
                    : title.HorizontalAlign == StringAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left);
            TextRenderer.DrawText(g, title.Text, font, r, ForeColor, flags);
            return new Rectangle(area.Left, top ? area.Top + height : area.Top, area.Width, area.Height - height);
        }

        private void DrawLegend(Graphics g, string[] names, Rectangle r)
        {
            Color[] colors = SeriesColors(names.Length);
            int y = r.Top + 4;
            for (int i = 0; i < names.Length; i++)
            {
                using (Brush b = new SolidBrush(colors[i])) g.FillRectangle(b, r.Left + 2, y + 3, 10, 10);
                TextRenderer.DrawText(g, names[i], Font, new Rectangle(r.Left + 16, y, r.Width - 16, 16), ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
                y += 18;
            }
        }

        private Color[] SeriesColors(int count)
        {
            Color[] colors = new Color[count];
            bool linear = (colorModel.ModelStyle == ColorModels.CustomLinear || colorModel.ModelStyle == ColorModels.LinearGradient)
                && !colorModel.ColorBegin.IsEmpty && !colorModel.ColorEnd.IsEmpty;
            for (int i = 0; i < count; i++)
            {
                Color c;
                if (linear)
                {
                    float t = count == 1 ? 1f : (float)i / (count - 1);
                    Color a = colorModel.ColorBegin, b = colorModel.ColorEnd;
                    c = Color.FromArgb((int)(a.R + (b.R - a.R) * t), (int)(a.G + (b.G - a.G) * t), (int)(a.B + (b.B - a.B) * t));
                }
                else c = palette[i % palette.Length];
                colors[i] = Color.FromArgb(colorModel.AlphaLevel == 0 ? 255 : colorModel.AlphaLevel, c);
            }
            return colors;
        }

        private static double NiceStep(double raw)
        {
            if (raw <= 0) return 1;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / magnitude;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * magnitude;
        }

        private static string FormatValue(double v)
        {
            return v.ToString("0.####", CultureInfo.CurrentCulture);
        }

        private static bool IsNumeric(Type t)
        {
            return t == typeof(double) || t == typeof(float) || t == typeof(decimal) || t == typeof(int) || t == typeof(long) || t == typeof(short);
        }

        #endregion
    }
}

namespace Infragistics.UltraChart.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Core.Layers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Core.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Data.Popups
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Data.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Data.Processing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Shared.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Shared.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Shared.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.UltraChart.Version
{
    internal static class NamespaceMarker
    {
    }
}
