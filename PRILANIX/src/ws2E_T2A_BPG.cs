using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Data;
using System.Data.Common;
using static PRILANIX.Managers;

namespace PRILANIX
{
    /// <summary>
    /// Summary description for ws2E_T2A_BPG.
    /// </summary>
    internal class ws2E_T2A_BPG : AWorksheet
    {
        public ws2E_T2A_BPG(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
        }

        #region Inventory Copy methods
        /// <summary>
        /// Initialize inventory worksheet data.
        /// </summary>
        /// <param name="inventory">New inventory.</param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // Not in use here
        }

        /// <summary>
        /// Initialize inventory uncertainty activity data.
        /// </summary>
        /// <param name="inventory">New Inventory</param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Not in use here
        }

        /// <summary>
        /// Initialize inventory uncertainty emission factor data.
        /// </summary>
        /// <param name="inventory">New Inventory</param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Not in use here
        }

        /// <summary>
        /// Copies activity and emission data.
        /// </summary>
        /// <param name="sourceInventory">Source inventory</param>
        /// <param name="targetInventory">Target inventory</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Not in use here
        }
        #endregion

        #region Worksheet data methods
        /// <summary>
        /// Initializes the data table used when filling worksheet data.
        /// </summary>
        /// <param name="ipccDataTable">The data table used when filling worksheet data.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            DataColumn column = null;

            // The table is rebuilt from scratch on each call: rows are cleared first, then
            // columns.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            // Initialize row identifier.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            // Initialize parameter list.
            this.Parameters.Clear();

            // Column "record_id".
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Column "plant".
            column = new DataColumn("plant", typeof(string));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The plant is looked up from worksheet_2E_manager by record_id.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, this.LegendPlant)
            {
                Expression = "(SELECT plant FROM worksheet_2E_manager WHERE record_id = " + ipccDataTable.TableName + ".record_id)"
            });

            // Column "gas_id".
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName, "gas_id", this.LegendGas, "gas_id", false)
            {
                AllowCellMerging = false
            });

            // Column "bp_gas".
            column = new DataColumn("bp_gas", typeof(Gas));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName, "bp_gas_id", this.LegendBpGas, "bp_gas_id")
            {
                AllowCellMerging = false
            });

            // Column "consumption".
            column = new DataColumn("consumption", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Column "ef_value".
            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
                                   column, this.LegendEmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Adds bp_gas_id to the EF parameter's primary key, so a time series value belongs to
            // one record and one by-product gas rather than to the record alone.
            this.Parameters[this.Parameters.Count - 1].PrimaryKeyDefinitionList.Items.Add("bp_gas_id", new PrimaryKeyDefinition<short>("bp_gas_id"));

            // Column "heel".
            column = new DataColumn("heel", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Column "ec".
            column = new DataColumn("ec", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Column "dec".
            column = new DataColumn("dec", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Column "e_nk".
            column = new DataColumn("e_nk", Type.GetType("System.String"));
            // New rows get an empty notation key rather than DBNull, which is what ModifyRow and
            // the export then see.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            // Column "documentation".
            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Reads worksheet data and fills data into the data table.
        /// </summary>
        /// <param name="ipccDataTable">The data table into which worksheet data is to be filled.</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string commandString = "";

            // Fetched once before reading. Entries are keyed "plant_bpGasId", and element 2 of
            // each array is the dec value shown in the grid.
            IDictionary<string, double?[]> decValues = ws2E_Manager_BP.GetDecValues(
                ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode);

            ipccDataTable.Clear();
            try
            {
                commandString = "SELECT m.record_id, m.plant, m.bp_gas_id, m.heel, m.consumption, m.ec, ";
                commandString = commandString + "ws.ef_value, ws.e_nk, ws.documentation FROM (";
                commandString = commandString + " (SELECT a.record_id, a.plant, g.gas_id as bp_gas_id, a.heel, a.cons_total as consumption, ";
                commandString = commandString + " a.ec_total as ec ";
                commandString = commandString + " FROM worksheet_2E_manager a, gas g ";
                commandString = commandString + " WHERE a.inventory_id=" + ShrItems.CurrentInventory.InventoryId + " AND ";
                commandString = commandString + " a.ipcc_code='" + EscapeQueryString(ShrItems.IpccCategory.IpccCode) + "' AND ";
                commandString = commandString + " a.gas_id=" + ShrItems.Gas.Id + " AND ";
                // Every manager record is paired with each of these candidate by-product gases.
                // The LEFT JOIN below then keeps pairs that have no stored worksheet row yet, so
                // their ef_value comes back null and the EF can still be entered.
                commandString = commandString + " g.gas_id IN (61,62,63,36)) as m ";
                commandString = commandString + "LEFT JOIN ";
                commandString = commandString + this.WorksheetName + " ws ON ws.record_id = m.record_id AND ws.bp_gas_id = m.bp_gas_id) ";
                commandString = commandString + "ORDER BY m.plant, m.bp_gas_id";

                dbCommand.CommandText = commandString;

                CmdExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
                {
                    // A gas is never listed as its own by-product. The same rule is applied by the
                    // query filters in ComputeEmissions and AddEmissions and by
                    // OnBeforeNewRowIdentifierRow. The unboxing cast requires the reader to return
                    // bp_gas_id as a 16-bit integer; any other boxed type throws
                    // InvalidCastException.
                    if ((short)rd["bp_gas_id"] == ShrItems.Gas.Id)
                        return;
                    var decKey = string.Format("{0}_{1}", rd["plant"].ToString(), rd["bp_gas_id"].ToString());

                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["plant"] = rd["plant"];
                    row["bp_gas"] = MngGas.GetItem((short)rd["bp_gas_id"]);
                    row["consumption"] = rd["consumption"];
                    row["ef_value"] = rd["ef_value"];
                    row["heel"] = rd["heel"];
                    row["ec"] = rd["ec"];
                    // dec stays DBNull when the plant/gas entry is missing or its third element is
                    // null, so the cell shows empty rather than 0.
                    row["dec"] = (decValues.ContainsKey(decKey) && decValues[decKey][2].HasValue) ? (object)decValues[decKey][2].Value : DBNull.Value;
                    row["e_nk"] = Utilities.Convert2StringOrDefault(rd["e_nk"], string.Empty);
                    row["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds a row to worksheet data table.
        /// </summary>
        /// <param name="row">Row to be added to worksheet data table.</param>
        protected override void AddRow(DataRow row)
        {		
        }

        /// <summary>
        /// Updates a row to worksheet data table.
        /// </summary>
        /// <param name="row">Row to be updated to worksheet data table.</param>
        protected override void ModifyRow(DataRow row)
        {
            string commandString = "";
            DbCommand dbCommand = CmdFactory.getDbCommand();
            Gas bpGas = row["bp_gas"] as Gas;

            // Update ws data first.
            commandString = "UPDATE " + this.WorksheetName + " SET ";
            commandString = commandString + "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            commandString = commandString + "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            commandString = commandString + "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            commandString = commandString + "WHERE ";
            commandString = commandString + "record_id = " + row["record_id"].ToString() + " AND ";
            commandString = commandString + "bp_gas_id = " + bpGas.Id.ToString();
            dbCommand.CommandText = commandString;

            // executeNonQuery returns the number of affected rows. 0 means no worksheet row exists
            // yet for this record and by-product gas, so one is created with the current
            // inventory, code and gas.
            if (CmdExecutor.executeNonQuery(dbCommand) == 0) // Record does not exist already.
            {
                commandString = "INSERT INTO " + this.WorksheetName + " (record_id, inventory_id, ipcc_code, gas_id, bp_gas_id, ef_value, e_nk, documentation) VALUES (";
                commandString = commandString + row["record_id"].ToString() + ", ";
                commandString = commandString + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                commandString = commandString + "'" + EscapeQueryString(ShrItems.IpccCategory.IpccCode) + "', " + ShrItems.Gas.Id + ", " + bpGas.Id.ToString() + ", ";
                commandString = commandString + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
                commandString = commandString + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
                commandString = commandString + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
                dbCommand.CommandText = commandString;
                CmdExecutor.executeNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Deletes a row from worksheet data table.
        /// </summary>
        /// <param name="row">Row to be deleted from worksheet data table.</param>
        protected override void DeleteRow(DataRow row)
        {	
        }
        #endregion

        #region Default EF Methods

        /// <summary>
        /// Initializes the data table used when fillint the EF list.
        /// </summary>
        /// <param name="efTable">The data table used when collecting ef's.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            DataColumn column = null;

            efTable.Clear();
            efTable.Columns.Clear();

    		// Column name "gas_id"
            column = new DataColumn("gas_id", typeof(short));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

    		// Column name "bp_gas_id"
            column = new DataColumn("bp_gas_id", typeof(short));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

		    // Column name "ef_value"
            column = new DataColumn("ef_value", typeof(double));
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Fills the "efTable" data table with data from worksheet
        /// </summary>
        /// <param name="efTable">Table to fill with EF data</param>
        /// <param name="param">Crate ef list params.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string commandString = "";

        	efTable.Clear();
            try
            {
                commandString = "SELECT gas_id, bp_gas_id, ef_value FROM default_ef_2E_t2 WHERE ";
                commandString = commandString + "ipcc_code = '" + EscapeQueryString(param.IpccCode) + "' AND ";
                commandString = commandString + "ef_type = 'bpg_total'";

                dbCommand.CommandText = commandString;

                CmdExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
                {
                    DataRow row = efTable.NewRow();
                    row["gas_id"] = rd["gas_id"];
                    row["bp_gas_id"] = rd["bp_gas_id"];
                    row["ef_value"] = rd["ef_value"];
                    efTable.Rows.Add(row);
                    return;
                });
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Emission calculation methods
        /// <summary>
        /// Computes emissions for the worksheet based on worksheet data and retrieves computed emission
        /// </summary>
        /// <param name="inventoryYear">The current inventory year</param>
        /// <param name="ipccCodeList">List of IPCC codes</param>
        /// <param name="gasId">The gas used for aggregation</param>
        /// <returns>The computed emission</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string commandString = "";

            int _inventoryId;
            short _gasId = gasId;
            string _oldIpccCode = "";
            try
            {
                // An inventory year with no inventory yields a zero emission instead of an
                // exception.
                _inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return new Emission(_gasId, 0, "Gg");
            }

        	try
            {
                commandString = "SELECT m.ipcc_code, m.plant, m.cons_total, m.heel, m.ec_total, ws.ef_value, ";
                commandString = commandString + "c.em_unit_id, IIF(ISNULL(ws.e_nk), '', ws.e_nk) as e_nk FROM ";
                commandString = commandString + "((" + this.WorksheetName + " ws ";
                commandString = commandString + "INNER JOIN ipcc_gas_ass c ON ws.ipcc_code = c.ipcc_code AND ws.bp_gas_id = c.gas_id) ";
                commandString = commandString + "INNER JOIN worksheet_2E_manager m ON ws.record_id = m.record_id) ";
                commandString = commandString + "WHERE c.worksheet = '" + this.WorksheetName + "' AND ";
                commandString = commandString + "ws.inventory_id = " + _inventoryId + " AND ";
                // Aggregation here is by by-product gas: only rows whose bp_gas_id is the
                // requested gas are summed.
                commandString = commandString + "ws.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                commandString = commandString + "ws.bp_gas_id = " + _gasId + " AND ";
                // Excludes rows where the by-product equals the source gas, matching the rows the
                // grid offers.
                commandString = commandString + "ws.gas_id <> ws.bp_gas_id ";
                commandString = commandString + "ORDER BY m.ipcc_code";

                dbCommand.CommandText = commandString;

                Emission emission = null;
                IDictionary<string, double?[]> decValues = null;

                CmdExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
                {
                    // Rows come ordered by ipcc_code, so dec values are fetched once per code
                    // rather than once per row. The lookup stays correct without the ordering,
                    // only slower.
                    if (_oldIpccCode != (string)rd["ipcc_code"])
                    {
                        _oldIpccCode = (string)rd["ipcc_code"];
                        decValues = ws2E_Manager_BP.GetDecValues(_inventoryId, _oldIpccCode);
                    }
                    // The key must use the same "plant_bpGasId" format as the dictionary built by
                    // GetDecValues. _gasId equals ws.bp_gas_id here because of the filter in the
                    // query.
                    var decKey = string.Format("{0}_{1}", rd["plant"].ToString(), _gasId);
                    // A plant/gas pair with no dec entry gets dec 0. The abatement factor then
                    // becomes 1, so the emission is not reduced.
                    double dec = (decValues.ContainsKey(decKey)) ? Utilities.Convert2DoubleOrDefault(decValues[decKey][2], 0) : 0;

                    // Net emission is consumption × EF × (1 − heel) × (1 − ec × dec). For example,
                    // 100 × 0.02 × (1 − 0.1) × (1 − 0.5 × 0.9) = 2 × 0.9 × 0.55 = 0.99. The amount
                    // is in the unit given by em_unit_id, whatever the variable name says.
                    double emissionAmountGg =
                            Utilities.Convert2DoubleOrDefault(rd["cons_total"], 0) *
                            Utilities.Convert2DoubleOrDefault(rd["ef_value"], 0) *
                            (1 - (Utilities.Convert2DoubleOrDefault(rd["heel"], 0))) *
                            (1 - Utilities.Convert2DoubleOrDefault(rd["ec_total"], 0) * dec);

                    // em_unit_id must come back as a 16-bit integer; it is unboxed as short and
                    // then widened to int.
                    emission += new Emission(_gasId, emissionAmountGg, (int)(short)rd["em_unit_id"], (string)rd["e_nk"]);
                    return;
                });

                // emission stays null when the query returns no rows, so a zero emission in Gg is
                // returned in that case.
                return (emission == null) ? new Emission(_gasId, 0, "Gg") : emission;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Emission Recalculation Methods
        /// <summary>
        /// Retrieves a list of Activity objects with data collected in the worksheet that summarize the emissions
        /// </summary>
        /// <returns>List of Activity objects</returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>(); // Nothing to return for this cell.
        }
        #endregion

        #region Xml methods

        /// <summary>
        /// Fills an Xml element with worksheet data for the given record id.
        /// </summary>
        /// <param name="xmlRootElement">The xml element to be filled.</param>
        /// <param name="recordId">The record id for the record to be retrieved.</param>
        public static void FillXmlWorksheetData(XmlElement xmlRootElement, int recordId)
        {
            XmlElement xmlDataElement;
            DatabaseManager manager = DatabaseManager.Instance;
            DbCommand dbCommand = manager.CommandFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            // A static method has no WorksheetName, so the table is named directly. It must stay
            // the same table the instance methods use.
            string commandString = "SELECT bp_gas_id, ef_value, e_nk, documentation FROM worksheet_2E_t2a_bpg WHERE record_id = " + recordId.ToString();
            dbCommand.CommandText = commandString;

            manager.CommandExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
            {
                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2ET2ABPG");

                // Add 
                //  <bpGasId>short</bpGasId>
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("bpGasId");
                xmlDataElement.InnerText = rd["bp_gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                // Add 
                //  <emissionFactor>value</emissionFactor>
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                // A null EF is written as xsi:nil so the import can restore NULL rather than parse
                // an empty string.
                if (rd["ef_value"] != DBNull.Value)
                {
                    // Invariant culture keeps the text readable by the invariant parse on import.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                }
                else
                {
                    // xsi:nil="true"
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                // Add
                //  <emNotationKey>value</emNotationKey>
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                // A DBNull notation key becomes an empty string here, and the import stores it as
                // ''.
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                // Add
                //  <documentation>value</documentation>
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    // xsi:nil="true"
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                // Append
                //  <worksheet2ET2ABPG></worksheet2ET2ABPG>
                xmlRootElement.AppendChild(xmlElement);
                
                return;
            });
       }

        /// <summary>
        /// Fills an Xml element with worksheet data for the given inventory year and ipcc code.
        /// </summary>
        /// <param name="xmlRootElement">The xml element to be filled.</param>
        /// <param name="ipccCode">The IPCC Code for the records to be retrieved.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            // Not in use here.
        }

        /// <summary>
        /// Saves a record into worksheet table into the database.
        /// </summary>
        /// <param name="xmlRecord">The xml reader at the position of the item to be loaded.</param>
        /// <param name="recordId">The id of the record to be updated or be inserted.</param>
        /// <param name="ipccCode">Current IPCC Code.</param>
        /// <param name="gasId">Current Gas id.</param>
        public static void SaveXmlRecord(XmlReader xmlRecord, int recordId, string ipccCode, short gasId)
        {
            DatabaseManager manager = DatabaseManager.Instance;
            DbCommand dbCommand = manager.CommandFactory.getDbCommand();

            // Create variables for row field values.
            // bp_gas_id
            xmlRecord.ReadToFollowing("bpGasId");
            // Parsing and reformatting ensures only a valid short reaches the SQL text. A
            // non-numeric value throws FormatException, and one outside the short range throws
            // OverflowException.
            string bpGasId = short.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            // ef_value
            xmlRecord.ReadToFollowing("emissionFactor");
            string emissionFactor;
            // GetAttribute matches the qualified name, so a nil value is recognised only when the
            // file uses the "xsi" prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                emissionFactor = "NULL";
            }
            else
            {
                // The "R" format round-trips the double, and invariant culture keeps '.' as the
                // decimal separator in the SQL text.
                emissionFactor = double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            // e_nk
            xmlRecord.ReadToFollowing("emNotationKey");
            string emissionNotationKey = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

            // documentation
            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";
            }

            // Always inserts and never updates. The inventory id comes from the current inventory,
            // not from the file.
            var commandString = "INSERT INTO worksheet_2E_t2a_bpg (record_id, inventory_id, ipcc_code, gas_id, ";
            commandString += "bp_gas_id, ef_value, e_nk, documentation) VALUES (";
            commandString = commandString + recordId + ", " +
                                            SharedItems.Instance.CurrentInventory.InventoryId.ToString() + ", " +
                                            "'" + EscapeQueryString(ipccCode) + "', " +
                                            gasId + ", " +
                                            bpGasId + ", " +
                                            emissionFactor + ", " +
                                            emissionNotationKey + ", " +
                                            documentation + ")";
            dbCommand.CommandText = commandString;
            manager.CommandExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Saves records in an Xml node into worksheet table in the database.
        /// </summary>
        /// <param name="xmlRecord">The xml reader at the position of the first record to be loaded.</param>
        /// <param name="ipccList">List of available ipcc codes in the current inventory.</param>
        /// <param name="handleIpccCode">Method to be called for handling a new ipcc code</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Not in use here.
        }

        /// <summary>
        /// Doubles single quotes so that the value can be placed inside a quoted query literal.
        /// </summary>
        /// <param name="value">Text value.</param>
        /// <returns>Escaped text value.</returns>
        private static string EscapeQueryString(string value)
        {
            // Doubling quotes keeps text inside a single-quoted literal. A null is returned as
            // null, which string concatenation turns into nothing.
            return (value == null) ? null : value.Replace("'", "''");
        }
        #endregion

        /// <summary>
        /// Add row data to total estimate dataset for national inventory total
        /// </summary>
        /// <param name="row">Total estimate dataset row to add emissions to</param>
        /// <param name="year">Year of inventory</param>
        /// <param name="ipccAggList">IPCC aggregation list containing IPCC codes and aggregation variables</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            int _inventoryId;
            try
            {
                // An inventory year with no inventory adds nothing to the total row.
                _inventoryId = Inventory.GetIdByYear(year);
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }

            DbCommand dbCommand = CmdFactory.getDbCommand();
            string commandString = "";
            string _oldIpccCode = "";
            commandString = "SELECT m.ipcc_code, m.plant, m.cons_total, m.heel, m.ec_total, ";
            commandString = commandString + "g.gas_group_id, ws.bp_gas_id, ws.ef_value, ";
            commandString = commandString + "c.em_unit_id, IIF(ISNULL(ws.e_nk), '', ws.e_nk) as e_nk FROM ";
            commandString = commandString + "(((" + this.WorksheetName + " ws ";
            commandString = commandString + "INNER JOIN ipcc_gas_ass c ON ws.ipcc_code = c.ipcc_code AND ws.bp_gas_id = c.gas_id) ";
            commandString = commandString + "INNER JOIN gas g ON ws.bp_gas_id = g.gas_id) ";
            commandString = commandString + "INNER JOIN worksheet_2E_manager m ON ws.record_id = m.record_id) ";
            commandString = commandString + "WHERE c.worksheet = '" + this.WorksheetName + "' AND ";
            commandString = commandString + "ws.inventory_id = " + _inventoryId + " AND ";
            commandString = commandString + "ws.ipcc_code IN (" + ipccAggList.Query + ") AND ";
            commandString = commandString + "ws.gas_id <> ws.bp_gas_id ";
            commandString = commandString + "ORDER BY m.ipcc_code";

            dbCommand.CommandText = commandString;

            string rowKey = "";
            IDictionary<string, double?[]> decValues = null;

            CmdExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
            {
                // dec values are reloaded only when the code changes, which relies on the ORDER BY
                // below.
                if (_oldIpccCode != (string)rd["ipcc_code"])
                {
                    _oldIpccCode = (string)rd["ipcc_code"];
                    decValues = ws2E_Manager_BP.GetDecValues(_inventoryId, _oldIpccCode);
                }
                // The key must match the "plant_bpGasId" format used in FillWorksheetData and
                // ComputeEmissions.
                var decKey = string.Format("{0}_{1}", rd["plant"].ToString(), (short)rd["bp_gas_id"]);
                // A missing plant/gas entry gives dec 0, which leaves the emission unabated.
                double dec = (decValues.ContainsKey(decKey)) ? Utilities.Convert2DoubleOrDefault(decValues[decKey][2], 0) : 0;

				// Same formula as ComputeEmissions, so the national totals and the per-gas
				// emission agree. For example, consumption 100, EF 0.02, heel 0.1, ec 0.5 and dec
				// 0.9 give 0.99 in the em_unit_id unit.
				double emissionAmountGg =
                        Utilities.Convert2DoubleOrDefault(rd["cons_total"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["ef_value"], 0) *
                        (1 - (Utilities.Convert2DoubleOrDefault(rd["heel"], 0))) *
                        (1 - Utilities.Convert2DoubleOrDefault(rd["ec_total"], 0) * dec);

                // true adds the amount as CO2 equivalent through the gas GWP. false adds it in
                // mass units to a gas-specific column.
                bool useCO2Charter = true;
                rowKey = "";
                switch ((short)rd["gas_group_id"])
                {
                    case 3: // HFCs
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["bp_gas_id"])
                            {
                                case 36: // HFC-23
                                    rowKey = "em_hfc_23";
                                    useCO2Charter = false;
                                    break;
                                case 41: // HFC-134
                                    rowKey = "em_hfc_134";
                                    useCO2Charter = false;
                                    break;
                                default: // HFC-Other
                                    rowKey = "em_hfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            rowKey = "em_hfc";
                        }
                        break;
                    case 5: // PFCs
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["bp_gas_id"])
                            {
                                case 61: // CF4
                                    rowKey = "em_pfc_cf4";
                                    useCO2Charter = false;
                                    break;
                                case 62: // C2F6
                                    rowKey = "em_pfc_c2f6";
                                    useCO2Charter = false;
                                    break;
                                default: // PFC-Other
                                    rowKey = "em_pfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            rowKey = "em_pfc";
                        }
                        break;
                    case 7: // SF6
                        rowKey = "em_sf6";
                        // Under the 96 mapping SF6 is reported in mass units; otherwise it is
                        // reported as CO2 equivalent.
                        useCO2Charter = (ipccAggList.Is96Mapping) ? false : true;
                        break;
                    // Indirect gases are always summed in mass units. A by-product gas outside
                    // 68–71 leaves rowKey empty and adds nothing.
                    case 6: // Indirect GHGs 
                        useCO2Charter = false;
                        switch ((short)rd["bp_gas_id"])
                        {
                            case 68:
                                rowKey = "em_so2";
                                break;
                            case 69:
                                rowKey = "em_nox";
                                break;
                            case 70:
                                rowKey = "em_nmvoc";
                                break;
                            case 71:
                                rowKey = "em_co";
                                break;
                        }
                        break;
                    case 8: // Other gases with CO2 eqivalent
                        rowKey = "em_ohg1";
                        break;
                    default:
                        break;
                }
                // Rows whose rowKey is not a column of the result table add nothing.
                if (!row.Table.Columns.Contains(rowKey))
                    return;
                Emission emission = new Emission((short)rd["bp_gas_id"], emissionAmountGg, (int)(short)rd["em_unit_id"]);

                if (useCO2Charter)
                {
                    if (ShrItems.GwpType.HasGwpValue((short)rd["bp_gas_id"]))
                    {
                        // The cast requires the column to already hold a double, so the total row
                        // must be initialised with numbers, not DBNull.
                        row[rowKey] = (double)row[rowKey] + (double)emission.ToGgCO2Equivalent((short)rd["bp_gas_id"]).Value;
                    }
                    else
                    {
                        // Under the 96 mapping a CO2-charted gas without a GWP value is not added
                        // anywhere. em_ohg2 is not checked by the Contains test above, so it must
                        // exist whenever the 96 mapping is off.
                        if (!ipccAggList.Is96Mapping)
                            // Other gases with CO2 eqivalent, if no GWP value defined then specify value in unit Gg
                            row["em_ohg2"] = (double)row["em_ohg2"] + (double)emission.ToGg().Value;
                    }
                }
                else
                {
                    // Gas-specific columns collect mass amounts converted to Gg.
                    row[rowKey] = (double)row[rowKey] + (double)emission.ToGg().Value;
                }
                return;
            });
        }

        /// <summary>
        /// Fills the "uaDataTable" data table with data from detailed uncertainty data table methods 
        /// </summary>
        /// <param name="uaDataTable">Result table to fill with uncertainty analysis data</param>
        /// <param name="yearBase">Base year of inventory</param>
        /// <param name="yearT">Current year of inventory</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // Nothing to report at this level of detail.
        }
        #region Properties
		
        /// <summary>
        /// Gets the name of the worksheet used when data is inserted in the IPCC_UA_RESULTS table
        /// and the corresponding data tables IpccTimeSeriesUaDataTable and IpccAbsoluteUnceretaintyUaDataTable.
        /// </summary>
        public override string UncertaintiesWorksheetName
		{
			get { return "worksheet_2E"; }
		}
        #endregion

        /// <summary>
        /// Deletes every worksheet row of one inventory and code. ClearDatabaseTables does nothing,
        /// so rows for this worksheet are removed only through this method.
        /// </summary>
        public static void ClearDatabaseTablesExt(int inventoryId, string ipccCode)
        {
            DatabaseManager manager = DatabaseManager.Instance;
            DbCommand dbCommand = manager.CommandFactory.getDbCommand();
            string commandString = "DELETE FROM worksheet_2E_t2a_bpg WHERE ";
            commandString = commandString + "inventory_id = " + inventoryId + " AND ";
            commandString = commandString + "ipcc_code = '" + EscapeQueryString(ipccCode) + "'";
            dbCommand.CommandText = commandString;
            manager.CommandExecutor.executeNonQuery(dbCommand);
        }
		/// <summary>
        /// Clears the database tables of all data
        /// </summary>
        /// <param name="inventoryId">The current inventory id</param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
            // Nothing to delete at this category.
		}

        /// <summary>
        /// Filter out given row. Row is not added to worksheet!
        /// </summary>
        /// <param name="rd">Worksheet data</param>
        /// <returns>true, Add row to worksheet; false, do not add.</returns>
        protected override bool OnBeforeNewRowIdentifierRow(IDataRecord rd)
        {
            // Keeps the row identifier in line with FillWorksheetData, which also drops rows whose
            // by-product gas equals the source gas.
            if ((short)rd["gas_id"] == (short)rd["bp_gas_id"])
                return false;
            return base.OnBeforeNewRowIdentifierRow(rd);
        }       

        #region Legend items

        private string LegendPlant
        {
            get { return this.getText(1809); }
        }

        private string LegendGas
        {
            get { return string.Format("{0}", this.getText(1819)); }
        }

        private string LegendBpGas
        {
            get { return string.Format("{0}", this.getText(1828)); }
        }

        private string LegendEmissionFactor
        {
            // Composed as "EF, B (unit/unit)" from three text entries.
            get { return string.Format("{0}, B ({1}/{2})", this.getText(220), this.getText(1829), this.getText(1830)); }
        }
        #endregion
    }
}
