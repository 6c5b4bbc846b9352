/*
 * Computes N2O emissions for a worksheet whose activity amounts are not stored in it. Two nitrogen
 * amounts, marked CPP and SO in the code's comments, are fetched from the ws3ANApplied worksheet
 * and multiplied by the emission factor stored on each input type row.
 * InitializeInventoryWorksheetData creates one row per input type for an inventory and country.
 * After that, ModifyRow (grid edits), SaveXmlRecord (XML import) and ClearDatabaseTables change
 * those rows with UPDATE statements. FillWorksheetData, ComputeEmissions and GetActivityList fetch
 * the two amounts again on every call, so results follow the source worksheet at call time.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    internal class ws3C4_3 : AWorksheetExt
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ws3C4_3(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
        {
            // The `as` cast leaves wsNApplied null if the manager returns another type. Every user
            // checks for null and then keeps both amounts at 0, so emissions and amounts come out
            // as zero instead of throwing.
            wsNApplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;
        }

        #region variables
        /// <summary>
        /// These names serve as columns of the grid table, fields read from data readers, and
        /// column names in SQL, so a rename must match all three.
        /// </summary>
        private const string RECORD_ID = "record_id";
        private const string COUNTRY_CODE = "country_code";
        private const string IPCC_CODE = "ipcc_code";
        private const string INPUT_TYPE_ID = "input_type_id";

        private const string INPUT_TYPE_NAME = "input_type_name";
        private const string INPUT_TYPE_ABBR = "input_type_abbr";

        private const string GAS_ID = "gas_id";

        private const string AMOUNT = "amount";
        private const string EF_VALUE = "ef_value";

        private const string Q_NK = "q_nk";
        private const string E_NK = "e_nk";
        private const string DOCUMENTATION = "documentation";

        /// <summary>
        /// Converts a mass of nitrogen in N2O form to a mass of N2O using the molecular mass ratio
        /// 44/28. For example, 1 Gg becomes about 1.5714 Gg.
        /// </summary>
        private const double N2ON_TO_N2O = 44.0 / 28.0;

        private const string REMARK = "remark";
        private const string VALUE = "value";
        private const string UNCERTAINTY = "uncertainty";
        private const string EF_ABBR = "emission_factor_abbr";
        #endregion

        /// <summary>
        /// Source of the CPP and SO nitrogen amounts that stand in for activity data on every row
        /// of this worksheet.
        /// </summary>
        private ws3ANApplied wsNApplied;

        #region implementation of abstract methods

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// Creates one row for each entry in cl_3C4_3_input_types, with IPCC code 3.C.4, gas id 3
        /// and empty notation keys. The emission factor and documentation start as NULL. The same
        /// empty state is what ClearDatabaseTables restores later. Calling this twice for the same
        /// inventory and country inserts duplicates, so callers can check InventoryDataInitialized
        /// first.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = string.Format(
                    @"INSERT INTO worksheet_3C4_3 (inventory_id, country_code, ipcc_code, input_type_id, gas_id, 
                                                                   q_nk, ef_value, e_nk, documentation)
                                      SELECT {0}, '{1}', '{2}', it.id, {3}, '', NULL, '', NULL
                                      FROM cl_3C4_3_input_types it",
                    inventory.InventoryId.ToString(), country.Code, "3.C.4", 3);

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Returns true as soon as at least one row exists for the inventory and country, whatever
        /// its IPCC code. A null or DBNull scalar counts as not initialized.
        /// </summary>
        public override bool InventoryDataInitialized(Inventory inventory, Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT COUNT(*) FROM worksheet_3C4_3 WHERE ";
            sql += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            sql += "country_code = '" + country.Code + "'";
            cmd.CommandText = sql;

            object obj;
            obj = CmdExecutor.executeScalar(cmd);
            if (obj == null || obj == DBNull.Value)
                return false;
            return ((int)obj > 0) ? true : false;
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// The INSERT targets WorksheetName but selects from worksheet_3C4_3, and the WHERE clause
        /// filters only on the source inventory. Rows of every country are therefore copied under
        /// the target inventory id with their stored values. Record ids are not copied, so the
        /// database assigns new ones.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = string.Format(
                @"INSERT INTO {2} (inventory_id, country_code, ipcc_code, input_type_id, gas_id, 
                                                       q_nk, ef_value, e_nk, documentation)
                                      SELECT {1}, w.country_code, w.ipcc_code, w.input_type_id, w.gas_id, 
                                             w.q_nk, w.ef_value, w.e_nk, w.documentation
                                      FROM worksheet_3C4_3 w                                          
                                      WHERE w.inventory_id = {0}", 
                                        sourceInventory.InventoryId.ToString(), 
                                        targetInventory.InventoryId.ToString(),
                                        WorksheetName);

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

        #region implementation of overrideable methods

        /// <summary>
        /// Rebuilds the grid table schema from scratch and resets RowIdentifier and Parameters, so
        /// this must run before FillWorksheetData adds rows.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn col = null;


            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            col = new DataColumn(RECORD_ID, System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(COUNTRY_CODE, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(IPCC_CODE, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(GAS_ID, System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(INPUT_TYPE_ID, System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            // The row identifier labels each row by its input type name. The Expression looks the
            // name up in cl_3C4_3_input_types through the row's input_type_id, so this parameter
            // must be added after the input_type_id column exists.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "input_type", LegendInputType, INPUT_TYPE_ID)
            {
                Expression = "(SELECT cl.input_type FROM cl_3C4_3_input_types cl WHERE cl.ID = " + ipccDataTable.TableName + ".input_type_id)"
            });

            col = new DataColumn(INPUT_TYPE_NAME, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(INPUT_TYPE_ABBR, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            // Amount is filled from the N-applied worksheet when rows are loaded. ModifyRow never
            // writes it back to the database.
            col = new DataColumn(AMOUNT, System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(EF_VALUE, System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // Registers the emission factor column as a time-series parameter and ties it to the
            // e_nk notation key column by name.
            Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendEmissionFactor, ParameterType.EmissionFactor, E_NK));

            // Both notation key columns default to an empty string rather than DBNull, which
            // matches what InitializeInventoryWorksheetData inserts.
            col = new DataColumn(Q_NK, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(E_NK, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn(DOCUMENTATION, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);


            col = new DataColumn(EF_ABBR, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// The two amounts are fetched once before the query, and every row of the matching input
        /// type receives the same value. Rows are limited to the current inventory, country and
        /// selected IPCC category. The inner join drops rows whose input type is missing from
        /// cl_3C4_3_input_types.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string sql = string.Empty;
            double FprpCPP = 0;
            double FprpSO = 0;

            if (wsNApplied != null)
            {
                FprpCPP = wsNApplied.GetManagedManureNforPRP_CPP(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);
                FprpSO = wsNApplied.GetManagedManureNforPRP_SO(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);
            }

            sql = string.Format(
                    @"SELECT w.record_id, w.country_code, w.ipcc_code, w.input_type_id, w.gas_id, 
                                           w.q_nk, w.ef_value, w.e_nk, w.documentation, 
                                           it.input_type as INPUT_TYPE_NAME, it.input_type_abbr, it.emission_factor_abbr
                                    FROM (worksheet_3C4_3 w INNER JOIN cl_3C4_3_input_types it ON w.input_type_id = it.id)
                                    WHERE w.inventory_id = {0} 
                                      AND w.ipcc_code = '{1}'
                                      AND w.country_code = '{2}'",
                                      ShrItems.CurrentInventory.InventoryId.ToString(),
                                      ShrItems.IpccCategory.IpccCode,
                                      ShrItems.Country.Code);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = sql;

            // Clearing first keeps rows from a previous fill from piling up with the new ones.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                DataRow row = ipccDataTable.NewRow();
                this.dbData2Row(data, row, FprpCPP, FprpSO);
                ipccDataTable.Rows.Add(row);
            });
        }

        /// <summary>
        /// Copies the stored fields one to one. For example, with FprpCPP = 200 and FprpSO = 50, a
        /// row with input_type_id 1 shows an amount of 200 and a row with id 2 shows 50. Any other
        /// input type leaves the amount as DBNull.
        /// </summary>
        private void dbData2Row(IDataRecord source, DataRow target, double FprpCPP, double FprpSO)
        {
            target[RECORD_ID] = source[RECORD_ID];
            target[COUNTRY_CODE] = source[COUNTRY_CODE];
            target[GAS_ID] = source[GAS_ID];
            target[IPCC_CODE] = source[IPCC_CODE];

            target[INPUT_TYPE_ID] = source[INPUT_TYPE_ID];
            target[INPUT_TYPE_NAME] = source[INPUT_TYPE_NAME];
            target[INPUT_TYPE_ABBR] = source[INPUT_TYPE_ABBR];


            // The id is cast directly to int, so this needs a non-null integer value from the
            // reader.
            if ((int)source[INPUT_TYPE_ID] == 1)  //CPP
            {
                target[AMOUNT] = FprpCPP;
            }
            else if ((int)source[INPUT_TYPE_ID] == 2) //SO
            {
                target[AMOUNT] = FprpSO;
            }

            target[Q_NK] = source[Q_NK];
            target[EF_VALUE] = source[EF_VALUE];
            target[E_NK] = source[E_NK];
            target[DOCUMENTATION] = source[DOCUMENTATION];

            target[EF_ABBR] = source[EF_ABBR];
        }

        /// <summary>
        /// No database work happens here. Rows exist only through InitializeInventoryWorksheetData,
        /// one per input type.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Rows without a record id have never been stored, so they are skipped rather than turned
        /// into an UPDATE without a key.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            if (row[RECORD_ID] == DBNull.Value)
                return;

            string sql = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();
            sql = "UPDATE " + WorksheetName + " SET ";
            // Only the four user-editable fields are written. Empty notation keys are stored as ''
            // and empty documentation as NULL, given as the fallback literals here.
            sql += string.Format("q_nk = {0}, ", Utilities.FormatStringToQueryValue(row[Q_NK], "''"));
            sql += string.Format("ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row[EF_VALUE]));
            sql += string.Format("e_nk = {0}, ", Utilities.FormatStringToQueryValue(row[E_NK], "''"));
            sql += string.Format("documentation = {0} ", Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL"));

            sql += "WHERE record_id = " + row[RECORD_ID].ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// Builds the schema of the default emission factor table. The column names match the
        /// fields fillEFTable reads from default_ef_3C4.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {

            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn col;

            col = new DataColumn(GAS_ID, System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);

            col = new DataColumn(EF_ABBR, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);

            col = new DataColumn(VALUE, System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);

            col = new DataColumn(UNCERTAINTY, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);

            col = new DataColumn(REMARK, System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            efTable.Columns.Add(col);
        }

        /// <summary>
        /// The query has no WHERE clause, so every row of default_ef_3C4 is listed whatever param
        /// holds. The table is cleared before refilling.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            string sql = string.Empty;
            sql = string.Format(@"SELECT ef.gas_id, ef.emission_factor_abbr, ef.value, ef.uncertainty, ef.remark
                                                FROM default_ef_3C4 ef ", new object[0]);
            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = sql;
            efTable.Clear();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                DataRow row = efTable.NewRow();

                row[GAS_ID] = data[GAS_ID];
                row[EF_ABBR] = data[EF_ABBR];
                row[VALUE] = data[VALUE];
                row[UNCERTAINTY] = data[UNCERTAINTY];
                row[REMARK] = data[REMARK];

                efTable.Rows.Add(row);
            });
        }


        /// <summary>
        /// Returns a zero Gg emission when no inventory exists for the year. Otherwise each
        /// matching row contributes its amount (CPP or SO) times its stored factor, with the total
        /// accumulated through Emission's + operator starting from null. Rows are matched by year,
        /// IPCC code list, gas and country, and only where ipcc_gas_ass links the code and gas to
        /// this worksheet. The unit comes from em_unit_id on that association.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            string sql = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();
            Emission em = null;
            double FprpCPP = 0;
            double FprpSO = 0;
            Emission tmpE;

            int inventoryId;
            try
            {
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return new Emission(gasId, 0, "Gg");
            }

            if (wsNApplied != null)
            {
                FprpCPP = wsNApplied.GetManagedManureNforPRP_CPP(inventoryId, ShrItems.Country.Code);
                FprpSO = wsNApplied.GetManagedManureNforPRP_SO(inventoryId, ShrItems.Country.Code);
            }



            // Placeholders {3} and {4} appear out of order in the text, but string.Format matches
            // them by index, so the worksheet name and country code land in the right places.
            sql = string.Format(@"SELECT ws.input_type_id, ws.ef_value, 
                                    g_ass.em_unit_id, ws.e_nk AS e_nk
                                    FROM ((worksheet_3C4_3 ws 
	                                       INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
	                                       INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                    WHERE i.year = {0} 
                                      AND ws.ipcc_code IN ({1}) 
                                      AND ws.gas_id = {2} 
                                      AND ws.country_code = '{4}'
                                      AND g_ass.worksheet = '{3}'"
                                      , inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName, ShrItems.Country.Code);

            cmd.CommandText = sql;
            tmpE = null;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                double val = 0;
                // A NULL emission factor counts as 0 through the fallback argument. Input types
                // other than 1 and 2 add a zero value but still pass on their unit and notation
                // key.
                if ((int)data[INPUT_TYPE_ID] == 1)  //CPP
                {
                    val = FprpCPP * Utilities.Convert2DoubleOrDefault(data[EF_VALUE], 0);
                }
                else if ((int)data[INPUT_TYPE_ID] == 2) //SO
                {
                    val = FprpSO * Utilities.Convert2DoubleOrDefault(data[EF_VALUE], 0);
                }

                // For gas 3, the product is converted by 44/28 after the Emission is built. For
                // example, FprpCPP = 200 and ef_value = 0.02 give 4, which becomes about 6.2857 in
                // the row's unit.
                if (gasId == 3) //N2O
                {
                    tmpE = new Emission(gasId, val, Convert.ToInt32(data["em_unit_id"]), ((string)data[E_NK]));
                    tmpE.Value = tmpE.Value * N2ON_TO_N2O;
                    em += tmpE;
                }
                else
                {
                    em += new Emission(gasId, val, Convert.ToInt32(data["em_unit_id"]), ((string)data[E_NK]));
                }
            });

            //Return empty emission
            if (em == null)
                return new Emission(gasId, 0, "Gg");
            else
                return em;
        }

        /// <summary>
        /// Skips aggregates whose 1996 code is "4" or "4D". Otherwise it adds this worksheet's N2O,
        /// converted to Gg, to the em_n2o column. That column must already hold a double, because
        /// the cast fails on DBNull.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            if (ipccAggList.IpccCode96 == "4" || ipccAggList.IpccCode96 == "4D")
                return;

            double em_N2O = 0;
            em_N2O = ComputeEmissions(year, ipccAggList.IpccCodeList, 3).ToGg().Value;

            row["em_n2o"] = (double)row["em_n2o"] + em_N2O;
        }


        /// <summary>
        /// Reports the two N-applied amounts as activities with unit id 12. If the year has no
        /// inventory, the list is empty; if there is no source worksheet, both values are 0.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            List<Activity> activities = new List<Activity>();
            double FprpCPP = 0;
            double FprpSO = 0;
            int inventoryId;

            try
            {
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return activities;
            }

            if (wsNApplied != null)
            {
                FprpCPP = wsNApplied.GetManagedManureNforPRP_CPP(inventoryId, ShrItems.Country.Code);
                FprpSO = wsNApplied.GetManagedManureNforPRP_SO(inventoryId, ShrItems.Country.Code);
            }

            activities.Add(new Activity("FprpCPP", FprpCPP, 12));
            activities.Add(new Activity("FprpSO", FprpSO, 12));

            return activities;
        }

        /// <summary>
        /// Reads the activity data limits stored for the country, inventory, IPCC code and fixed
        /// worksheet key. If several rows match, the last one read wins. If none match, adLimits
        /// keeps its previous values.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3C4_1'";

            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties, with the gas id added to the key, so each gas has
        /// its own emission factor limits.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3C4_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Works as an upsert. If the UPDATE affects zero rows, the same key is INSERTed. Unlike
        /// FillAdUncertainties, the key uses ShrItems.CurrentInventory instead of
        /// param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "UPDATE uncertainty_ad_ext SET ";
            sql += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sql += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3C4_1'";

            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3C4_1', ";
                sql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Emission factor counterpart of SaveAdUncertainties, with the gas id as part of both the
        /// UPDATE key and the inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "UPDATE uncertainty_ef_ext SET ";
            sql += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sql += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3C4_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3C4_1', ";
                sql += param.Gas.Id.ToString() + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #region XML Read/Write
        /// <summary>
        /// Writes one record/worksheet3C43 element per stored row for the current inventory,
        /// country and given IPCC code. The element order here is the order SaveXmlRecord expects
        /// when reading back.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string sql = "SELECT gas_id, input_type_id, q_nk, ef_value, e_nk, documentation ";
            sql += "FROM worksheet_3C4_3 WHERE ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sql;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Writes a record structure for a row in the worksheet table.

                XmlElement xmlRecordElement, xmlWsElement, xmlDataElement;

                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlWsElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3C43");

                // Writes the key fields.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWsElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd[GAS_ID].ToString();
                xmlWsElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("inputTypeId");
                xmlDataElement.InnerText = rd[INPUT_TYPE_ID].ToString();
                xmlWsElement.AppendChild(xmlDataElement);

                // Writes the data fields.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                if (rd[EF_VALUE] != DBNull.Value)
                {
                    // The culture-invariant format keeps the decimal separator readable by the
                    // invariant-culture double.Parse in SaveXmlRecord.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[EF_VALUE]);
                }
                else
                {
                    //we mark explicitly that there is a NULL value in the database
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWsElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd[Q_NK].ToString();
                xmlWsElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd[E_NK].ToString();
                xmlWsElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(DOCUMENTATION);
                if (rd[DOCUMENTATION] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd[DOCUMENTATION];
                }
                else
                {
                    //we mark explicitly that there is a NULL value in the database
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWsElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWsElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one record written by FillXmlWorksheetData. ReadToFollowing only moves forward, so
        /// the elements must appear in the written order: ipccCode, gasId, inputTypeId, efValue,
        /// the two notation keys, then documentation. Records whose IPCC code is not in ipccList
        /// are ignored before handleIpccCode is called.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql;

            // Initializes the condition variables.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            // The gas id and input type id must be integers, since int.Parse throws on anything
            // else.
            int gasId = int.Parse(xmlRecord.ReadString().Trim(), CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("inputTypeId");
            int inputTypeId = int.Parse(xmlRecord.ReadString().Trim(), CultureInfo.InvariantCulture);

            // Initializes the data variables.
            xmlRecord.ReadToFollowing("efValue");
            object efValue;
            // A nil marker restores the database NULL that FillXmlWorksheetData wrote out. This
            // check must run while the reader is still on the efValue element, before ReadString
            // moves past it.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = DBNull.Value;
            }
            else
            {
                efValue = double.Parse(xmlRecord.ReadString().Trim(), CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            string qnk = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("emNotationKey");
            string enk = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing(DOCUMENTATION);
            object documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = DBNull.Value;
            }
            else
            {
                documentation = xmlRecord.ReadString();
            }

            // Executes the update query.
            sql = "UPDATE " + WorksheetName + " SET ";
            sql += "ef_value = @ef_value, ";
            sql += "q_nk = @q_nk, ";
            sql += "e_nk = @e_nk, ";
            sql += "documentation = @documentation ";

            sql += "WHERE ";
            sql += "inventory_id = @inventory_id AND ";
            sql += "ipcc_code = @ipcc_code AND ";
            sql += "input_type_id = @input_type_id AND ";
            sql += "country_code = @country_code AND ";
            sql += "gas_id = @gas_id";
            
            cmd.CommandText = sql;
            AddParameter(cmd, "@ef_value", DbType.Double, efValue);
            AddParameter(cmd, "@q_nk", DbType.String, qnk);
            AddParameter(cmd, "@e_nk", DbType.String, enk);
            AddParameter(cmd, "@documentation", DbType.String, documentation);
            AddParameter(cmd, "@inventory_id", DbType.Int32, ShrItems.CurrentInventory.InventoryId);
            AddParameter(cmd, "@ipcc_code", DbType.String, ipccCode);
            AddParameter(cmd, "@input_type_id", DbType.Int32, inputTypeId);
            AddParameter(cmd, "@country_code", DbType.String, ShrItems.Country.Code);
            AddParameter(cmd, "@gas_id", DbType.Int32, gasId);
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// A null value is stored as DBNull.Value, because a provider parameter does not accept a
        /// plain null as SQL NULL.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, DbType type, object value)
        {
            DbParameter p = cmd.CreateParameter();
            p.ParameterName = name;
            p.DbType = type;
            p.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(p);
        }
        #endregion

        #region Delete Worksheet
        /// <summary>
        /// Rows are kept and reset to the initial state that InitializeInventoryWorksheetData
        /// creates. Deleting them would leave SaveXmlRecord and ModifyRow with nothing to update.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = "UPDATE " + WorksheetName + " SET ";
            sql += "ef_value = NULL, ";
            sql += "q_nk = '', ";
            sql += "e_nk = '', ";
            sql += "documentation = NULL ";
            sql += "WHERE ";
            sql += "inventory_id = " + inventoryId + " AND ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }
        #endregion
        #endregion


        /// <summary>
        /// The label comes from getText with the given key. It is used as the legend of the input
        /// type row identifier.
        /// </summary>
        private string LegendInputType
        {
            get { return getText(842); }
        }

        private string LegendAmount
        {
            // Joins two looked-up texts as "text (text)".
            get { return string.Format("{0} ({1})", getText(854), getText(844)); }
        }

        private string LegendEmissionFactor
        {
            // Built like LegendAmount. It labels the emission factor time-series parameter.
            get { return string.Format("{0} ({1})", getText(855), getText(846)); }
        }
    }
}
