/*
 * Stores and processes the carbide production worksheet (IPCC code 2.B.5) in two tables.
 * worksheet_2B5a holds one row per carbide with its activity data, and worksheet_2B5_data holds
 * per-gas emission factor rows keyed by that row's record_id and a gas_id. A new inventory gets a
 * silicon carbide record with gas 1 and gas 2 factor rows, a calcium carbide record with a gas 1
 * row, a calculation type row and uncertainty defaults; copy, clear and XML import then work
 * record by record on that shape. The form loads one joined row per carbide for the current gas,
 * and edits go back by record_id and gas_id. Emissions are summed activity times factor per gas,
 * with NULLs counted as zero, and gas 1 and gas 2 totals are added to aggregate rows in Gg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for carbide production; every statement here is built as literal SQL text and run
    /// through CmdExecutor on commands from CmdFactory.
    /// </summary>
    class ws2B5a : AWorksheet
    {
        #region Construction

        public ws2B5a(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #endregion Construction

        #region AWorksheet implementation

        #region AWorksheet implementation - Initializer

        /// <summary>
        /// Initializes the activity data and emission factor tables
        /// of the worksheet for a specified inventory.
        /// </summary>
        /// <param name="inventory">A <see cref="Inventory"/> object
        /// that represents a specified inventory.</param>
        protected override void InitializeInventoryWorksheetData(
            Inventory inventory)
        {
            // One command object is reused for every statement below, so each SELECT @@Identity
            // runs right after the insert whose generated record_id it has to return.
            DbCommand cmd = CmdFactory.getDbCommand();
            StringBuilder queryBase = new StringBuilder();

            // Silicon carbide record: activity stays NULL, and the notation key and documentation
            // stay empty until the user fills them in.
            queryBase.Append("INSERT INTO worksheet_2B5a (inventory_id, ipcc_code, carbide, activity, a_nk, documentation) ");
            queryBase.Append("VALUES (");
            queryBase.Append(inventory.InventoryId + ", " +
                "'" + "2.B.5" + "', " +
                "'" + "Silicon Carbide (SiC)" + "', " +
                "NULL, " +
                "'', " +
                "'')");
            cmd.CommandText = queryBase.ToString();
            CmdExecutor.executeNonQuery(cmd);
            
            queryBase = new StringBuilder();
            // @@Identity yields the identity made by the most recent insert, so it must come
            // directly after the worksheet_2B5a insert; any insert in between would hand the
            // factor rows the wrong record_id.
            queryBase.Append("SELECT @@Identity");
            cmd.CommandText = queryBase.ToString();
            int id = (int)CmdExecutor.executeScalar(cmd);

            queryBase = new StringBuilder();
            // Gas 1 (CO2) factor row for silicon carbide, with a NULL value and an empty notation
            // key.
            queryBase.Append("INSERT INTO worksheet_2B5_data (record_id, gas_id, ef_value, e_nk) ");
            queryBase.Append("VALUES (");
            queryBase.Append(id + ", 1, " + "NULL, '')");
            cmd.CommandText = queryBase.ToString();
            CmdExecutor.executeNonQuery(cmd);

            queryBase = new StringBuilder();
            // Gas 2 (CH4) factor row; silicon carbide is the only record given one here, so in the
            // gas 2 view of the form only this carbide appears.
            queryBase.Append("INSERT INTO worksheet_2B5_data (record_id, gas_id, ef_value, e_nk) ");
            queryBase.Append("VALUES (");
            queryBase.Append(id + ", 2, " + "NULL, '')");
            cmd.CommandText = queryBase.ToString();
            CmdExecutor.executeNonQuery(cmd);

            queryBase = new StringBuilder();
            // Calcium carbide record, built the same way; its new id then replaces id from the
            // first record.
            queryBase.Append("INSERT INTO worksheet_2B5a (inventory_id, ipcc_code, carbide, activity, a_nk, documentation) ");
            queryBase.Append("VALUES (");
            queryBase.Append(inventory.InventoryId + ", " +
                "'" + "2.B.5" + "', " +
                "'" + "Calcium Carbide (CaC2)" + "', " +
                "NULL, " +
                "'', " +
                "'')");
            cmd.CommandText = queryBase.ToString();
            CmdExecutor.executeNonQuery(cmd);

            queryBase = new StringBuilder();
            queryBase.Append("SELECT @@Identity");
            cmd.CommandText = queryBase.ToString();
            id = (int)CmdExecutor.executeScalar(cmd);

            // Add only CO2 default implied emission factor
            queryBase = new StringBuilder();
            queryBase.Append("INSERT INTO worksheet_2B5_data (record_id, gas_id, ef_value, e_nk)");
            queryBase.Append("VALUES (");
            queryBase.Append(id + ", " +
                1 + ", NULL, " +
                "'')");
            cmd.CommandText = queryBase.ToString();
            CmdExecutor.executeNonQuery(cmd);

            // Calculation State
            queryBase = new StringBuilder();
            // Stores calculation type 1 for this inventory, code 2.B.5 and worksheet;
            // CopyInventoryWorksheetActivityAndEmissionData copies this row on to new inventories.
            queryBase.Append("INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) ");
            queryBase.Append("VALUES (" + inventory.InventoryId.ToString() + ", '" + "2.B.5" + "'" +
                ", '" + WorksheetName + "', " + 1 + ")");
            cmd.CommandText = queryBase.ToString();
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds one activity data uncertainty row for 2.B.5 with limits -5 and 5;
        /// FillAdUncertainties reads it back and SaveAdUncertainties updates it.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            StringBuilder queryBase = new StringBuilder();

            queryBase.Append("INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (");
            queryBase.Append(inventory.InventoryId.ToString() + ", '" +
                "2.B.5', '" + WorksheetName + "', -5, 5)");
            cmd.CommandText = queryBase.ToString();
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds emission factor uncertainty rows with limits -10 and 10 for gas 1 and gas 2, the
        /// two gases the form has factor parameters for; FillEfUncertainties picks one of them by
        /// gas_id.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            StringBuilder queryBase = new StringBuilder();

            queryBase.Append("INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (");
            queryBase.Append(inventory.InventoryId.ToString() + ", '" +
                "2.B.5', '" + WorksheetName + "', " + 1 + ", -10, 10)");
            cmd.CommandText = queryBase.ToString();
            CmdExecutor.executeNonQuery(cmd);

            queryBase = new StringBuilder();
            queryBase.Append("INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (");
            queryBase.Append(inventory.InventoryId.ToString() + ", '" +
                "2.B.5', '" + WorksheetName + "', " + 2 + ", -10, 10)");
            cmd.CommandText = queryBase.ToString();
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion AWorksheet implementation - Initializer

        #region AWorksheet implementation - Copy

        /// <summary>
        /// Copies every record of the source inventory to the target: each record is reinserted
        /// under the target inventory, its new record_id is fetched, and its factor rows are copied
        /// to that id with INSERT ... SELECT, so every gas row of the record comes along. The
        /// calculation type row follows afterwards.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand outerCmd;
            DbCommand innerCmd;
            string cmdText;

            outerCmd = CmdFactory.getDbCommand();
            // innerCmd is separate because the statements inside the reader callback run while
            // outerCmd's reader is still being read.
            innerCmd = CmdFactory.getDbCommand();
            cmdText = string.Empty;

            cmdText = "SELECT record_id, ipcc_code, carbide, activity, a_nk, documentation ";
            cmdText += "FROM worksheet_2B5a WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();
            outerCmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(outerCmd);
            CmdExecutor.executeReader(outerCmd, delegate(IDataRecord data)
            {
                // Add worksheet_2B5a
                cmdText = "INSERT INTO worksheet_2B5a (inventory_id, ipcc_code, carbide, activity, ";
                cmdText += "a_nk, documentation) ";
                cmdText += "VALUES (";
                cmdText += targetInventory.InventoryId.ToString() + ", ";
                cmdText += "'" + (string)data["ipcc_code"] + "', ";
                cmdText += "'" + (string)data["carbide"] + "', ";
                // A NULL activity stays NULL; numbers are written culture-invariant so a decimal
                // comma never ends up inside the SQL.
                cmdText += ((data["activity"] != DBNull.Value) ? Utilities.ToCultureInvariantString(data["activity"]) : "NULL") + ", ";
                // Single quotes in the text are doubled for the SQL literal; a NULL notation key
                // or documentation becomes an empty string in the copy.
                cmdText += "'" + ((data["a_nk"] != DBNull.Value) ? ((string)data["a_nk"]).Replace("'", "''") : string.Empty) + "', ";
                cmdText += "'" + ((data["documentation"] != DBNull.Value) ? ((string)data["documentation"]).Replace("'", "''") : string.Empty) + "') ";
                innerCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(innerCmd);

                // Retrieve new record_id from last insert operation
                cmdText = "SELECT @@Identity";
                innerCmd.CommandText = cmdText;
                // Must come right after the insert above on innerCmd so the returned id belongs to
                // the copy.
                int recordId = (int)CmdExecutor.executeScalar(innerCmd);

                // Add specific worksheet_2B5_data
                cmdText = "INSERT INTO worksheet_2B5_data (record_id, gas_id, ef_value, e_nk) ";
                cmdText += "SELECT " + recordId.ToString() + ", gas_id, ef_value, e_nk ";
                cmdText += "FROM worksheet_2B5_data ";
                // The source factor rows are selected by the old record_id read from the outer
                // reader.
                cmdText += "WHERE record_id = " + (int)data["record_id"];
                innerCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(innerCmd);
            });

            #region T1 Calculation State Handling
            // Add CalculationTypeState
            cmdText = "INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) ";
            // Runs after the reader has finished, so outerCmd can be reused; only the row for this
            // worksheet and code 2.B.5 is copied to the target inventory.
            cmdText += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, calculation_type_id ";
            cmdText += "FROM worksheet_calculation_type ";
            cmdText += "WHERE inventory_id = " + sourceInventory.InventoryId.ToString();
            cmdText += " AND ipcc_code = '2.B.5'";
            cmdText += " AND worksheet = '" + WorksheetName + "'";
            outerCmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(outerCmd);
            #endregion T1 Calculation State Handling
        }

        #endregion AWorksheet implementation - Copy

        #region AWorksheet implementation - Worksheet form handling

        /// <summary>
        /// Rebuilds the form table and its parameter bindings from scratch. The columns are
        /// cleared, the row identifier is bound to the carbide column, and three parameters are
        /// added in a fixed order: activity at index 0, the gas 1 factor at 1 and the gas 2 factor
        /// at 2. The index-based parent assignments below depend on that order.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;
            
            // The row identifier shows the read-only carbide name as the label of each grid row.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            // Field for WorksheetParameter.
            col = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("carbide", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);
            this.RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, string>(col, this.CarbideType, false));

            // Field for WorksheetParameter
            col = new DataColumn("activity", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // Activity parameter bound directly to the column object; its notation key lives in
            // a_nk.
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    col, this.MaterialConsumption, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("a_nk", System.Type.GetType("System.String"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);


            // Field for WorksheetParameter
            col = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            // Insert the CO2 emission factor parameter
            // and a parent-child relationship between the carbide-parameter
            // and the emission-factor-parameter
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    "worksheet_2B5_data",
                    "ef_value",
                    this.EmissionFactorCO2,
                    ParameterType.EmissionFactor, "e_nk"));

            // Parameters[0] is the activity parameter, so each factor hangs under its carbide
            // record; the gas_id key with value 1 picks the worksheet_2B5_data row for that gas.
            this.Parameters[1].ParentParameter = this.Parameters[0];
            this.Parameters[1].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>(
                    "gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)1)));

            // Insert the CH4 emission factor parameter
            // and a parent-child relationship between the carbide-parameter
            // and the emission-factor-parameter
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    "worksheet_2B5_data",
                    "ef_value",
                    this.EmissionFactorCH4,
                    ParameterType.EmissionFactor, "e_nk"));

            // Same for index 2 with gas_id 2; adding another parameter before these would shift
            // both indices.
            this.Parameters[2].ParentParameter = this.Parameters[0];
            this.Parameters[2].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>(
                    "gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)2)));

            // e_nk holds the factor's notation key and, like a_nk, refuses nulls, so loaded rows
            // need an empty string there rather than NULL.
            col = new DataColumn("e_nk", System.Type.GetType("System.String"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Loads one row per carbide record of the current inventory, joined with its factor row
        /// for the gas chosen in ShrItems.Gas. A record with no factor row for that gas drops out
        /// of the join, so the grid only lists records that have a row for the gas being viewed.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string cmdText = string.Empty;

            cmdText = "SELECT w.record_id, w.ipcc_code, w.carbide, w.activity, w.a_nk, w.documentation, ";
            cmdText += "d.gas_id, d.ef_value, d.e_nk ";
            cmdText += "FROM worksheet_2B5a w, worksheet_2B5_data d WHERE ";
            cmdText += "w.record_id = d.record_id AND ";
            // Filtering by gas_id leaves each record with a single factor row, so the grid gets
            // one row per carbide.
            cmdText += "d.gas_id = " + ShrItems.Gas.Id + " AND ";
            cmdText += "w.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
            cmdText += "ORDER BY w.record_id";

            DbCommand cmdWorksheetData = CmdFactory.getDbCommand();
            cmdWorksheetData.CommandText = cmdText;
            // Old rows are cleared first, so reloading after a gas change does not mix rows of
            // different gases.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(cmdWorksheetData, delegate(IDataRecord data)
            {
                // Each field is copied as read, so DBNull cells stay DBNull in the table.
                DataRow row = ipccDataTable.NewRow();
                row["record_id"] = data["record_id"];
                row["ipcc_code"] = data["ipcc_code"];
                row["gas_id"] = data["gas_id"];
                row["carbide"] = data["carbide"];
                row["activity"] = data["activity"];
                row["a_nk"] = data["a_nk"];
                row["documentation"] = data["documentation"];
                row["ef_value"] = data["ef_value"];
                row["e_nk"] = data["e_nk"];
                ipccDataTable.Rows.Add(row);
            });
        }

        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Writes an edited form row back in two updates: the activity fields by record_id, then
        /// the factor fields by record_id and the row's gas_id. Null cells become SQL NULL, and
        /// numbers are written culture-invariant. Quotes in the notation keys are doubled, while in
        /// documentation each apostrophe is replaced by a backtick.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string cmdText = string.Empty;
            DbCommand cmdModifyRow = CmdFactory.getDbCommand();

            cmdText = "UPDATE worksheet_2B5a SET ";
            cmdText += "activity = " + (row["activity"] == DBNull.Value ? "NULL" : Utilities.ToCultureInvariantString(row["activity"])) + ", ";
            cmdText += "a_nk = " + (row["a_nk"] == DBNull.Value ? "NULL" : "'" + row["a_nk"].ToString().Replace("'", "''") + "'") + ", ";
            cmdText += "documentation = " + (row["documentation"] == DBNull.Value ? "NULL" : "'" + row["documentation"].ToString().Replace('\'', '`') + "'") + " ";
            cmdText += "WHERE record_id = " + row["record_id"].ToString();
            cmdModifyRow.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmdModifyRow);

            cmdText = "UPDATE worksheet_2B5_data SET ";
            cmdText += "ef_value = " + (row["ef_value"] == DBNull.Value ? "NULL" : Utilities.ToCultureInvariantString(row["ef_value"])) + ", ";
            cmdText += "e_nk = " + (row["e_nk"] == DBNull.Value ? "NULL" : "'" + row["e_nk"].ToString().Replace("'", "''") + "'") + " ";
            cmdText += "WHERE record_id = " + row["record_id"].ToString();
            // gas_id limits the update to the one factor row shown; without it, editing the gas 1
            // factor would overwrite the gas 2 factor of the same record.
            cmdText += " AND gas_id = " + row["gas_id"].ToString();
            cmdModifyRow.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmdModifyRow);
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        #endregion AWorksheet implementation - Worksheet form handling

        #region AWorksheet implementation - The implied emission factor table

        /// <summary>
        /// Columns for the default emission factor library table; every column is read-only, so the
        /// grid cannot edit them.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn col = null;

            col = new DataColumn("carbide", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("process", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("calc_type_id", System.Type.GetType("System.Int32"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("value", System.Type.GetType("System.Double"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("remark", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);
        }

        /// <summary>
        /// Fills the library table with every row of default_ef_2B5 in ef_id order; the source
        /// column carbid feeds the table's carbide column.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            string cmdText = string.Empty;

            cmdText = "SELECT carbid, process, gas_id, calc_type_id, value, remark ";
            cmdText += "FROM default_ef_2B5 ";
            cmdText += "ORDER BY ef_id";

            DbCommand cmdEF_Lib = CmdFactory.getDbCommand();
            cmdEF_Lib.CommandText = cmdText;
            efTable.Clear();
            CmdExecutor.executeReader(cmdEF_Lib, delegate(IDataRecord data)
            {
                DataRow row = efTable.NewRow();
                row["carbide"] = data["carbid"];
                row["process"] = data["process"];
                row["calc_type_id"] = data["calc_type_id"];
                row["gas_id"] = data["gas_id"];
                row["value"] = data["value"];
                row["remark"] = data["remark"];
                efTable.Rows.Add(row);
            });
        }

        #endregion AWorksheet implementation - The implied emission factor table

        #region AWorksheet implementation - Emission processing

        /// <summary>
        /// Sums activity times factor over all records of the given year and IPCC codes for one
        /// gas. Joining ipcc_gas_ass supplies the emission unit for the code and gas, and grouping
        /// by unit and notation key can return several rows, which are added together into one
        /// Emission. Example: SiC activity 100 with factor 2 and CaC2 activity 50 with factor 1
        /// give 250 in that group's unit. A NULL activity or factor counts as 0, so an incomplete
        /// record adds nothing.
        /// </summary>
        public override Emission ComputeEmissions(
            short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd;
            string query;
            Emission em = null;

            cmd = CmdFactory.getDbCommand();
            query = string.Empty;

            #region Becomment emission computation Tier 1

            // Placeholders: {0} is the gas, {1} the year, {2} the IN list built from the IPCC
            // codes and {3} the worksheet name; IIF and IsNull are Access SQL functions.
            query = string.Format(
                "SELECT SUM(IIF(IsNull(w.activity), 0, w.activity) * IIF(IsNull(wd.ef_value), 0, wd.ef_value)) AS emissions, ua.em_unit_id, wd.e_nk AS e_nk" +
                    @"
                                    FROM (((worksheet_2B5a w INNER JOIN
                                            worksheet_2B5_data wd ON w.record_id = wd.record_id) INNER JOIN
                                            ipcc_gas_ass ua ON ua.ipcc_code = w.ipcc_code AND ua.gas_id = wd.gas_id) INNER JOIN
                                            inventory i ON i.inventory_id = w.inventory_id)
                                    WHERE (wd.gas_id = {0}) AND (i.[year] = {1}) AND (ua.worksheet = '{3}') AND (w.ipcc_code IN ({2}))
                                    GROUP BY ua.em_unit_id, wd.e_nk",
                gasId, inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), WorksheetName);

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // em starts as null, and each grouped row is folded in with Emission's + operator.
                em += new Emission(gasId, data);
            });

            // With no matching rows em is still null, so a zero emission in Gg is returned
            // instead.
            return em ?? new Emission(gasId, 0.0, "Gg");

            #endregion Becomment emission computation Tier 1
        }

        /// <summary>
        /// Adds this worksheet's gas 1 and gas 2 totals, converted to Gg, to the running em_co2 and
        /// em_ch4 totals of an aggregate row; both cells must already hold doubles, because the
        /// casts fail on DBNull.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] +
                ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
            row["em_ch4"] = (double)row["em_ch4"] +
                ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
        }

        #endregion AWorksheet implementation - Emission processing

        #region AWorksheet implementation - Activity Data Transfer CO module

        /// <summary>
        /// Lists each carbide record of the year with its activity, its notation key and the
        /// activity unit from ipcc_worksheet_ass, for activity data transfer. The stored
        /// calculation type is fetched once and handed to every Activity. Here WorksheetName
        /// doubles as the table name.
        /// </summary>
        public override System.Collections.Generic.IList<Activity> GetActivityList(
            short inventoryYear, string ipccCode)
        {
            DbCommand cmdActivityList = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            CalculationType calcType = Managers.MngCalcType.getStoredCalculationType(
                Inventory.GetIdByYear(inventoryYear), ipccCode, WorksheetName);

            String cmdText = "SELECT ws.carbide AS description, ws.activity AS activity, ";
            cmdText += "ipccws.activity_unit_id, ws.a_nk ";
            cmdText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            cmdText += "WHERE ";
            cmdText += "ws.inventory_id = i.inventory_id AND ";
            cmdText += "i.year = " + inventoryYear.ToString() + " AND ";
            cmdText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            cmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            cmdText += "ws.ipcc_code = '" + ipccCode + "'";

            cmdActivityList.CommandText = cmdText;
            CmdExecutor.executeReader(cmdActivityList, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data, calcType));
            });

            return actList;
        }

        #endregion AWorksheet implementation - Activity Data Transfer CO module

        #region AWorksheet implementation - Uncertainty handling

        public override void FillUncertaintyAnalysisDataTable(
            UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // Method unused
        }

        /// <summary>
        /// Reads the activity uncertainty limits for the inventory and IPCC code in param; if
        /// several rows match, the last one read wins, and if none match, the limits keep their
        /// previous values.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmdSelectUncertainty = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad WHERE ";
            cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";
            cmdSelectUncertainty.CommandText = cmdText;
            CmdExecutor.executeReader(cmdSelectUncertainty, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same as FillAdUncertainties, but for the factor limits, and the rows are narrowed
        /// further by the gas in param.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmdSelectUncertainty = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef WHERE ";
            cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdText += "gas_id = " + param.Gas.Id.ToString() ;
            cmdSelectUncertainty.CommandText = cmdText;
            CmdExecutor.executeReader(cmdSelectUncertainty, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Updates the activity limits for the current inventory and code. If the update touched no
        /// row, it inserts one instead, so a row exists after the first save. The inventory comes
        /// from ShrItems.CurrentInventory, while the code comes from param.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmdSaveUncertainty = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "UPDATE uncertainty_ad SET ";
            cmdText += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            cmdText += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            cmdText += "WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";
            cmdSaveUncertainty.CommandText = cmdText;
            // A count of 0 means no row existed yet, so the insert below runs; any other count
            // means the update already took effect.
            if (CmdExecutor.executeNonQuery(cmdSaveUncertainty) == 0)
            {
                cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, ad_u_lower, ad_u_upper) VALUES (";
                cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cmdText += "'" + param.IpccCategory.IpccCode + "', ";
                cmdText += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                cmdText += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmdSaveUncertainty.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmdSaveUncertainty);
            }
        }

        /// <summary>
        /// Same update-or-insert for the emission factor limits, keyed additionally by the gas in
        /// param.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmdSaveUncertainty = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "UPDATE uncertainty_ef SET ";
            cmdText += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            cmdText += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            cmdText += "WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdText += "gas_id = " + param.Gas.Id.ToString();
            cmdSaveUncertainty.CommandText = cmdText;
            if (CmdExecutor.executeNonQuery(cmdSaveUncertainty) == 0)
            {
                cmdText = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cmdText += "'" + param.IpccCategory.IpccCode + "', ";
                cmdText += param.Gas.Id.ToString() + ", ";
                cmdText += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                cmdText += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmdSaveUncertainty.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmdSaveUncertainty);
            }
        }

        #endregion AWorksheet implementation - Uncertainty handling

        #region AWorksheet implementation - XML export and import

        /// <summary>
        /// Exports each record of the current inventory and code as a record element holding
        /// worksheet2B5a. That element carries ipccCode, carbide, activity, a_nk and documentation,
        /// followed by one data element per factor row with gasId, ef_value and e_nk. SaveXmlRecord
        /// reads these back in this same order, so element order is part of the format.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand outerCommand;
            DbCommand innerCommand;
            string query;
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            outerCommand = CmdFactory.getDbCommand();
            // The factor rows are read with innerCommand inside the outer reader's callback, so
            // the two queries need separate command objects.
            innerCommand = CmdFactory.getDbCommand();
            query = "SELECT record_id, carbide, activity, a_nk, documentation ";
            query += "FROM worksheet_2B5a WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            outerCommand.CommandText = query;
            int record_id = -1;
            CmdExecutor.executeReader(outerCommand, delegate(IDataRecord rd)
            {
                record_id = (int)rd["record_id"];
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B5a");

                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("carbide");
                xmlDataElement.InnerText = (string)rd["carbide"];
                xmlElement.AppendChild(xmlDataElement);
                
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activity");
                // A NULL number is marked with an xsi nil attribute rather than left empty, so the
                // import can tell NULL apart from text.
                if (rd["activity"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["activity"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("a_nk");
                xmlDataElement.InnerText = (string)rd["a_nk"];
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);
                
                // The record element is attached to the root only inside this branch, after all
                // its data elements have been added.
                if (record_id != -1)
                {
                    query = "SELECT gas_id, ef_value, e_nk ";
                    query += "FROM worksheet_2B5_data WHERE ";
                    query += "record_id = " + record_id.ToString();
                    innerCommand.CommandText = query;
                    XmlElement data = null;
                    CmdExecutor.executeReader(innerCommand, delegate(IDataRecord innerRd)
                    {
                        // One data element per factor row, so a silicon carbide record as
                        // initialized exports two of them and calcium carbide one.
                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("data");

                        data = xmlRootElement.OwnerDocument.CreateElement("gasId");
                        data.InnerText = innerRd["gas_id"].ToString();
                        xmlDataElement.AppendChild(data);

                        data = xmlRootElement.OwnerDocument.CreateElement("ef_value");
                        if (innerRd["ef_value"] != DBNull.Value)
                        {
                            data.InnerText = Utilities.ToCultureInvariantString(innerRd["ef_value"]);
                        }
                        else
                        {
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlDataElement.AppendChild(data);

                        data = xmlRootElement.OwnerDocument.CreateElement("e_nk");
                        data.InnerText = (string)innerRd["e_nk"];
                        xmlDataElement.AppendChild(data);

                        xmlElement.AppendChild(xmlDataElement);
                    });
                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                }
            });
        }

        /// <summary>
        /// Imports one exported record into the current inventory. The reader only moves forward,
        /// so fields are read in export order. A record whose IPCC code is not in ipccList is left
        /// before anything else is read; otherwise handleIpccCode gets the code. Existing rows are
        /// matched by inventory, code and carbide and then updated; nothing is inserted, so a
        /// carbide with no matching row changes nothing.
        /// </summary>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, System.Collections.ArrayList ipccList
                                         , Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText;
            string ipcc;
            string carbide;
            string activity;
            string a_nk;
            string documentation;
            string gasId;
            string ef_value;
            string e_nk;

            xmlRecord.ReadToFollowing("ipccCode");
            ipcc = xmlRecord.ReadString();

            if (!ipccList.Contains(ipcc))
            {
                return;
            }

            handleIpccCode(ipcc);

            // From here on ipcc holds a quoted SQL literal with its quotes doubled, ready for the
            // WHERE clauses below.
            ipcc = "'" + ipcc.Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("carbide");
            carbide = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("activity");
            // The nil check comes before ReadString, while the reader still sits on the activity
            // element's start tag.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                activity = "NULL";
            }
            else
            {
                // Text that does not parse as an invariant number is stored as NULL rather than
                // stopping the import.
                activity = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("a_nk");
            a_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            cmdText = "UPDATE worksheet_2B5a SET ";
            cmdText += "activity = " + activity + ", ";
            cmdText += "a_nk = " + a_nk + ", ";
            cmdText += "documentation = " + documentation + " ";
            cmdText += "WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = " + ipcc + " AND ";
            cmdText += "carbide = " + carbide;
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            // The record_id is looked up separately because the UPDATE does not return it; with no
            // match it stays -1 and the factor data is skipped.
            cmdText = string.Format("SELECT record_id FROM worksheet_2B5a WHERE " +
                    "inventory_id = {0} AND ipcc_code = {1} AND carbide = {2}",
                    ShrItems.CurrentInventory.InventoryId, ipcc, carbide);
            cmd.CommandText = cmdText;
            int record_id = -1;
            object result = CmdExecutor.executeScalar(cmd);
            if (result != null && result != DBNull.Value)
            {
                record_id = (int)result;
            }

            if (record_id != -1)
            {
                // Each following data element updates one factor row by record_id and gas_id; a
                // data element whose gasId does not parse as an integer is skipped.
                while (xmlRecord.ReadToFollowing("data"))
                {
                    xmlRecord.ReadToFollowing("gasId");
                    int parsedGasId;
                    if (!int.TryParse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedGasId))
                    {
                        continue;
                    }
                    gasId = parsedGasId.ToString(CultureInfo.InvariantCulture);

                    xmlRecord.ReadToFollowing("ef_value");
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        ef_value = "NULL";
                    }
                    else
                    {
                        ef_value = ToSqlNumber(xmlRecord.ReadString());
                    }

                    xmlRecord.ReadToFollowing("e_nk");
                    e_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

                    cmdText = "UPDATE worksheet_2B5_data SET ";
                    cmdText += "ef_value = " + ef_value + ", ";
                    cmdText += "e_nk = " + e_nk + " ";
                    cmdText += "WHERE ";
                    cmdText += "record_id = " + record_id + " AND ";
                    cmdText += "gas_id = " + gasId;
                    cmd.CommandText = cmdText;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Resets the stored values of every record of an inventory and IPCC code but keeps the
        /// rows: activity becomes NULL, the text fields become empty, and each record's factor rows
        /// get a NULL value and an empty notation key. Because the rows remain, SaveXmlRecord,
        /// which only updates, still finds records to write into.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand outerCmd;
            DbCommand innerCmd;
            string query;
            int recId;

            outerCmd = CmdFactory.getDbCommand();
            innerCmd = CmdFactory.getDbCommand();
            query = string.Empty;

            query = "UPDATE worksheet_2B5a SET ";
            query += "activity = NULL, ";
            query += "a_nk = '', ";
            query += "documentation = '' ";
            query += "WHERE ";
            query += "inventory_id = " + inventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            outerCmd.CommandText = query;
            CmdExecutor.executeNonQuery(outerCmd);

            query = "SELECT record_id FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            outerCmd.CommandText = query;
            recId = -1;
            CmdExecutor.executeReader(outerCmd, delegate(IDataRecord data)
            {
                // A NULL record_id gives -1, so the update that follows then targets record_id -1.
                recId = data["record_id"] != DBNull.Value ? Convert.ToInt32(data["record_id"]) : -1;
                query = "UPDATE worksheet_2B5_data SET ";
                query += "ef_value = NULL, ";
                query += "e_nk = '' ";
                query += "WHERE ";
                query += "record_id = " + recId;
                innerCmd.CommandText = query;
                CmdExecutor.executeNonQuery(innerCmd);
            });
        }

        #endregion AWorksheet implementation - XML export and import

        #endregion AWorksheet implementation

        #region Private support functions

        /// <summary>
        /// Turns imported text into a SQL number literal by parsing it invariantly and formatting
        /// it with "R" so no digits are lost; for example "1.5e3" gives 1500, while "2,5" does not
        /// parse and gives NULL.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString("R", CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        /// <summary>
        /// Label for the carbide row identifier, taken from getText.
        /// </summary>
        private string CarbideType
        {
            get
            {
                return getText(312);
            }
        }
        /// <summary>
        /// Activity column header in the form "a/b (c)", built from three getText entries.
        /// </summary>
        private string MaterialConsumption
        {
            get
            {
                return string.Format("{0}/{1} ({2})", getText(313), getText(314), getText(158));
            }
        }
        /// <summary>
        /// CO2 factor header, split over two lines by Environment.NewLine, with the unit in
        /// parentheses.
        /// </summary>
        private string EmissionFactorCO2
        {
            get
            {
                return "CO2 " + getText(220) + Environment.NewLine + "(" + getText(160) + "/(" + getText(315) + "/" + getText(316) + "))";
            }
        }
        /// <summary>
        /// CH4 factor header; the unit's numerator is the fixed text kg CH4, while the denominator
        /// comes from getText as in the CO2 header.
        /// </summary>
        private string EmissionFactorCH4
        {
            get
            {
                return "CH4 " + getText(220) + Environment.NewLine + "(kg CH4/(" + getText(315) + "/" + getText(316) + "))";
            }
        }

        #endregion Private support functions
    }
}
