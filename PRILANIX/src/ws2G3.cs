/*
 * Keeps the category 2.G.3 worksheet: one database row per inventory, category code, gas and
 * application type, holding a quantity, a previous quantity, an emission factor, notation keys and
 * documentation. New inventories get two seeded rows (2.G.3.a and 2.G.3.b) that are updated but
 * never inserted or deleted. Only 2.G.3.c rows are added and removed through the grid save path.
 * InitializeIpccDataTable must build the columns and parameters before FillWorksheetData fills
 * them. Throughout, whether the current inventory year equals ShrItems.YearStart decides the
 * previous quantity: the start year uses the stored prev_quantity column, and later years use the
 * quantity of the matching row one year earlier. Emissions are then (0.5 × quantity + 0.5 ×
 * previous quantity) × emission factor, and the same rows are also exported to and imported from
 * XML records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;

namespace PRILANIX
{
    class ws2G3 : AWorksheet
    {
        /// <summary>
        /// Category code of the rows a user may add or delete. AddRow inserts only rows with this
        /// code and DeleteRow deletes only rows with it; the seeded 2.G.3.a and 2.G.3.b rows never
        /// match.
        /// </summary>
        private const string UNFIXED = "2.G.3.c"; // everything else
        /// <summary>
        /// Gas id written into both seeded rows and passed by AddEmissions to ComputeEmissions. The
        /// result is added to the em_n2o column.
        /// </summary>
        private const short GasIdN2O = 3;

        /// <summary>
        /// Grid caption for the application-type row identifier, built from two translated texts as
        /// "first (second)".
        /// </summary>
        private string Legend
        {
            get
            {
                return string.Format("{0} ({1})", getText(463), getText(464));
            }
        }

        /// <summary>
        /// Caption of the activity-data timeseries parameter on the quantity column, in the same
        /// "first (second)" form.
        /// </summary>
        private string Quantity
        {
            get
            {
                return string.Format("{0} ({1})", getText(478), getText(158));
            }
        }

        /// <summary>
        /// Caption of the emission-factor timeseries parameter on the ef_value column.
        /// </summary>
        private string EmissionFactor
        {
            get
            {
                return string.Format("{0} ({1})", getText(220), getText(162));
            }
        }

        private ITranslator Translator = Program.Translator;

        public ws2G3(String worksheetName, String xmlElementName)
            : base(worksheetName, xmlElementName)
        {}

        /// <summary>
        /// Seeds a new inventory with its two fixed rows. Both get gas id GasIdN2O, empty notation
        /// keys and NULL values, the same state ClearDatabaseTables resets them to. SaveXmlRecord
        /// later updates these rows by inventory, code and gas id, so they must exist before an
        /// import.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            insertInitRow(cmd, inventory.InventoryId, "2.G.3.a", "Medical Applications");
            insertInitRow(cmd, inventory.InventoryId, "2.G.3.b", "Propellant in Aerosol Products");
        }

        /// <summary>
        /// Inserts one seeded row into the table named by WorksheetName. The legend text becomes
        /// application_type, quantity, ef_value, documentation and prev_quantity are NULL, and q_nk
        /// and e_nk are empty strings.
        /// </summary>
        private void insertInitRow(DbCommand cmd, int inventoryId, string ipccCode, string rowLegend)
        {
            string commandString = string.Empty;

            commandString = string.Format("INSERT INTO {0} (inventory_id, ipcc_code, gas_id, \r\n                                                       application_type, quantity, ef_value, q_nk, e_nk, documentation, prev_quantity)\r\n                                      VALUES ({1}, '{2}', {3}, '{4}', NULL, NULL, '', '', NULL, NULL)",
                                                     WorksheetName, inventoryId, ipccCode, GasIdN2O, rowLegend);

            cmd.CommandText = commandString;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Nothing is seeded for uncertainty activity data on this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        /// <summary>
        /// Nothing is seeded for uncertainty emission-factor data on this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies activity and emission factor data from the source inventory 
        /// into target inventory.
        /// </summary>
        /// <param name="sourceInventory">Source emmission inventory.</param>
        /// <param name="targetInventory">Target emission inventory.</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // A single INSERT … SELECT copies every row of the source inventory, seeded and
            // user-added alike, replacing only inventory_id with the target id. record_id is not
            // in the column list, so it is not copied.
            DbCommand cmd = CmdFactory.getDbCommand();
            string queryString = string.Empty;

            queryString = "INSERT INTO " + WorksheetName + 
                          " (inventory_id, ipcc_code, gas_id, application_type, quantity, ef_value,  q_nk, e_nk, documentation, prev_quantity) ";
            queryString += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            queryString += "application_type, quantity, ef_value, q_nk, e_nk, documentation, prev_quantity ";
            queryString += "FROM " + WorksheetName + " WHERE ";
            queryString += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = queryString;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid table from scratch: data, columns, row identifier and parameters are
        /// all cleared first. Columns must be added in this order because the parameter list is
        /// indexed by position: quantity becomes Parameters[0] and ef_value becomes Parameters[1].
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            DataColumn column = null;

            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            // The row identifier is built from the category and application-type columns added
            // below. Those two values identify a row across the timeseries, and gas_id is not part
            // of it.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // Nullable so rows that are not yet saved can exist in the grid; AddRow fills it after
            // insert.
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<IpccCategory, String>(column, "Category"));

            column = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Grid column name app_type maps to database column application_type.
            // FillWorksheetData, AddRow and ModifyRow translate between them.
            column = new DataColumn("app_type", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<String, String>(column.Table.TableName,
                                                           "application_type",
                                                           this.Legend,
                                                           "application_type"));

            // Quantity is the activity-data timeseries parameter, with q_nk as its notation-key
            // column.
            column = new DataColumn("quantity", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(
                 new TimeseriesParameter<Nullable<Double>, Int32>(
                     column, Quantity, ParameterType.ActivityData,
                     "q_nk"));

            // prev_quantity gets no parameter. In the start year it is edited and saved; in later
            // years it is filled from the previous year and saved as NULL.
            column = new DataColumn("prev_quantity", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // The emission factor becomes Parameters[1], with e_nk as its notation-key column. The
            // statement after the next comment makes quantity its parent, which relies on this
            // position.
            column = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(
                 new TimeseriesParameter<Nullable<Double>, Int32>(
                     column, EmissionFactor, ParameterType.EmissionFactor,
                     "e_nk"));

            // parent-child parameter relationship needed for overriding
            // the emission factor
            Parameters[1].ParentParameter = Parameters[0];

            // Both notation-key columns default to an empty string, so a new grid row starts with
            // an empty key rather than DBNull, matching the '' stored for seeded rows.
            column = new DataColumn("q_nk", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Not stored in the database. Loaded rows get true, and the Others header row gets
            // false so that AddRow skips it.
            column = new DataColumn("data", System.Type.GetType("System.Boolean"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads only the rows of the current inventory and the current IPCC category into the grid
        /// table, sorted by code and then record_id.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string queryString = string.Empty;

            // in the year where timeseries calculations start the previous quantity is stored in the worksheet itself
            if (ShrItems.CurrentInventory.Year == ShrItems.YearStart)
            {
                // Start year: prev_quantity is read as stored in this inventory's own rows.
                queryString = string.Format(@"SELECT w.record_id, ipcc_code, w.gas_id, w.application_type, w.quantity, w.prev_quantity, w.ef_value, w.q_nk, w.e_nk, w.documentation 
                                      FROM worksheet_2G3 w 
                                      WHERE w.inventory_id = {0} AND ipcc_code = '{1}'
                                      ORDER BY w.ipcc_code ASC, w.record_id ASC",
                                      ShrItems.CurrentInventory.InventoryId.ToString(),
                                      ShrItems.IpccCategory.IpccCode);
            }
            else
            {
                // query for all the years except the first one when quantity from the previous does not exist
                queryString = string.Format(@"SELECT w.record_id, ipcc_code, w.gas_id, w.application_type, w.quantity, prev_w.quantity AS prev_quantity, w.ef_value, w.q_nk, w.e_nk, w.documentation 
                                      FROM worksheet_2G3 w LEFT OUTER JOIN 
                                           (
                                                SELECT pw.gas_id, pw.application_type, pw.quantity
                                                FROM worksheet_2G3 pw
                                                WHERE pw.inventory_id = {2} AND ipcc_code = '{1}'
                                           ) prev_w ON prev_w.gas_id = w.gas_id AND prev_w.application_type = w.application_type
                                     WHERE w.inventory_id = {0} AND ipcc_code = '{1}'
                                     ORDER BY w.ipcc_code ASC, w.record_id ASC",
                                      ShrItems.CurrentInventory.InventoryId.ToString(),
                                      ShrItems.IpccCategory.IpccCode,
                                      Inventory.GetInventoryIdOfPreviousYear(ShrItems.CurrentInventory.Year).ToString());
            }
            // Later years ignore the stored prev_quantity. They left-join the previous year's rows
            // of the same category on gas_id and application_type. For example, a 2.G.3.a row in
            // year Y shows the quantity of the year Y−1 2.G.3.a row, or NULL if no such row
            // exists.
            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = queryString;
            // Cleared after the query is built and before reading, so a refill replaces the rows
            // instead of appending to them.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                DataRow row = ipccDataTable.NewRow();

                row["record_id"] = data["record_id"];
                row["gas_id"] = data["gas_id"];
                row["ipcc_code"] = data["ipcc_code"];
                // The database column application_type goes into the grid column app_type.
                row["app_type"] = data["application_type"];
                row["quantity"] = data["quantity"];
                row["prev_quantity"] = data["prev_quantity"];
                row["ef_value"] = data["ef_value"];
                row["q_nk"] = data["q_nk"];
                row["e_nk"] = data["e_nk"];
                row["documentation"] = data["documentation"];
                // Marks the row as stored data, so AddRow does not skip it.
                row["data"] = true;
                ipccDataTable.Rows.Add(row);
            });
        }

        /// <summary>
        /// The remark is reset to empty first. When no worksheet_remark row exists, or its value is
        /// DBNull, the remark stays empty.
        /// </summary>
        protected override void FillWorksheetRemark(IpccDataTable ipccDataTable)
        {
            // get the remark string
            string queryString = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            ipccDataTable.WorksheetRemark = string.Empty;
            queryString = "SELECT remark FROM worksheet_remark WHERE ";
            queryString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            queryString += "worksheet = '" + WorksheetName + "'";
            cmd.CommandText = queryString;

            object objRemark = CmdExecutor.executeScalar(cmd);
            if (objRemark != DBNull.Value && objRemark != null)
            {
                ipccDataTable.WorksheetRemark = Convert.ToString(objRemark);
            }
        }

        /// <summary>
        /// Inserts a header row for 'Others' without data.
        /// </summary>
        /// <param name="ipccDataTable"></param>
        private void insertHeaderRow4Others(IpccDataTable ipccDataTable)
        {
            // Placeholder row: record_id and gas_id are −1 and every value is DBNull. data = false
            // keeps AddRow from inserting it, even though its code is UNFIXED.
            DataRow row = ipccDataTable.NewRow();

            row["record_id"] = -1;
            row["gas_id"] = -1;
            row["ipcc_code"] = UNFIXED;
            row["app_type"] = "Others";
            row["quantity"] = DBNull.Value;
            row["prev_quantity"] = DBNull.Value;
            row["ef_value"] = DBNull.Value;
            row["q_nk"] = DBNull.Value;
            row["e_nk"] = DBNull.Value;
            row["documentation"] = DBNull.Value;
            row["data"] = false;
            ipccDataTable.Rows.Add(row);
        }

        /// <summary>
        /// Persists a new grid row. Rows of other categories and rows with data = false return
        /// before any SQL, because the seeded rows already exist in the database.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string commandString = "";
            DbCommand comm = CmdFactory.getDbCommand();

            if ((string)row["ipcc_code"] != UNFIXED || (bool)row["data"] == false) return;

            commandString = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, application_type, quantity, ef_value, q_nk, e_nk, documentation, prev_quantity) VALUES (";
            commandString += ShrItems.CurrentInventory.InventoryId + ", ";
            commandString += "'" + row["ipcc_code"] + "', ";
            commandString += row["gas_id"] + ", ";
            commandString += String.Format("{0}, ", Utilities.FormatStringToQueryValue(row["app_type"], "NULL"));
            commandString += String.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["quantity"]));
            commandString += String.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["ef_value"]));
            commandString += String.Format("{0}, ", Utilities.FormatStringToQueryValue(row["q_nk"], "''"));
            commandString += String.Format("{0}, ", Utilities.FormatStringToQueryValue(row["e_nk"], "''"));
            commandString += String.Format("{0}, ", Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));
            // Only the start year stores a previous quantity. Later years write NULL because
            // FillWorksheetData derives the value from the previous inventory.
            if (ShrItems.CurrentInventory.Year == ShrItems.YearStart)
            {
                commandString += Utilities.FormatNumberToQueryValue(row["prev_quantity"]) + ")";
            }
            else
            {
                commandString += "NULL)";
            }

            comm.CommandText = commandString;
            CmdExecutor.executeNonQuery(comm);

            // Reads the identity generated by the INSERT just run on the same command and stores
            // it in record_id. ModifyRow and DeleteRow address the row by this id afterwards.
            commandString = "SELECT @@Identity";
            comm.CommandText = commandString;
            row["record_id"] = (int)CmdExecutor.executeScalar(comm);
        }

        /// <summary>
        /// Updates every editable column of a row by record_id. inventory_id and ipcc_code are left
        /// as they are, and seeded rows pass through here too because there is no code check.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string commandString = string.Empty;
            DbCommand comm = CmdFactory.getDbCommand();

            commandString = "UPDATE " + WorksheetName + " SET ";
            commandString += "gas_id = " + row["gas_id"].ToString() + ", ";
            commandString += String.Format("application_type = {0}, ", Utilities.FormatStringToQueryValue(row["app_type"], "NULL"));
            commandString += String.Format("quantity = {0}, ", Utilities.FormatNumberToQueryValue(row["quantity"]));
            commandString += String.Format("ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row["ef_value"]));
            commandString += String.Format("q_nk = {0}, ", Utilities.FormatStringToQueryValue(row["q_nk"], "''"));
            commandString += String.Format("e_nk = {0}, ", Utilities.FormatStringToQueryValue(row["e_nk"], "''"));
            commandString += String.Format("documentation = {0}, ", Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));
            // Outside the start year prev_quantity is set to NULL on every save, because the grid
            // value there comes from the previous year.
            if (ShrItems.CurrentInventory.Year == ShrItems.YearStart)
            {
                commandString += "prev_quantity = " + Utilities.FormatNumberToQueryValue(row["prev_quantity"]) + " ";
            }
            else
            {
                commandString += "prev_quantity = NULL ";
            }
            commandString += "WHERE record_id = " + row["record_id"].ToString();

            comm.CommandText = commandString;
            CmdExecutor.executeNonQuery(comm);
        }

        /// <summary>
        /// A deleted DataRow exposes only its Original version, so the code and record_id are read
        /// from that version. Rows whose original code is not UNFIXED are never deleted, which
        /// keeps the seeded rows.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string commandString = string.Empty;
            DbCommand comm = CmdFactory.getDbCommand();

            if ((string)row["ipcc_code", DataRowVersion.Original] != UNFIXED) return;

            commandString = "DELETE FROM " + WorksheetName + " WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();

            comm.CommandText = commandString;
            CmdExecutor.executeNonQuery(comm);
        }

        /// <summary>
        /// Saves the remark with an update-then-insert. When the UPDATE changes zero rows, a new
        /// worksheet_remark row is inserted. A null remark is stored as an empty string, and single
        /// quotes are doubled for the SQL literal.
        /// </summary>
        public override void SaveWorksheetRemark()
        {
            string queryString = string.Empty;
            string remark = (this.WorksheetRemark ?? string.Empty).Replace("'", "''");

            queryString = "UPDATE worksheet_remark SET ";
            queryString += "remark = '" + remark + "' WHERE ";
            queryString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            queryString += "worksheet = '" + WorksheetName + "'";

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = queryString;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                queryString = "INSERT INTO worksheet_remark (inventory_id, worksheet, ipcc_code, remark) VALUES (";
                queryString += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                queryString += "'" + WorksheetName + "', ";
                // ipcc_code is NULL, so the remark belongs to the worksheet as a whole rather than
                // to one category.
                queryString += "NULL, ";
                queryString += "'" + remark + "')";

                cmd.CommandText = queryString;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Defines the default-emission-factor table with the same four columns that fillEFTable
        /// reads. gas_id is Int16 here, unlike the Int32 used in the grid table.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            DataColumn column = null;

            efTable.Clear();
            efTable.Columns.Clear();

            column = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            efTable.Columns.Add(column);

            column = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            column.AllowDBNull = false;
            efTable.Columns.Add(column);

            column = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            efTable.Columns.Add(column);

            column = new DataColumn("remark", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Reads every row of default_ef_2G3; the query has no filter.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            string queryString = string.Empty;

            queryString = string.Format(@"SELECT ipcc_code, gas_id, ef_value, remark
                                      FROM default_ef_2G3");
            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = queryString;
            efTable.Clear();

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                DataRow row = efTable.NewRow();
                row["ipcc_code"] = data["ipcc_code"];
                row["gas_id"] = data["gas_id"];
                row["ef_value"] = data["ef_value"];
                row["remark"] = data["remark"];
                efTable.Rows.Add(row);
            });
        }

        /// <summary>
        /// Sums (0.5 × quantity + 0.5 × previous quantity) × ef_value for the given year, category
        /// codes and gas, grouped by emission unit and notation key. A NULL quantity counts as 0,
        /// while a NULL ef_value makes the product NULL, which SUM leaves out. Example: quantity
        /// 10, previous 6, factor 0.5 gives (5 + 3) × 0.5 = 4.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            var gasId_2G = gasId;
            
            DbCommand cmd = CmdFactory.getDbCommand();
            string queryString = string.Empty;
            Emission em = null;
            // Each result record becomes an Emission that is combined into em. em stays null if
            // the query returns no rows.
            Action<IDataRecord> addEm = data => em += new Emission(gasId_2G, data);
            
            // Start year: the previous quantity comes from the stored prev_quantity column. The
            // Access-style IIF and IsNull replace NULL quantities with 0.
            if (inventoryYear == ShrItems.YearStart)
            {
                queryString = String.Format(@"SELECT SUM((0.5 * IIF(IsNull(ws.quantity), 0, ws.quantity) + 0.5 * IIF(IsNull(ws.prev_quantity), 0, ws.prev_quantity)) * ws.ef_value) AS emissions, 
                                    g_ass.em_unit_id, ws.e_nk AS e_nk
                                    FROM ((worksheet_2G3 ws 
		                                    INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
		                                    INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                    WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND ws.gas_id = {2} AND g_ass.worksheet = '{3}'
                                    GROUP BY g_ass.em_unit_id, ws.e_nk", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId_2G, WorksheetName);
            }
            else
            {
                // Later years: prev_ws holds the quantities of year − 1 for the same codes and
                // gas. It is left-joined on gas_id and application_type, so a missing previous row
                // contributes 0.
                queryString = String.Format(@"SELECT SUM((0.5 * IIF(IsNull(ws.quantity), 0, ws.quantity) + 0.5 * IIF(IsNull(prev_ws.quantity), 0, prev_ws.quantity)) * ws.ef_value) AS emissions, 
                                    g_ass.em_unit_id, ws.e_nk AS e_nk
                                    FROM ((worksheet_2G3 ws 
		                                    LEFT OUTER JOIN           
			                                    (
				                                    SELECT pw.gas_id, pw.application_type, pw.quantity               
				                                    FROM (worksheet_2G3 pw INNER JOIN inventory inner_i ON pw.inventory_id = inner_i.inventory_id)
				                                    WHERE inner_i.year = {1} AND pw.ipcc_code IN ({2}) AND pw.gas_id = {3}
			                                    ) prev_ws ON prev_ws.gas_id = ws.gas_id AND prev_ws.application_type = ws.application_type ) 
		                                    INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
		                                    INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id 
                                    WHERE i.year = {0} AND ws.ipcc_code IN ({2}) AND ws.gas_id = {3} AND g_ass.worksheet = '{4}'
                                    GROUP BY g_ass.em_unit_id, ws.e_nk",
                                    inventoryYear, inventoryYear - 1, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId_2G, WorksheetName);
            }
            
            cmd.CommandText = queryString;
            CmdExecutor.executeReader(cmd, addEm);

            // With no matching rows the result is a zero emission in Gg rather than null.
            return em ?? new Emission(gasId, 0.0, "Gg");
        }

        /// <summary>
        /// Adds the N2O emission for the year and codes, converted to Gg, onto the value already in
        /// em_n2o. That column must already hold a number.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            double em_n2o = 0.0;

            // Calculate Emission
            em_n2o = ComputeEmissions(year, ipccAggList.IpccCodeList, GasIdN2O).ToGg().Value;

            // Add emission
            row["em_n2o"] = (double)row["em_n2o"] + em_n2o;
        }

        /// <summary>
        /// Returns one Activity per worksheet row of the given year and code. The description is
        /// the fixed text 'N2O Supplied', and the unit comes from ipcc_worksheet_ass. Tables are
        /// joined through WHERE conditions, so rows of every inventory with that year are included.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, String ipccCode)
        {
            DbCommand comm = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            string commandString = "SELECT 'N2O Supplied' AS description, ws.quantity AS activity, ";
            commandString += "ipccws.activity_unit_id, ws.q_nk AS a_nk ";
            commandString += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            commandString += "WHERE ";
            commandString += "ws.inventory_id = i.inventory_id AND ";
            commandString += "i.year = " + inventoryYear.ToString() + " AND ";
            commandString += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            commandString += "ipccws.ipcc_code = ws.ipcc_code AND ";
            commandString += "ws.ipcc_code = '" + ipccCode + "'";

            comm.CommandText = commandString;
            CmdExecutor.executeReader(comm, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        /// <summary>
        /// Adds nothing to the uncertainty table for this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            
        }

        /// <summary>
        /// Writes one record/worksheet2G3 element per row of the current inventory and code. Child
        /// elements are written in the order SaveXmlRecord reads them, so reordering them breaks
        /// import. NULL numbers and NULL documentation get a nil attribute instead of text.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement, xmlRowElement, xmlDataElement;
            DbCommand cmd = CmdFactory.getDbCommand();

            // Namespace in which the nil attributes below are created.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            // record_id is not exported. On import, seeded rows are matched by code and gas, and
            // the other rows are inserted anew.
            string q = "SELECT gas_id, application_type, quantity, ef_value, q_nk, e_nk, documentation, prev_quantity ";
            q += "FROM worksheet_2G3 WHERE ";
            q += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            q += "ipcc_code = '" + ipccCode + "'";
            
            cmd.CommandText = q;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlRowElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G3");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("applicationType");
                xmlDataElement.InnerText = rd["application_type"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("quantity");
                if (rd["quantity"] != DBNull.Value)
                {
                    // Numbers are written culture-invariant, so a decimal point survives
                    // regardless of locale and ToQueryNumber can parse it back.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["quantity"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                if (rd["ef_value"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // A DBNull notation key becomes an empty element, because DBNull converts to an
                // empty string.
                xmlDataElement.InnerText = rd["q_nk"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("prevQuantity");
                if (rd["prev_quantity"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["prev_quantity"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlRowElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlRowElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Imports one exported record. ReadToFollowing moves only forward, so fields must be read
        /// in the same order FillXmlWorksheetData writes them. A code not in ipccList returns
        /// before any further reading, and handleIpccCode is called only for accepted codes.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q;

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // skip records that are not in aggregation list
            if (!ipccList.Contains(ipccCode)) return;

            handleIpccCode(ipccCode);

            // From here ipccCode holds a quoted SQL literal, which is why the seeded-row test
            // below compares against quoted codes.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            // Parsed as an integer and written back invariant, so only digits reach the query.
            // Non-numeric text throws FormatException.
            string gasId = int.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            xmlRecord.ReadToFollowing("applicationType");
            // Single quotes are doubled for use inside the SQL string literal.
            string applicationType = xmlRecord.ReadString().Replace("'", "''");

            xmlRecord.ReadToFollowing("quantity");
            string quantity;
            // The nil attribute is checked on the element start, before ReadString consumes its
            // content.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                quantity = "NULL";
            }
            else
            {
                quantity = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("efValue");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = "NULL";
            }
            else
            {
                efValue = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            string actNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // The previous quantity is kept only when importing into the start year, matching
            // AddRow and ModifyRow. Later years store NULL.
            xmlRecord.ReadToFollowing("prevQuantity");
            string prevQuantity;
            // use NULL if previous quantity is empty or the current year is not the year start
            if (xmlRecord.GetAttribute("xsi:nil") == "true"
                || ShrItems.CurrentInventory.Year > ShrItems.YearStart)
            {
                prevQuantity = "NULL";
            }
            else
            {
                prevQuantity = ToQueryNumber(xmlRecord.ReadString());
            }

            // predefined rows - update existing record instead of adding a new one
            if (ipccCode == "'2.G.3.a'" || ipccCode =="'2.G.3.b'")
            {
                q = "UPDATE " + WorksheetName + " SET ";
                q += "quantity = " + quantity + ", ";
                q += "ef_value = " + efValue + ", ";
                q += "q_nk = " + actNotationKey + ", ";
                q += "e_nk = " + emNotationKey + ", ";
                q += "documentation = " + documentation + ", ";
                q += "prev_quantity = " + prevQuantity + " ";
                q += "WHERE ";
                q += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                q += "ipcc_code = " + ipccCode + " AND ";
                q += "gas_id = " + gasId;
            }
            else
            {
                q = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, application_type, quantity, ef_value, q_nk, e_nk, documentation, prev_quantity) VALUES (";
                q += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                q += ipccCode + ", " + gasId + ", '" + applicationType + "', " + quantity + ", " + efValue + ", " + actNotationKey + ", " + emNotationKey + ", " + documentation + ", " + prevQuantity + ")";
            }

            cmd.CommandText = q;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Parses an invariant-culture float and re-emits it with the "R" round-trip format. The
        /// exact double reaches the SQL text with a '.' separator, for example "1.5e3" becomes
        /// "1500". Text that cannot be parsed throws FormatException.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The seeded codes keep their row and are only reset to the state
        /// InitializeInventoryWorksheetData creates. Every other code is handed to the base class.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, String ipccCode)
        {
            // predefined rows are kept, only their values are reset
            if (ipccCode=="2.G.3.a" || ipccCode =="2.G.3.b")
            {
                string q;

                DbCommand cmd = CmdFactory.getDbCommand();

                q = "UPDATE " + WorksheetName + " SET ";
                q += "quantity = NULL, ";
                q += "ef_value = NULL, ";
                q += "q_nk = '', ";
                q += "e_nk = '', ";
                q += "documentation = NULL, ";
                q += "prev_quantity = NULL ";
                q += "WHERE ";
                q += "inventory_id = " + inventoryId + " AND ";
                q += "ipcc_code = '" + ipccCode + "'";

                cmd.CommandText = q;
                CmdExecutor.executeNonQuery(cmd);
            }
            else
            {
                base.ClearDatabaseTables(inventoryId, ipccCode);
            }
        }

        /// <summary>
        /// Returns the quantity of the matching row as a double, or DBNull when there is no row or
        /// the value is NULL. The app_type value is placed into the query without quotes, so the
        /// caller must pass it as a ready SQL literal.
        /// </summary>
        public Object getQuantity(int inventoryId, string ipccCode, short gasId, string app_type)
        {
            string queryString = string.Empty;

            queryString = string.Format(@"SELECT quantity FROM {4}
                                             WHERE inventory_id = {0} AND ipcc_code = '{1}' AND gas_id = {2}
                                                AND application_type = {3}",
                                    inventoryId, ipccCode, gasId, app_type, WorksheetName);
            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = queryString;
            object ret = CmdExecutor.executeScalar(cmd);
            if (ret == null || ret == DBNull.Value) return DBNull.Value;
            return Convert.ToDouble(ret);
        }
    }
}
