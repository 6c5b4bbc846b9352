/*
 * Handles the events of a report form that shows five energy-background tables on tabs, each with
 * a grid and a free-text documentation box. A tab's table is loaded only the first time it is
 * needed; a null grid DataSource marks "not loaded yet", and both the tab switch and the Excel
 * export use this check. The single txtDocBox is shared by all tabs: it is refilled on each tab
 * switch and saved back to whichever tab is selected when the button is clicked or the box loses
 * focus. The Excel export writes one worksheet per table and relies on the EndExport handler to
 * record the last written row in lastExportedRowNumber after each grid export, so that content can
 * be placed below it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.CellDataExportTools;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Excel;

namespace PRILANIX
{
    public partial class FormReportEnergyBackground : Form, ITranslatable
    {
        #region events

        /// <summary>
        /// Runs on every tab switch. On the first visit to a tab it loads and binds that tab's
        /// data; on every visit it raises that tab's legend and shows its documentation in the
        /// shared text box. Any failure while loading is reported in a message box rather than
        /// thrown, so the form stays open.
        /// </summary>
        private void tab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            try
            {
                if (e.Tab.Key == "ebt1")
                {
                    // A null DataSource means this tab was never loaded, so Initialize and
                    // FillData run once. Later visits reuse the bound table instead of querying
                    // again.
                    if (grid11.DataSource == null)
                    {
                        this.ebt1Table.Initialize();
                        this.ebt1Table.FillData();
                        grid11.DataSource = this.ebt1Table;
                    }
                    // Moves this tab's legend to the top of the z-order over the other legends.
                    legend1.BringToFront();
                    // Overwrites whatever the box held for the previous tab. Unsaved edits are
                    // handled by txtDocBox_Validating, not here.
                    txtDocBox.Text = this.ebt1Table.Documentation;
                }

                if (e.Tab.Key == "ebt2")
                {
                    if (grid12.DataSource == null)
                    {
                        // The second table has a companion memo table. Both are initialized and
                        // filled together, but only grid12's DataSource is checked, so grid12Memo
                        // is bound in the same step.
                        this.ebt2Table.Initialize();
                        this.ebt2MemoTable.Initialize();
                        this.ebt2Table.FillData();
                        this.ebt2MemoTable.FillMemoItems();
                        grid12.DataSource = this.ebt2Table;
                        grid12Memo.DataSource = this.ebt2MemoTable;
                    }
                    legend2.BringToFront();
                    txtDocBox.Text = this.ebt2Table.Documentation;
                }

                if (e.Tab.Key == "ebt3")
                {
                    if (grid13.DataSource == null)
                    {
                        this.ebt3Table.Initialize();
                        this.ebt3Table.FillData();
                        grid13.DataSource = this.ebt3Table;
                    }
                    legend3.BringToFront();
                    txtDocBox.Text = this.ebt3Table.Documentation;
                }

                if (e.Tab.Key == "ebt4")
                {
                    if (grid14.DataSource == null)
                    {
                        this.ebt4Table.Initialize();
                        this.ebt4Table.FillData();
                        grid14.DataSource = this.ebt4Table;
                    }
                    legend4.BringToFront();
                    txtDocBox.Text = this.ebt4Table.Documentation;
                }

                if (e.Tab.Key == "ebt5")
                {
                    if (grid15.DataSource == null)
                    {
                        // The reference approach is filled from the current inventory and country,
                        // and its DataTable, not the object itself, becomes the grid source.
                        refApp.FillData(ShrItems.CurrentInventory, ShrItems.Country);
                        grid15.DataSource = refApp.DataTable;
                    }
                    legend5.BringToFront();
                    txtDocBox.Text = refApp.Documentation;
                }
            }
            catch (Exception ex)
            {
                // A single catch covers all five branches, so a load failure on any tab produces
                // the same error text followed by the exception message.
                MessageBox.Show(string.Format("{0} {1}", getText(1326), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the text box into the selected tab's Documentation and persists it. Nothing
        /// happens when no tab is selected.
        /// </summary>
        private void btnSaveDoc_Click(object sender, EventArgs e)
        {
            if (tab.SelectedTab == null)
                return;
            try
            {
                switch (tab.SelectedTab.Key)
                {
                    case "ebt1":
                        // Documentation is assigned before SaveDocumentation, which saves the
                        // value just assigned.
                        ebt1Table.Documentation = txtDocBox.Text;
                        ebt1Table.SaveDocumentation();
                        break;

                    case "ebt2":
                        ebt2Table.Documentation = txtDocBox.Text;
                        ebt2Table.SaveDocumentation();
                        break;

                    case "ebt3":
                        ebt3Table.Documentation = txtDocBox.Text;
                        ebt3Table.SaveDocumentation();
                        break;

                    case "ebt4":
                        ebt4Table.Documentation = txtDocBox.Text;
                        ebt4Table.SaveDocumentation();
                        break;

                    // For the reference approach, only the in-memory Documentation is updated
                    // here; no save call is made in this branch.
                    case "ebt5":
                        refApp.Documentation = txtDocBox.Text;
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0} {1}", getText(1329), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs when focus leaves the documentation box. It finds the selected tab's stored text
        /// and report id, and if the box differs it asks whether to save. e.Cancel is never set, so
        /// focus always moves on, whichever answer is given.
        /// </summary>
        private void txtDocBox_Validating(object sender, CancelEventArgs e)
        {
            if (tab.SelectedTab == null)
                return;
            // With an unmatched tab key, tabCode stays -1 and originalText stays empty, so no save
            // case applies further down.
            short tabCode = -1;
            string originalText = "";
            switch (tab.SelectedTab.Key)
            {
                case "ebt1":
                    tabCode = this.ebt1Table.ReportId;
                    originalText = this.ebt1Table.Documentation;
                    break;
                case "ebt2":
                    tabCode = this.ebt2Table.ReportId;
                    originalText = this.ebt2Table.Documentation;
                    break;
                case "ebt3":
                    tabCode = this.ebt3Table.ReportId;
                    originalText = this.ebt3Table.Documentation;
                    break;
                case "ebt4":
                    tabCode = this.ebt4Table.ReportId;
                    originalText = this.ebt4Table.Documentation;
                    break;
                case "ebt5":
                    tabCode = this.refApp.ReportId;
                    originalText = this.refApp.Documentation;
                    break;
            }
            // compare text with original text variable
            if (txtDocBox.Text.Replace("'", "`") != originalText)
            {
                // The box is compared after replacing apostrophes with backticks. For example, the
                // text "it's" counts as unchanged when the stored documentation is "it`s", so text
                // stored in the backtick form does not trigger the prompt again.
                DialogResult dlgResult = MessageBox.Show(getText(1327), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dlgResult == DialogResult.Yes)
                {
                    try
                    {
                        // This switch selects the table by its ReportId rather than by the tab
                        // key. A tab is saved only when its table's ReportId is 1 to 5 and matches
                        // the case written for it.
                        switch (tabCode)
                        {
                            case 1:
                                ebt1Table.Documentation = txtDocBox.Text;
                                ebt1Table.SaveDocumentation();
                                break;
                            case 2:
                                ebt2Table.Documentation = txtDocBox.Text;
                                ebt2Table.SaveDocumentation();
                                break;

                            case 3:
                                ebt3Table.Documentation = txtDocBox.Text;
                                ebt3Table.SaveDocumentation();
                                break;

                            case 4:
                                ebt4Table.Documentation = txtDocBox.Text;
                                ebt4Table.SaveDocumentation();
                                break;

                            // As in the button handler, the reference approach only receives the
                            // new text in memory here.
                            case 5:
                                refApp.Documentation = txtDocBox.Text;
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Save failures are reported with the same message as in btnSaveDoc_Click,
                        // and the Validating event still completes.
                        MessageBox.Show(string.Format("{0} {1}", getText(1329), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        // btt1 Excel Export Event Handlers from http://community.infragistics.com/v/winforms/p/4391, accessed 05 August 2013

        private void btnExcel_Click(object sender, EventArgs e)
        {
            // Overwritten before any use; it holds the working row index as each sheet is built.
            int i = 1;
            try
            {
                // Display SaveFileDialog for Excel export. Methodology from http://msdn.microsoft.com/en-us/library/5ww3xf2c.aspx, extracted 20 August 2013
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = "xls";
                saveFileDialog.Filter = @"Excel files (*.xls)|*.xls";
                saveFileDialog.OverwritePrompt = true;
                // The dialog is limited to .xls and asks before overwriting an existing file.
                saveFileDialog.Title = getText(1362);

                // If setting is empty use Environment.SpecialFolder.Personal; otherwise, use the setting
                if (Properties.Settings.Default.InitialSaveFileDialogDirectory == "")
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                else
                    saveFileDialog.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;

                // If the user clicks cancel, exit without doing anything else
                DialogResult sourceDialogResult = saveFileDialog.ShowDialog(this);
                // Any result other than OK shows an information message and ends the export before
                // the cursor changes or a workbook is created.
                if (sourceDialogResult != DialogResult.OK)
                {
                    MessageBox.Show(getText(1331), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Save the source file's directory to the setting
                Properties.Settings.Default.InitialSaveFileDialogDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
                // The chosen folder is saved to settings, so the next export dialog opens there
                // instead of the Personal folder.
                Properties.Settings.Default.Save();

                // Show the wait cursor until the export is complete
                Cursor.Current = Cursors.WaitCursor;

                // This one variable is reused for the documentation box on each sheet.
                WorksheetMergedCellsRegion merged = null;

                // Create a new workbook
                Workbook workbook = new Workbook();

                // Create the export worksheet for the Table 1.1 report sheet
                string worksheetName = string.Format("{0} 1.1 1.A.1-1.A.2", LegendTable);
                // Excel does not allow worksheet names longer than 31 characters, so the localized
                // name is cut to that length. The same truncation is repeated in
                // excelExporter_BeginExport, and both must stay identical for that comparison to
                // match.
                worksheetName = (worksheetName.Length > 31) ? worksheetName.Substring(0, 31) : worksheetName;
                // Row 0 of each sheet holds the inventory-year heading in cell A1, which is why
                // each grid export below starts at row index 1.
                Worksheet wsReport = workbook.Worksheets.Add(worksheetName);

                //Start Adding Common Headings
                wsReport.GetCell("A1").Value = getText(91) + ": " + ShrItems.CurrentInventory.Year.ToString();
                //End Adding Common Headings

                // Enable table 1 data source
                if (grid11.DataSource == null)
                {
                    // The same lazy load as in the tab handler, so a table whose tab was never
                    // opened is still loaded before it is exported.
                    this.ebt1Table.Initialize();
                    this.ebt1Table.FillData();
                    grid11.DataSource = this.ebt1Table;
                }
                // Export the grid content starting on the first row
                excelExporter.Export(grid11, wsReport, 1, 0);

                // Start adding extra documentation box
                i = lastExportedRowNumber + 2;
                // lastExportedRowNumber was just set by excelExporter_EndExport during the Export
                // call. For example, if the grid ends at row 20, the heading goes on row 22,
                // leaving row 21 blank.
                wsReport.Rows[i].Cells[0].Value = getText(1333);
                wsReport.Rows[i].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                //Merged Cells
                merged = wsReport.MergedCellsRegions.Add(i + 1, 0, i + 10, 8);
                // The merged box spans the ten rows below the heading and columns 0 to 8 (A to I).
                // With the heading on row 22 it covers rows 23 to 32. Top alignment and wrapping
                // let long documentation text flow inside it.
                merged.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                merged.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.WrapText = ExcelDefaultableBoolean.True;
                merged.Value = ebt1Table.Documentation;
                //End adding Extra Documentation Box

                // To avoid invalid char error, just substring first 31 char fro report name 
                worksheetName = string.Format("{0} 1.2 1.A.3-1.A.5", LegendTable);
                // Each following sheet repeats the same pattern: truncated name, year heading,
                // lazy load, grid export, then a documentation box two rows below the grid.
                worksheetName = (worksheetName.Length > 31) ? worksheetName.Substring(0, 31) : worksheetName;
                wsReport = workbook.Worksheets.Add(worksheetName);

                //Start Adding Common Headings
                wsReport.GetCell("A1").Value = getText(91) + ": " + ShrItems.CurrentInventory.Year.ToString();
                //End Adding Common Headings
                // Enable table 12 datasource
                if (grid12.DataSource == null)
                {
                    this.ebt2Table.Initialize();
                    this.ebt2MemoTable.Initialize();
                    this.ebt2Table.FillData();
                    this.ebt2MemoTable.FillMemoItems();
                    grid12.DataSource = this.ebt2Table;
                    grid12Memo.DataSource = this.ebt2MemoTable;
                }

                // Export the grid content starting on the first row
                excelExporter.Export(grid12, wsReport, 1, 0);

                // Add Memo table
                i = lastExportedRowNumber + 1;
                // The memo legend is written on the last row the main grid reported, and the memo
                // grid is exported from the next row. If the main grid ends at row 15, the legend
                // is on row 15 and the memo export starts at row 16.
                wsReport.Rows[lastExportedRowNumber].Cells[0].Value = LegendMemoItems;  // Legend 6
                wsReport.Rows[lastExportedRowNumber].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                // Export the grid content starting on the first row
                excelExporter.Export(grid12Memo, wsReport, i, 0);

                // Start adding extra documentation box
                i = lastExportedRowNumber + 2;
                // Here lastExportedRowNumber comes from the memo grid export, so the box is placed
                // below the memo table rather than the main table.
                wsReport.Rows[i].Cells[0].Value = getText(1333);
                wsReport.Rows[i].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                //Merged Cells
                merged = wsReport.MergedCellsRegions.Add(i + 1, 0, i + 10, 8);
                merged.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                merged.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.WrapText = ExcelDefaultableBoolean.True;
                merged.Value = ebt2Table.Documentation;
                //End adding Extra Documentation Box

                // To avoid invalid char error, just substring first 31 char fro report name 
                worksheetName = string.Format("{0} 1.3 1.B", LegendTable);
                worksheetName = (worksheetName.Length > 31) ? worksheetName.Substring(0, 31) : worksheetName;
                wsReport = workbook.Worksheets.Add(worksheetName);

                //Start Adding Common Headings
                wsReport.GetCell("A1").Value = getText(91) + ": " + ShrItems.CurrentInventory.Year.ToString();
                //End Adding Common Headings

                // Enable table 13 datasource
                if (grid13.DataSource == null)
                {
                    this.ebt3Table.Initialize();
                    this.ebt3Table.FillData();
                    grid13.DataSource = this.ebt3Table;
                }

                // Export the grid content starting on the first row
                excelExporter.Export(grid13, wsReport, 1, 0);

                // Start adding extra documentation box
                i = lastExportedRowNumber + 2;
                wsReport.Rows[i].Cells[0].Value = getText(1333);
                wsReport.Rows[i].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                //Merged Cells
                merged = wsReport.MergedCellsRegions.Add(i + 1, 0, i + 10, 8);
                merged.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                merged.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.WrapText = ExcelDefaultableBoolean.True;
                merged.Value = ebt3Table.Documentation;
                //End adding Extra Documentation Box

                // To avoid invalid char error, just substring first 31 char fro report name 
                worksheetName = string.Format("{0} 1.4b 1.C - {1}", LegendTable, LegendOverview);
                // This name includes a second localized legend and is more likely to hit the
                // 31-character cut.
                worksheetName = (worksheetName.Length > 31) ? worksheetName.Substring(0, 31) : worksheetName;
                wsReport = workbook.Worksheets.Add(worksheetName);

                //Start Adding Common Headings
                wsReport.GetCell("A1").Value = getText(91) + ": " + ShrItems.CurrentInventory.Year.ToString();
                //End Adding Common Headings

                // Enable table 14 datasource
                if (grid14.DataSource == null)
                {
                    this.ebt4Table.Initialize();
                    this.ebt4Table.FillData();
                    grid14.DataSource = this.ebt4Table;
                }

                // Export the grid content starting on the first row
                excelExporter.Export(grid14, wsReport, 1, 0);

                // Start adding extra documentation box
                i = lastExportedRowNumber + 2;
                wsReport.Rows[i].Cells[0].Value = getText(1333);
                wsReport.Rows[i].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                //Merged Cells
                merged = wsReport.MergedCellsRegions.Add(i + 1, 0, i + 10, 8);
                merged.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                merged.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.WrapText = ExcelDefaultableBoolean.True;
                merged.Value = ebt4Table.Documentation;
                //End adding Extra Documentation Box

                // To avoid invalid char error, just substring first 31 char fro report name 
                worksheetName = string.Format("{0} 1.5 - {1}", LegendTable, LegendreferenceApprocah);
                // This is the name excelExporter_BeginExport looks for to switch the
                // reference-approach layout.
                worksheetName = (worksheetName.Length > 31) ? worksheetName.Substring(0, 31) : worksheetName;
                wsReport = workbook.Worksheets.Add(worksheetName);
                //Start Adding Common Headings
                wsReport.GetCell("A1").Value = (getText(91) + ": " + ShrItems.CurrentInventory.Year.ToString());
                //End Adding Common Headings
                // Enable table 15 datasource
                if (grid15.DataSource == null)
                {
                    // The reference approach is filled directly and bound through its DataTable,
                    // with no Initialize call.
                    refApp.FillData(ShrItems.CurrentInventory, ShrItems.Country);
                    grid15.DataSource = refApp.DataTable;
                }

                // Export the grid content starting on the first row
                excelExporter.Export(grid15, wsReport, 1, 0);

                // Start adding extra documentation box
                i = lastExportedRowNumber + 2;
                // The reference-approach grid uses the layout set by excelExporter_BeginExport,
                // and its last row still comes from EndExport, so the box follows the same rule.
                wsReport.Rows[i].Cells[0].Value = getText(1333);
                wsReport.Rows[i].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                //Merged Cells
                merged = wsReport.MergedCellsRegions.Add(i + 1, 0, i + 10, 8);
                merged.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                merged.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                merged.CellFormat.WrapText = ExcelDefaultableBoolean.True;
                merged.Value = refApp.Documentation;
                //End adding Extra Documentation Box

                workbook.Save(saveFileDialog.FileName);

                // Restore the current cursor
                Cursor.Current = Cursors.Default;

                // After a successful save, the user can open the file. Starting it through the
                // shell opens it with whatever application is registered for .xls.
                DialogResult result = MessageBox.Show(getText(1334), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                    new System.Diagnostics.Process { StartInfo = { FileName = saveFileDialog.FileName, UseShellExecute = true } }.Start();
            }
            catch (Exception ex)
            {
                // The cursor is reset here as well, because an exception skips the normal restore
                // after the save.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1335), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // If the worksheet is the reference approach sheet, initialize the excel layout
        // without a row layout
        private void excelExporter_BeginExport(object sender, BeginExportEventArgs e)
        {
            // Rebuilds the reference-approach sheet name with the same format and 31-character
            // truncation used in btnExcel_Click. Any change to either copy breaks the match.
            string worksheetName = string.Format("{0} 1.5 - {1}", LegendTable, LegendreferenceApprocah);
            worksheetName = (worksheetName.Length > 31) ? worksheetName.Substring(0, 31) : worksheetName;
            if (e.CurrentWorksheet.Name == worksheetName)
            {
                // Only this sheet's export layout is set with RowLayoutStyle.None; every other
                // sheet keeps the layout it already has.
                this.initializeLayout(e.Layout, RowLayoutStyle.None);
            }
        }

        private void excelExporter_EndExport(object sender, EndExportEventArgs e)
        {
            // Records the last row the exporter wrote. btnExcel_Click reads it immediately after
            // each Export call to place the next block, so this handler must stay attached to
            // excelExporter.
            lastExportedRowNumber = e.CurrentRowIndex;
        }
        #endregion

        /// <summary>
        /// Changing the decimal count re-applies formatting through AdjustDecimalPlaces.
        /// </summary>
        private void numDecimal_ValueChanged(object sender, EventArgs e)
        {
            AdjustDecimalPlaces();
        }

        /// <summary>
        /// Toggling strict decimals uses the same AdjustDecimalPlaces routine as the decimal count,
        /// so both controls are applied together.
        /// </summary>
        private void chkDecimalStrict_CheckedChanged(object sender, EventArgs e)
        {
            AdjustDecimalPlaces();
        }
    }
}
