/*
 * Keeps the lime production rows of one inventory worksheet (lime type, mass produced, emission
 * factor, documentation and two notation keys) in a database table named by WorksheetName, and
 * turns them into emissions, activity lists and XML. InitializeIpccDataTable defines the grid
 * columns and parameters, FillWorksheetData loads the current inventory's rows into that grid, and
 * AddRow, ModifyRow and DeleteRow write each grid edit back as SQL text. ComputeEmissions sums
 * mass times factor, and AddEmissions adds that result in Gg to a summary row.
 * FillXmlWorksheetData and SaveXmlRecord export and import the same fields in a fixed element
 * order. Several methods read the shared ShrItems state (current inventory, category, gas) rather
 * than taking it as arguments.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Classe inventario - 2A2 Lime Production
    /// </summary>
    internal class ws2A2 : AWorksheet
    {
        /// <summary>
        /// Both names go to the base; WorksheetName is later used both as the SQL table name and as
        /// the worksheet key in the association tables.
        /// </summary>
        public ws2A2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {

        }

        /// <summary>
        /// Left empty, so creating an inventory adds no starting rows to this worksheet's table.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            String tStr = String.Empty;

            // INSERTING UNCERTAINTY_ACTIVITY ELEMENTS into MANAGER FOREIGN TABLE
            tStr = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            // Adds one uncertainty row per inventory under code 2.A.2 with fixed activity-data
            // bounds of -15 and 15; the inventory id is concatenated as a number literal.
            tStr += inventory.InventoryId + ", '2.A.2', '" + this.WorksheetName + "', -15, 15)";

            dbCmd.CommandText = tStr;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Left empty, so no emission-factor uncertainty row is created for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {

        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            String tStr = String.Empty;

            // INSERTING TIMESERIES ELEMENTS into WORKSHEET FOREIGN TABLE
            tStr = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, lime_type, lime_produced, ";
            tStr += "ef_value, documentation, a_nk, e_nk) ";
            // INSERT ... SELECT copies every row of the source inventory and replaces only
            // inventory_id; record_id is not in the column list, so the copies do not take the
            // source ids.
            tStr += "SELECT " + targetInventory.InventoryId + ", ipcc_code, gas_id, lime_type, ";
            tStr += "lime_produced, ef_value, documentation, a_nk, e_nk ";
            tStr += "FROM " + this.WorksheetName + " WHERE ";
            tStr += "inventory_id = " + sourceInventory.InventoryId;

            dbCmd.CommandText = tStr;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Both rows and columns are cleared, so the method can be called again on a table that
            // was already set up without duplicating columns.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            System.Data.DataColumn workColumn = null;

            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            // Parameters is reset here, so the Add order below fixes the indexes: Parameters[0] is
            // lime_produced and Parameters[1] is ef_value.
            Parameters.Clear();

            ////////////////////////////////////////////////
            // RECORD_ID COLUMN
            workColumn = new System.Data.DataColumn("record_id", System.Type.GetType("System.Int32"));
            // Nullable because a row newly added in the grid has no id until AddRow stores the
            // database value.
            workColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(workColumn);
            ////////////////////////////////////////////////
            // LIME_TYPE COLUMN
            workColumn = new System.Data.DataColumn("lime_type", System.Type.GetType("System.String"));
            workColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(workColumn);
            // lime_type is registered with RowIdentifier rather than Parameters, and it may not be
            // null because rows are identified by it.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(workColumn, this.TypeOfLime, false));
            ////////////////////////////////////////////////
            // LIME_PRODUCED COLUMN
            workColumn = new System.Data.DataColumn("lime_produced", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(workColumn);
            // The last argument names the notation-key column that goes with this value, here a_nk
            // for the mass of lime.
            Parameters.Add(new TimeseriesParameter<double?, int>(workColumn, this.MassOfLime, ParameterType.ActivityData, "a_nk"));
            ////////////////////////////////////////////////
            // EMISSION FACTOR COLUMN
            workColumn = new System.Data.DataColumn("ef_value", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(workColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(workColumn, this.EmissionFactor, ParameterType.ActivityData, "e_nk"));
            // Relies on the Add order above; adding another parameter before these two would shift
            // the indexes and link the wrong pair.
            Parameters[1].ParentParameter = Parameters[0];
            ////////////////////////////////////////////////
            // DOCUMENTATION
            workColumn = new System.Data.DataColumn("documentation", System.Type.GetType("System.String"));
            // documentation, a_nk and e_nk default to an empty string, so new grid rows hold ""
            // instead of DBNull in these columns.
            workColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(workColumn);

            workColumn = new System.Data.DataColumn("a_nk", System.Type.GetType("System.String"));
            workColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(workColumn);

            workColumn = new System.Data.DataColumn("e_nk", System.Type.GetType("System.String"));
            workColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(workColumn);
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            String tStr = "";

            // Clearing first keeps repeated loads from stacking duplicate rows.
            ipccDataTable.Clear();
            try
            {
                tStr = "SELECT record_id, lime_type, lime_produced, ";
                tStr += "ef_value, documentation, a_nk, e_nk ";
                tStr += "FROM " + this.WorksheetName + " WHERE ";
                // Only rows of ShrItems.CurrentInventory are read, ordered by record_id, so the
                // grid shows rows in id order.
                tStr += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " ";
                tStr += "ORDER BY record_id";
                dbCmd.CommandText = tStr;

                // The delegate runs once per result row and copies each field, DBNull included,
                // into a new grid row.
                CmdExecutor.executeReader(dbCmd, delegate(System.Data.IDataRecord rd)
                {
                    System.Data.DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["lime_type"] = rd["lime_type"];
                    row["lime_produced"] = rd["lime_produced"];
                    row["ef_value"] = rd["ef_value"];
                    row["documentation"] = rd["documentation"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        protected override void AddRow(System.Data.DataRow row)
        {
            String tStr = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();

            // Inventory, IPCC code and gas come from ShrItems, not from the row, so they reflect
            // whatever is current when the row is saved.
            tStr = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            tStr += "lime_type, lime_produced, ";
            tStr += "ef_value, documentation, a_nk, e_nk) VALUES (";
            tStr += ShrItems.CurrentInventory.InventoryId + ", ";
            tStr += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            tStr += ShrItems.Gas.Id + ", ";
            // Single quotes in the lime type become backticks, so a value such as dolomitic 'high'
            // is stored as dolomitic `high`.
            tStr += "'" + row["lime_type"].ToString().Replace("'", "`") + "', ";
            tStr += Utilities.FormatNumberToQueryValue(row["lime_produced"]) + ", ";
            tStr += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            // The second argument differs by column: NULL for documentation, an empty literal for
            // the two notation keys.
            tStr += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            tStr += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            tStr += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ")";
            dbCmd.CommandText = tStr;

            CmdExecutor.executeNonQuery(dbCmd);

            // MAX(record_id) is taken over the whole table, not only the current inventory.
            tStr = "SELECT MAX(record_id) FROM " + this.WorksheetName;
            dbCmd.CommandText = tStr;

            // Writing the id back into the row is what lets ModifyRow and DeleteRow find this
            // record later; the cast expects the scalar to be an Int32.
            row["record_id"] = (Int32)CmdExecutor.executeScalar(dbCmd);
        }

        protected override void ModifyRow(System.Data.DataRow row)
        {
            String tStr = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();

            tStr = "UPDATE " + this.WorksheetName + " SET ";
            // Uses the same quoting and number formatting as AddRow so that an edited row is
            // stored in the same form as a newly added one.
            tStr += "lime_type = '" + row["lime_type"].ToString().Replace("'", "`") + "', ";
            tStr += "lime_produced = " + Utilities.FormatNumberToQueryValue(row["lime_produced"]) + ", ";
            tStr += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            tStr += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            tStr += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            tStr += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + " ";
            // Only record_id selects the row; inventory, IPCC code and gas_id are left as they
            // were.
            tStr += "WHERE record_id = " + row["record_id"];
            dbCmd.CommandText = tStr;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        protected override void DeleteRow(System.Data.DataRow row)
        {
            String tStr = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();

            tStr = "DELETE FROM " + this.WorksheetName + " WHERE ";
            // The Original version is read because a DataRow marked Deleted throws when its
            // current values are accessed.
            tStr += "record_id = " + row["record_id", System.Data.DataRowVersion.Original];
            dbCmd.CommandText = tStr;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Every column is ReadOnly because the table only shows reference factors and is not
            // edited.
            efTable.Clear();
            efTable.Columns.Clear();
            System.Data.DataColumn workColumn = null;

            ////////////////////////////////////////////////
            // LIME TYPE COLUMN
            workColumn = new System.Data.DataColumn("lime_type", System.Type.GetType("System.String"));
            workColumn.Caption = "Lime Type";
            workColumn.ReadOnly = true;
            efTable.Columns.Add(workColumn);
            ////////////////////////////////////////////////
            // STOICHIOMETRIC RATIO COLUMN
            workColumn = new System.Data.DataColumn("s_ratio", System.Type.GetType("System.Double"));
            workColumn.Caption = "Stoichiometric Ratio";
            workColumn.ReadOnly = true;
            efTable.Columns.Add(workColumn);
            ////////////////////////////////////////////////
            // RANGE OF CaO CONTENT COLUMN
            workColumn = new System.Data.DataColumn("cao_content", System.Type.GetType("System.String"));
            workColumn.Caption = "Range of CaO Content";
            workColumn.ReadOnly = true;
            efTable.Columns.Add(workColumn);
            ////////////////////////////////////////////////
            // RANGE OF MgO CONTENT COLUMN
            workColumn = new System.Data.DataColumn("mgo_content", System.Type.GetType("System.String"));
            workColumn.Caption = "Range of MgO Content";
            workColumn.ReadOnly = true;
            efTable.Columns.Add(workColumn);
            ////////////////////////////////////////////////
            // RANGE OF DEFAULT CONTENT COLUMN
            workColumn = new System.Data.DataColumn("def_content", System.Type.GetType("System.Double"));
            workColumn.Caption = "Default Value for CaO or MgO Content";
            workColumn.ReadOnly = true;
            efTable.Columns.Add(workColumn);
            ////////////////////////////////////////////////
            // EMISSION FACTOR COLUMN
            workColumn = new System.Data.DataColumn("value", System.Type.GetType("System.Double"));
            workColumn.Caption = "Emission Factor";
            workColumn.ReadOnly = true;
            efTable.Columns.Add(workColumn);
            ////////////////////////////////////////////////
            // REMARK
            workColumn = new System.Data.DataColumn("remark", System.Type.GetType("System.String"));
            workColumn.Caption = "Remark";
            workColumn.ReadOnly = true;
            workColumn.AllowDBNull = true;
            efTable.Columns.Add(workColumn);
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            try
            {
                efTable.Clear();

                String tStr = "SELECT lime_type, s_ratio, cao_content, mgo_content, def_content, ";
                tStr += "ef_value, remark ";
                tStr += "FROM default_ef_2A2 ";
                // Rows come from the fixed default_ef_2A2 table, not from any inventory, in ef_id
                // order.
                tStr += "ORDER BY ef_id";
                dbCmd.CommandText = tStr;

                CmdExecutor.executeReader(dbCmd, delegate(System.Data.IDataRecord rd)
                {
                    System.Data.DataRow row = efTable.NewRow();
                    row["lime_type"] = rd["lime_type"];
                    row["s_ratio"] = rd["s_ratio"];
                    row["cao_content"] = rd["cao_content"];
                    row["mgo_content"] = rd["mgo_content"];
                    row["def_content"] = rd["def_content"];
                    row["value"] = rd["ef_value"];
                    row["remark"] = rd["remark"];
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Computes the emissions of Worksheet 2.A2 - Lime Production
        /// </summary>
        /// <param name="inventoryYear">inventory year of the emission</param>
        /// <param name="ipccCodeList">list of ipcc code</param>
        /// <param name="gasId">gas id of the emission</param>
        /// <returns>Emission object</returns>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            String tStr = "";

            try
            {
                Emission emission = null;

                // Execute the query to compute emissions for 2.A.2 worksheet
                tStr = "SELECT SUM(a.lime_produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                tStr += "FROM ((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                // The join with ipcc_gas_ass supplies the emission unit and keeps only code and
                // gas pairs listed for this worksheet.
                tStr += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
                tStr += "WHERE ";
                tStr += "c.worksheet = '" + this.WorksheetName + "' AND ";
                // IpccAggList builds the text of the IN list from the given codes.
                tStr += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                // Rows are selected by inventory year through the join, so every inventory whose
                // year matches contributes.
                tStr += "b.[year] = " + inventoryYear + " AND ";
                tStr += "a.gas_id = " + gasId + " ";
                tStr += "GROUP BY c.em_unit_id, a.e_nk";
                dbCmd.CommandText = tStr;

                emission = null;
                // Starts from null and adds one Emission per result row through Emission's
                // addition operator.
                CmdExecutor.executeReader(dbCmd, delegate(System.Data.IDataRecord rd)
                {
                    emission += new Emission(gasId, rd);
                });

                // With no matching rows a zero emission in Gg is returned instead of null.
                return (emission == null ? new Emission(gasId, 0.0, "Gg") : emission);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #region IActivitySource

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            List<Activity> actList = new List<Activity>();
            // The lime type becomes the activity description and lime_produced the activity value;
            // the unit comes from ipcc_worksheet_ass.
            String tStr = "SELECT ws.lime_type AS description, ws.lime_produced AS activity, ";
            tStr += "ipccws.activity_unit_id, ws.a_nk ";
            tStr += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            tStr += "WHERE ";
            // Rows are selected by year and IPCC code, not by inventory id, so rows from every
            // inventory of that year are listed.
            tStr += "ws.inventory_id = i.inventory_id AND ";
            tStr += "i.year = " + inventoryYear + " AND ";
            tStr += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            tStr += "ipccws.ipcc_code = ws.ipcc_code AND ";
            tStr += "ws.ipcc_code = '" + ipccCode + "'";
            dbCmd.CommandText = tStr;

            CmdExecutor.executeReader(dbCmd, delegate(System.Data.IDataRecord data)
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        #endregion

        #region IXmlExportable Members
        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            XmlElement xmlRecordElement;
            XmlElement xmlWorksheetElement;
            XmlElement xmlDataElement;
            String schemaInstanceURI = @"http://www.w3.org/2001/XMLSchema-instance";

            // Unlike FillWorksheetData, this query also filters by IPCC code and reads gas_id but
            // not record_id.
            string tStr = "SELECT gas_id, lime_type, lime_produced, ";
            tStr += "ef_value, documentation, a_nk, e_nk ";
            tStr += "FROM " + this.WorksheetName + " WHERE ";
            tStr += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            tStr += "ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = tStr;

            CmdExecutor.executeReader(dbCmd, delegate(System.Data.IDataRecord rd)
            {
                // adding documentation data
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                // Each database row becomes a record element holding one worksheet2A2 element,
                // whose children follow the order that SaveXmlRecord reads back.
                xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2A2");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("limeType");
                xmlDataElement.InnerText = (string)rd["lime_type"];
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("limeProduced");
                // A null value is written as an empty element marked nil in the XML Schema
                // instance namespace; numbers are written culture-invariant so ToQueryNumber can
                // parse them back with InvariantCulture.
                if (rd["lime_produced"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["lime_produced"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                if (rd["ef_value"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // ToString turns DBNull into an empty string, so notation keys are never marked
                // nil.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            // ReadToFollowing only moves forward, so the elements must appear in the order
            // FillXmlWorksheetData writes them.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // Records whose code is not in ipccList are skipped before anything is written;
            // otherwise the callback gets the raw code.
            if (!ipccList.Contains(ipccCode))
                return;
            else
                handleIpccCode(ipccCode);
            // Quoting happens after the membership check, which compares the unquoted text.
            ipccCode = ToQueryText(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            // Text that does not parse as a number becomes NULL.
            string gasId = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("limeType");
            string limeType = ToQueryText(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("limeProduced");
            string limeProduced;
            // The attribute is looked up by the qualified name xsi:nil; a nil value becomes NULL,
            // and otherwise the text is read.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                limeProduced = "NULL";
            else
                limeProduced = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("efValue");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                efValue = "NULL";
            else
                efValue = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = ToQueryText(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey;
            // The notation keys are read without a nil check, so an empty element gives an empty
            // literal.
            adNotationKey = ToQueryText(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey;
            emNotationKey = ToQueryText(xmlRecord.ReadString());

            string tStr = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, lime_type, ";
            tStr += "lime_produced, ef_value, documentation, a_nk, e_nk) VALUES (";
            // Rows go into the current inventory, whichever inventory they were exported from.
            tStr += ShrItems.CurrentInventory.InventoryId + ", ";
            tStr += ipccCode + ", ";
            tStr += gasId + ", ";
            tStr += limeType + ", ";
            tStr += limeProduced + ", ";
            tStr += efValue + ", ";
            tStr += documentation + ", ";
            tStr += adNotationKey + ", ";
            tStr += emNotationKey + ")";
            dbCmd.CommandText = tStr;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        private static string ToQueryText(string value)
        {
            // Doubles each single quote and quotes the result, so it's becomes 'it''s' and null
            // becomes ''; AddRow and ModifyRow use backticks instead.
            return "'" + (value ?? String.Empty).Replace("'", "''") + "'";
        }

        private static string ToQueryNumber(string value)
        {
            double number;
            // Parses with invariant culture and writes with the round-trip format R; for example
            // 1.5e3 becomes 1500, while abc or an empty string becomes NULL.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }
        #endregion

        #region INpiWorksheet Members

        public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
        {
            // Gas id 1 is fixed here, and the result is converted to Gg before it is added; em_co2
            // must already hold a double, since DBNull there makes the cast throw.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
        }

        #endregion

        #region IUncertaintyAnalysis Members

        /// <summary>
        /// Left empty, so this worksheet adds no rows to the uncertainty analysis table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #endregion

        // Variable local for 2.A.2 worksheet Specific

        #region Variable Declaration

        private string TypeOfLime
        {
            // The label text comes from getText and serves as the caption of the lime_type row
            // identifier.
            get { return getText(177); }//"Lime Type"
        }

        private string MassOfLime
        {
            // Combines two text entries as label (unit); labels A and B give A (B).
            get { return String.Format("{0} ({1})", getText(178), getText(158)); }//"Mass of lime"//("t")
        }

        private string EmissionFactor
        {
            // Combines three text entries as label (unit/unit); A, B and C give A (B/C).
            get { return String.Format("{0} ({1}/{2})", getText(179), getText(160), getText(180)); }//"Emission Factor", "t","t"
        }
        
        #endregion
    }
}
