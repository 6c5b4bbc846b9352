/*
 * Presents a table of categories with a single activity amount and N2O emissions in Gg, both in a
 * grid and as an Excel header, and totals emissions for aggregated rows. InitializeDataSource
 * rebuilds the table schema and removes its rows. InitializeLayout and InitializeRow arrange the
 * grid and lock the value cells of aggregated rows, and CreateHeader writes the matching two-row
 * worksheet header. ComputeAggregatedValues sums em_N2O into each aggregated row from every
 * non-aggregated row whose ipcc_code starts with that row's code. Amount is not summed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Excel;
using Infragistics.Shared;

namespace PRILANIX {
    /// <summary>
    /// All members share the DataSource table: CreateColumns4DataSource defines its schema, and
    /// ComputeAggregatedValues writes emission totals back into the same rows the grid shows.
    /// </summary>
    class BackgroundAFOLUCrateReportHandler38 : AbstractCrateReportHandler {
        private string Categories {
            get { return getText(481); }
        }

        private string MissingValue {
            get { return getText(166); }
        }

        private string ActivityData {
            get { return getText(551); }
        }

        private string Emissions {
            get { return getText(311); }
        }

        private string EmissionsWithAddLabel {
            get { return string.Format("{0} (3)", Emissions); }
        }

        /// <summary>
        /// Joins texts 904 and 903 as "first (second)". The same string labels the grid group and
        /// the Excel header cell.
        /// </summary>
        private string LegendAmount {
            get { return string.Format("{0} ({1})", getText(904), getText(903)); }
        }

        /// <summary>
        /// The table is stored as given; its columns are only built when InitializeDataSource runs.
        /// </summary>
        public BackgroundAFOLUCrateReportHandler38(string reportName, DataTable dataSource, Action loopMethod)
            : base(3, reportName, loopMethod) {
            this.DataSource = dataSource;
        }

        public override string TabText {
            get { return getText(1369); }
        }

        /// <summary>
        /// Does nothing when no table was supplied. Rebuilding the schema removes all rows, and
        /// AcceptChanges leaves the empty table with no pending changes.
        /// </summary>
        public override void InitializeDataSource() {
            if (DataSource == null)
                return;

            CreateColumns4DataSource();

            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Writes the year title to A1 and a two-row header in worksheet rows 2 and 3 (zero-based 1
        /// and 2). Columns A to C line up with category, amount and em_N2O. MergedCellsRegions.Add
        /// takes first row, first column, last row, last column.
        /// </summary>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor) {
            WorksheetMergedCellsRegion mcr = null;
            ws.GetCell("A1").Value = string.Format("{0}: {1}", getText(91), SharedItems.Instance.CurrentInventory.Year);

            // Categories spans both header rows in column A.
            mcr = ws.MergedCellsRegions.Add(1, 0, 2, 0);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = Categories;

            // Activity data covers only B2, because amount is its single column here.
            mcr = ws.MergedCellsRegions.Add(1, 1, 1, 1);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = ActivityData;

            mcr = ws.MergedCellsRegions.Add(1, 2, 1, 2);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = Emissions;

            // The second header row holds the amount legend and the emission unit, one cell each.
            mcr = ws.MergedCellsRegions.Add(2, 1, 2, 1);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = LegendAmount;

            mcr = ws.MergedCellsRegions.Add(2, 2, 2, 2);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = "N2O (Gg)";
        }

        /// <summary>
        /// On screen the grid uses group layout with column headers hidden: a blank group, activity
        /// data and emissions on top, with category, the amount legend and N2O (Gg) below them. For
        /// "export" no groups are built, and the category column gets width 300. Rows can be
        /// neither added nor deleted.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType) {
            // Set the override properties that will apply to the entire grid.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            if (initializationType != "export") {
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;

                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", ActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", Emissions);

                UltraGridGroup grp = null;
                grp = e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                // Sub-groups are tied to their top groups by key, and the same keys are looked up
                // again when columns are placed.
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
                grp = e.Layout.Bands[0].Groups.Add("grpAmount", LegendAmount);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                grp = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O (Gg)");
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
                // Long category text may wrap onto several lines, in the screen layout only.
                e.Layout.Bands[0].Columns["category"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }
            else {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
            }

            if (initializationType != "export") {
                e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAmount"];
            }
            // Column formatting runs in both modes; only placing the column into a group is
            // limited to the screen layout.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["amount"], Color.Silver, 70, HAlign.Right);

            if (initializationType != "export") {
                e.Layout.Bands[0].Columns["em_N2O"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_N2O"], Color.Silver, 70, HAlign.Right);

            // columns 
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;

            e.Layout.Bands[0].Columns["e_nk_N2O"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_N2O"].Hidden = true;

            e.Layout.Bands[0].Columns["sort_order"].Hidden = true;
            // Sorting ascending on the hidden sort_order column keeps rows in the table's fixed
            // order.
            e.Layout.Bands[0].Columns["sort_order"].SortIndicator = SortIndicator.Ascending;

            if (initializationType != "export") {
                // Called with null args so it only restyles the grid and the em_N2O cells of
                // aggregated rows.
                ApplyStyleToGrid(e.Layout.Grid, null);

                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 50);
            }
        }

        /// <summary>
        /// Bolds the category of rows at ipcc_level 1 or lower, and locks amount and em_N2O with
        /// computed styling on aggregated rows; other rows get both cells enabled. Level and flag
        /// are cast directly, so each row must carry an int level and a bool aggregated value. Text
        /// held in the object-typed amount column is shown in bold red.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e) {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;

            if ((bool)e.Row.Cells["aggregated"].Value) {
                ApplyStyleToCell(e.Row.Cells["amount"]);
                e.Row.Cells["amount"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["em_N2O"]);
                e.Row.Cells["em_N2O"].Activation = Activation.NoEdit;
            }
            else {
                EnableCell(e.Row.Cells["amount"]);
                EnableCell(e.Row.Cells["em_N2O"]);
            }

            if (e.Row.Cells["amount"].Value is string) {
                e.Row.Cells["amount"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["amount"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
        }

        public override void SaveChanges() {
        }

        /// <summary>
        /// Applies one display format to the amount and em_N2O columns.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format) {
            columnsCollection["amount"].Format = format;
            columnsCollection["em_N2O"].Format = format;
        }

        /// <summary>
        /// Applies the shared grid style, then restyles only em_N2O on aggregated rows. The
        /// computed styling of amount on those rows comes from InitializeRow. A sender that is not
        /// an UltraGrid gets only the shared style.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args) {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            if (!(sender is UltraGrid))
                return;

            UltraGrid grid = (UltraGrid)sender;

            if (grid.DataSource != null) {
                foreach (UltraGridRow row in grid.Rows)
                if ((bool)row.Cells["aggregated"].Value) {
                    ApplyStyleToCell(row.Cells["em_N2O"]);
                }
            }
        }

        /// <summary>
        /// Only em_N2O of each aggregated row goes through setDefaultValue and then receives its
        /// children's totals. The amount of an aggregated row keeps whatever the table holds.
        /// Children are only non-aggregated rows, so nested aggregates never count a leaf twice.
        /// </summary>
        protected override void ComputeAggregatedValues() {
            for (int i = 0; i < DataSource.Rows.Count; i++) {
                if ((bool)DataSource.Rows[i]["aggregated"]) {
                    setDefaultValue(DataSource.Rows[i], "em_N2O");
                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Clears all rows and columns and rebuilds the schema. category is required. amount is
        /// typed object so it can hold numbers or text, while em_N2O accepts only doubles. e_nk_N2O
        /// and a_nk_N2O default to empty strings. The last four columns drive aggregation, styling
        /// and ordering.
        /// </summary>
        private void CreateColumns4DataSource() {
            if (DataSource == null)
                return;

            DataSource.Clear();
            DataSource.Columns.Clear();

            DataColumn dc = null;

            dc = new DataColumn("category", System.Type.GetType("System.String"));
            dc.Caption = "Categories";
            dc.AllowDBNull = false;
            DataSource.Columns.Add(dc);

            dc = null;

            dc = new DataColumn("amount", System.Type.GetType("System.Object"));
            dc.Caption = "Amount";
            DataSource.Columns.Add(dc);

            dc = null;

            dc = new DataColumn("em_N2O", System.Type.GetType("System.Double"));
            dc.Caption = "Emissions N2O";
            DataSource.Columns.Add(dc);

            dc = null;

            dc = new DataColumn("e_nk_N2O", System.Type.GetType("System.String"));
            dc.DefaultValue = string.Empty;
            DataSource.Columns.Add(dc);

            dc = null;

            dc = new DataColumn("a_nk_N2O", System.Type.GetType("System.String"));
            dc.DefaultValue = string.Empty;
            DataSource.Columns.Add(dc);

            dc = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            DataSource.Columns.Add(dc);

            dc = new DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
            DataSource.Columns.Add(dc);

            dc = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            DataSource.Columns.Add(dc);

            dc = new DataColumn("sort_order", System.Type.GetType("System.Int32"));
            DataSource.Columns.Add(dc);
        }

        /// <summary>
        /// Paints a cell with the computed-cell colours and gradient from application settings; it
        /// does not lock the cell.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell) {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
        }

        /// <summary>
        /// Adds into aggRow the em_N2O of every non-aggregated row whose ipcc_code starts with
        /// aggIpccCode, scanning the whole table on each call.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow) {
            DataRow dr;

            for (int i = 0; i < this.DataSource.Rows.Count; i++) {
                dr = this.DataSource.Rows[i];
                if (!(bool)dr["aggregated"] && isChild(aggIpccCode, (string)dr["ipcc_code"])) {
                    sum(aggRow, dr, "em_N2O");
                }
            }
        }

        /// <summary>
        /// Skips DBNull and text values. A DBNull total takes the first value as it is, and later
        /// values are added as doubles. Example: 0.2 then 0.3 give a total of 0.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, string columnName) {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string)) {
                aggRow[columnName] = aggRow[columnName] == DBNull.Value ? Convert.ToDouble(addRow[columnName]) : (Convert.ToDouble(aggRow[columnName]) + Convert.ToDouble(addRow[columnName]));
            }
        }

        /// <summary>
        /// Case-insensitive prefix test over the first ipccParentCode.Length characters. Example:
        /// parent "3.D" matches "3.D.2" but not "3.".
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode) {
            return string.Compare(ipccParentCode, 0, ipccChildCode, 0, ipccParentCode.Length, true) == 0;
        }
    }
}
