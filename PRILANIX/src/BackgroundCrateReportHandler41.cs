/*
 * Builds a read-only report of emissions per category. It defines a DataTable schema, shows it in
 * an UltraGrid with two-level grouped headers, writes a matching Excel header block, and rolls the
 * CO2, CH4 and N2O emissions of leaf rows up into aggregated rows whose IPCC code is a prefix of
 * theirs. All members share the DataSource table and look up its columns by name.
 * InitializeDataSource must therefore run before layout, row initialization or aggregation touch
 * the table, or those column lookups fail.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using System.Data;
using Infragistics.Excel;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

namespace PRILANIX
{
    /// <summary>
    /// Report handler whose state is the DataSource table inherited from the base class. Rows
    /// flagged "aggregated" are computed totals, and the other rows are the leaves that feed them.
    /// </summary>
    public class BackgroundCrateReportHandler41 : AbstractCrateReportHandler
    {
        /// <summary>
        /// Header captions come from getText with fixed numeric keys, so they follow the current
        /// language.
        /// </summary>
        private string LegendCategories { get { return getText(481); } }
        private string LegendMissingValue { get { return getText(166); } }
        private string LegendTypeOfActivityData { get { return getText(1105); } }
        /// <summary>
        /// Appends a mass unit to the translated caption, giving a value of the form "text [Gg]".
        /// </summary>
        private string LegendEmissions { get { return string.Format("{0} [Gg]", getText(311)); } }
        /// <summary>
        /// Combines two translated texts into an emission-factor caption of the form "text
        /// [Gg/text]".
        /// </summary>
        private string LegendEmissionFactor { get { return string.Format("{0} [Gg/{1}]", getText(220), getText(1106)); } }
        /// <summary>
        /// Builds on LegendEmissions and appends " (3)", giving "text [Gg] (3)".
        /// </summary>
        private string LegendEmissionsWithAddLabel { get { return string.Format("{0} (3)", LegendEmissions); } }
        private string LegendLegendNumberOfAnimals { get { return getText(576); } }
        private string LegendUnit { get { return getText(543); } }

        /// <summary>
        /// Stores the table exactly as passed. Its columns are not built until InitializeDataSource
        /// runs.
        /// </summary>
        public BackgroundCrateReportHandler41(string reportName, DataTable dataSource, Action loopMethod)
            : base(3, reportName, loopMethod)
        {
            DataSource = dataSource;
        }

        public override string TabText { get { return getText(1381); } }

        public override void InitializeDataSource()
        {
            // Without a table there is nothing to build, so the schema stays untouched.
            if (DataSource == null) return;

            CreateColumns4DataSource();

            // Commits the freshly cleared and rebuilt table, so it starts with no pending row
            // changes.
            DataSource.AcceptChanges();
        }
        /// <summary>
        /// Writes the year into A1 and a two-row header into zero-based rows 1 and 2.
        /// MergedCellsRegions.Add takes first row, first column, last row, last column, so (1, 0,
        /// 2, 0) spans column A over both rows.
        /// </summary>
        public override void CreateHeader(Infragistics.Excel.Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion wmcr = null;

            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            wmcr = ws.MergedCellsRegions.Add(1, 0, 2, 0);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = LegendCategories;

            wmcr = ws.MergedCellsRegions.Add(1, 1, 2, 1);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = LegendTypeOfActivityData;

            wmcr = ws.MergedCellsRegions.Add(1, 2, 2, 2);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = LegendUnit;

            // The emissions caption spans columns 3 to 5 on the upper row only. The three per-gas
            // labels below it fill row 2 in those same columns.
            wmcr = ws.MergedCellsRegions.Add(1, 3, 1, 5);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = LegendEmissions;

            wmcr = ws.MergedCellsRegions.Add(2, 3, 2, 3);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = "CO2 (Gg)";

            wmcr = ws.MergedCellsRegions.Add(2, 4, 2, 4);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = "CH4 (Gg)";

            wmcr = ws.MergedCellsRegions.Add(2, 5, 2, 5);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = "N2O (Gg)";
        }

        /// <summary>
        /// Variant of CreateHeader with six value columns instead of three. It puts an
        /// emission-factor block in columns 3 to 5 and an emissions block in columns 6 to 8, each
        /// with its own CO2, CH4 and N2O labels on row 2.
        /// </summary>
        void CreateHeaderBU(Infragistics.Excel.Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion wmcr = null;

            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            wmcr = ws.MergedCellsRegions.Add(1, 0, 2, 0);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = LegendCategories;

            wmcr = ws.MergedCellsRegions.Add(1, 1, 2, 1);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = LegendTypeOfActivityData;

            wmcr = ws.MergedCellsRegions.Add(1, 2, 2, 2);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = LegendUnit;

            wmcr = ws.MergedCellsRegions.Add(1, 3, 1, 5);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = LegendEmissionFactor;

            wmcr = ws.MergedCellsRegions.Add(1, 6, 1, 8);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = LegendEmissions;

            wmcr = ws.MergedCellsRegions.Add(2, 3, 2, 3);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = "CO2 (Gg)";

            wmcr = ws.MergedCellsRegions.Add(2, 4, 2, 4);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = "CH4 (Gg)";

            wmcr = ws.MergedCellsRegions.Add(2, 5, 2, 5);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = "N2O (Gg)";

            wmcr = ws.MergedCellsRegions.Add(2, 6, 2, 6);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = "CO2 (Gg)";

            wmcr = ws.MergedCellsRegions.Add(2, 7, 2, 7);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = "CH4 (Gg)";

            wmcr = ws.MergedCellsRegions.Add(2, 8, 2, 8);
            UltraUtilities.SetCellFormat(wmcr.CellFormat, headerBackColor, headerForeColor);
            wmcr.Value = "N2O (Gg)";
        }

        /// <summary>
        /// Configures the grid as a fixed list with no adding or deleting. The "export" mode skips
        /// every group, so exported layouts keep flat columns, while on-screen layouts get nested
        /// group headers.
        /// </summary>
        public override void InitializeLayout(Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e, string initializationType)
        {
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            if (initializationType != "export")
            {
                // Group layout with column headers hidden lets the groups act as the headers. Each
                // outer group (grp0, grp1, grp2, grp4) carries a captioned inner group, which
                // gives two header rows.
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;
                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", "");
                e.Layout.Bands[0].Groups.Add("grp2", "");
                e.Layout.Bands[0].Groups.Add("grp4", this.LegendEmissions);

                UltraGridGroup ugg = null;
                ugg = e.Layout.Bands[0].Groups.Add("grpCategories", this.LegendCategories);
                ugg.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
                ugg = e.Layout.Bands[0].Groups.Add("grpTypeOfAD", this.LegendTypeOfActivityData);
                ugg.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                ugg = e.Layout.Bands[0].Groups.Add("grpUnit", this.LegendUnit);
                ugg.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                // The three gas groups share grp4 as parent, so the emissions caption spans CO2,
                // CH4 and N2O, matching the merged Excel header.
                ugg = e.Layout.Bands[0].Groups.Add("grpCO2", "CO2");
                ugg.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp4"];
                ugg = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4");
                ugg.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp4"];
                ugg = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O");
                ugg.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp4"];
            }

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }
            else
            {
                // Export gives the category column a fixed width of 300 instead of placing it in a
                // group.
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
            }

            if (initializationType != "export")
                e.Layout.Bands[0].Columns["type_of_ad"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTypeOfAD"];
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["type_of_ad"], Color.Silver, 70, HAlign.Right);

            if (initializationType != "export")
                e.Layout.Bands[0].Columns["unit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpUnit"];
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["unit"], Color.Silver, 70, HAlign.Right);

            if (initializationType != "export")
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_co2"], Color.Silver, 70, HAlign.Right);

            if (initializationType != "export")
                e.Layout.Bands[0].Columns["em_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_ch4"], Color.Silver, 70, HAlign.Right);

            if (initializationType != "export")
                e.Layout.Bands[0].Columns["em_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_n2o"], Color.Silver, 70, HAlign.Right);

            // Codes, levels, flags, emission factors and the two notation-key column sets stay in
            // the table for logic and styling but are not shown.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;

            e.Layout.Bands[0].Columns["ef_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["ef_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["ef_n2o"].Hidden = true;

            e.Layout.Bands[0].Columns["e_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_n2o"].Hidden = true;

            e.Layout.Bands[0].Columns["a_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_n2o"].Hidden = true;

            if (initializationType != "export")
            {
                // ApplyStyleToGrid is called with null event arguments here, so on-screen grids
                // get the computed-cell styling as soon as the layout is set.
                this.ApplyStyleToGrid(e.Layout.Grid, null);
                // Label heights are fixed so the empty outer caption stays short and the
                // categories caption has room to wrap.
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 50);
            }
        }

        /// <summary>
        /// Called per grid row. ipcc_level and aggregated are unboxed directly, so every row needs
        /// non-null values there, or the casts throw.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // Levels 0 and 1 render bold, marking top-level categories.
            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;

            // Aggregated rows show computed values, so their value cells get the computed-cell
            // look and are locked against editing.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                ApplyStyleToCell(e.Row.Cells["type_of_ad"]);
                e.Row.Cells["type_of_ad"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["unit"]);
                e.Row.Cells["unit"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["ef_co2"]);
                e.Row.Cells["ef_co2"].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells["ef_ch4"]);
                e.Row.Cells["ef_ch4"].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells["ef_n2o"]);
                e.Row.Cells["ef_n2o"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["em_co2"]);
                e.Row.Cells["em_co2"].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells["em_ch4"]);
                e.Row.Cells["em_ch4"].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells["em_n2o"]);
                e.Row.Cells["em_n2o"].Activation = Activation.NoEdit;
            }
            else
            {
                EnableCell(e.Row.Cells["type_of_ad"]);

                EnableCell(e.Row.Cells["ef_co2"]);
                EnableCell(e.Row.Cells["ef_ch4"]);
                EnableCell(e.Row.Cells["ef_n2o"]);

                EnableCell(e.Row.Cells["em_co2"]);
                EnableCell(e.Row.Cells["em_ch4"]);
                EnableCell(e.Row.Cells["em_n2o"]);

                // When ApplyNKToolTip returns a non-null value, it replaces the stored emission in
                // the underlying DataRow. Null keeps the current value, because the ?? writes the
                // old value back.
                drv.Row["em_co2"] = ApplyNKToolTip(e.Row, "em_co2", "e_nk_co2") ?? drv.Row["em_co2"];
                drv.Row["em_ch4"] = ApplyNKToolTip(e.Row, "em_ch4", "e_nk_ch4") ?? drv.Row["em_ch4"];
                drv.Row["em_n2o"] = ApplyNKToolTip(e.Row, "em_n2o", "e_nk_n2o") ?? drv.Row["em_n2o"];
            }

            // type_of_ad is an Object column, so it can hold text instead of a number. Any text
            // value is highlighted red on light gray, after the branches above, so it overrides
            // their coloring.
            if (e.Row.Cells["type_of_ad"].Value is string)
            {
                e.Row.Cells["type_of_ad"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["type_of_ad"].Appearance.BackColor = Color.LightGray;
            }
        }

        public override void SaveChanges()
        { }

        /// <summary>
        /// Applies the numeric format only to the activity-data, emission-factor and emission
        /// columns. Category and unit keep their own display.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection["type_of_ad"].Format = format;
            columnsCollection["ef_co2"].Format = format;
            columnsCollection["ef_ch4"].Format = format;
            columnsCollection["ef_n2o"].Format = format;
            columnsCollection["em_co2"].Format = format;
            columnsCollection["em_ch4"].Format = format;
            columnsCollection["em_n2o"].Format = format;
        }

        /// <summary>
        /// Applies the shared grid style first, then paints the computed-cell look back onto the
        /// value cells of aggregated rows. The method returns early for a sender that is not an
        /// UltraGrid or a grid without a data source.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            if (!(sender is UltraGrid)) return;

            UltraGrid grid = (UltraGrid)sender;

            if (grid.DataSource == null) return;

            foreach (UltraGridRow row in grid.Rows)
            {
                if ((bool)row.Cells["aggregated"].Value)
                {
                    ApplyStyleToCell(row.Cells["type_of_ad"]);
                    ApplyStyleToCell(row.Cells["ef_co2"]);
                    ApplyStyleToCell(row.Cells["ef_ch4"]);
                    ApplyStyleToCell(row.Cells["ef_n2o"]);
                    ApplyStyleToCell(row.Cells["em_co2"]);
                    ApplyStyleToCell(row.Cells["em_ch4"]);
                    ApplyStyleToCell(row.Cells["em_n2o"]);
                }
            }
        }

        /// <summary>
        /// For each aggregated row, first sets the emission columns through setDefaultValue, then
        /// adds the leaf values under its code. Only non-aggregated rows are summed, so nested
        /// totals each add the leaves directly and never count a sub-total twice. The order of the
        /// aggregated rows therefore does not change the result.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                if ((bool)DataSource.Rows[i]["aggregated"])
                {
                    setDefaultValue(DataSource.Rows[i], "em_co2");
                    setDefaultValue(DataSource.Rows[i], "em_ch4");
                    setDefaultValue(DataSource.Rows[i], "em_n2o");

                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Colors come from the application settings, so computed cells follow the user's chosen
        /// colors and gradient.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
        }

        /// <summary>
        /// Clears rows and then columns, so calling it again rebuilds the schema from scratch and
        /// discards all data.
        /// </summary>
        void CreateColumns4DataSource()
        {
            if (DataSource == null) return;

            DataSource.Clear();
            DataSource.Columns.Clear();

            DataColumn dc = null;

            dc = new DataColumn("category", Type.GetType("System.String"));
            dc.Caption = "Categories";
            dc.AllowDBNull = false;
            DataSource.Columns.Add(dc);

            // Object type lets activity data hold either a number or a text value. InitializeRow
            // highlights text values.
            dc = new DataColumn("type_of_ad", Type.GetType("System.Object"));
            dc.Caption = "Type of Activity Data";
            DataSource.Columns.Add(dc);

            dc = new DataColumn("unit", Type.GetType("System.String"));
            dc.Caption = "Unit";
            DataSource.Columns.Add(dc);

            dc = new DataColumn("ef_co2", Type.GetType("System.Double"));
            dc.Caption = "Emission Factor CO2";
            DataSource.Columns.Add(dc);
            dc = new DataColumn("ef_ch4", Type.GetType("System.Double"));
            dc.Caption = "Emission Factor CH4";
            DataSource.Columns.Add(dc);
            dc = new DataColumn("ef_n2o", Type.GetType("System.Double"));
            dc.Caption = "Emission Factor N2O";
            DataSource.Columns.Add(dc);

            // Emission columns are Object, so a cell can hold a number or a string. sum skips
            // strings when totaling.
            dc = new DataColumn("em_co2", Type.GetType("System.Object"));
            dc.Caption = "Emissions CO2";
            DataSource.Columns.Add(dc);
            dc = new DataColumn("em_ch4", Type.GetType("System.Object"));
            dc.Caption = "Emissions CH4";
            DataSource.Columns.Add(dc);
            dc = new DataColumn("em_n2o", Type.GetType("System.Object"));
            dc.Caption = "Emissions N2O";
            DataSource.Columns.Add(dc);

            dc = new DataColumn("e_nk_co2", Type.GetType("System.String"));
            DataSource.Columns.Add(dc);
            dc = new DataColumn("e_nk_ch4", Type.GetType("System.String"));
            DataSource.Columns.Add(dc);
            dc = new DataColumn("e_nk_n2o", Type.GetType("System.String"));
            DataSource.Columns.Add(dc);

            // Empty-string defaults mean new rows start with a blank string rather than DBNull in
            // these columns.
            dc = new DataColumn("a_nk_co2", Type.GetType("System.String"));
            dc.DefaultValue = string.Empty;
            DataSource.Columns.Add(dc);
            dc = new DataColumn("a_nk_ch4", Type.GetType("System.String"));
            dc.DefaultValue = string.Empty;
            DataSource.Columns.Add(dc);
            dc = new DataColumn("a_nk_n2o", Type.GetType("System.String"));
            dc.DefaultValue = string.Empty;
            DataSource.Columns.Add(dc);

            dc = new DataColumn("ipcc_code", Type.GetType("System.String"));
            DataSource.Columns.Add(dc);
            dc = new DataColumn("ipcc_level", Type.GetType("System.Int32"));
            DataSource.Columns.Add(dc);
            dc = new DataColumn("aggregated", Type.GetType("System.Boolean"));
            DataSource.Columns.Add(dc);
        }

        /// <summary>
        /// Scans the whole table for each aggregated row, so one call costs one pass over all rows.
        /// Rows matched by isChild that are not aggregated add their three emission values into
        /// aggRow.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, System.Data.DataRow aggRow)
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                DataRow r = DataSource.Rows[i];

                if (!((bool)r["aggregated"]) && isChild(aggIpccCode, (string)r["ipcc_code"]))
                {
                    sum(aggRow, r, "em_co2");
                    sum(aggRow, r, "em_ch4");
                    sum(aggRow, r, "em_n2o");
                }
            }
        }

        /// <summary>
        /// Adds one column of addRow into aggRow, treating a DBNull total as 0. DBNull and string
        /// values in addRow are skipped. For example, a DBNull total plus 2.5 gives 2.5, and a
        /// further 1.0 gives 3.5.
        /// </summary>
        void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
            {
                aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? 0.0 : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// string.Compare only looks at the first parent-length characters of each string, so a
        /// child shorter than the parent never matches. For example, "1" is not a child of "1A".
        /// </summary>
        bool isChild(string ipccParentCode, string ipccChildCode)
        {
            // Prefix match that ignores case, so every code starting with the parent's code counts
            // as a child. With parent "1A" both "1A1" and "1A" itself match, but "1A10" does not
            // match parent "1A1", because a digit run may not continue past the parent's code.
            // An empty parent code matches every row.
            return string.Compare(ipccParentCode, 0, ipccChildCode, 0, ipccParentCode.Length, true) == 0
                && !(ipccParentCode.Length > 0 && ipccChildCode.Length > ipccParentCode.Length
                     && char.IsDigit(ipccParentCode[ipccParentCode.Length - 1])
                     && char.IsDigit(ipccChildCode[ipccParentCode.Length]));
        }
    }
}
