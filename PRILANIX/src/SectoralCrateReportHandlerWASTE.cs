/*
 * Drives one grid tab and its worksheet export over a table of categories with seven emission
 * columns. Rows flagged aggregated hold totals built from the leaf rows below them in a code tree.
 * InitializeDataSource defines the table's columns. InitializeLayout and InitializeRow then shape
 * the grid: the gas columns sit under one emissions header on screen, and aggregated or locked
 * cells are made read-only. CreateHeader writes the matching header for the export sheet, and
 * ComputeAggregatedValues fills each aggregated row through ComputeAggregatedValue4Row, sum and
 * isChild. AfterDataReloading calls FillPrecursors on the table, and SaveChanges hands edited
 * non-aggregated rows to SavePrecursors, then accepts all changes.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Excel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using PRILANIX.Properties;

namespace PRILANIX
{
    /// <summary>
    /// Fills in the hooks of AbstractCrateReportHandler for one table. Nearly every member looks up
    /// columns by the string names InitializeDataSource gives them, so renaming a column there
    /// means changing every matching string lookup in this class.
    /// </summary>
    public class SectoralCrateReportHandlerWASTE : AbstractCrateReportHandler
    {
        /// <summary>
        /// Created once in the constructor and kept for the handler's life. AfterDataReloading
        /// reads through it and SaveChanges writes through it, both keyed by the current
        /// inventory's id.
        /// </summary>
        public PrecursorDbManager PrecursorManager { get; private set; }

        private string LegendCategories
        {
            get { return getText(481); }
        }

        /// <summary>
        /// Caption over the seven gas columns, used both as the on-screen group header and in the
        /// merged export cell. The text from getText gets a fixed unit suffix, so it reads as the
        /// looked-up text followed by " [Gg]".
        /// </summary>
        private string LegendEmissions
        {
            get { return string.Format("{0} [Gg]", getText(311)); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        /// <summary>
        /// Stores the caller's table reference, so this handler and the caller work on the same
        /// DataTable; its columns are defined later by InitializeDataSource.
        /// </summary>
        public SectoralCrateReportHandlerWASTE(string reportName, System.Data.DataTable dataSource, Action loopMethod)
            : base(3, reportName, loopMethod)
        {
            this.DataSource = dataSource;
            this.PrecursorManager = new PrecursorDbManager();
        }

        #region TabReportHandler members
        public override string TabText 
        { 
            get { return getText(1377); } 
        }

        public override void InitializeDataSource()
        {
            // A handler built with a null table does nothing here, and SaveChanges returns early
            // the same way.
            if (this.DataSource == null) return;
            // Rows are cleared before columns, and the schema is rebuilt from scratch on each
            // call, so any earlier columns and their data are dropped.
            DataSource.Clear();
            DataSource.Columns.Clear();
            DataColumn itemColumn = null;
            //DataColumns
            itemColumn = new DataColumn("category", System.Type.GetType("System.String"));
            itemColumn.Caption = "Categories";
            itemColumn.AllowDBNull = false;
            DataSource.Columns.Add(itemColumn);

            // The three direct-gas columns are typed Object with a DBNull default, so a cell can
            // hold a number, a string or nothing; sum adds only values that are neither DBNull nor
            // strings.
            itemColumn = new DataColumn("em_co2", System.Type.GetType("System.Object"));
            itemColumn.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("em_ch4", System.Type.GetType("System.Object"));
            itemColumn.Caption = "CH4";
            itemColumn.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("em_n2o", System.Type.GetType("System.Object"));
            itemColumn.Caption = "N2O";
            itemColumn.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(itemColumn);
            // Each precursor column is a Double starting at 0.0 and has a Boolean *_locked partner
            // starting at false. InitializeRow makes the value cell read-only when its partner is
            // true.
            itemColumn = new DataColumn("em_nox", System.Type.GetType("System.Double"));
            itemColumn.Caption = "NOx";
            itemColumn.DefaultValue = 0.0;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("em_nox_locked", System.Type.GetType("System.Boolean"));
            itemColumn.DefaultValue = false;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("em_co", System.Type.GetType("System.Double"));
            itemColumn.Caption = "CO";
            itemColumn.DefaultValue = 0.0;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("em_co_locked", System.Type.GetType("System.Boolean"));
            itemColumn.DefaultValue = false;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("em_nmvoc", System.Type.GetType("System.Double"));
            itemColumn.Caption = "NMVOCs";
            itemColumn.DefaultValue = 0.0;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("em_nmvoc_locked", System.Type.GetType("System.Boolean"));
            itemColumn.DefaultValue = false;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("em_so2", System.Type.GetType("System.Double"));
            itemColumn.Caption = "SO2";
            itemColumn.DefaultValue = 0.0;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("em_so2_locked", System.Type.GetType("System.Boolean"));
            itemColumn.DefaultValue = false;
            DataSource.Columns.Add(itemColumn);

            // These metadata columns have no default, so they stay DBNull unless the loader fills
            // them. The direct casts of ipcc_level, aggregated and ipcc_code elsewhere in this
            // class throw on DBNull.
            itemColumn = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("memo_item", System.Type.GetType("System.String"));
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            DataSource.Columns.Add(itemColumn);
            // The *_nk strings pair with the three direct-gas columns by name. InitializeRow
            // passes them to ApplyNKToolTip, and the grid keeps them hidden.
            itemColumn = new DataColumn("co2_nk", System.Type.GetType("System.String"));
            itemColumn.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("ch4_nk", System.Type.GetType("System.String"));
            itemColumn.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(itemColumn);
            itemColumn = new DataColumn("n2o_nk", System.Type.GetType("System.String"));
            itemColumn.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(itemColumn);
        }

        /// <summary>
        /// Writes the export sheet's header in rows 1 to 3. The layout mirrors the on-screen
        /// grouping: a category label spanning two rows, one emissions label across all gas
        /// columns, then one gas name per column from B to H, in the same order as the em_ columns.
        /// </summary>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion region = null;
            WorksheetCell cell = null;
            ws.GetCell("A1").Value = string.Format("{0}: {1}", getText(91), SharedItems.Instance.CurrentInventory.Year);

            // MergedCellsRegions.Add takes zero-based first row, first column, last row and last
            // column. So (1, 0, 2, 0) merges A2:A3 for the categories label, and (1, 1, 1, 7)
            // merges B2:H2 for the emissions label.
            region = ws.MergedCellsRegions.Add(1, 0, 2, 0);
            UltraUtilities.SetCellFormat(region.CellFormat, headerBackColor, headerForeColor);
            region.Value = LegendCategories;
            region = ws.MergedCellsRegions.Add(1, 1, 1, 7);
            UltraUtilities.SetCellFormat(region.CellFormat, headerBackColor, headerForeColor);
            region.Value = LegendEmissions;
            // Row 3 gets one header per gas, in the same left-to-right order as the data columns,
            // each cell using the header colors passed in.
            cell = ws.GetCell("B3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "CO2";
            cell = ws.GetCell("C3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "CH4";
            cell = ws.GetCell("D3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "N2O";
            cell = ws.GetCell("E3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "NOx";
            cell = ws.GetCell("F3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "CO";
            cell = ws.GetCell("G3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "NMVOCs";
            cell = ws.GetCell("H3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "SO2";
        }

        /// <summary>
        /// Configures the grid's first band. For any initializationType other than "export" it also
        /// builds a two-level group header; the export path keeps a flat layout. Column styling,
        /// widths, read-only flags and hidden columns are applied in both paths.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            // grp0 and grp1 are added before the child groups that name them as parent, and every
            // group exists before columns are assigned to it below. With column headers off, the
            // group captions are the only header text shown.
            if (initializationType != "export")
            {
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;
                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", LegendEmissions);
                UltraGridGroup group = null;
                group = e.Layout.Bands[0].Groups.Add("grpCategories", this.LegendCategories);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
                group = e.Layout.Bands[0].Groups.Add("grpCO2", "CO2");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                group = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                group = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                group = e.Layout.Bands[0].Groups.Add("grpNOx", "NOx");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                group = e.Layout.Bands[0].Groups.Add("grpCO", "CO");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                group = e.Layout.Bands[0].Groups.Add("grpNMVOC", "NMVOCs (1)");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                group = e.Layout.Bands[0].Groups.Add("grpSO2", "SO2");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            }
            if (initializationType != "export")
            {
                // Each ParentGroup assignment is guarded the same way because the groups it names
                // are only created on the non-export path.
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
            }
            // category is read-only and grey for every row, with its header marked Fixed.
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["category"].Width = 400;
            e.Layout.Bands[0].Columns["category"].Header.Fixed = true;
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
            }
            // The three direct gases are read-only at column level; InitializeRow calls EnableCell
            // on them for rows that are not aggregated.
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_co2"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_co2"].MinWidth = 100;
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
            }
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_ch4"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_ch4"].MinWidth = 100;
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
            }
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_n2o"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_n2o"].MinWidth = 100;
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_nox"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNOx"];
            }
            // Precursor columns stay editable at column level. InitializeRow locks them per row
            // when the row is aggregated or the matching *_locked flag is true, and the flag
            // column itself is hidden.
            e.Layout.Bands[0].Columns["em_nox"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["em_nox"].MinWidth = 100;
            e.Layout.Bands[0].Columns["em_nox_locked"].Hidden = true;
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_co"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO"];
            }
            e.Layout.Bands[0].Columns["em_co"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["em_co"].MinWidth = 100;
            e.Layout.Bands[0].Columns["em_co_locked"].Hidden = true;
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_nmvoc"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNMVOC"];
            }
            e.Layout.Bands[0].Columns["em_nmvoc"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["em_nmvoc"].MinWidth = 100;
            e.Layout.Bands[0].Columns["em_nmvoc_locked"].Hidden = true;
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_so2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSO2"];
            }
            e.Layout.Bands[0].Columns["em_so2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["em_so2"].MinWidth = 100;
            e.Layout.Bands[0].Columns["em_so2_locked"].Hidden = true;
            // Metadata and *_nk columns remain in the table for the code to read but are never
            // shown.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["memo_item"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["co2_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["n2o_nk"].Hidden = true;

            if (initializationType != "export")
            {
                // ApplyStyleToGrid receives null for its preferences argument here and also
                // restyles aggregated rows already in the grid. The two label heights are set
                // after it runs.
                this.ApplyStyleToGrid(e.Layout.Grid, null);
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0,30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 70);
            }
        }

        /// <summary>
        /// Runs once per grid row. It bolds top-level rows and makes every value cell of an
        /// aggregated row read-only with the computed-cell style. For other rows it enables the
        /// direct-gas cells, applies the NK tooltips and locks flagged precursor cells.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;
            // Captured before any write through drv.Row, because those writes themselves change
            // RowState to Modified, and the final check needs the state the row arrived with.
            DataRowState initialState = drv.Row.RowState;

            // ipcc_level must never be DBNull, or the cast throws; the same applies to the
            // aggregated and *_locked casts below. Rows at level 1 or above the tree are shown in
            // bold.
            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            }

            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                // Aggregated rows hold totals filled by ComputeAggregatedValues, so all seven
                // value cells get the computed-cell colors and none can be edited;
                // ApplyStyleToGrid repeats this styling when preferences change.
                this.ApplyStyleToCell(e.Row.Cells["em_co2"]);
                e.Row.Cells["em_co2"].Activation = Activation.NoEdit;
                this.ApplyStyleToCell(e.Row.Cells["em_ch4"]);
                e.Row.Cells["em_ch4"].Activation = Activation.NoEdit;
                this.ApplyStyleToCell(e.Row.Cells["em_n2o"]);
                e.Row.Cells["em_n2o"].Activation = Activation.NoEdit;
                this.ApplyStyleToCell(e.Row.Cells["em_nox"]);
                e.Row.Cells["em_nox"].Activation = Activation.NoEdit;
                this.ApplyStyleToCell(e.Row.Cells["em_co"]);
                e.Row.Cells["em_co"].Activation = Activation.NoEdit;
                this.ApplyStyleToCell(e.Row.Cells["em_nmvoc"]);
                e.Row.Cells["em_nmvoc"].Activation = Activation.NoEdit;
                this.ApplyStyleToCell(e.Row.Cells["em_so2"]);
                e.Row.Cells["em_so2"].Activation = Activation.NoEdit;
            }
            else
            {                
                this.EnableCell(e.Row.Cells["em_co2"]);
                this.EnableCell(e.Row.Cells["em_ch4"]);
                this.EnableCell(e.Row.Cells["em_n2o"]);
                // When ApplyNKToolTip returns null, the ?? writes the current value back. The
                // value is kept, but the assignment still happens.
                drv.Row["em_co2"] = this.ApplyNKToolTip(e.Row, "em_co2", "co2_nk") ?? drv.Row["em_co2"];
                drv.Row["em_ch4"] = this.ApplyNKToolTip(e.Row, "em_ch4", "ch4_nk") ?? drv.Row["em_ch4"];
                drv.Row["em_n2o"] = this.ApplyNKToolTip(e.Row, "em_n2o", "n2o_nk") ?? drv.Row["em_n2o"];
                // A true *_locked flag makes only that one precursor cell read-only and light
                // grey; a false flag leaves the cell's settings as they are.
                if ((bool)e.Row.Cells["em_nox_locked"].Value)
                {
                    e.Row.Cells["em_nox"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_nox"].Appearance.BackColor = Color.LightGray;
                }
                if ((bool)e.Row.Cells["em_co_locked"].Value)
                {
                    e.Row.Cells["em_co"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_co"].Appearance.BackColor = Color.LightGray;
                }
                if ((bool)e.Row.Cells["em_nmvoc_locked"].Value)
                {
                    e.Row.Cells["em_nmvoc"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_nmvoc"].Appearance.BackColor = Color.LightGray;
                }
                if ((bool)e.Row.Cells["em_so2_locked"].Value)
                {
                    e.Row.Cells["em_so2"].Activation = Activation.NoEdit;
                    e.Row.Cells["em_so2"].Appearance.BackColor = Color.LightGray;
                }
            }
            
            // Marks the row unchanged after the NK tooltips rewrite the direct-gas values, so that
            // SaveChanges sees only edits made by the user afterwards. A row that already held a
            // pending edit keeps its Modified state, so that edit is still saved.
            if (initialState != DataRowState.Modified) drv.Row.AcceptChanges();
        }

        /// <summary>
        /// Only leaf rows are written. Aggregated rows are skipped whatever their state, and among
        /// the rest only Added and Modified rows are saved, both through the same SavePrecursors
        /// call; Deleted and Unchanged rows are passed over.
        /// </summary>
        public override void SaveChanges()
        {
            if (this.DataSource == null) return;
            foreach (DataRow row in this.DataSource.Rows)
            {
                if (!(bool)row["aggregated"])
                {
                    switch (row.RowState)
                    {
                        case DataRowState.Added:
                            this.PrecursorManager.SavePrecursors(row, SharedItems.Instance.CurrentInventory.InventoryId);
                            break;
                        case DataRowState.Modified:
                            this.PrecursorManager.SavePrecursors(row, SharedItems.Instance.CurrentInventory.InventoryId);
                            break;
                    }
                }
            }
            // Runs after the loop, so every row, including skipped aggregated ones, becomes
            // Unchanged and the next save sees only new edits. If SavePrecursors throws, this line
            // is not reached and all pending changes remain.
            this.DataSource.AcceptChanges();
        }

        /// <summary>
        /// Sets the display format of the seven value columns only; the hidden flag and metadata
        /// columns keep their own.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection["em_co2"].Format = format;
            columnsCollection["em_ch4"].Format = format;
            columnsCollection["em_n2o"].Format = format;
            columnsCollection["em_nox"].Format = format;
            columnsCollection["em_co"].Format = format;
            columnsCollection["em_nmvoc"].Format = format;
            columnsCollection["em_so2"].Format = format;
            
        }

        /// <summary>
        /// Applies the shared grid style first, then gives every aggregated row's seven value cells
        /// the computed-cell colors, matching what InitializeRow does. Rows are only walked when
        /// sender is an UltraGrid with a data source bound.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);
            if (sender is UltraGrid)
            {
                UltraGrid grid = (UltraGrid)sender;
                if (grid.DataSource != null)
                {
                    foreach (UltraGridRow row in grid.Rows)
                    {
                        // Every grid row must carry a non-null aggregated value here, or the cast
                        // throws.
                        if ((bool)row.Cells["aggregated"].Value)
                        {
                            this.ApplyStyleToCell(row.Cells["em_co2"]);
                            this.ApplyStyleToCell(row.Cells["em_ch4"]);
                            this.ApplyStyleToCell(row.Cells["em_n2o"]);
                            this.ApplyStyleToCell(row.Cells["em_nox"]);
                            this.ApplyStyleToCell(row.Cells["em_co"]);
                            this.ApplyStyleToCell(row.Cells["em_nmvoc"]);
                            this.ApplyStyleToCell(row.Cells["em_so2"]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans rows in table order. For each aggregated row it runs setDefaultValue on each of
        /// the seven value columns, then adds the matching leaf rows into it through
        /// ComputeAggregatedValue4Row. Each aggregated row triggers a full table scan, so the work
        /// grows with aggregated rows times all rows. DataSource must not be null here, as there is
        /// no early return.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < this.DataSource.Rows.Count; i++)
            {
                if ((bool)this.DataSource.Rows[i]["aggregated"])
                {
                    setDefaultValue(this.DataSource.Rows[i], "em_co2");
                    setDefaultValue(this.DataSource.Rows[i], "em_ch4");
                    setDefaultValue(this.DataSource.Rows[i], "em_n2o");
                    setDefaultValue(this.DataSource.Rows[i], "em_nox");
                    setDefaultValue(this.DataSource.Rows[i], "em_co");
                    setDefaultValue(this.DataSource.Rows[i], "em_nmvoc");
                    setDefaultValue(this.DataSource.Rows[i], "em_so2");
                    // ipcc_code must be a non-null string on every aggregated row, or this cast
                    // throws.
                    this.ComputeAggregatedValue4Row((string)this.DataSource.Rows[i]["ipcc_code"], this.DataSource.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Reads the four computed-cell appearance values from the application settings on each
        /// call, so the settings current at that moment are used.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = global::PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = global::PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = global::PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = global::PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
        }

        #endregion

        /// <summary>
        /// Adds the seven emission columns of every descendant leaf of aggIpccCode into aggRow.
        /// aggRow must already be reset, because this method only ever adds.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            DataRow row;
            for (int i = 0; i < this.DataSource.Rows.Count; i++)
            {
                row = this.DataSource.Rows[i];
                // Aggregated rows are skipped, so totals come from leaf rows. The exception is the
                // row coded "4.A", which is added to any aggregate it lies under even though it is
                // aggregated itself.
                if ((bool)row["aggregated"] && ((string)row["ipcc_code"] != "4.A")) continue;
                // Example: if aggRow starts at DBNull and two matching leaves carry em_ch4 of 1.5
                // and 0.5, aggRow's em_ch4 ends at 2.0; a leaf whose em_co2 holds a string adds
                // nothing to that column.
                if (this.isChild(aggIpccCode, (string)row["ipcc_code"]))
                {
                    sum(aggRow, row, "em_co2");
                    sum(aggRow, row, "em_ch4");
                    sum(aggRow, row, "em_n2o");
                    sum(aggRow, row, "em_nox");
                    sum(aggRow, row, "em_co");
                    sum(aggRow, row, "em_nmvoc");
                    sum(aggRow, row, "em_so2");
                }
            }
        }

        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
            {
                aggRow[columnName] = ((aggRow[columnName] == DBNull.Value) ? 0.0 : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// Returns true when ipccChildCode lies anywhere below ipccParentCode in the
        /// category tree. The parent itself is not its own child unless the tree lists it under
        /// itself.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            // Walks the items GetItems returns for the parent code under "TreeIndex". An item
            // matters only if the child code contains its code as a substring: an exact match
            // returns true, otherwise the search recurses from that item. Example: if parent "4"
            // returns "4.A" and "4.B", child "4.A.1" contains "4.A" but differs, so the search
            // continues from "4.A". A miss on every branch gives false.
            foreach (IpccCategory family in Managers.MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
            {
                if (ipccChildCode.Contains(family.IpccCode))
                {
                    if (ipccChildCode.Equals(family.IpccCode)) return true;
                    if (this.isChild(family.IpccCode, ipccChildCode)) return true;
                }
            }
            return false;
        }

        protected override void AfterDataReloading()
        {
            // Runs after the base class reloads data. FillPrecursors receives the same table and
            // the current inventory's id that SaveChanges later writes with.
            PrecursorManager.FillPrecursors(this.DataSource, SharedItems.Instance.CurrentInventory.InventoryId);
        }
    }
}
