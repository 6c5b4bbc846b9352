/*
 * Stores and computes the worksheet_2B8d rows in the database, and converts them to and from XML.
 * Each row holds a process type, an amount produced, an emission factor, two notation keys and
 * documentation, and is tied to an inventory, an IPCC code and a gas. InitializeIpccDataTable must
 * run first. It builds the editing table's columns, row identifier and parameters.
 * FillWorksheetData then loads that table for the current inventory and gas. AddRow, ModifyRow and
 * DeleteRow write its changes back by record_id. ComputeEmissions multiplies produced by ef_value
 * in SQL, and AddEmissions adds the results into an aggregate row. FillXmlWorksheetData and
 * SaveXmlRecord use the same element order, so a saved record can be read back in one forward
 * pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Declares no fields of its own. Its state comes from base members: ShrItems supplies the
    /// current inventory, IPCC category and gas. RowIdentifier and Parameters are filled by
    /// InitializeIpccDataTable, and WorksheetName is set by the constructor.
    /// </summary>
    class ws2B8d : AWorksheet
    {
        #region construction
        /// <summary>
        /// Several statements below use WorksheetName as a table name: the MAX query in AddRow,
        /// DeleteRow, ComputeEmissions and GetActivityList. Other statements name worksheet_2B8d
        /// directly, so both names must refer to the same table.
        /// </summary>
        public ws2B8d(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) { }
        #endregion


        #region IAWorksheet Members

        // Initializes worksheet specific data in the inventory table
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        // Initializes worksheet specific AD uncertainty data. Should be overridden in the derived worksheets if
        // not all AD rows have uncertainty
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Adds exactly one activity-data uncertainty row for the inventory. It is keyed to the
            // fixed code '2.B.8.d' and this worksheet's name, with bounds of -10 and 10. For
            // inventory 7 the row is (7, '2.B.8.d', WorksheetName, -10, 10).
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCmd = String.Empty;

            strCmd = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            strCmd += inventory.InventoryId + ", '2.B.8.d', '"+WorksheetName+"', -10, 10)";

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        // Initializes worksheet specific EF uncertainty data
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }


        // Copies worksheet specific data in the inventory table
        // Used when creating a new inventory year
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCmd = String.Empty;

            // Copies every row of the source inventory into the target inventory in a single
            // INSERT ... SELECT. Only inventory_id is replaced. record_id is left out of both
            // column lists, so the copies do not reuse the source rows' ids.
            strCmd = "INSERT INTO worksheet_2B8d (inventory_id, ipcc_code, gas_id, proc_type, produced, ";
            strCmd += "ef_value, a_nk, e_nk, documentation) ";
            strCmd += "SELECT " + targetInventory.InventoryId + ",ipcc_code, ";
            strCmd += "gas_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
            strCmd += "FROM worksheet_2B8d WHERE ";
            strCmd += "inventory_id = " + sourceInventory.InventoryId;

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        
        // Initializes the ipccDataTable to hold worksheet custom data (e.g. adds fields, etc.)
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // The table is emptied of rows and columns before it is rebuilt, so calling this again
            // does not duplicate columns.
            DataColumn dc = null;           

            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            // setup the row identifier
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            // Rows are identified by gas and process type. The process-type parameter is built
            // with an extra false argument that the gas parameter does not get.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>("worksheet_2B8d", "gas_id", "Gas", "gas_id"));
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>("worksheet_2B8d", "proc_type", ProcessType, "proc_type", false));

            // setup the parameter set
            Parameters.Clear();
            // Parameters is cleared first, so produced is always at index 0 and the emission
            // factor at index 1. The ParentParameter link on the next line depends on that order.
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8d", "produced", Produced, ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8d", "ef_value", EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Links the emission-factor parameter to the produced parameter as its parent.
            Parameters[1].ParentParameter = Parameters[0]; 

            // fill in the columns
            dc = new DataColumn("record_id", Type.GetType("System.Int32"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn("proc_type", Type.GetType("System.String"));
            dc.AllowDBNull = false;
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn("produced", Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn("emission_factor", Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn("documentation", Type.GetType("System.String"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);            

            // The notation-key columns reject null and default to an empty string. This is why
            // AddRow and ModifyRow quote them without checking for DBNull, unlike the other text
            // columns.
            dc = new DataColumn("a_nk", Type.GetType("System.String"));
            dc.AllowDBNull = false;
            dc.DefaultValue = "";
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn("e_nk", Type.GetType("System.String"));
            dc.AllowDBNull = false;
            dc.DefaultValue = "";
            ipccDataTable.Columns.Add(dc);
        }


        // Fills the ipccDataTable with the information from the worksheet database table
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCmd = String.Empty;

            // Rows are cleared before loading, so repeated fills replace the contents instead of
            // appending to them.
            ipccDataTable.Clear();

            try
            {
                // load the worksheet and database comments
                strCmd = "SELECT record_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
                strCmd += "FROM worksheet_2B8d WHERE ";
                // Only rows for the current inventory and the gas in ShrItems are loaded, so the
                // table shows one gas at a time. AddRow stores new rows under that same gas.
                strCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                strCmd += "gas_id = " + ShrItems.Gas.Id;

                cmd.CommandText = strCmd;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                        {
                            // Copies each database record into a new table row, renaming ef_value
                            // to emission_factor. Nulls are copied as DBNull.
                            DataRow row = ipccDataTable.NewRow();
                            row["record_id"] = rd["record_id"];
                            row["proc_type"] = rd["proc_type"];
                            row["produced"] = rd["produced"];
                            row["emission_factor"] = rd["ef_value"];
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


        // Adds an ipccDataTable row to the database
        protected override void AddRow(DataRow row)
        { 
            String strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // inventory_id, ipcc_code and gas_id come from ShrItems, not from the row. A row added
            // while a gas is selected is therefore stored under that gas.
            strCmd = "INSERT INTO worksheet_2B8d (inventory_id, ipcc_code, gas_id, proc_type, ";
            strCmd += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            strCmd += ShrItems.CurrentInventory.InventoryId + ", ";
            strCmd += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            strCmd += ShrItems.Gas.Id + ", ";

            // A DBNull value becomes the SQL keyword NULL. Text values are quoted, and any
            // apostrophe in them is replaced with a backtick so it cannot end the quoted literal.
            // For example, a process type of Bob's stores as Bob`s.
            if (row["proc_type"] == DBNull.Value) strCmd += "NULL, ";
            else strCmd += "'" + row["proc_type"].ToString().Replace("'", "`") + "', ";

            // Numbers are formatted through Utilities.ToCultureInvariantString rather than
            // ToString, and are written without quotes.
            if (row["produced"] == DBNull.Value) strCmd += "NULL, ";
            else strCmd += Utilities.ToCultureInvariantString(row["produced"]) + ", ";

            if (row["emission_factor"] == DBNull.Value) strCmd += "NULL, ";
            else strCmd += Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";

            strCmd += "'" + row["a_nk"].ToString().Replace("'", "`") + "', ";
            strCmd += "'" + row["e_nk"].ToString().Replace("'", "`") + "', ";

            if (row["documentation"] == DBNull.Value) strCmd += "NULL)";
            else strCmd += "'" + row["documentation"].ToString().Replace("'", "`") + "')";

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);

            // get the database defined identity column (record_id)
            strCmd = "SELECT MAX(record_id) FROM " + WorksheetName;

            cmd.CommandText = strCmd;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }


        // Modifies an ipccDataTable row in the database
        protected override void ModifyRow(DataRow row)
        {
            String strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // Only the editable columns are set. inventory_id, ipcc_code and gas_id keep the
            // values they had when the row was added. Null and quoting rules are the same as in
            // AddRow.
            strCmd = "UPDATE worksheet_2B8d SET ";

            if (row["proc_type"] == DBNull.Value) strCmd += "proc_type = NULL, ";
            else strCmd += "proc_type = '" + row["proc_type"].ToString().Replace("'", "`") + "', ";

            if (row["produced"] == DBNull.Value) strCmd += "produced = NULL, ";
            else strCmd += "produced = " + Utilities.ToCultureInvariantString(row["produced"]) + ", ";

            if (row["emission_factor"] == DBNull.Value) strCmd += "ef_value = NULL, ";
            else strCmd += "ef_value = " + Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";

            strCmd += "a_nk = '" + row["a_nk"].ToString().Replace("'", "`") + "', ";
            strCmd += "e_nk = '" + row["e_nk"].ToString().Replace("'", "`") + "', ";

            if (row["documentation"] == DBNull.Value) strCmd += "documentation = NULL ";
            else strCmd += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";

            // The WHERE clause uses the row's current record_id, which AddRow or FillWorksheetData
            // has filled in.
            strCmd += "WHERE record_id = " + row["record_id"];

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }


        // Delete an ipccDataTable row from the database
        protected override void DeleteRow(DataRow row)
        {
            String strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            strCmd = "DELETE FROM " + WorksheetName + " WHERE ";
            // A deleted DataRow's current values can no longer be read, so the id is taken from
            // the Original version.
            strCmd += "record_id = " + row["record_id", DataRowVersion.Original];

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }


        // Gets the default emission factor
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            DataColumn dc = null;

            // Builds four read-only columns. fillEFTable fills them from default_ef_2B8d using the
            // same column names.
            efTable.Clear();
            efTable.Columns.Clear();

            dc = new DataColumn("process",Type.GetType("System.String"));
            dc.Caption = "Process Configuration";
            dc.ReadOnly = true;
            efTable.Columns.Add(dc);

            dc = new DataColumn("cat_sel", Type.GetType("System.Double"));
            dc.Caption = "Catalyst Selectivity";
            dc.ReadOnly = true;
            efTable.Columns.Add(dc);

            dc = new DataColumn("fs_consumption", Type.GetType("System.Double"));
            // The caption puts \n\r between the label and its unit.
            dc.Caption = "Feedstock Consumption\n\r(tonne ethylene/tonne ethylene oxide)";
            dc.ReadOnly = true;
            efTable.Columns.Add(dc);

            dc = new DataColumn("ef_value", Type.GetType("System.Double"));
            dc.Caption = "Emission Factor\n\r(tonne CO2/tonne ethylene oxide)";
            dc.ReadOnly = true;
            efTable.Columns.Add(dc);
        }


        // Fills the default EF data table
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCmd = String.Empty;

            try
            {
                // The table is cleared before reading, then filled with the default factors for
                // the requested gas only. ORDER BY ef_id keeps the rows in the stored order.
                efTable.Clear();
                strCmd = "SELECT process, cat_sel, fs_consumption, ef_value ";
                strCmd += "FROM default_ef_2B8d ";
                strCmd += "WHERE gas_id = " + (param.GasId).ToString() + " ";
                strCmd += "ORDER BY ef_id";                
                cmd.CommandText = strCmd;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                        {
                            DataRow row = efTable.NewRow();
                            row["process"] = rd["process"];
                            row["cat_sel"] = rd["cat_sel"];
                            row["fs_consumption"] = rd["fs_consumption"];
                            row["ef_value"] = rd["ef_value"];
                            efTable.Rows.Add(row);
                        });
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        // Computes the emission of the worksheet
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            string strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            Emission em = null;
            
            try
            {
                // get the emissions as it is computed in the data table
                strCmd = "SELECT SUM(a.produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";                
                strCmd += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                strCmd += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                strCmd += "c.worksheet = '" + WorksheetName + "' AND ";
                // The filter is on inventory year, not inventory id. Every inventory with that
                // year is included, restricted to the listed IPCC codes and the one gas.
                strCmd += "b.[year] = " + inventoryYear + " AND ";
                strCmd += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                strCmd += "a.gas_id = " + gasId + " ";
                strCmd += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = strCmd;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                        {
                            // Each grouped record becomes an Emission. The records are combined
                            // with Emission's + operator, starting from a null em.
                            em += new Emission(gasId, rd);
                        });

                // When the query returns no records, em stays null and a zero emission in "Gg" is
                // returned instead.
                return (em == null) ? new Emission(gasId, (double)0, "Gg") : em;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        // Returns the activity data of the worksheet
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            // Returns one Activity per worksheet row for the given year and IPCC code. The process
            // type serves as the description and produced as the amount. The activity unit comes
            // from ipcc_worksheet_ass. The joins are written as conditions in the WHERE clause.
            string strCmd = "SELECT ws.proc_type AS description, ws.produced AS activity, ";
            strCmd += "ipccws.activity_unit_id, ws.a_nk ";
            strCmd += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            strCmd += "WHERE ";            
            strCmd += "ws.inventory_id = i.inventory_id AND ";
            strCmd += "i.year = " + inventoryYear + " AND ";
            strCmd += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            strCmd += "ipccws.ipcc_code = ws.ipcc_code AND ";
            strCmd += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strCmd;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });
            
            return actList;
        }

        
        #region XML Section
        // Fills the root element of the worksheet
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode)
        {
            // Writes one record/worksheet2B8d element per database row of the current inventory
            // and given code. The child elements appear in a fixed order, which SaveXmlRecord
            // reads back with ReadToFollowing.
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            XmlElement xmlRecordElement, xmlWorksheetElement, xmlDataElement;

            DbCommand cmd = CmdFactory.getDbCommand();
            String strCmd = "SELECT gas_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";

            strCmd += "FROM worksheet_2B8d WHERE ";
            strCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            strCmd += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strCmd;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // All new elements are created from the root's OwnerDocument so they can be
                // appended under the root.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B8d");

                // ipcc_code
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // gas_id
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // proc_type
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("processType");
                // A null value gets a nil attribute set to true in the XML Schema instance
                // namespace, instead of text. SaveXmlRecord checks for this attribute to write
                // NULL back.
                if (rd["proc_type"] != DBNull.Value)
                {
                    // Apostrophes in the process type are replaced with backticks here as well.
                    xmlDataElement.InnerText = rd["proc_type"].ToString().Replace("'", "`");
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // produced
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                if (rd["produced"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // ef_value
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                if (rd["ef_value"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // a_nk
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // The notation keys are always written as text, with no nil attribute. An empty
                // key becomes an empty element.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // e_nk
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // documentation
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    // Documentation is cast to string and written without replacing apostrophes.
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }


        // Saves an XMLRecord in the database
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            string strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // ipcc code
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // continue if ipcc code is in the ipccAggList
            if (!ipccList.Contains(ipccCode)) return;

            handleIpccCode(ipccCode);
            // Quotes the code now so it can be placed directly into the INSERT.
            ipccCode = "'" + ipccCode + "'";

            // gas id
            xmlRecord.ReadToFollowing("gasId");
            // The gas id is parsed as an invariant-culture integer and formatted back. Text that
            // is not a number raises a FormatException before anything is written.
            string gasId = Int32.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            // proc_type
            xmlRecord.ReadToFollowing("processType");
            string procType;

            // A nil element is detected by an attribute named xsi:nil with the value true, and
            // becomes NULL. In that case ReadString is not called and the reader goes on to the
            // next element.
            if (xmlRecord.GetAttribute("xsi:nil") == "true") procType = "NULL";
            else procType = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            // produced
            xmlRecord.ReadToFollowing("produced");
            string produced;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") produced = "NULL";
            else produced = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);

            // ef_value
            xmlRecord.ReadToFollowing("emissionFactor");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") efValue = "NULL";
            else efValue = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);

            // a_nk
            xmlRecord.ReadToFollowing("adNotationKey");
            // The notation keys are never treated as null. They are always quoted, with
            // apostrophes replaced by backticks.
            string aNK = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            // e_nk
            xmlRecord.ReadToFollowing("emNotationKey");
            string eNK = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            // documentation
            xmlRecord.ReadToFollowing("documentation");
            string documentation; 
            if (xmlRecord.GetAttribute("xsi:nil") == "true") documentation = "NULL";
            else documentation = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            // construct the sql command
            strCmd = "INSERT INTO worksheet_2B8d (inventory_id, ipcc_code, gas_id, ";
            strCmd += "proc_type, produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            strCmd += ShrItems.CurrentInventory.InventoryId + ", ";
            strCmd += ipccCode + ", ";
            strCmd += gasId + ", ";
            strCmd += procType + ", ";
            strCmd += produced + ", ";
            strCmd += efValue + ", ";
            strCmd += aNK + ", ";
            strCmd += eNK + ", ";
            strCmd += documentation + ")";

            cmd.CommandText = strCmd;

            // execute the command
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion


        // Aggregates the emissions from the worksheet
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds the gas 1 total to em_co2 and the gas 2 total to em_ch4, after converting each
            // to Gg. Both columns must already hold doubles, because the casts fail on DBNull.
            // Each gas runs its own ComputeEmissions query.
            row["em_co2"] = (double)row["em_co2"] + (double)this.ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
            row["em_ch4"] = (double)row["em_ch4"] + (double)this.ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
        }


        // Fills the ipccDataTable of the UA
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }
        #endregion


        #region properties
        // Text for row identifier
        private string ProcessType { get { return String.Format("{0}", getText(273)); }}

        // Text for Produced row parameter
        private string Produced { get { return String.Format("{0} ({1})", getText(293), getText(158)); }}

        // Text for Emission Factor row parameter
        private string EmissionFactor { get { return String.Format("{0} ({1} or kg CH4/{2})", getText(220), getText(160), getText(294)); }}
        #endregion
    }
}
