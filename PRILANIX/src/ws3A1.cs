/*
 * Keeps the worksheet_3A1 table in step with the livestock table and serves it to the shared
 * worksheet logic of AWorksheetExt. The table holds one row per inventory, country, IPCC code, gas
 * and livestock entry, each with an emission factor, notation keys and documentation.
 * initializeWsData adds any missing rows and runs before the worksheet is filled or copied, so
 * readers and copies see a row for every current livestock entry. AddRow, ModifyRow and DeleteRow
 * write edits of the loaded IpccDataTable back to the table by record_id. ComputeEmissions sums
 * emission factor times livestock amount, and the uncertainty table and AddEmissions are both
 * built on it. Other methods build and fill the default enteric fermentation factor tables and
 * move rows to and from XML, with import resolving livestock ids through livestock_import.
 */
namespace PRILANIX {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Xml;

    class ws3A1 : AWorksheetExt
    {
        public ws3A1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            return;
        }

        // inventory worksheet subroutines
        protected override void InitializeInventoryWorksheetData(Inventory inventory) {
            // Seeding here gives the inventory a worksheet row for each of its livestock entries
            // whose category maps to an IPCC code, crossed with that code's gases.
            initializeWsData(inventory.InventoryId);
            return;
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {
            return;
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {
            return;
        }

        /// <summary>
        /// Copies every worksheet row of the source inventory into the target inventory, keeping
        /// the factor, notation keys and documentation but pointing each copy at the target's copy
        /// of the livestock entry.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) {
            DbCommand cmd = CmdFactory.getDbCommand();
            DbCommand cmdInsert = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Seeding the source first means every current livestock entry of the source inventory
            // has rows to copy, even if some were never opened in the worksheet.
            initializeWsData(sourceInventory.InventoryId);

            query = "SELECT country_code, ipcc_code, gas_id, livestock_id, q_nk, ef_value, e_nk, documentation ";
            query += "FROM worksheet_3A1 WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = query;

            // Each source row is turned into one INSERT. The insert runs on its own command,
            // cmdInsert, so the command that feeds the reader is not reused while the reader is
            // open.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                query = "INSERT INTO worksheet_3A1 (inventory_id, country_code, ipcc_code, gas_id, livestock_id, q_nk, ef_value, e_nk, documentation) VALUES (";
                query += targetInventory.InventoryId + ", ";
                // '000' is passed as the fallback argument for the country code; text fields such
                // as ipcc_code, q_nk and e_nk have single quotes doubled before they are embedded.
                query += Utilities.FormatStringToQueryValue(rd["country_code"], "'000'") + ", ";
                query += "'" + rd["ipcc_code"].ToString().Replace("'", "''") + "', ";
                query += rd["gas_id"].ToString() + ", ";
                // LivestockCopyIds maps a source livestock id to the id of its copy in the target
                // inventory, and it is looked up for every row, so it must already hold every
                // livestock id found in the source rows. For example, a source row with
                // livestock_id 12 and a map entry 12 → 40 produces a target row for livestock 40.
                query += LivestockManager.LivestockCopyIds[(int)rd["livestock_id"]] + ", ";
                query += "'" + rd["q_nk"].ToString().Replace("'", "''") + "', ";
                query += Utilities.FormatNumberToQueryValue(rd["ef_value"]) + ", '";
                query += rd["e_nk"].ToString().Replace("'", "''") + "', ";
                query += Utilities.FormatStringToQueryValue(rd["documentation"], "''") + ")";

                cmdInsert.CommandText = query;
                CmdExecutor.executeNonQuery(cmdInsert);
            });

            return;
        }

        // ----------------------------------------------


        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) {

            // Both rows and columns are dropped so the table can be rebuilt from scratch even if
            // it previously held another layout.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn dataCol = null;

            // Rows of the time series are identified by livestock type. The Expression subquery
            // resolves a row's livestock_id to the type name, and the primary key expression
            // resolves it to livestock_type_id. Both subqueries refer to
            // worksheet_3A1.livestock_id, so they only work inside a query over worksheet_3A1.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_3A1",
            "livestock",LegendLivestockCategory,"livestock_type_id")
            {Expression = "(SELECT DISTINCT lt.livestock_type FROM livestock_type lt, livestock l WHERE \r\n" +
                                "                                lt.id = l.livestock_type_id AND\r\n" +
                                "                                l.ID = worksheet_3A1.livestock_id)"});

            RowIdentifier.Parameters[0].PrimaryKeyDefinitionList.Items["livestock_type_id"].Expression= "\r\n                (SELECT l.livestock_type_id FROM livestock l WHERE l.id = worksheet_3A1.livestock_id)\r\n            ";


            // The parameter list is rebuilt on each call, so the only parameter present afterwards
            // is the one added below.
            Parameters.Clear();

            #region table structure
            // ----- Table structure -----

            dataCol = new DataColumn("record_id", Type.GetType("System.Int32"));
            // record_id may be null because a new row only receives its id after AddRow reads back
            // the identity value.
            dataCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataCol);

            dataCol = new DataColumn("ipcc_code", Type.GetType("System.String"));
            // ipcc_code is the only column that refuses nulls; AddRow embeds it directly in its
            // INSERT.
            dataCol.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataCol);

            dataCol = new DataColumn("gas_id", Type.GetType("System.Int32"));
            dataCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataCol);

            dataCol = new DataColumn("livestock_category_id", Type.GetType("System.Int32"));
            dataCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataCol);

            dataCol = new DataColumn("livestock_id", Type.GetType("System.Int32"));
            dataCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataCol);

            dataCol = new DataColumn("livestock_type", Type.GetType("System.String"));
            dataCol.AllowDBNull = true;
            // The empty default keeps the display text non-null for rows added in the grid before
            // a type is known.
            dataCol.DefaultValue = "";
            ipccDataTable.Columns.Add(dataCol);


            // amount is copied from the livestock table for display only; AddRow and ModifyRow
            // never write it back.
            dataCol = new DataColumn("amount", Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(dataCol);

            dataCol = new DataColumn("ef_value", Type.GetType("System.Double"));
            dataCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataCol);

            // dataCol still refers to the ef_value column at this point, so the emission factor is
            // the single time series parameter, and it is paired with the e_nk column.
            Parameters.Add(new TimeseriesParameter<double?, int>(dataCol,LegendEmissionFactor,
                            ParameterType.EmissionFactor,"e_nk")); 
			dataCol = new DataColumn("q_nk", Type.GetType("System.String"));
            dataCol.AllowDBNull = true;
            dataCol.DefaultValue = "";
            ipccDataTable.Columns.Add(dataCol);

            dataCol = new DataColumn("e_nk", Type.GetType("System.String"));
            dataCol.AllowDBNull = true;
            dataCol.DefaultValue = "";
            ipccDataTable.Columns.Add(dataCol);

            dataCol = new DataColumn("documentation", Type.GetType("System.String"));
            dataCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataCol);
            #endregion
            return;
        }


        // Insert worksheet data into database
        private void initializeWsData(int inventoryId) {
            // Inserts missing worksheet rows for one inventory and the current country. Each
            // livestock entry of that inventory and country gets one row per gas associated with
            // the IPCC code its category maps to, with empty notation keys and null factor and
            // documentation.
            DbCommand cmd = CmdFactory.getDbCommand();
            DbCommand cmdInner = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Aggiorno la query
            query  = "SELECT DISTINCT ipcc_code FROM livestock_category_ipcc_ass";

            cmd.CommandText = query;

            // Runs once per distinct IPCC code found in livestock_category_ipcc_ass. Each code's
            // inserts run on the separate command cmdInner while the outer reader is still open.
            CmdExecutor.executeReader(cmd, delegate (System.Data.IDataRecord rd) {
                string ipccCode = rd["ipcc_code"].ToString().Replace("'", "''");
                // The NOT IN subquery skips livestock that already have any row for this
                // inventory, country and code, so calling the method again adds only newly added
                // livestock. For example, livestock 5 and 6 in a category mapped to one code that
                // has two gases yield four rows the first time and none on a second call.
                query  = "INSERT INTO worksheet_3A1 (inventory_id, country_code, ipcc_code, gas_id, livestock_id, q_nk, ef_value, e_nk, documentation) " +
                                                    "SELECT " + inventoryId.ToString() + ", '" + ShrItems.Country.Code + "', '" + ipccCode + "', " +
                                                    "       g_ass.gas_id, l.id, '', NULL, '', NULL " +  
                            "FROM " +
                                "((livestock l INNER JOIN livestock_category_ipcc_ass lci_ass ON l.livestock_category_id = lci_ass.livestock_category_id) " +
                                      "INNER JOIN ipcc_gas_ass g_ass ON (g_ass.ipcc_code = lci_ass.ipcc_code AND g_ass.worksheet = '" + this.WorksheetName + "')) " +
                            "WHERE " +
                                "l.id NOT IN " +
                                    "( " +
                                        "SELECT DISTINCT livestock_id AS id " +
                                        "FROM worksheet_3A1 " +
                                        "WHERE inventory_id = " + inventoryId.ToString() + " " +
                                           " AND country_code =  '" + ShrItems.Country.Code + "' " +
                                          "AND ipcc_code = '" + ipccCode + "' " +
                                    ") " +
                                "AND l.inventory_id = " + inventoryId.ToString() + " " +
                                "AND l.country_code =  '" + ShrItems.Country.Code + "' " +
                                "AND lci_ass.ipcc_code = '" + ipccCode + "' ";

                cmdInner.CommandText = query;
                CmdExecutor.executeNonQuery(cmdInner); 
                                }
            );

            return; 
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable) {

            String query = string.Empty;
            // The inner joins leave out any worksheet row whose livestock entry or livestock type
            // is missing. Rows come back sorted by livestock type name for the current inventory,
            // IPCC category and country.
            query = string.Format(
                "SELECT w.record_id, w.ipcc_code, w.gas_id, w.livestock_id, w.q_nk, w.ef_value, \r\n" +
                "                                           w.e_nk, w.documentation, lt.livestock_type, l.amount, l.livestock_category_id\r\n" +
                "                                    FROM ((worksheet_3A1 w INNER JOIN livestock l ON l.id = w.livestock_id)\r\n" +
                "                                            INNER JOIN livestock_type lt ON lt.id = l.livestock_type_id)\r\n" +
                "                                    WHERE w.inventory_id = {0} AND w.ipcc_code = '{1}' AND w.country_code = '{2}'\r\n" +
                "                                    ORDER BY lt.livestock_type",
                ShrItems.CurrentInventory.InventoryId.ToString(), ShrItems.IpccCategory.IpccCode,ShrItems.Country.Code);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = query;
            // Seeding before the read makes livestock entries added since the last visit appear as
            // rows. The query text is built first, but it only runs after the seeding.
            initializeWsData(ShrItems.CurrentInventory.InventoryId);
            // Existing rows are cleared so reloading does not append duplicates.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data) {
                    DataRow row = ipccDataTable.NewRow();
                    dbData2Row(data, row);
                    ipccDataTable.Rows.Add(row);
                }
            );
            
            return;
        }

        /// <summary>
        /// Copies the eleven fields selected by FillWorksheetData into the matching table columns.
        /// The reader must supply every one of these fields, so the SELECT and this mapping have to
        /// change together.
        /// </summary>
        private void dbData2Row(IDataRecord source, DataRow target) {
            target["record_id"] = source["record_id"];
            target["gas_id"] = source["gas_id"];
            target["ipcc_code"] = source["ipcc_code"];
            target["livestock_id"] = source["livestock_id"];
            target["livestock_category_id"] = source["livestock_category_id"];
            target["livestock_type"] = source["livestock_type"];
            target["amount"] = source["amount"];
            target["q_nk"] = source["q_nk"];
            target["ef_value"] = source["ef_value"];
            target["e_nk"] = source["e_nk"];
            target["documentation"] = source["documentation"];
        }

        /// <summary>
        /// Inserts a grid row for the current inventory and country, then stores the new record_id
        /// in the row so that later ModifyRow and DeleteRow calls can find it.
        /// </summary>
        protected override void AddRow(DataRow row) {
            string query = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            query  = "INSERT INTO " + this.WorksheetName + " (inventory_id, country_code, ipcc_code, gas_id, livestock_id, ";
            query += "q_nk, ef_value, e_nk, documentation) VALUES (" ;
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += "'" + ShrItems.Country.Code + "', ";
            // ipcc_code, gas_id and livestock_id are embedded as they stand. Notation keys fall
            // back to an empty string and documentation falls back to NULL through the Utilities
            // formatters.
            query += "'" + row["ipcc_code"] + "', ";
            query += row["gas_id"] + ", ";
            query += row["livestock_id"] + ", ";
            query += string.Format("{0}, ", Utilities.FormatStringToQueryValue(row["q_nk"],"''"));
            query += string.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["ef_value"]));
            query += string.Format("{0}, ", Utilities.FormatStringToQueryValue(row["e_nk"],"''"));
            query += string.Format("{0}) ", Utilities.FormatStringToQueryValue(row["documentation"],"NULL"));

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // @@Identity returns the last identity generated on the connection, so it must run
            // right after the INSERT on the same connection. The cast requires the scalar to come
            // back as a boxed Int32.
            query = "SELECT @@Identity";
            cmd.CommandText = query;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);

            return;
        }

        /// <summary>
        /// Only the four editable fields are updated; the inventory, code, gas and livestock that
        /// identify the row are never changed here.
        /// </summary>
        protected override void ModifyRow(DataRow row) {
            string query = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            query= "UPDATE " + this.WorksheetName + " SET ";
            query += string.Format("q_nk = {0}, ", Utilities.FormatStringToQueryValue(row["q_nk"], "''"));
            query += string.Format("ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row["ef_value"]));
            query += string.Format("e_nk = {0}, ", Utilities.FormatStringToQueryValue(row["e_nk"],"''"));
            query += string.Format("documentation = {0} ", Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));
            query += "WHERE record_id = " + row["record_id"];
                        
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            return;
        }


        protected override void DeleteRow(DataRow row) {
            string query = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            // The Original version is read because a row marked as deleted no longer exposes its
            // current values, and reading them would throw.
            query = "DELETE FROM " + this.WorksheetName + " WHERE record_id" + 
                " = " + row["record_id", DataRowVersion.Original];
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            return;
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {        
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            return;
        }

        /// <summary>
        /// Chooses the factor table layout from the IPCC code. The two listed cattle codes get the
        /// regional single-factor layout, and every other code gets the developed/developing
        /// layout. fillEFTableEntericFermentation must be called with the same code so the columns
        /// it writes exist.
        /// </summary>
        public void InitializeEFTableEntericFermentation(IpccEfTable efTable, CrateEFParams param)
        {            
            switch (param.IpccCode)
            {
                case "3.A.1.a.i":
                case "3.A.1.a.ii":
                    InitializeEFTableEntericFermetationCattle(efTable);
                    break;
                default:
                    InitializeEFTableEntericFermetationLivestock(efTable);
                    break;
            }
        }

        // Init cattle table
        private void InitializeEFTableEntericFermetationCattle(IpccEfTable efTable)
        {
            // Clearing both rows and columns lets the same table switch between the cattle layout
            // and the other livestock layout.
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn dataCol = null;


            dataCol = new DataColumn("livestock_category_id", Type.GetType("System.Int32"));
            dataCol.AllowDBNull = false;
            efTable.Columns.Add(dataCol);

            dataCol = new DataColumn("ef_value", Type.GetType("System.Double"));
            dataCol.AllowDBNull = true;
            efTable.Columns.Add(dataCol);

            dataCol = new DataColumn("regional_characteristics", Type.GetType("System.String"));
            dataCol.AllowDBNull = true;
            efTable.Columns.Add(dataCol);

            dataCol = new DataColumn("remark", Type.GetType("System.String"));
            dataCol.AllowDBNull = true;
            efTable.Columns.Add(dataCol);
        }
        // End init cattle table


        // Init livestock table
        private void InitializeEFTableEntericFermetationLivestock(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn dataCol = null;


            dataCol = new DataColumn("livestock_category_id", Type.GetType("System.Int32"));
            dataCol.AllowDBNull = false;
            efTable.Columns.Add(dataCol);

            dataCol = new DataColumn("value_developed", Type.GetType("System.Double"));
            dataCol.AllowDBNull = true;
            efTable.Columns.Add(dataCol);

            dataCol = new DataColumn("value_developing", Type.GetType("System.Double"));
            dataCol.AllowDBNull = true;
            efTable.Columns.Add(dataCol);

            dataCol = new DataColumn("liveweight", Type.GetType("System.String"));
            dataCol.AllowDBNull = true;
            efTable.Columns.Add(dataCol);

            dataCol = new DataColumn("uncertainty", Type.GetType("System.String"));
            dataCol.AllowDBNull = true;
            efTable.Columns.Add(dataCol);

            dataCol = new DataColumn("remark", Type.GetType("System.String"));
            dataCol.AllowDBNull = true;
            efTable.Columns.Add(dataCol);
        }
        // End Init livestock table

        // ---------------------- fill ef table -----------------------------

        public void fillEFTableEntericFermentation(IpccEfTable efTable, CrateEFParams param)
        {
            // Uses the same code switch as InitializeEFTableEntericFermentation, so each layout is
            // filled by the method that matches its columns.
            switch (param.IpccCode)
            {
                case "3.A.1.a.i":
                case "3.A.1.a.ii":
                    fillEFTableEntericFermetationCattle(efTable, param);
                    break;
                default:
                    fillEFTableEntericFermetationLivestock(efTable, param);
                    break;
            }
        }

        // Fill ef table for cattle
        private void fillEFTableEntericFermetationCattle(IpccEfTable efTable, CrateEFParams param)
        {
            string query = string.Empty;

            // Cattle defaults are stored per region, so the query keeps only factors for the
            // current country's region. A livestock category is tied to the IPCC code by matching
            // its category_name to ipcc_name in the prilanix table.
            query = string.Format(
                "SELECT ef.livestock_category_id, ef.region_id, ef.value, ef.regional_characteristics, ef.remark\r\n" +
                "                                    FROM default_ef_ent_ferm_cattle ef \r\n" +
                "                                         INNER JOIN (cl_livestock_category lc INNER JOIN prilanix ipcc ON lc.category_name = ipcc.ipcc_name)\r\n" +
                "                                            ON ef.livestock_category_id = lc.id\r\n" +
                "                                    WHERE ipcc.ipcc_code = '{0}'\r\n " +
                " AND region_id = {1}", param.IpccCode, ShrItems.Country.Region.Id.ToString());

            DbCommand efCmd = CmdFactory.getDbCommand();
            efCmd.CommandText = query;

            // Rows are cleared before filling so repeated calls do not accumulate; the columns set
            // up by the matching Initialize method are kept.
            efTable.Clear();

            CmdExecutor.executeReader(efCmd,
                delegate(IDataRecord data)
                {
                    DataRow row = efTable.NewRow();
                    row["livestock_category_id"] = data["livestock_category_id"];
                    row["ef_value"] = data["value"];
                    row["regional_characteristics"] = data["regional_characteristics"];
                    row["remark"] = data["remark"];
                    efTable.Rows.Add(row);
                }
            );
        }
        // End fill ef table for cattle

        // Fill ef table for livestock
        private void fillEFTableEntericFermetationLivestock(IpccEfTable efTable, CrateEFParams param)
        {

            string query = string.Empty;

            // For code 3.A.1.j the category is picked by a fixed id instead of through the name
            // match used for every other code.
            if (param.IpccCode == "3.A.1.j")
            {
                query = string.Format(
                    "SELECT ef.livestock_category_id, ef.value_developed, ef.value_developing, \r\n" +
                    "                                           ef.liveweight, ef.uncertainty, ef.remark\r\n" +
                    "                                    FROM default_ef_ent_ferm_livestock ef INNER JOIN cl_livestock_category lc ON ef.livestock_category_id = lc.id\r\n" +
                    "                                    WHERE lc.id = {0}", 11);
            }
            else 
            {
                query = string.Format(
                    "SELECT ef.livestock_category_id, ef.value_developed, ef.value_developing, \r\n" +
                    "                                           ef.liveweight, ef.uncertainty, ef.remark\r\n" +
                    "                                    FROM default_ef_ent_ferm_livestock ef \r\n" +
                    "                                         INNER JOIN (cl_livestock_category lc INNER JOIN prilanix ipcc ON lc.category_name = ipcc.ipcc_name)\r\n" +
                    "                                            ON ef.livestock_category_id = lc.id\r\n" +
                    "                                    WHERE ipcc.ipcc_code = '{0}'", param.IpccCode);
            }

            DbCommand efCmd = CmdFactory.getDbCommand();
            efCmd.CommandText = query;

            efTable.Clear();

            CmdExecutor.executeReader(efCmd,
                delegate(IDataRecord data)
                {
                    DataRow row = efTable.NewRow();
                    row["livestock_category_id"] = data["livestock_category_id"];
                    row["value_developed"] = data["value_developed"];
                    row["value_developing"] = data["value_developing"];
                    row["liveweight"] = data["liveweight"];
                    row["uncertainty"] = data["uncertainty"];
                    row["remark"] = data["remark"];
                    efTable.Rows.Add(row);
                }
            );

        }
        // End fill ef table for livestock

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Returns the total emissions for one gas, summed over the given IPCC codes for every
            // inventory of the given year, for the current country and this worksheet's gas
            // associations.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            Emission em = null;

            // A null factor counts as zero, and each row contributes factor times livestock
            // amount. For example, rows with factor 2.5 and amount 100 plus factor null and amount
            // 40 give 250 for their group.
            query = string.Format(
                "SELECT SUM(IIF(IsNull(ws.ef_value), 0, ws.ef_value) * l.amount) AS emissions, \r\n" +
                "                                                g_ass.em_unit_id, ws.e_nk AS e_nk\r\n" +
                                    "FROM (((worksheet_3A1 ws \r\n" +
		                                    "INNER JOIN livestock l ON l.id = ws.livestock_id)\r\n" +
		                                    "INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)\r\n" +
		                                    "INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)\r\n" +
                                    "WHERE i.year = {0} \r\n" +
                                      "AND ws.ipcc_code IN ({1}) \r\n" + 
                                      "AND ws.gas_id = {2} \r\n" +
                                      "AND ws.country_code = '{4}' \r\n" +
                                      "AND g_ass.worksheet = '{3}'\r\n", 
                inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, this.WorksheetName,ShrItems.Country.Code);

            // Grouping by unit and emission notation key yields one result row per distinct
            // combination, so values in different units are not summed directly in SQL.
            query += string.Format("GROUP BY g_ass.em_unit_id, ws.e_nk");

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // Each group row becomes an Emission that is added to the running total through
                // Emission's + operator, starting from null.
                em = em + new Emission(gasId, data);
            }
            );

            // When no rows match, the result is a zero emission in Gg rather than null.
            return em ?? new Emission(gasId, 0.0, "Gg");
        }
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList){
            double tmpEm = 0.0;

            // Uses gas id 2, converts the total to Gg and adds it to em_ch4. The cast requires
            // em_ch4 to already hold a double, because a DBNull there would fail.
            tmpEm = this.ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;

            row["em_ch4"] = (double)row["em_ch4"] + tmpEm;

        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode) {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            // Returns one Activity per matching worksheet row. The activity value is the livestock
            // amount, the notation key comes from q_nk, the unit comes from ipcc_worksheet_ass,
            // and description is always NULL.
            string query = string.Format(
                 "SELECT NULL AS description, w.q_nk AS a_nk, l.amount AS activity, ipcc_ws_ass.activity_unit_id\r\n" +
                                    "FROM (((worksheet_3A1 w INNER JOIN livestock l ON l.id = w.livestock_id)\r\n" +
                                             "INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)\r\n" +
                                             "INNER JOIN inventory i ON w.inventory_id = i.inventory_id)\r\n" +
                                    "WHERE i.year = {0} \r\n" +
                                      "AND w.ipcc_code = '{1}' \r\n" +
                                      "AND w.country_code = '{2}' \r\n" +
                                      "AND ipcc_ws_ass.worksheet = 'worksheet_3A1'", inventoryYear, ipccCode, ShrItems.Country.Code);


            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));

            }
            );
            return actList;
        }

        /// <summary>
        /// Builds one uncertainty row per IPCC code and gas associated with this worksheet, holding
        /// CO2-equivalent emissions for the base year and for year t.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) {
            DbCommand cmd = CmdFactory.getDbCommand();
            // Every code-gas association of this worksheet is paired with every inventory of
            // either year. The ordering keeps all inventory rows of one code and gas next to each
            // other, which the grouping below depends on.
            string query = "SELECT d.inventory_id, a.ipcc_code, ";
            query += "b.ipcc_name, ";
            query += "c.gas_id, c.formulae, d.[year] ";
            query += "FROM ipcc_gas_ass a, prilanix b, gas c, inventory d WHERE ";
            query += "d.[year] IN (" + yearBase.ToString() + ", " + yearT.ToString() + ") AND ";
            query += "b.ipcc_code = a.ipcc_code AND ";
            query += "c.gas_id = a.gas_id AND ";
            query += "a.worksheet = '" + this.WorksheetName + "' ";
            query += "ORDER BY b.ipcc_ord, a.gas_id";
            cmd.CommandText = query;

            string category = "";
            string old_ipcc_code = "";
            short old_gas_id = -1;
            string gas = "";
            double em_base_year = 0.0;
            double em_year_t = 0.0;
            DataRow row = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                // When the code or gas changes, the totals of the finished group are written out
                // and new totals start. For example, reader rows (A, gas 1, base), (A, gas 1, t),
                // (B, gas 1, base) produce two table rows, one for A and one for B.
                if ((old_gas_id != (short)rd["gas_id"])
                    || old_ipcc_code != (string)rd["ipcc_code"]) { // add row t uaDataTable
                    // category is empty only before the first group, so no row is written on the
                    // very first reader row.
                    if (category != "") {
                        row = uaDataTable.NewRow();
                        row["category"] = category;
                        row["gas"] = gas;
                        row["em_base_year"] = em_base_year;
                        row["em_year_t"] = em_year_t;
                        row["ipcc_code"] = old_ipcc_code;
                        row["gas_id"] = old_gas_id;
                        row["worksheet"] = WorksheetName;
                        uaDataTable.Rows.Add(row);
                    }

                    // New categoru
                    category = (string)rd["ipcc_code"] + " - " + (string)rd["ipcc_name"];
                    gas = (string)rd["formulae"];
                    em_base_year = 0.0;
                    em_year_t = 0.0;
                    old_ipcc_code = (string)rd["ipcc_code"];
                    old_gas_id = (short)rd["gas_id"];
                }
                // Each inventory row of a year adds that year's computed emissions again. If
                // yearBase equals yearT, everything goes to the base-year total.
                if ((short)rd["year"] == yearBase) {
                    em_base_year = em_base_year + ComputeEmissions(yearBase, new ArrayList { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;
                }
                else {
                    em_year_t = em_year_t + ComputeEmissions(yearT, new ArrayList { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;
                }
            });

            // The last row
            if (category != "") {
                // The last group is never followed by a change, so it is written out here after
                // the reader finishes.
                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = gas;
                row["em_base_year"] = em_base_year;
                row["em_year_t"] = em_year_t;
                row["ipcc_code"] = old_ipcc_code;
                row["gas_id"] = old_gas_id;
                row["worksheet"] = WorksheetName;
                uaDataTable.Rows.Add(row);
            }
        }


        #region Import/export xml data

        /// <summary>
        /// Writes one record element per worksheet row of the current inventory, IPCC code and
        /// country. SaveXmlRecord reads the child elements back in this same order.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string query = "SELECT gas_id, livestock_id, q_nk, ef_value, e_nk, documentation ";
            query += "FROM worksheet_3A1 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "' AND ";
            query += "country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3A1");

                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("livestockId");
                xmlDataElement.InnerText = rd["livestock_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                // A null factor is written as an empty element with the nil attribute in the XML
                // Schema instance namespace, so it stays distinct from a zero factor.
                if (rd["ef_value"] != DBNull.Value)
                {
                    // The factor is written in invariant culture so the decimal separator does not
                    // depend on the machine's regional settings.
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

                // Each record element wraps a worksheet3A1 element that holds the individual
                // fields.
                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            }
            );


        }

        /// <summary>
        /// Reads one exported record and applies it to the matching existing row of the current
        /// inventory and country. ReadToFollowing only moves forward, so the elements must appear
        /// in the order FillXmlWorksheetData writes them.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("ipccCode");
            string query;
            string ipccCodeXmlData = xmlRecord.ReadString();
            // Records whose IPCC code is not in ipccList are skipped without reading further, and
            // handleIpccCode is not called for them.
            if (!ipccList.Contains(ipccCodeXmlData))
            {
                return;
            }

            handleIpccCode(ipccCodeXmlData);

            // Wrapped in single quotes for use as a text literal in the UPDATE below.
            ipccCodeXmlData = "'".PadRight(1) + ipccCodeXmlData + "'".PadLeft(1);

            xmlRecord.ReadToFollowing("gasId");
            string gasIdXmlData = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("livestockId");
            string livestockIdXmlData = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("efValue");
            string efValueXmlData;
            // The attribute is looked up by the qualified name "xsi:nil", so a nil marker is only
            // recognised under that prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValueXmlData = "NULL";
            }
            else
            {
                // Parsing and reformatting in invariant culture with the "R" format keeps the
                // factor's full precision and a dot separator in the SQL text.
                efValueXmlData = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKeyXmlData = "'".PadRight(1) + xmlRecord.ReadString().Replace("'", "''") + "'".PadLeft(1);

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKeyXmlData = "'".PadRight(1) + xmlRecord.ReadString().Replace("'", "''") + "'".PadLeft(1);

            xmlRecord.ReadToFollowing("documentation");
            string documentationXmlData;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentationXmlData = "NULL";
            }
            else
            {
                documentationXmlData = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // livestock_import maps the livestock id carried in the XML to the local livestock id.
            // A missing mapping throws, and the record is not saved.
            query = string.Format("SELECT local_id FROM livestock_import WHERE xml_id = {0}", Convert.ToInt32(livestockIdXmlData));
            cmd.CommandText = query;
            object tmpLivestockId = CmdExecutor.executeScalar(cmd);
            if (tmpLivestockId == null || tmpLivestockId == DBNull.Value)
            {
                throw new ArgumentNullException("Unable to find local livestock id for xml livestock id: " + livestockIdXmlData);
            }

            int livestockId = Convert.ToInt32(tmpLivestockId);


            // This is an UPDATE, so it only changes a row that already exists for this inventory,
            // country, code, livestock and gas, such as one created by initializeWsData. If no row
            // matches, nothing is written.
            query = "UPDATE " + this.WorksheetName + " SET ";
            query += "ef_value = " + efValueXmlData + ", ";
            query += "q_nk = " + adNotationKeyXmlData + ", ";
            query += "e_nk = " + emNotationKeyXmlData + ", ";
            query += "documentation = " + documentationXmlData + " ";
            query += "WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = " + ipccCodeXmlData + " AND ";
            query += "livestock_id = " + livestockId + " AND ";
            query += "gas_id =" + Convert.ToInt32(gasIdXmlData);


            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

        }

        #endregion
        public override void ClearDatabaseTables(int inventoryId, string ipccCode) {
        }

        private string LegendLivestockCategory {
            // Legend text for the livestock row identifier, made of two texts fetched through
            // getText and joined by a slash.
            get { return string.Format("{0}/{1}", getText(446), getText(566)); }
        }

        private string LegendEmissionFactor {
            // Legend text for the emission factor parameter, built from getText texts around a
            // fixed unit pattern in kg CH4.
            get { return string.Format("{0} [kg CH4/({1} {2})]", getText(220), getText(581), getText(582)); }
        }

    }
}
