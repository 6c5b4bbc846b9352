/*
 * Builds and formats a report sheet with one amount and its CO2 emissions per category, kept in a
 * DataTable whose rows also carry a category code, a level and an aggregated flag.
 * InitializeDataSource empties the table and recreates its schema. With rows in place,
 * ComputeAggregatedValues fills each aggregated row with the sums of the non-aggregated rows whose
 * code begins with its own. InitializeLayout and InitializeRow shape and style the on-screen grid,
 * and CreateHeader writes a matching two-row header into an Excel worksheet. Aggregated rows show
 * as read-only computed cells, and a textual amount shows in bold red and is left out of the
 * totals.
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
    public class BackgroundAFOLUCrateReportHandler36 : AbstractCrateReportHandler
    {
        #region Texts for display
        
        /// <summary>
        /// Every text property calls getText on each read; nothing is cached.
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
        
        /// <summary>
        /// The amount caption combines text 575 with unit text 896. CreateHeader and
        /// InitializeLayout both use it, so Excel and grid captions match.
        /// </summary>
        private string LegendAmount 
        {
            get { return string.Format("{0} ({1})", this.getText(575), this.getText(896)); } 
        }
        #endregion



        #region constructor

        /// <summary>
        /// Hands 3, the report name and the callback to the base constructor and stores the table.
        /// Its columns are replaced only when InitializeDataSource runs.
        /// </summary>
        public BackgroundAFOLUCrateReportHandler36(string reportName, DataTable dataSource, Action loopMethod)
            : base(3, reportName, loopMethod)
        {
            this.DataSource = dataSource;
        }
        #endregion

        #region implementation of TabText

        public override string TabText { get { return this.getText(1380); } }
        #endregion

        #region implementation of InitializeDataSource

        /// <summary>
        /// A null DataSource is skipped. Otherwise the rebuild removes every row, and AcceptChanges
        /// leaves the emptied table with no pending changes.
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
        /// Writes the inventory year into A1 and a two-row header under it, using zero-based
        /// (firstRow, firstColumn, lastRow, lastColumn) regions. Categories spans rows 1 and 2 of
        /// column 0, activity data sits over the amount caption in column 1, and emissions sits
        /// over the CO2 caption in column 2. This matches the schema order: category, amount,
        /// em_co2.
        /// </summary>
        public override void CreateHeader(Infragistics.Excel.Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            ws.GetCell("A1").Value = this.getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            WorksheetMergedCellsRegion cell = null;
            cell = ws.MergedCellsRegions.Add(1, 0, 2, 0); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.Categories;
            cell = ws.MergedCellsRegions.Add(1, 1, 1, 1); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.ActivityData;
            cell = ws.MergedCellsRegions.Add(1, 2, 1, 2); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.Emissions;
            cell = ws.MergedCellsRegions.Add(2, 1, 2, 1); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = this.LegendAmount;
            cell = ws.MergedCellsRegions.Add(2, 2, 2, 2); UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor); cell.Value = "CO2 (Gg)";
        }
        #endregion
        
        #region implementation of InitializeLayout

        /// <summary>
        /// Sets shared grid behaviour first. Outside "export", it hides the column headers and
        /// builds top groups (blank, activity data, emissions), each with one child group whose
        /// caption stands in for the column header. Export skips the groups and only formats and
        /// hides columns. Every column key used here must exist in the schema from
        /// CreateColumns4DataSource.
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
                // groups' keys
                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", this.ActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", this.Emissions);
                // groups' keys
                UltraGridGroup grp = null;
                // Each child group hangs under its top group, giving the same two-tier arrangement
                // as the Excel header.
                grp = e.Layout.Bands[0].Groups.Add("grpCategories", this.Categories); grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
                grp = e.Layout.Bands[0].Groups.Add("grpAmount", this.LegendAmount); grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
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

            // silver color for Data columns
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAmount"];
            }
            // The amount and em_co2 columns join their groups only in grid mode but get the same
            // silver, right-aligned format either way.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["amount"], Color.Silver, 70, HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_co2"], Color.Silver, 70, HAlign.Right);

            // Bookkeeping columns stay hidden in both modes. ipcc_level and aggregated are still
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
                    // Grid mode styles the grid straight away, with null args. It then sizes the
                    // labels of grp0 and grpCategories, groups that exist only in grid mode.
                    this.ApplyStyleToGrid(e.Layout.Grid, null);
                    e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                    e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 50);
                    break;
            }
        }  
        #endregion

        #region implementation of InitializeRow

        /// <summary>
        /// Runs per row. Level 1 or lower gets a bold category. Aggregated rows get computed
        /// colours and disabled value cells, and other rows are re-enabled by EnableCell. Both
        /// casts need ipcc_level and aggregated to hold values.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;

            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                this.ApplyStyleToCell(e.Row.Cells["amount"]); e.Row.Cells["amount"].Activation = Activation.Disabled;
                this.ApplyStyleToCell(e.Row.Cells["em_co2"]); e.Row.Cells["em_co2"].Activation = Activation.Disabled;
            }
            else
            {
                this.EnableCell(e.Row.Cells["amount"]);
                this.EnableCell(e.Row.Cells["em_co2"]);
            }

            // A text amount is styled last, so its red foreground overrides the computed-cell text
            // colour. sum also skips it, so it is absent from the parent total.
            if (e.Row.Cells["amount"].Value is string)
            {
                e.Row.Cells["amount"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["amount"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
        } /* end of InitializeRow() */
        #endregion

        #region implementation of SaveChanges

        public override void SaveChanges()
        {
        } /* end of SaveChanges() */
        #endregion

        #region implementation of SetColumnFormat

        /// <summary>
        /// One numeric format string is applied to amount and em_co2; other columns are left as
        /// they are.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection["amount"].Format = format;
            columnsCollection["em_co2"].Format = format;
        } /* end of SetColumnFormat() */
        #endregion

        #region implementation of ApplyStyleToGrid

        /// <summary>
        /// Common styling runs first, and the computed colours of aggregated rows are laid over it
        /// afterwards so they are not overwritten. Non-grid senders and grids with no DataSource
        /// stop after the common style.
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
                    this.ApplyStyleToCell(dw.Cells["amount"]);
                    this.ApplyStyleToCell(dw.Cells["em_co2"]);
                }
            }
        }
        #endregion


        #region implementation of ComputeAggregatedValues

        /// <summary>
        /// Each aggregated row's cells go through setDefaultValue before its descendants are added.
        /// Since only non-aggregated rows contribute, the order of aggregated rows does not matter
        /// and nesting is not double counted. Example: aggregated 3 and 3.B with leaves 3.B.1 = 2
        /// and 3.B.2 = 4 give 6 to both 3 and 3.B.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            // step 1. Initialize the aggregated rows before computing the values
            for (int i = 0; i < this.DataSource.Rows.Count; i++)
            {
                if ((bool)this.DataSource.Rows[i]["aggregated"])
                {
                    this.setDefaultValue(this.DataSource.Rows[i], "amount");
                    this.setDefaultValue(this.DataSource.Rows[i], "em_co2");

                    // step 2. Compute aggregated values
                    this.ComputeAggregatedValue4Row((string)this.DataSource.Rows[i]["ipcc_code"], this.DataSource.Rows[i]);
                }
            }
        } /* end of ComputeAggregatedValues() */
        #endregion

        #region private methods for custom logic of this worksheet

        /// <summary>
        /// Removes every row and column, then adds eight columns: category, amount, em_co2, two
        /// string columns defaulting to empty, code, level and flag.
        /// </summary>
        private void CreateColumns4DataSource()
        {
            if (this.DataSource == null) return;

            this.DataSource.Clear();
            this.DataSource.Columns.Clear();

            DataColumn col = null;

            col = new DataColumn("category", Type.GetType("System.String")); col.Caption = "Categories"; col.AllowDBNull = false;
            this.DataSource.Columns.Add(col);

            // amount is typed Object so a cell can hold either a number or a text marker, which
            // InitializeRow highlights and sum ignores.
            col = new DataColumn("amount", Type.GetType("System.Object")); col.Caption = "Amount";
            this.DataSource.Columns.Add(col);

            // em_co2 is typed Double, so it never holds a string and is not checked for one.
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

            // aggregated has no default value, so every row must set it before any code casts it
            // to bool.
            col = new DataColumn("aggregated", Type.GetType("System.Boolean"));
            this.DataSource.Columns.Add(col);            
        }

        /// <summary>
        /// Sets text colour, both background colours and the gradient from the computed-cell
        /// settings. It does not change the cell's activation.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
        } /* end of ApplyStyleToCell() */

        /// <summary>
        /// Walks all rows and adds each non-aggregated row whose code begins with aggIpccCode into
        /// aggRow. aggRow itself is skipped because it is aggregated. One full scan per aggregated
        /// row makes the computation quadratic in the row count.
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
                    this.sum(aggRow, drow, "amount");
                    this.sum(aggRow, drow, "em_co2");
                }
            }
        }

        /// <summary>
        /// Skips a child's DBNull or string and treats a DBNull total as 0 before adding as
        /// doubles. Example: a DBNull total with children 4, "x" and 0.5 becomes 4, stays 4, then
        /// becomes 4.5.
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
        /// Compares the first parent-length characters without regard to case. "3.B" matches
        /// "3.B.1" and "3.b.2", while a shorter child such as "3" compares unequal.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            return String.Compare(ipccParentCode, 0, ipccChildCode, 0, ipccParentCode.Length, true) == 0;
        }
        #endregion



    }
}
