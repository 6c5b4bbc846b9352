// Stand-in for the Infragistics.Win.UltraWinGrid layout model (layout, override, bands, columns, groups,
// summaries, filters, sorting), written from this project's callers only: the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win.CalcEngine;

namespace Infragistics.Win.UltraWinGrid
{
    #region Layout and override

    /// <summary>Settings shared by the bands of a layout (or set on one band).</summary>
    public class UltraGridOverride
    {
        private readonly Dictionary<string, Appearance> appearances = new Dictionary<string, Appearance>();

        private Appearance Get(string name)
        {
            Appearance a;
            if (!appearances.TryGetValue(name, out a))
                appearances[name] = a = new Appearance();
            return a;
        }

        private void Set(string name, Appearance value)
        {
            appearances[name] = value;
        }

        public DefaultableBoolean AllowDelete { get; set; }
        public AllowAddNew AllowAddNew { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public DefaultableBoolean AllowGroupBy { get; set; }
        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public FixedRowStyle FixedRowStyle { get; set; }
        public FixedRowSortOrder FixedRowSortOrder { get; set; }
        public DefaultableBoolean WrapHeaderText { get; set; }
        public RowSizing RowSizing { get; set; }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public int CellPadding { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public AllowColSwapping AllowColSwapping { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public AllowGroupMoving AllowGroupMoving { get; set; }
        public AllowGroupSwapping AllowGroupSwapping { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public string GroupByRowDescriptionMask { get; set; }
        public DefaultableBoolean GroupByColumnsHidden { get; set; }
        public GroupBySummaryDisplayStyle GroupBySummaryDisplayStyle { get; set; }

        public Appearance HeaderAppearance { get { return Get("Header"); } set { Set("Header", value); } }
        public Appearance CardAreaAppearance { get { return Get("CardArea"); } set { Set("CardArea", value); } }
        public Appearance SelectedRowAppearance { get { return Get("SelectedRow"); } set { Set("SelectedRow", value); } }
        public Appearance RowSelectorAppearance { get { return Get("RowSelector"); } set { Set("RowSelector", value); } }
        public Appearance SummaryValueAppearance { get { return Get("SummaryValue"); } set { Set("SummaryValue", value); } }
        public Appearance CellAppearance { get { return Get("Cell"); } set { Set("Cell", value); } }
        public Appearance ActiveRowAppearance { get { return Get("ActiveRow"); } set { Set("ActiveRow", value); } }
        public Appearance ActiveCellAppearance { get { return Get("ActiveCell"); } set { Set("ActiveCell", value); } }
        public Appearance RowAppearance { get { return Get("Row"); } set { Set("Row", value); } }
        public Appearance GroupByRowAppearance { get { return Get("GroupByRow"); } set { Set("GroupByRow", value); } }
        public Appearance TemplateAddRowAppearance { get { return Get("TemplateAddRow"); } set { Set("TemplateAddRow", value); } }
        public Appearance GroupBySummaryValueAppearance { get { return Get("GroupBySummaryValue"); } set { Set("GroupBySummaryValue", value); } }
        public Appearance ActiveCellColumnHeaderAppearance { get { return Get("ActiveCellColumnHeader"); } set { Set("ActiveCellColumnHeader", value); } }
    }

    public class GroupByBox
    {
        private Appearance appearance, promptAppearance, bandLabelAppearance;

        public bool Hidden { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
        public Appearance PromptAppearance { get { return promptAppearance ?? (promptAppearance = new Appearance()); } set { promptAppearance = value; } }
        public Appearance BandLabelAppearance { get { return bandLabelAppearance ?? (bandLabelAppearance = new Appearance()); } set { bandLabelAppearance = value; } }
    }

    public class EmptyRowSettings
    {
        public bool ShowEmptyRows { get; set; }
    }

    /// <summary>The layout of a grid: its bands and the settings that apply to all of them.</summary>
    public class UltraGridLayout
    {
        private readonly UltraGridOverride @override = new UltraGridOverride();
        private readonly BandsCollection bands;
        private readonly ValueListsCollection valueLists = new ValueListsCollection();
        private readonly GroupByBox groupByBox = new GroupByBox();
        private readonly EmptyRowSettings emptyRowSettings = new EmptyRowSettings();
        private Appearance appearance, captionAppearance;

        internal UltraGridLayout(UltraGridBase grid)
        {
            Grid = grid;
            bands = new BandsCollection(this);
            ScrollBounds = ScrollBounds.ScrollToFill;
            ViewStyle = ViewStyle.MultiBand;
        }

        /// <summary>The grid (UltraGrid, UltraDropDown or UltraCombo) the layout belongs to.</summary>
        public object Grid { get; private set; }

        internal UltraGridBase GridBase { get { return (UltraGridBase)Grid; } }

        public UltraGridOverride Override { get { return @override; } }
        public BandsCollection Bands { get { return bands; } }
        public ValueListsCollection ValueLists { get { return valueLists; } }
        public RowsCollection Rows { get { return GridBase.Rows; } }
        public GroupByBox GroupByBox { get { return groupByBox; } }
        public EmptyRowSettings EmptyRowSettings { get { return emptyRowSettings; } }
        public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
        public Appearance CaptionAppearance { get { return captionAppearance ?? (captionAppearance = new Appearance()); } set { captionAppearance = value; } }

        public ViewStyle ViewStyle { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
        public AutoFitStyle AutoFitStyle { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public Scrollbars Scrollbars { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public DefaultableBoolean ColumnChooserEnabled { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public bool UseFixedHeaders { get; set; }
        public int InterBandSpacing { get; set; }

        /// <summary>
        /// A copy of the bands (settings, groups, columns, summaries) over a grid of its own, without rows: an export's
        /// own layout, which its handlers change without changing (or redrawing) the grid on screen.
        /// </summary>
        internal UltraGridLayout Clone()
        {
            var copy = new UltraGridLayout(new UltraGridBase()) { ViewStyle = ViewStyle, ViewStyleBand = ViewStyleBand };
            foreach (UltraGridBand band in bands)
                band.CopyTo(copy.bands.Add(band.Key, band.ParentBand == null ? null : copy.bands[band.ParentBand.Index]));
            return copy;
        }
    }

    #endregion

    #region Bands

    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly List<UltraGridBand> bands = new List<UltraGridBand>();

        /// <summary>
        /// Only this band's pixel widths are left unset: unlike Infragistics, where
        /// PerformAutoResize sizes the column to its cell (and optionally header) contents, this
        /// stub changes no Width and only signals a layout change through OnLayoutChanged.
        /// </summary>
        internal BandsCollection(UltraGridLayout layout)
        {
            Layout = layout;
        }

        internal UltraGridLayout Layout { get; private set; }

        public int Count { get { return bands.Count; } }

        /// <summary>
        /// Band 0 exists before the grid is bound (callers set it up first); binding replaces it.
        /// </summary>
        public UltraGridBand this[int index] { get { if (index == 0 && bands.Count == 0) Add(string.Empty, null); return bands[index]; } }

        public UltraGridBand this[string key]
        {
            get
            {
                UltraGridBand band = bands.Find(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
                if (band == null)
                    throw new ArgumentException("Key not found: " + key, "key");
                return band;
            }
        }

        public bool Exists(string key)
        {
            return bands.Exists(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        internal void Clear()
        {
            bands.Clear();
        }

        internal UltraGridBand Add(string key, UltraGridBand parentBand)
        {
            var band = new UltraGridBand(Layout, key, parentBand, bands.Count);
            bands.Add(band);
            return band;
        }

        public IEnumerator<UltraGridBand> GetEnumerator()
        {
            return bands.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>One level of the data: band 0 is the bound list, child bands are its relations.</summary>
    public class UltraGridBand
    {
        private readonly ColumnsCollection columns;
        private readonly GroupsCollection groups;
        private readonly SummarySettingsCollection summaries;
        private readonly ColumnFiltersCollection columnFilters;
        private readonly SortedColumnsCollection sortedColumns;
        private UltraGridOverride @override;

        internal UltraGridBand(UltraGridLayout layout, string key, UltraGridBand parentBand, int index)
        {
            Layout = layout;
            Key = key;
            ParentBand = parentBand;
            Index = index;
            columns = new ColumnsCollection(this);
            groups = new GroupsCollection(this);
            summaries = new SummarySettingsCollection(this);
            columnFilters = new ColumnFiltersCollection(this);
            sortedColumns = new SortedColumnsCollection(this);
            ColHeadersVisible = true;
            ColHeaderLines = 1;
            GroupHeaderLines = 1;
        }

        public UltraGridLayout Layout { get; private set; }
        public string Key { get; private set; }
        public int Index { get; private set; }
        public UltraGridBand ParentBand { get; private set; }
        public ColumnsCollection Columns { get { return columns; } }
        public GroupsCollection Groups { get { return groups; } }
        public SummarySettingsCollection Summaries { get { return summaries; } }
        public ColumnFiltersCollection ColumnFilters { get { return columnFilters; } }
        public SortedColumnsCollection SortedColumns { get { return sortedColumns; } }
        public UltraGridOverride Override { get { return @override ?? (@override = new UltraGridOverride()); } }
        public RowLayoutStyle RowLayoutStyle { get; set; }
        public bool ColHeadersVisible { get; set; }
        public string SummaryFooterCaption { get; set; }
        public int ColHeaderLines { get; set; }
        public int GroupHeaderLines { get; set; }

        /// <summary>The relation to the parent band's list (null for band 0 and for lists that are not tables).</summary>
        internal System.Data.DataRelation Relation { get; set; }

        /// <summary>The band's own override when one was touched, else null.</summary>
        internal UltraGridOverride OwnOverride { get { return @override; } }

        /// <summary>Copies the band's settings, groups, columns and summaries into another layout's band.</summary>
        internal void CopyTo(UltraGridBand copy)
        {
            copy.RowLayoutStyle = RowLayoutStyle;
            copy.ColHeadersVisible = ColHeadersVisible;
            copy.SummaryFooterCaption = SummaryFooterCaption;
            copy.ColHeaderLines = ColHeaderLines;
            copy.GroupHeaderLines = GroupHeaderLines;
            copy.Relation = Relation;
            foreach (UltraGridGroup group in groups)
                copy.groups.Add(group.Key, group.Header.Caption).Hidden = group.Hidden;
            foreach (UltraGridColumn column in columns)
                copy.columns.Add(column.CopyTo(copy));
            UltraGridColumn copied(UltraGridColumn column) => column == null ? null : copy.columns.Find(column.Key);
            foreach (SummarySettings summary in summaries)
            {
                SummarySettings s = copy.summaries.Add(summary.Key, summary.SummaryType, summary.CustomSummaryCalculator, copied(summary.SourceColumn),
                    summary.SummaryPosition, copied(summary.SummaryPositionColumn));
                s.Formula = summary.Formula;
                s.DisplayFormat = summary.DisplayFormat;
                s.SummaryDisplayArea = summary.SummaryDisplayArea;
            }
        }

        /// <summary>The summary a group-by row of the band shows under the column (one shown InGroupByRows), or null.</summary>
        internal SummarySettings GroupBySummaryAt(UltraGridColumn column)
        {
            foreach (SummarySettings summary in summaries)
            {
                if ((summary.SummaryPositionColumn ?? summary.SourceColumn) == column && (summary.SummaryDisplayArea & SummaryDisplayAreas.InGroupByRows) != 0)
                    return summary;
            }
            return null;
        }

        /// <summary>
        /// The columns the band shows, in the grid's order: by their outermost group, then their VisiblePosition. A band with
        /// groups (and no row layout) shows only the columns placed in a group.
        /// </summary>
        internal List<UltraGridColumn> ShownColumns()
        {
            var ordered = new List<UltraGridColumn>(columns);
            var position = new Dictionary<UltraGridColumn, int>();
            for (int i = 0; i < ordered.Count; i++)
                position[ordered[i]] = GroupIndex(this, ordered[i]) * 100000 + ordered[i].Header.VisiblePosition * 1000 + i;
            ordered.Sort((a, b) => position[a].CompareTo(position[b]));
            ordered.RemoveAll(column => column.Hidden || GroupHidden(column) || (groups.Count > 0 && RowLayoutStyle == RowLayoutStyle.None && GroupIndex(this, column) == 0));
            return ordered;
        }

        private static int GroupIndex(UltraGridBand band, UltraGridColumn column)
        {
            UltraGridGroup group = column.RowLayoutColumnInfo.ParentGroup ?? column.Group;
            if (group == null)
                return 0;
            while (group.RowLayoutGroupInfo.ParentGroup != null && group.RowLayoutGroupInfo.ParentGroup != group)
                group = group.RowLayoutGroupInfo.ParentGroup;
            int index = 0;
            foreach (UltraGridGroup g in band.Groups)
            {
                if (g == group)
                    return index + 1;
                index++;
            }
            return 0;
        }

        private static bool GroupHidden(UltraGridColumn column)
        {
            for (UltraGridGroup g = column.RowLayoutColumnInfo.ParentGroup ?? column.Group; g != null; g = g.RowLayoutGroupInfo.ParentGroup)
            {
                if (g.Hidden)
                    return true;
                if (g.RowLayoutGroupInfo.ParentGroup == g)
                    break;
            }
            return false;
        }

        /// <summary>Every data row of this band, under all parents.</summary>
        public IEnumerable GetRowEnumerator(GridRowType rowType)
        {
            var result = new List<UltraGridRow>();
            Collect(Layout.GridBase.Rows, result);
            return result;
        }

        private void Collect(RowsCollection rows, List<UltraGridRow> result)
        {
            foreach (UltraGridRow row in rows)
            {
                if (row.Band == this)
                    result.Add(row);
                else if (IsDescendantOf(row.Band))
                {
                    foreach (UltraGridChildBand child in row.ChildBands)
                        Collect(child.Rows, result);
                }
            }
        }

        private bool IsDescendantOf(UltraGridBand band)
        {
            for (UltraGridBand b = ParentBand; b != null; b = b.ParentBand)
            {
                if (b == band)
                    return true;
            }
            return false;
        }
    }

    #endregion

    #region Columns and headers

    public class HeaderBase
    {
        private Appearance appearance;
        private string caption;
        private int visiblePosition;

        internal HeaderBase(UltraGridBand band)
        {
            Band = band;
        }

        internal UltraGridBand Band { get; private set; }

        public string Caption { get { return caption; } set { caption = value; Band.Layout.GridBase.OnColumnsChanged(); } }
        public int VisiblePosition
        {
            get { return visiblePosition; }
            set
            {
                // As in the suite a column moves to that place among its band's columns and the others shift: each keeps its own of 0..count-1.
                var order = new List<UltraGridColumn>(Band.Columns);
                order.Sort((a, b) => a.Header.visiblePosition.CompareTo(b.Header.visiblePosition));
                UltraGridColumn column = order.Find(c => c.Header == this);
                visiblePosition = value;
                if (column != null)
                {
                    order.Remove(column);
                    order.Insert(Math.Max(0, Math.Min(value, order.Count)), column);
                    for (int i = 0; i < order.Count; i++)
                        order[i].Header.visiblePosition = i;
                }
                Band.Layout.GridBase.OnColumnsChanged();
            }
        }
        public bool Fixed { get; set; }
        public DefaultableBoolean FixOnRight { get; set; }
        public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }

        /// <summary>A copy of the header for a column of another band; its appearance starts empty.</summary>
        internal HeaderBase CopyTo(UltraGridBand band)
        {
            var copy = (HeaderBase)MemberwiseClone();
            copy.Band = band;
            copy.appearance = null;
            return copy;
        }
    }

    public class RowLayoutColumnInfo
    {
        public UltraGridGroup ParentGroup { get; set; }
    }

    public class RowLayoutGroupInfo
    {
        public UltraGridGroup ParentGroup { get; set; }
        public Size ActualLabelSize { get; set; }
        public Size MinimumLabelSize { get; set; }
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public int Count { get { return columns.Count; } }

        public UltraGridColumn this[int index] { get { return columns[index]; } }

        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = Find(key);
                if (column == null)
                    throw new ArgumentException("Key not found: " + key, "key");
                return column;
            }
        }

        internal UltraGridColumn Find(string key)
        {
            return columns.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public bool Exists(string key)
        {
            return Find(key) != null;
        }

        /// <summary>Adds an unbound column.</summary>
        public UltraGridColumn Add(string key)
        {
            return Add(key, key);
        }

        /// <summary>Adds an unbound column with a header caption.</summary>
        public UltraGridColumn Add(string key, string caption)
        {
            return Insert(columns.Count, key, caption);
        }

        public UltraGridColumn Insert(int index, string key)
        {
            return Insert(index, key, key);
        }

        private UltraGridColumn Insert(int index, string key, string caption)
        {
            if (Exists(key))
                throw new ArgumentException("Key already exists: " + key, "key");
            var column = new UltraGridColumn(Band, key, null);
            column.Header.Caption = caption;
            columns.Insert(Math.Min(index, columns.Count), column);
            column.Header.VisiblePosition = columns.IndexOf(column);
            Band.Layout.GridBase.OnColumnsChanged();
            return column;
        }

        public void ClearUnbound()
        {
            columns.RemoveAll(c => !c.IsBound);
            Band.Layout.GridBase.OnColumnsChanged();
        }

        internal void Add(UltraGridColumn column)
        {
            columns.Add(column);
        }

        internal void AddBound(PropertyDescriptor property)
        {
            var column = new UltraGridColumn(Band, property.Name, property);
            column.Header.Caption = property.DisplayName;
            columns.Add(column);
            column.Header.VisiblePosition = columns.Count - 1;
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UltraGridColumn
    {
        private HeaderBase header;
        private RowLayoutColumnInfo rowLayoutColumnInfo = new RowLayoutColumnInfo();
        private Appearance cellAppearance, mergedCellAppearance, cellButtonAppearance;
        private string formula;
        private Type dataType;

        internal UltraGridColumn(UltraGridBand band, string key, PropertyDescriptor property)
        {
            Band = band;
            Key = key;
            Property = property;
            header = new HeaderBase(band);
            AutoSizeMode = ColumnAutoSizeMode.Default;
        }

        public UltraGridBand Band { get; private set; }
        public string Key { get; private set; }
        public HeaderBase Header { get { return header; } }
        public RowLayoutColumnInfo RowLayoutColumnInfo { get { return rowLayoutColumnInfo; } }

        /// <summary>The bound field; null for an unbound column.</summary>
        internal PropertyDescriptor Property { get; private set; }

        internal bool IsBound { get { return Property != null; } }

        /// <summary>Same-row formula such as "[a] * [b] / 1000"; null or empty clears it.</summary>
        public string Formula
        {
            get { return formula; }
            // This stub evaluates column formulas itself, through CompiledFormula and
            // GridBase.RecalculateFormulas, once the grid is initialized. In Infragistics, a
            // column formula is evaluated only when an UltraCalcManager is attached to the grid.
            set
            {
                formula = value;
                CompiledFormula = null;
                if (Band.Layout.GridBase.Initialized)
                    Band.Layout.GridBase.RecalculateFormulas();
            }
        }

        internal FormulaExpression CompiledFormula { get; set; }

        internal bool HasFormula { get { return !string.IsNullOrWhiteSpace(formula); } }

        public IFormulaValueConverter FormulaValueConverter { get; set; }

        public Type DataType
        {
            get { return dataType ?? (IsBound ? Property.PropertyType : HasFormula ? typeof(double) : typeof(object)); }
            set { dataType = value; }
        }

        private bool hidden;
        private int width;

        public bool Hidden { get { return hidden; } set { hidden = value; Band.Layout.GridBase.OnColumnsChanged(); } }
        public int Width { get { return width; } set { width = value; Band.Layout.GridBase.OnColumnsChanged(); } }
        public Activation CellActivation { get; set; }
        public IValueList ValueList { get; set; }
        public ColumnStyle Style { get; set; }
        public EmbeddableEditorBase Editor { get; set; }
        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public object DefaultCellValue { get; set; }
        private string format;
        public string Format { get { return format; } set { format = value; Band.Layout.GridBase.OnLayoutChanged(); } }
        public string MaskInput { get; set; }
        private SortIndicator sortIndicator;

        /// <summary>Ascending or Descending sorts the band's rows by the column (see SortedColumns).</summary>
        public SortIndicator SortIndicator
        {
            get { return sortIndicator; }
            set
            {
                sortIndicator = value;
                Band.SortedColumns.Set(this, value);
            }
        }
        public IComparer SortComparer { get; set; }
        private IComparer groupByComparer;

        /// <summary>Orders the groups of a group-by column; a sorted column is sorted again by it.</summary>
        public IComparer GroupByComparer
        {
            get { return groupByComparer; }
            set
            {
                groupByComparer = value;
                Band.SortedColumns.Set(this, sortIndicator);
            }
        }
        public object Tag { get; set; }
        public UltraGridGroup Group { get; set; }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public bool LockedWidth { get; set; }
        public MergedCellStyle MergedCellStyle { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public ColumnAutoSizeMode AutoSizeMode { get; set; }

        public Appearance CellAppearance { get { return cellAppearance ?? (cellAppearance = new Appearance()); } set { cellAppearance = value; } }
        public Appearance MergedCellAppearance { get { return mergedCellAppearance ?? (mergedCellAppearance = new Appearance()); } set { mergedCellAppearance = value; } }
        public Appearance CellButtonAppearance { get { return cellButtonAppearance ?? (cellButtonAppearance = new Appearance()); } set { cellButtonAppearance = value; } }

        /// <summary>Widths are left to the view.</summary>
        public void PerformAutoResize(PerformAutoSizeType type, bool includeHeader)
        {
            Band.Layout.GridBase.OnLayoutChanged();
        }

        public void PerformAutoResize()
        {
            PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
        }

        /// <summary>A copy of the column in another band: its settings and header, its groups that band's (by key); appearances start empty.</summary>
        internal UltraGridColumn CopyTo(UltraGridBand band)
        {
            var copy = (UltraGridColumn)MemberwiseClone();
            copy.Band = band;
            copy.header = header.CopyTo(band);
            copy.rowLayoutColumnInfo = new RowLayoutColumnInfo { ParentGroup = rowLayoutColumnInfo.ParentGroup == null ? null : band.Groups[rowLayoutColumnInfo.ParentGroup.Key] };
            copy.Group = Group == null ? null : band.Groups[Group.Key];
            copy.cellAppearance = copy.mergedCellAppearance = copy.cellButtonAppearance = null;
            return copy;
        }

        public override string ToString()
        {
            return Key;
        }
    }

    #endregion

    #region Groups

    public class UltraGridGroup
    {
        private readonly HeaderBase header;
        private bool hidden;
        private readonly RowLayoutGroupInfo rowLayoutGroupInfo = new RowLayoutGroupInfo();

        internal UltraGridGroup(UltraGridBand band, string key)
        {
            Band = band;
            Key = key;
            header = new HeaderBase(band);
        }

        public UltraGridBand Band { get; private set; }
        public string Key { get; private set; }
        public HeaderBase Header { get { return header; } }
        public RowLayoutGroupInfo RowLayoutGroupInfo { get { return rowLayoutGroupInfo; } }
        public bool Hidden { get { return hidden; } set { hidden = value; Band.Layout.GridBase.OnColumnsChanged(); } }
    }

    public class GroupsCollection : IEnumerable<UltraGridGroup>
    {
        private readonly List<UltraGridGroup> groups = new List<UltraGridGroup>();

        internal GroupsCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public int Count { get { return groups.Count; } }

        public UltraGridGroup this[int index] { get { return groups[index]; } }

        public UltraGridGroup this[string key]
        {
            get
            {
                UltraGridGroup group = groups.Find(g => string.Equals(g.Key, key, StringComparison.OrdinalIgnoreCase));
                if (group == null)
                    throw new ArgumentException("Key not found: " + key, "key");
                return group;
            }
        }

        public bool Exists(string key)
        {
            return groups.Exists(g => string.Equals(g.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public UltraGridGroup Add(string key)
        {
            return Add(key, key);
        }

        public UltraGridGroup Add(string key, string caption)
        {
            if (Exists(key))
                throw new ArgumentException("Key already exists: " + key, "key");
            var group = new UltraGridGroup(Band, key);
            group.Header.Caption = caption;
            groups.Add(group);
            return group;
        }

        public void Clear()
        {
            groups.Clear();
        }

        public IEnumerator<UltraGridGroup> GetEnumerator()
        {
            return groups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    #endregion

    #region Summaries

    /// <summary>Computes a custom summary over the rows of a band.</summary>
    public interface ICustomSummaryCalculator
    {
        void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows);

        void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row);

        object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows);
    }

    public class UltraGridSummary
    {
        public virtual string DisplayFormat { get; set; }
    }

    public class SummarySettings : UltraGridSummary
    {
        internal SummarySettings(UltraGridBand band, string key)
        {
            Band = band;
            Key = key;
            DisplayFormat = "{0}";
            SummaryDisplayArea = SummaryDisplayAreas.Bottom;
        }

        public UltraGridBand Band { get; private set; }
        public string Key { get; private set; }
        public override string DisplayFormat { get { return base.DisplayFormat; } set { base.DisplayFormat = value; Band.Layout.GridBase.OnLayoutChanged(); } }
        public SummaryType SummaryType { get; internal set; }
        public UltraGridColumn SourceColumn { get; internal set; }
        public SummaryPosition SummaryPosition { get; set; }
        public UltraGridColumn SummaryPositionColumn { get; set; }
        public ICustomSummaryCalculator CustomSummaryCalculator { get; internal set; }
        public string Formula { get; internal set; }
        public SummaryDisplayAreas SummaryDisplayArea { get; set; }

        /// <summary>The summary of the given rows (filtered-out rows are left out), or of only some of them (a group's).</summary>
        internal object GetValue(RowsCollection rows, IEnumerable<UltraGridRow> only = null)
        {
            var visible = new List<UltraGridRow>(only ?? rows.GetFilteredInNonGroupByRows());
            switch (SummaryType)
            {
                case SummaryType.Custom:
                    CustomSummaryCalculator.BeginCustomSummary(this, rows);
                    foreach (UltraGridRow row in visible)
                        CustomSummaryCalculator.AggregateCustomSummary(this, row);
                    return CustomSummaryCalculator.EndCustomSummary(this, rows);
                case SummaryType.Formula:
                    return FormulaExpression.EvaluateSummary(Formula, visible);
                case SummaryType.Count:
                    return visible.Count;
                default:
                    double sum = 0, min = double.MaxValue, max = double.MinValue;
                    int count = 0;
                    foreach (UltraGridRow row in visible)
                    {
                        double? d = FormulaExpression.ToNumber(row.GetCellValue(SourceColumn));
                        if (!d.HasValue)
                            continue;
                        sum += d.Value;
                        min = Math.Min(min, d.Value);
                        max = Math.Max(max, d.Value);
                        count++;
                    }
                    if (SummaryType == SummaryType.Sum)
                        return sum;
                    if (count == 0)
                        return DBNull.Value;
                    return SummaryType == SummaryType.Average ? sum / count : SummaryType == SummaryType.Minimum ? min : (object)max;
            }
        }

        /// <summary>The summary text as shown: DisplayFormat applied to the value.</summary>
        internal string GetText(RowsCollection rows, IEnumerable<UltraGridRow> only = null)
        {
            object value = GetValue(rows, only);
            string format = DisplayFormat ?? "{0}";
            if (SourceColumn != null && !string.IsNullOrEmpty(SourceColumn.Format) && format == "{0}")
                format = "{0:" + SourceColumn.Format + "}";
            try
            {
                return string.Format(format, value);
            }
            catch (FormatException)
            {
                return Convert.ToString(value);
            }
        }
    }

    public class SummarySettingsCollection : IEnumerable<SummarySettings>
    {
        private readonly List<SummarySettings> summaries = new List<SummarySettings>();

        internal SummarySettingsCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public int Count { get { return summaries.Count; } }

        public SummarySettings this[int index] { get { return summaries[index]; } }

        public SummarySettings this[string key]
        {
            get
            {
                SummarySettings summary = summaries.Find(s => string.Equals(s.Key, key, StringComparison.OrdinalIgnoreCase));
                if (summary == null)
                    throw new ArgumentException("Key not found: " + key, "key");
                return summary;
            }
        }

        public bool Exists(string key)
        {
            return summaries.Exists(s => string.Equals(s.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public SummarySettings Add(string key, SummaryType summaryType, UltraGridColumn sourceColumn, SummaryPosition summaryPosition)
        {
            return Add(key, summaryType, null, sourceColumn, summaryPosition, null);
        }

        public SummarySettings Add(string key, SummaryType summaryType, UltraGridColumn sourceColumn, SummaryPosition summaryPosition, UltraGridColumn summaryPositionColumn)
        {
            return Add(key, summaryType, null, sourceColumn, summaryPosition, summaryPositionColumn);
        }

        public SummarySettings Add(string key, SummaryType summaryType, ICustomSummaryCalculator customSummaryCalculator, UltraGridColumn sourceColumn, SummaryPosition summaryPosition, UltraGridColumn summaryPositionColumn)
        {
            var summary = new SummarySettings(Band, key)
            {
                SummaryType = summaryType,
                CustomSummaryCalculator = customSummaryCalculator,
                SourceColumn = sourceColumn,
                SummaryPosition = summaryPosition,
                SummaryPositionColumn = summaryPositionColumn ?? sourceColumn
            };
            summaries.Add(summary);
            return summary;
        }

        /// <summary>A formula summary such as "SUM([col])".</summary>
        public SummarySettings Add(string key, string formula, SummaryPosition summaryPosition, UltraGridColumn summaryPositionColumn)
        {
            var summary = new SummarySettings(Band, key)
            {
                SummaryType = SummaryType.Formula,
                Formula = formula,
                SummaryPosition = summaryPosition,
                SummaryPositionColumn = summaryPositionColumn
            };
            summaries.Add(summary);
            return summary;
        }

        public void Remove(string key)
        {
            summaries.RemoveAll(s => string.Equals(s.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public void Clear()
        {
            summaries.Clear();
        }

        public IEnumerator<SummarySettings> GetEnumerator()
        {
            return summaries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    #endregion

    #region Filters and sorting

    public class FilterCondition
    {
        public FilterCondition(FilterComparisionOperator comparisionOperator, object compareValue)
        {
            ComparisionOperator = comparisionOperator;
            CompareValue = compareValue;
        }

        public FilterComparisionOperator ComparisionOperator { get; private set; }
        public object CompareValue { get; private set; }

        /// <summary>
        /// Every comparison here is done on text: the cell value and CompareValue are both
        /// converted to strings, with null and DBNull both becoming empty, so numbers and dates are
        /// never compared as values. Any operator other than Equals, NotEquals, Contains and
        /// StartsWith falls to the wildcard branch. In Infragistics, operators such as GreaterThan
        /// or LessThan compare values by their type.
        /// </summary>
        internal bool Matches(object value)
        {
            string a = value == null || value is DBNull ? string.Empty : Convert.ToString(value);
            string b = CompareValue == null || CompareValue is DBNull ? string.Empty : Convert.ToString(CompareValue);
            switch (ComparisionOperator)
            {
                case FilterComparisionOperator.Equals:
                    return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
                case FilterComparisionOperator.NotEquals:
                    return !string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
                case FilterComparisionOperator.Contains:
                    return a.IndexOf(b, StringComparison.OrdinalIgnoreCase) >= 0;
                case FilterComparisionOperator.StartsWith:
                    return a.StartsWith(b, StringComparison.OrdinalIgnoreCase);
                default:
                    return System.Text.RegularExpressions.Regex.IsMatch(a, "^" + System.Text.RegularExpressions.Regex.Escape(b).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
        }
    }

    public class FilterConditionsCollection : IEnumerable
    {
        private readonly List<FilterCondition> conditions = new List<FilterCondition>();
        private readonly ColumnFilter owner;

        internal FilterConditionsCollection(ColumnFilter owner)
        {
            this.owner = owner;
        }

        public int Count { get { return conditions.Count; } }

        public FilterCondition this[int index] { get { return conditions[index]; } }

        public int Add(FilterCondition condition)
        {
            conditions.Add(condition);
            owner.Changed();
            return conditions.Count - 1;
        }

        /// <summary>Index of a condition, or of the first condition that compares with the value.</summary>
        public int IndexOf(object condition)
        {
            if (condition is FilterCondition)
                return conditions.IndexOf((FilterCondition)condition);
            return conditions.FindIndex(c => Equals(c.CompareValue, condition));
        }

        public void RemoveAt(int index)
        {
            conditions.RemoveAt(index);
            owner.Changed();
        }

        public void Clear()
        {
            conditions.Clear();
            owner.Changed();
        }

        public IEnumerator GetEnumerator()
        {
            return conditions.GetEnumerator();
        }
    }

    public class ColumnFilter
    {
        private readonly FilterConditionsCollection filterConditions;

        internal ColumnFilter(UltraGridColumn column)
        {
            Column = column;
            filterConditions = new FilterConditionsCollection(this);
        }

        public UltraGridColumn Column { get; private set; }
        public FilterConditionsCollection FilterConditions { get { return filterConditions; } }
        public FilterLogicalOperator LogicalOperator { get; set; }

        public void ClearFilterConditions()
        {
            filterConditions.Clear();
        }

        internal void Changed()
        {
            Column.Band.Layout.GridBase.OnFilterChanged();
        }

        internal bool Matches(UltraGridRow row)
        {
            if (filterConditions.Count == 0)
                return true;
            object value = row.GetCellValue(Column);
            foreach (FilterCondition condition in filterConditions)
            {
                bool match = condition.Matches(value);
                if (match && LogicalOperator == FilterLogicalOperator.Or)
                    return true;
                if (!match && LogicalOperator == FilterLogicalOperator.And)
                    return false;
            }
            return LogicalOperator == FilterLogicalOperator.And;
        }
    }

    public class ColumnFiltersCollection : IEnumerable
    {
        private readonly Dictionary<UltraGridColumn, ColumnFilter> filters = new Dictionary<UltraGridColumn, ColumnFilter>();

        internal ColumnFiltersCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public ColumnFilter this[string key] { get { return this[Band.Columns[key]]; } }

        public ColumnFilter this[UltraGridColumn column]
        {
            get
            {
                ColumnFilter filter;
                if (!filters.TryGetValue(column, out filter))
                    filters[column] = filter = new ColumnFilter(column);
                return filter;
            }
        }

        public bool Exists(string key)
        {
            return Band.Columns.Exists(key);
        }

        public void ClearAllFilters()
        {
            foreach (ColumnFilter filter in filters.Values)
                filter.FilterConditions.Clear();
        }

        internal bool Matches(UltraGridRow row)
        {
            foreach (ColumnFilter filter in filters.Values)
            {
                if (!filter.Matches(row))
                    return false;
            }
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return filters.Values.GetEnumerator();
        }
    }

    public class SortedColumnsCollection : IEnumerable
    {
        private readonly List<KeyValuePair<UltraGridColumn, bool>> sorted = new List<KeyValuePair<UltraGridColumn, bool>>();

        internal SortedColumnsCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public int Count { get { return sorted.Count; } }

        internal UltraGridColumn GroupByColumn { get; private set; }

        public UltraGridColumn Add(string key, bool descending)
        {
            return Add(Band.Columns[key], descending, false);
        }

        public UltraGridColumn Add(UltraGridColumn column, bool descending)
        {
            return Add(column, descending, false);
        }

        /// <summary>Sorts by the column; a group-by column also puts a group-by row over each run of its values (see RowsCollection).</summary>
        public UltraGridColumn Add(UltraGridColumn column, bool descending, bool groupBy)
        {
            if (groupBy)
                GroupByColumn = column;
            column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
            return column;
        }

        /// <summary>Keeps the list in step with a column's SortIndicator.</summary>
        internal void Set(UltraGridColumn column, SortIndicator indicator)
        {
            int index = sorted.FindIndex(p => p.Key == column);
            bool sorts = indicator == SortIndicator.Ascending || indicator == SortIndicator.Descending;
            if (index >= 0 && sorts)
                sorted[index] = new KeyValuePair<UltraGridColumn, bool>(column, indicator == SortIndicator.Descending);
            else if (index >= 0)
                sorted.RemoveAt(index);
            else if (sorts)
                sorted.Add(new KeyValuePair<UltraGridColumn, bool>(column, indicator == SortIndicator.Descending));
            Band.Layout.GridBase.OnFilterChanged();
        }

        public void Clear()
        {
            foreach (KeyValuePair<UltraGridColumn, bool> p in sorted.ToArray())
                p.Key.SortIndicator = SortIndicator.None;
        }

        internal int Compare(UltraGridRow x, UltraGridRow y)
        {
            foreach (KeyValuePair<UltraGridColumn, bool> p in sorted)
            {
                int c;
                if (p.Key.SortComparer != null)
                    c = p.Key.SortComparer.Compare(x.Cells[p.Key], y.Cells[p.Key]);
                else if (p.Key.GroupByComparer != null)
                    // A group-by column orders its rows as the comparer orders their groups.
                    c = p.Key.GroupByComparer.Compare(new UltraGridGroupByRow(x.ParentCollection, Normal(x.GetCellValue(p.Key))),
                        new UltraGridGroupByRow(y.ParentCollection, Normal(y.GetCellValue(p.Key))));
                else
                {
                    object a = Normal(x.GetCellValue(p.Key)), b = Normal(y.GetCellValue(p.Key));
                    // Values that cannot be compared (e.g. code-list items before their comparer is set) go by their text.
                    c = a == null || b == null || a is IComparable ? Comparer.Default.Compare(a, b) : string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
                }
                if (c != 0)
                    return p.Value ? -c : c;
            }
            return 0;
        }

        private static object Normal(object value)
        {
            return value is DBNull ? null : value;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<UltraGridColumn, bool> p in sorted)
                yield return p.Key;
        }
    }

    #endregion
}
