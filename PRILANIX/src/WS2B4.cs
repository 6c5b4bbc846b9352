/*
 * Keeps the worksheet 2.B.4 rows of an inventory in the worksheet_2B4 table, one row per chemical
 * (Caprolactam, Glyoxal, Glyoxylic Acid). Data flows in four ways: rows are seeded or copied when
 * an inventory is created, loaded into an in-memory table whose columns InitializeIpccDataTable
 * defines, written back one row at a time by ModifyRow, and exported to and imported from XML
 * records. ComputeEmissions and AddEmissions turn production times emission factor into N2O
 * totals. FillWorksheetData, FillXmlWorksheetData and SaveXmlRecord act on
 * ShrItems.CurrentInventory, while ClearDatabaseTables and the copy and seed methods get the
 * inventory passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Linq;
using Infragistics.Excel;

namespace PRILANIX
{
    /// <summary>
    /// Implements UI related functionality for Worksheet 2.B.4 Caprolactam, Glyoxal, Glyoxylic Acid Production.
    /// </summary>
    class ws2B4 : AWorksheet
    {
        public ws2B4(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
        {
        }

        /// <summary> 
        /// Initializes worksheet data for the current (new) inventory.
        /// </summary>
        /// <param name="inventory">Inventory data object containing new inventory data.</param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // One command object serves all three inserts; only its CommandText is replaced before
            // each execution.
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // Every inventory starts with one row per chemical, with gas_id 3, NULL production,
            // NULL factor and empty notation keys. ModifyRow and SaveXmlRecord only update
            // existing rows, so these rows must exist before any data can be stored.
            string query = "INSERT INTO worksheet_2B4 (inventory_id, ipcc_code, gas_id, chemical, ch_produced, ";
            query += "ef_value, a_nk, e_nk, ";
            query += "documentation) VALUES (";
            // The chemical text written here is the key SaveXmlRecord matches in its WHERE clause.
            // The notation keys start as '' rather than NULL, the same value ModifyRow and
            // ClearDatabaseTables write for an empty key.
            query = query + inventory.InventoryId.ToString() + ", '2.B.4', 3, 'Caprolactam', NULL, NULL, '', '', NULL)";
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);

            query = "INSERT INTO worksheet_2B4 (inventory_id, ipcc_code, gas_id, chemical, ch_produced, ";
            query += "ef_value, a_nk, e_nk, ";
            query += "documentation) VALUES (";
            query = query + inventory.InventoryId.ToString() + ", '2.B.4', 3, 'Glyoxal', NULL, NULL, '', '', NULL)";
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);

            query = "INSERT INTO worksheet_2B4 (inventory_id, ipcc_code, gas_id, chemical, ch_produced, ";
            query += "ef_value, a_nk, e_nk, ";
            query += "documentation) VALUES (";
            query = query + inventory.InventoryId.ToString() + ", '2.B.4', 3, 'Glyoxylic Acid', NULL, NULL, '', '', NULL)";
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Seeds one activity data uncertainty row for this worksheet with a range of -10 to 10.
        /// The emission factor counterpart below has an empty body, so no emission factor
        /// uncertainty row is created here.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            query = query + inventory.InventoryId.ToString() + ", '2.B.4', '" + WorksheetName + "', -10, 10)";
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary> 
        /// Copies worksheet data from one inventory to another.
        /// </summary>
        /// <param name="sourceInventory">Data source inventory object containing new inventory data.</param>
        /// <param name="targetInventory">Target inventory object to which the data is copied.</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Copies every source row under the target inventory id in one INSERT ... SELECT.
            // record_id is not in the column list, so the copies do not carry the source record
            // ids.
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO worksheet_2B4 (inventory_id, ipcc_code, gas_id, chemical, ch_produced, ";
            query += "ef_value, a_nk, e_nk, documentation) ";
            query = query + "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            query += "chemical, ch_produced, ef_value, a_nk, e_nk, documentation ";
            query += "FROM worksheet_2B4 WHERE ";
            query = query + "inventory_id = " + sourceInventory.InventoryId.ToString();
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        #region useful methods
        /// <summary> 
        /// Initializes the worksheets data table object according to the specific worksheet.
        /// </summary>
        /// <param name="ipccDataTable">Worksheet data table object.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows, columns, RowIdentifier and Parameters are all reset first, so the method can
            // run again on the same table and the Parameters indexes used below start from zero.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // record_id is the key ModifyRow uses in its WHERE clause to find the row to update.
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("ipcc_code", Type.GetType("System.String"));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);

            // chemical is read-only and acts as the row identifier, because it is the fixed key
            // each seeded row is created with and the key SaveXmlRecord matches on.
            column = new DataColumn("chemical", Type.GetType("System.String"));
            column.AllowDBNull = false;
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, "Chemical", false));

            column = new DataColumn("ch_produced", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Parameters[0] is the production amount, treated as activity data, paired with the
            // a_nk notation key column.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, ChemicalProduced, ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Parameters[1] is the emission factor, paired with the e_nk notation key column.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // The factor parameter is linked to the production parameter as its parent. Indexes 0
            // and 1 hold only because these are the first two parameters added after the Clear
            // above.
            Parameters[1].ParentParameter = Parameters[0];

            column = new DataColumn("a_nk", Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            // The empty-string default gives new rows '' instead of DBNull for documentation.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary> 
        /// Fills the worksheets data table with data from the data source adapter (database).
        /// </summary>
        /// <param name="ipccDataTable">Worksheet data table object.</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = "";
            ipccDataTable.Clear();

            try
            {
                // Rows are read in record_id order so the table lists them in a stable order.
                // Values are copied as read, so NULL columns arrive as DBNull.
                query = "SELECT record_id, ipcc_code, chemical, ch_produced, ef_value, a_nk, e_nk, documentation ";
                query += "FROM worksheet_2B4 WHERE ";
                query = query + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                query += "ORDER BY record_id";

                dbCommand.CommandText = query;
                // The callback builds one DataRow per record read and adds it to the table.
                CmdExecutor.executeReader(dbCommand, rd =>
                    {
                        DataRow row = ipccDataTable.NewRow();
                        row["record_id"] = rd["record_id"];
                        row["ipcc_code"] = rd["ipcc_code"];
                        row["chemical"] = rd["chemical"];
                        row["ch_produced"] = rd["ch_produced"];
                        row["ef_value"] = rd["ef_value"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk"];
                        row["documentation"] = rd["documentation"];
                        ipccDataTable.Rows.Add(row);
                    });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Processes a newly added ipccDataTable row.
        /// </summary>
        /// <param name="row">The newly modified ipccDataTable row.</param>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Processes a modified ipccDataTable row.
        /// </summary>
        /// <param name="row">The modified ipccDataTable row.</param>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // Rewrites every editable column of the row, keyed by record_id. ipcc_code and
            // chemical are never changed by this update.
            query = "UPDATE worksheet_2B4 SET ";
            if (row["ch_produced"] == DBNull.Value)
            {
                query += "ch_produced = NULL, ";
            }
            else
            {
                query = query + "ch_produced = " + Utilities.ToCultureInvariantString(row["ch_produced"]) + ", ";
            }
            if (row["ef_value"] == DBNull.Value)
            {
                query += "ef_value = NULL, ";
            }
            else
            {
                query = query + "ef_value = " + Utilities.ToCultureInvariantString(row["ef_value"]) + ", ";
            }
            // A missing notation key is stored as '' rather than NULL, so the key columns keep the
            // form the seeding inserts give them. Single quotes are doubled, for example NE's
            // becomes 'NE''s'.
            if (row["a_nk"] == DBNull.Value)
            {
                query += "a_nk = '', ";
            }
            else
            {
                query = query + "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            }
            if (row["e_nk"] == DBNull.Value)
            {
                query += "e_nk = '', ";
            }
            else
            {
                query = query + "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "', ";
            }
            if (row["documentation"] == DBNull.Value)
            {
                query += "documentation = NULL ";
            }
            else
            {
                // In documentation a single quote is replaced by a backtick rather than doubled,
                // so it's is stored as it`s. SaveXmlRecord doubles quotes instead, so imported
                // text keeps the apostrophe.
                query = query + "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
            }

            query = query + "WHERE record_id = " + row["record_id"].ToString();

            dbCommand.CommandText = query;

            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Processes a newly deleted ipccDataTable row.
        /// </summary>
        /// <param name="row">The newly deleted ipccDataTable row.</param>
        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// The body is empty, so this worksheet adds nothing to the uncertainty analysis table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Defines four read-only display columns for the default emission factor list that
        /// fillEFTable loads.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn("chemical", Type.GetType("System.String"));
            column.Caption = "Chemical";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("prod_process", Type.GetType("System.String"));
            column.Caption = "Production Process";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("value", Type.GetType("System.Double"));
            column.Caption = "N2O emission factor\n\r(kg N2O/tonne chemical)";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("remark", Type.GetType("System.String"));
            column.Caption = "Uncertainty";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// The param argument is not used, so every call loads the full default_ef_2B4 list in
        /// ef_id order, whatever the inventory.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            try
            {
                efTable.Clear();

                string query = "SELECT chemical, prod_process, value, remark ";
                query += "FROM default_ef_2B4 ";
                query += "ORDER BY ef_id";
                dbCommand.CommandText = query;

                CmdExecutor.executeReader(dbCommand, rd =>
                {
                    DataRow row = efTable.NewRow();
                    row["chemical"] = rd["chemical"];
                    row["prod_process"] = rd["prod_process"];
                    row["value"] = rd["value"];
                    row["remark"] = rd["remark"];
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region automatically calculated data
        /// <summary> 
        /// Returns the total emissions for the specified year and IPCC codes from the current inventory.
        /// </summary>
        /// <param name="inventoryYear">Year for which the total emissions should be calculated from database.</param>
        /// <param name="ipccCodeList">IPCC codes within an ArrayList for which the emissions should be calculated.</param>
        /// <returns>Returns the total emissions for the specified year and IPCC code from the current inventory.</returns>
        public override Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string cmdText = "";
            try
            {
                Emission em = null;
                // Multiplies production by factor for each row and sums per emission unit and e_nk
                // group. A row with NULL production or factor gives a NULL product, which SUM
                // skips. For example, rows of 100 × 9 and 50 × 0.1 in one group give 905 in that
                // group's unit.
                cmdText = "SELECT SUM(a.ch_produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                cmdText = cmdText + "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                cmdText += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                cmdText = cmdText + "c.worksheet = '" + WorksheetName + "' AND ";
                cmdText = cmdText + "b.[year] = " + inventoryYear.ToString() + " AND ";
                // IpccAggList.GetQueryFromIpccList supplies the contents of the IN list built from
                // ipccCodeList.
                cmdText = cmdText + "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                cmdText = cmdText + "a.gas_id = " + gasId.ToString() + " ";
                cmdText += "GROUP BY c.em_unit_id, a.e_nk";
                dbCommand.CommandText = cmdText;
                // em starts as null. Each grouped reader row becomes an Emission and is folded in
                // with the Emission + operator, so several units or notation keys add up into one
                // result.
                CmdExecutor.executeReader(dbCommand, rd => em += new Emission(gasId, rd));

                // With no matching rows em stays null, and a zero emission in Gg is returned
                // instead.
                return em != null ? em : new Emission(gasId, 0, "Gg");
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public override IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();            
            List<Activity> actList = new List<Activity>();
            // Returns one Activity per worksheet row for the given year and IPCC code. It joins on
            // the inventory year rather than the current inventory, so rows from every inventory
            // of that year are included.
            string cmdText = "SELECT ws.chemical AS description, ws.ch_produced AS activity, ";
            cmdText += "ipccws.activity_unit_id, ws.a_nk ";
            cmdText = cmdText + "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            cmdText += "WHERE ";
            cmdText += "ws.inventory_id = i.inventory_id AND ";
            cmdText = cmdText + "i.year = " + inventoryYear.ToString() + " AND ";
            cmdText = cmdText + "ipccws.worksheet = '" + WorksheetName + "' AND ";
            cmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            cmdText += "ws.ipcc_code = @ipccCode";
            dbCommand.CommandText = cmdText;
            // The IPCC code goes in as the @ipccCode parameter. AddParameter turns a null code
            // into an empty string.
            AddParameter(dbCommand, "@ipccCode", ipccCode);

            CmdExecutor.executeReader(dbCommand, data =>
            {
                actList.Add(new Activity(data));
            });
            return actList;
        }
        #endregion

        #region private WorksheetData managed static methods
        /// <summary>
        /// Returns the worksheet data within an XML data structure.
        /// </summary>
        /// <param name="xmlRootElement">Root element of the XML data structure to be filled in this function.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;

            DbCommand dbCommand = CmdFactory.getDbCommand();

            // A NULL value is written as an element with the nil attribute in the XML Schema
            // instance namespace rather than as empty text. This lets SaveXmlRecord tell NULL from
            // an empty string.
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            // Reads the current inventory's rows for the given code and writes each as
            // record/worksheet2B4. The child elements appear in the order SaveXmlRecord reads them
            // with ReadToFollowing, so both methods must keep that order.
            string query = "SELECT gas_id, chemical, ch_produced, ef_value, a_nk, e_nk, ";
            query += "documentation ";
            query += "FROM worksheet_2B4 WHERE ";
            query = query + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = @ipccCode";

            dbCommand.CommandText = query;
            AddParameter(dbCommand, "@ipccCode", ipccCode);
            CmdExecutor.executeReader(dbCommand, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B4");
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                // The ipccCode element takes the argument rather than a column; the WHERE clause
                // guarantees they are equal.
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chemical");
                // The string casts for chemical and both notation keys rely on these columns never
                // being NULL. The seeding, ModifyRow and ClearDatabaseTables keep that true by
                // writing '' for empty keys.
                xmlDataElement.InnerText = (string)rd["chemical"];
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chProduced");
                if (rd["ch_produced"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ch_produced"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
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
                xmlDataElement.InnerText = (string)rd["a_nk"];
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = (string)rd["e_nk"];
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
        /// Saves an XML data record of this worksheet to the database.
        /// </summary>
        /// <param name="xmlRecord">XML data record to be saved to the database.</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Reads one record forward-only. Each ReadToFollowing skips past earlier content, so
            // the elements must come in the order FillXmlWorksheetData writes them.
            string query;
            string ipccCode;
            string chemical;
            string chProduced;
            string efValue;
            string adNotKey;
            string emNotKey;
            string doc;

            DbCommand dbCommand = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();

            // A record whose code is not in ipccList is dropped before anything else is read.
            // handleIpccCode is called only for accepted codes.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            else
            {
                handleIpccCode(ipccCode);
            }

            // The code is turned into an SQL literal with its quotes doubled, so 2.B.4 becomes
            // '2.B.4'.
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("gasId");
            // gasId is read only to move past it; gas_id is not updated.
            xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("chemical");
            chemical = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("chProduced");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
            	chProduced = "NULL";
            }
            else
            {
            	// The text is parsed and reformatted with the invariant culture and the round-trip
            	// format, so 1234.5 reaches the SQL as 1234.5 on any machine. Non-numeric text
            	// makes double.Parse throw, and the UPDATE is not run.
            	chProduced = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("efValue");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = "NULL";
            }
            else
            {
                efValue = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("adNotationKey");
        	adNotKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            emNotKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
            	doc = "NULL";
            }
            else
            {
                doc = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // The target row is found by current inventory, IPCC code and chemical rather than by
            // record_id, so a record lands on the seeded row of the same chemical. If no such row
            // exists, the UPDATE changes nothing.
            query = "UPDATE worksheet_2B4 SET ";
            query = query + "ch_produced = " + chProduced + ", ";
            query = query + "ef_value = " + efValue + ", ";
            query = query + "a_nk = " + adNotKey + ", ";
            query = query + "e_nk = " + emNotKey + ", ";
            query = query + "documentation = " + doc + " ";
            query += "WHERE ";
            query = query + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query = query + "ipcc_code = " + ipccCode + " AND ";
            query = query + "chemical = " + chemical;

            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // Clearing resets the values to their seeded state but keeps the rows, so later edits
            // and imports still find them.
            string query = "UPDATE worksheet_2B4 SET ";
            query += "ch_produced = NULL, ";
            query += "ef_value = NULL, ";
            query += "a_nk = '', ";
            query += "e_nk = '', ";
            query += "documentation = NULL ";
            query += "WHERE ";
            // The rows are chosen by the given inventory and the IPCC code.
            query = query + "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = @ipccCode";

            dbCommand.CommandText = query;
            AddParameter(dbCommand, "@ipccCode", ipccCode);
            CmdExecutor.executeNonQuery(dbCommand);
        }

        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's N2O emissions, gas id 3 converted to Gg, to the row's em_n2o.
            // The cast needs em_n2o to already hold a double; a DBNull there would fail.
            row["em_n2o"] = (double)row["em_n2o"] + (ComputeEmissions(year, ipccAggList.IpccCodeList, 3)).ToGg().Value;
        }
        #endregion

        /// <summary>
        /// Builds the production column label in the form "text (text)" from two getText lookups.
        /// It is passed to the production parameter in InitializeIpccDataTable.
        /// </summary>
        private string ChemicalProduced
        {
            get
            {
                return string.Format("{0} ({1})", getText(246), getText(158));
            }
        }

        /// <summary>
        /// Builds the emission factor label in the same "text (text)" form, used by the factor
        /// parameter.
        /// </summary>
        private string EmissionFactor
        {
            get
            {
                return string.Format("{0} ({1})", getText(220), getText(1219));
            }
        }

        private static void AddParameter(DbCommand dbCommand, string name, string value)
        {
            DbParameter parameter = dbCommand.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? string.Empty;
            dbCommand.Parameters.Add(parameter);
        }

    }
}
