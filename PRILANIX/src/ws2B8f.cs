using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for IPCC category 2.B.8.f. Each row stores a gas, a process type, a produced
    /// amount and an emission factor. Emissions are the sum of produced times the emission factor.
    /// </summary>
    class ws2B8f : AWorksheet
    {

        /// <summary>
        /// Initializes the worksheet's structure.
        /// </summary>
        /// <param name="worksheetName">The name of the worksheet (i.e. the
        /// name of the table in the UI).</param>
        /// <param name="xmlElementName">The name of the XML element passed
        /// when the file is parsed.</param>
        public ws2B8f(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            // Empty by design
        }

        /// <summary>
        /// Sets the initial (default) worksheet data for the inventory.  This data 
        /// is geared toward sample 2006 IPCC Guidelines applications, such as 
        /// country-specific emission factors, default oil fractions, etc.
        /// </summary>
        /// <param name="inventory">The target inventory, assumed to have just been
        /// created.</param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // Empty by design
        }

        /// <summary>
        /// Sets the initial (default) worksheet uncertainty data for activity data
        /// for the inventory.  This data is geared toward sample 2006 IPCC 
        /// Guidelines applications, such as country-specific emission factors, 
        /// default oil fractions, etc.
        /// </summary>
        /// <param name="inventory">The target inventory, assumed to have just been
        /// created.</param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Uses a range of +/-10%.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;
            cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, " +
                "worksheet, ad_u_lower, ad_u_upper) VALUES (";

            // One activity-data uncertainty row is written per new inventory. It is stored under
            // code 2.B.8.f and this worksheet's name.
            cmdText += inventory.InventoryId.ToString() + ", ";
            cmdText += "'2.B.8.f', ";
            cmdText += "'" + WorksheetName + "', ";
            cmdText += "-10, ";
            cmdText += "10)";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Sets the initial (default) worksheet uncertainty data for emission factors 
        /// for the inventory.  This data is geared toward sample 2006 IPCC 
        /// Guidelines applications, such as country-specific emission factors, 
        /// default oil fractions, etc.
        /// </summary>
        /// <param name="inventory">The target inventory, assumed to have just been
        /// created.</param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Empty by design
        }

        /// <summary>
        /// Copies the activity and emission worksheet data from the source to the target.
        /// </summary>
        /// <param name="sourceInventory">The source inventory of the data.</param>
        /// <param name="targetInventory">The target inventory for the data.</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
            Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // Insert the input/output data.
            cmdText = "INSERT INTO worksheet_2B8f (inventory_id, ipcc_code, gas_id, proc_type, produced, ";
            cmdText += "ef_value, a_nk, e_nk, documentation) ";
            // The target inventory id replaces the source id. All other listed columns are copied
            // as they are. record_id is not listed, so the copies get new keys. Worksheet remarks
            // are not part of this copy.
            cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ",ipcc_code, ";
            cmdText += "gas_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
            cmdText += "FROM worksheet_2B8f WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes the IpccDataTable required for the worksheet's data grid.
        /// </summary>
        /// <param name="ipccDataTable">The data table to initialize.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Clear the data table to start from a completely empty slate.
            ipccDataTable.Clear();

            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            // Grid rows are identified by gas and process type together.
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<Gas, Int16>("worksheet_2B8f", "gas_id",
                    "Gas", "gas_id"));
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, string>("worksheet_2B8f", "proc_type",
                    ProcessType, "proc_type", false));

            // The list is cleared so that calling this method again does not add the two
            // parameters a second time.
            Parameters.Clear();
            Parameters.Add(
                new TimeseriesParameter<double?, int>("worksheet_2B8f", "produced",
                    Produced, ParameterType.ActivityData, "a_nk"));
            Parameters.Add(
                new TimeseriesParameter<double?, int>("worksheet_2B8f", "ef_value",
                    EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // The emission factor parameter is tied to the produced parameter as its parent. The
            // indexes follow the Add order above, so reordering those calls changes the link.
            Parameters[1].ParentParameter = Parameters[0];

            //----------------------------------------------------------------------//
            // The following code creates the worksheet's "constant" columns, which 
            // are required for all data worksheets.
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            // The id stays null for rows newly entered in the grid until AddRow stores the key
            // read back from the database.
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("proc_type", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("produced", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("emission_factor", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // The notation keys are never null and default to an empty string. AddRow and
            // ModifyRow bind them through ToString() without a DBNull check.
            column.AllowDBNull = false;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            //----------------------------------------------------------------------//
        }

        /// <summary>
        /// Fills the IpccDataTable object with data for the specified gas.  
        /// The data are arranged by process type and year.
        /// </summary>
        /// <param name="ipccDataTable">The IpccDataTable to fill.</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = "";

            // Clear out the destination data table.  This is required in
            // case a selected inventory or IPCC code doesn't have a record
            // in the database, which would mean no records are returned and,
            // thus, we wouldn't clear the data grid.
            ipccDataTable.Clear();

            try
            {
                //---------------------------------//
                // Part 1 - Process Type, Produced //
                //---------------------------------//

                cmdText = "SELECT record_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
                cmdText += "FROM worksheet_2B8f WHERE ";
                // Rows are selected by current inventory and current gas. The IPCC code is not
                // part of this filter.
                cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                cmdText += "gas_id = " + ShrItems.Gas.Id;
                cmd.CommandText = cmdText;
                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord rd)
                    {
                        DataRow dr = ipccDataTable.NewRow();
                        dr["record_id"] = rd["record_id"];
                        dr["proc_type"] = rd["proc_type"];
                        dr["produced"] = rd["produced"];
                        dr["emission_factor"] = rd["ef_value"];
                        dr["a_nk"] = rd["a_nk"];
                        dr["e_nk"] = rd["e_nk"];
                        dr["documentation"] = rd["documentation"];
                        ipccDataTable.Rows.Add(dr);
                    });

                //------------------------//
                // Part 2 - Worksheet Remarks //
                //------------------------//
                cmdText = "SELECT remark FROM worksheet_remark WHERE ";
                cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                cmdText += "worksheet = '" + WorksheetName + "' AND ";
                cmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";
                cmd.CommandText = cmdText;
                // The remark is reset first, so an inventory with no remark row shows an empty
                // remark. If several rows match, the last one read is kept.
                ipccDataTable.WorksheetRemark = "";
                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord data)
                    {
                        ipccDataTable.WorksheetRemark = (string)data["remark"];
                    });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Adds a new row to the 2.B.8.f worksheet.
        /// </summary>
        /// <param name="row">The row containing the data to add.</param>
        protected override void AddRow(DataRow row)
        {
            string cmdText = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            cmdText = "INSERT INTO worksheet_2B8f (inventory_id, ipcc_code, gas_id, proc_type, ";
            cmdText += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";

            cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            cmdText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            cmdText += ShrItems.Gas.Id + ", ";

            if (row["proc_type"] == DBNull.Value)
                cmdText += "NULL, ";
            else
            {
                cmdText += "@proc_type, ";
                // Apostrophes in text are stored as backticks. Text read back can therefore differ
                // from what was typed.
                AddStringParameter(cmd, "@proc_type", row["proc_type"].ToString().Replace("'", "`"));
            }

            // Numbers are written into the SQL text in invariant culture, so the decimal separator
            // is always '.'. For example, 1,5 entered under a comma-decimal locale is sent as 1.5.
            if (row["produced"] == DBNull.Value)
                cmdText += "NULL, ";
            else
                cmdText += Utilities.ToCultureInvariantString(row["produced"]) + ", ";

            if (row["emission_factor"] == DBNull.Value)
                cmdText += "NULL, ";
            else
                cmdText += Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";

            // Parameters are added in the same order as their placeholders appear in the text.
            // This matters for providers that bind parameters by position rather than by name.
            cmdText += "@a_nk, ";
            AddStringParameter(cmd, "@a_nk", row["a_nk"].ToString());
            cmdText += "@e_nk, ";
            AddStringParameter(cmd, "@e_nk", row["e_nk"].ToString());

            if (row["documentation"] == DBNull.Value)
                cmdText += "NULL)";
            else
            {
                cmdText += "@documentation)";
                AddStringParameter(cmd, "@documentation", row["documentation"].ToString().Replace("'", "`"));
            }

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            // Update the ID.
            cmd.Parameters.Clear();
            // The new row's key is read back as the largest record_id in the table named by
            // WorksheetName. This gives the inserted row's id only while ids grow with each insert
            // and no other insert comes in between.
            cmdText = "SELECT MAX(record_id) FROM " + WorksheetName;
            cmd.CommandText = cmdText;
            // The grid row receives the database key here. ModifyRow and DeleteRow later locate
            // the record by that key.
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Modifies an existing row in the 2.B.8.f worksheet.
        /// </summary>
        /// <param name="row">The row containing the modified data.</param>
        protected override void ModifyRow(DataRow row)
        {
            string cmdText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            cmdText = "UPDATE worksheet_2B8f SET ";

            if (row["proc_type"] == DBNull.Value)
                cmdText += "proc_type = NULL, ";
            else
            {
                // The order of parameter calls must match the order of the placeholders in the SET
                // clause: proc_type, a_nk, e_nk, documentation.
                cmdText += "proc_type = @proc_type, ";
                AddStringParameter(cmd, "@proc_type", row["proc_type"].ToString().Replace("'", "`"));
            }

            if (row["produced"] == DBNull.Value)
                cmdText += "produced = NULL, ";
            else
                cmdText += "produced = " + Utilities.ToCultureInvariantString(row["produced"]) + ", ";

            if (row["emission_factor"] == DBNull.Value)
                cmdText += "ef_value = NULL, ";
            else
                cmdText += "ef_value = " + Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";

            cmdText += "a_nk = @a_nk, ";
            AddStringParameter(cmd, "@a_nk", row["a_nk"].ToString());
            cmdText += "e_nk = @e_nk, ";
            AddStringParameter(cmd, "@e_nk", row["e_nk"].ToString());

            if (row["documentation"] == DBNull.Value)
                cmdText += "documentation = NULL ";
            else
            {
                cmdText += "documentation = @documentation ";
                AddStringParameter(cmd, "@documentation", row["documentation"].ToString().Replace("'", "`"));
            }

            // The WHERE clause uses the current record_id. AddRow must have set it before any
            // modification reaches this point.
            cmdText += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Creates a string-typed parameter and appends it to the command. The position in the
        /// parameter list follows the call order.
        /// </summary>
        private static void AddStringParameter(DbCommand cmd, string name, string value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = DbType.String;
            parameter.Value = value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Deletes a row from the 2.B.8.f worksheet.
        /// </summary>
        /// <param name="row">The row containing the record to delete.</param>
        protected override void DeleteRow(DataRow row)
        {
            string cmdText = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            cmdText = "DELETE FROM " + WorksheetName + " WHERE ";
            // A row marked as deleted throws when its current values are read. The Original
            // version still holds the key that was loaded or assigned.
            cmdText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes the specified IpccEfTable instance for a specific greenhouse 
        /// gas emissions calculation.
        /// </summary>
        /// <param name="efTable">The IpccEfTable instance to initialize.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn column = null;

            // The default factor table is for display only, so every column is read-only.
            column = new DataColumn("process", System.Type.GetType("System.String"));
            column.Caption = "Process Configuration";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("fs_prim", System.Type.GetType("System.Double"));
            column.Caption = "Primary Feedstock";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("fs_sec", System.Type.GetType("System.Double"));
            column.Caption = "Secondary Feedstock";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("total", System.Type.GetType("System.Double"));
            column.Caption = "Total Feedstock";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Fills the specified IpccEfTable instance with emission factors specific 
        /// to the calculation for the parameterized gas, and any other gas-specific
        /// parameters.
        /// </summary>
        /// <param name="efTable">The IpccEfTable instance to fill.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            try
            {
                // Start with a clean table
                efTable.Clear();

                // Fill with emission factors.
                string cmdText = "SELECT process, fs_prim, fs_sec, total ";
                cmdText += "FROM default_ef_2B8f ";
                cmdText += "WHERE gas_id = " + param.GasId.ToString() + " ";
                // Ordering by ef_id keeps the default factors in the same order every time the
                // table is filled.
                cmdText += "ORDER BY ef_id";
                cmd.CommandText = cmdText;
                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord rd)
                    {
                        DataRow dr = efTable.NewRow();
                        dr["process"] = rd["process"];
                        dr["fs_prim"] = rd["fs_prim"];
                        dr["fs_sec"] = rd["fs_sec"];
                        dr["total"] = rd["total"];
                        efTable.Rows.Add(dr);
                    });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Based on the parameterized year, IPCC Code list, and gas identifier,
        /// queries the database for the appropriate worksheet activity data and
        /// computes the emissions in the worksheet's native unit.
        /// </summary>
        /// <param name="inventoryYear">The year of the emissions calculation.</param>
        /// <param name="ipccCodeList">The IPCC categories to include in the
        /// calculation.</param>
        /// <param name="gasId">The identifier for the gas to compute.</param>
        /// <returns>The `Emission` instance, which includes both the emission values
        /// themselves, in addition to the units.</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            Emission em = null;
            string cmdText = "";

            try
            {
                // SUM(a.produced * a.ef_value) skips rows where either value is NULL, because the
                // product is NULL. For example, rows (100, 2) and (50, 0.5) give 200 + 25 = 225 in
                // that group's unit.
                cmdText = "SELECT SUM(a.produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                cmdText += "FROM ((" + WorksheetName + " a ";
                cmdText += "INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                cmdText += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code ";
                cmdText += "AND a.gas_id = c.gas_id) WHERE ";
                cmdText += "c.worksheet = '" + WorksheetName + "' AND ";
                cmdText += "b.[year] = " + inventoryYear.ToString() + " AND ";
                cmdText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                cmdText += "a.gas_id = " + gasId + " ";
                // Grouping by unit and emission notation key gives one result row per combination.
                // Each one is merged into the returned Emission.
                cmdText += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = cmdText;
                em = null;
                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord rd)
                    {
                        // Starts from null and adds one Emission per (em_unit_id, e_nk) group
                        // using Emission's + operator. If no row matches, em stays null.
                        em += new Emission(gasId, rd);
                    });

                // Callers always get an Emission. Without matching rows this is zero in Gg.
                return em ?? new Emission(gasId, 0, "Gg");
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns a list of activities for the specified inventory and IPCC Code.  The description
        /// and "adNotationKey" properties are set from the "proc_type" and "a_nk" columns, respec-
        /// tively.
        /// </summary>
        /// <param name="inventoryYear">The inventory year for which to retrieve the activity data.</param>
        /// <param name="ipccCode">The IPCC Code for which to retrieve the activity data.</param>
        public override System.Collections.Generic.IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            // Rows are matched for every inventory with the given year, not only the current
            // inventory. The column aliases decide which values Activity reads as description and
            // activity.
            string cmdText = "SELECT ws.proc_type AS description, ws.produced AS activity, ";
            cmdText += "ipccws.activity_unit_id, ws.a_nk ";
            cmdText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            cmdText += "WHERE ";
            cmdText += "ws.inventory_id = i.inventory_id AND ";
            cmdText += "i.year = " + inventoryYear.ToString() + " AND ";
            cmdText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            cmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            cmdText += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data)
                {
                    Activity a = new Activity(data);
                    actList.Add(a);
                });
            return actList;
        }

        /// <summary>
        /// Fills the XmlElement with the worksheet data for the specified IPCC category.
        /// </summary>
        /// <param name="xmlRootElement">The root element of this worksheet.</param>
        /// <param name="ipccCode">The IPCC category for which to retrieve the data.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement, xmlElement, xmlDataElement;

            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string cmdText = "SELECT gas_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
            cmdText += "FROM worksheet_2B8f WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // Create the container.
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B8f");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("processType");
                    // A NULL value is written as an empty element with a nil attribute in the XML
                    // Schema instance namespace. SaveXmlRecord looks for this attribute by the
                    // qualified name xsi:nil, so the attribute must carry that prefix to be read
                    // back as NULL.
                    if (rd["proc_type"] != DBNull.Value)
                        xmlDataElement.InnerText = rd["proc_type"].ToString().Replace("'", "`");
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                    if (rd["produced"] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                    if (rd["ef_value"] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    // Notation keys are always written as text and never as nil. SaveXmlRecord
                    // reads them without a nil check.
                    xmlDataElement.InnerText = rd["a_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = rd["e_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != DBNull.Value)
                        xmlDataElement.InnerText = (string)rd["documentation"];
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlElement);
                    // Each database row becomes its own record element. The children appear in the
                    // fixed order that SaveXmlRecord reads them.
                    xmlRootElement.AppendChild(xmlRecordElement);
                });
        }

        /// <summary>
        /// Saves the worksheet based on the XML element.
        /// </summary>
        /// <param name="xmlRecord">The XmlReader positioned at the start of the record.</param>
        /// <param name="ipccList">The complete list of IPCC categories under the selected
        /// aggregation.</param>
        /// <param name="handleIpccCode">The delegate that handles the IPCC category (saving it
        /// to the inventory_ipcc_ass table.</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList,
            Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            // Get the IPCC code.
            xmlRecord.ReadToFollowing("ipccCode");
            // ReadToFollowing only moves forward. The elements must therefore arrive in the order
            // written by FillXmlWorksheetData: ipccCode, gasId, processType, produced,
            // emissionFactor, adNotationKey, emNotationKey, documentation. An element found out of
            // order causes the later ones to be missed.
            string ipccCode = xmlRecord.ReadString();

            // Only include this if the IPCC code is in our list...
            if (!ipccList.Contains(ipccCode))
                return;

            // Allow the caller to handle the IPCC category
            handleIpccCode(ipccCode);

            // Put IPCC code in single quotes.
            ipccCode = "'" + ipccCode.Replace("'", "`") + "'";

            // Get the gas identifier
            xmlRecord.ReadToFollowing("gasId");
            // The gas id is parsed and re-formatted, so only a valid short number reaches the SQL
            // text. Text such as "40000" or "abc" throws here, before anything is written.
            string gasId = short.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            // Get the process type.
            xmlRecord.ReadToFollowing("processType");
            string processType;

            // The nil attribute is checked while the reader is still on the element start, before
            // ReadString moves past it.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                processType = "NULL";
            else
                processType = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            // Get produced.
            xmlRecord.ReadToFollowing("produced");
            string produced;
            // NumberStyles.Float accepts exponents. For example, "1.5E3" is saved as 1500.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                produced = "NULL";
            else
                produced = Utilities.ToCultureInvariantString(double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture));

            // Get emissionFactor.
            xmlRecord.ReadToFollowing("emissionFactor");
            string emissionFactor;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                emissionFactor = "NULL";
            else
                emissionFactor = Utilities.ToCultureInvariantString(double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture));

            // Get the notation keys
            xmlRecord.ReadToFollowing("adNotationKey");
            string aNk = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string eNk = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            // Save the data point.
            string cmdText = "INSERT INTO worksheet_2B8f (inventory_id, ipcc_code, gas_id, ";
            cmdText += "proc_type, produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            // Records are always stored under the current inventory. No inventory id is read from
            // the XML.
            cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            cmdText += ipccCode + ", " + gasId + ", " + processType + ", " + produced + ", ";
            cmdText += emissionFactor + ", " + aNk + ", " + eNk + ", ";
            cmdText += documentation + ")";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Only CO2 and CH4 are added for this worksheet. Both are converted to Gg and added to
            // the row's running totals. The (double) casts require em_co2 and em_ch4 to already
            // hold numbers, not DBNull.
            row["em_co2"] = (double)row["em_co2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.Co2).ToGg().Value;
            row["em_ch4"] = (double)row["em_ch4"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.Ch4).ToGg().Value;
            return;
        }

        /// <summary>
        /// Fills the uncertainty analysis grid for the specified years.
        /// </summary>
        /// <param name="uaDataTable">The uncertainty analysis grid.</param>
        /// <param name="yearBase">The base year.</param>
        /// <param name="yearT">The year T.</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // Empty.
        }

        #region Parameters
        // Convenience properties to retreive the 
        // internationalized text parameter...
        private string ProcessType { get { return string.Format("{0}", getText(273)); } }
        /// <summary>
        /// Label for the produced column, built from two localized texts.
        /// </summary>
        private string Produced { get { return string.Format("{0} ({1})", getText(297), getText(158)); } }
        /// <summary>
        /// Label for the emission factor column, built from three localized texts around a fixed
        /// CH4 unit fragment.
        /// </summary>
        private string EmissionFactor { get { return string.Format("{0} ({1} or kg CH4/{2})", getText(220), getText(160), getText(298)); } }
        #endregion
    }
}
