/*
 * Keeps one worksheet's rows in the worksheet_2B6 table. It seeds three fixed product rows for
 * each new inventory, copies them between inventories, loads them into a grid table for editing
 * and writes the edits back, and exports and imports them as XML records. Grid edits find their
 * row by record_id. XML imports find their row by inventory, ipcc code and product, so the seeded
 * product strings act as each row's lasting identity. InitializeIpccDataTable must run before
 * FillWorksheetData, because the fill writes into the columns it creates. Emissions are summed in
 * SQL as produced times ef_value, and AddEmissions adds the gas 1 total, converted to Gg, to a
 * row's em_co2 cell.
 */
using System;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;


namespace PRILANIX
{
    /// <summary>
    /// Worksheet for ipcc code 2.B.6, whose rows are always written with gas_id 1.
    /// </summary>
    internal class ws2B6 : AWorksheet
    {
        public ws2B6(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Seeds one row per product, each with gas_id 1, NULL amounts and empty notation keys.
        /// SaveXmlRecord matches rows on these exact product strings, so renaming one here would
        /// stop imports from finding rows in inventories seeded earlier.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // The single command object is reused: each new CommandText replaces the previous
            // statement before it runs.
            DbCommand dbCmd = CmdFactory.getDbCommand();

            string sql = "INSERT INTO worksheet_2B6 (inventory_id, ipcc_code, gas_id, product, produced, ";
            sql += "ef_value, a_nk, e_nk, ";
            sql += "documentation) VALUES (";
            sql += inventory.InventoryId.ToString() + ", '2.B.6', 1, 'Titanium Slag', NULL, NULL, '', '', NULL)";

            dbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(dbCmd);

            sql = "INSERT INTO worksheet_2B6 (inventory_id, ipcc_code, gas_id, product, produced, ";
            sql += "ef_value, a_nk, e_nk, ";
            sql += "documentation) VALUES (";
            sql += inventory.InventoryId.ToString() + ", '2.B.6', 1, 'Synthetic Rutile', NULL, NULL, '', '', NULL)";

            dbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(dbCmd);

            sql = "INSERT INTO worksheet_2B6 (inventory_id, ipcc_code, gas_id, product, produced, ";
            sql += "ef_value, a_nk, e_nk, ";
            sql += "documentation) VALUES (";
            sql += inventory.InventoryId.ToString() + ", '2.B.6', 1, 'Rutile TiO2', NULL, NULL, '', '', NULL)";

            dbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Stores one symmetric activity-data uncertainty range of -5 to 5, keyed by WorksheetName
        /// rather than by the table name.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sql += inventory.InventoryId.ToString() + ", '2.B.6', '" + WorksheetName + "', -5, 5)";

            dbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// No emission-factor uncertainty rows are created for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// One INSERT ... SELECT copies every source row and swaps in only the target inventory_id;
        /// record_id is not in the column list. An empty source inventory inserts nothing.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory
            , Inventory targetInventory)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "INSERT INTO worksheet_2B6 (inventory_id, ipcc_code, gas_id, product, produced, ";
            sql += "ef_value, a_nk, e_nk, documentation) ";
            sql += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            sql += "product, produced, ef_value, a_nk, e_nk, documentation ";
            sql += "FROM worksheet_2B6 WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch. It also replaces RowIdentifier and clears
        /// Parameters, so calling it again does not stack duplicate columns or parameters.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // record_id
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // ipcc_code
            column = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);

            // product
            column = new DataColumn("product", System.Type.GetType("System.String"));
            // Product is read-only because it names the row and is the key that XML imports match
            // on.
            column.AllowDBNull = false;
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // The product column identifies each row, labelled with the Product text.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, this.Product));


            // produced
            column = new DataColumn("produced", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // This must be the first parameter added: it becomes Parameters[0] and is paired with
            // the a_nk notation key column.
            Parameters.Add(new TimeseriesParameter<double?, Int32>(column, this.Produced
                , ParameterType.ActivityData, "a_nk"));

            // ef_value
            column = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Becomes Parameters[1], paired with the e_nk notation key column.
            Parameters.Add(new TimeseriesParameter<double?, Int32>(column, this.EmissionFactor
                , ParameterType.EmissionFactor, "e_nk"));

            // Makes the emission factor a child of the activity parameter. This relies on the add
            // order above, so inserting another parameter earlier would link the wrong pair.
            Parameters[1].ParentParameter = Parameters[0];

            // a_nk
            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // e_nk
            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // documentation
            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            // New rows start with empty documentation rather than DBNull.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the current inventory's rows, ordered by record_id, and copies each reader column
        /// into a new table row. Clearing first makes a reload replace the rows instead of
        /// appending to them.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sql = "";

            ipccDataTable.Clear();

            try
            {
                sql = "SELECT record_id, ipcc_code, product, produced, ef_value, a_nk, e_nk, documentation ";
                sql += "FROM worksheet_2B6 WHERE ";
                sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                sql += "ORDER BY record_id";

                dbCmd.CommandText = sql;

                CmdExecutor.executeReader(dbCmd, (rd) =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["ipcc_code"] = rd["ipcc_code"];
                    row["product"] = rd["product"];
                    row["produced"] = rd["produced"];
                    row["ef_value"] = rd["ef_value"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    row["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(row);
                });

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adding a row in the grid writes nothing to the database.
        /// </summary>
        protected override void AddRow (DataRow row)
        {
        }

        /// <summary>
        /// Writes one grid row back with an UPDATE keyed by its record_id. Numeric DBNull becomes
        /// SQL NULL, and other numbers pass through Utilities.ToCultureInvariantString into the SQL
        /// text.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sql = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();

            sql = "UPDATE worksheet_2B6 SET ";

            if (row["produced"] == System.DBNull.Value)
                sql += "produced = NULL, ";
            else
                sql += "produced = " + Utilities.ToCultureInvariantString(row["produced"]) + ", ";

            if (row["ef_value"] == System.DBNull.Value)
                sql += "ef_value = NULL, ";
            else
                sql += "ef_value = " + Utilities.ToCultureInvariantString(row["ef_value"]) + ", ";


            // A null notation key is stored as an empty string, not NULL, matching what seeding
            // and ClearDatabaseTables write. Apostrophes are doubled, so O'K is stored as O'K.
            if (row["a_nk"] == System.DBNull.Value)
                sql += "a_nk = '', ";
            else
                sql += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";

            if (row["e_nk"] == System.DBNull.Value)
                sql += "e_nk = '', ";
            else
                sql += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "', ";

            // Unlike the notation keys, documentation keeps NULL. Apostrophes become backticks, so
            // it's is stored as it`s.
            if (row["documentation"] == System.DBNull.Value)
                sql += "documentation = NULL ";
            else
                sql += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";

            // The row's record_id from the database is the only key, so rows loaded by
            // FillWorksheetData update in place.
            sql += "WHERE record_id = " + row["record_id"].ToString();

            dbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Deleting a row in the grid writes nothing to the database.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// Builds a read-only reference table with three columns: product, factor value and remark.
        /// The value caption embeds a line break.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn column = null;

            // product
            column = new DataColumn("product", System.Type.GetType("System.String"));
            column.Caption = "Chemical";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            // value
            column = new DataColumn("value", System.Type.GetType("System.Double"));
            column.Caption = "Emission Factor\n\r(tonne CO2/tonne product)";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            // remark
            column = new DataColumn("remark", System.Type.GetType("System.String"));
            column.Caption = "Remark";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }
        
        /// <summary>
        /// Fills the reference table from default_ef_2B6 in ef_id order, clearing it first so a
        /// refill does not duplicate rows.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sql = "";

            try
            {
                efTable.Clear();

                sql = "SELECT product, value, remark ";
                sql += "FROM default_ef_2B6 ";
                sql += "ORDER BY ef_id";

                dbCmd.CommandText = sql;
                CmdExecutor.executeReader(dbCmd, (rd) =>
                {
                    DataRow row = efTable.NewRow();

                    row["product"] = rd["product"];
                    row["value"] = rd["value"];
                    row["remark"] = rd["remark"];
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns one Activity per worksheet row, across every inventory of the given year. The
        /// product becomes the description and produced becomes the activity, and the activity unit
        /// comes from ipcc_worksheet_ass. A row appears once for each association row that matches
        /// its code and this worksheet name.
        /// </summary>
        public override IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            string sql = "SELECT ws.product AS description, ws.produced AS activity, ";
            sql += "ipccws.activity_unit_id, ws.a_nk ";
            sql = sql + "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            sql += "WHERE ";
            sql += "ws.inventory_id = i.inventory_id AND ";
            sql = sql + "i.year = " + inventoryYear.ToString() + " AND ";
            sql = sql + "ipccws.worksheet = '" + WorksheetName + "' AND ";
            sql += "ipccws.ipcc_code = ws.ipcc_code AND ";
            sql = sql + "ws.ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = sql;
            CmdExecutor.executeReader(dbCmd, (data) =>
            {
                actList.Add(new Activity(data));
            });
            return actList;
        }

        /// <summary>
        /// Sums produced times ef_value per emission unit and e_nk. A row with either value NULL
        /// gives a NULL product, which SUM ignores. For example, 100 × 1.2 plus 50 × 0.5 under the
        /// same unit and key gives one group of 145. Each group becomes an Emission and is added
        /// into em with the Emission + operator.
        /// </summary>
        public override Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList
            , Int16 gasId)
        {
            var dbCmd = CmdFactory.getDbCommand();
            string sql = "";
            Emission em = null;
            
            try
            {
                sql = "SELECT SUM(a.produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                sql += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                sql += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                sql = sql + "c.worksheet = '" + WorksheetName + "' AND ";
                sql = sql + "b.[year] = " + inventoryYear.ToString() + " AND ";
                // The IN list is built from ipccCodeList, so codes outside the list are excluded.
                sql += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                sql = sql + "a.gas_id = " + gasId.ToString() + " ";
                sql += "GROUP BY c.em_unit_id, a.e_nk";

                dbCmd.CommandText = sql;
                CmdExecutor.executeReader(dbCmd, (rd) =>
                    em += new Emission(gasId, rd));

                // When no group is returned, the result is an explicit zero in Gg instead of null.
                return em ?? new Emission(gasId, 0.0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Appends one record element per row of the current inventory and the given code. Each
        /// record wraps a worksheet2B6 element whose children come in a fixed order. SaveXmlRecord
        /// reads them back in that same order with ReadToFollowing, so reordering them here breaks
        /// imports.
        /// </summary>
        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            
            string sql = @"SELECT gas_id, product, produced, ef_value, a_nk, e_nk, 
documentation ";
            sql = sql + @"FROM worksheet_2B6 WHERE 
inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + @" AND
ipcc_code = '" + ipccCode + @"'";

            dbCmd.CommandText = sql;

            CmdExecutor.executeReader(dbCmd, (rd) => 
            {
                var xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                var worksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B6");
                var xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                worksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                worksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("product");
                // These casts expect product and the notation keys to be non-null; seeding, grid
                // updates and clearing all write '' instead of NULL for the keys.
                xmlDataElement.InnerText = (String)rd["product"];
                worksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                // A NULL number is written as an empty element marked nil in the
                // XMLSchema-instance namespace, rather than as empty text.
                if (rd["produced"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");

                worksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                if (rd["ef_value"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");

                worksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = (String)rd["a_nk"];
                worksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = (String)rd["e_nk"];
                worksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != System.DBNull.Value)
                    xmlDataElement.InnerText = (String)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");

                worksheetElement.AppendChild(xmlDataElement);
                xmlRecordElement.AppendChild(worksheetElement);

                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Applies one XML record to the current inventory. If the record's code is not in
        /// ipccList, the method returns before handleIpccCode is called or anything is written.
        /// Otherwise the callback runs first, then one UPDATE matched on inventory, code and
        /// product. A product that matches no seeded row updates nothing.
        /// </summary>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList,
            Action<string> handleIpccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("ipccCode");
            
            string ipccCode = xmlRecord.ReadString();
            
            if (!ipccList.Contains(ipccCode))
                return;

            handleIpccCode(ipccCode);

            // The code is quoted here and reused as a SQL literal in the WHERE clause.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("product");
            string product = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("produced");
            string produced;
            double producedValue;
            // A nil marker gives NULL, and so does text that is not a number. A parsed value is
            // re-emitted in invariant round-trip form, so "1e3" becomes 1000.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                produced = "NULL";
            else if (double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out producedValue))
                produced = producedValue.ToString("R", CultureInfo.InvariantCulture);
            else
                produced = "NULL";

            xmlRecord.ReadToFollowing("efValue");
            string efValue;
            double efValueNumber;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                efValue = "NULL";
            else if (double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out efValueNumber))
                efValue = efValueNumber.ToString("R", CultureInfo.InvariantCulture);
            else
                efValue = "NULL";

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are always quoted with apostrophes doubled, so an empty element stores
            // '', matching what seeding writes.
            string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            // Unlike the notation keys, nil documentation becomes NULL, and its apostrophes are
            // doubled rather than turned into backticks as ModifyRow does.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            string sql = "UPDATE worksheet_2B6 SET ";
            sql = sql + "produced = " + produced + ", ";
            sql = sql + "ef_value = " + efValue + ", ";
            sql = sql + "a_nk = " + adNotationKey + ", ";
            sql = sql + "e_nk = " + emNotationKey + ", ";
            sql = sql + "documentation = " + documentation + " ";
            sql += "WHERE ";
            // The target inventory comes from ShrItems.CurrentInventory, so that must be set
            // before importing.
            sql = sql + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql = sql + "ipcc_code = " + ipccCode + " AND ";
            sql = sql + "product = " + product;

            dbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Resets one inventory's rows for one code to the values seeding wrote, while keeping the
        /// rows themselves so product matching still works afterwards.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            string sql = "UPDATE worksheet_2B6 SET ";
            sql += "produced = NULL, ";
            sql += "ef_value = NULL, ";

            sql += "a_nk = '', ";
            sql += "e_nk = '', ";

            sql += "documentation = NULL ";
            sql += "WHERE ";
            sql = sql + "inventory_id = " + inventoryId.ToString() + " AND ";
            sql = sql + "ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Adds gas 1 emissions for the year and code list, converted to Gg, to the existing em_co2
        /// value. That cell must already hold a double, or the cast throws.
        /// </summary>
        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (Double)(row["em_co2"]) +
                ComputeEmissions(year, ipccAggList.IpccCodeList,
                    1).ToGg().Value;
        }

        /// <summary>
        /// No uncertainty analysis rows are added for this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable
            , short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Label for the product column, which is also used as the row identifier's label.
        /// </summary>
        public String Product
        {
            get
            {
                return string.Format("{0}", this.getText(251));
            }
        }

        /// <summary>
        /// Label in the form "text (unit)" for the produced column.
        /// </summary>
        public String Produced
        {
            get
            {
                return string.Format("{0} ({1})", this.getText(252),
                    this.getText(158));
            }
        }

        /// <summary>
        /// Label in the form "text (unit/unit)" for the emission factor column.
        /// </summary>
        public String EmissionFactor
        {
            get
            {
                return string.Format("{0} ({1}/{2})", this.getText(220),
                    this.getText(160), this.getText(253));
            }
        }
    }
}
