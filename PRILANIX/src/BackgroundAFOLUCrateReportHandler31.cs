/*
 * Defines a report table of categories with a quantity and CH4 and N2O emission columns, and
 * renders it both as an on-screen grid and as an Excel header. CreateColumns4DataSource builds the
 * DataSource schema, and InitializeLayout, InitializeRow, ApplyStyleToGrid and SetColumnFormat all
 * look up those same column names. Rows flagged "aggregated" are shown read-only in computed-cell
 * colours. ComputeAggregatedValues fills each aggregated row by summing every non-aggregated row
 * that isChild places under its IPCC code in the category tree. DataSource is the state that all
 * of these methods share, so its columns must exist before layout, row initialisation or
 * aggregation run.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using System.Data;
using System.Drawing;
using Infragistics.Excel;
using Infragistics.Win;

namespace PRILANIX
{
    public class BackgroundAFOLUCrateReportHandler31 : AbstractCrateReportHandler
    {

        /// <summary>
        /// Each of these label properties calls getText on every read, so nothing is cached in the
        /// handler.
        /// </summary>
        private string Categories { get { return getText(481); } }
        private string MissingValue { get { return getText(166); } }
        private string ActivityData { get { return getText(551); } }
        private string Emissions { get { return getText(311); } }
        /// <summary>
        /// Appends a fixed " (3)" suffix to the Emissions text; for example, "Emissions" becomes
        /// "Emissions (3)".
        /// </summary>
        private string EmissionsWithAddLabel { get { return string.Format("{0} (3)", Emissions); } }
        private string LegendNumberOfAnimals { get { return getText(576); } }

        public BackgroundAFOLUCrateReportHandler31(string reportName, DataTable dataSource, Action loopMethod)
            : base(3, reportName, loopMethod)
        {
            // The table is only stored here; its columns are built later by InitializeDataSource.
            this.DataSource = dataSource;
        }

        public override string TabText { get { return getText(1375); } }

        /// <summary>
        /// Returns early without a table. Rebuilding the columns also empties the rows, and
        /// AcceptChanges then leaves the empty table with no pending changes.
        /// </summary>
        public override void InitializeDataSource()
        {
            if (DataSource == null)
                return;
            CreateColumns4DataSource();
            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Row 0 holds the year in A1, and rows 1–2 form a two-level header over columns A–D, which
        /// follow the order category, quantity, em_ch4, em_n2o. Categories spans both rows in
        /// column A, and Emissions spans C–D in row 1 above the separate CH4 and N2O cells in row
        /// 2.
        /// </summary>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion r = null;
            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;
            r = ws.MergedCellsRegions.Add(1, 0, 2, 0);
            UltraUtilities.SetCellFormat(r.CellFormat, headerBackColor, headerForeColor);
            r.Value = Categories;
            r = ws.MergedCellsRegions.Add(1, 1, 1, 1);
            UltraUtilities.SetCellFormat(r.CellFormat, headerBackColor, headerForeColor);
            r.Value = ActivityData;
            r = ws.MergedCellsRegions.Add(1, 2, 1, 3);
            UltraUtilities.SetCellFormat(r.CellFormat, headerBackColor, headerForeColor);
            r.Value = Emissions;
            r = ws.MergedCellsRegions.Add(2, 1, 2, 1);
            UltraUtilities.SetCellFormat(r.CellFormat, headerBackColor, headerForeColor);
            r.Value = LegendNumberOfAnimals;
            r = ws.MergedCellsRegions.Add(2, 2, 2, 2);
            UltraUtilities.SetCellFormat(r.CellFormat, headerBackColor, headerForeColor);
            r.Value = "CH4 (Gg)"; ;
            r = ws.MergedCellsRegions.Add(2, 3, 2, 3);
            UltraUtilities.SetCellFormat(r.CellFormat, headerBackColor, headerForeColor);
            r.Value = "N2O (Gg)"; ;
        }

        /// <summary>
        /// Passing "export" skips the group layout entirely, so exported grids keep flat column
        /// headers, and the category column gets explicit sizes instead of a parent group.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e,
            string initializationType)
        {

            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;


            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            //Bands[0]
            if (initializationType != "export")
            {
                // With GroupLayout and column headers hidden, the two-level grid header comes only
                // from the groups added below.
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;

                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", ActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", Emissions);

                UltraGridGroup group = null;
                // Each second-level group is parented to a top-level group, which mirrors the
                // merged Excel header: Categories under an untitled group, the quantity label
                // under ActivityData, and CH4 and N2O both under Emissions.
                group = e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];

                group = e.Layout.Bands[0].Groups.Add("grpAmount", LegendNumberOfAnimals);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                group = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4 (Gg)");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                group = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O (Gg)");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

            }
            if (initializationType != "export")
            {
                // Each visible column is placed in its own second-level group; a column name
                // missing from the schema would make this indexer fail.
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup =
                    e.Layout.Bands[0].Groups["grpCategories"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"],
                    Color.LightGray);

            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"],
                    Color.LightGray, 300, 300);
            }
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["quantity"].RowLayoutColumnInfo.ParentGroup =
                    e.Layout.Bands[0].Groups["grpAmount"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["quantity"],
                Color.Silver, 70, HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_ch4"].RowLayoutColumnInfo.ParentGroup =
                    e.Layout.Bands[0].Groups["grpCH4"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_ch4"],
                Color.Silver, 70, HAlign.Right);
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_n2o"].RowLayoutColumnInfo.ParentGroup =
                    e.Layout.Bands[0].Groups["grpN2O"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_n2o"],
                Color.Silver, 70, HAlign.Right);

            // These columns stay in the table for flags, codes and aggregation but are never
            // shown.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_n2o"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_n2o"].Hidden = true;

            if (initializationType != "export")
            {
                // Styling is applied here only for the interactive grid, before the fixed label
                // heights of the outer and categories groups are set.
                ApplyStyleToGrid(e.Layout.Grid, null);
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 50);
            }
        }

        /// <summary>
        /// The casts below expect ipcc_level to hold an Int32 and aggregated to hold a Boolean in
        /// every row, not DBNull.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView row = (DataRowView)e.Row.ListObject;
            // Levels 0 and 1 are the top of the hierarchy and get bold category text.
            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
            // Aggregated rows hold computed totals, so their value cells are styled as computed
            // and disabled; other rows are explicitly re-enabled because a grid row object can be
            // initialised again.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                ApplyStyleToCell(e.Row.Cells["quantity"]);
                e.Row.Cells["quantity"].Activation = Activation.Disabled;
                ApplyStyleToCell(e.Row.Cells["em_ch4"]);
                e.Row.Cells["em_ch4"].Activation = Activation.Disabled;
                ApplyStyleToCell(e.Row.Cells["em_n2o"]);
                e.Row.Cells["em_n2o"].Activation = Activation.Disabled;

            }
            else
            {
                EnableCell(e.Row.Cells["quantity"]);
                EnableCell(e.Row.Cells["em_ch4"]);
                EnableCell(e.Row.Cells["em_n2o"]);
            }
            // Because quantity is an Object column, it can hold text instead of a number; such
            // text is highlighted in red bold, and sum skips it when totalling.
            if (e.Row.Cells["quantity"].Value is string)
            {
                e.Row.Cells["quantity"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["quantity"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
        }

        public override void SaveChanges()
        {
        }

        /// <summary>
        /// Only the three numeric value columns receive the display format; code, level and flag
        /// columns are left unchanged.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection["quantity"].Format = format;
            columnsCollection["em_ch4"].Format = format;
            columnsCollection["em_n2o"].Format = format;
        }

        /// <summary>
        /// The shared grid style is applied first, and the computed-cell look is written afterwards
        /// so that aggregated cells end with these colours. A sender that is not an UltraGrid only
        /// gets the shared style.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);
            if (!(sender is UltraGrid))
                return;
            UltraGrid grid = (UltraGrid)sender;
            if (grid.DataSource != null)
            {
                foreach (UltraGridRow r in grid.Rows)
                {
                    if ((bool)r.Cells["aggregated"].Value)
                    {
                        ApplyStyleToCell(r.Cells["quantity"]);
                        ApplyStyleToCell(r.Cells["em_ch4"]);
                        ApplyStyleToCell(r.Cells["em_n2o"]);
                    }
                }
            }
        }

        /// <summary>
        /// Each aggregated row is reset through setDefaultValue and then summed from scratch.
        /// Because only non-aggregated rows are added, the result does not depend on the order in
        /// which aggregated rows are processed.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                if ((bool)DataSource.Rows[i]["aggregated"])
                {
                    setDefaultValue(DataSource.Rows[i], "quantity");
                    setDefaultValue(DataSource.Rows[i], "em_ch4");
                    setDefaultValue(DataSource.Rows[i], "em_n2o");

                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Colours and gradient come from the application settings, so a change to the settings
        /// shows up the next time the styling runs.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle =
                Properties.Settings.Default.GridComputedCellGradientStyle;
        }

        private void CreateColumns4DataSource()
        {
            if (DataSource == null)
                return;
            // Rows are cleared before columns so the schema can be rebuilt on a table that already
            // holds data.
            DataSource.Clear();
            DataSource.Columns.Clear();

            DataColumn c = null;

            c = new DataColumn("category", System.Type.GetType("System.String"));
            c.Caption = "Categories";
            c.AllowDBNull = false;
            DataSource.Columns.Add(c);

            // Typed as Object so that a cell can hold either a number or text, which InitializeRow
            // and sum both treat specially.
            c = new DataColumn("quantity", System.Type.GetType("System.Object"));
            c.Caption = "Quantity";
            DataSource.Columns.Add(c);

            c = new DataColumn("em_ch4", System.Type.GetType("System.Double"));
            c.Caption = "Emissions CH4";
            DataSource.Columns.Add(c);

            c = new DataColumn("em_n2o", System.Type.GetType("System.Double"));
            c.Caption = "Emissions N2O";
            DataSource.Columns.Add(c);

            // The four *_nk_* columns default to an empty string, so new rows never leave them
            // DBNull.
            c = new DataColumn("e_nk_ch4", System.Type.GetType("System.String"));
            c.DefaultValue = string.Empty;
            DataSource.Columns.Add(c);

            c = new DataColumn("e_nk_n2o", System.Type.GetType("System.String"));
            c.DefaultValue = string.Empty;
            DataSource.Columns.Add(c);

            c = new DataColumn("a_nk_ch4", System.Type.GetType("System.String"));
            c.DefaultValue = string.Empty;
            DataSource.Columns.Add(c);

            c = new DataColumn("a_nk_n2o", System.Type.GetType("System.String"));
            c.DefaultValue = string.Empty;
            DataSource.Columns.Add(c);

            c = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            DataSource.Columns.Add(c);

            c = new DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
            DataSource.Columns.Add(c);

            c = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            DataSource.Columns.Add(c);
        }

        /// <summary>
        /// For the given aggregate row, scans the whole table and adds each non-aggregated
        /// descendant's values, so the cost is one isChild tree walk per row.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                DataRow row = DataSource.Rows[i];

                if ((bool)row["aggregated"])
                    continue;

                if (isChild(aggIpccCode, (string)row["ipcc_code"]))
                {
                    sum(aggRow, row, "quantity");
                    sum(aggRow, row, "em_ch4");
                    sum(aggRow, row, "em_n2o");
                }
            }
        }

        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            // Skips DBNull and text values. A DBNull total counts as 0.0, so adding 2.5 and then
            // 1.0 to an empty total gives 3.5. If every child is skipped, the total keeps whatever
            // setDefaultValue left.
            if (addRow[columnName] != System.DBNull.Value
                    && !(addRow[columnName] is string))
            {
                aggRow[columnName] = (aggRow[columnName] == System.DBNull.Value ? 0.0 :
                    System.Convert.ToDouble(aggRow[columnName])) + System.Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// Walks down from ipccParentCode through the items that GetItems returns, following only
        /// codes contained in the child code. For example, with parent "3.A" and child "3.A.1.a",
        /// an item "3.A.1" is contained but not equal, so the search recurses into it until an item
        /// equals "3.A.1.a" and returns true.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            foreach (PRILANIX.IpccCategory row in PRILANIX.Managers.MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
            {
                if (ipccChildCode.Contains(row.IpccCode))
                {
                    if (ipccChildCode.Equals(row.IpccCode))
                    {
                        return true;
                    }
                    if (isChild(row.IpccCode, ipccChildCode))
                        return true;
                }
            }
            // Reached when no branch leads to an exact match, including when GetItems returns no
            // items.
            return false;
        }
    }
}
