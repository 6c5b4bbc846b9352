/*
 * Builds Infragistics Excel worksheets in which each column has a bold, locked header cell whose
 * comment records what fills the column. The comment holds either a data column name or a formula
 * starting with "=". GetColumnName and IsCalculatedCell read that comment back to tell data
 * columns from calculated ones. ResolveFormula turns a formula template into a formula for one
 * row. The other helpers lock cells, widen columns and write a red footer line.
 */
using System;
using System.Drawing;
using Infragistics.Excel;

namespace PRILANIX
{
    public sealed class ExcelUtilities
    {
        public static class ColumnProperties
        {
            public static String EXPORTABLE = "exportable";
        }

        /// <summary>
        /// Solid fill marks the cell visibly as read-only. In Excel the Locked flag only takes
        /// effect once the sheet is protected.
        /// </summary>
        public static void LockCell(WorksheetCell cell, Color color) 
        {
            cell.CellFormat.FillPattern             = FillPatternStyle.Solid;
            cell.CellFormat.FillPatternForegroundColor   = color;
            cell.CellFormat.Locked                  = ExcelDefaultableBoolean.True;
        }

        /// <summary>
        /// Uses light gray as the default lock colour.
        /// </summary>
        public static void LockCell(WorksheetCell cell) 
        {
            LockCell(cell, Color.LightGray);
        }

        /// <summary>
        /// Puts the header in row 0, the row that GetColumnName and IsCalculatedCell read by
        /// default.
        /// </summary>
        public static WorksheetCell AddDataColumn(Worksheet sheet, int colIndex, String caption, String columnName)
        {
            return AddDataColumn(sheet, 0, colIndex, caption, columnName);
        }
        /// <summary>
        /// The column name goes into the cell comment so that later code can map the sheet column
        /// back to its data field.
        /// </summary>
        public static WorksheetCell AddDataColumn(Worksheet sheet, int rowIndex, int colIndex, String caption, String columnName)
        {
            WorksheetCell cell        = sheet.Rows[rowIndex].Cells[colIndex];
            cell.Value                = caption;
            cell.Comment              = new WorksheetCellComment();
            cell.Comment.Text         = new FormattedString(columnName);
            cell.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

            cell.CellFormat.FillPattern                  = FillPatternStyle.Solid;
            cell.CellFormat.FillPatternForegroundColor   = Color.DarkGray;            
            cell.CellFormat.Locked                       = ExcelDefaultableBoolean.True;
            cell.CellFormat.WrapText                     = ExcelDefaultableBoolean.True;
            
            cell.CellFormat.VerticalAlignment            = VerticalCellAlignment.Top;
            cell.CellFormat.BottomBorderStyle            = CellBorderLineStyle.Thin;
            cell.CellFormat.RightBorderStyle             = CellBorderLineStyle.Thin;

            return cell;
        }

        /// <summary>
        /// Stores the formula template in the header comment. It must start with "=" for
        /// IsCalculatedCell to treat the column as calculated.
        /// </summary>
        public static WorksheetCell AddCalculatedColumn(Worksheet sheet, int colIndex, String caption, String formula)
        {
            WorksheetCell cell              = sheet.Rows[0].Cells[colIndex];
            cell.Value                      = caption;
            cell.Comment                    = new WorksheetCellComment();
            cell.Comment.Text               = new FormattedString(formula);
            cell.CellFormat.Font.Bold       = ExcelDefaultableBoolean.True;

            cell.CellFormat.FillPattern                  = FillPatternStyle.Solid;
            cell.CellFormat.FillPatternForegroundColor   = Color.DarkGray;
            cell.CellFormat.Locked                       = ExcelDefaultableBoolean.True;
            cell.CellFormat.WrapText                     = ExcelDefaultableBoolean.True;
            cell.CellFormat.VerticalAlignment            = VerticalCellAlignment.Top;

            cell.CellFormat.BottomBorderStyle            = CellBorderLineStyle.Thin;
            cell.CellFormat.RightBorderStyle             = CellBorderLineStyle.Thin;

            return cell;
        }

        /// <summary>
        /// Replaces every "[R]" with the row number, so "=A[R]*B[R]" with rowIndex 5 gives
        /// "=A5*B5".
        /// </summary>
        public static String ResolveFormula(String rawFormula, int rowIndex)
        {
            String result = rawFormula.Replace("[R]", rowIndex.ToString());

            return result;
        }

        /// <summary>
        /// Only widens the column, never narrows it. Widths are in 1/256 of a character, and a
        /// width of -1 is treated as unset, so the sheet default is used. For a 20-character value,
        /// 20*256=5120; if that exceeds the current width, the column becomes (20+3)*256=5888. A
        /// null value changes nothing.
        /// </summary>
        public static void AdjustCellWidth(WorksheetCell cell)
        {
            if (cell.Value != null)
            {
                Worksheet sheet    =  cell.Worksheet;
                int       maxWidth = (sheet.Columns[cell.ColumnIndex].Width == -1) ? sheet.DefaultColumnWidth : sheet.Columns[cell.ColumnIndex].Width;

                if (cell.Value.ToString().Length * 256 > maxWidth)
                {
                    sheet.Columns[cell.ColumnIndex].Width = (cell.Value.ToString().Length + 3) * 256;
                }
            }
        }

        public static String GetColumnName(WorksheetCell cell)
        {
            return GetColumnName(cell, 0);
        }
        /// <summary>
        /// Reads the comment of the header cell in the given row of the same column. It returns
        /// null when there is no comment text.
        /// </summary>
        public static String GetColumnName(WorksheetCell cell, int rowIndex)
        {
            WorksheetCell cl = cell.Worksheet.Rows[rowIndex].Cells[cell.ColumnIndex];

            if (!cl.HasComment || cl.Comment.Text == null)                
            {
                return null;
            }

            return cl.Comment.Text.ToString();
        }

        /// <summary>
        /// A name beginning with "=" marks a formula column.
        /// </summary>
        public static Boolean IsCalculatedCell(String colName)
        {
            return (colName != null) && colName.StartsWith("=");
        }
        /// <summary>
        /// Checks the row 0 header of the cell's column, whatever row the cell itself is in. It
        /// returns false for a null cell or a header without a comment.
        /// </summary>
        public static Boolean IsCalculatedCell(WorksheetCell cell)
        {
            if (cell == null)
            {
                return false;
            }

            WorksheetCell cl = cell.Worksheet.Rows[0].Cells[cell.ColumnIndex];

            if (!cl.HasComment || cl.Comment.Text == null)
            {
                return false;
            }

            return IsCalculatedCell(cl.Comment.Text.ToString());
        }

        /// <summary>
        /// Writes the message in column 0 of the given row, in bold red.
        /// </summary>
        public static void InsertFooterNote(Worksheet sheet, int rowIndex, String message)
        {
            WorksheetCell cell              = sheet.Rows[rowIndex].Cells[0];
            cell.Value                      = message;
            cell.CellFormat.Font.Bold       = ExcelDefaultableBoolean.True;
            cell.CellFormat.Font.Color      = Color.Red;
        }
    }
}
