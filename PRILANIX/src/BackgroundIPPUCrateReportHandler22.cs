/*
 * Builds and displays a background emissions report table for industrial-process gases: one value
 * column per gas that has a GWP value, a total column after each gas group, and hidden bookkeeping
 * columns. CreateColumns4DataSource builds the schema. BeforeDataReloading and AfterDataReloading
 * add and fill the GWP conversion row and the unit label rows. ComputeAggregatedValues then sums
 * child category rows into aggregated parent rows, and the grid and Excel methods style and hide
 * columns. Every column-related step walks the gases through LoopAllGases, so columns, headers,
 * sums and hiding all follow the same gas and group order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid;

using MyProp = PRILANIX.Properties;

namespace PRILANIX
{
	/// <summary>
	/// Gas columns are named by gas id and total columns "total" plus group name; the hidden
	/// ipcc_code, co2Eq, ipcc_level and aggregated columns drive styling and aggregation.
	/// </summary>
	public class BackgroundIPPUCrateReportHandler22 : AbstractCrateReportHandler
	{
		/// <summary>
		/// Passes 2 and the reload callback to the base handler; the table is kept as DataSource
		/// and its schema is only built later by InitializeDataSource.
		/// </summary>
		public BackgroundIPPUCrateReportHandler22(string reportName, DataTable dataSource, Action reLoop)
            : base(2 /* 2 ou 4 */, reportName, reLoop)
		{
            DataSource = dataSource;
		}

        private enum ColumnType
        {
            gas,
            total
        }

        /// <summary>
        /// Dictionary key pairing a category code with the CO2-equivalent flag, since the same code
        /// can appear once in original units and once in CO2 equivalent.
        /// </summary>
        private class TempKey{
            public string IpccCode{
                get;
                set;
            }
            public bool CO2Eq{
                get;
                set;
            }
            /// <summary>
            /// Two keys are equal only when both the code and the flag match; a non-TempKey
            /// argument is never equal.
            /// </summary>
            public override bool Equals(object obj){
                if (!(obj is TempKey)){
                    return false;
                }
                TempKey tmp = (TempKey)obj;
                if (IpccCode.Equals(tmp.IpccCode)){
                    return CO2Eq.Equals(tmp.CO2Eq);
                }
                return false;
            }
            /// <summary>
            /// Hashes the code concatenated with the flag text, consistent with Equals: ("2.B.10",
            /// true) hashes "2.B.10True".
            /// </summary>
            public override  int GetHashCode(){
                return (IpccCode + CO2Eq.ToString()).GetHashCode();
            }
        }

        #region new attr
		private string Categories{ get{ return getText(481); } }
        /// <summary>
        /// Localized label followed by "(2)", a line break, then a second localized text: labels A
        /// and B give "A(2)" on one line and "B" on the next.
        /// </summary>
        private string OtherHFCs { get { return String.Format("{1}(2){0}{2}", Environment.NewLine, getText(558), getText(464)); } }
        private string OtherPFCs { get { return String.Format("{1}(2){0}{2}", Environment.NewLine, getText(559), getText(464)); } }
        private string OtherHalogenatedGases { get { return String.Format("{1}(2){0}{2}", Environment.NewLine, getText(560), getText(464)); } }
        private string Total{ get{ return getText(520); } }
        private string TotalHFCs { get { return String.Format("{0} HFCs", getText(520)); } }
        private string TotalPFCs { get { return String.Format("{0} PFCs", getText(520)); } }
        /// <summary>
        /// Suffixed with "(1)"; addCO2ConvFactorsRow puts the GWP type name in front of it for the
        /// conversion-factor row label.
        /// </summary>
        private string CO2EqConvFactor { get { return String.Format("{0} (1)", getText(218)); } }
        private string EmissionInOriginalMassUnit { get { return String.Format("{0} ({1})", getText(561), getText(158)); } }
		private string EmissionInCO2EqUnit{ get{ return String.Format("{0} (Gg CO2)", getText(562)); } }

        public override string TabText
        {
            get
            {
                // Maps the tab key to its localized tab caption; any unlisted key shows "?".
                switch (TabKey)
                {
                    case "backReport22":
                        return getText(1384);
                    case "backReport24":
                        return getText(1387);
                    case "backReport26":
                        return getText(1388);
                    case "backReport27":
                        return getText(1389);
                    case "backReport210":
                        return getText(1379);
                    default:
                        return @"?";
                }
            }
        }
        #endregion
		

        #region private methods
        /// <summary>
        /// A null table is left alone; otherwise the schema is rebuilt.
        /// </summary>
        public override void InitializeDataSource()
        {
            if (DataSource == null) { return; }
            CreateColumns4DataSource();
            // Commits the now empty, rebuilt table so it starts with no pending row changes.
            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Writes the Excel header: the inventory year in A1, then one caption per visible column
        /// on the second sheet row (index 1).
        /// </summary>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            // Label text followed by ": " and the year of the current inventory.
            ws.GetCell("A1").Value = getText(91) + @": " + SharedItems.Instance.CurrentInventory.Year;

            WorksheetMergedCellsRegion cellRegion = null;

            var actualColumnId = 1;
            //set the column header...
            cellRegion = ws.MergedCellsRegions.Add(1, 0, 1, 0);
            UltraUtilities.SetCellFormat(cellRegion.CellFormat, headerBackColor, headerForeColor);
            cellRegion.Value = Categories;

            LoopAllGases((columnType, columnName, columnCaption) =>
            {
                // Columns whose "used" flag is false are skipped without advancing actualColumnId,
                // so captions stay packed left and line up with the exported visible columns.
                if (this.DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used") &&
                    !(bool)this.DataSource.Columns[columnName].ExtendedProperties["used"])
                {
                    return;
                }

                cellRegion = ws.MergedCellsRegions.Add(1, actualColumnId, 1, actualColumnId);
                actualColumnId++;
                UltraUtilities.SetCellFormat(cellRegion.CellFormat, headerBackColor, headerForeColor);
                cellRegion.Value = columnCaption;
            });
        }

        /// <summary>
        /// Configures the grid band. The "export" initialization skips header groups so columns
        /// stay separate; every other type wraps each column in a same-named group and hides plain
        /// column headers.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            UltraGridGroup group = null;
            ///Paramétrage des colonnes et group de colonnes
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            // Only the non-export layout creates groups; later lookups of Groups[...] are guarded
            // by the same test because the groups do not exist for export.
            if (initializationType != "export") //cas de l'export, les groups sont scindés et les row (ligne) peuvent s'agrandir
            {
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout; //groups are closed but not row (ligne)
                e.Layout.Bands[0].ColHeadersVisible = false;
                e.Layout.Bands[0].Groups.Add(@"grpCategories", Categories);
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }
            // Applied in both modes; in the grid mode this follows the earlier colour-only
            // formatting and adds the widths.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);

            // Each gas and total column gets the same silver, 70-wide, right-aligned format; in
            // grid mode its group caption is the column caption from LoopAllGases.
            LoopAllGases((columnType, columnName, columnCaption) =>
            { 
                #region création header groups
                if (initializationType != "export")
                {
                    group = e.Layout.Bands[0].Groups.Add(columnName, columnCaption);
                    e.Layout.Bands[0].Columns[columnName].RowLayoutColumnInfo.ParentGroup = group;
                }
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[columnName], Color.Silver, 70, HAlign.Right);
                switch (columnType)
                {
                    case ColumnType.gas:
                        // The notation-key companion column of each gas stays hidden; its text is
                        // shown through the tooltip set in InitializeRow.
                        e.Layout.Bands[0].Columns[String.Format("e_nk_{0}", columnName)].Hidden = true;
                        break;
                    case ColumnType.total:
                        break;
                    default:
                        break;
                }
                #endregion
            });
            #region masquage des colonnes non utilisées ( CRF 2.2/2.4/2.6/2.10 )
            // Bookkeeping columns used only for aggregation and styling are never shown.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["co2Eq"].Hidden = true;
            #endregion

            //masque les colonnes non utilisees
            hideUnusedColumns(e, initializationType);

            // Runs after hideUnusedColumns, which needs the groups made above, so the skin and
            // group label height apply to the final layout.
            if (initializationType != "export")
            {
                ApplyStyleToGrid(e.Layout.Grid, null);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 70);
            }
        }

        /// <summary>
        /// Styles one grid row: headings of level 0 or 1 in bold, the GWP row as an info row,
        /// aggregated rows as read-only computed cells, and other rows as editable gas cells with
        /// notation-key tooltips.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {            
            #region déclaration
            DataRowView drv = (DataRowView)e.Row.ListObject;
            #endregion

            // ipcc_level has no default, so rows without a level stay DBNull and are left
            // unbolded.
            if (e.Row.Cells["ipcc_level"].Value != DBNull.Value && (int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            // The three rows added by addCO2ConvFactorsRow have category labels in bold.
            if ((e.Row.Cells["ipcc_code"].Value != DBNull.Value && ((string)e.Row.Cells["ipcc_code"].Value == "CO2Eq")) ||
                (e.Row.Cells["ipcc_code"].Value != DBNull.Value && ((string)e.Row.Cells["ipcc_code"].Value == "EmOrUnit")) ||
                (e.Row.Cells["ipcc_code"].Value != DBNull.Value && ((string)e.Row.Cells["ipcc_code"].Value == "EmCO2Unit")))
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
                if ((string)e.Row.Cells["ipcc_code"].Value == "CO2Eq")
                {
                    e.Row.CellAppearance.BackColor = MyProp.Settings.Default.GridInfoCellBackColor;
                    e.Row.Cells["category"].Appearance.BackColor = Color.LightGray;
                    // The GWP conversion row stops here, so its gas cells are neither enabled nor
                    // given tooltips.
                    return;
                }
            }

            // aggregated defaults to false, so the cast never sees DBNull on rows created from
            // this schema.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                #region aggregated row
                LoopAllGases((columnType, columnName, columnCaption) =>
                {
                    ApplyStyleToCell(e.Row.Cells[columnName]);
                    // Aggregated values come from ComputeAggregatedValues, so their cells are made
                    // read-only.
                    e.Row.Cells[columnName].Activation = Activation.NoEdit;
                    if (columnType == ColumnType.total)
                    {
                        e.Row.Cells[columnName].Appearance.FontData.Bold = DefaultableBoolean.True;
                    }
                });
                return;
                #endregion
            }
            #region meilleure estimation
            // Non-aggregated rows: gas cells are editable; total cells are only bolded.
            LoopAllGases((columnType, columnName, columnCaption) =>
            {
                switch (columnType)
                {
                    case ColumnType.gas:
                        EnableCell(e.Row.Cells[columnName]);
                        #region tool tip
                        // The value returned for the gas cell is written back into the underlying
                        // DataRow whenever it is not the same object as the stored value.
                        object nk = ApplyNKToolTip(e.Row, columnName, String.Format("e_nk_{0}", columnName));
                        if (drv.Row[columnName] != nk)
                        {
                            drv.Row[columnName] = nk;
                        }
                        #endregion
                        break;
                    case ColumnType.total:
                        e.Row.Cells[columnName].Appearance.FontData.Bold = DefaultableBoolean.True;
                        break;
                    default:
                        break;
                }
            });
            #endregion
        }

        public override void SaveChanges()
        {            
        }

        /// <summary>
        /// Applies the number format to every gas and total column; category and hidden columns
        /// keep theirs.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            LoopAllGases((columnType, columnName, columnCaption) =>
            {
                columnsCollection[columnName].Format = format;
            });
        }

        /// <summary>
        /// Applies the common grid skin, then recolours the category and value cells of aggregated
        /// rows with the computed-cell colours. Non-grid senders and unbound grids get only the
        /// skin.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            //applique le skin
            UltraUtilities.ApplyStyle2Grid(sender, args);

            //specifique, on change la couleur des lignes et des colonnes agrégées
            if (!(sender is UltraGrid)) { return; }
            UltraGrid grid = (UltraGrid)sender;

            if (grid.DataSource != null)
            {
                foreach (UltraGridRow row in grid.Rows)
                {
                    // A DBNull aggregated value is treated as not aggregated.
                    if (row.Cells["aggregated"].Value != DBNull.Value && (bool)row.Cells["aggregated"].Value)
                    {//si la ligne est agrégée
                        ApplyStyleToCell(row.Cells[@"category"]);
                        LoopAllGases((columnType, columnName, columnCaption) =>
                        {
                            ApplyStyleToCell(row.Cells[columnName]);
                        });
                    }
                }
            }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// For every aggregated row, resets its values and then adds up its descendant rows through
        /// ComputeAggregatedValue4Row.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {                
                //ligne agrégée
                if ((bool)DataSource.Rows[i]["aggregated"])
                {
                    LoopAllGases((colType, colName, colCaption) =>
                    {
                        switch (colType)
                        {
                            case ColumnType.gas:
                                setDefaultValue(DataSource.Rows[i], colName);
                                break;
                            // Group totals are reset only on CO2-equivalent rows; on original-unit
                            // rows they become DBNull, because adding different gases there is
                            // only meaningful in CO2 equivalent.
                            case ColumnType.total:
                                //totaux HFC et PFC sur les colonnes CO2Eq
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
                    // Values are reset before summing, so running this again gives the same result
                    // rather than adding to the previous sums.
                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i] /* indice de la ligne à agréger*/);
                }
            } 
        }

        /// <summary>
		/// calcul les colonnes de totaux pour la ligne agregee dont la ligne
		/// est indiquee en parametre
		/// </summary>
		/// <param name="aggIpccCode"> le code du secteur principal a agréger et à l'origine du traitement</param> 
		/// <param name="aggRow"> la ligne du secteur principal (à agréger)</param> 
		public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
		{
			// Scans the whole table for each aggregated row; only non-aggregated rows with the
			// same co2Eq flag that descend from the aggregated code are added, so nested
			// aggregated rows are not counted twice.
			for (int i = 0; i < DataSource.Rows.Count; i++)
			{
				DataRow row	= DataSource.Rows[i];				
                if (!((bool)row["aggregated"]) && ((bool)row["co2Eq"] == (bool)aggRow["co2Eq"]) && isChild(aggIpccCode, (string)row["ipcc_code"]))
                {
                    LoopAllGases((colType, colName, colCaption) =>
                    {
                        switch (colType)
                        {
                            case ColumnType.gas:
                            case ColumnType.total:
                                // Gas and total columns are both summed; an original-unit parent
                                // whose totals were set to DBNull picks up totals again only if a
                                // child row carries total values.
                                sum(aggRow, row, colName);
                                break;
                            default:
                                break;
                        }
                    }); 
				}					
			}
		}

        /// <summary>
        /// Adds one cell of a child row into the aggregated row, treating a DBNull sum as 0: DBNull
        /// plus 1.5 gives 1.5, then plus 2 gives 3.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] != DBNull.Value && (!(addRow[columnName] is string)))
            {
                aggRow[columnName] = (aggRow[columnName] == DBNull.Value
                        ? 0
                        : Convert.ToDouble(aggRow[columnName]))
                          + Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// Decides by recursion whether ipccChildCode lies anywhere under ipccParentCode, following
        /// only branches whose code is a substring of the child code.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        { 
            // Fetches the items for the parent code through the "TreeIndex" index of the category
            // manager; an empty result ends this branch with false.
            List<IpccCategory> list = new List<IpccCategory>(Managers.MngIpccCategory.GetItems(@"TreeIndex", ipccParentCode));
            foreach (IpccCategory ipccCategory in list)
            {
                // Substring test example: for child "2.B.10.a", the items "2.B.1" and "2.B.10"
                // both match. "2.B.1" is searched first and fails, then "2.B.10" is searched and
                // succeeds.
                if (ipccChildCode.Contains(ipccCategory.IpccCode))
                {
                    if (ipccChildCode.Equals(ipccCategory.IpccCode))
                    {
                        return true;
                    }
                    else
                    {
                        if (isChild(ipccCategory.IpccCode, ipccChildCode))
                        {
                            return true;
                        }                        
                    }
                }                
            }
            return false;
        }

        /// <summary>
        /// Adds the conversion-factor and unit label rows before the report data is loaded.
        /// </summary>
        protected override void BeforeDataReloading()
        {
            addCO2ConvFactorsRow();
        }

        /// <summary>
        /// Writes the GWP values into the conversion row after the data has been loaded.
        /// </summary>
        protected override void AfterDataReloading()
        {
            fillConversionValueFactors();
        }
       
		#endregion

        #region private method
        /// <summary>
        /// Appends three label rows keyed "CO2Eq", "EmOrUnit" and "EmCO2Unit". The CO2Eq row is
        /// added first because fillConversionValueFactors reads row 0.
        /// </summary>
        private void addCO2ConvFactorsRow()
        {
            DataRow myRow = DataSource.NewRow();
            myRow["ipcc_code"] = @"CO2Eq";
            myRow["category"] = String.Format("{0} {1}", shrItems.GwpType.GwpTypeName, CO2EqConvFactor);
            DataSource.Rows.Add(myRow);

            myRow = DataSource.NewRow();
            myRow["ipcc_code"] = @"EmOrUnit";
            myRow["category"] = EmissionInOriginalMassUnit;
            DataSource.Rows.Add(myRow);

            myRow = DataSource.NewRow();
            myRow["ipcc_code"] = @"EmCO2Unit";
            myRow["category"] = EmissionInCO2EqUnit;
            // Only the CO2-equivalent unit row is flagged co2Eq, which gives it a separate key
            // from same-coded original-unit rows in createTempIndex.
            myRow["co2Eq"] = true;
            DataSource.Rows.Add(myRow);
        }

        /// <summary>
        /// Puts each gas's GWP factor into its column on the conversion row.
        /// </summary>
        private void fillConversionValueFactors()
        {
            // Assumes the conversion row is row 0, which holds when addCO2ConvFactorsRow ran on an
            // empty table.
            DataRow gwpRow = DataSource.Rows[0];
            LoopAllGases((columnType, columnName, columnCaption) =>
            {
                // The column name is the gas id as text, so it converts back to the Int16 id for
                // the GWP lookup.
                if (columnType == ColumnType.gas && shrItems.GwpType.HasGwpValue(Convert.ToInt16(columnName)))
                {
                    gwpRow[columnName] = shrItems.GwpType.GetGwpValue(Convert.ToInt16(columnName));
                }
            });
        }

        /// <summary>
        /// Appends extra text from report_row_extend, for this report name, to the category labels
        /// of matching rows.
        /// </summary>
        protected override void ExtendCategoryLabel()
        {
            //select
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            sql = @"SELECT ipcc_code, extended_text FROM report_row_extend WHERE report_name = @reportName";

            cmd.CommandText = sql;
            DbParameter reportNameParam = cmd.CreateParameter();
            reportNameParam.ParameterName = @"@reportName";
            // A null report name is sent as an empty string, since a null parameter value would
            // not be a valid value to bind.
            reportNameParam.Value = ReportName ?? String.Empty;
            cmd.Parameters.Add(reportNameParam);
            //create index ("virtual")
            Dictionary<TempKey, DataRow> indexIpcc = createTempIndex(DataSource);
            string ipccCode = String.Empty;
            DataRow row = null;
            TempKey tk = null;
            
            // With no rows there is nothing to extend, so the query is never executed.
            if (indexIpcc.Count == 0){return;}

            // Each result row extends the original-unit row with that code; only code "2.B.10"
            // also extends its CO2-equivalent row.
            CmdExecutor.executeReader(cmd, data =>
            {
                ipccCode = (string)data["ipcc_code"];
                tk = new TempKey { IpccCode = (string)data["ipcc_code"], CO2Eq = false };
                if (indexIpcc.ContainsKey(tk))
                {
                    row = indexIpcc[tk];
                    row[@"category"] = String.Format("{0} {1}", (string)row["category"], (string)data["extended_text"]);
                }
                if (ipccCode == "2.B.10")
                {
                    tk = new TempKey { IpccCode = (string)data["ipcc_code"], CO2Eq = true };
                    if (indexIpcc.ContainsKey(tk))
                    {
                        row = indexIpcc[tk];
                        row[@"category"] = String.Format("{0} {1}", (string)row["category"], (string)data["extended_text"]);
                    }
                }
            });
        }

        /// <summary>
        /// Hides gas columns without data and any group total none of whose gases has data, and
        /// records the totals' visibility in their "used" flag for CreateHeader.
        /// </summary>
        protected override void hideUnusedColumns(InitializeLayoutEventArgs e, string initializationType)
        {
            // Starts true for each group and is cleared by any gas in the group that has data; it
            // is reset after each total.
            bool hideTotal = true;
            LoopAllGases((columnType, columnName, columnCaption) =>
            {
                switch (columnType)
                {
                    case ColumnType.gas:
                        // A gas column counts as having data only when its "used" flag is true.
                        if (containRelevatData(columnName))
                        {
                            hideTotal = false;
                        }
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
                        // hideTotal still true means no gas since the previous total had data, so
                        // the group total is hidden too.
                        if (hideTotal)
                        {
                            if (initializationType != "export")
                            {
                                e.Layout.Bands[0].Groups[columnName].Hidden = true;
                            }
                            e.Layout.Bands[0].Columns[columnName].Hidden = true;
                            if (DataSource.Columns[columnName].ExtendedProperties.ContainsKey(@"used"))
                            {
                                DataSource.Columns[columnName].ExtendedProperties[@"used"] = false;
                            }
                        }
                        else
                        {
                            if (DataSource.Columns[columnName].ExtendedProperties.ContainsKey(@"used"))
                            {
                                DataSource.Columns[columnName].ExtendedProperties[@"used"] = true;
                            }
                        }
                        // Reset so the next group is judged on its own gases.
                        hideTotal = true;
                        break;
                    default:
                        break;
                }
            });            
        }

        /// <summary>
        /// Returns false for a missing column or one without a "used" flag, and otherwise returns
        /// the flag.
        /// </summary>
        private bool containRelevatData(string columnName)
        {
            if (!DataSource.Columns.Contains(columnName) || !DataSource.Columns[columnName].ExtendedProperties.ContainsKey(@"used"))
            {
                return false;
            }
            return (bool)DataSource.Columns[columnName].ExtendedProperties[@"used"];
        }

        /// <summary>
        /// Indexes rows by (ipcc_code, co2Eq) for lookups in ExtendCategoryLabel.
        /// </summary>
        private Dictionary<TempKey, DataRow> createTempIndex(DataTable table)
        {
            Dictionary<TempKey, DataRow> indexFromKeyField = new Dictionary<TempKey, DataRow>(table.Rows.Count);
            foreach (DataRow row in table.Rows)
            {
                // Dictionary.Add throws on a repeated key, so each code may occur at most once per
                // co2Eq value.
                indexFromKeyField.Add(new TempKey { IpccCode = (string)row["ipcc_code"], CO2Eq = (bool)row["co2Eq"] }, row);
            }
            return indexFromKeyField;
        }

        /// <summary>
        /// Paints a cell with the configured computed-cell text colour and gradient background.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = MyProp.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = MyProp.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = MyProp.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = MyProp.Settings.Default.GridComputedCellGradientStyle;
        }

        /// <summary>
        /// Rebuilds the schema from scratch: category, then the gas and total columns in
        /// LoopAllGases order, then the bookkeeping columns.
        /// </summary>
        private void CreateColumns4DataSource()
        {
            if (DataSource == null) { return; }

            // Rows are cleared before columns so no row outlives the old schema.
            DataSource.Clear();
            DataSource.Columns.Clear();
            DataColumn col = null; //just a reusable temporary variable

            #region attributes
            col = new DataColumn(@"category", System.Type.GetType("System.String"));
            col.Caption = @"Categories";
            col.DefaultValue = String.Empty;
            DataSource.Columns.Add(col);

            // LoopAllGases walks gases through the "GasGroupId" index, so it must exist before the
            // loop below.
            if (!Managers.MngGas.Exist(@"GasGroupId"))
            {
                Managers.MngGas.CreateSecondaryIndex(@"GasGroupId", true, @"GroupId");
            }

            LoopAllGases((colType, colName, colCaption) =>
            {
                // Value columns are typed Object so a cell can hold a number or a string; sum adds
                // only the numeric ones.
                col = new DataColumn(colName, System.Type.GetType("System.Object"));
                col.Caption = colCaption;
                DataSource.Columns.Add(col);
                // Every gas and total column starts with "used" false; containRelevatData and
                // CreateHeader read this flag.
                col.ExtendedProperties.Add(@"used", false);
                switch (colType)
                {
                    case ColumnType.gas:
                        // Each gas also gets a hidden text column "e_nk_" plus its id, which
                        // InitializeLayout hides and InitializeRow reads for the tooltip.
                        col = new DataColumn(String.Format(@"e_nk_{0}", colName), System.Type.GetType("System.String"));
                        DataSource.Columns.Add(col);
                        
                        break;
                    default:
                        break;
               }
            });

            col = new DataColumn(@"ipcc_code", System.Type.GetType("System.String"));
            col.DefaultValue = String.Empty;
            DataSource.Columns.Add(col);

            col = new DataColumn(@"co2Eq", System.Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            DataSource.Columns.Add(col);

            // No default here, so rows loaded without a level hold DBNull, which InitializeRow
            // checks.
            col = new DataColumn(@"ipcc_level", System.Type.GetType("System.Int32"));
            DataSource.Columns.Add(col);

            col = new DataColumn(@"aggregated", System.Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            DataSource.Columns.Add(col);
            #endregion
        }
        #endregion

        #region méthodes communes
        /// <summary>
        /// Calls action for each gas that has a GWP value, and for a total after each group,
        /// walking groups 1 to 6, 8, 9, 10, then 7. For groups A then B, the calls are the gases of
        /// A, total A, then the gases of B.
        /// </summary>
        private void LoopAllGases(Action<ColumnType, string, string> action)
        {
            int groupId = -1;
            int changeGroup = -1;
            string columnName = String.Empty;
            string columnCaption = String.Empty;
            Managers.MngGas.LoopAndExecute(@"GasGroupId", p =>
            {
                // The first gas visited sets the current group.
                if (changeGroup == -1) { changeGroup = p.GroupId; }
                // The first gas of a new group emits the previous group's total; columnName still
                // holds that group's total name here. No total is emitted after group 7, because
                // changeGroup stays 7 once reached.
                if (changeGroup != p.GroupId && changeGroup != 7)
                {
                    action(ColumnType.total, columnName, columnCaption);
                    changeGroup = p.GroupId;
                }

                // Prepares the total name and caption of the group just entered, e.g. group name
                // "X" gives "totalX" and caption "<Total> X".
                if (groupId != p.GroupId)
                {
                    groupId = p.GroupId;
                    columnName = String.Format("total{0}", p.GroupName);
                    columnCaption = String.Format("{0} {1}", Total, p.GroupName);
                }
                // Gases without a GWP value get no column, but they still count for group changes,
                // so their group can still get a total.
                if (!shrItems.GwpType.HasGwpValue(p.Id))
                {
                    return;
                }

                // HFC gases are captioned by name, others by chemical formula.
                action(ColumnType.gas, p.Id.ToString(), p.GroupId == GasGroupId.HFC ? p.Name : p.Formulae);
            },
            new object[] { (short)1 }, new object[] { (short)2 }, new object[] { (short)3 }, new object[] { (short)4 },
            new object[] { (short)5 }, new object[] { (short)6 }, new object[] { (short)8 }, new object[] { (short)9 },
            new object[] { (short)10 }, new object[] { (short)7 }
            );

            // Denormalisation du groupe total courant
            if (changeGroup != -1 && changeGroup != groupId)
            {
                // Emits a last total only when the final group differs from changeGroup.
                action(ColumnType.total, columnName, columnCaption);
            }
        }
        #endregion
    }
}
