using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Builds the harvested wood products table for the current country, with one row per year from
    /// 1900 to one past the last inventory year. It has no emissions, no XML and no user-editable
    /// rows. Every value is recomputed from stored trade data and the country's parameters.
    /// </summary>
    class ws3D1_V1A : AWorksheetExt

    {
        #region Enums
        public enum RowType { HistoryApprox = 0, FAOSTAT = 1 }
        #endregion Enums

        /// <summary>
        /// AWorksheetExt Constructor
        /// </summary>
        /// <param name="worksheetName">Name of the Worksheet</param>
        /// <param name="xmlElementName">Name of the Xml Element</param>
        public ws3D1_V1A(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) { }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // Do nothing: No default records for this worksheet.  
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Do nothing: No default records for this worksheet.  
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Do nothing: No default records for this worksheet.  
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Do nothing: No default records for this worksheet.  
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn _Column = null;
            _Column = new DataColumn("row_type", System.Type.GetType("System.Enum"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("tspan", System.Type.GetType("System.String"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("year", System.Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("rel_hwp_cons", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("swp_inflow", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("pp_inflow", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("swp_stock", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("swp_outflow", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("swp_sc", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("pp_stock", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("pp_outflow", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("pp_sc", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("total_stock", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("total_sc", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);
            _Column = new DataColumn("total_outflow", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(_Column);            
        }

        /// <summary>
        /// Left empty because the table cannot be built without the country's parameters. Callers
        /// fill it through the overload that takes them.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // AWorksheetExt.FillWorksheetData() lacks HWPParameters
            // Use overload FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
        }

        /// <summary>
        /// The passes run in a fixed order: create the year rows, load inflows, derive history
        /// inflows and stocks, then stock changes and outflows. Each pass reads values that the
        /// earlier one wrote.
        /// </summary>
        public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = "";

            // Initialize
            ipccDataTable.Clear();
            // The year key exists only so that Rows.Find can match years in the passes below.
            ipccDataTable.PrimaryKey = new System.Data.DataColumn[] { ipccDataTable.Columns["year"] };

            // Fill in years
            for (short year = 1900; year <= ShrItems.YearEnd + 1; year++)
            {
                DataRow destRow = ipccDataTable.NewRow();
                destRow["year"] = year;
                if (year < hwpParams.StartingYear)
                {
                    destRow["row_type"] = RowType.HistoryApprox;
                    destRow["tspan"] = "History Approx.";
                    // Consumption grows exponentially back from the starting year. Example: rate
                    // 0.0151, year 1950 and start 1961 give exp(0.0151 × -11) ≈ 0.847. Rows from
                    // the starting year on leave this empty.
                    destRow["rel_hwp_cons"] = Math.Exp(hwpParams.EstimatedHWPGrowthRate * (year - hwpParams.StartingYear));
                }
                else
                {
                    destRow["row_type"] = RowType.FAOSTAT;
                    destRow["tspan"] = "FAOSTAT";
                }
                ipccDataTable.Rows.Add(destRow);
            }

            // Fill in Inflow of all years
            sql = "SELECT hwp_year, sw_prod, sw_imp, sw_exp, wbp_prod, wbp_imp, wbp_exp, oir_prod, ";
            sql += "pp_prod, pp_imp, pp_exp ";
            sql += "FROM worksheet_3D1_data WHERE ";
            sql += "country_code = @country_code ";
            sql += "ORDER BY hwp_year";
            cmd.CommandText = sql;
            DbParameter countryParam = cmd.CreateParameter();
            countryParam.ParameterName = "@country_code";
            countryParam.Value = (object)ShrItems.Country.Code ?? DBNull.Value;
            cmd.Parameters.Add(countryParam);
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Keys are Int16 to match the year column, and years outside the table are
                // skipped.
                DataRow destRow = ipccDataTable.Rows.Find(Convert.ToInt16(rd["hwp_year"]));
                if (destRow == null)
                {
                    return;
                }
                
                // Inflow to solid wood products in year T  = (Inflow of sawnwood in year T + Inflow of wood-based panels in year T)*Conversion factor to carbon content
                destRow["swp_inflow"] = (hwpParams.CFSawnwood / 1000000 * (Utilities.Convert2DoubleOrDefault(rd["sw_prod"], 0) + Utilities.Convert2DoubleOrDefault(rd["sw_imp"], 0) - Utilities.Convert2DoubleOrDefault(rd["sw_exp"], 0))) + (hwpParams.CFWoodBasedPanels / 1000000 * (Utilities.Convert2DoubleOrDefault(rd["wbp_prod"], 0) + Utilities.Convert2DoubleOrDefault(rd["wbp_imp"], 0) - Utilities.Convert2DoubleOrDefault(rd["wbp_exp"], 0)));

                // Include Other Industrial Roundwood            
                if (hwpParams.IncludeOtherIndustrialRoundwood)
                {
                    // Other industrial roundwood uses the sawnwood factor and counts production
                    // only, with no trade.
                    destRow["swp_inflow"] = ((double)destRow["swp_inflow"]) + (hwpParams.CFSawnwood / 1000000 * Utilities.Convert2DoubleOrDefault(rd["oir_prod"],0));
                }

                // Inflow to paper products in year T  = (Inflow of paper products in year T) * Conversion factor to carbon content
                destRow["pp_inflow"] = hwpParams.CFPaperProcucts / 1000000 * (Utilities.Convert2DoubleOrDefault(rd["pp_prod"], 0) + Utilities.Convert2DoubleOrDefault(rd["pp_imp"], 0) - Utilities.Convert2DoubleOrDefault(rd["pp_exp"], 0));
            });

            // Stock Of Products
            DataRow startingRow = ipccDataTable.Rows.Find(hwpParams.StartingYear);
            DataRow previousRow = null;
            // Rows stay in ascending year order as added above, so previousRow is always the year
            // before.
            foreach (DataRow row in ipccDataTable.Rows)
            {
                // Calcs to History Approx. Data
                if ((RowType)row["row_type"] == RowType.HistoryApprox)
                {
                    // Overwrites any inflow loaded for history years. They are rebuilt as the
                    // starting year's inflow scaled by rel_hwp_cons.
                    row["swp_inflow"] = Utilities.Convert2DoubleOrDefault(row["rel_hwp_cons"],0) * Utilities.Convert2DoubleOrDefault(startingRow["swp_inflow"],0);
                    row["pp_inflow"] = Utilities.Convert2DoubleOrDefault(row["rel_hwp_cons"],0) * Utilities.Convert2DoubleOrDefault(startingRow["pp_inflow"],0);
                }

                // Stock at the start of year T comes from year T-1: the decayed stock plus the
                // retained share of T-1's inflow. The first row starts at 0. Example: decay rate
                // 0.5, stock 100 and inflow 10 give 0.6065 × 100 + 0.787 × 10 ≈ 68.5. The rate
                // must be non-zero, because at 0 the second term is 0/0 and yields NaN.
                row["swp_stock"] = (previousRow == null) ? 0 : 
                    (Math.Exp(-1 * hwpParams.SolidWoodProductsDecayRate) * Utilities.Convert2DoubleOrDefault(previousRow["swp_stock"],0)) 
                    + ((1 - Math.Exp(-1 * hwpParams.SolidWoodProductsDecayRate)) / hwpParams.SolidWoodProductsDecayRate * Utilities.Convert2DoubleOrDefault(previousRow["swp_inflow"],0));
                row["pp_stock"] = (previousRow == null) ? 0 :
                    (Math.Exp(-1 * hwpParams.PaperProductsDecayRate) * Utilities.Convert2DoubleOrDefault(previousRow["pp_stock"], 0))
                    + ((1 - Math.Exp(-1 * hwpParams.PaperProductsDecayRate)) / hwpParams.PaperProductsDecayRate * Utilities.Convert2DoubleOrDefault(previousRow["pp_inflow"], 0)); 
                
                previousRow = row;
            }

            // Stock Change of Products
            // Outflow of Products
            DataRow currentRow = null;
            DataRow nextRow = null;
            // This pass runs after all stocks exist, because stock change reads the next year's
            // stock.
            foreach (DataRow row in ipccDataTable.Rows)
            {
                // The last row has no next year, so its change, outflow and totals stay empty.
                if (ipccDataTable.Rows.Count - 1 == ipccDataTable.Rows.IndexOf(row))
                {
                    break;
                }
                currentRow = row;
                nextRow = ipccDataTable.Rows[ipccDataTable.Rows.IndexOf(row) + 1];
                // Change = next stock − this stock, and outflow = inflow − change. Example: stocks
                // of 100 then 68.5 with inflow 10 give a change of −31.5 and an outflow of 41.5.
                currentRow["swp_sc"] = (Utilities.Convert2DoubleOrDefault(nextRow["swp_stock"], 0)) - (Utilities.Convert2DoubleOrDefault(currentRow["swp_stock"],0));
                currentRow["swp_outflow"] = (Utilities.Convert2DoubleOrDefault(currentRow["swp_inflow"],0)) - (Utilities.Convert2DoubleOrDefault(currentRow["swp_sc"],0));
                currentRow["pp_sc"] = (Utilities.Convert2DoubleOrDefault(nextRow["pp_stock"], 0)) - (Utilities.Convert2DoubleOrDefault(currentRow["pp_stock"], 0));
                currentRow["pp_outflow"] = (Utilities.Convert2DoubleOrDefault(currentRow["pp_inflow"], 0)) - (Utilities.Convert2DoubleOrDefault(currentRow["pp_sc"], 0));

                // Totals
                currentRow["total_stock"] = (Utilities.Convert2DoubleOrDefault(currentRow["swp_stock"], 0) + Utilities.Convert2DoubleOrDefault(currentRow["pp_stock"], 0));
                currentRow["total_sc"] = (Utilities.Convert2DoubleOrDefault(currentRow["swp_sc"], 0) + Utilities.Convert2DoubleOrDefault(currentRow["pp_sc"], 0));
                currentRow["total_outflow"] = (Utilities.Convert2DoubleOrDefault(currentRow["swp_outflow"], 0) + Utilities.Convert2DoubleOrDefault(currentRow["pp_outflow"], 0));
            }

            // The key is dropped once the lookups are done.
            ipccDataTable.PrimaryKey = null;

            FillWorksheetRemark(ipccDataTable);
            ipccDataTable.AcceptChanges();
        }

        protected override void AddRow(DataRow row)
        {
            // Do nothing. Unused: Year data updated from FAOSTAT
        }

        protected override void ModifyRow(DataRow row)
        {
            // Do nothing. Unused: Year data updated from FAOSTAT
        }

        protected override void DeleteRow(DataRow row)
        {
            // Do nothing. Unused: Year data updated from FAOSTAT
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Do nothing. No emissions for this worksheet
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // Do nothing. No emissions for this worksheet
        }

        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            // Do nothing. No emissions for this worksheet
            return new Emission(gasId, 0, "Gg");
        }

        /// <summary>
        /// Returns null, not an empty list, so callers must accept null.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Do nothing. No emissions for this worksheet
            return null;
        }

        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            // Do nothing: IPCC manages all data in this worksheet. No Xml to save.
        }

        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Do nothing: IPCC manages all data in this worksheet.
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            // Do Nothing: IPCC manages all records in his worksheet.        
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Do nothing.: This worksheet has no summable emissions.
        }

        /// <summary>
        /// Fills in the Uncertainty Analysis Datatable with Activity and Emission Factor Data
        /// </summary>
        /// <param name="uaDataTable">UncertaintyAnalysisDataTable</param>
        /// <param name="yearBase">Base Year for the Uncertainty Analysis</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // Do nothing: No Activity Data
        }
    }
}
