/*
 * Builds a sectoral emissions table, shows it in a grid with nested header groups and writes a
 * matching header for an Excel export. The DataTable schema is rebuilt in InitializeDataSource,
 * and every column name used later in this class must match it. After a reload, AfterDataReloading
 * fills the precursor values through PrecursorManager for the current inventory. InitializeRow
 * styles and locks each row from its flags. ComputeAggregatedValues turns every aggregated row
 * into the sum of the non-aggregated rows that isChild places under its IPCC code. SaveChanges
 * writes only added or modified non-aggregated rows back through the same manager.
 */
using System;
using System.Data;
using System.Drawing;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using static PRILANIX.Managers;
using Infragistics.Win.UltraWinMaskedEdit;

namespace PRILANIX
{
    public class SectoralCrateReportHandlerAFOLU : AbstractCrateReportHandler
    {
        /// <summary>
        /// Created once in the constructor and shared by AfterDataReloading, which loads precursor
        /// values, and SaveChanges, which writes them, both under the current inventory id.
        /// </summary>
        public PrecursorDbManager PrecursorManager { get; private set; }

        /// <summary>
        /// The legend texts are looked up through getText on every read, so the header and the
        /// layout get whatever text is current when they are built.
        /// </summary>
        private String LegendCategories { get { return getText(481); } /* "Categories" */  }
        private String LegendNetCO2Emissions { get { return getText(893); } /* "Net CO2 Emissions/Removals" */  }
        private String LegendEmissions { get { return getText(311); } /* "Emissions" */ }
        private String MissingValue { get { return getText(166); } /* "-" */ }

        #region Constructor
        /// <summary>
        /// The table is stored as given. When it is null, InitializeDataSource and SaveChanges
        /// return at once.
        /// </summary>
        public SectoralCrateReportHandlerAFOLU(String reportName, DataTable dataSource, Action loopMethod)
            : base(4, reportName, loopMethod)
        {
            this.DataSource = dataSource;
            this.PrecursorManager = new PrecursorDbManager();
        }
        #endregion

        public override String TabText { get { return getText(1374); } /* "5. Statistic tables" */ }

        /// <summary>
        /// Clears both the rows and the columns before rebuilding, so calling it again on a filled
        /// table drops all loaded data. The column names added here are the string keys that the
        /// layout, row, aggregation and save code index by.
        /// </summary>
        public override void InitializeDataSource()
        {
            if (DataSource == null) return;
            DataSource.Clear();
            DataSource.Columns.Clear();

            DataColumn col = null;

            // Category
            col = new DataColumn("category", Type.GetType("System.String"));
            col.Caption = "Categories";
            // Because the category column does not allow DBNull, adding a row without a category
            // fails.
            col.AllowDBNull = false;
            DataSource.Columns.Add(col);

            // Net co2 emissions (used as default column header name)
            col = new DataColumn("em_co2", Type.GetType("System.Object"));
            // The Object type with a DBNull default lets the cell hold a number, a notation string
            // copied in by InitializeRow, or nothing; sum treats each of these cases differently.
            col.DefaultValue = DBNull.Value;            
            DataSource.Columns.Add(col);

            col = new DataColumn("em_ch4", Type.GetType("System.Object"));
            col.Caption = "CH4";
            col.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(col);

            col = new DataColumn("em_n2o", Type.GetType("System.Object"));
            col.Caption = "N2O";
            col.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(col);

            // The precursor columns are Double with a default of 0 rather than DBNull, so a new
            // row starts at a number that sum can add directly.
            col = new DataColumn("em_nox", Type.GetType("System.Double"));
            col.Caption = "NOx";
            col.DefaultValue = 0d;
            DataSource.Columns.Add(col);

            // InitializeRow reads this flag and makes em_nox read-only when it is true. The flag
            // is hidden in the grid, and the default false leaves the cell editable unless the
            // loaded data sets it.
            col = new DataColumn("em_nox_locked", Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            DataSource.Columns.Add(col);

            col = new DataColumn("em_co", Type.GetType("System.Double"));
            col.Caption = "CO";
            col.DefaultValue = 0d;
            DataSource.Columns.Add(col);

            col = new DataColumn("em_co_locked", Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            DataSource.Columns.Add(col);

            col = new DataColumn("em_nmvoc", Type.GetType("System.Double"));
            col.Caption = "NMVOCs";
            col.DefaultValue = 0d;
            DataSource.Columns.Add(col);

            col = new DataColumn("em_nmvoc_locked", Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            DataSource.Columns.Add(col);

            // SO2 and its lock stay in the table but are hidden in the layout, left out of the
            // header and the column formatting, and not summed into aggregated rows.
            col = new DataColumn("em_so2", Type.GetType("System.Double"));
            col.Caption = "SO2";
            col.DefaultValue = 0d;
            DataSource.Columns.Add(col);

            col = new DataColumn("em_so2_locked", Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            DataSource.Columns.Add(col);

            // isChild uses the IPCC code to decide which rows feed an aggregated row.
            col = new DataColumn("ipcc_code", Type.GetType("System.String"));
            DataSource.Columns.Add(col);

            // Must hold an integer, because InitializeRow unboxes it with an (int) cast; levels 0
            // and 1 are shown in bold.
            col = new DataColumn("ipcc_level", Type.GetType("System.Int32"));
            DataSource.Columns.Add(col);

            col = new DataColumn("memo_item", Type.GetType("System.String"));
            DataSource.Columns.Add(col);

            // Has no default, yet InitializeRow, SaveChanges, ApplyStyleToGrid and the aggregation
            // code all unbox it with a (bool) cast. Every row must therefore carry true or false
            // here.
            col = new DataColumn("aggregated", Type.GetType("System.Boolean"));
            DataSource.Columns.Add(col);

            // Non standard values for CO2, CH4 and N2O
            col = new DataColumn("co2_nk", Type.GetType("System.String"));
            // InitializeRow passes each notation column with its emission column to ApplyNKToolTip
            // and writes any non-null result into the emission column.
            col.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(col);

            col = new DataColumn("ch4_nk", Type.GetType("System.String"));
            col.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(col);

            col = new DataColumn("n2o_nk", Type.GetType("System.String"));
            col.DefaultValue = DBNull.Value;
            DataSource.Columns.Add(col);
        }

        /// <summary>
        /// Merged regions take zero-based (firstRow, firstColumn, lastRow, lastColumn). So Add(1,
        /// 0, 3, 0) covers A2:A4, Add(1, 1, 1, 6) covers B2:G2, Add(2, 1, 2, 1) is the single cell
        /// B3 and Add(2, 2, 2, 6) covers C3:G3. Row 4 then carries one label per gas column. This
        /// mirrors the group tree in InitializeLayout, and A1 holds the inventory year.
        /// </summary>
        public override void CreateHeader(global::Infragistics.Excel.Worksheet ws, System.Drawing.Color headerBackColor, System.Drawing.Color headerForeColor)
        {
            // Create year
            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            //Category       
            WorksheetMergedCellsRegion category = ws.MergedCellsRegions.Add(1, 0, 3, 0);
            UltraUtilities.SetCellFormat(category.CellFormat, headerBackColor, headerForeColor);
            category.Value = LegendCategories;

            //Net CO2 Emissions       
            WorksheetMergedCellsRegion netEmissions = ws.MergedCellsRegions.Add(1, 1, 1, 6);
            UltraUtilities.SetCellFormat(netEmissions.CellFormat, headerBackColor, headerForeColor);
            netEmissions.Value = "(Gg)";

            WorksheetMergedCellsRegion netCO2Emissions = ws.MergedCellsRegions.Add(2, 1, 2, 1);
            UltraUtilities.SetCellFormat(netCO2Emissions.CellFormat, headerBackColor, headerForeColor);
            netCO2Emissions.Value = LegendNetCO2Emissions;

            //Emissions       
            WorksheetMergedCellsRegion emissions = ws.MergedCellsRegions.Add(2, 2, 2, 6);
            UltraUtilities.SetCellFormat(emissions.CellFormat, headerBackColor, headerForeColor);
            emissions.Value = LegendEmissions;

            // Column headers
            WorksheetCell cell = ws.GetCell("B4");
            // B4 stays blank because the net CO2 legend directly above it in B3 already names that
            // column.
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "";

            cell = ws.GetCell("C4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "CH4";

            cell = ws.GetCell("D4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "N2O";

            cell = ws.GetCell("E4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "NOx";

            cell = ws.GetCell("F4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "CO";

            cell = ws.GetCell("G4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "NMVOCs";
        }

        /// <summary>
        /// Outside export mode, builds a row-layout group tree. grp0 contains grpCategories, which
        /// contains grpCategoriesEmpty and holds the category column. grp1 "(Gg)" contains
        /// grpNetEm, which contains grpCO2 for em_co2, and grpEm, which has one group per gas.
        /// Column headers are hidden so the group captions act as the header.
        /// </summary>
        public override void InitializeLayout(Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e, String initializationType)
        {
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.VisibleRows;

            // Each parent group is added before any group or column names it as ParentGroup, since
            // the lookups by key need the group to exist already.
            if (initializationType != "export")
            {
                //Initialize Bands
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;

                //Add groups for empty header and gg columns
                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", "(Gg)");

                //Add groups for headers
                UltraGridGroup grp = null;
                grp = e.Layout.Bands[0].Groups.Add("grpCategories", LegendCategories);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
                grp = e.Layout.Bands[0].Groups.Add("grpCategoriesEmpty", "");
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];

                grp = e.Layout.Bands[0].Groups.Add("grpNetEm", LegendNetCO2Emissions);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                grp = e.Layout.Bands[0].Groups.Add("grpEm", LegendEmissions);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

                grp = e.Layout.Bands[0].Groups.Add("grpCO2", "");
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNetEm"];

                grp = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4");
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEm"];

                grp = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O");
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEm"];

                grp = e.Layout.Bands[0].Groups.Add("grpNOx", "NOx");
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEm"];

                grp = e.Layout.Bands[0].Groups.Add("grpCO", "CO");
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEm"];

                grp = e.Layout.Bands[0].Groups.Add("grpNMVOC", "NMVOCs");
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEm"];
            }

            #region Category columns configuration
            // The ParentGroup assignments are guarded by the same test, because in export mode the
            // groups were never added and the lookup would not find them.
            if (initializationType != "export")
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategoriesEmpty"]; 
            // Appearance, activation and width are set in both modes, so the export grid keeps the
            // same look without the group tree.
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["category"].Width = 400;
            e.Layout.Bands[0].Columns["category"].Header.Fixed = true;
            #endregion
            #region Net CO2 column configuration
            if (initializationType != "export")
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.BackColor = Color.Silver;
            // Locked at column level; InitializeRow then handles each row's cells, calling
            // EnableCell on the cells of non-aggregated rows.
            e.Layout.Bands[0].Columns["em_co2"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_co2"].MinWidth = 100;
            #endregion
            #region CH4 column configuration
            if (initializationType != "export")
                e.Layout.Bands[0].Columns["em_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_ch4"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_ch4"].MinWidth = 100;
            #endregion
            #region N2O column configuration
            if (initializationType != "export")
                e.Layout.Bands[0].Columns["em_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_n2o"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_n2o"].MinWidth = 100;
            #endregion
            #region NOx column configuration
            if (initializationType != "export")
                e.Layout.Bands[0].Columns["em_nox"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNOx"];
            e.Layout.Bands[0].Columns["em_nox"].CellAppearance.TextHAlign = HAlign.Right;
            // NOx, CO and NMVOCs stay editable at column level; whether a cell is read-only is
            // decided per row by the lock flags in InitializeRow.
            e.Layout.Bands[0].Columns["em_nox"].MinWidth = 100;
            e.Layout.Bands[0].Columns["em_nox_locked"].Hidden = true;
            #endregion
            #region CO column configuration
            if (initializationType != "export")
                e.Layout.Bands[0].Columns["em_co"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO"];
            e.Layout.Bands[0].Columns["em_co"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co"].MinWidth = 100;
            e.Layout.Bands[0].Columns["em_co_locked"].Hidden = true;
            #endregion
            #region NMVOC column configuration
            if (initializationType != "export")
                e.Layout.Bands[0].Columns["em_nmvoc"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNMVOC"];
            e.Layout.Bands[0].Columns["em_nmvoc"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_nmvoc"].MinWidth = 100;
            e.Layout.Bands[0].Columns["em_nmvoc_locked"].Hidden = true;
            #endregion
            #region hidden column configuration
            
            // Hidden columns stay in the table so the row, aggregation and save code can still
            // read them.
            e.Layout.Bands[0].Columns["em_so2"].Hidden = true;
            e.Layout.Bands[0].Columns["em_so2_locked"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["memo_item"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["co2_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["n2o_nk"].Hidden = true;
            #endregion
            if (initializationType != "export")
            {
                // Called with null arguments so that computed-cell colours are applied to
                // aggregated rows once the layout exists.
                ApplyStyleToGrid(e.Layout.Grid, null);
                #region Height configuration
                // Only the label heights of the category group chain are set; the others keep the
                // grid's own sizing.
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 70);
                e.Layout.Bands[0].Groups["grpCategoriesEmpty"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                #endregion
            }
        }
        
        /// <summary>
        /// Captures whether the row was already Modified before writing to it, because the writes
        /// below change its RowState. Take an Unchanged row whose em_co2 gets a notation value: it
        /// becomes Modified here, and the AcceptChanges at the end puts it back to Unchanged, so
        /// SaveChanges will not write it. A row the user already edited stays Modified.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView dr = (DataRowView)e.Row.ListObject;
            bool editedByUser = dr.Row.RowState == DataRowState.Modified;
            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;

            // Aggregated rows get computed-cell colours, and all six visible emission cells are
            // made read-only, since their values come from ComputeAggregatedValues.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                ApplyStyleToCell(e.Row.Cells["em_co2"]);
                e.Row.Cells["em_co2"].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells["em_ch4"]);
                e.Row.Cells["em_ch4"].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells["em_n2o"]);
                e.Row.Cells["em_n2o"].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells["em_nox"]);
                e.Row.Cells["em_nox"].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells["em_co"]);
                e.Row.Cells["em_co"].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells["em_nmvoc"]);
                e.Row.Cells["em_nmvoc"].Activation = Activation.NoEdit;
            }
            else
            {
                EnableCell(e.Row.Cells["em_co2"]);
                EnableCell(e.Row.Cells["em_ch4"]);
                EnableCell(e.Row.Cells["em_n2o"]);

                // Write non standard choice info in CO2, CH4 and N2O emissions to guarantee to CRF based on the data table
                dr.Row["em_co2"] = ApplyNKToolTip(e.Row, "em_co2", "co2_nk") ?? dr.Row["em_co2"];
                dr.Row["em_ch4"] = ApplyNKToolTip(e.Row, "em_ch4", "ch4_nk") ?? dr.Row["em_ch4"];
                dr.Row["em_n2o"] = ApplyNKToolTip(e.Row, "em_n2o", "n2o_nk") ?? dr.Row["em_n2o"];

                // Lock flags are read only for non-aggregated rows, because aggregated rows have
                // already made these cells read-only above.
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
            }
            // Any row that was not Modified on entry, including an Added one, is marked Unchanged
            // here.
            if (!editedByUser)
                dr.Row.AcceptChanges();
        }

        /// <summary>
        /// Only non-aggregated rows in the Added or Modified state are written; Deleted and
        /// Unchanged rows are skipped, and aggregated rows are never written because they are
        /// recomputed. AcceptChanges then marks every row Unchanged. If SavePrecursors throws, that
        /// step is not reached and the pending states remain.
        /// </summary>
        public override void SaveChanges()
        {
            if (DataSource == null) return;

            foreach (DataRow dr in DataSource.Rows)
            {
                if (!(bool)dr["aggregated"])
                {
                    switch (dr.RowState)
                    {
                        case DataRowState.Added:
                            PrecursorManager.SavePrecursors(dr, SharedItems.Instance.CurrentInventory.InventoryId);
                            break;
                        case DataRowState.Modified:
                            PrecursorManager.SavePrecursors(dr, SharedItems.Instance.CurrentInventory.InventoryId);
                            break;
                    }
                }
            }
            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Applies one display format to the six visible numeric columns; em_so2 and the flag
        /// columns are left as they are.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection["em_co2"].Format = format;
            columnsCollection["em_ch4"].Format = format;
            columnsCollection["em_n2o"].Format = format;
            columnsCollection["em_nox"].Format = format;
            columnsCollection["em_co"].Format = format;
            columnsCollection["em_nmvoc"].Format = format;
        }

        /// <summary>
        /// The shared grid style is applied first, and the computed-cell colours on aggregated rows
        /// are set after it, so they are the last appearance written to those cells. A sender that
        /// is not an UltraGrid, or a grid without a data source, gets only the shared style.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            if (!(sender is UltraGrid)) return;

            UltraGrid grid = (UltraGrid)sender;
            if (grid.DataSource != null)
            {
                foreach (UltraGridRow row in grid.Rows)
                {
                    if ((bool)row.Cells["aggregated"].Value)
                    {
                        // Net emissions/removals and non-CO2 emissions
                        ApplyStyleToCell(row.Cells["em_co2"]);
                        ApplyStyleToCell(row.Cells["em_ch4"]);
                        ApplyStyleToCell(row.Cells["em_n2o"]);
                        ApplyStyleToCell(row.Cells["em_nox"]);
                        ApplyStyleToCell(row.Cells["em_co"]);
                        ApplyStyleToCell(row.Cells["em_nmvoc"]);
                    }
                }
            }
        }

        /// <summary>
        /// Each aggregated row is reset before summing because sum adds onto whatever aggRow
        /// already holds; without the reset, a second run would count the children twice. Only
        /// non-aggregated rows are added, so a higher-level total sums the leaf rows directly
        /// rather than intermediate totals, and the order of aggregated rows in the table does not
        /// change the result.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                if ((bool)DataSource.Rows[i]["aggregated"])
                {
                    // Reset agg values
                    setDefaultValue(DataSource.Rows[i], "em_co2");
                    setDefaultValue(DataSource.Rows[i], "em_ch4");
                    setDefaultValue(DataSource.Rows[i], "em_n2o");
                    setDefaultValue(DataSource.Rows[i], "em_nox");
                    setDefaultValue(DataSource.Rows[i], "em_co");
                    setDefaultValue(DataSource.Rows[i], "em_nmvoc");

                    // Compute sum of children data into agg row
                    ComputeAggregatedValue4Row((String)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        // Apply different colors to aggregate cells
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle; 
        }

        /// <summary>
        /// Scans the whole table for each aggregated row and calls isChild, a recursive tree walk,
        /// on every non-aggregated row. For example, with em_ch4 reset to DBNull and two child rows
        /// holding 1.5 and 2.0, the aggregated cell ends at 3.5.
        /// </summary>
        public void ComputeAggregatedValue4Row(String aggIpccCode, DataRow aggRow)
        {
            // Add all records which are childs of agg row
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                DataRow row = DataSource.Rows[i];
                if (!(bool)row["aggregated"] && isChild(aggIpccCode, (String)row["ipcc_code"]))
                {
                    sum(aggRow, row, "em_co2");
                    sum(aggRow, row, "em_ch4");
                    sum(aggRow, row, "em_n2o");
                    sum(aggRow, row, "em_nox");
                    sum(aggRow, row, "em_co");
                    sum(aggRow, row, "em_nmvoc");
                }
            }
        }

        /// <summary>
        /// Skips strings that do not parse as a double, such as notation keys, while numeric
        /// strings are added. A DBNull child value is skipped too. If aggRow is still DBNull it
        /// takes the child value; otherwise the two are added. So a DBNull total plus "2.5" gives
        /// 2.5, and adding 1 then gives 3.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, String columnName)
        {
            double parsed;
            if (addRow[columnName] is String && !Double.TryParse((String)addRow[columnName], out parsed))
                return;
            if (addRow[columnName] != DBNull.Value)
            {
                aggRow[columnName] = aggRow[columnName] == DBNull.Value ? Convert.ToDouble(addRow[columnName]) : Convert.ToDouble(aggRow[columnName]) + Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// Walks the category tree from the parent code. For each item the category manager returns
        /// for that code, the child code must contain the item's code as a substring, or the branch
        /// is skipped. An exact match returns true; otherwise the search recurses under that item.
        /// The parent code itself counts only if the manager returns it.
        /// </summary>
        private bool isChild(String ipccParentCode, String ipccChildCode)
        {
            foreach (IpccCategory item in MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
            {
                if (ipccChildCode.Contains(item.IpccCode))
                {
                    if (ipccChildCode.Equals(item.IpccCode))
                        return true;

                    if (isChild(item.IpccCode, ipccChildCode))
                        return true;
                }
            }
            // Reached when no branch matched, so a row whose code is not found anywhere under the
            // parent is left out of the sum.
            return false;
        }

        /// <summary>
        /// Loads the precursor values into the reloaded table for the current inventory id, the
        /// same id SaveChanges writes under.
        /// </summary>
        protected override void AfterDataReloading()
        {
            PrecursorManager.FillPrecursors(DataSource, SharedItems.Instance.CurrentInventory.InventoryId);
        }
    }
}
