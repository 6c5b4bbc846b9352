/*
 * Builds a per-category report table whose value columns come from LoopAllGases: one column per
 * gas that has a GWP value, in gas-group order, with a total column emitted when the group
 * changes, plus hidden helper columns. Every part that touches columns walks LoopAllGases, so
 * column names and order line up across all of them: building the table, the Excel header, the
 * grid layout, row styling, aggregation and hiding. Before data reloads, three fixed rows for GWP
 * factors and emission units are added, and afterwards the first row receives the GWP values.
 * Aggregated rows are reset and then summed from their non-aggregated descendants, then shown as
 * read-only computed cells. Columns whose "used" flag is false are hidden on screen and left out
 * of the Excel header.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win;

namespace PRILANIX
{
    public class BackgroundIPPUCrateReportHandler28 : AbstractCrateReportHandler
    {
        /// <summary>
        /// Only stores the table; its columns are built later by InitializeDataSource, which also
        /// wipes any schema and rows the table already has.
        /// </summary>
        public BackgroundIPPUCrateReportHandler28(string reportName, DataTable dataSource, Action reLoop)
            : base(2, reportName, reLoop)
		{
            this.DataSource = dataSource;
		}
        private string Categories
        {
            get
            {
                return getText(481);
            }
        }
        private string OtherHFCs
        {
            get
            {
                // The format reorders its arguments: the result is the first getText text, then
                // the literal "(2)", a line break, and then the shared second text. The two
                // properties below follow the same pattern.
                return string.Format("{1}(2){0}{2}", Environment.NewLine, getText(558), getText(464));
            }
        }
        private string OtherPFCs
        {
            get
            {
                return string.Format("{1}(2){0}{2}", Environment.NewLine, getText(559), getText(464));
            }
        }
        private string OtherHalogenatedGases
        {
            get
            {
                return string.Format("{1}(2){0}{2}", Environment.NewLine, getText(560), getText(464)); 
            }
        }
        private string Total
        {
            get
            {
                return getText(520);
            }
        }
        private string TotalHFCs
        {
            get
            {
                return string.Format("{0} HFCs", getText(520)); 
            }
        }
        private string TotalPFCs
        {
            get
            {
                return string.Format("{0} PFCs", getText(520));
            }
        }
        private string CO2EqConvFactor
        {
            get
            {
                // Appends " (1)" to the text; addCO2ConvFactorsRow puts this after the GWP type
                // name in the label of the CO2Eq row.
                return string.Format("{0} (1)", getText(218));
            }
        }
        private string EmissionInOriginalMassUnit
        {
            get
            {
                return string.Format("{0} ({1})", getText(561), getText(158));
            }
        }
        private string EmissionInCO2EqUnit
        {
            get
            {
                return string.Format("{0} (Gg CO2)", getText(562));
            }
        }

        public override string TabText
        {
            get
            {
                return getText(1385);
            }
        }

        /// <summary>
        /// A null table is left alone. AcceptChanges runs after the rebuild, so the new, empty
        /// table starts with no pending changes.
        /// </summary>
        public override void InitializeDataSource()
        {
            if (DataSource == null)
                return;
            CreateColumns4DataSource();
            DataSource.AcceptChanges();
        }

        public override void CreateHeader(Infragistics.Excel.Worksheet ws, System.Drawing.Color headerBackColor, System.Drawing.Color headerForeColor)
		{
            // A1 holds the year label; the column headers go in the second worksheet row (row
            // index 1).
            ws.GetCell("A1").Value = ((getText(91) + ": ") + SharedItems.Instance.CurrentInventory.Year);
			WorksheetMergedCellsRegion cellRegion = null;
            // This is a single-cell region at row 1, column 0, for the categories header.
            cellRegion = ws.MergedCellsRegions.Add(1, 0, 1, 0);
            UltraUtilities.SetCellFormat(cellRegion.CellFormat, headerBackColor, headerForeColor);
            cellRegion.Value = Categories;
			// The counter advances only when a header cell is written. Columns skipped for being
			// unused therefore leave no gap, and the header cells stay contiguous from column 1.
			int actualColumnId = 1;
            LoopAllGases(delegate(ColumnType columnType, string columnName, string columnCaption)
            {
                // A missing "used" key counts as used. The key is false only when
                // hideUnusedColumns or the column setup left it false.
                if (DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used"))
                {
                    if ((bool)DataSource.Columns[columnName].ExtendedProperties["used"] == false)
                        return;
                }
                cellRegion = ws.MergedCellsRegions.Add(1, actualColumnId, 1, actualColumnId);
                actualColumnId++;
                UltraUtilities.SetCellFormat(cellRegion.CellFormat, headerBackColor, headerForeColor);
                cellRegion.Value = columnCaption;
            });
        }

        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            // These settings apply in both modes: rows cannot be added or deleted, rows size to
            // their content, and header text wraps.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            UltraGridGroup group = null;
            // Only the on-screen grid uses group layout. Column headers are hidden, and each
            // column sits in its own group, whose caption serves as the header.
            if (initializationType != "export")
            {
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;
                e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                e.Layout.Bands[0].Columns["category"].
                    RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }
            // This format applies in both modes: light gray, 300 wide.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], 
                Color.LightGray, 300, 300);
            LoopAllGases(delegate(ColumnType columnType, string columnName, string columnCaption)
            {
                if (initializationType != "export")
                {
                    // Each group is named after its column, so hideUnusedColumns can later hide it
                    // by that same name.
                    group = e.Layout.Bands[0].Groups.Add(columnName, columnCaption);
                    e.Layout.Bands[0].Columns[columnName].RowLayoutColumnInfo.ParentGroup = group;
                }
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[columnName], 
                    Color.Silver, 70, HAlign.Right);
                // Each gas column has a hidden e_nk_ companion column; total columns have none.
                switch (columnType)
                {
                    case ColumnType.gas:
                        e.Layout.Bands[0].Columns[String.Format("e_nk_{0}", columnName)].Hidden = true;
                        break;
                    case ColumnType.total:
                        break;
                }
            });
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["co2Eq"].Hidden = true;
            e.Layout.Bands[0].Columns["categoryExt"].Hidden = true;
            // This must run after the groups are added, because in screen mode it looks up groups
            // by column name to hide them.
            hideUnusedColumns(e, initializationType);
            if (initializationType != "export")
            {
                ApplyStyleToGrid(e.Layout.Grid, null);
                // Sets the height of the categories group label to 70.
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 70);
            }
        }

        public override void InitializeRow(InitializeRowEventArgs e)
		{
            DataRowView drv = (DataRowView)e.Row.ListObject;
            // Rows at level 0 or 1 get a bold category; a DBNull level is skipped before the int
            // cast.
            if (e.Row.Cells["ipcc_level"].Value != DBNull.Value && (int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
            // These three codes are the fixed rows that addCO2ConvFactorsRow adds.
            if (e.Row.Cells["ipcc_code"].Value != DBNull.Value && (string)e.Row.Cells["ipcc_code"].Value == "CO2Eq" ||
                e.Row.Cells["ipcc_code"].Value != DBNull.Value && (string)e.Row.Cells["ipcc_code"].Value == "EmOrUnit" ||
                e.Row.Cells["ipcc_code"].Value != DBNull.Value && (string)e.Row.Cells["ipcc_code"].Value == "EmCO2Unit")
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                // The CO2Eq factor row stops here, so it gets no aggregated or gas-cell handling.
                // The two unit rows fall through to the checks below.
                if ((string)e.Row.Cells["ipcc_code"].Value == "CO2Eq")
                {
                    e.Row.CellAppearance.BackColor = Properties.Settings.Default.GridInfoCellBackColor;
                    e.Row.Cells["category"].Appearance.BackColor = Color.LightGray;
                    return;
                }
            }
            // The cast needs a non-null value; the column default of false gives one for every row
            // created through NewRow.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                // Aggregated rows get computed-cell colours and disabled cells so they cannot be
                // edited, with their total cells in bold.
                LoopAllGases(delegate(ColumnType columnType, string columnName, string columnCaption)
                {
                    ApplyStyleToCell(e.Row.Cells[columnName]);
                    e.Row.Cells[columnName].Activation = Activation.Disabled;
                    if (columnType == ColumnType.total)
                    {
                        e.Row.Cells[columnName].Appearance.FontData.Bold = DefaultableBoolean.True;
                    }
                });
                return;
            }
            // Regular rows have editable gas cells and bold total cells.
            LoopAllGases(delegate(ColumnType columnType, string columnName, string columnCaption)
            {
                switch (columnType)
                {
                    case ColumnType.gas:
                        EnableCell(e.Row.Cells[columnName]);
                        // ApplyNKToolTip receives the row and the cell's e_nk_ companion column
                        // name. Its return value is written back to the DataRow when it is not the
                        // same object; the comparison is between object references.
                        object note = ApplyNKToolTip(e.Row, columnName,
                            String.Format("e_nk_{0}", columnName));
                        if (drv.Row[columnName] != note)
                            drv.Row[columnName] = note;
                        break;
                    case ColumnType.total:
                        e.Row.Cells[columnName].Appearance.FontData.Bold = DefaultableBoolean.True;
                        break;
                }
            });
		}

        public override void SaveChanges()
        {
        }

        /// <summary>
        /// The format string is applied to every gas and total column; the category and helper
        /// columns keep their own format.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            LoopAllGases(delegate(ColumnType columnType, string columnName, string columnCaption)
            {
                columnsCollection[columnName].Format = format;
            });
        }

        /// <summary>
        /// InitializeLayout also calls this, with null args. The shared grid style runs first, and
        /// then the category and value cells of aggregated rows are painted with the computed
        /// colours, so those are the last colours set.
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
                        // Rows whose aggregated value is DBNull are skipped before the bool cast.
                        if (row.Cells["aggregated"].Value != DBNull.Value && (bool)row.Cells["aggregated"].Value)
                        {
                            ApplyStyleToCell(row.Cells["category"]);
                            LoopAllGases(delegate(ColumnType columnType, string columnName, string columnCaption)
                            {
                                ApplyStyleToCell(row.Cells[columnName]);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each aggregated row is cleared first and then summed. Without the reset, a repeated
        /// computation would add the children onto the previous sums.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                if ((bool)DataSource.Rows[i]["aggregated"])
                {
                    LoopAllGases(delegate(ColumnType colType, string colName, string colCaption)
                    {
                        switch (colType)
                        {
                            case ColumnType.gas:
                                setDefaultValue(DataSource.Rows[i], colName);
                                break;
                            case ColumnType.total:
                                // Only co2Eq aggregated rows get the default in their total
                                // columns. Other aggregated rows start at DBNull, which stays
                                // empty unless some matching child holds a numeric total.
                                if ((bool)DataSource.Rows[i]["co2Eq"] == true)
                                {
                                    setDefaultValue(DataSource.Rows[i], colName); 
                                }
                                else
                                    DataSource.Rows[i][colName] = DBNull.Value;  
                                break;
                        }
                    });
                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        /// <summary>
        /// A row counts when it is not aggregated, has the same co2Eq flag as aggRow, has
        /// categoryExt ' ', and lies anywhere below aggIpccCode. Because aggregated rows are
        /// excluded, intermediate sums are never counted twice; each aggregate adds its leaf rows
        /// directly.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                DataRow row = DataSource.Rows[i];
                if ((bool)row["aggregated"] == false &&
                    (bool)row["co2Eq"] == (bool)aggRow["co2Eq"] &&
                    (char)row["categoryExt"] == ' ' &&
                    isChild(aggIpccCode, (string)row["ipcc_code"]))
                {
                    LoopAllGases(delegate(ColumnType colType, string colName, string colCaption)
                    {
                        switch (colType)
                        {
                            case ColumnType.gas:
                            case ColumnType.total:
                                sum(aggRow, row, colName);
                                break;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// DBNull and string values in addRow are skipped, and a DBNull in aggRow counts as 0. For
        /// example, starting from DBNull and adding 1.5, then a string, then 2 leaves 3.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
                aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? (double)0 : Convert.ToDouble(aggRow[columnName])) +
                    Convert.ToDouble(addRow[columnName]); 
        }

        /// <summary>
        /// This walks the items that the TreeIndex lookup returns for the parent code. The Contains
        /// test only prunes branches whose code does not appear in the child code. Example: if
        /// "2.B" yields "2.B.10", and "2.B.10" yields "2.B.10.a", then isChild("2.B", "2.B.10.a")
        /// returns true on the second level.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            foreach (IpccCategory parent in Managers.MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
            {
                if (ipccChildCode.Contains(parent.IpccCode))
                {
                    if (ipccChildCode.Equals(parent.IpccCode))
                        return true;
                    if (isChild(parent.IpccCode, ipccChildCode))
                        return true;
                }
            }
            return false;
        }

        protected override void BeforeDataReloading()
        {
            // The fixed rows are added before reloading so that the CO2Eq row takes index 0.
            // fillConversionValueFactors relies on that after the reload.
            addCO2ConvFactorsRow();
        }
        protected override void AfterDataReloading()
        {
            fillConversionValueFactors();
        }

        /// <summary>
        /// Don't show empty columns and columns without relevant data
        /// </summary>
        /// <param name="e"></param>
        /// <param name="initializationType"></param>
        protected override void hideUnusedColumns(InitializeLayoutEventArgs e, string initializationType)
        {
            // hideTotal collects state across one group: it turns false when any gas of the group
            // is used. Each total column resets it, and totals are emitted after their group's
            // gases.
            bool hideTotal = true;
            LoopAllGases(delegate(ColumnType columnType, string columnName, string columnCaption)
            {
                switch (columnType)
                {
                    case ColumnType.gas:
                        // An unused gas column is hidden as a column, and on screen as its
                        // same-named group too.
                        if (containRelevatData(columnName))
                            hideTotal = false;
                        else
                        {
                            if (initializationType != "export")
                            {
                                e.Layout.Bands[0].Groups[columnName].Hidden = true;
                            }
                            e.Layout.Bands[0].Columns[columnName].Hidden = true;
                        }
                        break;
                    case ColumnType.total:
                        // A total whose group has no used gas is hidden and marked unused, so
                        // CreateHeader skips it. Otherwise it is marked used.
                        if (hideTotal)
                        {
                            if (initializationType != "export")
                            {
                                e.Layout.Bands[0].Groups[columnName].Hidden = true;
                            }
                            e.Layout.Bands[0].Columns[columnName].Hidden = true;
                            if (DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used"))
                                DataSource.Columns[columnName].ExtendedProperties["used"] = false;
                        }
                        else if (DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used"))
                            DataSource.Columns[columnName].ExtendedProperties["used"] = true;
                        hideTotal = true;
                        break;
                }
            });
        }

        /// <summary>
        /// A missing column counts as not used. Every column created in LoopAllGases has the "used"
        /// key, so the cast finds a value.
        /// </summary>
        private bool containRelevatData(string columnName)
        {
            if (!DataSource.Columns.Contains(columnName))
                return false;
            return (bool)DataSource.Columns[columnName].ExtendedProperties["used"];
        }

        /// <summary>
        /// Three rows are added in a fixed order: CO2Eq, EmOrUnit and EmCO2Unit. Only EmCO2Unit is
        /// flagged co2Eq; the other two keep the default of false. Their codes differ, so
        /// createTempIndex gets no duplicate keys from them.
        /// </summary>
        private void addCO2ConvFactorsRow()
        {
            DataRow drCO2ConvFactors = DataSource.NewRow();
            drCO2ConvFactors["ipcc_code"] = "CO2Eq";
            drCO2ConvFactors["category"] = string.Format("{0} {1}", shrItems.GwpType.GwpTypeName, CO2EqConvFactor);
            DataSource.Rows.Add(drCO2ConvFactors);
            drCO2ConvFactors = DataSource.NewRow();
            drCO2ConvFactors["ipcc_code"] = "EmOrUnit";
            drCO2ConvFactors["category"] = EmissionInOriginalMassUnit;
            DataSource.Rows.Add(drCO2ConvFactors);
            drCO2ConvFactors = DataSource.NewRow();
            drCO2ConvFactors["ipcc_code"] = "EmCO2Unit";
            drCO2ConvFactors["category"] = EmissionInCO2EqUnit;
            drCO2ConvFactors["co2Eq"] = true;
            DataSource.Rows.Add(drCO2ConvFactors);
        }
        private void fillConversionValueFactors()
		{
            // Assumes row 0 is the CO2Eq row added by addCO2ConvFactorsRow before the reload. Each
            // gas column name is the gas id, which is parsed back with Convert.ToInt16.
            DataRow gwpRow = DataSource.Rows[0];
            LoopAllGases(delegate(ColumnType columnType, string columnName, string columnCaption)
			{
                if (columnType == ColumnType.gas)
                {
                    if (shrItems.GwpType.HasGwpValue(Convert.ToInt16(columnName)))
                    {
                        gwpRow[columnName] = shrItems.GwpType.GetGwpValue(Convert.ToInt16(columnName));
                    }
                }
            });
		}

        protected override void ExtendCategoryLabel()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string selectQry = string.Empty;
            // Single quotes in the report name are doubled inside the SQL literal, and a null name
            // becomes an empty string.
            selectQry = string.Format("SELECT ipcc_code, extended_text FROM report_row_extend WHERE report_name = '{0}'",
                (ReportName ?? string.Empty).Replace("'", "''"));
            cmd.CommandText = selectQry;

            Dictionary<TempKey, DataRow> indexIpcc = createTempIndex(DataSource);
            // An empty table has nothing to extend, so the query is not run.
            if (indexIpcc.Count == 0)
                return;
            string ipccCode = string.Empty;
            DataRow row = null;
            TempKey tk = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {                   
                ipccCode = (string)data["ipcc_code"];
                // For each record, the extended text is appended to the category of the row with
                // the same code, co2Eq false and extension ' '. Codes with no such row are
                // ignored.
                tk = new TempKey { IpccCode = (string)data["ipcc_code"], CO2Eq = false, CategoryExt = ' ' };
                if (indexIpcc.ContainsKey(tk))
                {
                    row = indexIpcc[tk];
                    row["category"] = string.Format("{0} {1}", (string)row["category"], (string)data["extended_text"]);
                }

                // Only code 2.B.10 also extends its co2Eq row.
                if (ipccCode == "2.B.10")
                {
                    // Matches the co2Eq row of the category with extension ' '.
                    tk = new TempKey { IpccCode = (string)data["ipcc_code"], CO2Eq = true, CategoryExt = ' ' };
                    if (indexIpcc.ContainsKey(tk))
                    {
                        row = indexIpcc[tk];
                        row["category"] = string.Format("{0} {1}", (string)row["category"], (string)data["extended_text"]);
                    }
                }
            });
        }

		#region private

        /// <summary>
        /// Dictionary key over code, co2Eq flag and category extension; two keys are equal only
        /// when all three fields match.
        /// </summary>
        private class TempKey
        {
            public string IpccCode { get; set; }
            public bool CO2Eq { get; set; }
            public char CategoryExt { get; set; }

            public override bool Equals(object obj)
            {
                if (!(obj is TempKey))
                    return false;
                TempKey another = (TempKey)obj;
                if (IpccCode.Equals(another.IpccCode))
                    if (CategoryExt.Equals(another.CategoryExt))
                        return CO2Eq.Equals(another.CO2Eq);
                    else return false;
                return false;
            }
            public override int GetHashCode()
            {
                // The hash comes from the concatenated text. For example, "1.A", true and ' ' give
                // "1.ATrue ", so equal keys always give equal hashes.
                string key = IpccCode + CO2Eq + CategoryExt;
                return key.GetHashCode();
            }
        }

        /// <summary>
        /// Add throws on a second row with the same code, co2Eq flag and extension. Every row needs
        /// non-null values in these three columns for the casts.
        /// </summary>
        private Dictionary<TempKey, DataRow> createTempIndex(DataTable table)
        {
            Dictionary<TempKey, DataRow> indexIpcc = new Dictionary<TempKey, DataRow>(table.Rows.Count);
            foreach (DataRow row in table.Rows)
            {
                indexIpcc.Add(new TempKey { IpccCode = (string)row["ipcc_code"], CO2Eq = (bool)row["co2Eq"], 
                    CategoryExt = (char)row["categoryExt"] }, row);
            }
            return 
                indexIpcc;
        }

        /// <summary>
        /// These are the colours from the settings that mark computed, non-editable cells.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
        }

        private void CreateColumns4DataSource()
        {
            if (DataSource == null)
                return;

            // All rows and columns are dropped, so the table is rebuilt from scratch on each call.
            DataSource.Clear();
            DataSource.Columns.Clear();

            DataColumn col = null;
            col = new DataColumn("category", Type.GetType("System.String"));
            col.Caption = "Categories";
            col.DefaultValue = string.Empty;
            DataSource.Columns.Add(col);

            // LoopAllGases iterates through the "GasGroupId" index, so it must exist before the
            // first loop. CreateHeader and InitializeLayout also depend on it being created here.
            if (Managers.MngGas.Exist("GasGroupId") == false)
                Managers.MngGas.CreateSecondaryIndex("GasGroupId", true, new string[] { "GroupId" });
            LoopAllGases(delegate(ColumnType colType, string colName, string colCaption)
                {
                    // Value columns are typed object, so they can hold numbers or strings (sum
                    // skips strings). Each starts with used = false.
                    col = new DataColumn(colName, Type.GetType("System.Object"));
                    DataSource.Columns.Add(col);
                    col.ExtendedProperties.Add("used", false);
                    switch (colType)
                    {
                        case ColumnType.gas:
                            col = new DataColumn(String.Format("e_nk_{0}", colName), Type.GetType("System.String"));
                            DataSource.Columns.Add(col);
                            break;
                        case ColumnType.total:
                            break;
                    }
                });

            // The helper columns come after all value columns. Their defaults (empty code, false
            // flags, extension ' ') are what the aggregation and indexing casts rely on.
            col = new DataColumn("ipcc_code", Type.GetType("System.String"));
            col.DefaultValue = string.Empty;
            DataSource.Columns.Add(col);

            col = new DataColumn("co2Eq", Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            DataSource.Columns.Add(col);

            col = new DataColumn("ipcc_level", Type.GetType("System.Int32"));
            DataSource.Columns.Add(col);

            col = new DataColumn("aggregated", Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            DataSource.Columns.Add(col);

            col = new DataColumn("categoryExt", Type.GetType("System.Char"));
            col.DefaultValue = ' ';
            DataSource.Columns.Add(col);
        }

        /// <summary>
        /// Visits gases through the GasGroupId index in the key order 1–6, 8, 9, 10 and then 7.
        /// Example: gases in groups 1, 2 and 7 give gas1, total of group 1, gas2, total of group 2,
        /// and then the group-7 gas with no total of its own.
        /// </summary>
        private void LoopAllGases(Action<ColumnType, string, string> action)
        {
            int groupId = -1;
            int changeGroup = -1;
            string columnName = string.Empty;
            string columnCaption = string.Empty;
            Managers.MngGas.LoopAndExecute("GasGroupId", delegate(Gas gas)
                {
                    // changeGroup starts as the first gas's group, so no total is emitted before
                    // any gas.
                    if (changeGroup == -1)
                    {
                        changeGroup = gas.GroupId;
                    }
                    // On a group change, a total is emitted for the previous group, while
                    // columnName and columnCaption still hold that group's values. Once
                    // changeGroup is 7, no further totals are emitted.
                    if (changeGroup != gas.GroupId && changeGroup != 7)
                    {
                        action(ColumnType.total, columnName, columnCaption);
                        changeGroup = gas.GroupId;
                    }
                    if (groupId != gas.GroupId)
                    {
                        groupId = gas.GroupId;
                        columnName = String.Format("total{0}", gas.GroupName); 
                        columnCaption = String.Format("{0} {1}", Total, gas.GroupName);
                    }
                    // The total name and caption are set for each new group even if none of its
                    // gases has a GWP value. Gases without one produce no column.
                    if (shrItems.GwpType.HasGwpValue(gas.Id) == false)
                        return;
                    // The column name is the gas id; HFC gases are captioned by name, others by
                    // formula.
                    action(ColumnType.gas, gas.Id.ToString(), gas.GroupId == GasGroupId.HFC ? gas.Name : gas.Formulae);
                },
                new object[] { (short)1 },
                new object[] { (short)2 },
                new object[] { (short)3 },
                new object[] { (short)4 },
                new object[] { (short)5 },
                new object[] { (short)6 },
                new object[] { (short)8 },
                new object[] { (short)9 },
                new object[] { (short)10 },
                new object[] { (short)7 });
            // After the loop, a total is emitted only when the last group seen differs from
            // changeGroup, that is, only when some group followed group 7.
            if (changeGroup != -1 && changeGroup != groupId)
            {
                action(ColumnType.total, columnName, columnCaption);
            }
        }

        /// <summary>
        /// This tells callbacks whether a column is a single gas value or a group total.
        /// </summary>
        private enum ColumnType
        {
            gas,
            total
        }
        #endregion
    }
}
