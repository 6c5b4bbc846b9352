/*
 * Stores and computes a carbonate-use worksheet in the worksheet_2A4 table, keyed by inventory and
 * IPCC code. Each row holds a type of use, the mass of carbonate consumed, an emission factor, two
 * notation keys and documentation. InitializeIpccDataTable shapes the in-memory table and its
 * parameters, FillWorksheetData loads it for the current inventory and category, and AddRow,
 * ModifyRow and DeleteRow write each changed row back with SQL built by string concatenation.
 * ComputeEmissions sums carbonate times factor for one year, gas and code set, and AddEmissions
 * adds that total to a summary row's CO2 column. FillXmlWorksheetData and SaveXmlRecord export and
 * import the same fields as XML in one fixed element order, and most methods depend on
 * ShrItems.CurrentInventory and ShrItems.IpccCategory being set before they run.
 */
namespace PRILANIX
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Xml;

    // this class represents Code = 2.A.4
    internal class ws2A4 : AWorksheet
    {
        /// <summary>
        /// Passes the worksheet name and XML element name to AWorksheet unchanged; GetRowCount and
        /// ComputeEmissions use that name as their table name.
        /// </summary>
        public ws2A4(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        { }

        //----------------------------------------------------------------------
        // Begin - Parameter initialization and handling of Inventory-wide data
        //----------------------------------------------------------------------
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// No uncertainty activity or emission factor data is kept for this worksheet, so this hook
        /// and the next one are left empty.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies every row of the source inventory, across all IPCC codes, into the target
        /// inventory with one INSERT ... SELECT; record_id is not in the column list, so the
        /// database gives each copy a new id.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(
            Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string tmpCmd = string.Empty;

            tmpCmd = "INSERT INTO worksheet_2A4 (inventory_id, ipcc_code, gas_id, type_of_use, ";
            tmpCmd += "carbonate_consumed, ef_value, a_nk, e_nk, documentation) ";
            tmpCmd += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, type_of_use, ";
            tmpCmd += "carbonate_consumed, ef_value, a_nk, e_nk, documentation ";
            tmpCmd += "FROM worksheet_2A4 WHERE ";
            tmpCmd += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = tmpCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Empty because there is no uncertainty data to copy; only the worksheet rows above are
        /// duplicated.
        /// </summary>
        protected override void CopyInventoryUncertaintyActivityData(
            Inventory sourceInventory, Inventory targetInventory)
        {
        }

        protected override void CopyInventoryUncertaintyEFData(
            Inventory sourceInventory, Inventory targetInventory)
        {
        }
        //----------------------------------------------------------------------
        // End - Parameter initialization and handling of Inventory-wide data
        //----------------------------------------------------------------------

        // ---------------------------------------------------------
        //  Begin - data handling routines
        // ---------------------------------------------------------
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows and columns are both cleared, so the table can be rebuilt from scratch each
            // time; the row identifier and parameter list are rebuilt with it, because their
            // entries point at these new columns.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn tmpColumn = null;
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // Add primary key
            tmpColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
            tmpColumn.AllowDBNull = false;
            // -1 is a placeholder until AddRow stores the row and writes the database identity
            // back into this column.
            tmpColumn.DefaultValue = -1;
            ipccDataTable.Columns.Add(tmpColumn);

            // Add IPCC code column
            tmpColumn = new DataColumn("ipcc_code", Type.GetType("System.String"));
            tmpColumn.AllowDBNull = false;
            tmpColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(tmpColumn);

            // Add type of use column.
            tmpColumn = new DataColumn("type_of_use", Type.GetType("System.String"));
            tmpColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(tmpColumn);
            // type_of_use is the only parameter of the row identifier, so it is the column that
            // names each row in time-series views; its caption comes from text 194.
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, string>(tmpColumn, getText(194), false));

            // Add carbonate consumed column
            tmpColumn = new DataColumn("carbonate_consumed", System.Type.GetType("System.Double"));
            tmpColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(tmpColumn);
            // The carbonate column becomes Parameters[0], with a_nk as its notation-key column;
            // the index matters for the parent link set below.
            Parameters.Add(new TimeseriesParameter<double?, int>(tmpColumn,
                LegendMassOfCarbonate, ParameterType.ActivityData, "a_nk"));
           
            // add emission factor
            tmpColumn = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            tmpColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(tmpColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(tmpColumn,
                LegendEmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Links the emission factor to the activity parameter through fixed indexes, so this
            // depends on carbonate_consumed being added before ef_value; reordering the
            // Parameters.Add calls would link the wrong entries.
            Parameters[1].ParentParameter = Parameters[0];

            // Add AD notation key column
            tmpColumn = new System.Data.DataColumn("a_nk", System.Type.GetType("System.String"));
            // Notation keys may not be null and default to an empty string, so AddRow and the XML
            // export can read them as plain strings.
            tmpColumn.AllowDBNull = false;
            tmpColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(tmpColumn);

            // add emission notation key
            tmpColumn = new DataColumn("e_nk", Type.GetType("System.String"));
            tmpColumn.AllowDBNull = false;
            tmpColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(tmpColumn);

            // Add documentation column
            tmpColumn = new System.Data.DataColumn("documentation",
                System.Type.GetType("System.String"));
            tmpColumn.AllowDBNull = true;
            tmpColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(tmpColumn);
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string tmpCmd = "";

            // Emptying the table first keeps a reload from duplicating rows already shown.
            ipccDataTable.Clear();
            try
            {
                tmpCmd = "SELECT record_id, ipcc_code, type_of_use, carbonate_consumed, ";
                tmpCmd += "ef_value, a_nk, e_nk, documentation ";
                tmpCmd += "FROM worksheet_2A4 WHERE ";
                // Only rows of the current inventory and the selected IPCC category are loaded;
                // ordering by record_id keeps rows in insertion order across reloads.
                tmpCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                tmpCmd += "ipcc_code = '" + EscapeQuotes(ShrItems.IpccCategory.IpccCode) + "' ";
                tmpCmd += "ORDER BY record_id";

                cmd.CommandText = tmpCmd;
                CmdExecutor.executeReader(cmd,
                    rd =>
                    {
                        // Each reader row is copied field by field into a new DataRow, so the
                        // columns must already exist as InitializeIpccDataTable creates them.
                        DataRow newRow = ipccDataTable.NewRow();

                        // Assign values
                        newRow["record_id"] = rd["record_id"];
                        newRow["ipcc_code"] = rd["ipcc_code"];
                        newRow["type_of_use"] = rd["type_of_use"];
                        newRow["carbonate_consumed"] = rd["carbonate_consumed"];
                        newRow["ef_value"] = rd["ef_value"];
                        newRow["a_nk"] = rd["a_nk"];
                        newRow["e_nk"] = rd["e_nk"];
                        newRow["documentation"] = rd["documentation"];

                        // Add row/record to dataset
                        ipccDataTable.Rows.Add(newRow);
                    }
                );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts the row for the current inventory and category with gas_id fixed at 1, then
        /// reads back the generated key.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string tmpCmd = string.Empty;

            tmpCmd = "INSERT INTO worksheet_2A4 (inventory_id, ipcc_code, gas_id, type_of_use, ";
            tmpCmd += "carbonate_consumed, ef_value, a_nk, e_nk, documentation) VALUES (";
            tmpCmd += ShrItems.CurrentInventory.InventoryId + ", '";      // inventory_id
            tmpCmd += EscapeQuotes(ShrItems.IpccCategory.IpccCode) + "', 1, ";          // ipcc_code | gas_id
            // Text values pass through Utilities.FormatStringToQueryValue with "''" as its second
            // argument, and numbers through FormatNumberToQueryValue, so nulls and quoting are
            // handled by those helpers.
            tmpCmd += Utilities.FormatStringToQueryValue(row["type_of_use"], "''") + ", ";
            tmpCmd += Utilities.FormatNumberToQueryValue(row["carbonate_consumed"]) + ", ";
            tmpCmd += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            // Notation keys are quoted here by EscapeQuotes; for example a key of it's would be
            // written as 'it''s'.
            tmpCmd += "'" + EscapeQuotes(row["a_nk"].ToString()) + "', '" + EscapeQuotes(row["e_nk"].ToString()) + "', ";
            tmpCmd += Utilities.FormatStringToQueryValue(row["documentation"], "''") + ")";

            cmd.CommandText = tmpCmd;
            CmdExecutor.executeNonQuery(cmd);

            // Runs on the same command right after the insert to fetch the identity just created;
            // storing it in record_id lets later ModifyRow and DeleteRow calls find this row.
            tmpCmd = "SELECT @@IDENTITY";
            cmd.CommandText = tmpCmd;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        protected override void ModifyRow(DataRow row)
        {
            string tmpCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // Updates every editable column of one stored row, located by its record_id;
            // inventory, IPCC code and gas are not changed.
            tmpCmd = "UPDATE worksheet_2A4 SET ";
            tmpCmd += "type_of_use = " + Utilities.FormatStringToQueryValue(row["type_of_use"], "''") + ", ";
            tmpCmd += "carbonate_consumed = " + Utilities.FormatNumberToQueryValue(row["carbonate_consumed"]) + ", ";
            tmpCmd += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            tmpCmd += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            tmpCmd += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            tmpCmd += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "''") + " ";
            tmpCmd += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = tmpCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string tmpCmd = "";

            // A deleted DataRow throws when its current values are read, so the key is taken from
            // the Original version, which still holds the stored record_id.
            tmpCmd = "DELETE FROM worksheet_2A4 WHERE record_id = " +
                row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = tmpCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Counts stored rows for the current inventory and selected category, using WorksheetName
        /// as the table name.
        /// </summary>
        public override int GetRowCount()
        {
            string tmpCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            int result = 0;

            try
            {
                // assemble command
                tmpCmd = "SELECT count(*) FROM " + WorksheetName + " WHERE ";
                tmpCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                tmpCmd += "ipcc_code = '" + EscapeQuotes(ShrItems.IpccCategory.IpccCode) + "'";
                cmd.CommandText = tmpCmd;
                // The scalar is cast straight to int, so this assumes the provider returns
                // count(*) as an Int32.
                result = (int)CmdExecutor.executeScalar(cmd);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the read-only table of default emission factors that fillEFTable fills; each
        /// column carries a caption for display.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            System.Data.DataColumn tmpColumn = null;

            // Add carbonate
            tmpColumn = new DataColumn("carbonate", System.Type.GetType("System.String"));
            tmpColumn.Caption = "Carbonate";
            tmpColumn.ReadOnly = true;
            efTable.Columns.Add(tmpColumn);

            // Add mineral_name
            tmpColumn = new DataColumn("mineral_name", System.Type.GetType("System.String"));
            tmpColumn.Caption = "Mineral name";
            tmpColumn.ReadOnly = true;
            efTable.Columns.Add(tmpColumn);

            // Add formula
            tmpColumn = new DataColumn("formula_weight", System.Type.GetType("System.Double"));
            tmpColumn.Caption = "Formula weight";
            tmpColumn.ReadOnly = true;
            efTable.Columns.Add(tmpColumn);

            // Shown as Emission Factor; fillEFTable copies the database column ef_value into it.
            tmpColumn = new DataColumn("value", System.Type.GetType("System.Double"));
            tmpColumn.Caption = "Emission Factor";
            tmpColumn.ReadOnly = true;
            efTable.Columns.Add(tmpColumn);

            tmpColumn = new System.Data.DataColumn("remark", System.Type.GetType("System.String"));
            tmpColumn.Caption = "Remark";
            tmpColumn.ReadOnly = true;
            tmpColumn.AllowDBNull = true;
            efTable.Columns.Add(tmpColumn);
        }

        /// <summary>
        /// Loads every default factor row in ef_id order; the param argument does not change the
        /// query.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string tmpCmd = "";
            try
            {
                // Emptied first so repeated calls replace the rows instead of adding to them.
                efTable.Clear();

                // Assemble command filling
                tmpCmd = "SELECT carbonate, mineral_name, formula_weight, ef_value, remark ";
                tmpCmd += "FROM default_ef_2A1 ";
                tmpCmd += "ORDER BY ef_id";

                cmd.CommandText = tmpCmd;
                CmdExecutor.executeReader(cmd,
                    rd =>
                    {
                        DataRow newRow = efTable.NewRow();

                        // Assign column values
                        newRow["carbonate"] = rd["carbonate"];
                        newRow["mineral_name"] = rd["mineral_name"];
                        newRow["formula_weight"] = rd["formula_weight"];
                        newRow["value"] = rd["ef_value"];
                        newRow["remark"] = rd["remark"];

                        // Add row/record to dataset
                        efTable.Rows.Add(newRow);
                    }
                );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Computes emissions for one gas across all inventories of the given year whose rows use
        /// any of the listed IPCC codes.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string tmpCmd = "";
            try
            {
                // Assemble command
                tmpCmd = "SELECT SUM(a.carbonate_consumed * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                tmpCmd += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                // The join with ipcc_gas_ass supplies em_unit_id, so rows whose code and gas have
                // no entry there with this worksheet name are left out.
                tmpCmd += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                tmpCmd += "c.worksheet = '" + WorksheetName + "' AND ";
                tmpCmd += "b.[year] = " + inventoryYear.ToString() + " AND ";
                tmpCmd += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                tmpCmd += "a.gas_id = " + gasId.ToString() + " ";
                tmpCmd += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = tmpCmd;
                Emission em = null;
                // em starts as null and each result row is combined into it with Emission's
                // addition operator, one Emission per group.
                CmdExecutor.executeReader(cmd, rd => em += new Emission(gasId, rd));
                // When the query returns no rows em is still null, and a zero emission in Gg is
                // returned so callers always get a value.
                return em ?? new Emission(gasId, 0d, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns one Activity per stored row of the given year and IPCC code, each with the fixed
        /// description "Carbonate consumed" and the activity unit from ipcc_worksheet_ass.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            var actList = new List<Activity>();
            string tmpCmd = "SELECT 'Carbonate consumed' AS description, ws.carbonate_consumed AS activity, ";
            tmpCmd += "ipccws.activity_unit_id, ws.a_nk ";
            // The three tables are joined through the WHERE conditions below rather than JOIN
            // clauses.
            tmpCmd += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            tmpCmd += "WHERE ";
            tmpCmd += "ws.inventory_id = i.inventory_id AND ";
            tmpCmd += "i.year = " + inventoryYear.ToString() + " AND ";
            tmpCmd += "ipccws.worksheet = '"+WorksheetName+"' AND ";
            tmpCmd += "ipccws.ipcc_code = ws.ipcc_code AND ";
            tmpCmd += "ws.ipcc_code = '" + EscapeQuotes(ipccCode) + "'";

            cmd.CommandText = tmpCmd;
            CmdExecutor.executeReader(cmd, data => actList.Add(new Activity(data)));
            return actList;
        }

        /// <summary>
        /// Writes one record element per stored row of the current inventory and the given code,
        /// each wrapping a worksheet2A4 element with one child per field.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;

            DbCommand cmd = CmdFactory.getDbCommand();
            // Namespace of the XML Schema instance attributes, used to mark null values with
            // nil="true".
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string tmpCmd = "SELECT gas_id, type_of_use, carbonate_consumed, ef_value, a_nk, e_nk, documentation ";
            tmpCmd += "FROM worksheet_2A4 WHERE ";
            tmpCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            tmpCmd += "ipcc_code = '" + EscapeQuotes(ipccCode) + "'";

            cmd.CommandText = tmpCmd;
            CmdExecutor.executeReader(cmd,
                rd =>
                {
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2A4");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    // The code is taken from the parameter, not read from the row, since the query
                    // already filters on it.
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("typeOfUse");
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["type_of_use"]);
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("carbonateConsumed");
                    // Null numbers are written as empty elements marked nil instead of an empty
                    // string, so SaveXmlRecord can tell a null from a value.
                    if (rd["carbonate_consumed"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["carbonate_consumed"]);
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
                    // Notation keys are cast directly to string; this relies on the stored columns
                    // never holding null.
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
                    // Child order here (ipccCode, gasId, typeOfUse, carbonateConsumed, efValue,
                    // adNotationKey, emNotationKey, documentation) is the order SaveXmlRecord
                    // reads them in.
                    xmlRootElement.AppendChild(xmlRecordElement);
                }
            );
        }

        /// <summary>
        /// Reads one exported record and inserts it into the current inventory; each
        /// ReadToFollowing moves forward only, so elements must appear in the order
        /// FillXmlWorksheetData writes them, or later fields will not be found.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("ipccCode");
            string tmpCmd;

            string ipccCode = xmlRecord.ReadString();

            // Records for codes outside the selected list are skipped before handleIpccCode is
            // called, so the callback sees only codes that are imported.
            if (!ipccList.Contains(ipccCode))
            {
                // ignore records that do not match a selected source category
                return;
            }

            handleIpccCode(ipccCode);
            string ipccCodeValue = "'" + EscapeQuotes(ipccCode) + "'";

            xmlRecord.ReadToFollowing("gasId");
            // A gasId that does not parse as a number is stored as NULL.
            string gasIdValue = ToNumericQueryValue(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("typeOfUse");
            string typeOfUseValue = "'" + EscapeQuotes(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("carbonateConsumed");
            string carbonateConsumedValue;
            // The nil marker is looked up by the qualified name xsi:nil, so this match depends on
            // the file using that prefix for the schema-instance namespace.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                carbonateConsumedValue = "NULL";
            }
            else
            {
                // Numbers are parsed with the invariant culture, so "12.5" is read the same under
                // any regional setting; unparseable text becomes NULL.
                carbonateConsumedValue = ToNumericQueryValue(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("efValue");
            string efValueValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValueValue = "NULL";
            }
            else
            {
                efValueValue = ToNumericQueryValue(xmlRecord.ReadString());
            }
            
            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKeyValue = "'" + EscapeQuotes(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKeyValue = "'" + EscapeQuotes(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentationValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentationValue = "NULL";
            }
            else
            {
                documentationValue = "'" + EscapeQuotes(xmlRecord.ReadString()) + "'";
            }

            // The inventory id comes from ShrItems, not from the file, so imported rows always
            // join the current inventory; record_id is left to the database.
            tmpCmd = "INSERT INTO worksheet_2A4 (inventory_id, ipcc_code, gas_id, type_of_use, ";
            tmpCmd += "carbonate_consumed, ef_value, a_nk, e_nk, documentation) VALUES (";
            tmpCmd += ShrItems.CurrentInventory.InventoryId + ", ";            // inventory_id
            tmpCmd += ipccCodeValue + ", ";                                    // ipcc_code
            tmpCmd += gasIdValue + ", ";                                       // gas_id
            tmpCmd += typeOfUseValue + ", ";
            tmpCmd += carbonateConsumedValue + ", ";
            tmpCmd += efValueValue + ", ";
            tmpCmd += adNotationKeyValue + ", ";
            tmpCmd += emNotationKeyValue + ", ";
            tmpCmd += documentationValue + ")";

            cmd.CommandText = tmpCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds this category's CO2 total for the year and code list to the running value in
        /// em_co2, using gas id 1, the same id AddRow writes; em_co2 must already hold a double,
        /// because the cast fails on DBNull.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // only CO2 emissions are computed for this category
            row["em_co2"] = (double)row["em_co2"] +
                        this.ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
        }

        /// <summary>
        /// No uncertainty rows are produced for this worksheet, so the table is left as passed in.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
            short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a SQL string literal, e.g. it's
        /// becomes it''s; null becomes an empty string instead of throwing.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns text into a SQL number literal or NULL. Float style accepts signs, decimals and
        /// exponents, so "1e3" parses to 1000 and is written back as "1000"; the "R" format keeps
        /// enough digits to round-trip the double, with a '.' decimal point under the invariant
        /// culture.
        /// </summary>
        private static string ToNumericQueryValue(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString("R", CultureInfo.InvariantCulture);
            }
            return "NULL";
        }
        //----------------------------------------------------------
        // End - Data handling routines
        //----------------------------------------------------------

        //----------------------------------------------------------
        // Begin - contextual texts
        //----------------------------------------------------------
        private string LegendMassOfCarbonate
        {
            get
            {
                // Caption for the carbonate parameter: text 195 followed by text 158 in
                // parentheses.
                return string.Format("{0} ({1})",
                    getText(195),
                    getText(158));
            }
        }

        private string LegendEmissionFactor
        {
            get
            {
                // Caption for the emission factor parameter: text 196 followed by texts 160 and
                // 197, joined by a slash inside parentheses.
                return string.Format("{0} ({1}/{2})",
                    getText(196),
                    getText(160),
                    getText(197));
            }
        }
        //----------------------------------------------------------
        // End - contextual texts
        //----------------------------------------------------------
    }
}
