/*
 * Backs the nitric acid production worksheet with the worksheet_2B2 table. It builds the grid's
 * columns, loads the current inventory's records, and turns grid inserts, edits and deletes into
 * INSERT, UPDATE and DELETE statements built as SQL text. Emissions are the sum of na_produced
 * times ef_value, grouped by emission unit and emission notation key, and feed both
 * ComputeEmissions callers and AddEmissions. Records also move through XML: FillXmlWorksheetData
 * writes one record element per row, and SaveXmlRecord reads the elements back in the same order
 * and inserts them. The current inventory, category and gas are read from ShrItems.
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
    /// Overrides the AWorksheet hooks for category 2.B.2. The worksheet-data, emission-factor
    /// uncertainty and uncertainty-analysis hooks are empty, so nothing is seeded or filled for
    /// them.
    /// </summary>
    internal class ws2B2 : AWorksheet
    {
        public ws2B2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// Seeds one uncertainty_ad row for the inventory, with code 2.B.2, this worksheet's name
        /// and activity-data bounds of -2 and 2.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sql += inventory.InventoryId.ToString() + ", '2.B.2', '" + WorksheetName + "', -2, 2)";
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Duplicates every source-inventory row under the target's id in one INSERT ... SELECT.
        /// record_id is not in the column list, so it is not copied, while ipcc_code and gas_id
        /// keep the source values.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = "INSERT INTO worksheet_2B2 (inventory_id, ipcc_code, gas_id, na_produced, ef_value, a_nk, e_nk, documentation) ";
            sql += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, na_produced, ef_value, a_nk, e_nk, documentation ";
            sql += "FROM worksheet_2B2 WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch. Clearing rows before columns, and resetting
        /// Parameters, keeps a repeated call from doubling columns or parameters.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
            Parameters.Clear();

            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("na_produced", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Each numeric column is registered as a time-series parameter tied to its
            // notation-key column: a_nk for the activity amount and e_nk for the emission factor.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, NitricAcidProduced, ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Index 0 is the nitric acid amount and index 1 is the emission factor added just
            // above. This link therefore depends on the order of the two Add calls.
            Parameters[1].ParentParameter = Parameters[0];

            // Notation-key columns default to an empty string rather than DBNull, so a new row
            // already holds text when AddRow formats it.
            column = new DataColumn("a_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            // Documentation may be DBNull. AddRow and ModifyRow check for that and write SQL NULL
            // instead of a quoted string.
            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the current inventory's records into the grid in record_id order, copying each
        /// reader field into a new row. The query filters only on inventory_id, so rows of any code
        /// or gas in that inventory are shown.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = "";

            ipccDataTable.Clear();

            try
            {
                sql = "SELECT record_id, na_produced, ef_value, a_nk, e_nk, documentation ";
                sql += "FROM worksheet_2B2 WHERE ";
                sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                sql += "ORDER BY record_id";
                cmd.CommandText = sql;

                CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["na_produced"] = rd["na_produced"];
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

        /// <summary>
        /// Inserts the grid row with the inventory, category and gas taken from ShrItems. It then
        /// stores the table's new record_id in the row, so later ModifyRow and DeleteRow calls can
        /// address it.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sql = "INSERT INTO worksheet_2B2 (inventory_id, ipcc_code, gas_id, ";
            sql += "na_produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sql += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            sql += ShrItems.Gas.Id.ToString() + ", ";
            sql += Utilities.FormatNumberToQueryValue(row["na_produced"]) + ", ";
            sql += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sql += Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            sql += Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";

            // DBNull becomes SQL NULL. Otherwise single quotes are swapped for backticks so the
            // text fits inside a quoted literal: it's is stored as it`s.
            if (row["documentation"] == DBNull.Value)
                sql += "NULL)";
            else
                sql += "'" + row["documentation"].ToString().Replace("'", "`") + "')";

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);

            // Takes the largest record_id in the table as the id of the row just inserted.
            sql = "SELECT MAX(record_id) FROM " + WorksheetName;
            cmd.CommandText = sql;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Rewrites every editable field of the record matched by the row's current record_id. The
        /// inventory, category and gas columns are left as they were.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sql = "UPDATE worksheet_2B2 SET ";
            sql += "na_produced = " + Utilities.FormatNumberToQueryValue(row["na_produced"]) + ", ";
            sql += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sql += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            sql += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";

            if (row["documentation"] == DBNull.Value)
                sql += "documentation = NULL ";
            else
                sql += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";

            sql += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sql = "DELETE FROM " + WorksheetName + " WHERE ";
            // Reads the Original version because ADO.NET does not allow reading a deleted row's
            // Current values.
            sql += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Defines the read-only default emission-factor table that the user browses: a process
        /// name and its factor.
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
            column.Caption = "N2O emission factor\n\r(N2O/tonne nitric acid)";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Lists every row of default_ef_2B2 in ef_id order. param is not read, so the result is
        /// the same for any request.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql;

            try
            {
                efTable.Clear();

                sql = "SELECT prod_process, value ";
                sql += "FROM default_ef_2B2 ";
                sql += "ORDER BY ef_id";
                cmd.CommandText = sql;

                CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = efTable.NewRow();
                    row["prod_process"] = rd["prod_process"];
                    row["value"] = rd["value"];
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sums na_produced times ef_value over the given year, codes and gas. It joins inventory
        /// to get the year and ipcc_gas_ass to get the emission unit. Grouping yields one row per
        /// unit and notation key. For example, 100 and 200 at factor 0.005 with the same unit and
        /// key give one row of 0.5 + 1.0 = 1.5.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = "";

            try
            {
                sql = "SELECT SUM(na_produced * ef_value) as emissions, c.em_unit_id, a.e_nk ";
                sql += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                sql += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                sql += "c.worksheet = '" + WorksheetName + "' AND ";
                sql += "b.[year] = " + inventoryYear.ToString() + " AND ";
                sql += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                sql += "a.gas_id = " + gasId.ToString() + " ";
                sql += "GROUP BY c.em_unit_id, a.e_nk";
                cmd.CommandText = sql;

                Emission em = null;
                CmdExecutor.executeReader(cmd, rd =>
                {
                    // Folds each result row's Emission into em using the + operator defined on
                    // Emission, starting from null.
                    em += new Emission(gasId, rd);
                });

                // When no rows match, em stays null and a zero emission in Gg is returned instead.
                return em ?? new Emission(gasId, 0d, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns one Activity per matching record, carrying a fixed description, the na_produced
        /// amount, the unit from ipcc_worksheet_ass and the activity notation key. Records are
        /// matched by year and code only, not by inventory id or gas.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            string sql = "SELECT 'Nitric Acid produced' AS description, ws.na_produced AS activity, ";
            sql += "ipccws.activity_unit_id, ws.a_nk ";
            sql += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            sql += "WHERE ";
            sql += "ws.inventory_id = i.inventory_id AND ";
            sql += "i.year = " + inventoryYear.ToString() + " AND ";
            sql += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            sql += "ipccws.ipcc_code = ws.ipcc_code AND ";
            sql += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sql;

            CmdExecutor.executeReader(cmd, data =>
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        /// <summary>
        /// Writes each record of the current inventory and code as record/worksheet2B2 with child
        /// elements in a fixed order. SaveXmlRecord depends on that order because it reads forward
        /// with ReadToFollowing.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            DbCommand cmd = CmdFactory.getDbCommand();
            // Null numbers and null documentation are marked with a nil attribute in the XML
            // Schema instance namespace instead of element text.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string sql = "SELECT gas_id, na_produced, ef_value, a_nk, e_nk, documentation ";
            sql += "FROM worksheet_2B2 WHERE ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sql;

            CmdExecutor.executeReader(cmd, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B2");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("nitricAcidProduced");
                // Numbers are written in invariant-culture form, matching the invariant parse in
                // ToQueryNumber, so files do not depend on the machine's locale.
                if (rd["na_produced"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["na_produced"]);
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
        /// Reads one record's elements in the order FillXmlWorksheetData writes them. If the code
        /// is not in ipccList, the method returns before any insert. Otherwise handleIpccCode
        /// receives the code before the rest of the record is read.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql;

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
                return;

            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            // The gas id goes through ToQueryNumber, so text that does not parse becomes NULL.
            string gasId = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("nitricAcidProduced");
            string naProduced;
            // GetAttribute with a qualified name matches only when the file uses the xsi prefix
            // for the nil marker. Otherwise the element text is parsed instead.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                naProduced = "NULL";
            else
                naProduced = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("emissionFactor");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                efValue = "NULL";
            else
                efValue = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey = ToQueryText(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = ToQueryText(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = ToQueryText(xmlRecord.ReadString());

            // Inserts the record into the current inventory rather than any inventory named in the
            // file, and leaves record_id unset.
            sql = "INSERT INTO worksheet_2B2 (inventory_id, ipcc_code, gas_id, na_produced, ";
            sql += "ef_value, a_nk, e_nk, documentation) VALUES (";
            sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sql += ipccCode + ", " + gasId + ", " + naProduced + ", " + efValue + ", ";
            sql += adNotationKey + ", " + emNotationKey + ", " + documentation + ")";
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds gas id 3's emissions for the aggregate's codes, converted to Gg, onto the row's
        /// em_n2o total. em_n2o must already hold a double, or the cast fails.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_n2o"] = (double)row["em_n2o"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 3).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Parses with the invariant culture and writes the value back in round-trip format, so
        /// 1.5E-3 becomes 0.0015. Text such as 1,5 fails to parse and becomes NULL.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// Quotes imported text the same way AddRow quotes documentation: embedded single quotes
        /// become backticks, and the result is wrapped in single quotes.
        /// </summary>
        private static string ToQueryText(string value)
        {
            return "'" + value.Replace("'", "`") + "'";
        }

        /// <summary>
        /// Caption for the activity parameter, built from two getText strings in the form "A (B)".
        /// </summary>
        private string NitricAcidProduced
        {
            get { return string.Format("{0} ({1})", getText(241), getText(158)); }
        }

        /// <summary>
        /// Caption for the emission-factor parameter, built the same way from two other getText
        /// strings.
        /// </summary>
        private string EmissionFactor
        {
            get { return string.Format("{0} ({1})", getText(220), getText(242)); }
        }
    }
}
