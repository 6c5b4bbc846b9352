/*
 * Builds the table, grid layout and Excel header for a report of IPCC categories. The report has
 * one column per gas that has a GWP value, a total column after each gas group, and three fixed
 * rows for GWP factors and unit labels. CreateColumns4DataSource defines the schema. LoopAllGases
 * lists the gas and total columns in the same order for every other method. The reload hooks
 * insert the fixed rows before data arrives and fill in the GWP values afterwards.
 * ComputeAggregatedValues refills each aggregated row from its descendant rows in the category
 * tree, and the layout, row and style handlers decide visibility, formatting and editability. Each
 * column's "used" extended property carries state from hideUnusedColumns to CreateHeader.
 */
#region Using

using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;

using Infragistics.Excel;

using System.Collections.Generic;

using static PRILANIX.Managers;
using PRILANIX.Properties;

#endregion

namespace PRILANIX
{
    public class BackgroundIPPUCrateReportHandler24 : AbstractCrateReportHandler
    {
        /// <summary>
        /// Caption for the category column, used both for the Excel header cell and for the grid
        /// group.
        /// </summary>
        private string Categories
        {
            get { return getText(481); }
        }
        private string OtherHFCs
        {
            // The label is the first text, the literal "(2)", a line break, then the second text.
            get { return string.Format("{1}(2){0}{2}", System.Environment.NewLine, getText(558), getText(464)); }
        }
        private string OtherPFCs
        {
            get { return string.Format("{1}(2){0}{2}", System.Environment.NewLine, getText(559), getText(464)); }
        }
        private string OtherHalogenatedGases
        {
            get { return string.Format("{1}(2){0}{2}", System.Environment.NewLine, getText(560), getText(464)); }
        }
        private string Total
        {
            get { return getText(520); }
        }
        private string TotalHFCs
        {
            get { return string.Format("{0} HFCs", getText(520)); }
        }
        private string TotalPFCs
        {
            get { return string.Format("{0} PFCs", getText(520)); }
        }

        /// <summary>
        /// Suffix appended to the GWP type name in the label of the "CO2Eq" row that
        /// addCO2ConvFactorsRow adds.
        /// </summary>
        private string CO2EqConvFactor
        {
            get { return string.Format("{0} (1)", getText(218)); }
        }

        /// <summary>
        /// Label of the "EmOrUnit" row; the next property labels the "EmCO2Unit" row.
        /// </summary>
        private string EmissionInOriginalMassUnit
        {
            get { return string.Format("{0} ({1})", getText(561), getText(158)); }
        }
        private string EmissionInCO2EqUnit
        {
            get { return string.Format("{0} (Gg CO2)", getText(562)); }
        }
        /// <summary>
        /// The given table is rebuilt in place by InitializeDataSource, so the caller's DataTable
        /// reference sees the new schema.
        /// </summary>
        public BackgroundIPPUCrateReportHandler24(string reportName, DataTable dataSource, Action reLoop)
            : base(2, reportName, reLoop)
        {
            this.DataSource = dataSource;
        }

        public override string TabText
        {
            get
            {
                string ret = "?";
                // A key not listed below leaves "?" as the tab text.
                switch (TabKey)//TabContainerId
                {
                    case "backReport22":
                        ret = getText(1384);
                        break;
                    case "backReport24":
                        ret = getText(1387);
                        break;
                    case "backReport26":
                        ret = getText(1388);
                        break;
                    case "backReport27":
                        ret = getText(1389);
                        break;
                    case "backReport210":
                        ret = getText(1379);
                        break;
                    default:
                        break;
                }

                return ret;
            }
        }


        public override void InitializeDataSource()
        {
            if (DataSource == null) return;
            // AcceptChanges after the rebuild marks the empty, freshly shaped table as the
            // unchanged baseline.
            CreateColumns4DataSource();
            DataSource.AcceptChanges();
        }

        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            // Cell A1 shows the inventory year, and the column captions go on the second worksheet
            // row (index 1).
            ws.GetCell("A1").Value = string.Format("{0}: {1}",
              getText(91), SharedItems.Instance.CurrentInventory.Year);

            WorksheetMergedCellsRegion cellRegion = null;

            cellRegion = ws.MergedCellsRegions.Add(1, 0, 1, 0);
            UltraUtilities.SetCellFormat(cellRegion.CellFormat, headerBackColor, headerForeColor);
            cellRegion.Value = Categories;

            // Next Excel column index. It advances only when a caption is written, so skipped
            // columns leave no gap. Example: gas columns "5" and "6" are used, the total after
            // them is flagged unused, and gas "9" follows: the captions land at 1, 2 and 3.
            int actualColumnId = 1;
            LoopAllGases((ColumnType columnType, String columnName, String columnCaption) =>
            {
                // A column whose "used" flag is false gets no header cell; hideUnusedColumns sets
                // this flag on total columns.
                if (DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used") && !(bool)DataSource.Columns[columnName].ExtendedProperties["used"]) return;

                cellRegion = ws.MergedCellsRegions.Add(1, actualColumnId, 1, actualColumnId);
                actualColumnId++;

                UltraUtilities.SetCellFormat(cellRegion.CellFormat, headerBackColor, headerForeColor);
                cellRegion.Value = columnCaption;
            });
        }
        public override void InitializeLayout(InitializeLayoutEventArgs e, String initializationType)
        {
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            UltraGridGroup group = null;
            // Outside export, the grid shows one labelled group per column instead of column
            // headers.
            if (initializationType != "export")
            {
                e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;

                e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];

                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }

            // Runs in both paths; in the grid path it repeats the earlier call, this time with the
            // widths 300.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);


            LoopAllGases((ColumnType columnType, String columnName, String columnCaption) =>
            {
                if (initializationType != "export")
                {
                    // The group key equals the column name, which is how hideUnusedColumns later
                    // finds the group to hide.
                    group = e.Layout.Bands[0].Groups.Add(columnName, columnCaption);
                    e.Layout.Bands[0].Columns[columnName].RowLayoutColumnInfo.ParentGroup = group;
                }

                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[columnName], Color.Silver, 70, HAlign.Right);

                switch (columnType)
                {
                    case ColumnType.gas:
                        // The e_nk_ companion column stays in the table but is never shown.
                        e.Layout.Bands[0].Columns[string.Format("e_nk_{0}", columnName)].Hidden = true;
                        break;
                    case ColumnType.total:
                        break;
                    default:
                        break;
                }
            });

            // These bookkeeping columns are read by InitializeRow and the aggregation code but
            // stay hidden.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["co2Eq"].Hidden = true;

            // Runs after the groups are created, because in the grid path it hides groups by their
            // column name.
            hideUnusedColumns(e, initializationType);

            if (initializationType != "export")
            {
                ApplyStyleToGrid(e.Layout.Grid, null);

                // Sets the height of the category group label to 70.
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 70);
            }
        }

        public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // Rows at level 0 or 1 get bold labels; rows without a level, such as the three fixed
            // rows, skip this.
            if (e.Row.Cells["ipcc_level"].Value != DBNull.Value && (int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            if ((e.Row.Cells["ipcc_code"].Value != DBNull.Value && (string)e.Row.Cells["ipcc_code"].Value == "CO2Eq")
                || (e.Row.Cells["ipcc_code"].Value != DBNull.Value && (string)e.Row.Cells["ipcc_code"].Value == "EmOrUnit")
                || (e.Row.Cells["ipcc_code"].Value != DBNull.Value && (string)e.Row.Cells["ipcc_code"].Value == "EmCO2Unit"))
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                // The GWP factor row returns here, so none of the gas or total cell handling below
                // touches it.
                if ((string)e.Row.Cells["ipcc_code"].Value == "CO2Eq")
                {
                    e.Row.CellAppearance.BackColor = Settings.Default.GridInfoCellBackColor;
                    e.Row.Cells["category"].Appearance.BackColor = Color.LightGray;
                    return;
                }
            }

            // Aggregated rows hold computed sums, so every gas and total cell gets the
            // computed-cell look and is disabled.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                LoopAllGases((ColumnType columnType, String columnName, String columnCaption) =>
                {
                    ApplyStyleToCell(e.Row.Cells[columnName]);
                    e.Row.Cells[columnName].Activation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
                    if (columnType == ColumnType.total)
                    {
                        e.Row.Cells[columnName].Appearance.FontData.Bold = DefaultableBoolean.True;
                    }
                });
            }
            else
            {
                // Non-aggregated rows come here, including the "EmOrUnit" and "EmCO2Unit" rows,
                // since "aggregated" defaults to false.
                LoopAllGases((ColumnType columnType, String columnName, String columnCaption) =>
                {
                    switch (columnType)
                    {
                        case ColumnType.gas:
                            EnableCell(e.Row.Cells[columnName]);

                            // ApplyNKToolTip works with the e_nk_ companion column and returns a
                            // value; the row is written only when that value differs from what it
                            // holds.
                            var value = ApplyNKToolTip(e.Row, columnName, string.Format("e_nk_{0}", columnName));
                            if (drv.Row[columnName] != value)
                            {
                                drv.Row[columnName] = value;
                            }
                            break;
                        case ColumnType.total:
                            e.Row.Cells[columnName].Appearance.FontData.Bold = DefaultableBoolean.True;
                            break;
                        default:
                            break;
                    }

                });
            }
        }

        /// <summary>
        /// The body is empty, so this handler writes nothing back from the grid.
        /// </summary>
        public override void SaveChanges()
        {
        }

        public override void SetColumnFormat(ColumnsCollection columnsCollection, String format)
        {
            // Only gas and total columns receive the format; the category and bookkeeping columns
            // keep theirs.
            LoopAllGases((ColumnType columnType, String columnName, String columnCaption) =>
            {
                columnsCollection[columnName].Format = format;
            });
        }
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            // The shared styling runs for any sender, but the per-cell restyling below needs an
            // UltraGrid with bound data.
            if (!(sender is UltraGrid)) return;

            UltraGrid grd = (UltraGrid)sender;
            if (grd.DataSource != null)
            {
                foreach (UltraGridRow row in grd.Rows)
                {
                    // After the shared styling, aggregated rows get the computed-cell look again
                    // on their label and on every gas and total cell.
                    if (row.Cells["aggregated"].Value != DBNull.Value && (bool)row.Cells["aggregated"].Value)
                    {
                        ApplyStyleToCell(row.Cells["category"]);
                        LoopAllGases((ColumnType columnType, String columnName, String columnCaption) =>
                        {
                            ApplyStyleToCell(row.Cells[columnName]);
                        });
                    }
                }
            }
        }

        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                // Each aggregated row is reset, then refilled from its descendants. Descendants
                // are always non-aggregated rows, so the order in which aggregated rows are
                // handled does not change any sum.
                if ((bool)DataSource.Rows[i]["aggregated"])
                {
                    LoopAllGases((ColumnType colType, String colName, String colCaption) =>
                    {
                        switch (colType)
                        {
                            case ColumnType.gas:
                                setDefaultValue(DataSource.Rows[i], colName);
                                break;
                            case ColumnType.total:
                                // Totals are reset with the default only on CO2-equivalent rows.
                                // On other rows they start as DBNull, and sum turns DBNull into 0
                                // only once a child supplies a number.
                                if ((bool)DataSource.Rows[i]["co2Eq"])
                                {
                                    setDefaultValue(DataSource.Rows[i], colName);
                                }
                                else
                                {
                                    DataSource.Rows[i][colName] = DBNull.Value;
                                }

                                break;
                            default:
                                break;
                        }
                    });

                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            for (int j = 0; j < DataSource.Rows.Count; j++)
            {
                DataRow row = DataSource.Rows[j];

                // A row counts when it is not aggregated, has the same co2Eq flag as the aggregate
                // and lies below aggIpccCode at any depth of the category tree. Aggregated
                // intermediate rows are skipped.
                if (!(bool)row["aggregated"] && (bool)row["co2Eq"] == (bool)aggRow["co2Eq"] && isChild(aggIpccCode, (string)row["ipcc_code"]))
                {
                    LoopAllGases((ColumnType colType, String colName, String colCaption) =>
                    {
                        switch (colType)
                        {
                            case ColumnType.gas:
                            case ColumnType.total:
                                sum(aggRow, row, colName);
                                break;
                            default:
                                break;
                        }
                    });
                }
            }
        }

        private void sum(DataRow aggRow, DataRow addRow, String columnName)
        {
            // DBNull and string values are ignored, and any other value is converted to double and
            // added, with an empty aggregate counting as 0. Example: the aggregate is DBNull and
            // the children hold 3.5, a string and 1.5, giving 3.5 and then 5.0.
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
            {
                aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? 0d : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
            }
        }
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            // Looks up categories in the "TreeIndex" index keyed by the parent code; each result
            // is tested against the child code.
            IList<IpccCategory> lst = new List<IpccCategory>(MngIpccCategory.GetItems("TreeIndex", ipccParentCode));

            foreach (IpccCategory cat in lst)
            {
                // The substring test drops branches that cannot lead to the child code, and a kept
                // one either equals it or is searched recursively. Example: parent "2.B", child
                // "2.B.10", lookup returning "2.B.1" and "2.B.10": "2.B.1" contains no match below
                // it, then "2.B.10" equals the child and gives true.
                if (ipccChildCode.Contains(cat.IpccCode))
                {
                    if (ipccChildCode.Equals(cat.IpccCode)) return true;
                    if (isChild(cat.IpccCode, ipccChildCode)) return true;
                }
            }

            // Reached when no branch leads to the code, including when the lookup returns nothing.
            return false;
        }

        protected override void BeforeDataReloading()
        {
            // The three fixed rows are added in the hook that runs before reloading, and
            // fillConversionValueFactors later expects the first of them at index 0.
            addCO2ConvFactorsRow();
        }

        protected override void AfterDataReloading()
        {
            fillConversionValueFactors();
        }

        private void addCO2ConvFactorsRow()
        {
            // The "CO2Eq" row will hold the GWP factor of each gas, and the other two are label
            // rows.
            DataRow row = DataSource.NewRow();
            row["ipcc_code"] = "CO2Eq";
            row["category"] = string.Format("{0} {1}", shrItems.GwpType.GwpTypeName, CO2EqConvFactor);
            DataSource.Rows.Add(row);

            row = DataSource.NewRow();
            row["ipcc_code"] = "EmOrUnit";
            row["category"] = EmissionInOriginalMassUnit;
            DataSource.Rows.Add(row);

            row = DataSource.NewRow();
            row["ipcc_code"] = "EmCO2Unit";
            row["category"] = EmissionInCO2EqUnit;
            // With co2Eq set to true, this row pairs with CO2-equivalent rows and gets the key
            // ("EmCO2Unit", true) in createTempIndex.
            row["co2Eq"] = true;
            DataSource.Rows.Add(row);
        }

        private void fillConversionValueFactors()
        {
            // Row 0 is taken as the GWP factor row, which holds only when the "CO2Eq" row from
            // addCO2ConvFactorsRow is first in the table.
            DataRow gwpRow = DataSource.Rows[0];

            LoopAllGases((ColumnType columnType, String columnName, String columnCaption) =>
            {
                // Gas column names are gas ids, so they parse back to the Int16 id for the GWP
                // lookup; total columns are skipped.
                if (columnType == ColumnType.gas && shrItems.GwpType.HasGwpValue(Convert.ToInt16(columnName)))
                {
                    gwpRow[columnName] = shrItems.GwpType.GetGwpValue(Convert.ToInt16(columnName));
                }
            });
        }

        protected override void ExtendCategoryLabel()
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string sql = string.Empty;
            // The query uses a positional "?" placeholder, filled by the single parameter added
            // below; a null ReportName is sent as DBNull.
            sql = "SELECT ipcc_code, extended_text FROM report_row_extend WHERE report_name = ?";
            cmd.CommandText = sql;
            DbParameter reportNameParam = cmd.CreateParameter();
            reportNameParam.ParameterName = "@report_name";
            reportNameParam.Value = (object)ReportName ?? DBNull.Value;
            cmd.Parameters.Add(reportNameParam);

            // The index is built before the query runs. An empty table returns early without
            // querying, and two rows sharing a code and co2Eq flag make this call throw.
            Dictionary<TempKey, DataRow> indexIpcc = createTempIndex(DataSource);

            if (indexIpcc.Count == 0) return;

            string ipccCode = string.Empty;
            DataRow row = null;
            TempKey tk = null;

            // Each record appends its extended text to the label of the non-CO2-equivalent row
            // with the same code; codes missing from the index are ignored.
            CmdExecutor.executeReader(cmd, (IDataRecord data) =>
            {
                ipccCode = (string)data["ipcc_code"];

                //Riga
                tk = new TempKey() { IpccCode = (string)data["ipcc_code"], CO2Eq = false };
                if (indexIpcc.ContainsKey(tk))
                {
                    row = indexIpcc[tk];
                    row["category"] = string.Format("{0} {1}", (string)row["category"], (string)data["extended_text"]);
                }

                // Only for "2.B.10" is the CO2-equivalent row of the same code labelled as well.
                if (ipccCode == "2.B.10")
                {
                    tk = new TempKey() { IpccCode = (string)data["ipcc_code"], CO2Eq = true };
                    if (indexIpcc.ContainsKey(tk))
                    {
                        row = indexIpcc[tk];
                        row["category"] = string.Format("{0} {1}", (string)row["category"], (string)data["extended_text"]);
                    }
                }
            });
        }

        protected override void hideUnusedColumns(InitializeLayoutEventArgs e, String initializationType)
        {
            // Stays true while every gas column seen since the previous total is unused, and is
            // reset after each total.
            bool hideTotal = true;
            LoopAllGases((ColumnType columnType, String columnName, String columnCaption) =>
            {
                switch (columnType)
                {
                    case ColumnType.gas:

                        // A gas column with used data stays visible and keeps the next total
                        // visible.
                        if (containRelevatData(columnName))
                        {
                            hideTotal = false;
                            return;
                        }

                        if (initializationType != "export")
                        {
                            e.Layout.Bands[0].Groups[columnName].Hidden = true;
                        }
                        e.Layout.Bands[0].Columns[columnName].Hidden = true;                       

                        break;
                    case ColumnType.total:
                        // LoopAllGases emits a total after its group's gas columns. Example: gases
                        // "5" unused and "6" used leave the total shown and flagged used; with
                        // both unused, the total is hidden and flagged false.
                        if (hideTotal)
                        {
                            if (initializationType != "export")
                            {
                                e.Layout.Bands[0].Groups[columnName].Hidden = true;
                            }
                            e.Layout.Bands[0].Columns[columnName].Hidden = true;
                            // CreateHeader reads the flag written here to leave hidden total
                            // columns out of the Excel header.
                            if (DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used"))
                            {
                                DataSource.Columns[columnName].ExtendedProperties["used"] = false;
                            }                            
                        }
                        else if (DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used"))
                        {
                            DataSource.Columns[columnName].ExtendedProperties["used"] = true;
                        }
                        hideTotal = true;
                        break;
                    default:
                        break;
                }
            });
        }

        private bool containRelevatData(string columnName)
        {
            // A missing column, or one without a "used" flag, counts as having no relevant data.
            if (!DataSource.Columns.Contains(columnName) || !DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used")) return false;

            return (bool)DataSource.Columns[columnName].ExtendedProperties["used"];
        }

        private Dictionary<TempKey, DataRow> createTempIndex(DataTable table)
        {
            // Dictionary.Add throws on a duplicate key, so each pair of ipcc_code and co2Eq must
            // occur once in the table. The casts also need both cells non-null; their defaults are
            // an empty string and false.
            Dictionary<TempKey, DataRow> ret = new Dictionary<TempKey, DataRow>(table.Rows.Count);
            foreach (DataRow row in table.Rows)
            {
                ret.Add(new TempKey()
                {
                    IpccCode = (string)row["ipcc_code"],
                    CO2Eq = (bool)row["co2Eq"]
                }, row);
            }

            return ret;
        }

        private void ApplyStyleToCell(UltraGridCell cell)
        {
            // The computed-cell look: colors and gradient taken from the application settings.
            cell.Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;
        }

        private void CreateColumns4DataSource()
        {
            if (DataSource == null) return;

            // Rows are cleared before columns, and the whole schema is rebuilt on each call.
            DataSource.Clear();
            DataSource.Columns.Clear();

            DataColumn col = null;

            col = new DataColumn("category", Type.GetType("System.String"));
            col.Caption = "Categories";
            col.DefaultValue = string.Empty;
            DataSource.Columns.Add(col);

            // LoopAllGases walks the "GasGroupId" index, so the index is created on GroupId, if
            // missing, before the first gas loop here or in any other method.
            if (!MngGas.Exist("GasGroupId"))
                MngGas.CreateSecondaryIndex("GasGroupId", true, "GroupId");
            LoopAllGases((ColumnType colType, String colName, String colCaption) =>
            {
                // Object type lets a cell hold a number or a string, and sum skips strings. Every
                // gas and total column starts with "used" set to false.
                col = new DataColumn(colName, Type.GetType("System.Object"));
                col.Caption = colCaption;
                DataSource.Columns.Add(col);

                col.ExtendedProperties.Add("used", false);

                switch (colType)
                {
                    case ColumnType.gas:
                        // Only gas columns get an e_nk_ companion string column; total columns do
                        // not.
                        col = new DataColumn(string.Format("e_nk_{0}", colName), Type.GetType("System.String"));
                        DataSource.Columns.Add(col);
                        break;
                    default:
                        break;
                }
            });

            // Trailing bookkeeping columns. ipcc_level has no default, so rows that never set it
            // stay DBNull.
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
        }

        enum ColumnType
        {
            gas = 0,
            total = 1
        }

        /// <summary>
        /// Calls action once for each gas with a GWP value, named by its id and captioned by name
        /// for HFCs and by formula otherwise. It also calls action for group totals named "total"
        /// plus the group name, each emitted after that group's gases.
        /// </summary>
        private void LoopAllGases(Action<ColumnType, String, String> action)
        {
            int groupId = -1;
            int changeGroup = -1;
            String columnName = string.Empty;
            String columnCaption = string.Empty;
            // The key list passes the group ids 2, 3, 4, 5, 6, 8, 9, 10 and then 7, in that order.
            MngGas.LoopAndExecute("GasGroupId", (Gas gas) =>
            {
                if (changeGroup == -1)
                {
                    changeGroup = gas.GroupId;
                }
                // A change of group emits the previous group's total while columnName and
                // columnCaption still name it. Leaving group 7 emits none, and changeGroup then
                // stays 7, so later changes emit none either.
                if (changeGroup != gas.GroupId && changeGroup != 7)
                {
                    action(ColumnType.total, columnName, columnCaption);
                    changeGroup = gas.GroupId;
                }
                // Name and caption come from the first gas of each group, even one without a GWP
                // value, so a group with no shown gases still gets a total.
                if (groupId != gas.GroupId)
                {
                    groupId = gas.GroupId;
                    columnName = string.Format("total{0}", gas.GroupName);
                    columnCaption = string.Format("{0} {1}", Total, gas.GroupName);
                }

                // A gas without a GWP value gets no column, but it has already counted for group
                // tracking above.
                if (!shrItems.GwpType.HasGwpValue(gas.Id)) return;

                action(ColumnType.gas, gas.Id.ToString(), gas.GroupId == GasGroupId.HFC ? gas.Name : gas.Formulae);
            }, new object[] { (short)2 }, new object[] { (short)3 }, new object[] { (short)4 }, new object[] { (short)5 }, new object[] { (short)6 }, new object[] { (short)8 }, new object[] { (short)9 }, new object[] { (short)10 }, new object[] { (short)7 });

            // The last group's total is emitted only if changeGroup differs from groupId, which
            // the checks above allow only after leaving group 7. An empty gas list emits nothing.
            if (changeGroup != -1 && changeGroup != groupId)
            {
                action(ColumnType.total, columnName, columnCaption);
            }
        }

        class TempKey
        {
            public string IpccCode { get; set; }
            public bool CO2Eq { get; set; }

            /// <summary>
            /// Keys are equal only when both the code and the flag match; a null IpccCode throws
            /// here.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is TempKey)) return false;
                TempKey other = (TempKey)obj;
                if (IpccCode.Equals(other.IpccCode))
                {
                    return CO2Eq.Equals(other.CO2Eq);
                }

                return false;
            }

            public override int GetHashCode()
            {
                // Concatenating the code with "True" or "False" gives equal keys equal hashes.
                return (IpccCode + CO2Eq.ToString()).GetHashCode();
            }
        }
    }
}
