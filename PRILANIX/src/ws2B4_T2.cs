/*
 * Stores, edits, copies and exports the rows of one inventory worksheet, each row holding a
 * technology, a chemical, the amount produced, an emission factor and destruction and utilisation
 * values. The worksheet table is named by WorksheetName, and every row is tied to an inventory id,
 * an IPCC code and a gas id. InitializeIpccDataTable must run before FillWorksheetData, AddRow,
 * ModifyRow and DeleteRow, because those methods read and write the columns it builds.
 * ComputeEmissions works out emissions as produced × factor × (1 − destruction × utilisation), and
 * AddEmissions adds that result to a summary row. FillXmlWorksheetData writes rows out as XML, and
 * SaveXmlRecord reads them back; both must handle the fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Collections;

namespace PRILANIX
{
    class ws2B4_T2 : AWorksheet
    {
        public ws2B4_T2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // Nothing needs to be done here
        }

        /// <summary>
        /// Adds one default activity-data uncertainty row for the current inventory under code
        /// 2.B.4, with a lower bound of -10 and an upper bound of 10. Each call inserts a new row.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            commandText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            commandText += inventory.InventoryId.ToString() + ", " + "'2.B.4', '" + WorksheetName + "', -10, 10)";

            dbCommand.CommandText = commandText;
            this.CmdExecutor.executeNonQuery(dbCommand);
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Nothing needs to be done here
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, technology, chemical, produced, ef_value, ";
            commandText += "destruction, utilisation, documentation, a_nk, e_nk) ";
            commandText += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, technology, chemical, produced, ef_value, ";
            commandText += "destruction, utilisation, documentation, a_nk, e_nk ";
            commandText += "FROM " + WorksheetName + " WHERE ";
            commandText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbCommand.CommandText = commandText;
            this.CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Rebuilds the grid schema from nothing and records how each column behaves. Technology
        /// and chemical are row-identifier keys and are required (AllowDBNull false). The four
        /// numeric columns become timeseries parameters, each tied to a notation-key column: a_nk
        /// for activity and e_nk for the factors.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn dataColumn = null;
            // The row identifier and the parameter list are rebuilt on every call, so running this
            // again does not leave duplicate parameters behind.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            dataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("technology", typeof(String));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(dataColumn, this.LegendTechnology, false));

            dataColumn = new DataColumn("chemical", typeof(String));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
            // Cell merging is turned off for chemical, so neighbouring rows with the same chemical
            // stay in separate cells, unlike technology.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(dataColumn, this.LegendChemical, false) { AllowCellMerging = false });

            dataColumn = new DataColumn("produced", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // "produced" is the first entry added to Parameters after the Clear above, which makes
            // it Parameters[0]. The three factor parameters below rely on that position.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, this.LegendProduced, ParameterType.ActivityData, "a_nk"));

            dataColumn = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, this.LegendEmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Links the emission factor to "produced" as its parent. If "produced" were not added
            // first, Parameters[0] would point at the wrong column.
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            dataColumn = new DataColumn("destruction", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, this.LegendDestruction, ParameterType.EmissionFactor, "e_nk"));
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            dataColumn = new DataColumn("utilisation", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, this.LegendUtilisation, ParameterType.EmissionFactor, "e_nk"));
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            // The notation-key columns default to an empty string, so new rows carry "" and not
            // DBNull when they are sent to AddRow.
            dataColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Reloads the grid with the current inventory's rows and no others. The rows are sorted by
        /// technology and then chemical, the same order as the row-identifier columns.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string commandText = "";
            ipccDataTable.Clear();

            try
            {
                commandText = "SELECT record_id, technology, chemical, produced, ef_value, destruction, utilisation, a_nk, e_nk, documentation ";
                commandText += "FROM " + WorksheetName + " WHERE ";
                commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                commandText += "ORDER BY technology, chemical";
                dbCommand.CommandText = commandText;

                // The callback runs once for each row the reader returns, and it copies the ten
                // columns by name into a new table row.
                CmdExecutor.executeReader(dbCommand, (rd) =>
                {
                    var row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["technology"] = rd["technology"];
                    row["chemical"] = rd["chemical"];
                    row["produced"] = rd["produced"];
                    row["ef_value"] = rd["ef_value"];
                    row["destruction"] = rd["destruction"];
                    row["utilisation"] = rd["utilisation"];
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
        /// Inserts the grid row under the current inventory, IPCC category and gas. It then stores
        /// the generated id back into row["record_id"], which ModifyRow and DeleteRow later use in
        /// their WHERE clause.
        /// </summary>
        protected override void AddRow(System.Data.DataRow row)
        {
            string commandText = "";
            DbCommand dbCommand = CmdFactory.getDbCommand();

            commandText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, technology, chemical, ";
            commandText += "produced, ef_value, destruction, utilisation, a_nk, e_nk, documentation) VALUES (";
            commandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            commandText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            commandText += ShrItems.Gas.Id.ToString() + ", ";
            commandText += Utilities.FormatStringToQueryValue(row["technology"], string.Empty) + ", ";
            commandText += Utilities.FormatStringToQueryValue(row["chemical"], string.Empty) + ", ";
            commandText += Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            commandText += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            commandText += Utilities.FormatNumberToQueryValue(row["destruction"]) + ", ";
            commandText += Utilities.FormatNumberToQueryValue(row["utilisation"]) + ", ";
            commandText += Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            commandText += Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
            commandText += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

            dbCommand.CommandText = commandText;
            this.CmdExecutor.executeNonQuery(dbCommand);

            // This query must run after the INSERT above so that it returns the identity that
            // INSERT just created. It reuses the same command object.
            commandText = "SELECT @@Identity";
            dbCommand.CommandText = commandText;
            // The unboxing cast to int only succeeds if the scalar comes back as a boxed Int32.
            row["record_id"] = (int)(CmdExecutor.executeScalar(dbCommand));
        }

        /// <summary>
        /// Updates every editable column of the record picked by record_id. The inventory, IPCC
        /// code and gas of the record are left as they are.
        /// </summary>
        protected override void ModifyRow(System.Data.DataRow row)
        {
            string commandText = "";
            DbCommand dbCommand = CmdFactory.getDbCommand();

            commandText = "UPDATE " + WorksheetName + " SET ";
            commandText += "technology = " + Utilities.FormatStringToQueryValue(row["technology"], string.Empty) + ", ";
            commandText += "chemical = " + Utilities.FormatStringToQueryValue(row["chemical"], string.Empty) + ", ";
            commandText += "produced = " + Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            commandText += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            commandText += "destruction = " + Utilities.FormatNumberToQueryValue(row["destruction"]) + ", ";
            commandText += "utilisation = " + Utilities.FormatNumberToQueryValue(row["utilisation"]) + ", ";
            commandText += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            commandText += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
            commandText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            commandText += "WHERE record_id = " + row["record_id"].ToString();

            dbCommand.CommandText = commandText;
            this.CmdExecutor.executeNonQuery(dbCommand);
        }

        protected override void DeleteRow(System.Data.DataRow row)
        {
            string commandText = "";
            DbCommand dbCommand = CmdFactory.getDbCommand();

            commandText = "DELETE FROM " + WorksheetName + " WHERE ";
            // Reads the Original version because a DataRow in the Deleted state throws if its
            // current values are read.
            commandText += "record_id = " + row["record_id", System.Data.DataRowVersion.Original].ToString();

            dbCommand.CommandText = commandText;
            this.CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Builds the read-only reference table of default emission factors. Its four columns match
        /// what fillEFTable selects.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn dataColumn = null;

            dataColumn = new DataColumn("chemical", System.Type.GetType("System.String"));
            dataColumn.Caption = "Chemical";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("prod_process", System.Type.GetType("System.String"));
            dataColumn.Caption = "Production Process";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("value", System.Type.GetType("System.Double"));
            dataColumn.Caption = "N2O emission factor\n\r(kg N2O/tonne chemical)";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("remark", System.Type.GetType("System.String"));
            dataColumn.Caption = "Uncertainty";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Loads the default factors from default_ef_2B4, limited to rows whose chemical is
        /// 'Caprolactam' and ordered by ef_id. The param argument plays no part in the query.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        { 
            DbCommand dbCommand = CmdFactory.getDbCommand();

            try
            {
                efTable.Clear();

                string commandText = "SELECT chemical, prod_process, value, remark ";
                commandText += "FROM default_ef_2B4 WHERE chemical = 'Caprolactam' ";
                commandText += "ORDER BY ef_id";
                dbCommand.CommandText = commandText;

                CmdExecutor.executeReader(dbCommand, (rd) =>
                {
                    DataRow row = efTable.NewRow();
                    row["chemical"] = rd["chemical"];
                    row["prod_process"] = rd["prod_process"];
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
        /// Adds up emissions across all inventories of the given year, for the given IPCC codes and
        /// gas. Each row contributes produced × ef_value × (1 − destruction × utilisation). For
        /// example, produced 100, factor 9, destruction 0.5 and utilisation 0.8 give 100 × 9 × (1 −
        /// 0.4) = 540. In SQL, a NULL in any of the four values makes that row's product NULL, and
        /// SUM skips it.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string commandText = "";

            try
            {
                Emission em = null;
                commandText = "SELECT SUM(a.produced * a.ef_value * (1 - a.destruction * a.utilisation)) as emissions, c.em_unit_id, a.e_nk ";
                commandText += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                // The join on ipcc_gas_ass supplies em_unit_id. Grouping by that unit and by e_nk
                // returns one row for each unit and notation-key pair.
                commandText += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                commandText += "c.worksheet = '" + WorksheetName + "' AND ";
                commandText += "b.[year] = " + inventoryYear.ToString() + " AND ";
                commandText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                commandText += "a.gas_id = " + gasId.ToString() + " ";
                commandText += "GROUP BY c.em_unit_id, a.e_nk";

                dbCommand.CommandText = commandText;
                // Each result row becomes an Emission and is combined into em with the + operator.
                // em starts as null.
                CmdExecutor.executeReader(dbCommand, (rd) => { em += new Emission(gasId, rd); });
                // If the reader returned no rows, em is still null, so the method returns a zero
                // emission in Gg.
                if (em == null)
                    return new Emission(gasId, 0, "Gg");
                else
                    return em;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists one activity per worksheet row for the given year and IPCC code, across every
        /// inventory of that year. The chemical becomes the description and the amount produced
        /// becomes the activity value. The activity unit comes from ipcc_worksheet_ass.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            string commandText = "SELECT ws.chemical AS description, ws.produced AS activity, ";
            commandText += "ipccws.activity_unit_id, ws.a_nk ";
            commandText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            commandText += "WHERE ";
            commandText += "ws.inventory_id = i.inventory_id AND ";
            commandText += "i.year = " + inventoryYear.ToString() + " AND ";
            commandText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            commandText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            // ToQueryString quotes the code and doubles any single quotes inside it.
            commandText += "ws.ipcc_code = " + ToQueryString(ipccCode);

            dbCommand.CommandText = commandText;

            CmdExecutor.executeReader(dbCommand, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });
            return actList;
        }

        /// <summary>
        /// Writes each of the current inventory's rows for the given IPCC code as a record element
        /// holding one worksheet2B4T2 element. Numeric and documentation fields that are DBNull get
        /// an xsi:nil="true" attribute and no text. Numbers are written in a culture-invariant form
        /// so that SaveXmlRecord can read them back.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string commandText = "SELECT gas_id, technology, chemical, produced, ef_value, destruction, utilisation, a_nk, e_nk, documentation ";
            commandText += "FROM " + WorksheetName + " WHERE ";
            commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = " + ToQueryString(ipccCode);

            dbCommand.CommandText = commandText;

            CmdExecutor.executeReader(dbCommand, (rd) =>
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                // The child elements are appended in a fixed order. SaveXmlRecord uses
                // forward-only ReadToFollowing calls, so it depends on finding them in exactly
                // this order.
                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B4T2");

                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("technology");
                xmlDataElement.InnerText = (string)rd["technology"];
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chemical");
                xmlDataElement.InnerText = (string)rd["chemical"];
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                if (rd["produced"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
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

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("destruction");
                if (rd["destruction"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["destruction"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("utilisation");
                if (rd["utilisation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["utilisation"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // ToString on DBNull gives an empty string, so a missing notation key is written
                // as an empty element and not as nil.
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

                xmlRecordElement.AppendChild(xmlElement);

                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one record written by FillXmlWorksheetData and inserts it into the current
        /// inventory. If its IPCC code is not in ipccList, nothing is inserted and the method
        /// returns before reading the remaining fields. handleIpccCode runs before the insert, once
        /// for each accepted record.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string commandText = "";

            // ReadToFollowing only moves forward, so the fields have to be read in the same order
            // FillXmlWorksheetData wrote them.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
                return;

            handleIpccCode(ipccCode);
            ipccCode = ToQueryString(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            // The gas id goes through the same number parsing as the numeric fields, so text that
            // does not parse becomes NULL.
            string gasId = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("technology");
            string technology = ToQueryString(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("chemical");
            string chemical = ToQueryString(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("produced");
            string produced;
            // The attribute is looked up by the qualified name "xsi:nil", so a nil value is only
            // recognised when the file uses the xsi prefix. In that case ReadString is never
            // called and the SQL literal NULL is used.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                produced = "NULL";
            else
                produced = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("efValue");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                efValue = "NULL";
            else
                efValue = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("destruction");
            string destruction;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                destruction = "NULL";
            else
                destruction = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("utilisation");
            string utilisation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                utilisation = "NULL";
            else
                utilisation = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adNotationKey");
            string anKey = ToQueryString(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("emNotationKey");
            string enKey = ToQueryString(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = ToQueryString(xmlRecord.ReadString());

            commandText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, technology, chemical, produced, ";
            commandText += "ef_value, destruction, utilisation, a_nk, e_nk, documentation) VALUES (";
            commandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            commandText += ipccCode + ", " + gasId + ", " + technology + ", " + chemical + ", " + produced + ", ";
            commandText += efValue + ", " + destruction + ", " + utilisation + ", " + anKey + ", " + enKey + ", " + documentation + ")";

            dbCommand.CommandText = commandText;
            this.CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Adds this worksheet's emissions for gas id 3 to the em_n2o value already in the summary
        /// row, after converting them to Gg. The row must already hold a double in em_n2o for the
        /// cast to succeed.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_n2o"] = (double)row["em_n2o"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, (short)3).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Turns text into a quoted SQL literal by doubling each single quote. For example, it's
        /// becomes 'it''s', and null becomes ''.
        /// </summary>
        private static string ToQueryString(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Parses with the invariant culture, and NumberStyles.Float does not allow thousands
        /// separators. So "1.5" becomes "1.5", while "1,5" and "abc" both become NULL. The "R"
        /// format writes the double back in a form that parses to the same value.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }
        
        private string LegendTechnology
        {
            get { return this.getText(319); }
        }

        private string LegendChemical
        {
            get { return this.getText(245); }
        }

        /// <summary>
        /// Each legend combines two localized texts in the pattern "label (unit)".
        /// </summary>
        private string LegendProduced
        {
            get { return string.Format("{0} ({1})", this.getText(1779), this.getText(261)); }
        }

        private string LegendEmissionFactor
        {
            get { return string.Format("{0} ({1})", this.getText(1773), this.getText(1219)); }
        }

        /// <summary>
        /// Destruction and utilisation use the same second text in their parentheses.
        /// </summary>
        private string LegendDestruction
        {
            get { return string.Format("{0} ({1})", this.getText(1774), this.getText(162)); }
        }

        private string LegendUtilisation
        {
            get { return string.Format("{0} ({1})", this.getText(1775), this.getText(162)); }
        }
   }
}
