/*
 * Builds an uncertainty report per key category, gas and fuel type from an inner
 * UncertaintyAnalysisDataTable for the same base year and year T. FillData fills that inner table
 * first, then lists the key categories in ipcc_ord order and finds the worksheet codes aggregated
 * under each. Through handleSubcategory it adds or updates one report row per category, gas and
 * fuel type. Uncertainty columns are summed as squares and square-rooted afterwards, while
 * contribution to variance is summed as is. BaseYear and YearT must be set before FillData runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace PRILANIX
{
    /// <summary>
    /// 
    /// </summary>
    public class UncertaintyReportDataTable : DataTable
    {
        // PRIVATE MEMBERS
        private Inventory baseYear;
        private Inventory yearT;
        /// <summary>
        /// Overall uncertainty, set by FillData to the square root of the summed cont_variance
        /// column; it stays unchanged when that sum is NaN.
        /// </summary>
        private double uTotal;
        /// <summary>
        /// Trend uncertainty, set by FillData to the square root of the summed per-row
        /// u_trend_total values.
        /// </summary>
        private double uTrend;

        /// <summary>
        /// 
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// 
        /// </summary>
        private ICommandFactory CmdFactory { get; set; }

        /// <summary>
        /// 
        /// </summary>
        private CommandExecutor CmdExecutor { get; set; }        

        /// <summary>
        /// 
        /// </summary>
        private UncertaintyAnalysisDataTable uaDataTable { get; set; }
        
        /// <summary>
        /// 
        /// </summary>
        private ICodeListManager<FuelType, short> MngFuelType { get; set; }        

        /// <summary>
        /// 
        /// </summary>
        public UncertaintyReportDataTable()
        {
            // The command factory and executor come from the DatabaseManager singleton and are
            // reused by every FillData call.
            ShrItems = SharedItems.Instance;
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            
            CodeListInitializer i = new CodeListInitializer();
            // A private fuel type manager, used only to append fuel type names to category labels.
            MngFuelType = new CodeListManager<FuelType, short>(
                new CodeListManager<FuelType, short>.dlgDataLoader(i.FuelTypeInitializer));

            // create the internal uncertainty analysis data table
            this.uaDataTable = new UncertaintyAnalysisDataTable(Managers.MngGas);

            Initialize();
        }

        /// <summary>
        /// 
        /// </summary>
        public Inventory BaseYear
        {
            set { baseYear = value; }
            get { return baseYear; }
        }

        /// <summary>
        /// 
        /// </summary>
        public Inventory YearT
        {
            set { yearT = value; }
            get { return yearT; }
        }

        /// <summary>
        /// 
        /// </summary>
        public double UncertaintyTotal
        {
            set { uTotal = value; }
            get { return uTotal; }
        }

        /// <summary>
        /// 
        /// </summary>
        public double UncertaintyTrend
        {
            set { uTrend = value; }
            get { return uTrend; }
        }         

        /// <summary>
        /// 
        /// </summary>
        public void Initialize()
        {
            /// clear clr datatable
            this.Clear();
            this.Columns.Clear();

            // add data columns ( clr )
            DataColumn dc = null;
            // The numeric columns default to 0, so handleSubcategory can add into a new row's
            // cells without a DBNull check.
            dc = new DataColumn("category", Type.GetType("System.String"));            
            dc.DefaultValue = "";            
            this.Columns.Add(dc);

            dc = new DataColumn("gas", Type.GetType("System.String"));            
            this.Columns.Add(dc);

            dc = new DataColumn("em_base_year", Type.GetType("System.Double"));            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);

            dc = new DataColumn("em_year_t", Type.GetType("System.Double"));            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);

            dc = new DataColumn("adu", Type.GetType("System.Double"));            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);

            dc = new DataColumn("efu", Type.GetType("System.Double"));            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);

            dc = new DataColumn("u_combined", Type.GetType("System.Double"));            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);

            dc = new DataColumn("cont_variance", Type.GetType("System.Double"));            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);

            dc = new DataColumn("em_trend", Type.GetType("System.Double"));            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);

            dc = new DataColumn("u_trend_total", Type.GetType("System.Double"));
            dc.Caption = "Uncertainty\n\rintroduced into\n\rthe trend in total\n\rnational\n\remissions\n\r(%)";            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);

            ///
            /// some hidden columns needed for internal handling           
            /// 
            dc = new DataColumn("ipcc_code", Type.GetType("System.String"));            
            this.Columns.Add(dc);

            // ipcc_code, gas_id and fuel_type_id form the key that findReportRow matches on; the
            // zero defaults let top-level category rows match with gas 0 and fuel type 0.
            dc = new DataColumn("fuel_type_id", Type.GetType("System.Int16"));            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);

            dc = new DataColumn("gas_id", Type.GetType("System.Int16"));            
            dc.DefaultValue = 0;
            this.Columns.Add(dc);
        }

        /// <summary>
        /// 
        /// </summary>
        public void FillData()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;
            
            // The inner analysis table is filled for the same years before its rows are aggregated
            // here.
            uaDataTable.BaseYear = this.BaseYear;
            uaDataTable.YearT = this.YearT;
            uaDataTable.FillData();

            // Rows are cleared but uTotal and uTrend are not, so a NaN sum below leaves the
            // previous run's totals in place.
            this.Rows.Clear();

            #region "LEVEL1 - LEVEL2 - LEVEL3"

            // Key categories that are present in the prilanix table, in ipcc_ord order, which sets
            // the order of the report rows.
            sql = "SELECT a.ipcc_code FROM kca_category a, prilanix b WHERE ";
            sql += "a.ipcc_code = b.ipcc_code ";
            sql += "ORDER BY b.ipcc_ord";
            cmd.CommandText = sql;

            List<string> kcaList = new List<string>();
            // The codes are collected into a list first, so the same command object can then be
            // reassigned for each per-code query.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                kcaList.Add((String)rd["ipcc_code"]);
            });

            foreach (string ipccCode in kcaList)
            {
                // For one key category, finds the distinct aggregated codes that have a worksheet
                // assignment with tier 0 or the tier recorded in prilanix for that code.
                sql = "SELECT DISTINCT a.ipcc_code_agg FROM ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
                sql += "b.ipcc_code = a.ipcc_code_agg AND ";
                sql += "c.ipcc_code = b.ipcc_code AND ";
                sql += "a.ipcc_code = ? AND ";
                sql += "(b.tier_id = 0 OR b.tier_id = c.tier_id)";
                cmd.CommandText = sql;

                // Parameters are cleared on each pass because the command is reused; the single ?
                // placeholder is bound by position.
                cmd.Parameters.Clear();
                DbParameter prmIpccCode = cmd.CreateParameter();
                prmIpccCode.Value = ipccCode;
                cmd.Parameters.Add(prmIpccCode);

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    handleSubcategory(ipccCode, rd);
                });
            }

            double sumVariance = 0;
            double sumTrend = 0;

            foreach (DataRow dr in this.Rows)
            {
                // handleSubcategory stored sums of squares in these columns, so the root gives a
                // root-sum-square combination; for example, adu values 3 and 4 give 9 + 16 = 25
                // and then 5.
                dr["adu"] = Math.Sqrt((double)dr["adu"]);
                dr["efu"] = Math.Sqrt((double)dr["efu"]);
                dr["u_combined"] = Math.Sqrt((double)dr["u_combined"]);

                // Year T emissions as a percentage of the base year, so 250 against 200 gives 125.
                // Rows with both values at 0, top-level category rows among them, show 100, and
                // any other case keeps the default 0.
                if ((double)dr["em_base_year"] > 0)
                {
                    dr["em_trend"] = (double)dr["em_year_t"] / (double)dr["em_base_year"] * 100;
                }
                else if ((double)dr["em_base_year"] == 0 && (double)dr["em_year_t"] == 0)
                {
                    dr["em_trend"] = 100.0;
                }

                // Per-row trend uncertainty is rooted before it is added to sumTrend, so uTrend is
                // the root of a sum of these rooted values.
                dr["u_trend_total"] = Math.Sqrt((double)dr["u_trend_total"]);

                sumVariance += (double)dr["cont_variance"];
                sumTrend += (double)dr["u_trend_total"];
            }

            if (!double.IsNaN(sumVariance))
            {
                uTotal = Math.Sqrt(sumVariance);
            }
            if (!double.IsNaN(sumTrend))
            {
                uTrend = Math.Sqrt(sumTrend);
            }

            // Marks all rows unchanged, so later edits can be told apart from the computed values.
            this.AcceptChanges();
            #endregion
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="rd"></param>
        private void handleSubcategory(string aggIpccCode, IDataRecord rd)
        {
            // sugasIpccCode is the aggregated code from the reader and aggIpccCode is the key
            // category it belongs to; report rows are keyed by the key category.
            string sugasIpccCode = (String)rd["ipcc_code_agg"];
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(aggIpccCode);

            // add the prilanix category in all cases             
            if (ipcc.IpccParent == "")
            {
                // find the row if exist
                DataRow drCat = findReportRow(ipcc.IpccCode, 0, 0);

                // A top-level category gets a single heading row with gas 0, fuel type 0 and only
                // the category name; repeat calls find that row and return without adding figures.
                if (drCat == null)
                {
                    drCat = this.NewRow();

                    drCat["ipcc_code"] = ipcc.IpccCode;
                    drCat["category"] = ipcc.FullName;                    
                    this.Rows.Add(drCat);
                }
                return;
            }

            // get all category-gas-fuelType combinations ( excluding emission returns )                                 
            List<DataRow> uaRows = this.findUaDataRows(sugasIpccCode);

            // Each analysis row for the aggregated code is merged into the report row for its key
            // category, gas and fuel type, so several codes with the same gas and fuel fold into
            // one line.
            foreach (DataRow drUA in uaRows)
            {
                short gasId = (Int16)drUA["gas_id"];
                short fuelTypeId = (Int16)drUA["fuel_type_id"];

                // find the row if exist
                DataRow drCat = findReportRow(aggIpccCode, gasId, fuelTypeId);

                if (drCat == null)
                {
                    drCat = this.NewRow();

                    drCat["ipcc_code"] = aggIpccCode;
                    drCat["gas_id"] = gasId;
                    drCat["fuel_type_id"] = fuelTypeId;
                    drCat["category"] = ipcc.FullName;
                    
                    // Fuel type 0 leaves the category name alone; any other id appends " - " and
                    // the fuel type name.
                    if (fuelTypeId != 0)
                    {
                        drCat["category"] = (string)drCat["category"] + " - " +
                            MngFuelType.GetItem(fuelTypeId).FuelTypeName;
                    }
                    drCat["gas"] = Managers.MngGas.GetItem(gasId).Formulae; 
                    
                    this.Rows.Add(drCat);
                }

                // Emissions are added directly, with 0 as the default passed to
                // Convert2DoubleOrDefault.
                drCat["em_base_year"] = (double)drCat["em_base_year"] +
                    Utilities.Convert2DoubleOrDefault(drUA["em_base_year"], 0);
                drCat["em_year_t"] = (double)drCat["em_year_t"] +
                    Utilities.Convert2DoubleOrDefault(drUA["em_year_t"], 0);

                // Uncertainties are added as squares and rooted later in FillData; contribution to
                // variance is summed without squaring.
                drCat["adu"] = (double)drCat["adu"] +
                    Math.Pow(Utilities.Convert2DoubleOrDefault(drUA["adu"], 0), 2);
                drCat["efu"] = (double)drCat["efu"] +
                    Math.Pow(Utilities.Convert2DoubleOrDefault(drUA["efu"], 0), 2);
                drCat["u_combined"] = (double)drCat["u_combined"] +
                    Math.Pow(Utilities.Convert2DoubleOrDefault(drUA["u_combined"], 0), 2);

                drCat["cont_variance"] = (double)drCat["cont_variance"] +
                    Utilities.Convert2DoubleOrDefault(drUA["cont_variance"], 0);

                drCat["u_trend_total"] = (double)drCat["u_trend_total"] +
                    Math.Pow(Utilities.Convert2DoubleOrDefault(drUA["u_trend_total"], 0), 2);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ipccCode"></param>
        private List<DataRow> findUaDataRows(string ipccCode)
        {
            List<DataRow> drList = new List<DataRow>();

            foreach (DataRow dr in this.uaDataTable.Rows)
            {
                // Rows without an ipcc_code are skipped, and the match is an exact, case-sensitive
                // string comparison.
                if (dr["ipcc_code"] != DBNull.Value && (String)dr["ipcc_code"] == ipccCode)
                {
                    drList.Add(dr);
                }
            }

            return drList;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ipccCode"></param>
        /// <param name="gasId"></param>
        /// <param name="fuelTypeId"></param>
        /// <returns></returns>
        private DataRow findReportRow(string ipccCode, short gasId, short fuelTypeId)
        {
            // A linear scan that returns the first row matching all three keys, or null when none
            // does.
            foreach (DataRow drCat in this.Rows)
            {
                if ((string)drCat["ipcc_code"] == ipccCode &&
                    (short)drCat["gas_id"] == gasId &&                    
                    (short)drCat["fuel_type_id"] == fuelTypeId)
                {
                    return drCat;
                }
            }

            return null;
        }   
    }
}
