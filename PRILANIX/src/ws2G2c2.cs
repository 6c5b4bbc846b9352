/*
 * Keeps the rows of a three-term emission worksheet in the worksheet_2G2c2 table and moves them
 * between the database, an editable grid table, emission totals, activity lists and XML.
 * InitializeIpccDataTable defines the grid columns and row identifier, FillWorksheetData loads the
 * rows for the current inventory and IPCC code from ShrItems, and AddRow, ModifyRow and DeleteRow
 * write grid edits back by record_id, which AddRow fills in after each insert. ComputeEmissions
 * adds up the three product terms per year, IPCC codes and gas, and AddEmissions adds that total
 * into a summary row. FillXmlWorksheetData writes each row as an XML record, and SaveXmlRecord
 * reads such a record back in the same child order and inserts it.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX {
    /// <summary>
    /// Worksheet binding for table worksheet_2G2c2: each row holds a gas, three pairs of quantity
    /// and factor, notation keys in a_nk and e_nk, and free-text documentation, all scoped by
    /// inventory_id and ipcc_code.
    /// </summary>
    class ws2G2c2 : AWorksheet {
        private Spirit.TranslationManager.ITranslator Translator = Program.Translator;
        public ws2G2c2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) {
        }

        #region Protected Methods

        /************************************************************************/
        /*                      PROTECTED METHODS                               */
        /************************************************************************/
        protected override void InitializeInventoryWorksheetData(Inventory inventory) {

        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {

        }

        /// <summary>
        /// Copys the inventory worksheet data from one inventory to another inventory.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) {
            // Copies every row of the source inventory, across all IPCC codes, in one INSERT ...
            // SELECT that swaps in the target inventory id; record_id is left out of both column
            // lists, so the copies do not reuse the source ids.
            DbCommand sqlQuery = CmdFactory.getDbCommand();
            string queryString = string.Empty;
            queryString = "INSERT INTO worksheet_2G2c2 (inventory_id, ipcc_code, gas_id, purchased_value, assembly_ef_value, windows_capacity, ";
            queryString += "leakage_ef_value, end_lifetime_value, recovery_factor, a_nk, e_nk, documentation) ";
            queryString += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            queryString += "purchased_value, assembly_ef_value, windows_capacity, ";
            queryString += "leakage_ef_value, end_lifetime_value, recovery_factor, a_nk, e_nk, documentation ";
            queryString += "FROM worksheet_2G2c2 WHERE ";
            queryString += "inventory_id = " + sourceInventory.InventoryId.ToString();
            sqlQuery.CommandText = queryString;
            CmdExecutor.executeNonQuery(sqlQuery);
        }
        #endregion

        #region Public Methods

        /************************************************************************/
        /*                          PUBLIC METHODS                              */
        /************************************************************************/

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) {
            // Clearing rows and columns first lets this be called again on a table that already
            // has a layout without doubling the columns.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn dcol = null;

            // The row identifier picks out grid rows by gas and by a per-gas running number, so
            // rows with the same gas stay distinct.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName, "gas_id", "Gas", "gas_id"));
            // The expression counts the rows of the same inventory and gas whose record_id is not
            // larger than this one, giving a 1-based position per gas; for record_ids 5, 8 and 12
            // of one gas it yields "1", "2" and "3". Merging is turned off so equal numbers under
            // different gases are not merged.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<String, String>(ipccDataTable.TableName, "rownumber", "Rownumber", "rownumber") { Expression = "CStr((SELECT COUNT(*) FROM worksheet_2G2c2 b WHERE b.record_id <= worksheet_2G2c2.record_id and b.inventory_id = worksheet_2G2c2.inventory_id and b.gas_id = worksheet_2G2c2.gas_id))", AllowCellMerging = false });
            
            // Parameters must be emptied here because the indexes 0 and 1 used below assume the
            // two parameters added in this method are the first two.
            Parameters.Clear();

            dcol = new DataColumn("record_id", Type.GetType("System.Int32"));
            dcol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dcol);

            dcol = new DataColumn("gas_id", Type.GetType("System.Int32"));
            dcol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dcol);

            dcol = new DataColumn("purchased_value", Type.GetType("System.Double"));
            dcol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dcol);
            // Only purchased_value and assembly_ef_value are registered as timeseries parameters;
            // each is tied to its notation-key column, a_nk for the activity data and e_nk for the
            // emission factor.
            Parameters.Add(new TimeseriesParameter<double?, int>(dcol, PurchasedValue, ParameterType.ActivityData, "a_nk"));

            dcol = new DataColumn("assembly_ef_value", Type.GetType("System.Double"));
            dcol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dcol);
            Parameters.Add(new TimeseriesParameter<double?, int>(dcol, AssemblyEfValue, ParameterType.EmissionFactor, "e_nk"));
            // Links the emission factor parameter to the activity parameter; this only holds while
            // purchased_value is added before assembly_ef_value.
            Parameters[1].ParentParameter = Parameters[0];

            dcol = new DataColumn("windows_capacity", Type.GetType("System.Double"));
            dcol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dcol);

            dcol = new DataColumn("leakage_ef_value", Type.GetType("System.Double"));
            dcol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dcol);

            dcol = new DataColumn("end_lifetime_value", Type.GetType("System.Double"));
            dcol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dcol);

            dcol = new DataColumn("recovery_factor", Type.GetType("System.Double"));
            dcol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dcol);

            dcol = new DataColumn("a_nk", Type.GetType("System.String"));
            dcol.AllowDBNull = true;
            // An empty-string default keeps a_nk and e_nk non-null on new grid rows, unlike
            // documentation, which has no default.
            dcol.DefaultValue = "";
            ipccDataTable.Columns.Add(dcol);

            dcol = new DataColumn("e_nk", Type.GetType("System.String"));
            dcol.AllowDBNull = true;
            dcol.DefaultValue = "";
            ipccDataTable.Columns.Add(dcol);

            dcol = new DataColumn("documentation", Type.GetType("System.String"));
            dcol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dcol);
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable) {
            string testString = string.Empty;

            // Loads only the rows of the inventory and IPCC category currently held in ShrItems,
            // so the grid shows one category at a time.
            testString = string.Format(
        @"SELECT w.record_id, w.gas_id, w.purchased_value, w.assembly_ef_value, w.windows_capacity, 
                                           w.leakage_ef_value, w.end_lifetime_value, w.recovery_factor, w.a_nk, w.e_nk, w.documentation 
                                      FROM worksheet_2G2c2 w 
                                     WHERE w.inventory_id = {0}
                                       AND w.ipcc_code = '{1}'",
                ShrItems.CurrentInventory.InventoryId.ToString(), ShrItems.IpccCategory.IpccCode);

            DbCommand sqlQuery = CmdFactory.getDbCommand();
            sqlQuery.CommandText = testString;

            // Rows are cleared before reading so a reload replaces the grid contents instead of
            // appending to them.
            ipccDataTable.Clear();


            CmdExecutor.executeReader(sqlQuery, data => {
                // Each reader row is copied field by field into a new grid row; database nulls are
                // copied as they are, so the nullable numeric columns stay empty.
                DataRow dr = ipccDataTable.NewRow();

                dr["record_id"] = data["record_id"];
                dr["gas_id"] = data["gas_id"];
                dr["purchased_value"] = data["purchased_value"];
                dr["assembly_ef_value"] = data["assembly_ef_value"];
                dr["windows_capacity"] = data["windows_capacity"];
                dr["leakage_ef_value"] = data["leakage_ef_value"];
                dr["end_lifetime_value"] = data["end_lifetime_value"];
                dr["recovery_factor"] = data["recovery_factor"];
                dr["a_nk"] = data["a_nk"];
                dr["e_nk"] = data["e_nk"];
                dr["documentation"] = data["documentation"];
                ipccDataTable.Rows.Add(dr);
            });
        }

        /// <summary>
        /// Inserts a new grid row under the current inventory and IPCC code, then writes the
        /// generated record_id back into the row so later ModifyRow and DeleteRow calls can find
        /// it.
        /// </summary>
        protected override void AddRow(DataRow row) {
            string queryString = string.Empty;
            DbCommand sqlQuery = CmdFactory.getDbCommand();

            queryString = @"INSERT INTO " + WorksheetName + @" (inventory_id, ipcc_code, gas_id, purchased_value, assembly_ef_value, windows_capacity, ";
            queryString += "leakage_ef_value, end_lifetime_value, recovery_factor, a_nk, e_nk, documentation) VALUES (";

            queryString += ShrItems.CurrentInventory.InventoryId + ", ";
            queryString += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            queryString += row["gas_id"] + ", ";
            // Numeric cells go through FormatNumberToQueryValue; the string cells pass "''" for
            // the notation-key columns and "NULL" for documentation as the second argument.
            queryString += string.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["purchased_value"]));
            queryString += string.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["assembly_ef_value"]));
            queryString += string.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["windows_capacity"]));
            queryString += string.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["leakage_ef_value"]));
            queryString += string.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["end_lifetime_value"]));
            queryString += string.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["recovery_factor"]));
            queryString += string.Format("{0}, ", Utilities.FormatStringToQueryValue(row["a_nk"], "''"));
            queryString += string.Format("{0}, ", Utilities.FormatStringToQueryValue(row["e_nk"], "''"));
            queryString += string.Format("{0}) ", Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));

            sqlQuery.CommandText = queryString;
            CmdExecutor.executeNonQuery( sqlQuery);

            // @@Identity returns the last identity value generated on the connection, so it is
            // read right after the insert and before any other insert on that connection.
            queryString = "SELECT @@Identity";
            sqlQuery.CommandText = queryString;
            row["record_id"] = (int)CmdExecutor.executeScalar( sqlQuery);
        }

        /// <summary>
        /// Rewrites every editable column of the row matched by record_id; inventory_id and
        /// ipcc_code are not changed, so a row stays in its inventory and category.
        /// </summary>
        protected override void ModifyRow(DataRow row) {
            string queryString = string.Empty;
            DbCommand sqlQuery = CmdFactory.getDbCommand();

            queryString = @"UPDATE " + WorksheetName + " SET ";
            queryString += "gas_id = " + row["gas_id"].ToString() + ", ";
            queryString += string.Format("purchased_value = {0}, ", Utilities.FormatNumberToQueryValue(row["purchased_value"]));
            queryString += string.Format("assembly_ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row["assembly_ef_value"]));
            queryString += string.Format("windows_capacity = {0}, ", Utilities.FormatNumberToQueryValue(row["windows_capacity"]));
            queryString += string.Format("leakage_ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row["leakage_ef_value"]));
            queryString += string.Format("end_lifetime_value = {0}, ", Utilities.FormatNumberToQueryValue(row["end_lifetime_value"]));
            queryString += string.Format("recovery_factor = {0}, ", Utilities.FormatNumberToQueryValue(row["recovery_factor"]));

            queryString += string.Format("a_nk = {0}, ", Utilities.FormatStringToQueryValue(row["a_nk"], "''"));
            queryString += string.Format("e_nk = {0}, ", Utilities.FormatStringToQueryValue(row["e_nk"], "''"));
            queryString += string.Format("documentation = {0} ", Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));
            queryString += "WHERE record_id = " + row["record_id"].ToString();
            
            sqlQuery.CommandText = queryString;
            CmdExecutor.executeNonQuery( sqlQuery);
        }

        protected override void DeleteRow(DataRow row) {
            string queryString = string.Empty;
            DbCommand sqlQuery = CmdFactory.getDbCommand();

            // The Original version is read because a DataRow that has been deleted no longer
            // exposes its current values, and asking for them throws.
            queryString = @"DELETE FROM " + WorksheetName + " WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            sqlQuery.CommandText = queryString;
            CmdExecutor.executeNonQuery( sqlQuery);
        }

        /// <summary>
        /// Initialize the emission factor protion of the worksheet.
        /// </summary>
        /// <param name="efTable"></param>
        public override void InitializeEFTable(IpccEfTable efTable) {
            // Builds the three-column layout that fillEFTable fills; the column names must match
            // the ones it assigns.
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn dcol = null;

            dcol = new DataColumn("factor_type", Type.GetType("System.String"));
            dcol.AllowDBNull = true;
            efTable.Columns.Add(dcol);
            dcol = new DataColumn("ef_value", Type.GetType("System.Double"));
            dcol.AllowDBNull = true;
            efTable.Columns.Add(dcol);
            dcol = new DataColumn("remark", Type.GetType("System.String"));
            dcol.AllowDBNull = true;
            efTable.Columns.Add(dcol);
        }
        
        /// <summary>
        /// Loads every row of default_ef_2G2c2; the param argument does not narrow the query, and
        /// the table is cleared first so repeated calls do not stack rows.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param){
            string testString = string.Empty;

            testString = string.Format(
        @"SELECT factor_type, ef_value, remark FROM default_ef_2G2c2");

            DbCommand sqlQuery = CmdFactory.getDbCommand();
            sqlQuery.CommandText = testString;

            efTable.Clear();

            CmdExecutor.executeReader(sqlQuery, data => {
                DataRow dr = efTable.NewRow();
                dr["factor_type"] = data["factor_type"];
                dr["ef_value"] = data["ef_value"];
                dr["remark"] = data["remark"];
                efTable.Rows.Add(dr);
            });
        }

        /// <summary>
        /// Sums, over every matching row, purchased*assembly_ef + capacity*leakage_ef +
        /// end_lifetime*(1 - recovery); for 10*0.1, 200*0.01 and 50*(1-0.5) a row adds 1 + 2 + 25 =
        /// 28.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId) {
            DbCommand sqlQuery = CmdFactory.getDbCommand();
            string queryString = string.Empty;
            Emission em = null;

            queryString = @"SELECT SUM(";
            // IIF with IsNull turns a missing quantity or factor into 0, so that product term adds
            // nothing instead of making the whole sum null.
            queryString += "(IIF(IsNull(ws.purchased_value), 0, ws.purchased_value) *";
            queryString += " IIF(IsNull(ws.assembly_ef_value), 0, ws.assembly_ef_value)) + ";
            queryString += "(IIF(IsNull(ws.windows_capacity), 0, ws.windows_capacity) *";
            queryString += " IIF(IsNull(ws.leakage_ef_value), 0, ws.leakage_ef_value)) + ";
            queryString += "(IIF(IsNull(ws.end_lifetime_value), 0, ws.end_lifetime_value) *";
            // A missing recovery factor is replaced by 1, not 0, so 1 - 1 = 0 and the
            // end-of-lifetime term drops out rather than counting the whole remaining amount.
            queryString += " (1 - IIF(IsNull(ws.recovery_factor), 1, ws.recovery_factor)))";
            queryString += ") AS emissions, g_ass.em_unit_id, ws.e_nk AS e_nk ";
            queryString += "FROM (worksheet_2G2c2 ws INNER JOIN inventory i ON ws.inventory_id = i.inventory_id) ";
            // Joining ipcc_gas_ass supplies the emission unit and keeps only gases linked to this
            // IPCC code for this worksheet name.
            queryString += "INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id ";
            queryString += string.Format("WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND ws.gas_id = {2} AND g_ass.worksheet = '{3}' ", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName);
            // Grouping by unit and e_nk returns one sum per combination, so the reader may see
            // several rows that are then combined into one Emission.
            queryString += "GROUP BY g_ass.em_unit_id, ws.e_nk";
            sqlQuery.CommandText = queryString;

            CmdExecutor.executeReader(sqlQuery, data => {
                // Each grouped result row becomes an Emission and is combined with the running
                // value using the Emission + operator, starting from null.
                em += new Emission(gasId, data);
            });

            // When no row matches, a zero emission in "Gg" for the requested gas is returned
            // instead of null.
            return em ?? new Emission(gasId, 0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) {
            double totalEm = 0;
            // We used a 72 emission (SF6).
            totalEm = ipccAggList.Is96Mapping ? ComputeEmissions(year, ipccAggList.IpccCodeList, 72).ToGg().Value
                : ComputeEmissions(year, ipccAggList.IpccCodeList, 72).ToGgCO2Equivalent(72).Value;
            // The total is added to the value already in em_sf6, so that cell must already hold a
            // double; a DBNull there makes the cast throw.
            row["em_sf6"] = (double)row["em_sf6"] + totalEm;
        }

        /// <summary>
        /// Returns three Activity entries per matching worksheet row, in the fixed order purchased,
        /// existing-window capacity and end-of-lifetime amount, with a shared unit.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode) {
            DbCommand sqlQuery = CmdFactory.getDbCommand();

            List<Activity> actList = new List<Activity>();
            string queryString = "SELECT 'SF6 purchased' AS desc1, ws.purchased_value AS act1, ";
            queryString += "'Capacity of existing windows' AS desc2, ws.windows_capacity AS act2, ";
            queryString += "'Amount Left in Windows at End of Lifetime' AS desc3, ws.end_lifetime_value AS act3, ";
            queryString += "ipccws.activity_unit_id, ws.a_nk ";
            // The three tables are joined through the WHERE clause; rows are matched by inventory
            // year and IPCC code, so rows from every inventory with that year are listed.
            queryString += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            queryString += "WHERE ";
            queryString += "ws.inventory_id = i.inventory_id AND ";
            queryString += "i.year = " + inventoryYear.ToString() + " AND ";
            queryString += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            queryString += "ipccws.ipcc_code = ws.ipcc_code AND ";
            queryString += "ws.ipcc_code = '" + ipccCode + "'";

            string description = string.Empty;
            double activity = 0;
            Unit unit = null;
            NotationKey nk = null;
            Activity act = null;
            sqlQuery.CommandText = queryString;

            CmdExecutor.executeReader(sqlQuery, data => {
                // The unit comes from ipcc_worksheet_ass and stays null when activity_unit_id is
                // missing; the same unit object goes to all three entries of the row.
                unit = data["activity_unit_id"] != DBNull.Value ? UnitManager.Instance.getUnitInstance((short)data["activity_unit_id"]) : null;

                description = (string)data["desc1"];
                // A missing quantity is reported as 0 rather than skipped, so each row always
                // contributes exactly three entries.
                activity = data["act1"] != DBNull.Value ? (double)data["act1"] : 0;
                // Only the first entry carries a notation key: a_nk is looked up by its
                // abbreviation, and when it is null the NE key is used.
                nk = data["a_nk"] != DBNull.Value ? Managers.MngNK.GetItem("Abbr", (string)data["a_nk"]) : Managers.MngNK.GetItem((short)Constants.NotationKey.NE);
                act = new Activity(description, activity, unit, nk, null);
                actList.Add(act);

                description = (string)data["desc2"];
                activity = data["act2"] != DBNull.Value ? (double)data["act2"] : 0;
                act = new Activity(description, activity, unit);
                actList.Add(act);

                description = (string)data["desc3"];
                activity = data["act3"] != DBNull.Value ? (double)data["act3"] : 0;
                act = new Activity(description, activity, unit);
                actList.Add(act);
            });

            return actList;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) {

        }

        #endregion

        /// <summary>
        /// Writes one record element per worksheet row of the current inventory and given IPCC
        /// code; the child order written here is the order SaveXmlRecord reads in.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode) {
            XmlElement xmlRecordElement;
            XmlElement xmlDataElement;

            DbCommand sqlQuery = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string queryString = string.Format(
        @"SELECT w.record_id, w.gas_id, w.purchased_value, w.assembly_ef_value, w.windows_capacity, 
                                           w.leakage_ef_value, w.end_lifetime_value, w.recovery_factor, w.a_nk, w.e_nk, w.documentation 
                                      FROM worksheet_2G2c2 w 
                                     WHERE w.inventory_id = {0}
                                       AND w.ipcc_code = '{1}'",
                ShrItems.CurrentInventory.InventoryId.ToString(), ipccCode);
            sqlQuery.CommandText = queryString;

            // For each row a record element wraps a worksheet2G2c2 element, and both are built
            // from the root's OwnerDocument so they can be appended to that root.
            CmdExecutor.executeReader(sqlQuery, rd => {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G2c2");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("purchasedValue");
                if (rd["purchased_value"] != DBNull.Value) {
                    // Numbers are written in culture-invariant form so ParseXmlNumber can read
                    // them back with InvariantCulture whatever the machine's locale.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["purchased_value"]);
                } else {
                    // A null number becomes an empty element with nil="true" in the XML Schema
                    // instance namespace, which the reader checks instead of parsing text.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("assemblyEfValue");
                if (rd["assembly_ef_value"] != DBNull.Value) {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["assembly_ef_value"]);
                } else {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("windowsCapacity");
                if (rd["windows_capacity"] != DBNull.Value) {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["windows_capacity"]);
                } else {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("leakageEfValue");
                if (rd["leakage_ef_value"] != DBNull.Value) {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["leakage_ef_value"]);
                } else {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("endLifetimeValue");
                if (rd["end_lifetime_value"] != DBNull.Value) {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["end_lifetime_value"]);
                } else {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("recoveryFactor");
                if (rd["recovery_factor"] != DBNull.Value) {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["recovery_factor"]); 
                } else {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are written as plain text, so a database null comes out as an
                // empty string rather than a nil element.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value) {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                } else {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one record forward with ReadToFollowing in the exact element order
        /// FillXmlWorksheetData writes, then inserts it into the current inventory with positional
        /// parameters.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode) {
            DbCommand sqlQuery = CmdFactory.getDbCommand();
            string queryString = "";

            // Ipcc code.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // A record whose IPCC code is not in ipccList is dropped before the rest is read and
            // before handleIpccCode runs, so nothing is inserted for it.
            if (!ipccList.Contains(ipccCode)) { return; }
            handleIpccCode(ipccCode);
            // Gas Id.
            xmlRecord.ReadToFollowing("gasId");
            // The gas id is parsed with the invariant culture and throws a FormatException if the
            // text is not an integer.
            int gasId = int.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            // Purchased value.
            xmlRecord.ReadToFollowing("purchasedValue");
            object purchasedValue = DBNull.Value;
            // The nil attribute is looked up by the qualified name "xsi:nil", so it is recognised
            // only when the record uses that prefix; otherwise the element text is parsed as a
            // number.
            if (xmlRecord.GetAttribute("xsi:nil") == "true") {
                purchasedValue = DBNull.Value;
            } else {
                purchasedValue = ParseXmlNumber(xmlRecord.ReadString());
            }
            // Assembly EF value.
            xmlRecord.ReadToFollowing("assemblyEfValue");
            object assemblyEfValue = DBNull.Value;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") {
                assemblyEfValue = DBNull.Value;
            } else {
                assemblyEfValue = ParseXmlNumber(xmlRecord.ReadString());
            }
            // Windows capacity.
            xmlRecord.ReadToFollowing("windowsCapacity");
            object windowsCapacity = DBNull.Value;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") {
                windowsCapacity = DBNull.Value;
            } else {
                windowsCapacity = ParseXmlNumber(xmlRecord.ReadString());
            }
            // Leakage EF value.
            xmlRecord.ReadToFollowing("leakageEfValue");
            object leakageEfValue = DBNull.Value;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") {
                leakageEfValue = DBNull.Value;
            } else {
                leakageEfValue = ParseXmlNumber(xmlRecord.ReadString());
            }
            // End Lifetime value.
            xmlRecord.ReadToFollowing("endLifetimeValue");
            object endLifetimeValue = DBNull.Value;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") {
                endLifetimeValue = DBNull.Value;
            } else {
                endLifetimeValue = ParseXmlNumber(xmlRecord.ReadString());
            }
            // Recovery factor.
            xmlRecord.ReadToFollowing("recoveryFactor");
            object recoveryFactor = DBNull.Value;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") {
                recoveryFactor = DBNull.Value;
            } else {
                recoveryFactor = ParseXmlNumber(xmlRecord.ReadString());
            }
            // A notation key.
            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are read as text with no nil check, so an empty element is stored as
            // an empty string.
            string adNotationKey = xmlRecord.ReadString();
            // EM notation key.
            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = xmlRecord.ReadString();
            // Documentation.
            xmlRecord.ReadToFollowing("documentation");
            object documentation = DBNull.Value;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") {
                documentation = DBNull.Value;
            } else {
                documentation = xmlRecord.ReadString();
            }

            queryString = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, purchased_value, assembly_ef_value, windows_capacity, ";
            queryString += "leakage_ef_value, end_lifetime_value, recovery_factor, a_nk, e_nk, documentation) VALUES (";
            // The "?" placeholders are positional, so the AddQueryParameter calls below must stay
            // in the same order as the column list.
            queryString += "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            sqlQuery.CommandText = queryString;
            AddQueryParameter(sqlQuery, ShrItems.CurrentInventory.InventoryId);
            AddQueryParameter(sqlQuery, ipccCode);
            AddQueryParameter(sqlQuery, gasId);
            AddQueryParameter(sqlQuery, purchasedValue);
            AddQueryParameter(sqlQuery, assemblyEfValue);
            AddQueryParameter(sqlQuery, windowsCapacity);
            AddQueryParameter(sqlQuery, leakageEfValue);
            AddQueryParameter(sqlQuery, endLifetimeValue);
            AddQueryParameter(sqlQuery, recoveryFactor);
            AddQueryParameter(sqlQuery, adNotationKey);
            AddQueryParameter(sqlQuery, emNotationKey);
            AddQueryParameter(sqlQuery, documentation);
            CmdExecutor.executeNonQuery( sqlQuery);
        }

        /// <summary>
        /// NumberStyles.Float accepts signs, a decimal point and exponents such as "1.5E-05"; empty
        /// or non-numeric text throws a FormatException.
        /// </summary>
        private static object ParseXmlNumber(string value) {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each call appends an unnamed parameter, so its position in the command is the order of
        /// the calls; a null value is stored as DBNull.Value.
        /// </summary>
        private static void AddQueryParameter(DbCommand command, object value) {
            DbParameter parameter = command.CreateParameter();
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Display label for the purchased_value parameter, built as "text (text)" from two getText
        /// lookups.
        /// </summary>
        private string PurchasedValue {
            get {
                return string.Format("{0} ({1})", getText(467), getText(158));
            }
        }
        /// <summary>
        /// Display label for the assembly_ef_value parameter, built the same way from two other
        /// getText lookups.
        /// </summary>
        private string AssemblyEfValue {
            get {
                return string.Format("{0} ({1})", getText(468), getText(162));
            }
        }
    }
}
