// Stand-in for the Infragistics grid-to-Excel exporter, written from this project's callers only.
// It writes the visible columns and rows of a grid's first band into an Infragistics.Excel worksheet.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Infragistics.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    #region Event args and delegates

    public class BeginExportEventArgs : EventArgs
    {
        public BeginExportEventArgs(UltraGridLayout layout, Worksheet worksheet)
        {
            Layout = layout;
            CurrentWorksheet = worksheet;
        }

        public UltraGridLayout Layout { get; private set; }
        public Worksheet CurrentWorksheet { get; private set; }
    }

    public class EndExportEventArgs : EventArgs
    {
        public EndExportEventArgs(int currentRowIndex)
        {
            CurrentRowIndex = currentRowIndex;
        }

        /// <summary>The index of the last worksheet row the export wrote.</summary>
        public int CurrentRowIndex { get; private set; }
    }

    public class HeaderRowExportingEventArgs : CancelEventArgs
    {
        public HeaderRowExportingEventArgs()
        {
        }
    }

    public delegate void BeginExportEventHandler(object sender, BeginExportEventArgs e);

    public delegate void EndExportEventHandler(object sender, EndExportEventArgs e);

    public delegate void HeaderRowExportingEventHandler(object sender, HeaderRowExportingEventArgs e);

    #endregion

    /// <summary>
    /// Writes a grid into a worksheet: group captions and column headers (unless HeaderRowExporting cancels them),
    /// then one worksheet row per visible grid row (and group-by row), with the cell values, their bold and the columns' number formats, and a row of summaries.
    /// </summary>
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter()
        {
        }

        public UltraGridExcelExporter(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        public event BeginExportEventHandler BeginExport;
        public event EndExportEventHandler EndExport;
        public event HeaderRowExportingEventHandler HeaderRowExporting;

        public Worksheet Export(UltraGrid grid, Worksheet worksheet)
        {
            return Export(grid, worksheet, 0, 0);
        }

        public Worksheet Export(UltraGrid grid, Worksheet worksheet, int startRow, int startColumn)
        {
            // The export works on its own copy of the layout: what its handlers change stays off the grid on screen.
            UltraGridLayout layout = grid.DisplayLayout.Clone();
            if (BeginExport != null) BeginExport(this, new BeginExportEventArgs(layout, worksheet));

            int row = startRow;
            if (layout.Bands.Count > 0)
            {
                UltraGridBand band = layout.Bands[0];
                List<UltraGridColumn> columns = band.ShownColumns();

                HeaderRowExportingEventArgs header = new HeaderRowExportingEventArgs();
                if (HeaderRowExporting != null) HeaderRowExporting(this, header);
                if (!header.Cancel)
                {
                    if (WriteGroupHeaders(worksheet, band, columns, row, startColumn)) row++;
                    for (int c = 0; c < columns.Count; c++)
                    {
                        WorksheetCell cell = worksheet.Rows[row].Cells[startColumn + c];
                        cell.Value = Caption(columns[c]);
                        HeaderFormat(cell.CellFormat);
                    }
                    row++;
                }

                foreach (UltraGridRow gridRow in grid.Rows.GetRowsWithGroupByRows())
                {
                    if (gridRow.Hidden) continue;
                    // A group-by row: its description in the first column, its rows' summaries under their columns.
                    UltraGridGroupByRow group = gridRow as UltraGridGroupByRow;
                    for (int c = 0; c < columns.Count; c++)
                    {
                        WorksheetCell cell = worksheet.Rows[row].Cells[startColumn + c];
                        SummarySettings summary = group == null ? null : band.GroupBySummaryAt(columns[c]);
                        if (group == null)
                        {
                            UltraGridCell gridCell = gridRow.Cells[columns[c].Key];
                            cell.Value = ExcelValue(gridCell.Value);
                            // A cell shown bold is bold in the sheet.
                            if (gridCell.HasAppearance && gridCell.Appearance.FontData.Bold == DefaultableBoolean.True)
                                cell.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                        }
                        else
                            cell.Value = c == 0 ? group.Description : summary == null ? null : ExcelValue(summary.GetValue(grid.Rows, group.GroupedRows));
                        cell.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                        cell.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                        cell.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                        cell.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                        if (!string.IsNullOrEmpty(columns[c].Format)) cell.CellFormat.FormatString = columns[c].Format;
                    }
                    row++;
                }

                if (WriteSummaries(worksheet, grid, band, columns, row, startColumn)) row++;
            }

            if (EndExport != null) EndExport(this, new EndExportEventArgs(row - 1));
            return worksheet;
        }

        /// <summary>Writes the band's summaries in one row under their columns (the footer caption in the first column); false when there are none.</summary>
        private static bool WriteSummaries(Worksheet worksheet, UltraGrid grid, UltraGridBand band, List<UltraGridColumn> columns, int row, int startColumn)
        {
            if (band.Summaries.Count == 0) return false;
            for (int c = 0; c < columns.Count; c++)
            {
                WorksheetCell cell = worksheet.Rows[row].Cells[startColumn + c];
                object value = null;
                foreach (SummarySettings summary in band.Summaries)
                {
                    if ((summary.SummaryPositionColumn ?? summary.SourceColumn) != columns[c]) continue;
                    value = ExcelValue(summary.GetValue(grid.Rows));
                    break;
                }
                cell.Value = value ?? (c == 0 ? band.SummaryFooterCaption : null);
                cell.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                cell.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                cell.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                cell.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                cell.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                if (!string.IsNullOrEmpty(columns[c].Format)) cell.CellFormat.FormatString = columns[c].Format;
            }
            return true;
        }

        /// <summary>Writes one row of group captions, each merged over its adjacent columns; false when no column has a group.</summary>
        private static bool WriteGroupHeaders(Worksheet worksheet, UltraGridBand band, List<UltraGridColumn> columns, int row, int startColumn)
        {
            if (!columns.Exists(c => Group(c) != null)) return false;
            int first = 0;
            while (first < columns.Count)
            {
                UltraGridGroup group = Group(columns[first]);
                int last = first;
                while (last + 1 < columns.Count && Group(columns[last + 1]) == group) last++;
                string caption = group == null ? string.Empty : (group.Header.Caption ?? group.Key);
                if (last > first)
                {
                    WorksheetMergedCellsRegion region = worksheet.MergedCellsRegions.Add(row, startColumn + first, row, startColumn + last);
                    region.Value = caption;
                    HeaderFormat(region.CellFormat);
                }
                else
                {
                    WorksheetCell cell = worksheet.Rows[row].Cells[startColumn + first];
                    cell.Value = caption;
                    HeaderFormat(cell.CellFormat);
                }
                first = last + 1;
            }
            return true;
        }

        /// <summary>The group a column shows under: its row layout parent group, else its group.</summary>
        private static UltraGridGroup Group(UltraGridColumn column)
        {
            return column.RowLayoutColumnInfo.ParentGroup ?? column.Group;
        }

        private static string Caption(UltraGridColumn column)
        {
            return column.Header.Caption ?? column.Key;
        }

        private static void HeaderFormat(IWorksheetCellFormat format)
        {
            format.Font.Bold = ExcelDefaultableBoolean.True;
            format.WrapText = ExcelDefaultableBoolean.True;
            format.Alignment = HorizontalCellAlignment.Center;
            format.VerticalAlignment = VerticalCellAlignment.Center;
            format.TopBorderStyle = CellBorderLineStyle.Thin;
            format.BottomBorderStyle = CellBorderLineStyle.Thin;
            format.LeftBorderStyle = CellBorderLineStyle.Thin;
            format.RightBorderStyle = CellBorderLineStyle.Thin;
        }

        /// <summary>Numbers stay numbers, null and DBNull leave the cell empty, anything else is written as text.</summary>
        private static object ExcelValue(object value)
        {
            if (value == null || value is DBNull) return null;
            if (value is string || value is bool || value is DateTime) return value;
            if (value is IConvertible && value.GetType().IsPrimitive || value is decimal)
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }
}
