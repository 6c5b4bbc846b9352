/*
 * Keeps the worksheet_3C4_1 table, which holds one row per emission type and fertilizer pair for
 * each inventory and country, and serves it to the grid, the emission and activity reports,
 * uncertainty storage, and XML export and import. Rows are inserted by
 * InitializeInventoryWorksheetData or CopyInventoryWorksheetActivityAndEmissionData and are
 * otherwise updated in place by ModifyRow, SaveXmlRecord and ClearDatabaseTables. Fertilizer 2 is
 * handled differently everywhere: its amount comes from the 3A N-applied worksheet, using the
 * non-rice figure for emission type 1 and the rice figure for type 2. Emissions are each row's
 * amount times its emission factor, scaled by N2ON_TO_N2O_CONST. InitializeIpccDataTable must run
 * before FillWorksheetData, because the fill writes into the columns it creates.
 */
#region Using directives

using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

#endregion

namespace PRILANIX
{
    /// <summary>
    /// Queries filter on ShrItems.Country.Code unless a country is passed in as an argument; the
    /// inventory copy applies no country filter at all.
    /// </summary>
    class ws3C4_1 : AWorksheetExt, IReport37Activities, IReport37Emissions
    {
        /// <summary>
        /// Column names shared by the grid table, the SQL result sets, dbData2Row and the EF table;
        /// renaming one breaks the name-based lookups in every place that reads it.
        /// </summary>
        private const string RECORD_ID = "record_id";
        private const string COUNTRY_CODE = "country_code";
        private const string IPCC_CODE = "ipcc_code";
        private const string EMISSION_TYPE_ID = "emission_type_id";
        private const string EMISSION_TYPE_NAME = "emission_type_name";
        private const string GAS_ID = "gas_id";
        private const string FERTILIZER_ID = "fertilizer_id";
        private const string FERTILIZER_NAME = "fertilizer_name";
        private const string FERTILIZER_AMOUNT_DESCRIPTION = "fertilizer_amount_description";
        private const string AMOUNT = "amount";
        private const string EF_VALUE = "ef_value";
        private const string Q_NK = "q_nk";
        private const string E_NK = "e_nk";
        private const string DOCUMENTATION = "documentation";
        /// <summary>
        /// Equals 11/7. It multiplies every row product in ComputeEmissions, but in
        /// ComputeEmissionsExtended only when gasId is 3; an amount of 7 with factor 1 becomes 7 ×
        /// 11/7 = 11.
        /// </summary>
        private const double N2ON_TO_N2O_CONST = 1.5714285714285714;
        private const string REMARK = "remark";
        private const string VALUE = "value";
        private const string UNCERTAINTY = "uncertainty";
        private const string EF_ABBR = "emission_factor_abbr";

        #region Constructors

        /// <summary>
        /// Passes both names to the base class; WorksheetName from there is used as the table name
        /// in several queries below.
        /// </summary>
        public ws3C4_1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #endregion

        #region Inventory

        /// <summary>
        /// Does nothing; rows are only created by the country-aware overload below.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {

        }

        /// <summary>
        /// Creates the empty worksheet for one inventory and country as the cross product of
        /// cl_n2o_emission_types and cl_fertilizers, so 2 emission types and 4 fertilizers would
        /// give 8 rows.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            // Each row gets IPCC code "3.C.4" and gas 3; amount, EF and documentation start NULL
            // and both notation keys start as '', the same defaults ClearDatabaseTables restores.
            // The insert does not check for existing rows; InventoryDataInitialized reports
            // whether any exist.
            sqlString = string.Format("INSERT INTO worksheet_3C4_1 (inventory_id, country_code, ipcc_code, emission_type_id, fertilizer_id, gas_id, \r\n                                                                   amount, q_nk, ef_value, e_nk, documentation)\r\n                                      SELECT {0}, '{1}', '{2}', et.id, f.id, {3}, NULL, '', NULL, '', NULL\r\n                                      FROM cl_n2o_emission_types et, cl_fertilizers f\r\n                                      ORDER BY et.id, f.id", inventory.InventoryId.ToString(),  country.Code, "3.C.4", 3);
                                   
            cmd.CommandText = sqlString;
            CmdExecutor.executeNonQuery(cmd);

        }

        /// <summary>
        /// Reports whether any worksheet row exists for the inventory and country, counting rows of
        /// every IPCC code.
        /// </summary>
        public override bool InventoryDataInitialized(Inventory inventory, Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;
            
            sqlString = "SELECT COUNT(*) FROM worksheet_3C4_1 WHERE ";
            sqlString += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            sqlString += "country_code = '" + country.Code + "'";
            cmd.CommandText = sqlString;

            object count = CmdExecutor.executeScalar(cmd);
            // A missing or DBNull scalar is treated as no rows.
            if (count == null || count == DBNull.Value)
                return false;

            // The unboxing cast expects the provider to return COUNT(*) as an Int32.
            return (int)count > 0;
        }

        #endregion

        #region Uncertainty 

        
        /// <summary>
        /// No activity-data uncertainty rows are prepared here; the uncertainty_ad_ext row is
        /// created on first save by SaveAdUncertainties.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
         
        }

        /// <summary>
        /// Likewise empty; SaveEfUncertainties inserts the EF uncertainty row when the first update
        /// affects nothing.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
           
        }

        /// <summary>
        /// Duplicates every worksheet row of the source inventory under the target inventory id,
        /// keeping all values and notation keys.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            // {2} is the insert target, WorksheetName, while the source is always worksheet_3C4_1.
            // There is no country filter, so every country's rows for the source inventory are
            // copied. record_id is not in the column list, so the copies get new ids from the
            // database.
            sqlString = string.Format("INSERT INTO {2} (inventory_id, country_code, ipcc_code, emission_type_id, fertilizer_id, gas_id, \r\n                                                       amount, q_nk, ef_value, e_nk, documentation)\r\n                                      SELECT {1}, w.country_code, w.ipcc_code, w.emission_type_id, w.fertilizer_id, w.gas_id, \r\n                                             w.amount, w.q_nk, w.ef_value, w.e_nk, w.documentation\r\n                                      FROM worksheet_3C4_1 w                                          \r\n                                      WHERE w.inventory_id = {0}",
                                       sourceInventory.InventoryId.ToString(), targetInventory.InventoryId.ToString(), WorksheetName);
            cmd.CommandText = sqlString;

            CmdExecutor.executeNonQuery(cmd);

        }

        #endregion

        #region Timeseries methods

        /// <summary>
        /// Rebuilds the grid table schema together with the row identifiers and timeseries
        /// parameters that drive the grid.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Clearing both rows and columns lets the same table be rebuilt after earlier use.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn col = null;

            // The row identifier and the Parameters list are rebuilt on each call, so the
            // index-based link set further down always sees a fresh list.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            col = new DataColumn(RECORD_ID, Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(COUNTRY_CODE, Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(IPCC_CODE, Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(GAS_ID, Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(EMISSION_TYPE_ID, Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            // The label column for the emission type is a correlated subquery on this table's
            // emission_type_id, with the table name inserted from ipccDataTable.TableName.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "emission_type", this.LegendInputType, EMISSION_TYPE_ID)
            {
                Expression = "(SELECT cl.description FROM cl_n2o_emission_types cl WHERE cl.ID = " + ipccDataTable.TableName + ".emission_type_id)",
                AllowCellWrapping = true

            });

            col = new DataColumn(EMISSION_TYPE_NAME, Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            // The only column that refuses DBNull, because FillWorksheetData, OnNewTimeseriesCell
            // and the report methods unbox fertilizer_id as int.
            col = new DataColumn(FERTILIZER_ID, Type.GetType("System.Int32"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            // The fertilizer caption and the description below are both looked up from
            // cl_fertilizers through fertilizer_id, one reading the fertilizer column and one the
            // description column; cell merging is turned off for both.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "fertilizer", this.LegendFertilizer, FERTILIZER_ID)
            {
                Expression = "(SELECT cl.fertilizer FROM cl_fertilizers cl WHERE cl.ID = " + ipccDataTable.TableName + ".fertilizer_id)",
                AllowCellMerging = false,
                AllowCellWrapping = true
            } );
            

            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "description", this.LegendDescription, FERTILIZER_ID, true)
            {
                Expression = "(SELECT cl.description FROM cl_fertilizers cl WHERE cl.ID = " + ipccDataTable.TableName + ".fertilizer_id)",
                AllowCellMerging = false,
                AllowCellWrapping = true
            } );

            col = new DataColumn(FERTILIZER_NAME, Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(FERTILIZER_AMOUNT_DESCRIPTION, Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(AMOUNT, Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // Parameters[0]: the amount, treated as activity data and paired with the q_nk column.
            Parameters.Add(new TimeseriesParameter<double? , int>(col, this.LegendAmount, ParameterType.ActivityData, Q_NK));

            col = new DataColumn(EF_VALUE, Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // Parameters[1]: the emission factor, paired with the e_nk column.
            Parameters.Add(new TimeseriesParameter<double?, int>(col, this.LegendEmissionFactor, ParameterType.EmissionFactor, E_NK));
            // The indices depend on the Clear call above and on the add order; adding a parameter
            // before these two would change which one is the parent.
            Parameters[1].ParentParameter = Parameters[0]; 

            col = new DataColumn(Q_NK, Type.GetType("System.String"));
            col.AllowDBNull = true;
            // Defaults to "" to match the '' stored for notation keys at initialization and on
            // clear.
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(E_NK, Type.GetType("System.String"));
            col.AllowDBNull = true;
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(DOCUMENTATION, Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(EF_ABBR, Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
           
        }

        /// <summary>
        /// Loads the current inventory, IPCC category and country into the grid table, ordered by
        /// emission type and then fertilizer, the same order the initialization insert uses.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string sqlString = string.Empty;

            // The as-cast yields null if the lookup returns another type; the fill then keeps the
            // stored amounts.
            ws3ANApplied wsNApplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;
            
            // Inner joins drop any worksheet row whose fertilizer or emission type id has no entry
            // in its lookup table, and the joined names fill the caption columns.
            sqlString = string.Format("SELECT w.record_id, w.country_code, w.ipcc_code, w.emission_type_id, w.fertilizer_id, w.gas_id, \r\n                                           w.amount, w.q_nk, w.ef_value, w.e_nk, w.documentation, \r\n                                           f.fertilizer as fertilizer_name, f.description as fertilizer_amount_description, \r\n                                           et.description AS emission_type_name, et.emission_factor_abbr\r\n                                    FROM ((worksheet_3C4_1 w INNER JOIN cl_fertilizers f ON w.fertilizer_id = f.id)                         \r\n                                           INNER JOIN cl_n2o_emission_types et ON w.emission_type_id = et.id)\r\n                                    WHERE w.inventory_id = {0} \r\n                                      AND w.ipcc_code = '{1}'\r\n                                      AND w.country_code = '{2}' \r\n                                    ORDER BY et.id, f.id", ShrItems.CurrentInventory.InventoryId.ToString(), ShrItems.IpccCategory.IpccCode, ShrItems.Country.Code);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = sqlString;

            // Rows are cleared before the reader runs, so repeated fills replace rather than
            // append.
            ipccDataTable.Clear();

            CmdExecutor.executeReader(cmd,
                 delegate(IDataRecord data)
                 {
                     DataRow row = ipccDataTable.NewRow();
                     // The record is copied into the row first, so the id casts below read
                     // populated values.
                     dbData2Row(data, row);
                     if (wsNApplied != null)
                     {
                         // Fertilizer 2 amounts are replaced with the 3A worksheet value for the
                         // current inventory and country, whatever the stored amount holds.
                         if ((int)row[FERTILIZER_ID] == 2) 
                            {
                            if ((int)row[EMISSION_TYPE_ID] == 1)
                            {
                                // Emission type 1 takes the non-rice figure, type 2 the rice
                                // figure, and any other type keeps the amount from the database.
                                row[AMOUNT] = wsNApplied.GetFONNonRice(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);
                            }
                            else if ((int)row[EMISSION_TYPE_ID] == 2)
                            {
                                row[AMOUNT] = wsNApplied.GetFONRice(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);
                            }
                         }
                     }
                     ipccDataTable.Rows.Add(row);
                 }
                );
        }

        /// <summary>
        /// Copies each named column of the reader record into the grid row. The target needs the
        /// columns from InitializeIpccDataTable, and the source needs the aliases in
        /// FillWorksheetData's SELECT.
        /// </summary>
        private void dbData2Row(IDataRecord source, DataRow target)
        {
            target[RECORD_ID] = source[RECORD_ID];
            target[COUNTRY_CODE] = source[COUNTRY_CODE];
            target[GAS_ID] = source[GAS_ID];
            target[IPCC_CODE] = source[IPCC_CODE];
            target[EMISSION_TYPE_ID] = source[EMISSION_TYPE_ID];
            target[EMISSION_TYPE_NAME] = source[EMISSION_TYPE_NAME];
            target[FERTILIZER_ID] = source[FERTILIZER_ID];
            target[FERTILIZER_NAME] = source[FERTILIZER_NAME];
            target[FERTILIZER_AMOUNT_DESCRIPTION] = source[FERTILIZER_AMOUNT_DESCRIPTION];
            target[AMOUNT] = source[AMOUNT];
            target[Q_NK] = source[Q_NK];
            target[EF_VALUE] = source[EF_VALUE];
            target[E_NK] = source[E_NK];
            target[DOCUMENTATION] = source[DOCUMENTATION];
            target[EF_ABBR] = source[EF_ABBR];

        }

        /// <summary>
        /// Does nothing; worksheet rows come from InitializeInventoryWorksheetData and the
        /// inventory copy.
        /// </summary>
        protected override void AddRow(DataRow row)
        {

        }

        /// <summary>
        /// Writes the editable fields of one grid row back to its database row, keyed by record_id
        /// alone.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            // A row without a record_id has no database counterpart, so it is skipped.
            if (row[RECORD_ID] == DBNull.Value)
                return;

            string sqlString = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            sqlString = "UPDATE " + WorksheetName + " SET ";
            // The amount written is whatever the row holds; for fertilizer 2 that can be the 3A
            // value FillWorksheetData put in.
            sqlString += string.Format("amount = {0}, ", Utilities.FormatNumberToQueryValue(row[AMOUNT])); 
            // Notation keys pass '' as the fallback literal and documentation passes NULL,
            // matching the defaults used at initialization.
            sqlString += string.Format("q_nk = {0}, ", Utilities.FormatStringToQueryValue(row[Q_NK], "''"));
            sqlString += string.Format("ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row[EF_VALUE]));
            sqlString += string.Format("e_nk = {0}, ", Utilities.FormatStringToQueryValue(row[E_NK], "''"));
            sqlString += string.Format("documentation = {0} ", Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL"));
            sqlString += "WHERE record_id = " + row[RECORD_ID].ToString();
            cmd.CommandText = sqlString;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Does nothing; rows persist for every emission type and fertilizer pair.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {

        }

        #endregion

        #region Emission factors

        /// <summary>
        /// Defines the emission-factor reference table: gas, factor abbreviation, value,
        /// uncertainty text and remark.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn col = null;
            col = new DataColumn(GAS_ID, Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);

            col = new DataColumn(EF_ABBR, Type.GetType("System.String"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);

            col = new DataColumn(VALUE, Type.GetType("System.Double"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);

            col = new DataColumn(UNCERTAINTY, Type.GetType("System.String"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);
            
            col = new DataColumn(REMARK, Type.GetType("System.String"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);
        }

        /// <summary>
        /// Reads every row of default_ef_3C4 into the EF table; the query has no filter on gas,
        /// inventory or country.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            string sqlString = string.Empty;

            sqlString = string.Format("SELECT ef.gas_id, ef.emission_factor_abbr, ef.value, ef.uncertainty, ef.remark\r\n                                                FROM default_ef_3C4 ef ", new object[0]);

            DbCommand cmd = CmdFactory.getDbCommand();

            cmd.CommandText = sqlString;
            // Cleared before reading, so repeated calls do not stack rows.
            efTable.Clear();

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data)
                {
                    DataRow row = efTable.NewRow();
                    row[GAS_ID] = data[GAS_ID];
                    row[EF_ABBR] = data[EF_ABBR];
                    row[VALUE] = data[VALUE];
                    row[UNCERTAINTY] = data[UNCERTAINTY];
                    row[REMARK] = data[REMARK];
                    efTable.Rows.Add(row);
                }
                );
        }
        #endregion

        #region Emission computation

        /// <summary>
        /// Sums the emissions of all rows matching the year, the IPCC code list, the gas and the
        /// current country into a single Emission.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {            
            // A year with no inventory yields a zero emission in Gg instead of querying.
            if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
            {
                return new Emission(gasId, 0d, "Gg");
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            Emission em = null;
            ws3ANApplied wsNApplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;
            // The inventory id for the year is what the 3A worksheet lookups for fertilizer 2
            // take.
            int inventoryId = Inventory.GetIdByYear(inventoryYear);

            sqlString = string.Format("SELECT ws.emission_type_id, ws.fertilizer_id, IIF(IsNull(ws.ef_value), 0, ws.ef_value) as ef_value,\r\n                                           IIF(IsNull(ws.amount), 0, ws.amount) as amount,\r\n                                    g_ass.em_unit_id, ws.e_nk AS e_nk\r\n                                    FROM ((worksheet_3C4_1 ws \r\n\t                                       INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)\r\n\t                                       INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)\r\n                                    WHERE i.year = {0} \r\n                                      AND ws.ipcc_code IN ({1}) \r\n                                      AND ws.gas_id = {2} \r\n                                      AND ws.country_code = '{4}'\r\n                                      AND g_ass.worksheet = '{3}'", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName, ShrItems.Country.Code);
            
            cmd.CommandText = sqlString;

            Emission tmpE = null;
            CmdExecutor.executeReader(cmd,
                 delegate(IDataRecord data)
                 {
                     double val = 0d;
                     // Here the fertilizer and emission type come from each row;
                     // ComputeEmissionsExtended branches on its arguments instead.
                     if ((int)data[FERTILIZER_ID] != 2)
                         val = Convert.ToDouble(data[AMOUNT]) * Convert.ToDouble(data[EF_VALUE]);
                     else
                     { 
                         // For fertilizer 2 the stored amount is ignored and the 3A figure is
                         // multiplied by the row's factor, e.g. 100 × 0.01 = 1; an emission type
                         // other than 1 or 2 leaves val at 0.
                         if ((int)data[EMISSION_TYPE_ID] == 1)
                         {
                             val = wsNApplied.GetFONNonRice(inventoryId, ShrItems.Country.Code) * Convert.ToDouble(data[EF_VALUE]);
                         }
                         else if ((int)data[EMISSION_TYPE_ID] == 2)
                         {
                             val = wsNApplied.GetFONRice(inventoryId, ShrItems.Country.Code) * Convert.ToDouble(data[EF_VALUE]);
                         }
                     }
                     // The unit comes from the gas association (0 if missing) and the notation key
                     // from e_nk ("" if missing).
                     tmpE = new Emission(gasId, val, Utilities.Convert2Int32OrDefault(data["em_unit_id"], 0), Utilities.Convert2StringOrDefault(data[E_NK], ""));
                     // The scaling is applied here whatever gasId was requested.
                     tmpE.Value = tmpE.Value * N2ON_TO_N2O_CONST;
                     // em starts null, so the first row's value is combined through Emission's +
                     // operator with a null left side.
                     em += tmpE;
                 }
                );

            // When no row matched, a zero emission in Gg is returned instead of null.
            return em ?? new Emission(gasId, 0d, "Gg");
        }

        /// <summary>
        /// Adds this worksheet's gas 3 emissions for one aggregation line to the row's em_n2o
        /// column.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Aggregation lines whose 1996 code is "4" or "4D" get nothing from this worksheet.
            if (ipccAggList.IpccCode96 == "4" || ipccAggList.IpccCode96 == "4D")
                return;

            double val = 0d;
            // The result is converted to Gg before it is added, so rows with other stored units
            // are normalised first.
            val = this.ComputeEmissions(year, ipccAggList.IpccCodeList, 3).ToGg().Value;
            // em_n2o must already hold a double; a DBNull there fails the cast.
            row["em_n2o"] = (double)row["em_n2o"] + val;
        }

        #endregion

        #region Compute report methods

        /// <summary>
        /// Builds one Activity per worksheet row for the year, IPCC code and current country; an
        /// unknown year returns an empty list.
        /// </summary>
        public override IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
            {
                return actList;
            }

            int inventoryId = Inventory.GetIdByYear(inventoryYear);
            ws3ANApplied wsNApplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;

            // description is selected as NULL and NULL amounts become 0; the join with
            // ipcc_worksheet_ass supplies activity_unit_id for this worksheet.
            string sqlString = string.Format("SELECT NULL AS description, w.q_nk AS a_nk, IIF(ISNULL(w.amount), 0, w.amount) AS activity, \r\n                                                       ipcc_ws_ass.activity_unit_id, w.emission_type_id, w.fertilizer_id\r\n                                    FROM (({2} w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)\r\n                                          INNER JOIN inventory i ON w.inventory_id = i.inventory_id)\r\n                                    WHERE i.year = {0} \r\n                                      AND w.ipcc_code = '{1}' \r\n                                      AND w.country_code = '{3}' \r\n                                      AND ipcc_ws_ass.worksheet = '{2}'", inventoryYear, ipccCode, WorksheetName, ShrItems.Country.Code);

            cmd.CommandText = sqlString;

            CmdExecutor.executeReader(cmd,
                 delegate(IDataRecord data)
                 {
                     if ((int)data[FERTILIZER_ID] != 2)
                     {
                         // Other fertilizers build the Activity straight from the record's
                         // description, a_nk, activity and activity_unit_id columns.
                         actList.Add(new Activity(data));
                     }
                     else
                     {
                         double val = 0d;
                         // Emission type 1 takes the non-rice figure and every other type the rice
                         // figure, unlike ComputeEmissions, which gives 0 for types beyond 2.
                         if ((int)data[EMISSION_TYPE_ID] == 1)
                         {
                             val = wsNApplied.GetFONNonRice(inventoryId, ShrItems.Country.Code);
                         }
                         else
                         {
                             val = wsNApplied.GetFONRice(inventoryId, ShrItems.Country.Code);
                         }
                         // The fertilizer 2 activity keeps the row's unit and notation key, with
                         // an empty description and the 3A value as the amount.
                         actList.Add(new Activity("", val, Utilities.Convert2Int32OrDefault(data["activity_unit_id"], 0), Utilities.Convert2StringOrDefault(data["a_nk"], "")));
                     }
                 }
                );
            return actList;
        }

        #endregion

        #region Uncertainty Analysis

        /// <summary>
        /// Loads the activity-data uncertainty bounds stored for this worksheet, country, inventory
        /// and IPCC code.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            sqlString = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlString += "worksheet = 'worksheet_3C4_1'";
            cmd.CommandText = sqlString;
            
            // Each returned row overwrites the limits, so the last one wins; with no row the
            // limits stay as passed in. Both columns must hold non-null doubles for the casts.
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data)
                {
                    adLimits.LowerLimit = ((double)data["ad_u_lower"]);
                    adLimits.UpperLimit = ((double)data["ad_u_upper"]);
                }
                );
        }

        /// <summary>
        /// Loads the EF uncertainty bounds in the same way, additionally keyed by param.Gas.Id.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            sqlString = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlString += "worksheet = 'worksheet_3C4_1' AND ";
            sqlString += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = sqlString;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data)
                {
                    efLimits.LowerLimit = ((double)data["ef_u_lower"]);
                    efLimits.UpperLimit = ((double)data["ef_u_upper"]);
                }
                );
        }

        /// <summary>
        /// Upserts the activity-data bounds: an UPDATE first, then an INSERT when no row was
        /// changed. The key uses ShrItems.CurrentInventory, whereas FillAdUncertainties keys on
        /// param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            sqlString = "UPDATE uncertainty_ad_ext SET ";
            // The bounds are written with ToCultureInvariantString so the SQL literal does not
            // depend on the user's decimal separator.
            sqlString += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sqlString += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sqlString += "WHERE ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlString += "worksheet = 'worksheet_3C4_1'";
            cmd.CommandText = sqlString;
            // A zero affected-row count is taken to mean no stored row exists yet, and the same
            // key is inserted.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sqlString = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sqlString += "'" + ShrItems.Country.Code + "', ";
                sqlString += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlString += "'" + param.IpccCategory.IpccCode + "', ";
                sqlString += "'worksheet_3C4_1', ";
                sqlString += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sqlString += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = sqlString;
                CmdExecutor.executeNonQuery(cmd);
            }

        }

        /// <summary>
        /// Same update-then-insert pattern for EF bounds, with gas_id part of both the key and the
        /// inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            sqlString = "UPDATE uncertainty_ef_ext SET ";
            sqlString += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sqlString += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sqlString += "WHERE ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlString += "worksheet = 'worksheet_3C4_1' AND ";
            sqlString += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = sqlString;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sqlString = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sqlString += "'" + ShrItems.Country.Code + "', ";
                sqlString += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlString += "'" + param.IpccCategory.IpccCode + "', ";
                sqlString += "'worksheet_3C4_1', ";
                sqlString += param.Gas.Id.ToString() + ", ";
                sqlString += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sqlString += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = sqlString;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT)
        {
            //do nothing for mineral fertilizer - management
            return;
        }

        #endregion

        #region IWorksheetSerializable Members

        /// <summary>
        /// Writes one record element per worksheet row of the current inventory, country and the
        /// given IPCC code under the root element.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // The XML Schema instance namespace, used to mark NULL database values as nil.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string sqlString = "SELECT gas_id, emission_type_id, fertilizer_id, amount, q_nk, ef_value, e_nk, documentation ";
            sqlString += "FROM worksheet_3C4_1 WHERE ";
            sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sqlString;
            CmdExecutor.executeReader(cmd,
                 delegate(IDataRecord rd)
                 {
                     // Each record is record > worksheet3C41 with children ipccCode, gasId,
                     // emissionTypeId, fertilizerId, amount, efValue, adNotationKey, emNotationKey
                     // and documentation. SaveXmlRecord reads them forward in this order, so the
                     // order must not change.
                     XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                     XmlElement xmlWS3C41RecordElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3C41");


                     XmlElement xmlDataElement;

                     xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                     // The ipccCode element takes the method argument, which equals the row's code
                     // given the WHERE filter.
                     xmlDataElement.InnerText = ipccCode;
                     xmlWS3C41RecordElement.AppendChild(xmlDataElement);

                     xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                     xmlDataElement.InnerText = rd[GAS_ID].ToString();
                     xmlWS3C41RecordElement.AppendChild(xmlDataElement);

                     xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionTypeId");
                     xmlDataElement.InnerText = rd[EMISSION_TYPE_ID].ToString();
                     xmlWS3C41RecordElement.AppendChild(xmlDataElement);

                     xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fertilizerId");
                     xmlDataElement.InnerText = rd[FERTILIZER_ID].ToString();
                     xmlWS3C41RecordElement.AppendChild(xmlDataElement);

                     xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(AMOUNT);
                     // A NULL amount becomes an empty element with nil="true" in the instance
                     // namespace; values are written culture-invariant so the import can parse
                     // them.
                     if(rd[AMOUNT] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[AMOUNT]);
                     else
                         xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                     xmlWS3C41RecordElement.AppendChild(xmlDataElement);

                     xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                     
                     if (rd[EF_VALUE] != DBNull.Value)
                         xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[EF_VALUE]);
                     else
                         xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                     xmlWS3C41RecordElement.AppendChild(xmlDataElement);

                     xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                     // Notation keys are written as plain text; a DBNull reads back as "" through
                     // ToString.
                     xmlDataElement.InnerText = rd[Q_NK].ToString();
                     xmlWS3C41RecordElement.AppendChild(xmlDataElement);

                     xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                     xmlDataElement.InnerText = rd[E_NK].ToString();
                     xmlWS3C41RecordElement.AppendChild(xmlDataElement);

                     xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(DOCUMENTATION);
                     if (rd[DOCUMENTATION] != DBNull.Value)
                         xmlDataElement.InnerText = (string)rd[DOCUMENTATION];
                     else
                         xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                     xmlWS3C41RecordElement.AppendChild(xmlDataElement);

                     
                     xmlRecordElement.AppendChild(xmlWS3C41RecordElement);
                     xmlRootElement.AppendChild(xmlRecordElement);
                 }
                );
        }


        /// <summary>
        /// Reads one exported record and updates the matching worksheet row of the current
        /// inventory and country.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
                        
            // ReadToFollowing only moves forward, so the elements must be requested in the export
            // order.
            xmlRecord.ReadToFollowing("ipccCode");
            string sqlString;
            string ipccCode = xmlRecord.ReadString();
            // A code outside the accepted list ends processing before the remaining elements are
            // read.
            if (!ipccList.Contains(ipccCode))
                return;
            // The callback receives the raw code, before it is quoted for SQL.
            handleIpccCode(ipccCode);

            ipccCode = ToSqlText(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
                // ToSqlInteger turns an unparsable id into NULL, and a "= NULL" comparison in the
                // WHERE clause never matches, so such a record updates nothing.
                string gasId = ToSqlInteger(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("emissionTypeId");
                string emissionTypeId = ToSqlInteger(xmlRecord.ReadString());
            
            xmlRecord.ReadToFollowing("fertilizerId");
                string fertilizerId = ToSqlInteger(xmlRecord.ReadString());


            xmlRecord.ReadToFollowing(AMOUNT);
            string amount;
            // The nil check looks for the attribute under the literal name xsi:nil; when it is
            // set, the element text is not read and the column becomes NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                amount = "NULL";
            else
                amount = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("efValue");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                efValue = "NULL";
            else
                efValue = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adNotationKey");
                string adNotationKey = ToSqlText(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("emNotationKey");
                string emNotationKey = ToSqlText(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing(DOCUMENTATION);
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = ToSqlText(xmlRecord.ReadString());

            // Only an UPDATE is issued, so a record whose key has no existing row changes nothing
            // and no row is created.
            sqlString = "UPDATE " + WorksheetName + " SET ";
            sqlString += "amount = " + amount + ", ";
            sqlString += "ef_value = " + efValue + ", ";
            sqlString += "q_nk = " + adNotationKey + ", ";
            sqlString += "e_nk = " + emNotationKey + ", ";
            sqlString += "documentation = " + documentation + " ";
            sqlString += "WHERE ";
            sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            // ipccCode was already quoted and escaped by ToSqlText above, so it is concatenated
            // without extra quotes.
            sqlString += "ipcc_code = " + ipccCode + " AND ";
            sqlString += "emission_type_id = " + emissionTypeId + " AND ";
            sqlString += "fertilizer_id = " + fertilizerId + " AND ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "gas_id = " + gasId;
            cmd.CommandText = sqlString;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Quotes a string for SQL and doubles embedded single quotes; ab'c becomes 'ab''c', and
        /// null becomes ''.
        /// </summary>
        private static string ToSqlText(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Parses with the invariant culture and re-emits in round-trip format, so "1.5e3" gives
        /// 1500. Anything unparsable, such as "1,5" (Float does not allow thousands separators),
        /// gives the literal NULL.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// "12" gives 12 and " 7 " gives 7, since the Integer style allows surrounding white space;
        /// "" or "x" gives NULL.
        /// </summary>
        private static string ToSqlInteger(string value)
        {
            int number;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return number.ToString(CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// Resets every row of one inventory, country and IPCC code to the initial defaults (NULL
        /// numbers and documentation, '' notation keys) without deleting any rows.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "UPDATE " + WorksheetName + " SET ";
            query += "amount = NULL, ";
            query += "ef_value = NULL, ";
            query += "q_nk = '', ";
            query += "e_nk = '', ";
            query += "documentation = NULL ";
            query += "WHERE ";
            query += "inventory_id = " + inventoryId + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion
        #region Support methods

        /// <summary>
        /// Like GetActivityList, but restricted to one emission type and fertilizer pair given by
        /// the caller.
        /// </summary>
        public IList<Activity> GetActivityListExtended(Int16 inventoryYear, string ipccCode, int emissionTypeId, int fertilizerId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            List<Activity> actList = new List<Activity>();
            if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
            {
                return actList;
            }

            int inventoryId = Inventory.GetIdByYear(inventoryYear);
            ws3ANApplied wsNApplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;

            // The emission type and fertilizer ids are formatted directly into the WHERE clause,
            // so only rows of that pair are read.
            sqlString = string.Format("SELECT NULL AS description, w.q_nk AS a_nk, IIF(ISNULL(w.amount), 0, w.amount) AS activity, \r\n                                           ipcc_ws_ass.activity_unit_id\r\n                                    FROM (({2} w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)\r\n                                          INNER JOIN inventory i ON w.inventory_id = i.inventory_id)\r\n                                    WHERE i.year = {0} \r\n                                      AND w.ipcc_code = '{1}' \r\n                                      AND w.country_code = '{4}' \r\n                                      AND w.emission_type_id = {3}\r\n                                      AND w.fertilizer_id = {5}\r\n                                      AND ipcc_ws_ass.worksheet = '{2}'", inventoryYear, ipccCode, WorksheetName, emissionTypeId, ShrItems.Country.Code, fertilizerId);

            cmd.CommandText = sqlString;

            CmdExecutor.executeReader(cmd,
                 delegate(IDataRecord data)
                 {
                     // For fertilizer 2 the activity comes from the 3A worksheet: non-rice for
                     // emission type 1, rice otherwise; one entry is added per matching row.
                     if (fertilizerId != 2)
                     {
                         actList.Add(new Activity(data));
                     }
                     else
                     {
                         // The ternary sends every emission type other than 1 to the rice figure.
                         double val = emissionTypeId == 1 ? wsNApplied.GetFONNonRice(inventoryId, ShrItems.Country.Code)
                             : wsNApplied.GetFONRice(inventoryId, ShrItems.Country.Code);
                         actList.Add(new Activity("", val, Utilities.Convert2Int32OrDefault(data["activity_unit_id"], 0), Utilities.Convert2StringOrDefault(data["a_nk"], "")));
                     }
                 }
                );
            return actList;
        }

        /// <summary>
        /// Like ComputeEmissions, but restricted to one emission type and fertilizer pair, and the
        /// branches use the arguments rather than row columns.
        /// </summary>
        public Emission ComputeEmissionsExtended(short inventoryYear, ArrayList ipccCodeList, short gasId, int emissionTypeId, int fertilizerId)
        {
            if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
            {
                return new Emission(gasId, 0d, "Gg");
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            Emission em = null;
            int inventoryId = Inventory.GetIdByYear(inventoryYear);
            ws3ANApplied wsNApplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;

            // Same NULL-to-0 handling and gas-association join as ComputeEmissions, plus the
            // filter on emission type and fertilizer.
            sqlString = string.Format("SELECT IIF(IsNull(ws.ef_value), 0, ws.ef_value) as ef_value, IIF(IsNull(ws.amount), 0, ws.amount) AS amount, \r\n                                    g_ass.em_unit_id, ws.e_nk AS e_nk\r\n                                    FROM (({3} ws \r\n\t\t                                   INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)\r\n\t\t                                   INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)\r\n                                    WHERE i.year = {0} \r\n                                      AND ws.ipcc_code IN ({1}) \r\n                                      AND ws.gas_id = {2} \r\n                                      AND ws.country_code = '{4}'\r\n                                      AND g_ass.worksheet = '{3}'\r\n                                      AND ws.emission_type_id = {5}\r\n                                      AND ws.fertilizer_id = {6}", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName, ShrItems.Country.Code, emissionTypeId, fertilizerId);

            cmd.CommandText = sqlString;
            Emission tmpE = null;
            CmdExecutor.executeReader(cmd,
                 delegate(IDataRecord data)
                 {
                     double val = 0d;
                     if (fertilizerId != 2)
                         val = Convert.ToDouble(data[AMOUNT]) * Convert.ToDouble(data[EF_VALUE]);
                     else
                     {
                         // For fertilizer 2, emission type 1 uses the non-rice figure, type 2 the
                         // rice figure, and any other type contributes 0.
                         if (emissionTypeId == 1)
                         {
                             val = wsNApplied.GetFONNonRice(inventoryId, ShrItems.Country.Code) * Convert.ToDouble(data[EF_VALUE]);
                         }
                         else if (emissionTypeId == 2)
                         {
                             val = wsNApplied.GetFONRice(inventoryId, ShrItems.Country.Code) * Convert.ToDouble(data[EF_VALUE]);
                         }
                     }
                     tmpE = new Emission(gasId, val, Utilities.Convert2Int32OrDefault(data["em_unit_id"], 0), Utilities.Convert2StringOrDefault(data[E_NK], ""));
                     // Here the multiplier is applied only for gas 3; other gases keep the plain
                     // amount times factor.
                     if (gasId == 3)
                     {
                         tmpE.Value = tmpE.Value * N2ON_TO_N2O_CONST;
                     }
                     em += tmpE;
                 }
                );

            // No matching row gives a zero emission in Gg instead of null.
            return em ?? new Emission(gasId, 0d, "Gg");
        }

        /// <summary>
        /// Sums fertilizer 1 amounts for gas 3 across all IPCC codes and emission types of the
        /// inventory and country.
        /// </summary>
        public double GetFsnAmount(int inventoryId, string countryCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string sqlString = string.Empty;
            sqlString = "SELECT SUM(amount) as amount FROM worksheet_3C4_1 WHERE ";
            sqlString += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlString += "country_code = '" + countryCode + "' AND ";
            sqlString += "gas_id = 3 AND ";
            sqlString += "fertilizer_id = 1";
            cmd.CommandText = sqlString;
            // With no matching row SUM yields NULL, and the helper gets 0 as its default.
            return Utilities.Convert2DoubleOrDefault(CmdExecutor.executeScalar(cmd), 0);
        }

        /// <summary>
        /// Same sum for fertilizer 3.
        /// </summary>
        public double GetFcrAmount(int inventoryId, string countryCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string sqlString = string.Empty;
            sqlString = "SELECT SUM(amount) as amount FROM worksheet_3C4_1 WHERE ";
            sqlString += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlString += "country_code = '" + countryCode + "' AND ";
            sqlString += "gas_id = 3 AND ";
            sqlString += "fertilizer_id = 3";
            cmd.CommandText = sqlString;
            return Utilities.Convert2DoubleOrDefault(CmdExecutor.executeScalar(cmd), 0);
        }

        /// <summary>
        /// Same sum for fertilizer 4.
        /// </summary>
        public double GetFsomAmount(int inventoryId, string countryCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string sqlString = string.Empty;
            sqlString = "SELECT SUM(amount) as amount FROM worksheet_3C4_1 WHERE ";
            sqlString += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlString += "country_code = '" + countryCode + "' AND ";
            sqlString += "gas_id = 3 AND ";
            sqlString += "fertilizer_id = 4";
            cmd.CommandText = sqlString;
            return Utilities.Convert2DoubleOrDefault(CmdExecutor.executeScalar(cmd), 0);
        }
        #endregion

        /// <summary>
        /// For fertilizer 2 rows the amount cell is made read-only and shows the 3A worksheet value
        /// for that cell's year.
        /// </summary>
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            // The record must carry fertilizer_id, emission_type_id and a year column readable as
            // a short, because all three are unboxed here.
            if (tsCell.Parameter.DbColumnName == AMOUNT &&  (int)rd[FERTILIZER_ID] == 2)
            {
                // The cell is locked even when its year has no inventory; in that case the value
                // is left as it came.
                tsCell.IsEditable = false;
                if (Inventory.GetExistingInventoryYears().Values.Contains((short)(rd["year"])))
                {
                    int inventoryId = Inventory.GetIdByYear((short)(rd["year"]));

                    ws3ANApplied wsNApplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;

                    // Emission type 1 shows the non-rice figure and every other type the rice
                    // figure.
                    if ((int)rd[EMISSION_TYPE_ID] == 1)
                    {
                        tsCell.Value = wsNApplied.GetFONNonRice(inventoryId, ShrItems.Country.Code);
                    }
                    else
                    {
                        tsCell.Value = wsNApplied.GetFONRice(inventoryId, ShrItems.Country.Code);
                    }
                }
            }
        }

        /// <summary>
        /// Grid captions are fetched by text id through getText on each access.
        /// </summary>
        private string LegendInputType
        {
            get
            {
                return this.getText(842);
            }
        }

        private string LegendFertilizer
        {
            get
            {
                return this.getText(1220);
            }
        }

        private string LegendDescription
        {
            get
            {
                return this.getText(542);
            }
        }

        /// <summary>
        /// Combines two texts as "first (second)"; texts A and B give "A (B)".
        /// </summary>
        private string LegendAmount
        {
            get
            {
                return String.Format("{0} ({1})", this.getText(843), this.getText(844));
            }
        }

        /// <summary>
        /// Built the same way from two other text ids.
        /// </summary>
        private string LegendEmissionFactor
        {
            get
            {
                return String.Format("{0} ({1})", this.getText(845), this.getText(846));
            }
        }
        
    }
}
