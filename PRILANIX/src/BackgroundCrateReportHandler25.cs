/*
 * Builds a grid and Excel report of activity data and CO2, CH4 and N2O emissions per IPCC
 * category, working on a DataTable supplied to the constructor. InitializeDataSource empties that
 * table and gives it a fixed column schema. InitializeLayout and InitializeRow then present the
 * rows in one of two ways: a three-level grouped header in the grid, or flat columns for export.
 * CreateHeader writes the matching header block into an Excel worksheet. Rows flagged as
 * aggregated are drawn in computed-cell colours, and ComputeAggregatedValues gives them emission
 * totals by summing every non-aggregated row whose code lies below theirs in the IPCC category
 * tree.
 */
using System;
using System.Data;
using System.Drawing;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using PRILANIX.Properties;
using static PRILANIX.Managers;

namespace PRILANIX
{
    #region BackgroundCrateReportHandler25

    public class BackgroundCrateReportHandler25 : AbstractCrateReportHandler
    {
        #region Text

        /// <summary>
        /// Each label is fetched from getText on every read rather than cached. The same properties
        /// feed both the Excel header and the grid group captions, so the two use the same wording.
        /// </summary>
        private String Categories
        {
            get { return getText(481); }
        }

        private String CO2Equivalents
        {
            // The unit suffix "(Gg)" is appended directly, with no space before it.
            get { return getText(62) + "(Gg)"; }
        }

        private String OHGWithCF
        {
            get { return getText(482); }
        }

        private String OHGWithoutCF
        {
            get { return getText(483); }
        }

        private String MissingValue
        {
            get { return getText(166); }
        }

        private String ActivityData
        {
            get { return getText(551); }
        }

        private String Emissions
        {
            get { return getText(311); }
        }

        private String EmissionsWithAddLabel
        {
            // If Emissions reads "Emissions", this gives "Emissions (3)".
            get { return string.Format("{0} (3)", Emissions); }
        }

        private String ProdConsQuantity
        {
            get { return getText(552); }
        }

        private String Description
        {
            get { return string.Format("{0}", getText(542)); }
        }

        private String Quantity
        {
            get { return getText(553); }
        }

        private String Unit
        {
            get { return string.Format("{0}", getText(543)); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The table may be null; InitializeDataSource and CreateColumns4DataSource both return
        /// early in that case, so no schema is built. The 4 is passed on to the base constructor
        /// unchanged.
        /// </summary>
        public BackgroundCrateReportHandler25(String reportName, DataTable dataSource, Action loopMethod)
            : base(4, reportName, loopMethod)
        {
            DataSource = dataSource;
        }

        #endregion

        #region public

        public override String TabText 
        {
            get { return getText(1373); }    
        }
        
        /// <summary>
        /// CreateColumns4DataSource removes all rows and columns, so AcceptChanges leaves the
        /// rebuilt, empty table with no pending changes.
        /// </summary>
        public override void InitializeDataSource()
        {
            if (DataSource == null)
                return;
            CreateColumns4DataSource();
            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Writes a fixed four-row header over columns A to G. MergedCellsRegions.Add takes
        /// zero-based (firstRow, firstColumn, lastRow, lastColumn), so (1, 0, 3, 0) spans A2:A4.
        /// Row 1 holds the inventory year. Row 2 splits into activity data (B2:D2) and emissions
        /// (E2:G2). Row 3 holds the quantity label and one gas per column. Row 4 holds the leaf
        /// labels. This mirrors the group tree InitializeLayout builds for the grid.
        /// </summary>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion Mergedcell = null;
            WorksheetCell Cell = null;
            // The year comes from the shared current inventory, and this cell is written without
            // header formatting.
            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            Mergedcell = ws.MergedCellsRegions.Add(1, 0, 3, 0);
            UltraUtilities.SetCellFormat(Mergedcell.CellFormat, headerBackColor, headerForeColor);
            Mergedcell.Value = Categories;

            Mergedcell = ws.MergedCellsRegions.Add(1, 1, 1, 3);
            UltraUtilities.SetCellFormat(Mergedcell.CellFormat, headerBackColor, headerForeColor);
            Mergedcell.Value = ActivityData;

            Mergedcell = ws.MergedCellsRegions.Add(1, 4, 1, 6);
            UltraUtilities.SetCellFormat(Mergedcell.CellFormat, headerBackColor, headerForeColor);
            Mergedcell.Value = Emissions;

            Mergedcell = ws.MergedCellsRegions.Add(2, 1, 2, 3);
            UltraUtilities.SetCellFormat(Mergedcell.CellFormat, headerBackColor, headerForeColor);
            Mergedcell.Value =  ProdConsQuantity;

            // Each gas label sits alone in row 3, directly above its own "(Gg)" unit cell in row
            // 4.
            Mergedcell = ws.MergedCellsRegions.Add(2, 4, 2, 4);
            UltraUtilities.SetCellFormat(Mergedcell.CellFormat, headerBackColor, headerForeColor);
            Mergedcell.Value = "CO2";

            Mergedcell = ws.MergedCellsRegions.Add(2, 5, 2, 5);
            UltraUtilities.SetCellFormat(Mergedcell.CellFormat, headerBackColor, headerForeColor);
            Mergedcell.Value = "CH4";

            Mergedcell = ws.MergedCellsRegions.Add(2, 6, 2, 6);
            UltraUtilities.SetCellFormat(Mergedcell.CellFormat, headerBackColor, headerForeColor);
            Mergedcell.Value = "N2O";

            // Row 4 leaf labels are plain cells under the merged regions. B4 to D4 sit under the
            // quantity block, and E4 to G4 give the unit for each gas.
            Cell = ws.GetCell("B4");
            UltraUtilities.SetCellFormat(Cell.CellFormat, headerBackColor, headerForeColor);
            Cell.Value = Description;

            Cell = ws.GetCell("C4");
            UltraUtilities.SetCellFormat(Cell.CellFormat, headerBackColor, headerForeColor);
            Cell.Value = Quantity;

            Cell = ws.GetCell("D4");
            UltraUtilities.SetCellFormat(Cell.CellFormat, headerBackColor, headerForeColor);
            Cell.Value = Unit;

            Cell = ws.GetCell("E4");
            UltraUtilities.SetCellFormat(Cell.CellFormat, headerBackColor, headerForeColor);
            Cell.Value = "(Gg)";

            Cell = ws.GetCell("F4");
            UltraUtilities.SetCellFormat(Cell.CellFormat, headerBackColor, headerForeColor);
            Cell.Value = "(Gg)";

            Cell = ws.GetCell("G4");
            UltraUtilities.SetCellFormat(Cell.CellFormat, headerBackColor, headerForeColor);
            Cell.Value = "(Gg)";

        }

        /// <summary>
        /// Any initializationType other than "export" builds the grouped on-screen layout. "export"
        /// keeps flat columns and only sets formats and hidden flags.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e, String initializationType)
        {
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            if (initializationType != "export")
            {
                // Column headers are hidden, so the group captions built below are the only header
                // the user sees in the grid.
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;

                // Groups are added parent-first. Each child looks up its parent by key through
                // Groups[...] right after its own Add, so the parent must already exist at that
                // point.
                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", ActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", Emissions);
                // The resulting tree: grp0 > grpCategories > grpNone; grp1 (activity data) >
                // grpProdConsQuantity > description, quantity and unit groups; grp2 (emissions) >
                // one group per gas > its "(Gg)" group. Every data column hangs under a leaf of
                // this tree.
                UltraGridGroup xx = null;
                
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpProdConsQuantity", ProdConsQuantity);
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpCO2", "CO2");
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4");
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O");
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                }
                {
                    // grpNone has an empty caption and gives the category column a third header
                    // level. This lets its header stack match the three-level activity and
                    // emissions headers.
                    xx = e.Layout.Bands[0].Groups.Add("grpNone", "");
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpDescription", Description);
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpQuantity", Quantity);
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpUnit", Unit);
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpEmCO2", "(Gg)");
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpEmCH4", "(Gg)");
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
                }
                {
                    xx = e.Layout.Bands[0].Groups.Add("grpEmN2O", "(Gg)");
                    xx.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
                }
            }

            // category
            if (initializationType != "export")
            {
                // Columns are attached to leaf groups only in grouped mode. In export these groups
                // were never created, so the lookup is skipped there too.
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNone"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
            }

            // description
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["description"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDescription"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["description"], Color.Silver, 10, 200);
            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["description"], Color.Silver, 200, 200);
            }
            // Long descriptions are cut with an ellipsis rather than wrapped, whatever width the
            // mode above set.
            e.Layout.Bands[0].Columns["description"].CellAppearance.TextTrimming = TextTrimming.EllipsisCharacter;

            // quantity
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["quantity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpQuantity"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["quantity"], Color.Silver, 70, HAlign.Right);

            // unit
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["unit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpUnit"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["unit"], Color.Silver, 40, 60, HAlign.Center);

            // em_co2
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_co2"], Color.Silver, 70, HAlign.Right);

            // em_ch4
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCH4"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_ch4"], Color.Silver, 70, HAlign.Right);

            // em_n2o
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmN2O"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_n2o"], Color.Silver, 70, HAlign.Right);

            // These bookkeeping columns stay in the table for row styling and aggregation but are
            // never displayed.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_n2o"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_n2o"].Hidden = true;

            if (initializationType != "export")
            {
                ApplyStyleToGrid(e.Layout.Grid, null);
                // The three stacked category groups get a fixed label height of 30. Because their
                // captions are empty or short, the category header would otherwise not match the
                // taller header blocks beside it.
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpNone"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
            }
        }
        #endregion
        #region privatie
        /// <summary>
        /// Runs per grid row. It sets bold for top-level categories, computed styling for
        /// aggregated rows, cell enabling for the others, and red highlighting for text quantities.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            // The list object is the bound DataRowView, so writes through dataRow.Row change the
            // DataTable itself and not just the grid cell.
            DataRowView dataRow = (DataRowView)e.Row.ListObject;

            // Categories at level 0 or 1 get a bold name.
            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            // Aggregated rows take their colours from ApplyStyleToCell, the same style
            // ApplyStyleToGrid reapplies later.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                ApplyStyleToCell(e.Row.Cells["description"]);
                e.Row.Cells["description"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["quantity"]);
                e.Row.Cells["quantity"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["unit"]);
                e.Row.Cells["unit"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["em_co2"]);
                e.Row.Cells["em_co2"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["em_ch4"]);
                e.Row.Cells["em_ch4"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["em_n2o"]);
                e.Row.Cells["em_n2o"].Activation = Activation.AllowEdit;
            }
            else
            {
                EnableCell(e.Row.Cells["description"]);
                EnableCell(e.Row.Cells["quantity"]);
                EnableCell(e.Row.Cells["unit"]);
                EnableCell(e.Row.Cells["em_co2"]);
                EnableCell(e.Row.Cells["em_ch4"]);
                EnableCell(e.Row.Cells["em_n2o"]);

                // ApplyNKToolTip returns either a value to store or null. With null, the ?? writes
                // back the current value, so the cell is left as it was.
                dataRow.Row["em_co2"] = ApplyNKToolTip(e.Row, "em_co2", "e_nk_co2") ?? dataRow.Row["em_co2"];
                dataRow.Row["em_ch4"] = ApplyNKToolTip(e.Row, "em_ch4", "e_nk_ch4") ?? dataRow.Row["em_ch4"];
                dataRow.Row["em_n2o"] = ApplyNKToolTip(e.Row, "em_n2o", "e_nk_n2o") ?? dataRow.Row["em_n2o"];
            }

            // The quantity column is typed Object, so it can hold a number or text. Any text value
            // is shown red and bold.
            if (e.Row.Cells["quantity"].Value is String)
            {
                e.Row.Cells["quantity"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["quantity"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
        }

        /// <summary>
        /// ComputeAggregatedValue4Row never reads from aggregated rows, so the order of this loop
        /// does not affect results. Nested aggregates also never add each other's totals.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                if ((Boolean)DataSource.Rows[i]["aggregated"])
                {
                    // Each emission cell of the aggregated row goes through setDefaultValue before
                    // its children's values are added to it.
                    setDefaultValue(DataSource.Rows[i], "em_co2");
                    setDefaultValue(DataSource.Rows[i], "em_ch4");
                    setDefaultValue(DataSource.Rows[i], "em_n2o");
                    // ipcc_code is cast straight to string, so the aggregated row is expected to
                    // carry a code.
                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }
        public override void SaveChanges()
        {
        }

        /// <summary>
        /// Only the four numeric columns receive the format string; category, description and unit
        /// keep their own.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, String format)
        {
            columnsCollection["quantity"].Format = format;
            columnsCollection["em_co2"].Format = format;
            columnsCollection["em_ch4"].Format = format;
            columnsCollection["em_n2o"].Format = format;
        }

        /// <summary>
        /// Called from InitializeLayout with null args. It takes an AppPreferencesChangedEventArgs,
        /// so it can serve as a preferences-changed handler. The general grid style is applied
        /// first, and computed-cell colours are then set again on aggregated rows.
        /// </summary>
        public override void ApplyStyleToGrid(Object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            // Returns after the general styling if sender is not an UltraGrid or the grid has no
            // data source. Only the top-level rows in grid.Rows are visited.
            if (!(sender is UltraGrid))
                return;

            UltraGrid grid = (UltraGrid)sender;

            if (grid.DataSource == null)
                return;
            foreach (UltraGridRow row in grid.Rows)
            {
                if ((Boolean)row.Cells["aggregated"].Value)
                {
                    ApplyStyleToCell(row.Cells["description"]);
                    ApplyStyleToCell(row.Cells["quantity"]);
                    ApplyStyleToCell(row.Cells["unit"]);
                    ApplyStyleToCell(row.Cells["em_co2"]);
                    ApplyStyleToCell(row.Cells["em_ch4"]);
                    ApplyStyleToCell(row.Cells["em_n2o"]);
                }
            }
        }

        /// <summary>
        /// Text colour, both background colours and the gradient style all come from the user
        /// settings, so a settings change takes effect on the next call.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;
        }

        /// <summary>
        /// Rows are cleared before columns, and the schema is rebuilt from scratch on each call.
        /// quantity and em_* are typed Object so a cell can hold either a number, which sum adds,
        /// or a string, which sum skips. Captions are fixed English strings, unlike the getText
        /// labels used in headers.
        /// </summary>
        private void CreateColumns4DataSource()
        {
            if (DataSource == null)
                return;
            DataSource.Clear();
            DataSource.Columns.Clear();
            DataColumn Column = null;
            Column = new DataColumn("category", Type.GetType("System.String"));
            Column.Caption = "Categories";
            // category is the only column that rejects DBNull, so every row must carry a category
            // name.
            Column.AllowDBNull = false;
            DataSource.Columns.Add(Column);
            Column = new DataColumn("description", Type.GetType("System.String"));
            Column.Caption = "Description";
            DataSource.Columns.Add(Column);
            Column = new DataColumn("quantity", Type.GetType("System.Object"));
            Column.Caption = "Quantity";
            DataSource.Columns.Add(Column);
            Column = new DataColumn("unit", Type.GetType("System.String"));
            Column.Caption = "Unit";
            DataSource.Columns.Add(Column);
            Column = new DataColumn("em_co2", Type.GetType("System.Object"));
            Column.Caption = "Emissions";
            DataSource.Columns.Add(Column);
            Column = new DataColumn("em_ch4", Type.GetType("System.Object"));
            Column.Caption = "Emissions";
            DataSource.Columns.Add(Column);
            Column = new DataColumn("em_n2o", Type.GetType("System.Object"));
            Column.Caption = "Emissions";
            DataSource.Columns.Add(Column);
            Column = new DataColumn("e_nk_co2", Type.GetType("System.String"));
            DataSource.Columns.Add(Column);
            Column = new DataColumn("e_nk_ch4", Type.GetType("System.String"));
            DataSource.Columns.Add(Column);
            Column = new DataColumn("e_nk_n2o", Type.GetType("System.String"));
            DataSource.Columns.Add(Column);
            // The a_nk_* columns default to an empty string, so new rows get "" rather than
            // DBNull. The e_nk_* columns have no default.
            Column = new DataColumn("a_nk_co2", Type.GetType("System.String"));
            Column.DefaultValue = string.Empty;
            DataSource.Columns.Add(Column);
            Column = new DataColumn("a_nk_ch4", Type.GetType("System.String"));
            Column.DefaultValue = string.Empty;
            DataSource.Columns.Add(Column);
            Column = new DataColumn("a_nk_n2o", Type.GetType("System.String"));
            Column.DefaultValue = string.Empty;
            DataSource.Columns.Add(Column);
            Column = new DataColumn("ipcc_code", Type.GetType("System.String"));
            DataSource.Columns.Add(Column);
            Column = new DataColumn("ipcc_level", Type.GetType("System.Int32"));
            DataSource.Columns.Add(Column);
            Column = new DataColumn("aggregated", Type.GetType("System.Boolean"));
            DataSource.Columns.Add(Column);
        }

        /// <summary>
        /// Scans the whole table for one aggregated row and adds each non-aggregated row whose code
        /// isChild finds below aggIpccCode. When called from ComputeAggregatedValues, the work is
        /// rows × rows, with a category-tree search for each candidate.
        /// </summary>
        public void ComputeAggregatedValue4Row(String aggIpccCode, DataRow aggRow)
        {
            DataRow slaveRow;
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                slaveRow = DataSource.Rows[i];
                // Aggregated rows are skipped as sources, so totals are built only from leaf rows.
                if (!(Boolean)slaveRow["aggregated"])
                    if (isChild(aggIpccCode, (String)slaveRow["ipcc_code"]))
                    {
                        sum(aggRow, slaveRow, "em_co2");
                        sum(aggRow, slaveRow, "em_ch4");
                        sum(aggRow, slaveRow, "em_n2o");
                    }
            }
        }

        /// <summary>
        /// Adds addRow's value to aggRow, treating a DBNull total as 0. DBNull and string values in
        /// addRow are ignored. Example: total DBNull plus 1.5 gives 1.5; plus 2 gives 3.5; plus "x"
        /// leaves 3.5. The stored total is always a double.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, String columnName)
        {
            if (addRow[columnName] != DBNull.Value)
                if (addRow[columnName] is String)
                {
                    // do nothing
                }
                else
                    aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? 0 : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
        }

        /// <summary>
        /// Searches the category tree downward from ipccParentCode. The items GetItems returns for
        /// a code are treated as its direct subcategories. A branch is followed only if the child
        /// code contains that item's code as a substring, and an exact match returns true. Example:
        /// parent "1.A", items "1.A.1" and "1.A.2", child "1.A.1.a": "1.A.1" is contained, so the
        /// search recurses into it, and a match among its items returns true.
        /// </summary>
        private bool isChild(String ipccParentCode, String ipccChildCode)
        {
            // The else below belongs to the inner Equals test: a contained but unequal code leads
            // to recursion, and a non-contained code is passed over.
            foreach (IpccCategory ipcccat in MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
                if (ipccChildCode.Contains(ipcccat.IpccCode))
                    if (ipccChildCode.Equals(ipcccat.IpccCode))
                        return true;
                    else
                        if (isChild(ipcccat.IpccCode, ipccChildCode))
                            return true;
            // Returns false when no item at this level matches or leads to a match, including when
            // the parent has no items.
            return false;
        }
        #endregion
    }
    #endregion
}
