/*
 * Keeps a fixed-row worksheet for IPCC code 2.G.2.b and gas id 72 in the database table named by
 * WorksheetName. InitializeInventoryWorksheetData creates four rows per inventory, one for each of
 * row_legend IDs 4 to 7. After that, rows are only updated: by record_id in ModifyRow, or by
 * process text in SaveXmlRecord. ClearDatabaseTables blanks their values without deleting them.
 * The grid columns built in InitializeIpccDataTable are the names that FillWorksheetData and
 * ModifyRow read and write, so all three must change together. FillXmlWorksheetData writes the
 * record's child elements in the same order that SaveXmlRecord reads them with forward-only
 * ReadToFollowing calls. Emissions are computed in SQL as SUM(charge*ef_value) per unit and
 * notation key, either combined (ComputeEmissions) or split per process (GetEmissions).
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Overrides the AWorksheet hooks for this worksheet, using the shared CmdFactory/CmdExecutor
    /// database helpers and the ShrItems current inventory and gas.
    /// </summary>
    class ws2G2b_T2 : AWorksheet
    {
        public ws2G2b_T2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Inserts one row for each row_legend description whose ID is 4, 5, 6 or 7, so four rows
        /// per call. Each row gets ipcc_code '2.G.2.b', gas_id 72, NULL charge, ef_value and
        /// documentation, and empty notation keys. These are the only rows the worksheet edits
        /// later.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = string.Empty;

            strQuery = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            strQuery += "process, charge, ef_value, ";
            strQuery += "documentation, a_nk, e_nk) ";
            // The inventory id is written into the SELECT list as a numeric literal, so each
            // inserted row carries it as a constant.
            strQuery += "SELECT " + inventory.InventoryId.ToString() + ", '2.G.2.b'";
            strQuery += ", 72, r.description, NULL, NULL, NULL, '', '' ";
            strQuery += "FROM row_legend r WHERE r.ID IN (4,5,6,7)";
            cmd.CommandText = strQuery;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// No uncertainty activity rows are created for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {

        }

        /// <summary>
        /// No uncertainty emission-factor rows are created for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {

        }

        /// <summary>
        /// Copies every row of the source inventory, for all ipcc codes and gases, into the target
        /// inventory. record_id is not in the column list, so the new rows get whatever value the
        /// table assigns. Process text, values, notation keys and documentation are copied
        /// unchanged.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
            Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = string.Empty;

            strQuery = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            strQuery += "process, charge, ef_value, ";
            strQuery += "documentation, a_nk, e_nk) ";
            strQuery += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            strQuery += "process, charge, ef_value, ";
            strQuery += "documentation, a_nk, e_nk ";
            strQuery += "FROM " + WorksheetName + " WHERE ";
            strQuery += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = strQuery;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch. RowIdentifier is recreated and Parameters is
        /// cleared, so calling this again does not pile up parameters from an earlier call.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            //Field: process
            column = new DataColumn("process", typeof(string));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // Process is read-only in the grid and serves only as the row label, registered as the
            // row identifier with the LegendProcess caption.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>( 
                column, this.LegendProcess));

            //Field: charge
            column = new DataColumn("charge", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Charge is added first, so it becomes Parameters[0], the activity-data parameter
            // whose notation key lives in column a_nk.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(column,
                this.LegendCharge, ParameterType.ActivityData, "a_nk"));

            //Field: ef_value
            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(column,
                this.LegendEmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Links the emission factor to the charge parameter. This relies on charge being
            // Parameters[0] after the Clear above; adding another parameter before charge would
            // link ef_value to the wrong parameter.
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            //Field: a_nk
            column = new DataColumn("a_nk", Type.GetType("System.String"));
            // The empty default matches the '' written for a_nk at insert and on clear, so new
            // grid rows never hold DBNull here.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            //Field: e_nk
            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            // Field: documentation
            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the rows of the current inventory and current gas, taken from ShrItems, ordered by
        /// record_id so they appear in insert order. Each reader record is copied field by field
        /// into a new row, and database NULLs pass through into the nullable columns.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd;
            string strQuery;

            cmd = CmdFactory.getDbCommand();
            strQuery = "";
            ipccDataTable.Clear();

            try
            {
                strQuery = "SELECT record_id, process, charge, ef_value, ";
                strQuery += "a_nk, e_nk, documentation ";
                strQuery += "FROM " + WorksheetName + " WHERE ";
                // Only inventory and gas are filtered here, not ipcc_code; the rows inserted above
                // all carry the single code 2.G.2.b.
                strQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                strQuery += "gas_id = " + ShrItems.Gas.Id.ToString() + " ";
                strQuery += "ORDER BY record_id";
                cmd.CommandText = strQuery;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = ipccDataTable.NewRow();

                    row["record_id"] = rd["record_id"];
                    row["process"] = rd["process"];
                    row["charge"] = rd["charge"];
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

        protected override void AddRow(DataRow row)
        {
            // This method just maintains compatibility with base 
            // class and is never called. Insert of table rows 
            // happens in InitializeInventoryWorksheetData method.
        }

        /// <summary>
        /// Writes one grid row back, matched by record_id. The numeric fields go through
        /// FormatNumberToQueryValue. The notation keys fall back to '' and documentation falls back
        /// to NULL, the same values the insert and clear statements use. Process is never updated
        /// because it is the read-only row label.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string strQuery = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            strQuery = "UPDATE " + WorksheetName + " SET ";
            strQuery += "charge = " + Utilities.FormatNumberToQueryValue(row["charge"]) + ", ";
            strQuery += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            strQuery += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            strQuery += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            strQuery += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            strQuery += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = strQuery;

            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
            // This method just maintains compatibility with base 
            // class and is never called.
        }

        /// <summary>
        /// Schema for the default emission-factor lookup: process text is required, while ef_value
        /// and remark may be null.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn column = null;

            //Field: Process
            column = new DataColumn("process", typeof(string));
            column.AllowDBNull = false;
            efTable.Columns.Add(column);

            //Field: ef_value
            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            efTable.Columns.Add(column);

            //Field: remark
            column = new DataColumn("remark", Type.GetType("System.String"));
            column.AllowDBNull = true;
            efTable.Columns.Add(column);

        }

        /// <summary>
        /// Fills the default-EF table by joining default_ef_2G2b to legend descriptions through
        /// row_legend_4_ws. The ipcc code is bound as a parameter and the gas id is formatted into
        /// the text. The table is cleared first, so each call replaces the previous lookup.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            string strQuery = string.Empty;

            strQuery = string.Format(
                @"SELECT r.description as process, a.ef_value, a.remark
                                        FROM default_ef_2G2b a, row_legend r, row_legend_4_ws rws
                                        WHERE 
                                        r.ID = rws.row_legend_id AND 
                                        rws.ID = a.ws_row_legend_id AND
                                        a.ipcc_code = @ipccCode AND
                                        a.gas_id = {0}",
                                         param.GasId);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = strQuery;
            AddStringParameter(cmd, "@ipccCode", param.IpccCode);

            efTable.Clear();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
                {
                    DataRow row = efTable.NewRow();
                    row["process"] = data["process"];
                    row["ef_value"] = data["ef_value"];
                    row["remark"] = data["remark"];
                    efTable.Rows.Add(row);
                });
        }

        /// <summary>
        /// Sums charge*ef_value over all inventories of the given year for the listed ipcc codes
        /// and gas. Only worksheet rows mapped to this worksheet in ipcc_gas_ass are counted. Each
        /// group (unit, e_nk) becomes an Emission, and the groups are added together with the
        /// Emission + operator starting from null.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd;
            string strQuery;

            Emission dbResultantEmission = null;

            cmd = CmdFactory.getDbCommand();
            strQuery = "";

            try
            {
                // In SQL a row with a NULL charge or ef_value gives a NULL product, which SUM
                // skips. For example, charges 2 and NULL with factors 3 and 5 sum to 6.
                strQuery = "SELECT SUM( a.charge*a.ef_value ) as emissions, ";
                strQuery += "c.em_unit_id, a.e_nk ";
                strQuery += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                strQuery += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                strQuery += "c.worksheet = '" + WorksheetName + "' AND ";
                strQuery += "b.[year] = " + inventoryYear.ToString() + " AND ";
                strQuery += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                strQuery += "a.gas_id = " + gasId.ToString() + " ";
                // Rows with different emission notation keys land in separate groups, so one
                // worksheet can yield several Emission records that are then combined.
                strQuery += "GROUP BY c.em_unit_id, a.e_nk";
                cmd.CommandText = strQuery;

                dbResultantEmission = null;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    // With zero groups the delegate never runs and dbResultantEmission stays null,
                    // which the fallback below turns into a 0 Gg emission.
                    dbResultantEmission += new Emission(gasId, rd);
                });

                // If no records were found return an empty emission object
                return dbResultantEmission ?? new Emission(gasId, 0d, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // We don't have any activity rate entries at all
        // so we return an empty list
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        /// <summary>
        /// Exports the rows of the current inventory for one ipcc code, across all gases. Each row
        /// becomes record/worksheet2G2bT2 with child elements in a fixed order that SaveXmlRecord
        /// depends on.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;

            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string strQuery = "SELECT gas_id, process, charge, ef_value, a_nk, e_nk, documentation ";
            strQuery += "FROM " + WorksheetName + " WHERE ";
            strQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strQuery += "ipcc_code = @ipccCode";
            cmd.CommandText = strQuery;
            AddStringParameter(cmd, "@ipccCode", ipccCode);

            // xmlRecordElement, xmlElement and xmlDataElement are declared outside the delegate
            // but are reassigned fresh for every reader row, so no element is shared between
            // records.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Create a new record element for each row and put it into 
                // the root element
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G2bT2");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                // Create a new Attribute Element and chain it at the end
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("process");
                xmlDataElement.InnerText = (string)rd["process"];
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("charge");
                if (rd["charge"] != DBNull.Value)
                {
                    // Numbers are written culture-invariant so that SaveXmlRecord's
                    // InvariantCulture parse reads them back, whatever the UI culture.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["charge"]);
                }
                else
                {
                    // A NULL value becomes an empty element carrying nil="true" in the XML Schema
                    // instance namespace, so an empty value and NULL can be told apart on import.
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
                xmlDataElement.InnerText = rd["a_nk"].ToString();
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

                // Add the complete record to the root element
                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }


        /// <summary>
        /// Imports one exported record by reading its elements in export order with
        /// ReadToFollowing. The reader only moves forward, so reordering the export would skip
        /// fields. Records whose ipcc code is not in ipccList are dropped before handleIpccCode is
        /// called. The UPDATE only changes an existing row that has the same inventory, code, gas
        /// and process text; a record with an unknown process changes nothing.
        /// </summary>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            xmlRecord.ReadToFollowing("ipccCode");
            string strQuery;
            string ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode)) { return; }
            handleIpccCode(ipccCode);

            // Quotes the code for SQL by doubling embedded quotes, for example O'x becomes 'O''x'.
            // The same quoting is used for process, the notation keys and documentation below.
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("gasId");
            int gasIdValue;
            // If the gas id text does not parse, gasIdValue stays 0, so the WHERE clause filters
            // on gas_id = 0.
            int.TryParse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out gasIdValue);
            string gasId = gasIdValue.ToString(CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("process");
            string process = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("charge");
            string charge;
            double chargeValue;
            // The nil attribute is checked before ReadString, because reading the content moves
            // the reader past the element's attributes.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                charge = "NULL";
            }
            else if (double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out chargeValue))
            {
                // The round-trip "R" format keeps the parsed double exact in the SQL text, for
                // example 0.1 stays 0.1. Text that is neither nil nor parseable is stored as NULL
                // instead of raising an error.
                charge = chargeValue.ToString("R", CultureInfo.InvariantCulture);
            }
            else
            {
                charge = "NULL";
            }

            xmlRecord.ReadToFollowing("emissionFactor");
            string emissionFactor;
            double emissionFactorValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                emissionFactor = "NULL";
            }
            else if (double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out emissionFactorValue))
            {
                emissionFactor = emissionFactorValue.ToString("R", CultureInfo.InvariantCulture);
            }
            else
            {
                emissionFactor = "NULL";
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            // Nil documentation is stored as NULL. Any other content, including empty text, is
            // stored as a quoted string, so an empty element becomes ''.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }


            strQuery = "UPDATE " + WorksheetName + " SET ";
            strQuery += "charge = " + charge + ", ";
            strQuery += "ef_value = " + emissionFactor + ", ";
            strQuery += "a_nk = " + adNotationKey + ", ";
            strQuery += "e_nk = " + emNotationKey + ", ";
            strQuery += "documentation = " + documentation + " ";
            strQuery += "WHERE inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strQuery += "ipcc_code = " + ipccCode + " AND ";
            strQuery += "gas_id = " + gasId + " AND ";
            strQuery += "process = " + process;
            cmd.CommandText = strQuery;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Resets every row of one inventory and ipcc code to the values the initial insert wrote:
        /// NULL numbers and documentation, and '' notation keys. It updates rather than deletes, so
        /// the fixed process rows remain for later editing.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = "UPDATE " + WorksheetName + " SET ";
            strQuery += "charge = NULL, ";
            strQuery += "ef_value = NULL, ";
            strQuery += "a_nk = '', ";
            strQuery += "e_nk = '', ";
            strQuery += "documentation = NULL ";
            strQuery += "WHERE inventory_id = " + inventoryId.ToString() + " AND ";
            strQuery += "ipcc_code = @ipccCode";
            cmd.CommandText = strQuery;
            AddStringParameter(cmd, "@ipccCode", ipccCode);

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds a string parameter to the command; a null value is sent as DBNull.Value because
        /// providers do not accept a plain null.
        /// </summary>
        private static void AddStringParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = DbType.String;
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        #region Summary worksheets specific functions

        /// <summary>
        /// Adds this worksheet's gas-72 emissions for the year into a summary row. With the 96
        /// mapping, the Gg value is added only if the row has an em_sf6 column. Otherwise the
        /// CO2-equivalent goes into em_sf6 when the current GWP type has a value for gas 72, and
        /// plain Gg goes into em_ohg2 when it does not. The (double) casts require the target cell
        /// to already hold a number rather than DBNull.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            Emission em = ComputeEmissions(year, ipccAggList.IpccCodeList, 72);
            if (ipccAggList.Is96Mapping)
            {
                if (row.Table.Columns.Contains("em_sf6"))
                {
                    row["em_sf6"] = (double)row["em_sf6"] + em.ToGg().Value;
                }
            }
            else
            {
                if (ShrItems.GwpType.HasGwpValue(72))
                {
                    row["em_sf6"] = (double)row["em_sf6"] + em.ToGgCO2Equivalent(72).Value;
                }
                else
                {
                    row["em_ohg2"] = (double)row["em_ohg2"] + em.ToGg().Value;
                }
            }
        }

        /// <summary>
        /// Same aggregation as ComputeEmissions but also grouped by process, returning one Emission
        /// per process, unit and emission notation key instead of a single combined total. With no
        /// matching rows the list is empty.
        /// </summary>
        public IList<Emission> GetEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {

            DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = string.Empty;
            Emission em = null;

            strQuery = "SELECT SUM(ws.charge * ws.ef_value) AS emissions, ";
            strQuery += "ws.process, g_ass.em_unit_id, ws.e_nk AS e_nk ";
            strQuery += "FROM (" + WorksheetName + " ws INNER JOIN inventory i ON ws.inventory_id = i.inventory_id) ";
            strQuery += "INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id ";
            strQuery += string.Format("WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND ws.gas_id = {2} AND g_ass.worksheet = '{3}' ",
                        inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName);
            strQuery += "GROUP BY ws.process, g_ass.em_unit_id, ws.e_nk";
            cmd.CommandText = strQuery;

            IList<Emission> emList = new List<Emission>();

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                em = new Emission(gasId, data);
                // Tags each emission by its process text: 'U' when the text starts with
                // "University", otherwise 'I'.
                em.Tag = (((string)data["process"]).StartsWith("University")) ? 'U' : 'I';
                emList.Add(em);

            });
            return emList;
        }

        /// <summary>
        /// No uncertainty analysis rows are produced for this worksheet; the table is left as
        /// passed in.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
            short yearBase, short yearT)
        {

        }

        #endregion

        #region Uncertainties members

        /// <summary>
        /// Returns a fixed table name that does not depend on the worksheet name passed to the
        /// constructor.
        /// </summary>
        public override string UncertaintiesWorksheetName
        {
            get { return "worksheet_2G2b"; }
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Captions are looked up through getText every time a property is read, so they follow
        /// whatever text set getText currently returns.
        /// </summary>
        private string LegendProcess { get { return this.getText(460); } }

        private string LegendCharge 
        { 
            get 
            { 
                // Joins two texts as "first (second)"; for example, texts A and B give "A (B)".
                return string.Format("{0} ({1})", this.getText(1863), this.getText(1864));
            } 
        }

        private string LegendEmissionFactor
        {
            get
            {
                // Builds the caption from the fixed pattern "SF6 {0} (kg/{1})" filled with two
                // looked-up texts.
                return string.Format("SF6 {0} (kg/{1})", this.getText(220), this.getText(1865));
            }
        }

        #endregion
    }
}
