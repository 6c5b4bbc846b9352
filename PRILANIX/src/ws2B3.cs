/*
 * Keeps the worksheet_2B3 rows of one inventory in step with a grid data table, and computes
 * emissions from them as the sum of activity times emission factor. It also exports and imports
 * the rows as XML and fills a read-only table of default emission factors. InitializeIpccDataTable
 * must run before the fill and row methods, because they read and write the columns it defines by
 * name. Row edits read shared state from ShrItems (current inventory, IPCC category, gas).
 * WorksheetName is used both as a table name in SQL and as a worksheet key in the association
 * tables.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Data;
using System.Data.Common;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    class ws2B3 : AWorksheet
    {
        public ws2B3(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// Adds one uncertainty row for the inventory under code '2.B.3', with activity-data bounds
        /// of -5 and 5 and this worksheet's name.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            query += inventory.InventoryId.ToString() + ", '2.B.3', '" + WorksheetName + "', -5, 5)";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies every worksheet_2B3 row of the source inventory to the target in a single INSERT
        /// ... SELECT. Only inventory_id is replaced, so ipcc_code, gas_id, values, notation keys
        /// and documentation carry over unchanged; record_id is not in the column list.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO worksheet_2B3 (inventory_id, ipcc_code, gas_id, aa_produced, a_nk, ef_value, e_nk, documentation) ";
            query += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, aa_produced, a_nk, ef_value, e_nk, documentation ";
            query += "FROM worksheet_2B3 WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid columns and the timeseries parameters together. Each parameter pairs a
        /// value column with the name of its notation-key column, for example aa_produced with
        /// a_nk.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
            this.Parameters.Clear();

            // Holds the database key of the row; it stays null for a new grid row until AddRow
            // writes it back.
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("aa_produced", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(new TimeseriesParameter<Double?, int>(column, AdipicAcidProduced, ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("a_nk", Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(new TimeseriesParameter<Double?, int>(column, EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Relies on the order of the two Add calls: index 0 is the activity parameter and
            // index 1 the emission factor. Adding another parameter earlier would link the wrong
            // pair.
            this.Parameters[1].ParentParameter = this.Parameters[0];

            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Clears the table and loads every worksheet_2B3 row of the current inventory, whatever
        /// its ipcc_code or gas_id, ordered by record_id. Each reader column is copied into the
        /// grid column of the same name.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            ipccDataTable.Clear();

            try
            {
                query = "SELECT record_id, aa_produced, a_nk, ef_value, e_nk, documentation ";
                query += "FROM worksheet_2B3 WHERE ";
                query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                query += "ORDER BY record_id";

                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow dataRow = ipccDataTable.NewRow();

                    dataRow["record_id"] = rd["record_id"];
                    dataRow["aa_produced"] = rd["aa_produced"];
                    dataRow["a_nk"] = rd["a_nk"];
                    dataRow["ef_value"] = rd["ef_value"];
                    dataRow["e_nk"] = rd["e_nk"];
                    dataRow["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(dataRow);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts a grid row under the current inventory, IPCC category and gas. Then it reads the
        /// highest record_id of the table named by WorksheetName and stores it in the row as the
        /// new key, so ModifyRow and DeleteRow can later address that record.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "INSERT INTO worksheet_2B3 (inventory_id, ipcc_code, gas_id, ";
            query += "aa_produced, a_nk, ef_value, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            query += ShrItems.Gas.Id.ToString() + ", ";
            // Number and notation-key values are turned into SQL literals by the Utilities
            // helpers; "''" is passed as the helper's second argument for the key columns.
            query += Utilities.FormatNumberToQueryValue(row["aa_produced"]) + ", ";
            query += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            query += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            query += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";

            // Documentation is inserted as SQL NULL when empty. Otherwise apostrophes become
            // backticks so the quoted literal stays closed; for example "plant's data" is stored
            // as "plant`s data".
            if (row["documentation"] == DBNull.Value)
                query += "NULL)";
            else
                query += "'" + row["documentation"].ToString().Replace("'", "`") + "')";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = "SELECT MAX(record_id) FROM " + WorksheetName;
            cmd.CommandText = query;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Updates only the values, notation keys and documentation of the record whose record_id
        /// matches the row. Inventory, IPCC code and gas stay as first inserted.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "UPDATE worksheet_2B3 SET ";
            query += "aa_produced = " + Utilities.FormatNumberToQueryValue(row["aa_produced"]) + ", ";
            query += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            query += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";

            if (row["documentation"] == DBNull.Value)
                query += "documentation = NULL ";
            else
                query += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";

            query += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Reads record_id from the Original version, because a DataRow already marked Deleted
        /// throws when its current values are read.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "DELETE FROM " + WorksheetName + " WHERE ";
            query += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Sets up three read-only display columns for the default emission factor list;
        /// fillEFTable fills them by the same names.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn column = null;

            column = new DataColumn("prod_process", Type.GetType("System.String"));
            column.Caption = "Production Process";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("value", Type.GetType("System.Double"));
            // The caption holds a "\n\r" pair, so the header text shows on two lines.
            column.Caption = "N2O emission factor\n\r(kg/tonne adipic acid)";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("remark", Type.GetType("System.String"));
            column.Caption = "Uncertainty Estimate";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the default_ef_2B3 rows of type 'production', in ef_id order, into the table built
        /// by InitializeEFTable.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            try
            {
                efTable.Clear();

                query = "SELECT prod_process, value, remark ";
                query += "FROM default_ef_2B3 WHERE type='production' ";
                query += "ORDER BY ef_id";

                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow dataRow = efTable.NewRow();

                    dataRow["prod_process"] = rd["prod_process"];
                    dataRow["value"] = rd["value"];
                    dataRow["remark"] = rd["remark"];

                    efTable.Rows.Add(dataRow);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sums aa_produced * ef_value over rows of every inventory whose year matches, limited to
        /// the given IPCC codes and gas. Rows are grouped by emission unit and emission notation
        /// key. For example, two rows of 100 and 300 with factor 2, the same unit and the same key
        /// give one group of 800. A row with NULL in either column yields a NULL product, which SQL
        /// SUM skips.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            try
            {
                Emission em = null;
                
                query = "SELECT SUM(aa_produced * ef_value) as emissions, c.em_unit_id, e_nk ";
                query += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                // The join to ipcc_gas_ass on code and gas supplies em_unit_id, and the worksheet
                // filter below keeps only associations of this worksheet.
                query += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                query += "c.worksheet = '" + WorksheetName + "' AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "a.gas_id = " + gasId.ToString() + " ";
                query += "GROUP BY c.em_unit_id, e_nk";
                cmd.CommandText = query;
                // Each result group becomes an Emission that is combined into em through
                // Emission's + operator, starting from null.
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) { em += new Emission(gasId, rd); });

                // When the query returns no groups, em is still null and a zero emission in "Gg"
                // is returned instead.
                return em ?? new Emission(gasId, 0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns one Activity per worksheet row of the given year and IPCC code, across all
        /// inventories of that year. Each carries the fixed label 'Adipic Acid produced', the
        /// aa_produced value, the activity unit from ipcc_worksheet_ass and the activity notation
        /// key.
        /// </summary>
        public override System.Collections.Generic.IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            System.Collections.Generic.List<Activity> actList = new System.Collections.Generic.List<Activity>();

            string query = "SELECT 'Adipic Acid produced' AS description, ws.aa_produced AS activity, ";
            query += "ipccws.activity_unit_id, ws.a_nk ";
            query += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            query += "WHERE ";
            query += "ws.inventory_id = i.inventory_id AND ";
            query += "i.year = " + inventoryYear.ToString() + " AND ";
            query += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            query += "ipccws.ipcc_code = ws.ipcc_code AND ";
            // A null code is treated as empty, and apostrophes are doubled to keep the SQL literal
            // intact.
            query += "ws.ipcc_code = '" + (ipccCode ?? "").Replace("'", "''") + "'";
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data) { actList.Add(new Activity(data)); });

            return actList;
        }

        /// <summary>
        /// Writes one record/worksheet2B3 element for each worksheet_2B3 row of the current
        /// inventory and the given code. SaveXmlRecord reads these children strictly forward, so
        /// their order here must match the order it reads them.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string query = "SELECT gas_id, aa_produced, a_nk, ef_value, e_nk, documentation ";
            query += "FROM worksheet_2B3 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + (ipccCode ?? "").Replace("'", "''") + "'";
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B3");
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");

                // The code written is the method's argument, not a column of the row; the query
                // has already filtered the rows to that code.
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adipicAcidProduced");
                // A number is written in culture-invariant form so SaveXmlRecord can parse it with
                // InvariantCulture. A NULL gets an empty element with a nil attribute in the XML
                // Schema instance namespace instead.
                if (rd["aa_produced"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["aa_produced"]);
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
                // Notation keys are always written as text; a DBNull key becomes an empty string
                // through DBNull.ToString.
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
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record and inserts it into the current inventory rather than the
        /// inventory it came from. ReadToFollowing only moves forward, so the elements must appear
        /// in the order FillXmlWorksheetData writes them.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query;

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records whose code is not in ipccList are skipped before anything else is read. For
            // accepted codes, handleIpccCode runs before the insert.
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("gasId");
            // Parsing as short and printing again lets only an integer reach the SQL; a
            // non-numeric value throws before anything is inserted.
            string gasId = short.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("adipicAcidProduced");
            string aaProduced = "";
            // A nil flag becomes SQL NULL. Otherwise the number is reprinted with the "R"
            // round-trip format, so full precision and a '.' decimal separator reach the query.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                aaProduced = "NULL";
            else
                aaProduced = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("emissionFactor");
            string emFactor = null;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                emFactor = "NULL";
            else
                emFactor = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are never NULL: an empty key becomes '' and apostrophes become
            // backticks, as in AddRow.
            string aNk = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNk = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation = "";
            // Documentation follows the same NULL and backtick rules that AddRow applies to grid
            // edits.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            query = "INSERT INTO worksheet_2B3 (inventory_id, ipcc_code, gas_id, aa_produced, a_nk, ";
            query += "ef_value, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += ipccCode + ", " + gasId + ", " + aaProduced + ", " + aNk + ", ";
            query += emFactor + ", " + emNk + ", " + documentation + ")";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds this worksheet's total for the year and the aggregate's codes, for gas id 3 and
        /// converted by ToGg, onto the row's current em_n2o value. em_n2o must already hold a
        /// double, because the cast throws on DBNull.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_n2o"] = (double)row["em_n2o"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 3).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Builds the activity parameter caption as "first (second)" from two getText entries.
        /// </summary>
        private string AdipicAcidProduced
        {
            get { return string.Format("{0} ({1})", getText(243), getText(158)); }
        }

        /// <summary>
        /// Builds the emission factor parameter caption in the same "first (second)" form from two
        /// other getText entries.
        /// </summary>
        private string EmissionFactor
        {
            get { return string.Format("{0} ({1})", getText(220), getText(244)); }
        }
    }
}
