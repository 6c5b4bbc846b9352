/*
 * Builds and formats a report sheet listing, per category, limestone and dolomite amounts, their
 * total and CO2 emissions, kept in a DataTable whose rows also carry a category code, a level and
 * an aggregated flag. InitializeDataSource rebuilds the table schema, which empties it. Once rows
 * are present, ComputeAggregatedValues fills each aggregated row by summing the non-aggregated
 * rows whose code begins with its own. For the on-screen grid, InitializeLayout builds a two-tier
 * header of groups and InitializeRow styles each row; CreateHeader writes the same two-tier header
 * into an Excel worksheet. Aggregated rows appear read-only in the computed-cell colours, and
 * amount cells holding text appear in bold red and are left out of the sums.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinTree;

namespace PRILANIX
{
    class BackgroundAFOLUCrateReportHandler35 : AbstractCrateReportHandler
    {
        #region DataSource's column names

        /// <summary>
        /// Column keys shared by the schema, the grid layout, row styling, number formatting and
        /// aggregation, so renaming one here renames it everywhere in the class; category, em_co2
        /// and the hidden columns are written as literals instead and must be changed at each use.
        /// </summary>
        private const string AMOUNT_LIMESTONE = "amount_limestone";
        private const string AMOUNT_DOLOMITE = "amount_dolomite";
        private const string AMOUNT_TOTAL = "amount_total";
        #endregion

        #region Texts for display

        /// <summary>
        /// Each text property calls getText on every read instead of caching the result.
        /// </summary>
        private string Categories { get { return this.getText(481); } }
        private string MissingValue { get { return this.getText(166); } }

        private string ActivityData { get { return this.getText(551); } }
        private string Emissions { get { return this.getText(311); } }
        private string EmissionsWithAddLabel
        {
            get
            {
                return string.Format("{0} (3)", this.Emissions);
            }
        }

        private string LegendAmount
        {
            get { return string.Format("{0} ({1})", this.getText(897), this.getText(896)); }
        }
        /// <summary>
        /// The limestone and dolomite legends add a chemical formula after the looked-up name and
        /// end with unit text 896. CreateHeader and InitializeLayout both read these properties, so
        /// the Excel captions and the grid group captions stay identical.
        /// </summary>
        private string LegendLimestone
        {
            get { return string.Format("{0} CaCO3 ({1})", this.getText(829), this.getText(896)); }
        }
        private string LegendDolomite
        {
            get { return string.Format("{0} CaMg(CO3)2 ({1})", this.getText(830), this.getText(896)); }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Passes 3, the report name and the callback to the base constructor and keeps the given
        /// table as DataSource. The table's columns are replaced only when InitializeDataSource
        /// runs.
        /// </summary>
        public BackgroundAFOLUCrateReportHandler35(string reportName, DataTable dataSource, Action loopMethod)
            : base(3, reportName, loopMethod)
        {
            this.DataSource = dataSource;
        }
        #endregion

        #region implementation of TabText

        public override string TabText { get { return this.getText(1367); } }
        #endregion

        #region implementation of InitializeDataSource

        /// <summary>
        /// A null DataSource is left untouched. Otherwise the schema rebuild drops all rows, and
        /// AcceptChanges then marks the emptied table as unchanged, so the rebuild itself is not
        /// left as pending edits.
        /// </summary>
        public override void InitializeDataSource()
        {
            if (this.DataSource == null) return;

            this.CreateColumns4DataSource();

            this.DataSource.AcceptChanges();
        }
        #endregion


        #region implementation of CreateHeader

        /// <summary>
        /// Writes the inventory year into A1 and a two-row header below it. Regions take zero-based
        /// (firstRow, firstColumn, lastRow, lastColumn), so row 1 is the sheet's second row. The
        /// category caption spans rows 1 and 2 of column 0. Activity data spans columns 1 to 3,
        /// above the limestone, dolomite and total captions, and emissions sits over column 4,
        /// above the CO2 caption. This order mirrors the schema order: category, limestone,
        /// dolomite, total, em_co2.
        /// </summary>
        public override void CreateHeader(Infragistics.Excel.Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            ws.GetCell("A1").Value = this.getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            WorksheetMergedCellsRegion cell = null;
            cell = ws.MergedCellsRegions.Add(1, 0, 2, 0); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.Categories;
            cell = ws.MergedCellsRegions.Add(1, 1, 1, 3); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.ActivityData;
            cell = ws.MergedCellsRegions.Add(1, 4, 1, 4); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.Emissions;

            cell = ws.MergedCellsRegions.Add(2, 1, 2, 1); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.LegendLimestone;
            cell = ws.MergedCellsRegions.Add(2, 2, 2, 2); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.LegendDolomite;
            cell = ws.MergedCellsRegions.Add(2, 3, 2, 3); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.LegendAmount;
            cell = ws.MergedCellsRegions.Add(2, 4, 2, 4); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = "CO2 (Gg)";
        } 
        #endregion
        
        #region implementation of InitializeLayout

        /// <summary>
        /// Sets shared grid behaviour first. Unless initializationType is "export", it then hides
        /// the column headers and builds three top groups (blank, activity data, emissions) with
        /// child groups whose captions stand in for the headers, mirroring the Excel header. Export
        /// mode creates no groups and only formats and hides columns. Columns are looked up by key,
        /// so every key used here must exist in the schema built by CreateColumns4DataSource.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.VisibleRows;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

                e.Layout.Bands[0].ColHeadersVisible = false;
                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", this.ActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", this.Emissions);
                UltraGridGroup grp = null;
                // Each child group is parented to a top group. The activity-data group therefore
                // sits over three child groups, just as columns 1 to 3 are merged in the Excel
                // header.
                grp = e.Layout.Bands[0].Groups.Add("grpCategories", this.Categories); grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
                grp = e.Layout.Bands[0].Groups.Add("grpAmountLimestone", this.LegendLimestone); grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                grp = e.Layout.Bands[0].Groups.Add("grpAmountDolomite", this.LegendDolomite); grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                grp = e.Layout.Bands[0].Groups.Add("grpAmountTotal", this.LegendAmount); grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                grp = e.Layout.Bands[0].Groups.Add("grpCO2", "CO2 (Gg)"); grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
            }

            // category
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
            }

            // Amount Limestone
            if (initializationType != "export")
            {
                // A value column is attached to its leaf group only in grid mode, but it gets the
                // same silver, right-aligned format in both modes.
                e.Layout.Bands[0].Columns[AMOUNT_LIMESTONE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAmountLimestone"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[AMOUNT_LIMESTONE], Color.Silver, 70, HAlign.Right);

            // Amount Dolomite
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[AMOUNT_DOLOMITE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAmountDolomite"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[AMOUNT_DOLOMITE], Color.Silver, 70, HAlign.Right);

            // Amount Total
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[AMOUNT_TOTAL].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAmountTotal"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[AMOUNT_TOTAL], Color.Silver, 70, HAlign.Right);

            //em_co2
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_co2"], Color.Silver, 70, HAlign.Right);

            // Bookkeeping columns are hidden in both modes. ipcc_level and aggregated are still
            // read by InitializeRow and ApplyStyleToGrid.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_co2"].Hidden = true;
                        

            switch (initializationType)
            {
                case "export":
                    break;
                default:
                    // Grid mode styles the grid at once, with null preference args. It then sets
                    // label heights on grp0 and grpCategories, which exist only in grid mode, so
                    // this step cannot run for export.
                    this.ApplyStyleToGrid(e.Layout.Grid, null);
                    e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                    e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 50);
                    break;
            }
        }  
        #endregion

        #region implementation of InitializeRow

        /// <summary>
        /// Runs per row. Rows at level 1 or below get a bold category. Aggregated rows get
        /// computed-cell colours and disabled value cells, and other rows are re-enabled through
        /// EnableCell. The casts need ipcc_level and aggregated to hold a value in every row.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;

            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                this.ApplyStyleToCell(e.Row.Cells[AMOUNT_LIMESTONE]); e.Row.Cells[AMOUNT_LIMESTONE].Activation = Activation.Disabled;
                this.ApplyStyleToCell(e.Row.Cells[AMOUNT_DOLOMITE]); e.Row.Cells[AMOUNT_DOLOMITE].Activation = Activation.Disabled;
                this.ApplyStyleToCell(e.Row.Cells[AMOUNT_TOTAL]); e.Row.Cells[AMOUNT_TOTAL].Activation = Activation.Disabled;
                this.ApplyStyleToCell(e.Row.Cells["em_co2"]); e.Row.Cells["em_co2"].Activation = Activation.Disabled;
            }
            else
            {
                this.EnableCell(e.Row.Cells[AMOUNT_LIMESTONE]);
                this.EnableCell(e.Row.Cells[AMOUNT_DOLOMITE]);
                this.EnableCell(e.Row.Cells[AMOUNT_TOTAL]);
                this.EnableCell(e.Row.Cells["em_co2"]);
            }

            // The text check runs last, so its red foreground wins over the computed-cell text
            // colour set just above. em_co2 is not checked because its column is typed Double and
            // cannot hold a string.
            if (e.Row.Cells[AMOUNT_LIMESTONE].Value is string)
                this.setErrorStyleToCell(e.Row.Cells[AMOUNT_LIMESTONE]);

            if (e.Row.Cells[AMOUNT_DOLOMITE].Value is string)
                this.setErrorStyleToCell(e.Row.Cells[AMOUNT_DOLOMITE]);
            
            if (e.Row.Cells[AMOUNT_TOTAL].Value is string)
                this.setErrorStyleToCell(e.Row.Cells[AMOUNT_TOTAL]);
        } /* end of InitializeRow() */

        /// <summary>
        /// Marks a cell whose value is text rather than a number. sum skips such values, so a red
        /// cell is a value left out of its parent's total.
        /// </summary>
        private void setErrorStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Color.Red;
            cell.Appearance.FontData.Bold = DefaultableBoolean.True;
        }
        #endregion

        #region implementation of SaveChanges

        public override void SaveChanges()
        {
        } /* end of SaveChanges() */
        #endregion

        #region implementation of SetColumnFormat

        /// <summary>
        /// Applies one numeric format string to all four value columns. The category and hidden
        /// columns keep their own formats.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection[AMOUNT_LIMESTONE].Format = format;
            columnsCollection[AMOUNT_DOLOMITE].Format = format;
            columnsCollection[AMOUNT_TOTAL].Format = format;
            columnsCollection["em_co2"].Format = format;
        } /* end of SetColumnFormat() */
        #endregion

        #region implementation of ApplyStyleToGrid

        /// <summary>
        /// Applies the common grid style first, then recolours the value cells of every aggregated
        /// row, because settings made afterwards override those set by ApplyStyle2Grid. A sender
        /// that is not an UltraGrid, or a grid with no DataSource, stops after the common style.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            // custom style from this line forward
            if (!(sender is UltraGrid)) return;

            UltraGrid grid = (UltraGrid)sender;

            if (grid.DataSource == null) return;

            foreach (UltraGridRow dw in grid.Rows)
            {
                if ((bool)dw.Cells["aggregated"].Value)
                {
                    this.ApplyStyleToCell(dw.Cells[AMOUNT_LIMESTONE]);
                    this.ApplyStyleToCell(dw.Cells[AMOUNT_DOLOMITE]);
                    this.ApplyStyleToCell(dw.Cells[AMOUNT_TOTAL]);
                    this.ApplyStyleToCell(dw.Cells["em_co2"]);
                }
            }
        }
        #endregion


        #region implementation of ComputeAggregatedValues

        /// <summary>
        /// For each aggregated row, passes its four value cells to setDefaultValue and then adds in
        /// its descendants. Only non-aggregated rows are summed, so the order of aggregated rows
        /// does not change results and nested totals are not counted twice. Example: with
        /// aggregated 3 and 3.A and a leaf 3.A.1 holding 5, both 3 and 3.A get 5, not 3 getting 10.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            // step 1. Initialize the aggregated rows before computing the values
            for (int i = 0; i < this.DataSource.Rows.Count; i++)
            {
                if ((bool)this.DataSource.Rows[i]["aggregated"])
                {
                    this.setDefaultValue(this.DataSource.Rows[i], AMOUNT_LIMESTONE);
                    this.setDefaultValue(this.DataSource.Rows[i], AMOUNT_DOLOMITE);
                    this.setDefaultValue(this.DataSource.Rows[i], AMOUNT_TOTAL);
                    this.setDefaultValue(this.DataSource.Rows[i], "em_co2");

                    this.ComputeAggregatedValue4Row((string)this.DataSource.Rows[i]["ipcc_code"], this.DataSource.Rows[i]);
                }
            }
        } /* end of ComputeAggregatedValues() */
        #endregion

        #region private methods for custom logic of this worksheet

        /// <summary>
        /// Removes all rows and columns, then adds ten columns: category, the three amounts,
        /// em_co2, two string columns, code, level and flag.
        /// </summary>
        private void CreateColumns4DataSource()
        {
            if (this.DataSource == null) return;

            this.DataSource.Clear();
            this.DataSource.Columns.Clear();

            DataColumn col = null;

            col = new DataColumn("category", Type.GetType("System.String")); col.Caption = "Categories"; col.AllowDBNull = false;
            this.DataSource.Columns.Add(col);

            // The amount columns are typed Object, so a cell can hold a number or a text marker.
            // InitializeRow colours the text and sum skips it.
            col = new DataColumn(AMOUNT_LIMESTONE, Type.GetType("System.Object")); col.Caption = "Amount Limestone";
            this.DataSource.Columns.Add(col);

            col = new DataColumn(AMOUNT_DOLOMITE, Type.GetType("System.Object")); col.Caption = "Amount Dolomite";
            this.DataSource.Columns.Add(col);

            col = new DataColumn(AMOUNT_TOTAL, Type.GetType("System.Object")); col.Caption = "Amount Total";
            this.DataSource.Columns.Add(col);

            // em_co2 is typed Double, so it holds only numbers or DBNull.
            col = new DataColumn("em_co2", Type.GetType("System.Double")); col.Caption = "Emissions CO2";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("e_nk_co2", Type.GetType("System.String")); col.DefaultValue = String.Empty;
            this.DataSource.Columns.Add(col);

            col = new DataColumn("a_nk_co2", Type.GetType("System.String")); col.DefaultValue = String.Empty;
            this.DataSource.Columns.Add(col);

            col = new DataColumn("ipcc_code", Type.GetType("System.String"));
            this.DataSource.Columns.Add(col);

            col = new DataColumn("ipcc_level", Type.GetType("System.Int32"));
            this.DataSource.Columns.Add(col);

            // aggregated has no default value, so each row needs it set before InitializeRow,
            // ApplyStyleToGrid or ComputeAggregatedValues cast it to bool.
            col = new DataColumn("aggregated", Type.GetType("System.Boolean"));
            this.DataSource.Columns.Add(col);            
        }

        /// <summary>
        /// Paints a cell with the computed-cell colours and gradient from application settings.
        /// Only the appearance changes; callers disable the cell separately.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
        } /* end of ApplyStyleToCell() */

        /// <summary>
        /// Scans every row and adds each non-aggregated descendant of aggIpccCode into aggRow,
        /// column by column. Aggregated rows, aggRow included, are skipped even though isChild
        /// would match them. One scan per aggregated row makes the whole computation quadratic in
        /// the row count.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            for (int i = 0; i < this.DataSource.Rows.Count; i++)
            {
                DataRow drow = this.DataSource.Rows[i];

                if ((bool)drow["aggregated"])
                    continue;

                if (this.isChild(aggIpccCode, (string)drow["ipcc_code"]))
                {
                    this.sum(aggRow, drow, AMOUNT_LIMESTONE);
                    this.sum(aggRow, drow, AMOUNT_DOLOMITE);
                    this.sum(aggRow, drow, AMOUNT_TOTAL);
                    this.sum(aggRow, drow, "em_co2");
                }
            }
        }

        /// <summary>
        /// Adds addRow's value to aggRow as a double. A child's DBNull or string is skipped, and a
        /// DBNull total starts at 0. Example: a DBNull total with children 2.5, "n/a" and 1 becomes
        /// 2.5, stays 2.5, then becomes 3.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] == DBNull.Value)
                return;

            if (addRow[columnName] is string)
                return;

            aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? 0 : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
        }

        /// <summary>
        /// Case-insensitive prefix test over the parent's length. "3.A" matches "3.A.1" and
        /// "3.a.2". A child shorter than the parent, such as "3", compares unequal.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            return String.Compare(ipccParentCode, 0, ipccChildCode, 0, ipccParentCode.Length, true) == 0;
        }
        #endregion

    }
}
