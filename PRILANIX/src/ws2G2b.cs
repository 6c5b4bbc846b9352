/*
 * Manages the rows of table worksheet_2G2b, where each row holds a quantity, a use factor, a
 * charge factor and an emission factor for one gas and row legend. Initializing an inventory seeds
 * one row per row legend of this worksheet for gas 72, plus one uncertainty activity row, and
 * copying an inventory duplicates its rows. InitializeIpccDataTable builds the grid's columns and
 * parameter chain, FillWorksheetData loads the rows into that grid, and ModifyRow writes edits
 * back by record_id. ComputeEmissions and GetEmissions sum quantity × use factor × charge factor ×
 * emission factor, and AddEmissions adds those totals into the columns of an aggregate row. XML
 * export and import, and clearing, cover the same fields, and the private properties supply the
 * translated captions for the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using Spirit.TranslationManager;
using Infragistics.Win.UltraWinGrid;

using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win;
using Infragistics.Shared;


namespace PRILANIX
{
    /// <summary>
    /// Worksheet behaviour implementation class for: 2.G.2.b - Mobile Air Conditioning
    /// </summary>
    class ws2G2b : AWorksheet
    {
        Spirit.TranslationManager.ITranslator Translator = Program.Translator;

        //
        #region constructors
        //

        public ws2G2b(String worksheetName, String xmlElementName)
            : base(worksheetName, xmlElementName)
        { }

        #endregion constructors

        #region Abstract class implementations
        //
        //=========================  Abstract class implementations
        //

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // A second command is used for the inserts so that cmd, whose reader is still open
            // inside the callback, is left untouched. The same innerCmd is reused, and its
            // CommandText is overwritten on each insert.
            DbCommand innerCmd = CmdFactory.getDbCommand();
            String cmdText = String.Empty;

            //first get target reporting category to determine insert destination
            cmdText = "SELECT id, ipcc_code FROM row_legend_4_ws WHERE worksheet = '" +
                this.WorksheetName + "'";
            cmd.CommandText = cmdText;

            // The callback runs once for each row legend row belonging to this worksheet. For each
            // gas in the list it inserts one worksheet row, so with the single gas 72 each legend
            // gets exactly one row, carrying that legend's ipcc_code.
            CmdExecutor.executeReader(cmd, data =>
            {
                // loop through the available gasses, creating new records
                List<Int16> gasIdItemList = new List<short>() { 72 };
                foreach (short gasId in gasIdItemList)
                {
                    cmdText = "INSERT INTO worksheet_2G2b (inventory_id, ipcc_code, gas_id, ws_row_legend_id, ";
                    cmdText += "quantity, q_nk, uf_value, cf_value, ef_value, e_nk, documentation) ";
                    cmdText += "VALUES ( " + inventory.InventoryId.ToString() + ", '" + data["ipcc_code"] + "', " +
                                            gasId.ToString() + ", " + data["id"] + ", ";
                    // New rows start with NULL numbers and documentation and with '' notation
                    // keys, which is the same state ClearDatabaseTables later restores.
                    cmdText += "NULL, '', NULL, NULL, NULL, '', NULL )";

                    innerCmd.CommandText = cmdText;
                    this.CmdExecutor.executeNonQuery(innerCmd);
                }
            });
        }

        /// <summary>
        /// Writes a single uncertainty activity row for this inventory, with a fixed lower bound of
        /// -10 and a fixed upper bound of 10.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String cmdText = String.Empty;

            // note that it is assumed that the worksheet will be inserted into
            // 2.G.2.b, according to the worksheet filter in 
            // CreateInventoryUncertaintyActivityData
            cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (" +
                inventory.InventoryId.ToString() +
                ", '2.G.2.b', '" + this.WorksheetName + "', -10, 10)";
            cmd.CommandText = cmdText;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// No emission-factor uncertainty rows are created for this worksheet, so nothing needs to
        /// be seeded here.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // do nothing
        }

        /// <summary>
        /// A single INSERT ... SELECT copies every row of the source inventory and replaces only
        /// inventory_id with the target's id. record_id is not in the column list, so the database
        /// assigns it for the new rows. All other fields, including the notation keys and
        /// documentation, are copied as they stand.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = String.Empty;

            cmdText = "INSERT INTO worksheet_2G2b (inventory_id, ipcc_code, gas_id, ws_row_legend_id, ";
            cmdText += "quantity, q_nk, uf_value, cf_value, ef_value, e_nk, documentation) ";
            cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ws_row_legend_id, ";
            cmdText += "quantity, q_nk, uf_value, cf_value, ef_value, e_nk, documentation ";
            cmdText += "FROM worksheet_2G2b WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = cmdText;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the schema from scratch: rows, columns, RowIdentifier and Parameters are all
        /// cleared first, so a repeated call does not duplicate anything. Parameters ends up as
        /// quantity (0), cf (1), uf (2) and ef (3), and the ParentParameter assignments below
        /// depend on that order.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn myDataColumn = null;

            // The gas and process type columns added below become the identifier's parameters, and
            // together they pick out one time-series row.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            // record_id is not registered as a parameter. It only carries the key that ModifyRow
            // uses in its WHERE clause.
            myDataColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);


            //
            // Row Identifiers
            //

            myDataColumn = new DataColumn("gas_id", Type.GetType("System.Int32"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);
            this.RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<Gas, short>(
                    myDataColumn, "Gas"
                )
            );

            myDataColumn = new DataColumn("process_type_id", Type.GetType("System.Int32"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);
            // This identifier parameter is built from the table name and the column name
            // ws_row_legend_id instead of the DataColumn, and ProcessDescription is used as its
            // label.
            this.RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<RowLegend, int>(
                    myDataColumn.Table.TableName, "ws_row_legend_id", this.ProcessDescription, "ws_row_legend_id"
                )
            );

            // Holds the row legend description loaded by FillWorksheetData, for display only. It
            // has no parameter attached.
            myDataColumn = new DataColumn("process_type", Type.GetType("System.String"));
            myDataColumn.AllowDBNull = true;
            myDataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(myDataColumn);

            // The quantity is typed Int16 to match the short? value type of its parameter. q_nk is
            // passed as the name of the column holding this parameter's notation key.
            myDataColumn = new DataColumn("quantity", Type.GetType("System.Int16"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);
            this.Parameters.Add(
                new TimeseriesParameter<short?, int>(
                    myDataColumn, this.Activity, ParameterType.ActivityData, "q_nk"
                )
            );

            myDataColumn = new DataColumn("q_nk", Type.GetType("System.String"));
            myDataColumn.AllowDBNull = true;
            myDataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(myDataColumn);

            // cf_value is registered before uf_value, so it sits at index 1 and uf_value at index
            // 2. This order differs from the column order used in SQL and XML.
            myDataColumn = new DataColumn("cf_value", Type.GetType("System.Double"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    myDataColumn, this.ChargeFactor, ParameterType.Other
                )
            );
            // Each factor parameter is made a child of the quantity parameter at index 0.
            // Reordering the Add calls would change which parameter each of these index
            // assignments points at.
            this.Parameters[1].ParentParameter = this.Parameters[0];

            myDataColumn = new DataColumn("uf_value", Type.GetType("System.Double"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);
            this.Parameters.Add(
              new TimeseriesParameter<double?, int>(
                    myDataColumn, this.UseFactor, ParameterType.Other
                )
            );
            this.Parameters[2].ParentParameter = this.Parameters[0];

            myDataColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);
            // The emission factor sits at index 3, and e_nk is named as the column holding its
            // notation key.
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    myDataColumn, this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"
                )
            );
            this.Parameters[3].ParentParameter = this.Parameters[0];


            myDataColumn = new DataColumn("e_nk", Type.GetType("System.String"));
            myDataColumn.AllowDBNull = true;
            myDataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(myDataColumn);

            // Unlike the notation key columns, documentation has no default value, so a new row
            // holds DBNull here.
            myDataColumn = new DataColumn("documentation", Type.GetType("System.String"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);

        }

        /// <summary>
        /// Loads the rows of the current inventory and the selected IPCC category. The inner join
        /// through row_legend_4_ws to row_legend supplies each row's description, and a row whose
        /// ws_row_legend_id has no matching legend is left out. The table is cleared first, so each
        /// call replaces the previous contents.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string cmdText = string.Empty;

            cmdText = string.Format(@"SELECT w.record_id, w.gas_id, w.ws_row_legend_id, rl.description, 
                                           w.quantity, w.q_nk, w.uf_value, w.cf_value, w.ef_value, w.e_nk, w.documentation 
                                      FROM worksheet_2G2b w 
                                            INNER JOIN (row_legend_4_ws wrl INNER JOIN row_legend rl ON wrl.row_legend_id = rl.id) 
                                            ON w.ws_row_legend_id = wrl.id
                                     WHERE w.inventory_id = {0}
                                       AND w.ipcc_code = '{1}'",
                                     ShrItems.CurrentInventory.InventoryId.ToString(),
                                     ShrItems.IpccCategory.IpccCode);
       
            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            ipccDataTable.Clear();

            this.CmdExecutor.executeReader(cmd, data =>
            {
                DataRow dr = ipccDataTable.NewRow();
                dr["record_id"] = data["record_id"];
                dr["gas_id"] = data["gas_id"];
                // The database column ws_row_legend_id fills process_type_id, which is the row
                // identifier column.
                dr["process_type_id"] = data["ws_row_legend_id"];
                dr["process_type"] = data["description"];
                dr["quantity"] = data["quantity"];
                dr["q_nk"] = data["q_nk"];
                dr["uf_value"] = data["uf_value"];
                dr["cf_value"] = data["cf_value"];
                dr["ef_value"] = data["ef_value"];
                dr["e_nk"] = data["e_nk"];
                dr["documentation"] = data["documentation"];
                ipccDataTable.Rows.Add(dr);
            });
        }


        /// <summary>
        /// Rows added in the grid are not written to the database. Rows come into existence only
        /// through inventory initialization or copying.
        /// </summary>
        protected override void AddRow(DataRow row)
        { }


        /// <summary>
        /// Builds one UPDATE keyed by record_id. Numbers are written inline as invariant-culture
        /// text or as NULL, while text values go through positional ? parameters that must be added
        /// in the order their placeholders appear: q_nk, then e_nk, then documentation when
        /// present. For example, quantity 120, a null uf and cf 0.5 give "quantity = 120, q_nk = ?,
        /// uf_value = NULL, cf_value = 0.5, ...".
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string cmdText = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            cmdText = "UPDATE worksheet_2G2b SET ";
            if (row["quantity"] == DBNull.Value)
                cmdText += "quantity = NULL, ";
            else
                cmdText += "quantity = " + Utilities.ToCultureInvariantString(row["quantity"]) + ", ";


            cmdText += "q_nk = ?, ";
            // q_nk is always bound as a parameter, even when the cell holds DBNull, because
            // ToString then yields an empty string.
            AddParameter(cmd, row["q_nk"].ToString());

            if (row["uf_value"] == DBNull.Value)
                cmdText += "uf_value = NULL, ";
            else
                cmdText += "uf_value = " + Utilities.ToCultureInvariantString(row["uf_value"]) + ", ";

            if (row["cf_value"] == DBNull.Value)
                cmdText += "cf_value = NULL, ";
            else
                cmdText += "cf_value = " + Utilities.ToCultureInvariantString(row["cf_value"]) + ", ";

            if (row["ef_value"] == DBNull.Value)
                cmdText += "ef_value = NULL, ";
            else
                cmdText += "ef_value = " + Utilities.ToCultureInvariantString(row["ef_value"]) + ", ";

            cmdText += "e_nk = ?, ";
            AddParameter(cmd, row["e_nk"].ToString());

            if (row["documentation"] == DBNull.Value)
                cmdText += "documentation = NULL ";
            else
            {
                cmdText += "documentation = ? ";
                // Apostrophes are stored as backticks, so text entered as don't is saved and shown
                // back as don`t.
                AddParameter(cmd, row["documentation"].ToString().Replace("'", "`"));
            }

            // record_id was loaded by FillWorksheetData and selects exactly the one row being
            // edited.
            cmdText += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = cmdText;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deleting a row in the grid has no effect on the database, so the seeded rows always
        /// remain.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        { }


        /// <summary>
        /// Initializes an EfTable tailored to this worksheet.
        /// </summary>
        /// <param name="efTable">EfTable instance to be overridden.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn myDataColumn = null;

            // Every key column rejects nulls. Only ef_value and remark may be empty.
            myDataColumn = new DataColumn("ipcc_code", Type.GetType("System.String"));
            myDataColumn.AllowDBNull = false;
            efTable.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn("gas_id", Type.GetType("System.Int16"));
            myDataColumn.AllowDBNull = false;
            efTable.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn("process_type_id", Type.GetType("System.Int32"));
            myDataColumn.AllowDBNull = false;
            efTable.Columns.Add(myDataColumn);

            // Holds the single letter 'U', 'C' or 'E' assigned in fillEFTable. It tells which
            // default table a value came from.
            myDataColumn = new DataColumn("factor_type", Type.GetType("System.Char"));
            myDataColumn.AllowDBNull = false;
            efTable.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
            myDataColumn.AllowDBNull = true;
            efTable.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn("remark", Type.GetType("System.String"));
            myDataColumn.AllowDBNull = true;
            efTable.Columns.Add(myDataColumn);
        }

        /// <summary>
        /// Fills the EfTable tailored to this worksheet with the data from the database.
        /// </summary>
        /// <param name="efTable">EfTable instance to be overridden.</param>
        /// <param name="param">A CrateEFParams structure with the params required.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            string cmdText = string.Empty;
            // The three default tables are merged, each tagged with its own factor_type, and each
            // branch is filtered by the same IPCC code and gas. Because the tag differs per
            // branch, UNION can only merge duplicate rows that come from the same table.
            cmdText = string.Format(@"    SELECT ipcc_code, gas_id, ws_row_legend_id, 'U' AS factor_type, ef_value, remark
                                        FROM default_uf_2G2b
                                        WHERE ipcc_code = '{0}'
                                        AND gas_id = {1}
                                    UNION
                                        SELECT ipcc_code, gas_id, ws_row_legend_id, 'C' AS factor_type,  ef_value, remark
                                        FROM default_cf_2G2b
                                        WHERE ipcc_code = '{0}'
                                        AND gas_id = {1}
                                    UNION
                                        SELECT ipcc_code, gas_id, ws_row_legend_id, 'E' AS factor_type,  ef_value, remark
                                        FROM default_ef_2G2b
                                        WHERE ipcc_code = '{0}'
                                        AND gas_id = {1}",
                                        param.IpccCode, param.GasId);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            // The table is cleared before reading, so the defaults for the new IPCC code and gas
            // replace the earlier ones.
            efTable.Clear();

            this.CmdExecutor.executeReader(cmd, data =>
            {
                DataRow dr = efTable.NewRow();
                dr["ipcc_code"] = data["ipcc_code"];
                dr["gas_id"] = data["gas_id"];
                dr["process_type_id"] = data["ws_row_legend_id"];
                dr["factor_type"] = data["factor_type"];
                dr["ef_value"] = data["ef_value"];
                dr["remark"] = data["remark"];
                efTable.Rows.Add(dr);
            });
        }

        /// <summary>
        /// For each row this computes quantity × uf × cf × ef, reading a NULL quantity, cf or ef as
        /// 0, so such a row adds nothing. A NULL uf counts as 0 on row legend 10 but as 1 on any
        /// other legend. With quantity 100, cf 0.8, ef 0.1 and uf NULL, a non-10 row gives 8 and a
        /// legend 10 row gives 0.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String cmdText = String.Empty;
            Emission em = null;

            cmdText = "SELECT SUM(IIF(IsNull(ws.quantity), 0, ws.quantity) * ";
            cmdText += "IIF(ws.ws_row_legend_id = 10, ";
            cmdText += "  IIF(IsNull(ws.uf_value), 0, ws.uf_value), ";
            cmdText += "  IIF(IsNull(ws.uf_value), 1, ws.uf_value)) * ";
            cmdText += "IIF(IsNull(ws.cf_value), 0, ws.cf_value) * ";
            cmdText += "IIF(IsNull(ws.ef_value), 0, ws.ef_value)) AS emissions, g_ass.em_unit_id, ws.e_nk AS e_nk ";
            // Rows are matched by inventory year rather than by inventory id, so every inventory
            // that has this year contributes.
            cmdText += "FROM (worksheet_2G2b ws INNER JOIN inventory i ON ws.inventory_id = i.inventory_id) ";
            // The join to ipcc_gas_ass supplies em_unit_id and limits the result to gas
            // associations registered for this worksheet.
            cmdText += "INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id ";
            cmdText += String.Format("WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND ws.gas_id = {2} AND g_ass.worksheet = '{3}' ",
                inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName);
            // There is one result row per combination of emission unit and e_nk, and each result
            // row is folded into em with +=.
            cmdText += "GROUP BY g_ass.em_unit_id, ws.e_nk";

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd, data =>
            {
                em += new Emission(gasId, data);
            });

            // When no rows match, em is still null, and a zero emission in Gg is returned instead.
            return em ?? new Emission(gasId, 0d, "Gg");
        }

        /// <summary>
        /// ComputeEmissions runs once for each gas in the list. Group 5 with the 96 mapping sends
        /// gas 61 to em_pfc_cf4 and gas 62 to em_pfc_c2f6, both added in Gg, and sends other gases
        /// to em_pfc_other. Without the 96 mapping, group 5 goes to em_pfc and group 7 goes to
        /// em_sf6. Other groups leave columnName empty and are added only if the table has a column
        /// by that name.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // determine gasses to add with the following heuristics:
            // iterate through all F-gasses, check if they match the mapping, and if they do:
            // - if 96 mapping, use column_name assigned
            // - otherwise, use "corresponding" column for F gaz.

            List<short> fGazIdItemList = new List<short>() { 72, 61, 62, 63, 64, 65, 66, 67 };
            foreach (short gasId in fGazIdItemList)
            {
                string columnName = "";
                bool addGg = true;
                Gas gas = Managers.MngGas.GetItem(gasId);
                switch (gas.GroupId)
                {
                    // PFC
                    case 5:
                        if (ipccAggList.Is96Mapping)
                        {
                            switch (gas.Id)
                            {
                                case 61: columnName = "em_pfc_cf4"; addGg = false; break;
                                case 62: columnName = "em_pfc_c2f6"; addGg = false; break;
                                default: columnName = "em_pfc_other"; break;
                            }
                        }
                        else
                            columnName = "em_pfc";
                        break;
                    case 7:
                        columnName = "em_sf6";
                        // addGg is true only without the 96 mapping. So with the 96 mapping, SF6
                        // goes to em_sf6 in plain Gg, and otherwise it takes the CO2-equivalent
                        // path.
                        addGg = !ipccAggList.Is96Mapping;
                        break;
                    default: break;
                }

                // if the column exists
                if (row.Table.Columns.Contains(columnName))
                {
                    // When addGg is true, a gas with a GWP value is added in Gg CO2 equivalent. A
                    // gas without one goes to em_ohg2 in Gg, and only when the 96 mapping is off.
                    // The target column must already hold a double, because the cast does not
                    // accept DBNull.
                    if (addGg)
                    {
                        if (ShrItems.GwpType.HasGwpValue(gas.Id))
                            row[columnName] = (double)row[columnName] 
                                + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGgCO2Equivalent(gas.Id).Value;
                        else if (!ipccAggList.Is96Mapping)
                            row["em_ohg2"] = (double)row["em_ohg2"]
                                + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
                    }
                    else
                    {
                        // This path is used for gases 61 and 62 under the 96 mapping, and for SF6
                        // under that mapping. It adds the plain Gg total.
                        row[columnName] = (double)row[columnName] + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
                    }
                }

            }
        }

        /// <summary>
        /// Returns one Activity for each worksheet row with this IPCC code in any inventory of the
        /// given year. The description comes from row_legend by comparing ws_row_legend_id directly
        /// with row_legend.ID, and the activity unit comes from ipcc_worksheet_ass.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            List<Activity> actList = new List<Activity>();

            String cmdText = "SELECT dt.description AS description, ws.quantity AS activity, ";
            cmdText += "ipccws.activity_unit_id, ws.q_nk AS a_nk ";
            cmdText += "FROM " + this.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i, ";
            cmdText += "row_legend dt ";
            cmdText += "WHERE ";
            cmdText += "dt.ID = ws.ws_row_legend_id AND ";
            cmdText += "ws.inventory_id = i.inventory_id AND ";
            cmdText += "i.year = " + inventoryYear.ToString() + " AND ";
            cmdText += "ipccws.worksheet = '" + this.WorksheetName + "' AND ";
            cmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            cmdText += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd, data =>
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        /// <summary>
        /// Adds no rows, so this worksheet contributes nothing to the uncertainty analysis table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
            short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Writes one record/worksheet2G2b element for each row of the current inventory and the
        /// given IPCC code. A null number or null documentation is marked with the schema-instance
        /// nil attribute instead of empty text, while the notation keys are always written as text.
        /// SaveXmlRecord reads these elements forward in exactly this order, so changing the order
        /// here would make the import skip elements.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            XmlElement xmlRecordElement, xmlElement, xmlDataElement;
            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";


            String cmdText = "SELECT gas_id, ws_row_legend_id, quantity, q_nk, uf_value, cf_value, ef_value, e_nk, documentation ";
            cmdText += "FROM worksheet_2G2b WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G2b");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("rowLegendId");
                xmlDataElement.InnerText = rd["ws_row_legend_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("quantity");
                if (rd["quantity"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["quantity"]);
                }
                else
                {
                    // SaveXmlRecord looks this attribute up as "xsi:nil", so the import depends on
                    // the namespace being written with the xsi prefix.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("useFactor");
                if (rd["uf_value"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["uf_value"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chargeFactor");
                if (rd["cf_value"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_value"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                if (rd["ef_value"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Both notation keys are written even when empty, because they are stored as
                // strings and are never null in the worksheet rows seeded here.
                xmlDataElement.InnerText = rd["q_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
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

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one record forward-only, so the ReadToFollowing calls must stay in the export
        /// order. A record whose IPCC code is not in ipccList is skipped before anything else is
        /// read. For an accepted record, handleIpccCode runs first and then an UPDATE matches an
        /// existing row by inventory, IPCC code, gas and row legend; no row is inserted, so a
        /// record without a matching row changes nothing.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {

            DbCommand cmd = CmdFactory.getDbCommand();
            String cmdText, worksheetIpccCode, worksheetGasId, worksheetLegId;
            String worksheetQuantity, worksheetUF, worksheetCF, worksheetEF, worksheetQNK, worksheetENK, worksheetDocumentation;

            //First Read the Safe unshifted variables...
            xmlRecord.ReadToFollowing("ipccCode");
            worksheetIpccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(worksheetIpccCode)) { return; }
            handleIpccCode(worksheetIpccCode);

            xmlRecord.ReadToFollowing("gasId");
            // Identifiers also pass through ToSqlNumber, so a value that does not parse becomes
            // "gas_id = NULL", which no row satisfies.
            worksheetGasId = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("rowLegendId");
            worksheetLegId = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("quantity");
            // When the element is nil its text is not read, and the next ReadToFollowing simply
            // moves past it.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            { worksheetQuantity = "NULL"; }
            else
            { worksheetQuantity = ToSqlNumber(xmlRecord.ReadString()); }

            xmlRecord.ReadToFollowing("useFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            { worksheetUF = "NULL"; }
            else
            { worksheetUF = ToSqlNumber(xmlRecord.ReadString()); }

            xmlRecord.ReadToFollowing("chargeFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            { worksheetCF = "NULL"; }
            else
            { worksheetCF = ToSqlNumber(xmlRecord.ReadString()); }


            xmlRecord.ReadToFollowing("emissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            { worksheetEF = "NULL"; }
            else
            { worksheetEF = ToSqlNumber(xmlRecord.ReadString()); }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are read as plain strings and later bound as parameters, so they never
            // pass through ToSqlNumber.
            worksheetQNK = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("emNotationKey");
            worksheetENK = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            { worksheetDocumentation = null; }
            else
            { worksheetDocumentation = xmlRecord.ReadString(); }



            cmdText = "UPDATE " + this.WorksheetName + " SET ";
            cmdText += "quantity = " + worksheetQuantity + ", ";
            cmdText += "uf_value = " + worksheetUF + ", ";
            cmdText += "cf_value = " + worksheetCF + ", ";
            cmdText += "ef_value = " + worksheetEF + ", ";
            // Parameters are bound in placeholder order: q_nk, e_nk, documentation when present,
            // and then the IPCC code in the WHERE clause.
            cmdText += "q_nk = ?, ";
            AddParameter(cmd, worksheetQNK);
            cmdText += "e_nk = ?, ";
            AddParameter(cmd, worksheetENK);
            if (worksheetDocumentation == null)
                cmdText += "documentation = NULL ";
            else
            {
                cmdText += "documentation = ? ";
                AddParameter(cmd, worksheetDocumentation);
            }
            cmdText += "WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = ? AND ";
            AddParameter(cmd, worksheetIpccCode);
            cmdText += "gas_id = " + worksheetGasId + " AND ";
            cmdText += "ws_row_legend_id = " + worksheetLegId;

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Resets every value column of the matching rows but keeps the rows themselves, so their
        /// record_ids and row legends survive. The result matches the state of freshly initialized
        /// rows.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            String cmdText = "UPDATE " + this.WorksheetName + " SET ";
            cmdText += "quantity = NULL, ";
            cmdText += "uf_value = NULL, ";
            cmdText += "cf_value = NULL, ";
            cmdText += "ef_value = NULL, ";
            cmdText += "q_nk = '', ";
            cmdText += "e_nk = '', ";
            cmdText += "documentation = NULL ";
            cmdText += "WHERE ";
            cmdText += "inventory_id = " + inventoryId + " AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Updates a cell based on the underlying db record. 
        /// </summary>
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            // Disable uf_value isEditable if ws_row_legend_id != 10
            if (SelectedParameter.DbColumnName == "uf_value")
            {
                // This pairs with the emission formula, where only legend 10 reads a null uf as 0;
                // on other legends uf counts as 1 when empty. The cast assumes the reader returns
                // ws_row_legend_id as Int32.
                if ((int)rd["ws_row_legend_id"] != 10)
                {
                    tsCell.IsEditable = false;
                }
            }
        }

        #endregion //Abstract Class Implementations

        /// <summary>
        /// Uses the same product and null handling as ComputeEmissions but also groups by row
        /// legend, returning one Emission per legend, unit and e_nk. When no rows match, an empty
        /// list is returned rather than a zero emission.
        /// </summary>
        public IList<Emission> GetEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String cmdText = String.Empty;
            Emission em = null;

            cmdText = "SELECT SUM(IIF(IsNull(ws.quantity), 0, ws.quantity) * ";
            cmdText += "IIF(ws.ws_row_legend_id = 10, ";
            cmdText += "  IIF(IsNull(ws.uf_value), 0, ws.uf_value), ";
            cmdText += "  IIF(IsNull(ws.uf_value), 1, ws.uf_value)) * ";
            cmdText += "IIF(IsNull(ws.cf_value), 0, ws.cf_value) * ";
            cmdText += "IIF(IsNull(ws.ef_value), 0, ws.ef_value)) AS emissions, ws.ws_row_legend_id AS categoryExt, g_ass.em_unit_id, ws.e_nk AS e_nk ";
            cmdText += "FROM (worksheet_2G2b ws INNER JOIN inventory i ON ws.inventory_id = i.inventory_id) ";
            cmdText += "INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id ";
            cmdText += String.Format("WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND ws.gas_id = {2} AND g_ass.worksheet = '{3}' ",
                inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName);
            cmdText += "GROUP BY ws.ws_row_legend_id, g_ass.em_unit_id, ws.e_nk";

            cmd.CommandText = cmdText;
            IList<Emission> emList = new List<Emission>();
            CmdExecutor.executeReader(cmd, data =>
            {
                em = new Emission(gasId, data);
                // Legend 10 results are tagged 'U' and every other legend is tagged 'I', so
                // callers can tell the two kinds of row apart.
                em.Tag = (int)data["categoryExt"] == 10 ? 'U' : 'I';
                emList.Add(em);
            });
            return emList;
        }

        #region "private" properties 

        private string ProcessDescription
        {
            get
            {
                // The caption for the process type identifier, taken from the translated text
                // table.
                return getText(460);
            }
        }


        private string Activity
        {
            get
            {
                // Gives the activity caption as "label (unit)", built from two translated texts.
                return String.Format("{0} ({1})", getText(455), getText(459));
            }
        }
        private string UseFactor
        {
            get
            {
                return String.Format("{0} ({1})", getText(456), getText(162));
            }
        }
        private string ChargeFactor
        {
            get
            {
                // The placeholders are deliberately out of argument order: text 457 comes first,
                // then "kg", then text 247 as {2}, and text 458 as {1} after the slash.
                return String.Format("{0} (kg {2}/{1})", getText(457), getText(458), getText(247));
            }
        }
        private string EmissionFactor
        {
            get
            {
                return String.Format("{0} ({1})", getText(220), getText(162));
            }
        }

        /// <summary>
        /// Appends an unnamed positional parameter, so the call order must match the order of the ?
        /// placeholders. A null value is turned into DBNull.Value.
        /// </summary>
        private static void AddParameter(DbCommand cmd, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.Value = value ?? (object)DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Parses with the invariant culture and Float style, so a leading sign, a decimal point
        /// and an exponent are accepted but grouping separators are not. The "R" format gives text
        /// that parses back to the same double. "1.5e3" becomes "1500", while "1,5" or an empty
        /// string become "NULL".
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        #endregion
    }
}
