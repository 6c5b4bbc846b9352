/*
 * Builds and styles a grid and an Excel header for a table of categories with an activity amount,
 * an area and N2O emissions in Gg, and fills in totals for aggregated rows. InitializeDataSource
 * rebuilds the DataTable schema and removes any rows. The grid's InitializeLayout and
 * InitializeRow handlers then arrange the columns and mark aggregated rows as read-only computed
 * cells. CreateHeader writes the matching two-row header to a worksheet. ComputeAggregatedValues
 * goes through every aggregated row and sums into it the amount, area and em_N2O of each
 * non-aggregated row whose ipcc_code begins with that row's code.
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
    /// ComputeAggregatedValues writes totals back into the same rows the grid shows.
    /// </summary>
    class BackgroundAFOLUCrateReportHandler37 : AbstractCrateReportHandler {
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
        /// Joins texts 902 and 903 as "first (second)". The same string labels the grid group and
        /// the Excel header cell, so the two always match.
        /// </summary>
        private string LegendAmount {
            get { return string.Format("{0} ({1})", getText(902), getText(903)); }
        }

        /// <summary>
        /// Label for the area column, with the unit fixed as hectares in the format string.
        /// </summary>
        private string LegendArea {
            get { return string.Format("{0} (ha)", getText(895), getText(903)); }
        }

        /// <summary>
        /// The table is stored as given; its columns are only built when InitializeDataSource runs.
        /// </summary>
        public BackgroundAFOLUCrateReportHandler37(string reportName, DataTable dataSource, Action loopMethod)
            : base(3, reportName, loopMethod) {
            this.DataSource = dataSource;
        }

        public override string TabText {
            get { return getText(1368); }
        }

        /// <summary>
        /// Does nothing when no table was supplied. Rebuilding the schema removes all rows, and
        /// AcceptChanges then leaves the empty table with no pending changes.
        /// </summary>
        public override void InitializeDataSource() {
            if (DataSource == null)
                return;

            CreateColumns4DataSource();

            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Writes the year title to A1, then a two-row header in worksheet rows 2 and 3 (zero-based
        /// 1 and 2). MergedCellsRegions.Add takes first row, first column, last row, last column.
        /// Columns A to D line up with category, amount, area and em_N2O.
        /// </summary>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor) {
            WorksheetMergedCellsRegion mcr = null;
            ws.GetCell("A1").Value = string.Format("{0}: {1}", getText(91), SharedItems.Instance.CurrentInventory.Year);

            // Categories spans both header rows in column A, because it has no legend line below
            // it.
            mcr = ws.MergedCellsRegions.Add(1, 0, 2, 0);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = Categories;

            // Activity data covers B2:C2, so it sits above both the amount and the area legend.
            mcr = ws.MergedCellsRegions.Add(1, 1, 1, 2);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = ActivityData;

            mcr = ws.MergedCellsRegions.Add(1, 3, 1, 3);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = Emissions;

            // The second header row holds one legend cell under each value column.
            mcr = ws.MergedCellsRegions.Add(2, 1, 2, 1);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = LegendAmount;

            mcr = ws.MergedCellsRegions.Add(2, 2, 2, 2);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = LegendArea;

            mcr = ws.MergedCellsRegions.Add(2, 3, 2, 3);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = "N2O (Gg)";
        }

        /// <summary>
        /// On screen the grid uses group layout with column headers hidden, so a two-level group
        /// tree serves as the header. The top level holds a blank group, activity data and
        /// emissions; below them are category, the amount legend, the area legend and N2O (Gg),
        /// matching the Excel header. For "export" no groups are built, column headers are not
        /// hidden here, and the category column gets width 300.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType) {
            // Set the override properties that will apply to the entire grid.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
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
                // Each sub-group is tied to its top group through RowLayoutGroupInfo.ParentGroup.
                // The same group keys are looked up again below when columns are placed, so
                // renaming a key means changing both places.
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
                grp = e.Layout.Bands[0].Groups.Add("grpAmount", LegendAmount);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                grp = e.Layout.Bands[0].Groups.Add("grpArea", LegendArea);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                grp = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O (Gg)");
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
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
                e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["area"], Color.Silver, 70, HAlign.Right);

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
                // Called with null args so it only restyles; ApplyStyleToGrid also marks the cells
                // of aggregated rows.
                ApplyStyleToGrid(e.Layout.Grid, null);

                // Fixed label heights for the blank top group and the categories sub-group.
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 50);
            }
        }

        /// <summary>
        /// Rows at ipcc_level 1 or lower get a bold category. Aggregated rows are locked and styled
        /// as computed, because their values come from ComputeAggregatedValues. A row whose level
        /// or aggregated value is null, such as a newly added row, is neither bold nor aggregated.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e) {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            if (e.Row.Cells["ipcc_level"].Value is int && (int)e.Row.Cells["ipcc_level"].Value <= 1)
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;

            if (e.Row.Cells["aggregated"].Value is bool && (bool)e.Row.Cells["aggregated"].Value) {
                ApplyStyleToCell(e.Row.Cells["amount"]);
                e.Row.Cells["amount"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["area"]);
                e.Row.Cells["area"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["em_N2O"]);
                e.Row.Cells["em_N2O"].Activation = Activation.NoEdit;
            }
            else {
                // Other rows have the three value cells made editable through the base EnableCell.
                EnableCell(e.Row.Cells["amount"]);
                EnableCell(e.Row.Cells["area"]);
                EnableCell(e.Row.Cells["em_N2O"]);
            }

            // Amount and area are object columns, so a cell can hold text instead of a number.
            // Such text is shown in bold red, and sum skips it when building totals.
            if (e.Row.Cells["amount"].Value is string) {
                e.Row.Cells["amount"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["amount"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            if (e.Row.Cells["area"].Value is string) {
                e.Row.Cells["area"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["area"].Appearance.FontData.Bold = DefaultableBoolean.True; ;
            }
        }

        public override void SaveChanges() {
        }

        /// <summary>
        /// Applies one display format to the three numeric value columns; category and the hidden
        /// columns keep their own formats.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format) {
            columnsCollection["amount"].Format = format;
            columnsCollection["area"].Format = format;
            columnsCollection["em_N2O"].Format = format;
        }

        /// <summary>
        /// Applies the shared grid style first, then restyles the amount, area and em_N2O cells of
        /// aggregated rows, so the computed colours are set after the general ones. A sender that
        /// is not an UltraGrid gets only the shared style. The cast expects a bool in every row's
        /// aggregated cell.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args) {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            if (!(sender is UltraGrid))
                return;

            UltraGrid grid = (UltraGrid)sender;

            if (grid.DataSource != null) {
                foreach (UltraGridRow row in grid.Rows)
                if ((bool)row.Cells["aggregated"].Value) {
                    ApplyStyleToCell(row.Cells["amount"]);
                    ApplyStyleToCell(row.Cells["area"]);
                    ApplyStyleToCell(row.Cells["em_N2O"]);
                }
            }
        }

        /// <summary>
        /// Each aggregated row has its three value columns passed to the base setDefaultValue and
        /// then receives the sums of its children. Children are only non-aggregated rows, so nested
        /// aggregates never count a leaf twice, and the order in which aggregated rows are handled
        /// does not affect the result.
        /// </summary>
        protected override void ComputeAggregatedValues() {
            for (int i = 0; i < DataSource.Rows.Count; i++) {
                if ((bool)DataSource.Rows[i]["aggregated"]) {
                    setDefaultValue(DataSource.Rows[i], "amount");
                    setDefaultValue(DataSource.Rows[i], "area");
                    setDefaultValue(DataSource.Rows[i], "em_N2O");
                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Clears all rows and columns and rebuilds the fixed schema. category is required. amount
        /// and area are typed object so they can hold numbers or text, while em_N2O accepts only
        /// doubles. e_nk_N2O and a_nk_N2O default to empty strings. ipcc_code, ipcc_level,
        /// aggregated and sort_order drive aggregation, styling and ordering.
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

            dc = new DataColumn("area", System.Type.GetType("System.Object"));
            dc.Caption = "Area";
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
        /// Paints a cell with the computed-cell text colour, background colours and gradient from
        /// application settings; it does not lock the cell.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell) {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
        }

        /// <summary>
        /// Adds into aggRow the amount, area and em_N2O of every non-aggregated row whose ipcc_code
        /// starts with aggIpccCode, scanning the whole table on each call. The aggregate row itself
        /// is skipped because it is flagged aggregated.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow) {
            DataRow dr;

            for (int i = 0; i < this.DataSource.Rows.Count; i++) {
                dr = this.DataSource.Rows[i];
                if (!(bool)dr["aggregated"] && isChild(aggIpccCode, (string)dr["ipcc_code"])) {
                    sum(aggRow, dr, "amount");
                    sum(aggRow, dr, "area");
                    sum(aggRow, dr, "em_N2O");
                }
            }
        }

        /// <summary>
        /// Adds one column of addRow into aggRow, skipping DBNull and text values. A DBNull total
        /// takes the first value as it is; later values are added as doubles. Example: a DBNull
        /// total with children 2.5 and 1.0 becomes 2.5, then 3.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, string columnName) {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string)) {
                aggRow[columnName] = aggRow[columnName] == DBNull.Value ? Convert.ToDouble(addRow[columnName]) : (Convert.ToDouble(aggRow[columnName]) + Convert.ToDouble(addRow[columnName]));
            }
        }

        /// <summary>
        /// Case-insensitive prefix test that compares the first ipccParentCode.Length characters of
        /// both codes. Example: parent "3.D" matches child "3.d.1", but a child shorter than the
        /// parent, such as "3.", does not match.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode) {
            return string.Compare(ipccParentCode, 0, ipccChildCode, 0, ipccParentCode.Length, true) == 0;
        }
    }
}
