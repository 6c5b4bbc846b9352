/*
 * Maps one emissions worksheet onto the AWorksheet contract. Its rows live in the worksheet_2B7
 * table and are tagged with IPCC code '2.B.7'. It seeds a new inventory with a calculation type
 * and activity uncertainty bounds, and copies rows between inventories. It loads, inserts, updates
 * and deletes grid rows, exports and re-imports them as XML, and computes emissions as the sum of
 * activity times emission factor. Every statement is built as SQL text and run through CmdFactory
 * and CmdExecutor; grid, XML and EF-table work uses the current inventory from ShrItems, while
 * emission and activity queries select by inventory year. The column layout from
 * InitializeIpccDataTable must match what FillWorksheetData, AddRow and ModifyRow read and write,
 * and FillXmlWorksheetData writes elements in the same order SaveXmlRecord reads them.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

#endregion

namespace PRILANIX
{
using System.Collections;

    internal class ws2B7 : AWorksheet
    {
        #region constructors

        /// <summary>
        /// WorksheetName is used in two ways: as a table name (AddRow's MAX query, DeleteRow,
        /// ComputeEmissions, GetActivityList) and as the worksheet key in
        /// worksheet_calculation_type and ipcc_gas_ass. So it has to name the same table that the
        /// hard-coded worksheet_2B7 queries use, or reads and writes would diverge.
        /// </summary>
        public ws2B7(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) { }

        #endregion

        #region abstract overrides

        /// <summary>
        /// Stores calculation type id 5 for this inventory, code '2.B.7' and this worksheet.
        /// fillEFTable joins on this row, so without it the EF table stays empty for the inventory.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            //Gets a new command object
            DbCommand cmd = CmdFactory.getDbCommand();

            //Defines the command text
            string queryStr = string.Empty;

            //1st) 2B7
            queryStr = "INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) ";
            queryStr += "VALUES (" + inventory.InventoryId + ", '2.B.7', '" + WorksheetName + "', 5)";

            //Assign the command text and execute it
            cmd.CommandText = queryStr;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Writes one uncertainty_ad row for this inventory and worksheet under code '2.B.7', with
        /// ad_u_lower set to -5 and ad_u_upper to 5.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            //Gets a new command object
            DbCommand cmd = CmdFactory.getDbCommand();

            //Defines the command text
            string queryStr = string.Empty;

            queryStr = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            //1st) 2B7
            queryStr += inventory.InventoryId + ", '2.B.7', '" + WorksheetName + "', -5, 5)";

            //Assign the command text and execute it
            cmd.CommandText = queryStr;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// No emission factor uncertainty row is written for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

		/// <summary>
		/// Runs two INSERT ... SELECT statements, each reading rows of the source inventory and
		/// writing them under the target inventory id. Nothing checks for existing target rows, so
		/// copying the same pair twice inserts every row twice.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData( Inventory sourceInventory, Inventory targetInventory )
		{
            {
                // Copies rows of every IPCC code and gas held by the source inventory in
                // worksheet_2B7. record_id is not in the column list, so the copies do not carry
                // the source ids.
                string commandTextTemplate =
                    "INSERT INTO worksheet_2B7 (inventory_id, ipcc_code, gas_id, activity, ef_value, documentation, " +
                      "a_nk, e_nk) " +
                    "SELECT {0}, ipcc_code, gas_id, " +
                      "activity, ef_value, documentation, a_nk, e_nk "+
                    "FROM worksheet_2B7 WHERE "+
                    "inventory_id = {1}";
                string commandText = 
                    string.Format( commandTextTemplate, 
                                   targetInventory.InventoryId, sourceInventory.InventoryId );
                //Gets a new command object
                DbCommand cmd = CmdFactory.getDbCommand();

                //Execute the command
                cmd.CommandText = commandText;
                CmdExecutor.executeNonQuery( cmd );
            }

            // Insert data into worksheet_calculation_type

            {
                // Unlike the worksheet copy, this statement is narrowed to code '2.B.7' and this
                // worksheet's name. Only the calculation type row that fillEFTable later joins on
                // is carried over.
                string commandTextTemplate =
                    "INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) " +
                    "SELECT {0}, ipcc_code, worksheet, calculation_type_id " +
                    "FROM worksheet_calculation_type " +
                    "WHERE inventory_id = {1}" +
                    " AND ipcc_code = '2.B.7'" +
                    " AND worksheet = '{2}'";
                string commandText =
                    string.Format( commandTextTemplate,
                                   targetInventory.InventoryId, sourceInventory.InventoryId, WorksheetName );
                //Gets a new command object
                DbCommand cmd = CmdFactory.getDbCommand();

                //Execute the command
                cmd.CommandText = commandText;
                CmdExecutor.executeNonQuery( cmd );
            }
        }

        #region Worksheet Data

        /// <summary>
        /// Rebuilds the grid schema from scratch: rows are cleared before the columns, and the
        /// timeseries parameters are reset. Column names here must match the keys used by
        /// FillWorksheetData, AddRow and ModifyRow.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            //Assigns the row identifier
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName,
                                                        TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);

            //Clears the timeseries parameters
            Parameters.Clear();

            //The first parameter refers to the record id and is used for timeseries purposes
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            // record_id accepts DBNull because a freshly added grid row has no database id until
            // AddRow writes one back.
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            //Sets the timeseries columns and sources
            column = new DataColumn("activity", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // Binds the activity column as the first timeseries parameter, paired with the a_nk
            // notation key column and labelled with LegendProduced.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, this.LegendProduced,
                                                                    ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // Binds the emission factor column as the second parameter, paired with e_nk and
            // labelled with LegendEmissionFactor.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendEmissionFactor,
                                                                    ParameterType.EmissionFactor, "e_nk"));
            // Makes the emission factor parameter a child of the activity parameter. The indexes 0
            // and 1 depend on the order of the two Add calls above.
            Parameters[1].ParentParameter = Parameters[0];

            //Other columns
            column = new DataColumn("documentation", Type.GetType("System.String"));
            // The text columns default to an empty string, so new rows hold "" rather than DBNull
            // for documentation and both notation keys.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("a_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Reloads the grid with every worksheet_2B7 row of the current inventory, whatever its
        /// IPCC code or gas, in record_id order. The table is cleared first so a reload replaces
        /// rows instead of appending.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            //Gets a new command object
            DbCommand cmd = CmdFactory.getDbCommand();

            //Defines the command text
            string queryStr = "";

            //Clears the data before reading it
            ipccDataTable.Clear();

            try
            {
                //Builds the command text
                queryStr = "SELECT record_id, activity, ef_value, documentation, a_nk, e_nk ";
                queryStr += "FROM worksheet_2B7 WHERE ";
                queryStr += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " ";
                queryStr += "ORDER BY record_id";

                //Assign the command text and execute the reader
                cmd.CommandText = queryStr;

                // The callback runs once per reader row, copying the six selected columns by name
                // into a new grid row.
                CmdExecutor.executeReader(cmd,
                                        rd =>
                                        {
                                            DataRow dr = ipccDataTable.NewRow();
                                            dr["record_id"] = rd["record_id"];
                                            dr["activity"] = rd["activity"];
                                            dr["ef_value"] = rd["ef_value"];
                                            dr["documentation"] = rd["documentation"];
                                            dr["a_nk"] = rd["a_nk"];
                                            dr["e_nk"] = rd["e_nk"];
                                            ipccDataTable.Rows.Add(dr);
                                        }
                                        );
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Inserts the row under the current inventory, the IPCC code of ShrItems.IpccCategory and
        /// the gas of ShrItems.Gas. It then writes the new id back into the row so ModifyRow and
        /// DeleteRow can address it.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string queryStr = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            queryStr = "INSERT INTO worksheet_2B7 (inventory_id, ipcc_code, gas_id, ";
            queryStr += "activity, ef_value, documentation, a_nk, e_nk) VALUES (";
            queryStr += ShrItems.CurrentInventory.InventoryId + ", ";
            queryStr += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            queryStr += ShrItems.Gas.Id + ", ";
            queryStr += Utilities.FormatNumberToQueryValue(row["activity"]) + ", ";
            queryStr += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            // The second argument differs by column: NULL for documentation, an empty SQL string
            // literal for the two notation keys.
            queryStr += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            queryStr += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            queryStr += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ")";

            cmd.CommandText = queryStr;
            CmdExecutor.executeNonQuery(cmd);

            //Gets the new row id
            queryStr = "SELECT MAX(record_id) FROM " + WorksheetName;
            cmd.CommandText = queryStr;
            // Reads MAX(record_id) from the WorksheetName table. The unboxing cast needs
            // executeScalar to return a boxed Int32; any other numeric type throws
            // InvalidCastException.
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Updates only the value and text columns, located by record_id. Inventory, IPCC code and
        /// gas are left unchanged, so the row must already have an id from FillWorksheetData or
        /// AddRow.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string queryStr = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            queryStr = "UPDATE worksheet_2B7 SET ";
            queryStr += "activity = " + Utilities.FormatNumberToQueryValue(row["activity"]) + ", ";
            queryStr += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            queryStr += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            queryStr += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            queryStr += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + " ";
            queryStr += "WHERE record_id = " + row["record_id"];

            cmd.CommandText = queryStr;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
            string queryStr = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            queryStr = "DELETE FROM " + WorksheetName + " WHERE ";
            // Uses the Original version because ADO.NET throws DeletedRowInaccessibleException
            // when the current value of a deleted row is read.
            queryStr += "record_id = " + row["record_id", DataRowVersion.Original];

            cmd.CommandText = queryStr;
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

        #region Calculation Type and Emission Factor (EF) Table

        /// <summary>
        /// Defines the two read-only columns of the emission factor table. Their captions are the
        /// visible headers; "\n\r" splits the second caption over two lines.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn column = null;

            //Column 1): Calculation Type description
            column = new DataColumn("calc_type_desc", Type.GetType("System.String"));
            column.Caption = "Calculation Type";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            //Column 2): Emission factor value
            column = new DataColumn("value", Type.GetType("System.Double"));
            column.Caption = "CO2 emission factor\n\r(tonnes CO2/tonne)";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Fills the EF table with default_ef_2B7 entries whose calc_type_id equals the calculation
        /// type stored for the current inventory, the given IPCC code and this worksheet. If no
        /// such calculation type row exists, the join matches nothing and the table stays empty.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            //Gets a new command object
            DbCommand cmd = CmdFactory.getDbCommand();

            //Defines the command text
            string queryStr = "";

            try
            {
                //Clears the datasource
                efTable.Clear();

                //Builds the command text
                queryStr = "SELECT a.calc_type_desc, a.value ";
                queryStr += "FROM default_ef_2B7 a, worksheet_calculation_type b ";
                queryStr += "WHERE a.calc_type_id = b.calculation_type_id AND ";
                queryStr += "b.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                queryStr += "b.ipcc_code = '" + param.IpccCode + "' AND ";
                queryStr += "b.worksheet = '" + WorksheetName + "' ";
                queryStr += "ORDER BY ef_id";

                //Assign the command text and execute the reader
                cmd.CommandText = queryStr;

                CmdExecutor.executeReader(cmd,
                                        rd =>
                                        {
                                            DataRow dr = efTable.NewRow();
                                            dr["calc_type_desc"] = rd["calc_type_desc"];
                                            dr["value"] = rd["value"];
                                            efTable.Rows.Add(dr);
                                        }
                                        );
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        /// <summary>
        /// Returns the summed emissions of the given gas over every inventory of that year and
        /// every code in the list. With no matching rows it returns a zero value in Gg.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            //Gets a new command object
            DbCommand cmd = CmdFactory.getDbCommand();

            //Defines the command text
            string queryStr = "";

            try
            {
                // slot var
                var input = new { gasId = gasId };

                // em output var
                Emission em = null;

                //Builds the command text
                queryStr = "SELECT SUM(a.activity * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                // Both joins are inner joins. A worksheet row whose code and gas have no
                // ipcc_gas_ass entry for this worksheet drops out of the sum.
                queryStr += "FROM (("+WorksheetName+" a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                queryStr += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
                queryStr += "WHERE ";
                queryStr += "c.worksheet = '" + WorksheetName + "' AND ";
                queryStr += "b.[year] = " + inventoryYear + " AND ";
                queryStr += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                queryStr += "a.gas_id = " + input.gasId + " ";
                // Grouping by unit and e_nk gives one row per unit and notation key pair. For
                // example, two rows with activity 10 and 20, both with ef_value 1.5 and the same
                // unit and key, yield one row of 45. Rows where either factor is NULL add nothing
                // to SUM.
                queryStr += "GROUP BY c.em_unit_id, a.e_nk";
                
                cmd.CommandText = queryStr;
                
                // Each grouped row becomes an Emission and is folded into em with Emission's +
                // operator. If the reader yields no rows, the callback never runs and em stays
                // null.
                CmdExecutor.executeReader(cmd, rd => { em += new Emission(input.gasId, rd); });
                
                // The null check covers the no-rows case and returns zero for the requested gas in
                // Gg.
                return (em ?? new Emission(input.gasId, 0.0, "Gg"));
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            var actList = new List<Activity>();
            // The stored calculation type is looked up through the inventory id of that year. Its
            // description is then embedded as a quoted literal in the SELECT, so every returned
            // row carries it.
            CalculationType calcType =
                    Managers.MngCalcType.getStoredCalculationType(Inventory.GetIdByYear(inventoryYear), ipccCode, WorksheetName);
            string queryStr = "SELECT '" + calcType.Description + "' AS description, ws.activity AS activity, ";
            queryStr += "ipccws.activity_unit_id, ws.a_nk ";
            queryStr += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            queryStr += "WHERE ";
            queryStr += "ws.inventory_id = i.inventory_id AND ";
            queryStr += "i.year = " + inventoryYear + " AND ";
            queryStr += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            queryStr += "ipccws.ipcc_code = ws.ipcc_code AND ";
            queryStr += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = queryStr;
            // Builds one Activity per worksheet row of that year and code, passing calcType along.
            // With no rows the list comes back empty.
            CmdExecutor.executeReader(cmd,
                                      data => {
                                          actList.Add(new Activity(data, calcType));
                                      });
            
            return (actList);
        }

        #endregion

        #region xml overrides

        /// <summary>
        /// Exports each worksheet_2B7 row of the current inventory and the given code as a record
        /// element under the root. Each record holds a worksheet2B7 child whose elements follow the
        /// fixed order that SaveXmlRecord reads.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            //Gets a new command object
            DbCommand cmd = CmdFactory.getDbCommand();

            //Defines the command text
            string queryStr = "";

            //Defines the Xml elements
            XmlElement xmlRecordElement, xmlDataElement;
            XmlElement xmlWorksheetElement;

            //Defines the Xml Schema instance namespace URI
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            //Builds the command text
            queryStr = "SELECT gas_id, activity, ef_value, documentation, a_nk, e_nk ";
            queryStr += "FROM worksheet_2B7 WHERE ";
            queryStr += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            queryStr += "ipcc_code = '" + ipccCode + "'";

            //Assign the command text and execute the reader
            cmd.CommandText = queryStr;

            CmdExecutor.executeReader(cmd,
                                      rd =>
                                          {
                                              //Creates a new Xml record element
                                              xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                                              //Stores the record under 'worksheet2B7' node
                                              xmlWorksheetElement =
                                                  xmlRootElement.OwnerDocument.CreateElement("worksheet2B7");

                                              //Adds the 'IpccCode' referring to the worksheet2B7 as well
                                              xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                                              // ipccCode comes from the parameter rather than the
                                              // reader. Every record of one call carries the same
                                              // code, which matches the WHERE filter.
                                              xmlDataElement.InnerText = ipccCode;
                                              xmlWorksheetElement.AppendChild(xmlDataElement);

                                              //Sets the 'GasId'
                                              xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                                              xmlDataElement.InnerText = rd["gas_id"].ToString();
                                              xmlWorksheetElement.AppendChild(xmlDataElement);

                                              //Sets the 'Activity'
                                              xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activity");
                                              if (rd["activity"] != DBNull.Value)
                                              {
                                                  // Numbers go through
                                                  // Utilities.ToCultureInvariantString, matching the
                                                  // invariant-culture parse in SaveXmlRecord.
                                                  xmlDataElement.InnerText =
                                                      Utilities.ToCultureInvariantString(rd["activity"]);
                                              }
                                              else
                                              {
                                                  // A NULL activity is marked with a nil attribute in
                                                  // the XML Schema instance namespace and left without
                                                  // text, which SaveXmlRecord turns back into NULL.
                                                  xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                                              }
                                              xmlWorksheetElement.AppendChild(xmlDataElement);

                                              //Sets the 'EmissionFactor'
                                              xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                                              if (rd["ef_value"] != DBNull.Value)
                                              {
                                                  xmlDataElement.InnerText =
                                                      Utilities.ToCultureInvariantString(rd["ef_value"]);
                                              }
                                              else
                                              {
                                                  xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                                              }
                                              xmlWorksheetElement.AppendChild(xmlDataElement);

                                              //Sets the 'Documentation'
                                              xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                                              if (rd["documentation"] != DBNull.Value)
                                              {
                                                  xmlDataElement.InnerText = (string)rd["documentation"];
                                              }
                                              else
                                              {
                                                  xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                                              }
                                              xmlWorksheetElement.AppendChild(xmlDataElement);

                                              //Sets the 'ADNotationKey'
                                              xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                                              // The notation keys have no nil handling.
                                              // DBNull.ToString() yields an empty string, so a
                                              // NULL key is exported as an empty element and
                                              // re-imported as ''.
                                              xmlDataElement.InnerText = rd["a_nk"].ToString();
                                              xmlWorksheetElement.AppendChild(xmlDataElement);

                                              //Sets the 'EMNotationKey'
                                              xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                                              xmlDataElement.InnerText = rd["e_nk"].ToString();
                                              xmlWorksheetElement.AppendChild(xmlDataElement);

                                              //Closes the Xml elements
                                              xmlRecordElement.AppendChild(xmlWorksheetElement);

                                              //Adds the new row to the worksheet
                                              xmlRootElement.AppendChild(xmlRecordElement);
                                          }
                                      );
        }

        /// <summary>
        /// Reads one exported record and inserts it into the current inventory. Each
        /// ReadToFollowing moves forward only, so the elements must appear in the order
        /// FillXmlWorksheetData writes them.
        /// </summary>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, 
                                            Action<string> handleIpccCode)
        {
            //Gets a new command object
            DbCommand cmd = CmdFactory.getDbCommand();
            string queryStr;

            //Reads the data from the Xml worksheet
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            //Checks if the registry must be saved or not
            if (!ipccList.Contains(ipccCode))
            {
                // Records whose code is not in ipccList are skipped before handleIpccCode runs, so
                // the callback sees only codes that are saved.
                return;
            }

            handleIpccCode(ipccCode);
            // Single quotes are doubled and the value wrapped in quotes, so a code such as O'X
            // becomes 'O''X' in the SQL text.
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("gasId");
            // Parsing as short and formatting back keeps only a plain integer in the SQL. A
            // non-numeric or out-of-range value throws FormatException or OverflowException, and
            // no row is inserted.
            string gasId = short.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("activity");
            string activity;
            // Only an attribute whose qualified name is literally xsi:nil is recognised here; in
            // that case the column is written as SQL NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                activity = "NULL";
            }
            else
            {
                // The round-trip "R" format with the invariant culture keeps full precision and a
                // period decimal separator. For example, the text 0.1 is written as 0.1 and 1e-7
                // as 1E-07.
                activity = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("emissionFactor");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = "NULL";
            }
            else
            {
                efValue = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are always quoted, so an empty element becomes '' rather than NULL.
            string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            //Builds the command text
            queryStr = "INSERT INTO worksheet_2B7 (inventory_id, ipcc_code, gas_id, activity, ";
            queryStr += "ef_value, documentation, a_nk, e_nk) VALUES (";
            // The target inventory is the current one from ShrItems, whatever inventory the XML
            // came from.
            queryStr += ShrItems.CurrentInventory.InventoryId + ", ";
            queryStr += ipccCode + ", ";
            queryStr += gasId + ", ";
            queryStr += activity + ", ";
            queryStr += efValue + ", ";
            queryStr += documentation + ", ";
            queryStr += adNotationKey + ", ";
            queryStr += emNotationKey + ")";

            //Assign the command text and execute it
            cmd.CommandText = queryStr;
            CmdExecutor.executeNonQuery(cmd);
        }
        #endregion

        #region emissions summary calculations
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's emissions, computed for gas id 1 and converted through ToGg,
            // to the value already in em_co2. The cast needs em_co2 to hold a double; DBNull would
            // throw InvalidCastException.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1).ToGg().Value;
        }
        #endregion

        #region Uncertainty Analysis Report

        /// <summary>
        /// Adds no rows to the uncertainty analysis table for this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
                                                              short yearBase, short yearT) { }

        #endregion

        #region private properties

        /// <summary>
        /// Legend for the activity parameter, shaped as "A (B)" from two getText lookups.
        /// </summary>
        private string LegendProduced
        {
            get
            { return string.Format("{0} ({1})", getText(1224), getText(158));
            }
        }

        /// <summary>
        /// Legend for the emission factor parameter, shaped as "A (B/C)" from three getText
        /// lookups, the last one shared with LegendProduced.
        /// </summary>
        private string LegendEmissionFactor
        {
            get
            { return string.Format("{0} ({1}/{2})", getText(220), getText(160), getText(158));
            }
        }

        #endregion
    }
}
