/*
 * Computes the carbon inflow, stock, stock change and outflow of solid wood and paper products for
 * the current country, year by year from 1900 to one year past ShrItems.YearEnd. FillWorksheetData
 * first creates one row per year. Years before hwpParams.StartingYear are marked as history
 * approximations with a relative consumption factor. It then reads production and trade figures
 * from worksheet_3D1_data to set each reported year's percentage and inflows. A forward pass
 * extrapolates inflows for the history rows and accumulates stocks with first-order decay. A
 * second pass derives stock change and outflow from consecutive stocks. InitializeIpccDataTable
 * must be called first to create the columns these passes write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
    class ws3D1_V2A : AWorksheetExt
    {
        public ws3D1_V2A(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are cleared before columns, so the schema can be rebuilt on a table that
            // already holds data without duplicate column names.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn idColumn = null;

            // row_type stores RowType values, so the column is declared as System.Enum.
            idColumn = new DataColumn("row_type", Type.GetType("System.Enum"));
            ipccDataTable.Columns.Add(idColumn);

            idColumn = new DataColumn("tspan", Type.GetType("System.String"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("year", Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("rel_hwp_cons", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            // percentage defaults to 1.0. Years that no database record updates, or whose
            // denominator is zero, keep a factor of 1.0 in the inflow formulas.
            idColumn = new DataColumn("percentage", Type.GetType("System.Double"));
            idColumn.DefaultValue = 1.0;
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("swp_inflow", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("pp_inflow", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("swp_stock", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("swp_outflow", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);

            idColumn = new DataColumn("swp_sc", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("pp_stock", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("pp_outflow", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("pp_sc", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("total_stock", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("total_sc", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            
            idColumn = new DataColumn("total_outflow", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            

        }

        /// <summary>
        /// This override is empty. The work is done by the overload that takes HWPParameters.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
        }

        public enum RowType { HistoryApprox, FAOSTAT }

        public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string strSQL = "";

            ipccDataTable.Clear();
            // The year key lets the database callback and the start-year lookup use Rows.Find. It
            // is removed again before returning.
            ipccDataTable.PrimaryKey = new DataColumn[] { ipccDataTable.Columns["year"] };

            short year;
            DataRow row;
            // Rows are added in ascending year, and both later passes depend on that insertion
            // order. The extra year YearEnd + 1 exists only so that YearEnd can get a stock change
            // from the following year's stock.
            for (year = 1900; year <= ShrItems.YearEnd + 1; year++)
            {
                row = ipccDataTable.NewRow();

                row["year"] = year;
                // Before the starting year, rel_hwp_cons = exp(growth rate × (year −
                // StartingYear)). For example, a rate of 0.02 applied fifty years earlier gives
                // exp(−1) ≈ 0.368 of the starting year's inflow.
                if (year < hwpParams.StartingYear)
                {
                    row["row_type"] = RowType.HistoryApprox;
                    row["tspan"] = "History Approx.";
                    row["rel_hwp_cons"] = Math.Exp(hwpParams.EstimatedHWPGrowthRate * (year - hwpParams.StartingYear));
                }
                else
                {
                    // From the starting year on, inflows come from the query below. Years without
                    // a matching record keep DBNull inflows, which the later passes read through a
                    // 0.0 fallback.
                    row["row_type"] = RowType.FAOSTAT;
                    row["tspan"] = "FAOSTAT";
                }

                ipccDataTable.Rows.Add(row);
            }

            strSQL = "SELECT hwp_year, sw_prod, sw_imp, sw_exp, wbp_prod, wbp_imp, wbp_exp, oir_prod, ";
            strSQL += "pp_prod, pp_imp, pp_exp, ir_prod, ir_imp, ir_exp, chips_imp, chips_exp, res_imp, res_exp ";
            strSQL += "FROM worksheet_3D1_data WHERE ";
            strSQL += "country_code = @country_code ";
            strSQL += "ORDER BY hwp_year";
            dbCommand.CommandText = strSQL;

            DbParameter countryCodeParam = dbCommand.CreateParameter();
            countryCodeParam.ParameterName = "@country_code";
            // A null country code is sent as DBNull.Value rather than as a null parameter value.
            countryCodeParam.Value = (object)ShrItems.Country.Code ?? DBNull.Value;
            dbCommand.Parameters.Add(countryCodeParam);

            CmdExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
            {
                // Records for years outside 1900..YearEnd+1 find no row and are ignored. Records
                // for history years are processed too, but the next pass overwrites their inflows.
                DataRow rowCurrent = ipccDataTable.Rows.Find((short)rd["hwp_year"]);
                if (rowCurrent == null) return;
                // The denominator nets production, imports and exports of ir, chips and res. With
                // ir_prod 800, ir_imp 200 and every other value 0, it is 1000 and percentage
                // becomes 0.8. A zero denominator keeps the 1.0 default.
                double denominator = Utilities.Convert2DoubleOrDefault(rd["ir_prod"], 0.0) + Utilities.Convert2DoubleOrDefault(rd["ir_imp"], 0.0) -
                                   Utilities.Convert2DoubleOrDefault(rd["ir_exp"], 0.0) + Utilities.Convert2DoubleOrDefault(rd["chips_imp"], 0.0) -
                                   Utilities.Convert2DoubleOrDefault(rd["chips_exp"], 0.0) + Utilities.Convert2DoubleOrDefault(rd["res_imp"], 0.0) -
                                   Utilities.Convert2DoubleOrDefault(rd["res_exp"], 0.0);
                if (denominator != 0.0)
                {
                    rowCurrent["percentage"] = Utilities.Convert2DoubleOrDefault(rd["ir_prod"], 0.0) / denominator;
                }
                // Each product volume is multiplied by its carbon factor divided by 1,000,000, and
                // the sum is scaled by percentage. This must run after percentage is set above.
                rowCurrent["swp_inflow"] = (double)rowCurrent["percentage"] * (hwpParams.CFSawnwood / 1000000.0 * Utilities.Convert2DoubleOrDefault(rd["sw_prod"], 0.0) +
                                          hwpParams.CFWoodBasedPanels / 1000000.0 * Utilities.Convert2DoubleOrDefault(rd["wbp_prod"], 0.0));
                // oir_prod is added to solid wood inflow only when IncludeOtherIndustrialRoundwood
                // is set, and it uses the CFSawnwood factor.
                if (hwpParams.IncludeOtherIndustrialRoundwood)
                {
                    rowCurrent["swp_inflow"] = (double)rowCurrent["swp_inflow"] +
                    (double)rowCurrent["percentage"] * hwpParams.CFSawnwood / 1000000.0 * Utilities.Convert2DoubleOrDefault(rd["oir_prod"], 0.0);
                }
                // Paper inflow uses the same percentage with the CFPaperProcucts factor.
                rowCurrent["pp_inflow"] = (double)rowCurrent["percentage"] * hwpParams.CFPaperProcucts / 1000000.0 * Utilities.Convert2DoubleOrDefault(rd["pp_prod"], 0.0);
            });

            // The starting-year row supplies the reference inflows that the history rows scale by
            // rel_hwp_cons. Its inflows were set by the query above.
            DataRow rowSTart = ipccDataTable.Rows.Find(hwpParams.StartingYear);
            DataRow rowPrevious = null;
            foreach (DataRow rowCurrent in ipccDataTable.Rows)
            {
                // A history row's inflow is set in this same pass, before the next row's stock
                // reads it. This works because history years precede the starting year.
                if ((RowType)rowCurrent["row_type"] == RowType.HistoryApprox)
                {
                    rowCurrent["swp_inflow"] = Utilities.Convert2DoubleOrDefault(rowCurrent["rel_hwp_cons"], 0.0) * 
                                                Utilities.Convert2DoubleOrDefault(rowSTart["swp_inflow"], 0.0);
                    rowCurrent["pp_inflow"] = Utilities.Convert2DoubleOrDefault(rowCurrent["rel_hwp_cons"], 0.0) * 
                                                Utilities.Convert2DoubleOrDefault(rowSTart["pp_inflow"], 0.0);
                }

                // The first row (1900) starts with a stock of 0. Each later stock decays the
                // previous stock by exp(−k) and adds the previous year's inflow weighted by (1 −
                // exp(−k))/k. With k = 0.1, a previous stock of 100 and a previous inflow of 10:
                // 0.9048 × 100 + 0.9516 × 10 ≈ 100.0.
                rowCurrent["swp_stock"] = rowPrevious == null ? 0.0 :
                                            Math.Exp(-hwpParams.SolidWoodProductsDecayRate) * Utilities.Convert2DoubleOrDefault(rowPrevious["swp_stock"], 0.0) +
                                              (1 - Math.Exp(-hwpParams.SolidWoodProductsDecayRate)) / hwpParams.SolidWoodProductsDecayRate *
                                              Utilities.Convert2DoubleOrDefault(rowPrevious["swp_inflow"], 0.0);

                // Paper stock follows the same recurrence, using PaperProductsDecayRate and the
                // paper inflows.
                rowCurrent["pp_stock"] = rowPrevious == null ? 0.0 :
                                            Math.Exp(-hwpParams.PaperProductsDecayRate) * Utilities.Convert2DoubleOrDefault(rowPrevious["pp_stock"], 0.0) +
                                              (1 - Math.Exp(-hwpParams.PaperProductsDecayRate)) / hwpParams.PaperProductsDecayRate *
                                              Utilities.Convert2DoubleOrDefault(rowPrevious["pp_inflow"], 0.0);

                rowPrevious = rowCurrent;
            }

            DataRow rowNext;
            foreach (DataRow rowCurrent in ipccDataTable.Rows)
            {
                // The last row has no following year, so its stock change, outflow and totals stay
                // DBNull.
                if (ipccDataTable.Rows.Count - 1 == ipccDataTable.Rows.IndexOf(rowCurrent)) break;

                rowNext = ipccDataTable.Rows[ipccDataTable.Rows.IndexOf(rowCurrent) + 1];

                // Stock change is next year's stock minus this year's. Outflow is inflow minus
                // that change, so an inflow of 10 with a change of 2 gives an outflow of 8.
                rowCurrent["swp_sc"] = Utilities.Convert2DoubleOrDefault(rowNext["swp_stock"], 0.0) - 
                                            Utilities.Convert2DoubleOrDefault(rowCurrent["swp_stock"], 0.0);

                rowCurrent["swp_outflow"] = Utilities.Convert2DoubleOrDefault(rowCurrent["swp_inflow"], 0.0) - 
                                            Utilities.Convert2DoubleOrDefault(rowCurrent["swp_sc"], 0.0);

                rowCurrent["pp_sc"] = Utilities.Convert2DoubleOrDefault(rowNext["pp_stock"], 0.0) - 
                                      Utilities.Convert2DoubleOrDefault(rowCurrent["pp_stock"], 0.0);

                rowCurrent["pp_outflow"] = Utilities.Convert2DoubleOrDefault(rowCurrent["pp_inflow"], 0.0) - 
                                           Utilities.Convert2DoubleOrDefault(rowCurrent["pp_sc"], 0.0);

                // The totals add the solid wood and paper pools, for stock, stock change and
                // outflow alike.
                rowCurrent["total_stock"] = Utilities.Convert2DoubleOrDefault(rowCurrent["swp_stock"], 0.0) + 
                                            Utilities.Convert2DoubleOrDefault(rowCurrent["pp_stock"], 0.0);

                rowCurrent["total_sc"] = Utilities.Convert2DoubleOrDefault(rowCurrent["swp_sc"], 0.0) + 
                                         Utilities.Convert2DoubleOrDefault(rowCurrent["pp_sc"], 0.0);

                rowCurrent["total_outflow"] = Utilities.Convert2DoubleOrDefault(rowCurrent["swp_outflow"], 0.0) + 
                                              Utilities.Convert2DoubleOrDefault(rowCurrent["pp_outflow"], 0.0);
            }

            // The returned table carries no key, so callers that look up rows by year must set
            // their own.
            ipccDataTable.PrimaryKey = null;
            FillWorksheetRemark(ipccDataTable);
            ipccDataTable.AcceptChanges();
        }

        protected override void AddRow(DataRow row)
        {
        }

        protected override void ModifyRow(DataRow row)
        {
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Returns a zero emission in Gg for the requested gas, whatever the year or code list.
            return new Emission(gasId, 0, "Gg");
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Callers get null here, not an empty list.
            return null;
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

    }
}
