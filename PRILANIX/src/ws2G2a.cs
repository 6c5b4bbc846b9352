/*
 * Stores, edits, exports and totals a worksheet whose rows pair a gas with an activity quantity
 * and an emission factor, kept in table worksheet_2G2a per inventory and IPCC code. Setting up an
 * inventory seeds one empty row per gas, and copying clones the rows and the worksheet remark into
 * another inventory. InitializeIpccDataTable builds the grid layout that FillWorksheetData,
 * AddRow, ModifyRow and DeleteRow then read and write by column name, so those column names must
 * stay in step. Emissions are computed in SQL as the sum of quantity times emission factor, with
 * NULL counted as zero, and AddEmissions sends each gas's result to a summary column. XML export
 * writes elements in a fixed order, and import reads them back in that same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using Spirit.TranslationManager;

namespace PRILANIX
{
    internal class ws2G2a : AWorksheet
    {
        private ITranslator Translator = Program.Translator;
        public ws2G2a(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #region AWorksheet implementation
        #region Properties

        /// <summary>
        /// Column heading for the quantity column, built from two translated texts as "text (text)"
        /// and passed to the activity parameter in InitializeIpccDataTable.
        /// </summary>
        private string Activity
        {
            get { return string.Format("{0} ({1})", getText(449), getText(450)); }
        }
        /// <summary>
        /// Column heading for the emission factor column; the unit part is fixed as kg of gas per a
        /// translated activity unit text.
        /// </summary>
        private string EmissionFactor
        {
            get { return string.Format("{0} (kg Gas / {1})", getText(220), getText(451)); }
        }
        #endregion /Properties

        #region Inventory
        /// <summary>
        /// Seeds one row for each gas in the list below (nine in all) for the new inventory under
        /// the 2.G.2.a code. Quantity and emission factor are NULL and both notation keys are empty
        /// strings, so the grid opens with a blank line per gas. One command object is reused, and
        /// its CommandText is replaced on each pass.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            /// initialize worksheet data for the inventory
            DbCommand addNewDataCmd = CmdFactory.getDbCommand();
            string addNewDataQueryString = string.Empty;

            List<short> allGasId = new List<short>()
                {
                    (short)Gas.ID.SF6, 
                    (short)Gas.ID.CH4, 
                    (short)Gas.ID.PFC_CF4, 
                    (short)Gas.ID.PFC_C2F6, 
                    (short)Gas.ID.PFC_C3F8, 
                    (short)Gas.ID.PFC_C4F10, 
                    (short)Gas.ID.PFC_cC4F8, 
                    (short)Gas.ID.PFC_C5F12, 
                    (short)Gas.ID.PFC_C6F14};

            foreach (short gasId in allGasId)
            {
                addNewDataQueryString = "INSERT INTO worksheet_2G2a (inventory_id, ipcc_code, gas_id, quantity, q_nk, ef_value, e_nk, documentation) ";
                addNewDataQueryString += "VALUES ( " + inventory.InventoryId.ToString() + ", '" + IPCC.IPCC_2_G_2_a + "', " + gasId.ToString() + ", NULL, '', NULL, '', NULL )";
                addNewDataCmd.CommandText = addNewDataQueryString;
                CmdExecutor.executeNonQuery(addNewDataCmd);
            }
        }



        /// <summary>
        /// Adds one activity-data uncertainty row for this worksheet and category, with lower bound
        /// -10 and upper bound 10.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand addNewUADataCmd = CmdFactory.getDbCommand();
            string addNewUADataQueryString = string.Empty;

            addNewUADataQueryString = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            addNewUADataQueryString += inventory.InventoryId.ToString() + ", '" + IPCC.IPCC_2_G_2_a + "', '" + this.WorksheetName + "', -10, 10)";
            addNewUADataCmd.CommandText = addNewUADataQueryString;
            CmdExecutor.executeNonQuery(addNewUADataCmd);
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Clones the source inventory's worksheet rows into the target inventory with INSERT ...
        /// SELECT. record_id is not in the column list, so the copies get new ids, and every other
        /// stored field is carried over unchanged.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // copy worksheet activity and emission data
            DbCommand copyDataCmd = CmdFactory.getDbCommand();
            string copyDataQueryString = string.Empty;

            // 1. copy worksheet data
            copyDataQueryString = "INSERT INTO worksheet_2G2a (inventory_id, ipcc_code, gas_id, quantity, ";
            copyDataQueryString += "q_nk, ef_value, e_nk, documentation) ";
            // select
            copyDataQueryString += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, quantity, ";
            copyDataQueryString += "q_nk, ef_value, e_nk, documentation ";
            // from
            copyDataQueryString += "FROM worksheet_2G2a WHERE ";
            // where
            copyDataQueryString += "inventory_id = " + sourceInventory.InventoryId.ToString();

            // The first statement must run before CommandText is replaced by the remark copy
            // below, because both statements share this one command.
            copyDataCmd.CommandText = copyDataQueryString;
            CmdExecutor.executeNonQuery(copyDataCmd);

            // 2. copy worksheet remark
            copyDataQueryString = "INSERT INTO worksheet_remark (inventory_id, worksheet, ipcc_code, remark) ";
            // select
            copyDataQueryString += "SELECT " + targetInventory.InventoryId.ToString() + ", worksheet, ";
            // The remark copy is limited to this worksheet's name and the 2.G.2.a code, so remarks
            // stored for other worksheets of the source inventory are not copied.
            copyDataQueryString += "ipcc_code, remark ";
            // from
            copyDataQueryString += "FROM worksheet_remark WHERE ";
            // where
            copyDataQueryString += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
            copyDataQueryString += "worksheet = '" + WorksheetName + "' AND ";
            copyDataQueryString += "ipcc_code = '" + IPCC.IPCC_2_G_2_a + "'";

            copyDataCmd.CommandText = copyDataQueryString;
            CmdExecutor.executeNonQuery(copyDataCmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch: rows and columns are cleared, and the row
        /// identifier and parameter list are reset before columns are added. The order in which
        /// Parameters is filled matters, because the link made below refers to it by index.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();

            ipccDataTable.Columns.Clear();
            DataColumn ipccColumn = null;

            // Rows are identified by the gas_id column alone, registered just below, so each gas
            // is one series within the table.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // INITIALIZE HIDDEN COLUMN

            ipccColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            // Hidden key column; it stays null for new rows until AddRow writes back the id the
            // database assigned.
            ipccColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(ipccColumn);

            ipccColumn = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            ipccColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(ipccColumn);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccColumn, "Gas"));

            ipccColumn = new DataColumn("quantity", System.Type.GetType("System.Int16"));
            ipccColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(ipccColumn);
            // Activity parameter; its last argument names q_nk as the notation-key column that
            // goes with the quantity.
            Parameters.Add(
                new TimeseriesParameter<short?, int>(
                    ipccColumn,
                    Activity,
                    ParameterType.ActivityData,
                    "q_nk"));

            ipccColumn = new DataColumn("q_nk", System.Type.GetType("System.String"));
            ipccColumn.AllowDBNull = true;
            ipccColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(ipccColumn);

            ipccColumn = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            ipccColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(ipccColumn);
            // Emission factor parameter, paired with the e_nk notation-key column.
            Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    ipccColumn,
                    EmissionFactor,
                    ParameterType.EmissionFactor,
                    "e_nk"));
            // Parameters was cleared above, so index 0 is the quantity parameter and index 1 is
            // the emission factor parameter. Adding parameters in a different order would make
            // this link point at the wrong one.
            Parameters[1].ParentParameter = Parameters[0];

            ipccColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            ipccColumn.AllowDBNull = true;
            ipccColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(ipccColumn);

            ipccColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            ipccColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(ipccColumn);

        }

        /// <summary>
        /// Loads the rows of the current inventory and the current IPCC category into the grid. The
        /// table is cleared first so a reload does not duplicate rows. Each column is copied by
        /// name, so these names must match those created in InitializeIpccDataTable.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            String workSheetDataQuery = String.Empty;

            workSheetDataQuery = string.Format(
                @"SELECT w.record_id, w.gas_id, 
                                           w.quantity, w.q_nk, w.ef_value, w.e_nk, w.documentation 
                                      FROM worksheet_2G2a w 
                                     WHERE w.inventory_id = {0}
                                       AND w.ipcc_code = '{1}'",
                ShrItems.CurrentInventory.InventoryId.ToString(),
                ShrItems.IpccCategory.IpccCode);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = workSheetDataQuery;
            ipccDataTable.Clear();
            CmdExecutor.executeReader(cmd, data =>
            {
                DataRow dr = ipccDataTable.NewRow();
                dr["record_id"] = data["record_id"];
                dr["gas_id"] = data["gas_id"];
                dr["quantity"] = data["quantity"];
                dr["q_nk"] = data["q_nk"];
                dr["ef_value"] = data["ef_value"];
                dr["e_nk"] = data["e_nk"];
                dr["documentation"] = data["documentation"];

                ipccDataTable.Rows.Add(dr);
            });
        }

        /// <summary>
        /// Inserts a new grid row. Numbers go into the SQL text in culture-invariant form, or as
        /// NULL, while the three text fields use positional "?" parameters. Because those
        /// parameters are positional, the AddTextParameter calls must follow the same order as the
        /// "?" marks: q_nk, e_nk, documentation.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string addCmdString = string.Empty;
            DbCommand addCmd = CmdFactory.getDbCommand();

            addCmdString = "INSERT INTO worksheet_2G2a (inventory_id, ipcc_code, gas_id, ";
            addCmdString += "quantity, q_nk, ef_value, e_nk, documentation) VALUES (";
            addCmdString += ShrItems.CurrentInventory.InventoryId + ", ";
            addCmdString += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            addCmdString += row["gas_id"] + ", ";
            // activity
            if (row["quantity"] == DBNull.Value)
            {
                addCmdString += "NULL, ";
            }
            else
            {
                addCmdString += Utilities.ToCultureInvariantString(row["quantity"]) + ", ";
            }
            addCmdString += "?, ";
            // ToString turns a DBNull notation key into an empty string, so this column is written
            // as "" and never as NULL.
            AddTextParameter(addCmd, row["q_nk"].ToString());
            // emission factor
            if (row["ef_value"] == DBNull.Value)
            {
                addCmdString += "NULL, ";
            }
            else
            {
                addCmdString += Utilities.ToCultureInvariantString(row["ef_value"]) + ", ";
            }
            addCmdString += "?, ";
            AddTextParameter(addCmd, row["e_nk"].ToString());
            // documentation
            addCmdString += "?)";
            // documentation is passed as the raw object, so a DBNull value stays NULL in the
            // database instead of becoming "".
            AddTextParameter(addCmd, row["documentation"]);

            addCmd.CommandText = addCmdString;
            CmdExecutor.executeNonQuery(addCmd);

            // get record_id of the inserted row to update row["record_id"]
            addCmd.Parameters.Clear();
            addCmdString = "SELECT @@Identity";
            addCmd.CommandText = addCmdString;
            // Stores the id the database just assigned in the row, so that later ModifyRow and
            // DeleteRow calls can find the record by record_id.
            row["record_id"] = (int)CmdExecutor.executeScalar(addCmd);
        }

        /// <summary>
        /// Updates every editable column of the record named by record_id, using the same
        /// number-or-NULL and positional-parameter pattern as AddRow. The parameter order q_nk,
        /// e_nk, documentation must match the "?" marks in the SET list.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string modCmdString = string.Empty;
            DbCommand modCmd = CmdFactory.getDbCommand();


            modCmdString = "UPDATE worksheet_2G2a SET ";
            modCmdString += "gas_id = " + row["gas_id"].ToString() + ", ";
            // activity data
            if (row["quantity"] == DBNull.Value)
            {
                modCmdString += "quantity = NULL, ";
            }
            else
            {
                modCmdString += "quantity = " + Utilities.ToCultureInvariantString(row["quantity"]) + ", ";
            }
            modCmdString += "q_nk = ?, ";
            AddTextParameter(modCmd, row["q_nk"].ToString());
            // emission factor
            if (row["ef_value"] == DBNull.Value)
            {
                modCmdString += "ef_value = NULL, ";
            }
            else
            {
                modCmdString += "ef_value = " + Utilities.ToCultureInvariantString(row["ef_value"]) + ", ";
            }
            modCmdString += "e_nk = ?, ";
            AddTextParameter(modCmd, row["e_nk"].ToString());
            // documentation
            modCmdString += "documentation = ? ";
            AddTextParameter(modCmd, row["documentation"]);
            modCmdString += "WHERE record_id = " + row["record_id"].ToString();

            modCmd.CommandText = modCmdString;
            CmdExecutor.executeNonQuery(modCmd);
        }

        /// <summary>
        /// Reads record_id from the Original version because a deleted DataRow's current values can
        /// no longer be read. Rows that never got a record_id have nothing in the table to delete.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string delCmdString = string.Empty;
            DbCommand delCmd = CmdFactory.getDbCommand();

            delCmdString = "DELETE FROM worksheet_2G2a WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            delCmd.CommandText = delCmdString;
            CmdExecutor.executeNonQuery(delCmd);
        }

        /// <summary>
        /// Adds an unnamed parameter, so only the order of the calls links it to a "?" mark; a null
        /// value is stored as DBNull.Value.
        /// </summary>
        private static void AddTextParameter(DbCommand cmd, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }
        #endregion

        #region EF_Table
        /// <summary>
        /// Defines the four columns of the default emission factor lookup table; the table is
        /// cleared of rows and columns first.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();

            efTable.Columns.Clear();

            DataColumn efColumn = null;

            // IPCC code
            efColumn = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            efColumn.AllowDBNull = false; // IPCC code is a primary key
            efTable.Columns.Add(efColumn);

            // gas ID
            efColumn = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            efColumn.AllowDBNull = false; // gas ID is a primary key
            efTable.Columns.Add(efColumn);

            // emission factor value
            efColumn = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            efColumn.AllowDBNull = true;
            efTable.Columns.Add(efColumn);

            // remark
            efColumn = new DataColumn("remark", System.Type.GetType("System.String"));
            efColumn.AllowDBNull = true;
            efTable.Columns.Add(efColumn);
        }

        /// <summary>
        /// Fills the lookup table with default factors from default_ef_2G2a that match both the
        /// IPCC code and the gas id in param. The table is cleared before reading, so it holds only
        /// the matches of this call.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            string fillEFTableQueryString = string.Empty;
            fillEFTableQueryString = string.Format(@"SELECT ipcc_code, gas_id, ef_value, remark
                                      FROM default_ef_2G2a
                                     WHERE ipcc_code = '{0}'
                                       AND gas_id = {1}",
                                       param.IpccCode,
                                       param.GasId);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = fillEFTableQueryString;
            efTable.Clear();
            CmdExecutor.executeReader(cmd, data =>
            {
                DataRow dr = efTable.NewRow();
                dr["ipcc_code"] = data["ipcc_code"];
                dr["gas_id"] = data["gas_id"];
                dr["ef_value"] = data["ef_value"];
                dr["remark"] = data["remark"];
                
                efTable.Rows.Add(dr);
            });
        }
        #endregion

        /// <summary>
        /// Totals emissions for one gas across every inventory of the given year and the given IPCC
        /// codes. In SQL, NULL quantity or factor counts as 0, so quantity 100 with factor 0.5 adds
        /// 50 and a row with a missing factor adds 0. Results are grouped by emission unit and
        /// emission notation key, and each result row is combined into em.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand emissionCmd = CmdFactory.getDbCommand();
            string emissionQueryString = string.Empty;
            Emission em = null;

            emissionQueryString = string.Format(@" SELECT SUM(IIF(IsNull(ws.quantity), 0, ws.quantity) * IIF(IsNull(ws.ef_value), 0, ws.ef_value)) AS emissions,
                                       g_ass.em_unit_id, ws.e_nk AS e_nk
                                       FROM (worksheet_2G2a ws INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
                                       INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id
                                       WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND ws.gas_id = {2} AND g_ass.worksheet='worksheet_2G2a'
                                       GROUP BY g_ass.em_unit_id, ws.e_nk", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId);
            emissionCmd.CommandText = emissionQueryString;
            CmdExecutor.executeReader(emissionCmd, data =>
            {
                em += new Emission(gasId, data);
            });

            // When the query returns no rows, a zero emission in Gg is returned, so callers never
            // get null.
            return (em == null ? new Emission(gasId, 0, "Gg") : em);
        }

        /// <summary>
        /// Adds this worksheet's emissions for one year to the summary row's gas columns. CH4 is
        /// not in the list below, so its rows add nothing here. For example, under the 96 mapping
        /// CF4 goes to em_pfc_cf4 in Gg, while C3F8 goes to em_pfc_other as a CO2 equivalent if a
        /// GWP exists. Otherwise every PFC goes to em_pfc.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            List<short> allGasId = new List<short>()
                {
                    (short)Gas.ID.SF6, 
                    (short)Gas.ID.PFC_CF4, 
                    (short)Gas.ID.PFC_C2F6, 
                    (short)Gas.ID.PFC_C3F8, 
                    (short)Gas.ID.PFC_C4F10, 
                    (short)Gas.ID.PFC_cC4F8, 
                    (short)Gas.ID.PFC_C5F12, 
                    (short)Gas.ID.PFC_C6F14};
            string columnName;
            bool isGwp;
            Gas gas;

            foreach (short gasId in allGasId)
            {
                // Reset on each pass; a gas whose group matches neither case keeps an empty column
                // name.
                columnName = "";
                isGwp = true;
                gas = Managers.MngGas.GetItem(gasId);

                switch (gas.GroupId)
                {
                    case (short)Gas.GroupID.PFCsCO2:
                        // Under the 96 mapping, CF4 and C2F6 get their own columns in plain Gg
                        // (isGwp false). The other PFCs share em_pfc_other and are converted to
                        // CO2 equivalent.
                        if (ipccAggList.Is96Mapping)
                        {
                            if (gas.Id == (short)Gas.ID.PFC_CF4)
                            {
                                columnName = "em_pfc_cf4";
                                isGwp = false;
                            }
                            else if (gas.Id == (short)Gas.ID.PFC_C2F6)
                            {
                                columnName = "em_pfc_c2f6";
                                isGwp = false;
                            }
                            else
                            {
                                columnName = "em_pfc_other";
                            }
                        }
                        else
                        {
                            columnName = "em_pfc";
                        }
                        break;
                    case (short)Gas.GroupID.SF6:
                        columnName = "em_sf6";
                        // SF6 is reported in plain Gg under the 96 mapping and as CO2 equivalent
                        // otherwise.
                        isGwp = !ipccAggList.Is96Mapping;
                        break;
                }
                // Gases whose column is not in the summary table are skipped.
                if (row.Table.Columns.Contains(columnName))
                {
                    if (isGwp)
                    {
                        // Adding needs a GWP value for the gas; when there is none, the amount
                        // goes to em_ohg2 in Gg, but only outside the 96 mapping. Under the 96
                        // mapping it is not added anywhere.
                        if (ShrItems.GwpType.HasGwpValue(gas.Id))
                        {
                            // Each add reads the current cell as a double, so the column must
                            // already hold a number and not DBNull.
                            row[columnName] =
                                (double)row[columnName] +
                                ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGgCO2Equivalent(gas.Id).Value;
                        }
                        // add whatever is N/A is em_ohg2
                        else if (!ipccAggList.Is96Mapping)
                        {
                            row["em_ohg2"] =
                                (double)row["em_ohg2"] +
                                ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
                        }
                    }
                    else
                    {
                        row[columnName] =
                            (double)row[columnName] +
                            ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns one Activity per worksheet row for the given year and IPCC code, each with a
        /// fixed description text, the stored quantity, the unit from the worksheet association and
        /// the quantity notation key. The rows are not filtered by gas, so every gas's row is
        /// returned.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand actCmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            string actCmdString = "SELECT 'National AWACS Fleet' AS description, ws.quantity AS activity, ";
            actCmdString += "ipccws.activity_unit_id, ws.q_nk AS a_nk ";
            actCmdString += "FROM " + this.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            actCmdString += "WHERE ";
            actCmdString += "ws.inventory_id = i.inventory_id AND ";
            actCmdString += "i.year = " + inventoryYear.ToString() + " AND ";
            actCmdString += "ipccws.worksheet = '" + this.WorksheetName + "' AND ";
            actCmdString += "ipccws.ipcc_code = ws.ipcc_code AND ";
            actCmdString += "ws.ipcc_code = '" + ipccCode + "'";
            actCmd.CommandText = actCmdString;

            CmdExecutor.executeReader(actCmd, data =>
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        #region Uncertainty
        #region Analysis
        /// <summary>
        /// Factory used by fillRow to create result rows in the caller's table schema.
        /// </summary>
        delegate DataRow dlgNewRow();
        /// <summary>
        /// Builds one uncertainty row per gas from CO2-equivalent emissions for the base year and
        /// year T. The query is ordered by IPCC code, gas and year, so all records for a gas arrive
        /// together, and a new row is started only when the gas id changes. Starting gasId at -1
        /// makes the first record always start a row.
        /// </summary>
        void fillRow(DataRowCollection rows, short yearBase, short yearT, string ipccCode, dlgNewRow newRow)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string queryString = string.Empty;
            // CO2EqEm is the sum of quantity times factor, with NULL as 0, multiplied by the unit
            // factor and the GWP of the current GWP type. Only the two requested years are read.
            queryString = string.Format(@"SELECT i.[year], cq.ipcc_code, cq.ipcc_name, cq.ipcc_ord, cq.gas_id, cq.formulae, cq.unit_factor, cq.gwp_value, 
                                           SUM(IIF(IsNull(ws.quantity), 0, ws.quantity) * IIF(IsNull(ws.ef_value), 0, ws.ef_value)) 
                                           * cq.unit_factor * cq.gwp_value AS CO2EqEm
                                    FROM ((worksheet_2G2a ws 
                                               INNER JOIN convert_query cq ON ws.ipcc_code = cq.ipcc_code AND ws.gas_id = cq.gas_id) 
                                               INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
                                    WHERE (cq.ipcc_code = '{0}') AND (cq.gwp_type_id = {1}) AND (i.[year] IN ({2}))
                                    GROUP BY cq.ipcc_code, cq.ipcc_name, cq.ipcc_ord, cq.gas_id, cq.formulae, cq.unit_factor, cq.gwp_value, i.[year]
                                    ORDER BY cq.ipcc_code, cq.gas_id, i.[year]",
                ipccCode, ShrItems.GwpType.GwpTypeId, string.Format("{0}, {1}", yearT, yearBase));
            cmd.CommandText = queryString;

            // ... each unique gasId in this worksheet
            DataRow dr = null;
            short gasId = -1;
            CmdExecutor.executeReader(cmd, data =>
            {
                if (gasId != Convert.ToInt16(data["gas_id"]))
                {
                    gasId = Convert.ToInt16(data["gas_id"]);
                    dr = newRow();
                    rows.Add(dr);

                    //IPCC QUERY ROW
                    dr["category"] = data["ipcc_code"] + " - " + data["ipcc_name"];
                    dr["gas_id"] = data["gas_id"];
                    dr["gas"] = data["formulae"];
                    dr["ipcc_code"] = data["ipcc_code"];
                    dr["worksheet"] = WorksheetName;
                }
                // A gas with records for both 2000 (base) and 2010 (T) fills em_base_year and
                // em_year_t on the same row. If the two years are equal, only em_base_year is set.
                if (Convert.ToInt16(data["year"]) == yearBase)
                {
                    //YEAR BASE
                    dr["em_base_year"] = data["CO2EqEm"];
                }
                else
                {
                    //YEAR T
                    dr["em_year_t"] = data["CO2EqEm"];
                };
            });
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
           short yearBase, short yearT)
        {
        }
        #endregion

        #endregion
        #region Xml method

        /// <summary>
        /// Writes one record element per worksheet row of the current inventory and the given IPCC
        /// code, each with a worksheet2G2a child. SaveXmlRecord reads the child elements in exactly
        /// this order, so the order here must not change.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;

            DbCommand readCmd = CmdFactory.getDbCommand();
            // NULL numbers and NULL documentation are marked with a nil attribute in the XML
            // Schema instance namespace, while NULL notation keys are written as empty text.
            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string readCmdString = "SELECT gas_id, quantity, ef_value, q_nk, e_nk, documentation ";
            readCmdString += "FROM worksheet_2G2a WHERE ";
            readCmdString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            readCmdString += "ipcc_code = '" + ipccCode + "'";
            readCmd.CommandText = readCmdString;

            CmdExecutor.executeReader(readCmd, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G2a");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("quantity");
                if (rd["quantity"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["quantity"]);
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
        /// Reads one exported record and inserts it into the current inventory. The reader only
        /// moves forward, so the elements are read in the order FillXmlWorksheetData writes them. A
        /// record whose IPCC code is not in ipccList is skipped before anything is inserted, and
        /// handleIpccCode is called only for accepted codes.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand saveCmd = CmdFactory.getDbCommand();
            String saveCmdString;

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode.Invoke(ipccCode);
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            // The gas id is parsed as a short and written again in invariant form, so a
            // non-numeric value throws before any insert is attempted.
            string gasId = short.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("quantity");
            string activity;
            // The nil check reads the attribute by the qualified name "xsi:nil"; an element
            // without that exact attribute is parsed as a number.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                activity = "NULL";
            }
            else
            {
                // Parsed with the invariant culture and written back with the "R" round-trip
                // format, so the value survives the text form without loss and without locale
                // separators.
                activity = double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("emissionFactor");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = "NULL";
            }
            else
            {
                efValue = double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            string qNK = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("emNotationKey");
            string eNK = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("documentation");
            object documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = DBNull.Value;
            }
            else
            {
                documentation = xmlRecord.ReadString();
            }

            // The column order here differs from the XML order (ef_value before the notation
            // keys), but the values are built to match this list. The three text parameters must
            // be added in the order q_nk, e_nk, documentation.
            saveCmdString = "INSERT INTO worksheet_2G2a (inventory_id, ipcc_code, gas_id, quantity, ef_value, q_nk, e_nk, documentation) VALUES (";
            saveCmdString += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            saveCmdString += ipccCode + ", " + gasId + ", " + activity + ", " + efValue + ", ?, ?, ?)";
            AddTextParameter(saveCmd, qNK);
            AddTextParameter(saveCmd, eNK);
            AddTextParameter(saveCmd, documentation);
            saveCmd.CommandText = saveCmdString;
            CmdExecutor.executeNonQuery(saveCmd);
        }
        #endregion
        #endregion
    }
}
