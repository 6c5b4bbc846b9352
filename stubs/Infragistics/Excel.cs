// Stand-in for the Infragistics.Excel workbook model, written from this project's callers only.
// The workbook is kept in memory and handed to NPOI (HSSF, .xls) when it is saved or loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Infragistics.Excel
{
    #region Enums

    public enum ExcelDefaultableBoolean
    {
        Default,
        True,
        False
    }

    /// <summary>
    /// Only the members this project uses exist here. Infragistics' VerticalCellAlignment also has
    /// Bottom, Justify and Distributed, and its HorizontalCellAlignment has Left, Right, Fill and
    /// Justify, among others.
    /// </summary>
    public enum VerticalCellAlignment
    {
        Default,
        Top,
        Center
    }

    public enum HorizontalCellAlignment
    {
        Default,
        Center
    }

    public enum CellBorderLineStyle
    {
        Default,
        Thin
    }

    public enum FillPatternStyle
    {
        Default,
        Solid
    }

    public enum CellReferenceMode
    {
        A1,
        R1C1
    }

    /// <summary>
    /// Infragistics also has Hidden, for a sheet the user can show again. This stub has no such
    /// member, so NpoiReader loads a plainly hidden sheet as Visible.
    /// </summary>
    public enum WorksheetVisibility
    {
        Visible,
        StrongHidden
    }

    #endregion

    #region Workbook

    /// <summary>
    /// A workbook of worksheets; <see cref="Save(string)"/> writes it as .xls, <see cref="Load(string)"/> reads .xls or .xlsx.
    /// </summary>
    public class Workbook
    {
        private readonly WorksheetCollection worksheets;

        public Workbook()
        {
            worksheets = new WorksheetCollection(this);
        }

        public WorksheetCollection Worksheets
        {
            get { return worksheets; }
        }

        /// <summary>
        /// Formulas are computed only when the workbook is saved, so there is nothing to suspend.
        /// </summary>
        public void SuspendCalculations()
        {
        }

        public void Save(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Save(stream);
            }
        }

        public void Save(Stream stream)
        {
            new NpoiWriter(this).Write(stream);
        }

        public static Workbook Load(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return Load(stream);
            }
        }

        public static Workbook Load(Stream stream)
        {
            return NpoiReader.Read(WorkbookFactory.Create(stream));
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly Workbook workbook;
        private readonly List<Worksheet> items = new List<Worksheet>();

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public Worksheet this[int index]
        {
            get { return items[index]; }
        }

        public Worksheet this[string name]
        {
            get
            {
                Worksheet sheet = Find(name);
                if (sheet == null) throw new InvalidOperationException("No worksheet named " + name);
                return sheet;
            }
        }

        public Worksheet Add(string name)
        {
            if (Find(name) != null) throw new ArgumentException("A worksheet named " + name + " exists already.");
            Worksheet sheet = new Worksheet(workbook, name);
            items.Add(sheet);
            return sheet;
        }

        public bool Exists(string name)
        {
            return Find(name) != null;
        }

        private Worksheet Find(string name)
        {
            return items.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<Worksheet> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    #endregion

    #region Worksheet

    public class Worksheet
    {
        private readonly Workbook workbook;
        private readonly WorksheetRowCollection rows;
        private readonly WorksheetColumnCollection columns = new WorksheetColumnCollection();
        private readonly WorksheetMergedCellsRegionCollection mergedCellsRegions;
        private readonly WorksheetDisplayOptions displayOptions = new WorksheetDisplayOptions();

        internal Worksheet(Workbook workbook, string name)
        {
            this.workbook = workbook;
            Name = name;
            DefaultColumnWidth = 2048;
            rows = new WorksheetRowCollection(this);
            mergedCellsRegions = new WorksheetMergedCellsRegionCollection(this);
        }

        public Workbook Workbook
        {
            get { return workbook; }
        }

        public string Name { get; set; }

        public bool Protected { get; set; }

        /// <summary>Width in 1/256 of a character.</summary>
        public int DefaultColumnWidth { get; set; }

        public WorksheetRowCollection Rows
        {
            get { return rows; }
        }

        public WorksheetColumnCollection Columns
        {
            get { return columns; }
        }

        public WorksheetMergedCellsRegionCollection MergedCellsRegions
        {
            get { return mergedCellsRegions; }
        }

        public WorksheetDisplayOptions DisplayOptions
        {
            get { return displayOptions; }
        }

        public WorksheetCell GetCell(string address)
        {
            return GetCell(address, CellReferenceMode.A1);
        }

        /// <summary>
        /// Returns the cell at an address such as "D12" (A1) or "R12C4" (R1C1); throws ArgumentException for anything else.
        /// </summary>
        public WorksheetCell GetCell(string address, CellReferenceMode mode)
        {
            int row, col;
            if (!CellAddress.TryParse(address, mode, out row, out col))
                throw new ArgumentException("Not a cell address: " + address, "address");
            return rows[row].Cells[col];
        }
    }

    public class WorksheetDisplayOptions
    {
        public WorksheetVisibility Visibility { get; set; }
    }

    public class WorksheetRowCollection : IEnumerable<WorksheetRow>
    {
        private readonly Worksheet worksheet;
        private readonly SortedDictionary<int, WorksheetRow> rows = new SortedDictionary<int, WorksheetRow>();

        internal WorksheetRowCollection(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public WorksheetRow this[int index]
        {
            get
            {
                if (index < 0) throw new ArgumentOutOfRangeException("index");
                WorksheetRow row;
                if (!rows.TryGetValue(index, out row))
                {
                    row = new WorksheetRow(worksheet, index);
                    rows.Add(index, row);
                }
                return row;
            }
        }

        public IEnumerator<WorksheetRow> GetEnumerator()
        {
            return rows.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class WorksheetRow
    {
        private readonly Worksheet worksheet;
        private readonly int index;
        private readonly WorksheetCellCollection cells;

        internal WorksheetRow(Worksheet worksheet, int index)
        {
            this.worksheet = worksheet;
            this.index = index;
            cells = new WorksheetCellCollection(this);
        }

        public int Index
        {
            get { return index; }
        }

        public Worksheet Worksheet
        {
            get { return worksheet; }
        }

        public WorksheetCellCollection Cells
        {
            get { return cells; }
        }
    }

    public class WorksheetCellCollection : IEnumerable<WorksheetCell>
    {
        private readonly WorksheetRow row;
        private readonly SortedDictionary<int, WorksheetCell> cells = new SortedDictionary<int, WorksheetCell>();

        internal WorksheetCellCollection(WorksheetRow row)
        {
            this.row = row;
        }

        public WorksheetCell this[int index]
        {
            get
            {
                if (index < 0) throw new ArgumentOutOfRangeException("index");
                WorksheetCell cell;
                if (!cells.TryGetValue(index, out cell))
                {
                    cell = new WorksheetCell(row, index);
                    cells.Add(index, cell);
                }
                return cell;
            }
        }

        public IEnumerator<WorksheetCell> GetEnumerator()
        {
            return cells.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class WorksheetColumnCollection : IEnumerable<WorksheetColumn>
    {
        private readonly SortedDictionary<int, WorksheetColumn> columns = new SortedDictionary<int, WorksheetColumn>();

        public WorksheetColumn this[int index]
        {
            get
            {
                WorksheetColumn column;
                if (!columns.TryGetValue(index, out column))
                {
                    column = new WorksheetColumn(index);
                    columns.Add(index, column);
                }
                return column;
            }
        }

        public IEnumerator<WorksheetColumn> GetEnumerator()
        {
            return columns.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class WorksheetColumn
    {
        internal WorksheetColumn(int index)
        {
            Index = index;
            Width = -1;
        }

        public int Index { get; private set; }

        /// <summary>Width in 1/256 of a character; -1 means the worksheet's default width.</summary>
        public int Width { get; set; }
    }

    #endregion

    #region Cells, regions, formats

    /// <summary>
    /// A formula as the workbook holds it; ToString gives the text with its leading '='.
    /// </summary>
    public class Formula
    {
        private readonly string text;

        internal Formula(string text)
        {
            this.text = text.StartsWith("=") ? text : "=" + text;
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class WorksheetCell
    {
        private readonly WorksheetRow row;
        private readonly int columnIndex;
        private WorksheetCellFormat cellFormat;
        private object value;

        internal WorksheetCell(WorksheetRow row, int columnIndex)
        {
            this.row = row;
            this.columnIndex = columnIndex;
        }

        public Worksheet Worksheet
        {
            get { return row.Worksheet; }
        }

        public int ColumnIndex
        {
            get { return columnIndex; }
        }

        /// <summary>
        /// The cell's value; a cell inside a merged region shows the region's value.
        /// </summary>
        public object Value
        {
            get
            {
                WorksheetMergedCellsRegion region = AssociatedMergedCellsRegion;
                return region != null ? region.Value : value;
            }
            set
            {
                WorksheetMergedCellsRegion region = AssociatedMergedCellsRegion;
                if (region != null) region.Value = value;
                else
                {
                    this.value = value;
                    Formula = null;
                }
            }
        }

        internal object OwnValue
        {
            get { return value; }
            set { this.value = value; }
        }

        public Formula Formula { get; internal set; }

        public IWorksheetCellFormat CellFormat
        {
            get
            {
                if (cellFormat == null) cellFormat = new WorksheetCellFormat();
                return cellFormat;
            }
        }

        internal WorksheetCellFormat OwnFormat
        {
            get { return cellFormat; }
        }

        public WorksheetCellComment Comment { get; set; }

        public bool HasComment
        {
            get { return Comment != null; }
        }

        public WorksheetMergedCellsRegion AssociatedMergedCellsRegion
        {
            get { return row.Worksheet.MergedCellsRegions.Find(row.Index, columnIndex); }
        }

        /// <summary>
        /// Sets an Excel formula such as "=A5*B5"; absolute R1C1 references ("R5C2") are written in A1 form.
        /// </summary>
        public void ApplyFormula(string formula)
        {
            // The formula is not parsed here; only absolute R1C1 references are rewritten, so
            // "=R5C2*2" becomes "=$B$5*2". A malformed formula therefore fails only when NPOI
            // parses it during Save. Infragistics instead throws FormulaParseException from
            // ApplyFormula.
            if (string.IsNullOrEmpty(formula)) throw new ArgumentException("Empty formula", "formula");
            Formula = new Formula(CellAddress.R1C1ToA1(formula));
            // Value then reads null until the workbook is saved and loaded again. Infragistics
            // computes the formula and returns the result from Value.
            value = null;
        }

        public override string ToString()
        {
            return ToString(CellReferenceMode.A1, false);
        }

        /// <summary>
        /// The cell's address ("D12" or "R12C4"), with the worksheet name in front when asked.
        /// </summary>
        public string ToString(CellReferenceMode mode, bool includeWorksheetName)
        {
            string address = mode == CellReferenceMode.R1C1
                ? "R" + (row.Index + 1) + "C" + (columnIndex + 1)
                : CellAddress.ColumnName(columnIndex) + (row.Index + 1);
            if (!includeWorksheetName) return address;
            return "'" + Worksheet.Name.Replace("'", "''") + "'!" + address;
        }
    }

    public class WorksheetMergedCellsRegion
    {
        private readonly Worksheet worksheet;
        private readonly WorksheetCellFormat cellFormat = new WorksheetCellFormat();
        private object value;

        internal WorksheetMergedCellsRegion(Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            this.worksheet = worksheet;
            FirstRow = firstRow;
            FirstColumn = firstColumn;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        public Worksheet Worksheet
        {
            get { return worksheet; }
        }

        internal int FirstRow { get; private set; }
        internal int FirstColumn { get; private set; }
        internal int LastRow { get; private set; }
        internal int LastColumn { get; private set; }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                Formula = null;
            }
        }

        public Formula Formula { get; internal set; }

        public IWorksheetCellFormat CellFormat
        {
            get { return cellFormat; }
        }

        internal WorksheetCellFormat OwnFormat
        {
            get { return cellFormat; }
        }

        public void ApplyFormula(string formula)
        {
            Formula = new Formula(CellAddress.R1C1ToA1(formula));
            value = null;
        }

        internal bool Contains(int row, int column)
        {
            return row >= FirstRow && row <= LastRow && column >= FirstColumn && column <= LastColumn;
        }
    }

    public class WorksheetMergedCellsRegionCollection : IEnumerable<WorksheetMergedCellsRegion>
    {
        private readonly Worksheet worksheet;
        private readonly List<WorksheetMergedCellsRegion> items = new List<WorksheetMergedCellsRegion>();

        internal WorksheetMergedCellsRegionCollection(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public WorksheetMergedCellsRegion this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// Merges the cells from (firstRow, firstColumn) to (lastRow, lastColumn), all zero-based; the region takes
        /// the value of its top-left cell. Overlapping an existing region is an error.
        /// </summary>
        public WorksheetMergedCellsRegion Add(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            if (lastRow < firstRow || lastColumn < firstColumn) throw new ArgumentException("The region is empty.");
            foreach (WorksheetMergedCellsRegion r in items)
            {
                if (firstRow <= r.LastRow && lastRow >= r.FirstRow && firstColumn <= r.LastColumn && lastColumn >= r.FirstColumn)
                    throw new InvalidOperationException("The region overlaps another merged region.");
            }
            WorksheetCell topLeft = worksheet.Rows[firstRow].Cells[firstColumn];
            WorksheetMergedCellsRegion region = new WorksheetMergedCellsRegion(worksheet, firstRow, firstColumn, lastRow, lastColumn);
            region.Value = topLeft.OwnValue;
            if (topLeft.Formula != null) region.Formula = topLeft.Formula;
            items.Add(region);
            return region;
        }

        public void Remove(WorksheetMergedCellsRegion region)
        {
            items.Remove(region);
        }

        internal WorksheetMergedCellsRegion Find(int row, int column)
        {
            foreach (WorksheetMergedCellsRegion r in items)
                if (r.Contains(row, column)) return r;
            return null;
        }

        public IEnumerator<WorksheetMergedCellsRegion> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public interface IWorksheetCellFormat
    {
        IWorkbookFont Font { get; }
        HorizontalCellAlignment Alignment { get; set; }
        VerticalCellAlignment VerticalAlignment { get; set; }
        ExcelDefaultableBoolean WrapText { get; set; }
        ExcelDefaultableBoolean Locked { get; set; }
        CellBorderLineStyle TopBorderStyle { get; set; }
        CellBorderLineStyle BottomBorderStyle { get; set; }
        CellBorderLineStyle LeftBorderStyle { get; set; }
        CellBorderLineStyle RightBorderStyle { get; set; }
        FillPatternStyle FillPattern { get; set; }
        Color FillPatternForegroundColor { get; set; }
        string FormatString { get; set; }
    }

    /// <summary>
    /// Only Bold and Color exist here. Infragistics' IWorkbookFont also has Name, Height, Italic,
    /// Strikeout and UnderlineStyle, among others.
    /// </summary>
    public interface IWorkbookFont
    {
        ExcelDefaultableBoolean Bold { get; set; }
        Color Color { get; set; }
    }

    internal class WorkbookFont : IWorkbookFont
    {
        public ExcelDefaultableBoolean Bold { get; set; }
        public Color Color { get; set; }

        internal string Key
        {
            get { return Bold + "|" + Color.ToArgb(); }
        }
    }

    internal class WorksheetCellFormat : IWorksheetCellFormat
    {
        private readonly WorkbookFont font = new WorkbookFont();

        public IWorkbookFont Font
        {
            get { return font; }
        }

        public HorizontalCellAlignment Alignment { get; set; }
        public VerticalCellAlignment VerticalAlignment { get; set; }
        public ExcelDefaultableBoolean WrapText { get; set; }
        public ExcelDefaultableBoolean Locked { get; set; }
        public CellBorderLineStyle TopBorderStyle { get; set; }
        public CellBorderLineStyle BottomBorderStyle { get; set; }
        public CellBorderLineStyle LeftBorderStyle { get; set; }
        public CellBorderLineStyle RightBorderStyle { get; set; }
        public FillPatternStyle FillPattern { get; set; }
        public Color FillPatternForegroundColor { get; set; }
        public string FormatString { get; set; }

        internal string Key
        {
            get
            {
                return string.Join("|", new object[] { font.Key, Alignment, VerticalAlignment, WrapText, Locked, TopBorderStyle,
                    BottomBorderStyle, LeftBorderStyle, RightBorderStyle, FillPattern, FillPatternForegroundColor.ToArgb(), FormatString });
            }
        }
    }

    public class WorksheetCellComment
    {
        public FormattedString Text { get; set; }
    }

    public class FormattedString
    {
        private readonly string text;

        public FormattedString(string text)
        {
            this.text = text ?? string.Empty;
        }

        public override string ToString()
        {
            return text;
        }
    }

    #endregion

    #region Addresses

    internal static class CellAddress
    {
        private static readonly Regex a1 = new Regex(@"^\$?([A-Za-z]{1,3})\$?([0-9]+)$");
        private static readonly Regex r1c1 = new Regex(@"^[Rr]([0-9]+)[Cc]([0-9]+)$");
        private static readonly Regex r1c1InFormula = new Regex(@"(?<![A-Za-z0-9_])R([0-9]+)C([0-9]+)(?![A-Za-z0-9_(])");

        internal static bool TryParse(string address, CellReferenceMode mode, out int row, out int col)
        {
            row = col = -1;
            if (address == null) return false;
            address = address.Trim();
            Match m = (mode == CellReferenceMode.R1C1 ? r1c1 : a1).Match(address);
            if (!m.Success) return false;
            if (mode == CellReferenceMode.R1C1)
            {
                row = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) - 1;
                col = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) - 1;
            }
            else
            {
                col = 0;
                foreach (char c in m.Groups[1].Value.ToUpperInvariant()) col = col * 26 + (c - 'A' + 1);
                col--;
                row = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) - 1;
            }
            return row >= 0 && col >= 0 && row < 65536 && col < 256;
        }

        internal static string ColumnName(int col)
        {
            StringBuilder sb = new StringBuilder();
            for (int n = col + 1; n > 0; n = (n - 1) / 26) sb.Insert(0, (char)('A' + (n - 1) % 26));
            return sb.ToString();
        }

        internal static string R1C1ToA1(string formula)
        {
            return r1c1InFormula.Replace(formula, m => "$" + ColumnName(int.Parse(m.Groups[2].Value) - 1) + "$" + m.Groups[1].Value);
        }
    }

    #endregion

    #region NPOI

    internal class NpoiWriter
    {
        private readonly Workbook workbook;
        private readonly HSSFWorkbook book = new HSSFWorkbook();
        private readonly Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
        private readonly Dictionary<string, IFont> fonts = new Dictionary<string, IFont>();
        private readonly Dictionary<int, short> colors = new Dictionary<int, short>();
        private short nextColor = 0x3F;

        internal NpoiWriter(Workbook workbook)
        {
            this.workbook = workbook;
        }

        internal void Write(Stream stream)
        {
            // Every sheet exists before any formula is parsed, so references to later sheets resolve.
            foreach (Worksheet ws in workbook.Worksheets) book.CreateSheet(ws.Name);
            foreach (Worksheet ws in workbook.Worksheets) WriteSheet(ws);
            if (workbook.Worksheets.Count == 0) book.CreateSheet("Sheet1");
            // Formula cells keep their computed values, as Excel writes them.
            HSSFFormulaEvaluator.EvaluateAllFormulaCells(book);
            book.Write(stream);
        }

        private void WriteSheet(Worksheet ws)
        {
            ISheet sheet = book.GetSheet(ws.Name);
            int index = book.GetSheetIndex(sheet);
            sheet.DefaultColumnWidth = Math.Max(1, ws.DefaultColumnWidth / 256);
            foreach (WorksheetColumn c in ws.Columns)
                if (c.Width >= 0) sheet.SetColumnWidth(c.Index, Math.Min(c.Width, 255 * 256));
            IDrawing patriarch = null;

            foreach (WorksheetRow r in ws.Rows)
            {
                foreach (WorksheetCell c in r.Cells)
                {
                    if (c.AssociatedMergedCellsRegion != null) continue;
                    ICell cell = GetCell(sheet, r.Index, c.ColumnIndex);
                    SetValue(cell, c.OwnValue, c.Formula);
                    if (c.OwnFormat != null) cell.CellStyle = Style(c.OwnFormat);
                    if (c.Comment != null)
                    {
                        if (patriarch == null) patriarch = sheet.CreateDrawingPatriarch();
                        IComment comment = patriarch.CreateCellComment(new HSSFClientAnchor(0, 0, 0, 0, c.ColumnIndex + 1, r.Index, c.ColumnIndex + 4, r.Index + 3));
                        comment.String = new HSSFRichTextString(c.Comment.Text == null ? string.Empty : c.Comment.Text.ToString());
                        cell.CellComment = comment;
                    }
                }
            }

            foreach (WorksheetMergedCellsRegion region in ws.MergedCellsRegions)
            {
                ICellStyle style = Style(region.OwnFormat);
                for (int row = region.FirstRow; row <= region.LastRow; row++)
                    for (int col = region.FirstColumn; col <= region.LastColumn; col++)
                        GetCell(sheet, row, col).CellStyle = style;
                SetValue(GetCell(sheet, region.FirstRow, region.FirstColumn), region.Value, region.Formula);
                // Comments of cells inside the region stay on their cells.
                foreach (WorksheetRow r in ws.Rows)
                    foreach (WorksheetCell c in r.Cells)
                        if (c.Comment != null && region.Contains(r.Index, c.ColumnIndex))
                        {
                            if (patriarch == null) patriarch = sheet.CreateDrawingPatriarch();
                            IComment comment = patriarch.CreateCellComment(new HSSFClientAnchor(0, 0, 0, 0, c.ColumnIndex + 1, r.Index, c.ColumnIndex + 4, r.Index + 3));
                            comment.String = new HSSFRichTextString(c.Comment.Text == null ? string.Empty : c.Comment.Text.ToString());
                            GetCell(sheet, r.Index, c.ColumnIndex).CellComment = comment;
                        }
                if (region.LastRow > region.FirstRow || region.LastColumn > region.FirstColumn)
                    sheet.AddMergedRegion(new CellRangeAddress(region.FirstRow, region.LastRow, region.FirstColumn, region.LastColumn));
            }

            if (ws.Protected) sheet.ProtectSheet(string.Empty);
            if (ws.DisplayOptions.Visibility == WorksheetVisibility.StrongHidden) book.SetSheetHidden(index, SheetState.VeryHidden);
        }

        private static ICell GetCell(ISheet sheet, int row, int col)
        {
            IRow r = sheet.GetRow(row) ?? sheet.CreateRow(row);
            return r.GetCell(col) ?? r.CreateCell(col);
        }

        private static void SetValue(ICell cell, object value, Formula formula)
        {
            if (formula != null)
            {
                cell.SetCellFormula(formula.ToString().Substring(1));
                return;
            }
            if (value == null || value is DBNull) return;
            if (value is string) cell.SetCellValue((string)value);
            else if (value is bool) cell.SetCellValue((bool)value);
            else if (value is DateTime) cell.SetCellValue((DateTime)value);
            else if (value is double || value is float || value is decimal || value is int || value is long || value is short
                || value is byte || value is uint || value is ulong || value is ushort || value is sbyte)
                cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else cell.SetCellValue(value.ToString());
        }

        private ICellStyle Style(WorksheetCellFormat f)
        {
            string key = f.Key;
            ICellStyle style;
            if (styles.TryGetValue(key, out style)) return style;
            style = book.CreateCellStyle();
            style.SetFont(Font((WorkbookFont)f.Font));
            if (f.Alignment == HorizontalCellAlignment.Center) style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            if (f.VerticalAlignment != VerticalCellAlignment.Default)
                style.VerticalAlignment = f.VerticalAlignment == VerticalCellAlignment.Top ? NPOI.SS.UserModel.VerticalAlignment.Top : NPOI.SS.UserModel.VerticalAlignment.Center;
            style.WrapText = f.WrapText == ExcelDefaultableBoolean.True;
            style.IsLocked = f.Locked != ExcelDefaultableBoolean.False;
            style.BorderTop = Border(f.TopBorderStyle);
            style.BorderBottom = Border(f.BottomBorderStyle);
            style.BorderLeft = Border(f.LeftBorderStyle);
            style.BorderRight = Border(f.RightBorderStyle);
            if (f.FillPattern == FillPatternStyle.Solid)
            {
                style.FillPattern = FillPattern.SolidForeground;
                style.FillForegroundColor = ColorIndex(f.FillPatternForegroundColor);
            }
            if (!string.IsNullOrEmpty(f.FormatString)) style.DataFormat = book.CreateDataFormat().GetFormat(f.FormatString);
            styles.Add(key, style);
            return style;
        }

        private static BorderStyle Border(CellBorderLineStyle s)
        {
            return s == CellBorderLineStyle.Thin ? BorderStyle.Thin : BorderStyle.None;
        }

        private IFont Font(WorkbookFont f)
        {
            string key = f.Key;
            IFont font;
            if (fonts.TryGetValue(key, out font)) return font;
            font = book.CreateFont();
            font.IsBold = f.Bold == ExcelDefaultableBoolean.True;
            if (!f.Color.IsEmpty) font.Color = ColorIndex(f.Color);
            fonts.Add(key, font);
            return font;
        }

        /// <summary>
        /// BIFF8 files hold a palette of 56 colours: each new colour takes over a palette slot from the top down.
        /// </summary>
        private short ColorIndex(Color color)
        {
            if (color.IsEmpty) return HSSFColor.Automatic.Index;
            int argb = color.ToArgb();
            short index;
            if (colors.TryGetValue(argb, out index)) return index;
            HSSFPalette palette = book.GetCustomPalette();
            if (nextColor >= 0x0A)
            {
                index = nextColor--;
                palette.SetColorAtIndex(index, color.R, color.G, color.B);
            }
            else
            {
                index = palette.FindSimilarColor(color.R, color.G, color.B).Indexed;
            }
            colors.Add(argb, index);
            return index;
        }
    }

    internal static class NpoiReader
    {
        /// <summary>
        /// Only values, formula texts, comments, merged regions, sheet protection, the very hidden
        /// state and each cell's Locked and WrapText flags are read. Fonts, fills, borders,
        /// alignment, number formats and column widths are dropped, and DefaultColumnWidth stays
        /// 2048. Infragistics' Workbook.Load keeps them.
        /// </summary>
        internal static Workbook Read(IWorkbook book)
        {
            Workbook workbook = new Workbook();
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                ISheet sheet = book.GetSheetAt(i);
                Worksheet ws = workbook.Worksheets.Add(sheet.SheetName);
                ws.Protected = sheet.Protect;
                if (book.IsSheetVeryHidden(i)) ws.DisplayOptions.Visibility = WorksheetVisibility.StrongHidden;

                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null) continue;
                    foreach (ICell cell in row.Cells)
                    {
                        WorksheetCell c = ws.Rows[r].Cells[cell.ColumnIndex];
                        ReadValue(c, cell);
                        if (cell.CellComment != null && cell.CellComment.String != null)
                        {
                            c.Comment = new WorksheetCellComment();
                            c.Comment.Text = new FormattedString(cell.CellComment.String.String);
                        }
                        if (cell.CellStyle != null)
                        {
                            WorksheetCellFormat f = (WorksheetCellFormat)c.CellFormat;
                            f.Locked = cell.CellStyle.IsLocked ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False;
                            f.WrapText = cell.CellStyle.WrapText ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.Default;
                        }
                    }
                }

                for (int m = 0; m < sheet.NumMergedRegions; m++)
                {
                    CellRangeAddress a = sheet.GetMergedRegion(m);
                    ws.MergedCellsRegions.Add(a.FirstRow, a.FirstColumn, a.LastRow, a.LastColumn);
                }
            }
            return workbook;
        }

        private static void ReadValue(WorksheetCell c, ICell cell)
        {
            CellType type = cell.CellType;
            if (type == CellType.Formula)
            {
                c.Formula = new Formula(cell.CellFormula);
                type = cell.CachedFormulaResultType;
            }
            switch (type)
            {
                case CellType.String:
                    c.OwnValue = cell.StringCellValue;
                    break;
                case CellType.Numeric:
                    c.OwnValue = DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
                    break;
                case CellType.Boolean:
                    c.OwnValue = cell.BooleanCellValue;
                    break;
            }
        }
    }

    #endregion
}
