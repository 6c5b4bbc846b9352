/*
 * Keeps one worksheet's records in a database table named by WorksheetName, with one produced
 * amount, emission factor, destruction and utilisation value, two notation keys and documentation
 * per record, and moves them between that table, an in-memory IpccDataTable, XML files and
 * emission totals. InitializeIpccDataTable builds the grid columns and parameter list,
 * FillWorksheetData loads the current inventory's rows into it, and AddRow, ModifyRow and
 * DeleteRow write edits back keyed by record_id. ComputeEmissions and GetActivityList aggregate
 * rows by inventory year for reports. FillXmlWorksheetData and SaveXmlRecord write and read one
 * record element per row, and must keep the same element order. Current inventory, category and
 * gas come from the shared ShrItems state.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.Linq;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet class whose table rows carry inventory_id, ipcc_code and gas_id, plus the value
    /// columns that every SQL statement below lists by name.
    /// </summary>
    class ws2B2_T2 : AWorksheet
    {
        public ws2B2_T2(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// This override adds no worksheet rows when an inventory is initialised; rows in this
        /// class are inserted only by AddRow, the inventory copy and the XML import.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            return;
        }

        /// <summary>
        /// Writes one uncertainty_ad row per inventory under the fixed code '2.B.2' and this
        /// worksheet name, with -2 and 2 as the lower and upper activity-data bounds.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlQuery = string.Empty;
            sqlQuery = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sqlQuery += inventory.InventoryId.ToString() + ", '2.B.2', '" + WorksheetName + "', -2, 2)";
            cmd.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// This override writes no emission-factor uncertainty row for the inventory.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            return;
        }

        /// <summary>
        /// Copies every row of the source inventory into the target inventory with a single INSERT
        /// ... SELECT, replacing only inventory_id; record_id is not in the column list, so the
        /// copies take whatever record_id the table assigns.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
          DbCommand cmd = this.CmdFactory.getDbCommand();
          string sqlQuery = string.Empty;
          sqlQuery = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, produced, ef_value, ";
          sqlQuery += "destruction, utilisation, documentation, a_nk, e_nk) ";
          // The target id is written as a literal in the SELECT list, so each copied row gets it
          // while all other columns come from the source row.
          sqlQuery = sqlQuery + "SELECT " + targetInventory.InventoryId.ToString() + ", " + "ipcc_code, " +  "gas_id, " + "produced, " + "ef_value, ";
          sqlQuery += "destruction, utilisation, documentation, a_nk, e_nk " ;
          sqlQuery = sqlQuery + "FROM " + this.WorksheetName + " WHERE "  ;
          sqlQuery = sqlQuery + "inventory_id = " + sourceInventory.InventoryId.ToString();
          cmd.CommandText = sqlQuery;
          this.CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid's columns and the Parameters list from scratch; both are cleared first
        /// so repeated calls do not add duplicate columns or parameters.
        /// </summary>
        override public void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn newColumn = null;
            // The row identifier is set to the RowIndexer kind, tied to this table's name.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
            this.Parameters.Clear();

            // record_id is nullable because rows added in the grid have no id until AddRow stores
            // the database id.
            newColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            newColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("produced", System.Type.GetType("System.Double"));
            newColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(newColumn);
            // The produced column is added first, so it becomes Parameters[0], the activity-data
            // parameter that the three later parameters use as parent; adding a parameter before
            // it would change that index.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
              newColumn,
              this.LegendProduced,
              ParameterType.ActivityData,
              "a_nk"));

            newColumn = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            newColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(newColumn);
            // The last argument names the notation-key column linked to this parameter: "a_nk" for
            // activity data, "e_nk" for the three factor parameters.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
              newColumn,
              this.LegendEmissionFactor,
              ParameterType.EmissionFactor,
              "e_nk"));
            // Parameters.Count - 1 points at the parameter just added, so each factor parameter
            // gets the produced parameter as parent right after it is added.
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            newColumn = new DataColumn("destruction", System.Type.GetType("System.Double"));
            newColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(newColumn);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
              newColumn,
              this.LegendDestruction,
              ParameterType.EmissionFactor,
              "e_nk"));
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            newColumn = new DataColumn("utilisation", System.Type.GetType("System.Double"));
            newColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(newColumn);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
              newColumn,
              this.LegendUtilisation,
              ParameterType.EmissionFactor,
              "e_nk"));
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            // The notation-key columns default to an empty string rather than DBNull, matching the
            // string.Empty fallback used when AddRow and ModifyRow write them.
            newColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
            newColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            newColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            newColumn.AllowDBNull = true;
            newColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(newColumn);
        }

        /// <summary>
        /// Clears the grid and reloads it with every row of the current inventory, sorted by
        /// record_id; the query filters by inventory only, not by IPCC code or gas.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlQuery = "";           
            ipccDataTable.Clear();
            try
            {
                sqlQuery = "SELECT record_id, produced, ef_value, destruction, utilisation, a_nk, e_nk, documentation ";
                sqlQuery += "FROM " + WorksheetName + " WHERE ";
                sqlQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                sqlQuery += "ORDER BY record_id";
                cmd.CommandText = sqlQuery;
                CmdExecutor.executeReader(cmd, rd =>
                    {
                        // Each reader row becomes a new DataRow, copied column by column with the
                        // same names as in InitializeIpccDataTable; a missing column in either
                        // place would throw here.
                        DataRow dr = ipccDataTable.NewRow();
                        dr["record_id"] = rd["record_id"];
                        dr["produced"] = rd["produced"];
                        dr["ef_value"] = rd["ef_value"];
                        dr["destruction"] = rd["destruction"];
                        dr["utilisation"] = rd["utilisation"];
                        dr["a_nk"] = rd["a_nk"];
                        dr["e_nk"] = rd["e_nk"];
                        dr["documentation"] = rd["documentation"];
                        ipccDataTable.Rows.Add(dr);
                    });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts the grid row for the current inventory, the current IPCC category and the
        /// current gas, then writes the new database id back into record_id.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string sqlQuery = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            sqlQuery = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            sqlQuery += "produced, ef_value, destruction, utilisation, a_nk, e_nk, documentation) VALUES (";
            sqlQuery += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sqlQuery += "'" + ShrItems.IpccCategory.IpccCode  + "', ";
            sqlQuery += ShrItems.Gas.Id.ToString() + ", ";
            // Numbers go through FormatNumberToQueryValue; the notation keys use string.Empty as
            // fallback and documentation uses "NULL", matching ModifyRow.
            sqlQuery += Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["destruction"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["utilisation"]) + ", ";
            sqlQuery += Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            sqlQuery += Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
            sqlQuery += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";          
            cmd.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(cmd);
            // The same command is reused for SELECT @@Identity right after the insert, so the
            // returned id is the one the insert just created; ModifyRow and DeleteRow need that id
            // later.
            sqlQuery = "SELECT @@Identity";
            cmd.CommandText = sqlQuery;
            // The cast to int requires the scalar to come back boxed as an Int32.
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Rewrites every editable column of one stored record; the record is found only by
        /// record_id, so a row without a stored id cannot be updated.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sqlQuery = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            sqlQuery = "UPDATE " + WorksheetName + " SET ";
            sqlQuery += "produced = " + Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            sqlQuery += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sqlQuery += "destruction = " + Utilities.FormatNumberToQueryValue(row["destruction"]) + ", ";
            sqlQuery += "utilisation = " + Utilities.FormatNumberToQueryValue(row["utilisation"]) + ", ";
            sqlQuery += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            sqlQuery += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
            sqlQuery += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            // The current record_id value is used, since edits in the grid do not change it.
            sqlQuery += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deletes the stored record that matches the row's original record_id.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string sqlQuery = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            sqlQuery = "DELETE FROM " + WorksheetName + " WHERE ";
            // For a row marked deleted, ADO.NET only allows reading the Original version, so
            // reading the current value here would throw.
            sqlQuery += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// This worksheet fills no emission-factor table.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
          return;
        }

        /// <summary>
        /// No emission-factor data is loaded for this worksheet.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
          return;
        }


        /// <summary>
        /// Sums emissions over every inventory of the given year, not only the current one, for the
        /// given gas and IPCC codes, grouping by emission unit and emission notation key.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlQuery = "";
            Emission em = null;
            try
            {
				// Each row adds produced * ef_value * (1 - destruction * utilisation); for example
				// 100, 7, 0.5 and 0.8 give 100 * 7 * (1 - 0.4) = 420. A NULL in any of the four
				// makes that row's product NULL, and SQL SUM skips it.
				sqlQuery = "SELECT SUM(a.produced * a.ef_value * (1 - a.destruction * a.utilisation)) as emissions, c.em_unit_id, a.e_nk ";
				sqlQuery += "FROM ((" + WorksheetName +" a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
				// The join to ipcc_gas_ass supplies em_unit_id and keeps only code-and-gas pairs
				// registered for this worksheet.
				sqlQuery +=  " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE " ;
				sqlQuery += "c.worksheet = '" + WorksheetName + "' AND ";
				sqlQuery += "b.[year] = " + inventoryYear.ToString() + " AND ";
				sqlQuery += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
				sqlQuery += "a.gas_id = " + gasId.ToString() + " ";
				sqlQuery += "GROUP BY c.em_unit_id, a.e_nk";
                cmd.CommandText = sqlQuery;
                em = null;
                // Each result group is added into em with the Emission + operator, starting from
                // null.
                CmdExecutor.executeReader(cmd, rd =>
                {
                    em += new Emission(gasId, rd);
                });
                // When no group is returned, em is still null and a zero emission in "Gg" is
                // returned.
                return em ?? new Emission(gasId, 0d, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

         /// <summary>
         /// Returns one Activity per worksheet row for the year and IPCC code, each with the fixed
         /// description 'Nitric Acid produced', the produced amount, the unit from
         /// ipcc_worksheet_ass and the activity notation key.
         /// </summary>
         public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            string sqlQuery = "SELECT 'Nitric Acid produced' AS description, ws.produced AS activity, ";
            sqlQuery += "ipccws.activity_unit_id, ws.a_nk ";
            // The three tables are listed without JOIN, so the WHERE conditions below act as the
            // join; dropping one would multiply the rows returned.
            sqlQuery += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            sqlQuery += "WHERE ";
            sqlQuery += "ws.inventory_id = i.inventory_id AND ";
            sqlQuery += "i.year = " + inventoryYear.ToString() + " AND ";
            sqlQuery += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            sqlQuery += "ipccws.ipcc_code = ws.ipcc_code AND ";
            sqlQuery += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sqlQuery;
            CmdExecutor.executeReader(cmd, data =>
            {
                actList.Add(new Activity(data));
            });
            return actList;
        }

        /// <summary>
        /// Appends one record element per stored row of the current inventory and the given IPCC
        /// code, each holding a worksheet2B2T2 element whose children SaveXmlRecord reads back in
        /// the same order.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlDataElement;
            XmlElement xmlWorksheet;

            DbCommand cmd = CmdFactory.getDbCommand();
            // Null values are written as an empty element with nil="true" in the XML Schema
            // instance namespace instead of being left out, so the reader still finds every
            // element.
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string sqlQuery = "SELECT gas_id, produced, ef_value, destruction, utilisation, a_nk, e_nk, documentation ";
            sqlQuery += "FROM " + WorksheetName + " WHERE ";
            sqlQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlQuery += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sqlQuery;
            CmdExecutor.executeReader(cmd, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlWorksheet = xmlRootElement.OwnerDocument.CreateElement("worksheet2B2T2");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheet.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                // gas_id is written as its plain string form; the reader parses it with the
                // invariant culture.
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlWorksheet.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                if (rd["produced"] != System.DBNull.Value)
                {
                    // Numbers are written culture-invariant so the double.Parse in ParseXmlNumber
                    // reads them back the same on any machine.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheet.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                if (rd["ef_value"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheet.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("destruction");
                if (rd["destruction"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["destruction"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheet.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("utilisation");
                if (rd["utilisation"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["utilisation"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheet.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are written as text even when empty; ToString on a DBNull gives an
                // empty string, so they never get a nil attribute.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlWorksheet.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheet.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheet.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWorksheet);
                xmlRootElement.AppendChild(xmlRecordElement);
            });

        }

        /// <summary>
        /// Reads one worksheet2B2T2 record from the reader and inserts it for the current
        /// inventory, only when its IPCC code is in ipccList.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlQuery;

            // ReadToFollowing only moves forward, so the element names must be read in the order
            // FillXmlWorksheetData writes them; a reordered file would skip values.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // A record whose code is not in the list is dropped before anything else is read, and
            // handleIpccCode is then not called.
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("produced");
            object produced;
            // The nil check looks up the attribute by the qualified name "xsi:nil", so it matches
            // only when the file uses the xsi prefix; otherwise a nil element reaches
            // ParseXmlNumber.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                produced = DBNull.Value;
            }
            else
            {
                // An empty element without the nil attribute gives an empty string, which makes
                // ParseXmlNumber throw a FormatException.
                produced = ParseXmlNumber(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("efValue");
            object efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = DBNull.Value;
            }
            else
            {
                efValue = ParseXmlNumber(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("destruction");
            object destruction;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                destruction = DBNull.Value;
            }
            else
            {
                destruction = ParseXmlNumber(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("utilisation");
            object utilisation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                utilisation = DBNull.Value;
            }
            else
            {
                utilisation = ParseXmlNumber(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("adNotationKey");
            string adNk = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("emNotationKey");
            string emNk = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("documentation");
            object documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = DBNull.Value;
            }
            else
            {
                // Documentation is kept as plain text, with no number parsing.
                documentation = xmlRecord.ReadString();
            }


            // Unlike the other statements, the imported values go in as command parameters; only
            // the inventory id is concatenated into the text.
            sqlQuery = "INSERT INTO " + WorksheetName +  " (inventory_id, ipcc_code, gas_id, produced, ";
            sqlQuery += "ef_value, destruction, utilisation, a_nk, e_nk, documentation) VALUES (";
            sqlQuery += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sqlQuery += "@ipccCode, @gasId, @produced, @efValue, @destruction, @utilisation, @adNk, @emNk, @documentation)";
            AddParameter(cmd, "@ipccCode", ipccCode);
            // int.Parse throws on an empty or non-numeric gasId, stopping the import of this
            // record before any insert runs.
            AddParameter(cmd, "@gasId", int.Parse(gasId, CultureInfo.InvariantCulture));
            AddParameter(cmd, "@produced", produced);
            AddParameter(cmd, "@efValue", efValue);
            AddParameter(cmd, "@destruction", destruction);
            AddParameter(cmd, "@utilisation", utilisation);
            AddParameter(cmd, "@adNk", adNk);
            AddParameter(cmd, "@emNk", emNk);
            AddParameter(cmd, "@documentation", documentation);
            cmd.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Parses with NumberStyles.Float and the invariant culture, so "1.5" and "1.5E3" are
        /// accepted but thousands separators and commas as decimal points are not.
        /// </summary>
        private static object ParseXmlNumber(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates a named parameter on the command and turns a null value into DBNull.Value, which
        /// database providers need to store SQL NULL.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Adds this worksheet's total for gas id 3 in the given year, converted to Gg, onto the
        /// row's em_n2o value; the cast needs em_n2o to hold a double already, not DBNull.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
          row["em_n2o"] = (double)row["em_n2o"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 3).ToGg().Value;
        }

        /// <summary>
        /// No uncertainty-analysis rows are added for this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
          return;
        }

        /// <summary>
        /// Each legend property formats a localised label and a localised unit as "label (unit)",
        /// and is read when InitializeIpccDataTable creates the matching parameter.
        /// </summary>
        private string LegendProduced
        {
            get
            {
                return
                    string.Format("{0} ({1})",
                                  getText(1772), // Produced
                                  getText(261) // Ton
                                  );
            }
        }

        /// <summary>
        /// The unit text for the emission factor comes from getText(242).
        /// </summary>
        private string LegendEmissionFactor
        {
            get
            {
                return
                    string.Format("{0} ({1})",
                                  getText(1773), // Emission factor
                                  getText(242)
                                  );
            }
        }

        /// <summary>
        /// Destruction and utilisation both use the same unit text, getText(162).
        /// </summary>
        private string LegendDestruction
        {
            get
            {
                return
                    string.Format("{0} ({1})",
                                  getText(1774), // Destruction efficiency
                                  getText(162) // %
                                  );
            }
        }

        private string LegendUtilisation
        {
            get
            {
                return
                    string.Format("{0} ({1})",
                                  getText(1775), // Proportion utilised
                                  getText(162) // %
                                  );
            }
        }
    }
}
