/*
 * Keeps, per inventory and gas, rows of a process type with a produced amount, an emission factor,
 * two notation keys and documentation in the worksheet_2B8c table, and turns them into emission
 * totals. Every method builds SQL text by string concatenation and runs it through CmdExecutor.
 * The initialization and copy methods add calculation type and uncertainty rows and duplicate rows
 * between inventories. The row methods keep the database in step with an IpccDataTable edited in a
 * form. Form-bound methods read the current inventory, gas and category from ShrItems, so those
 * must be set first. XML export and import write and read the same fields in the same element
 * order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using System.Xml;
using System.Collections;
using System.Collections.Generic;


namespace PRILANIX
{
    /// <summary>
    /// Most queries hard-code the table name worksheet_2B8c, while DeleteRow, the MAX(record_id)
    /// lookup, ComputeEmissions and GetActivityList use WorksheetName, so the two must name the
    /// same table.
    /// </summary>
    internal class ws2B8c : AWorksheet
    {
        public ws2B8c(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) { }

        /// <summary>
        /// Inserts one worksheet_calculation_type row that ties this inventory and worksheet to
        /// calculation type 7; fillEFTable joins on this row, so without it the default factor
        /// table stays empty.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // init calc type data
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) ";
            query += "VALUES (" + inventory.InventoryId.ToString() + ", '2.B.8.c', '" + WorksheetName + "', 7)";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Seeds the activity-data uncertainty for this worksheet with a lower bound of -10 and an
        /// upper bound of 10.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            query += inventory.InventoryId.ToString() + ", '2.B.8.c', '" + WorksheetName + "', -10, 10)";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Creates no emission-factor uncertainty row for this worksheet, unlike the activity-data
        /// initializer above.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

        /// <summary>
        /// Copies every worksheet row of the source inventory, for every gas and ipcc code, into
        /// the target inventory, then copies its calculation type row so that default factor
        /// lookups also work for the target.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "INSERT INTO worksheet_2B8c (inventory_id, ipcc_code, gas_id, proc_type, produced, ";
            query += "ef_value, a_nk, e_nk, documentation) ";
            // The target id goes into the SELECT list as a literal, so each copied row gets the
            // new inventory_id; record_id is not listed, so copied rows get whatever id the table
            // assigns.
            query += "SELECT " + targetInventory.InventoryId + ", ipcc_code, ";      // inventory_id
            query += "gas_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
            query += "FROM worksheet_2B8c WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // copy inventory specific ws level info
            query = "INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) ";
            // Only the row for this ipcc code and worksheet name is copied; if the source has
            // none, the target gets none and fillEFTable returns no factors for it.
            query += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, calculation_type_id ";
            query += "FROM worksheet_calculation_type ";
            query += "WHERE inventory_id = " + sourceInventory.InventoryId.ToString();
            query += " AND ipcc_code = '2.B.8.c'";
            query += " AND worksheet = '" + WorksheetName + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the form table's schema and the parameter metadata from scratch; dropping the
        /// old columns first keeps repeated calls from failing on duplicate column names.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn newColumn = null;

            // A row is identified by its gas and its process type, both read from worksheet_2B8c.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, Int16>(
                "worksheet_2B8c", "gas_id", "Gas", "gas_id"));
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(
                "worksheet_2B8c", "proc_type", ProcessType, "proc_type", false));

            Parameters.Clear();
            // Produced is the activity data, and its notation key lives in a_nk; the emission
            // factor below pairs with e_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(
                "worksheet_2B8c", "produced", Produced, 
                ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(
                "worksheet_2B8c", "ef_value", EmissionFactor, 
                ParameterType.EmissionFactor, "e_nk"));
            // Makes the emission factor a child of the produced parameter; this depends on the two
            // Add calls above keeping their order, since it indexes by position.
            Parameters[1].ParentParameter = Parameters[0];
            
            // making the datatable to be used for data input form                   
            newColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            newColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("proc_type", System.Type.GetType("System.String"));
            newColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("produced", System.Type.GetType("System.Double"));
            newColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(newColumn);

            // The form column is called emission_factor but maps to the database column ef_value
            // in every query.
            newColumn = new DataColumn("emission_factor", System.Type.GetType("System.Double"));
            newColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            newColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(newColumn);

            // The notation key columns refuse null and default to an empty string, which is why
            // AddRow and ModifyRow quote them without a DBNull check.
            newColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
            newColumn.AllowDBNull = false;
            newColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            newColumn.AllowDBNull = false;
            newColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(newColumn);
        }

        /// <summary>
        /// The query filters only on inventory and gas, not on ipcc_code, so rows of every ipcc
        /// code stored for the current inventory and gas are loaded; gas_id itself is not a table
        /// column and is implied by ShrItems.Gas.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            ipccDataTable.Clear();

            try
            {
                query = "SELECT record_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
                query += "FROM worksheet_2B8c WHERE ";
                query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "gas_id = " + ShrItems.Gas.Id;
                cmd.CommandText = query;

                // The callback runs once per record, and each value is copied as it is, so a
                // database NULL stays DBNull in the form table.
                CmdExecutor.executeReader(cmd,
                    rd =>
                {
                    DataRow newRow = ipccDataTable.NewRow();

                    newRow["record_id"] = rd["record_id"];

                    newRow["proc_type"] = rd["proc_type"];
                    newRow["produced"] = rd["produced"];
                    newRow["emission_factor"] = rd["ef_value"];

                    newRow["a_nk"] = rd["a_nk"];
                    newRow["e_nk"] = rd["e_nk"];
                    newRow["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(newRow);
                });
            }
            catch (Exception e) { throw e; }
        }

        /// <summary>
        /// Inserts the edited row under the current inventory, category code and gas taken from
        /// ShrItems, then writes the new record_id back into the row.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // worksheet_2B8c
            query = "INSERT INTO worksheet_2B8c (inventory_id, ipcc_code, gas_id, proc_type, ";
            query += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            query += ShrItems.Gas.Id + ", ";
            // Text values have each single quote replaced by a backtick so they fit inside a
            // quoted SQL literal; for example it's is stored as it`s.
            if (row["proc_type"] == DBNull.Value) query += "NULL, ";
            else query += "'" + row["proc_type"].ToString().Replace("'", "`") + "', ";
            // Numbers go through Utilities.ToCultureInvariantString, the same helper the XML
            // export uses, and a DBNull becomes the SQL keyword NULL.
            if (row["produced"] == DBNull.Value) query += "NULL, ";
            else query += Utilities.ToCultureInvariantString(row["produced"]) + ", ";
            if (row["emission_factor"] == DBNull.Value) query += "NULL, ";
            else query += Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";
            query += "'" + row["a_nk"].ToString().Replace("'", "`") + "', ";
            query += "'" + row["e_nk"].ToString().Replace("'", "`") + "', ";
            if (row["documentation"] == DBNull.Value) query += "NULL)";
            else query += "'" + row["documentation"].ToString().Replace("'", "`") + "')";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // The new id is taken as the largest record_id in the table after the insert. The
            // unboxing cast needs the scalar to come back as an Int32.
            query = "SELECT MAX(record_id) FROM " + WorksheetName;
            cmd.CommandText = query;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Rewrites every editable column of the row whose record_id matches; inventory, gas and
        /// ipcc code are left unchanged, so the row must already carry an id from AddRow or
        /// FillWorksheetData.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "UPDATE worksheet_2B8c SET ";

            if (row["proc_type"] == DBNull.Value) query += "proc_type = NULL, ";
            else query += "proc_type = '" + row["proc_type"].ToString().Replace("'", "`") + "', ";

            if (row["produced"] == DBNull.Value) query += "produced = NULL, ";
            else query += "produced = " + Utilities.ToCultureInvariantString(row["produced"]) + ", ";

            if (row["emission_factor"] == DBNull.Value) query += "ef_value = NULL, ";
            else query += "ef_value = " + Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";

            query += "a_nk = '" + row["a_nk"].ToString().Replace("'", "`") + "', ";
            query += "e_nk = '" + row["e_nk"].ToString().Replace("'", "`") + "', ";

            if (row["documentation"] == DBNull.Value) query += "documentation = NULL ";
            else query += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";

            query += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "DELETE FROM " + WorksheetName + " WHERE ";
            // A deleted DataRow throws when its current values are read, so the id comes from the
            // Original version, which still holds the value loaded or assigned before deletion.
            query += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

        }

        /// <summary>
        /// Builds four read-only columns for showing default factors; fillEFTable fills them by
        /// these exact names.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn newColumn = null;
            newColumn = new DataColumn("process", System.Type.GetType("System.String"));
            newColumn.Caption = "Process Configuration";
            newColumn.ReadOnly = true;
            efTable.Columns.Add(newColumn);

            newColumn = new DataColumn("non_comb", System.Type.GetType("System.Double"));
            newColumn.Caption = "Noncombustion Process Vent";
            newColumn.ReadOnly = true;
            efTable.Columns.Add(newColumn);

            newColumn = new DataColumn("comb", System.Type.GetType("System.Double"));
            newColumn.Caption = "Combustion Emissions";
            newColumn.ReadOnly = true;
            efTable.Columns.Add(newColumn);

            newColumn = new DataColumn("total", System.Type.GetType("System.Double"));
            newColumn.Caption = "Total";
            newColumn.ReadOnly = true;
            efTable.Columns.Add(newColumn);
        }

        /// <summary>
        /// Shows only the default factors whose calculation type matches the one recorded for this
        /// inventory, ipcc code and worksheet, for the given gas, in ef_id order.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            try
            {
                efTable.Clear();

                query = "SELECT a.process, a.non_comb, a.comb, a.total ";
                query += "FROM default_ef_2B8c a, worksheet_calculation_type b ";
                query += "WHERE ";
                query += "a.calc_type_id = b.calculation_type_id AND ";
                query += "a.gas_id = " + param.GasId.ToString() + " AND ";
                query += "b.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "b.ipcc_code = '" + param.IpccCode + "' AND ";
                query += "b.worksheet = '" + WorksheetName + "' ";
                query += "ORDER BY ef_id";
                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd,
                    rd =>
                {
                    DataRow newRow = efTable.NewRow();

                    newRow["process"] = rd["process"];
                    newRow["non_comb"] = rd["non_comb"];
                    newRow["comb"] = rd["comb"];
                    newRow["total"] = rd["total"];

                    efTable.Rows.Add(newRow);
                });

            }
            catch (Exception e) { throw e; }

        }

        /// <summary>
        /// Sums produced times ef_value over all inventories of the given year, for the listed ipcc
        /// codes and one gas. It groups by emission unit and emission notation key, so each unit
        /// and key pair yields one record.
        /// </summary>
        public override Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";
            try
            {
                // For example, two rows of 100 × 0.5 and 20 × 2 that share a unit and key give one
                // record of 90; SUM skips rows where either factor is NULL.
                query = "SELECT SUM(a.produced * a.ef_value) as emissions, c.em_unit_id, ";
                query += "a.e_nk AS e_nk ";
                query += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                query += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                query += "c.worksheet = '" + WorksheetName + "' AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "a.gas_id = " + gasId.ToString() + " ";
                query += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = query;

                Emission emission = null;

                // Each returned record becomes an Emission and is added onto the running value
                // with the + operator, starting from null.
                Action<IDataRecord> readerAction = rd =>
                    emission += new Emission(gasId, rd);

                CmdExecutor.executeReader(cmd, readerAction);

                // When no rows match, the result is zero in Gg rather than null.
                return emission ?? new Emission(gasId, 0d, "Gg");
            }
            catch (Exception e) { throw e; }
        }

        /// <summary>
        /// Returns one Activity per worksheet row of that year and ipcc code, with proc_type as the
        /// description, produced as the amount and the unit from ipcc_worksheet_ass; rows of every
        /// gas are included.
        /// </summary>
        public override IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            string CmdText = "SELECT ws.proc_type AS description, ws.produced AS activity, ";
            CmdText += "ipccws.activity_unit_id, ws.a_nk ";
            CmdText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            CmdText += "WHERE ";
            CmdText += "ws.inventory_id = i.inventory_id AND ";
            CmdText += "i.year = " + inventoryYear.ToString() + " AND ";
            CmdText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            CmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            CmdText += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = CmdText;

            CmdExecutor.executeReader(cmd, (data) => actList.Add(new Activity(data)));

            return actList;
        }

        /// <summary>
        /// Writes one record element wrapping a worksheet2B8c element for each row of the current
        /// inventory and the given ipcc code, across all gases. A NULL value gets a nil attribute
        /// in the XML Schema instance namespace instead of text, so import can tell NULL apart from
        /// an empty string.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query = "SELECT gas_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
            query += "FROM worksheet_2B8c WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, (rd =>
                {
                    XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    XmlElement xmlWSElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B8c");
                    XmlElement xmlDataElement;

                    // The element order below must match the order in which SaveXmlRecord reads
                    // them, because it only moves forward through the record.
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlWSElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlWSElement.AppendChild(xmlDataElement);


                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("processType");
                    if (rd["proc_type"] != DBNull.Value)
                        xmlDataElement.InnerText = rd["proc_type"].ToString().Replace("'", "`");
                    else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlWSElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                    if (rd["produced"] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                    else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlWSElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                    if (rd["ef_value"] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                    else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlWSElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    xmlDataElement.InnerText = rd["a_nk"].ToString();
                    xmlWSElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = rd["e_nk"].ToString();
                    xmlWSElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != DBNull.Value)
                        xmlDataElement.InnerText = (string)rd["documentation"];
                    else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlWSElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlWSElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                }));
        }

        /// <summary>
        /// Reads one exported record in a fixed forward order and inserts it into the current
        /// inventory, not the one it was exported from. A record whose ipcc code is not in ipccList
        /// is skipped before anything is written. handleIpccCode is called only for accepted codes.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList,  Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // check if ipccCode exist
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            // The gas id is parsed as Int16 and formatted again, so text that is not a number, or
            // is out of range, throws before any insert; for example 0012 becomes 12.
            string gasId = Int16.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture)
                .ToString(CultureInfo.InvariantCulture);

            // The nil checks look up the attribute by the qualified name xsi:nil, so they match
            // only when the file uses the xsi prefix for that namespace.
            xmlRecord.ReadToFollowing("processType");
            string processType;
            //nullable
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                processType = "NULL";
            else processType = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            // Numbers are parsed with the invariant culture and the Float style, so 1.5e3 becomes
            // 1500, while 1,5 throws a FormatException.
            xmlRecord.ReadToFollowing("produced");
            string produced;
            //nullable
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                produced = "NULL";
            else produced = Utilities.ToCultureInvariantString(
                double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture));

            xmlRecord.ReadToFollowing("emissionFactor");
            string emissionFactor;
            //nullable
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                emissionFactor = "NULL";
            else emissionFactor = Utilities.ToCultureInvariantString(
                double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture));
            
            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are never treated as nil and are always quoted, which matches their
            // non-null columns in the form table.
            string aNK = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string eNK = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            //nullable
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else documentation = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";


            // Values are already quoted or turned into NULL above, so the query only joins them in
            // column order.
            string query = "INSERT INTO worksheet_2B8c (inventory_id, ipcc_code, gas_id, ";
            query += "proc_type, produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += ipccCode + ", ";
            query += gasId + ", ";
            query += processType + ", ";
            query += produced + ", ";
            query += emissionFactor + ", ";
            query += aNK + ", ";
            query += eNK + ", ";
            query += documentation + ")";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds the Gg totals for gas id 1 to em_co2 and for gas id 2 to em_ch4; both columns must
        /// already hold doubles, because the unboxing cast fails on DBNull. Each call runs two
        /// emission queries.
        /// </summary>
        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
            row["em_ch4"] = (double)row["em_ch4"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
        }

        /// <summary>
        /// Adds no rows to the uncertainty analysis table for this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, 
            Int16 yearBase, Int16 yearT)
        {
        }

        #region Worksheet-specific methods

        /// <summary>
        /// Captions for the process type identifier and the two parameters are built from getText
        /// lookups, so they follow the user-interface text rather than the column names.
        /// </summary>
        private string ProcessType
        {
            get { return string.Format("{0}", getText(273)); }
        }

        private string Produced
        {
            get { return string.Format("{0}/{1} ({2})", getText(285), getText(286), getText(158)); }
        }

        /// <summary>
        /// Joins three looked-up texts into one caption for the emission factor parameter, with a
        /// fixed kg CH4 fragment between them.
        /// </summary>
        private string EmissionFactor
        {
            get { return string.Format("{0} ({1} or kg CH4/{2})", getText(220), getText(160), getText(158)); }
        }

        #endregion
        
    }
}
