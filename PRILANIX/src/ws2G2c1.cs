using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Is derived from AWorksheet and contains all methods specific to
    /// the 2.G.2.c worksheet for PFC and SF6 use by application type.
    /// </summary>
    class ws2G2c1 : AWorksheet
    {
        private ITranslator Translator = Program.Translator;

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="worksheetName">The database table name of the worksheet.</param>
        /// <param name="xmlElementName">The XML element name of the worksheet instance.</param>
        public ws2G2c1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            // Nothing to do here...
        }

        #endregion

        #region Inventory intialization

        /// <summary>
        /// Initializes the inventory worksheet data (database table) of this worksheet.
        /// </summary>
        /// <param name="inventory">The current inventory.</param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // Nothing to do here... because no default data should be generated
        }

        /// <summary>
        /// Initialized all uncertainty activity data rows for
        /// a new inventory.
        /// </summary>
        /// <param name="inventory">The current inventory.</param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            // Initialize all activity data uncertainty records
            strSql =
                "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (" +
                inventory.InventoryId.ToString() + ", '2.G.2.c', '" + WorksheetName + "', -10, 10)";
            dbCommand.CommandText = strSql;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Initialized all uncertainty emission factor data rows for
        /// a new inventory.
        /// </summary>
        /// <param name="inventory">The current inventory.</param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Nothing to do here
        }

        #endregion

        /// <summary>
        /// Copies all row data of the table worksheet_2G2c1.
        /// </summary>
        /// <param name="sourceInventory">The source inventory from which to copy.</param>
        /// <param name="targetInventory">The target inventory into which to copy.</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            // Every row of the source inventory is copied under the target inventory id, for all
            // IPCC codes. record_id is left out so the database assigns new ones.
            strSql = "INSERT INTO worksheet_2G2c1 (inventory_id, ipcc_code, gas_id, application_type, activity, a_nk,documentation) ";
            strSql = strSql + "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            strSql += "application_type, activity, a_nk, documentation ";
            strSql += "FROM worksheet_2G2c1 WHERE ";
            strSql = strSql + "inventory_id = " + sourceInventory.InventoryId.ToString();
            dbCommand.CommandText = strSql;
            CmdExecutor.executeNonQuery(dbCommand);
        }


        /// <summary>
        /// Removes all existing columns and adds fresh ones dependent
        /// on the data of the xml ipcc data blueprint.
        /// </summary>
        /// <param name="ipccDataTable">The IPCC data table to initialize.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;
            // The row identifier is rebuilt each time the columns are recreated. Gas and
            // application type together identify a time-series row, so both must be registered
            // before the value parameters.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            // Create new columns and add them to the datatable
            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // Gas is registered as the first identifying key of a row.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(col, "Gas"));

            col = new DataColumn("app_type", System.Type.GetType("System.String"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
            // The application type is the second identifying key. It is free text, so it may not
            // be null.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(col.Table.TableName, "application_type", Legend, "application_type"));

            col = new DataColumn("activity", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // Activity is the only time-series value. Its notation key lives in the a_nk column.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(col, this.Activity, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("a_nk", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            // An empty default keeps a_nk non-null, so AddRow and ModifyRow always write a quoted
            // string and never NULL.
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Fills the worksheet data into the IPCC data table.
        /// </summary>
        /// <param name="ipccDataTable">The IPCC data table to fill.</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string sqlSelect = string.Empty;

            sqlSelect = string.Format(@"SELECT w.record_id, w.gas_id, w.application_type, w.activity, w.a_nk, w.documentation
                                      FROM worksheet_2G2c1 w 
                                     WHERE w.inventory_id = {0}
                                       AND w.ipcc_code = '{1}'",
                                       ShrItems.CurrentInventory.InventoryId.ToString(),
                                       ShrItems.IpccCategory.IpccCode);

            DbCommand selectCommand = CmdFactory.getDbCommand();
            selectCommand.CommandText = sqlSelect;
            ipccDataTable.Clear();
            // The table is cleared before reading, so repeated fills replace rows instead of
            // appending them.
            CmdExecutor.executeReader(selectCommand,
                data =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = data["record_id"];
                    row["gas_id"] = data["gas_id"];
                    row["app_type"] = data["application_type"];
                    row["activity"] = data["activity"];
                    row["a_nk"] = data["a_nk"];
                    row["documentation"] = data["documentation"];
                    ipccDataTable.Rows.Add(row);
                });

        }

        /// <summary>
        /// Adds a new IPCC data row to the database table.
        /// </summary>
        /// <param name="row">The data row to add to the database.</param>
        protected override void AddRow(DataRow row)
        {
            string strSql = string.Empty;
            DbCommand dbCommand = CmdFactory.getDbCommand();

            strSql = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, application_type, activity, a_nk, documentation) VALUES (";
            strSql = strSql + ShrItems.CurrentInventory.InventoryId + ", ";
            strSql = strSql + "'" + ShrItems.IpccCategory.IpccCode + "', ";
            strSql = strSql + row["gas_id"] + ", ";
            // A single quote is doubled so that it survives inside the SQL string literal.
            strSql = strSql + "'" + row["app_type"].ToString().Replace("'", "''") + "', ";
            if (row["activity"] == System.DBNull.Value)
            {
                strSql += "NULL, ";
            }
            else
            {
                // Invariant culture keeps the decimal separator a dot whatever the user locale is,
                // for example 12.5 and not 12,5.
                strSql = strSql + Utilities.ToCultureInvariantString(row["activity"]) + ", ";
            }
            strSql = strSql + "'" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            if (row["documentation"] == System.DBNull.Value)
            {
                strSql += "NULL)";
            }
            else
            {
                // Documentation replaces a single quote with a backtick instead of doubling it.
                // The stored text therefore differs from what was typed, while XML import keeps
                // quotes.
                strSql = strSql + "'" + row["documentation"].ToString().Replace("'", "`") + "')";
            }
            dbCommand.CommandText = strSql;
            CmdExecutor.executeNonQuery(dbCommand);

            //-- Assign database generated record ID to inserted row
            strSql = "SELECT @@Identity";
            dbCommand.CommandText = strSql;
            // The new key is written back so that later ModifyRow and DeleteRow calls can address
            // this row.
            row["record_id"] = (int)CmdExecutor.executeScalar(dbCommand);
        }

        /// <summary>
        /// Modifies an existing IPCC data row in the database table.
        /// </summary>
        /// <param name="row">The data row to modify in the database.</param>
        protected override void ModifyRow(DataRow row)
        {
            string strSql = string.Empty;
            DbCommand dbCommand = CmdFactory.getDbCommand();

            strSql = "UPDATE " + WorksheetName + " SET ";
            strSql = strSql + "gas_id = " + row["gas_id"].ToString() + ", ";
            strSql = strSql + "application_type = '" + row["app_type"].ToString().Replace("'", "''") + "', ";
            if (row["activity"] == System.DBNull.Value)
            {
                strSql += "activity = NULL, ";
            }
            else
            {
                strSql = strSql + "activity = " + Utilities.ToCultureInvariantString(row["activity"]) + ", ";
            }
            strSql = strSql + "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            if (row["documentation"] == System.DBNull.Value)
            {
                strSql += "documentation = NULL ";
            }
            else
            {
                strSql = strSql + "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
            }
            strSql = strSql + "WHERE record_id = " + row["record_id"].ToString();
            dbCommand.CommandText = strSql;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Deletes an existing IPCC data row in the database table.
        /// </summary>
        /// <param name="row">The data row to delete in the database.</param>
        protected override void DeleteRow(DataRow row)
        {
            string strSql = string.Empty;
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // A deleted row only exposes its values through the Original version. Reading the
            // current version would throw.
            strSql = "DELETE FROM " + WorksheetName + " WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            dbCommand.CommandText = strSql;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Removes all existing columns and adds fresh ones dependent on
        /// the data of the xml ipcc data blueprint.
        /// </summary>
        /// <param name="efTable">The IPCC emission factor table to initialize.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
        }


        /// <summary>
        /// Fills the emission factor table. This worksheet has no emission factors.
        /// </summary>
        /// <param name="efTable">The IPCC emission factor table to fill.</param>
        /// <param name="param">The parameters for filling the table.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // Nothing to do here.
        }

        /// <summary>
        /// Computes emissions for one IPCC worksheet.
        /// </summary>
        /// <param name="inventoryYear">The inventory year.</param>
        /// <param name="ipccCodeList">The IPCC code.</param>
        /// <param name="gasId">The gas ID.</param>
        /// <returns>The emissions computed for the IPCC worksheet.</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlSelect = string.Empty;
            Emission em = null;

            // The emissions are the activity itself, as this worksheet has no emission factor. A
            // NULL activity counts as 0 in the sum, and a_nk does not take part.
            sqlSelect = "SELECT SUM(IIF(IsNull(ws.activity), 0, ws.activity)) AS emissions, g_ass.em_unit_id, '' AS e_nk ";
            sqlSelect += "FROM (worksheet_2G2c1 ws INNER JOIN inventory i ON ws.inventory_id = i.inventory_id) ";
            // The join on ipcc_gas_ass supplies the emission unit and keeps only the gas and code
            // pairs assigned to this worksheet.
            sqlSelect += "INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id ";
            sqlSelect += string.Format("WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND ws.gas_id = {2} AND g_ass.worksheet = '{3}' ",
                inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, this.WorksheetName);
            sqlSelect += "GROUP BY g_ass.em_unit_id";
            cmd.CommandText = sqlSelect;
            // There is one reader row per emission unit, and each row's Emission is added onto the
            // running total. The first addition starts from null, so this relies on the Emission +
            // operator accepting a null left side.
            CmdExecutor.executeReader(cmd, data => em = em + new Emission(gasId, data));

            // With no matching rows, em stays null and a zero emission in Gg is returned, so
            // callers never get null.
            return em ?? new Emission(gasId, 0, "Gg");
        }

        /// <summary>
        /// Adds the emissions for this IPCC worksheet to the emissions of a datarow.
        /// </summary>
        /// <param name="row">the data row contain the emission data.</param>
        /// <param name="year">The year for which to get the data.</param>
        /// <param name="ipccAggList">A list of IPCC Codes of which data should be deducted.</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string strSql = "SELECT SUM(IIF(IsNull(ws.activity), 0, ws.activity)) AS sum_gas_em, g_ass.em_unit_id, g.gas_id, g.gas_group_id ";
            strSql += "FROM ((worksheet_2G2c1 ws INNER JOIN inventory i ON ws.inventory_id = i.inventory_id) ";
            strSql += "INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id) ";
            strSql += "INNER JOIN gas g ON g.gas_id = ws.gas_id ";
            strSql += string.Format("WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND g_ass.worksheet = '{2}' ",
                year.ToString(), IpccAggList.GetQueryFromIpccList(ipccAggList.IpccCodeList),
                WorksheetName);
            strSql += "GROUP BY g_ass.em_unit_id, g.gas_id, g.gas_group_id";
            cmd.CommandText = strSql;

            CmdExecutor.executeReader(cmd,
                rd =>
                {
                    // SUM over only NULL activities yields NULL, and such groups add nothing.
                    if (rd["sum_gas_em"] == DBNull.Value)
                    {
                        return;
                    }

                    string gasColumn = string.Empty;
                    bool hasGwp = true;

                    // Each reader row is one gas and emission unit, and the gas group picks the
                    // target column of the aggregate row. Only groups 5 (PFCs) and 7 (SF6) set a
                    // column; any other group leaves gasColumn empty, so the Contains check below
                    // drops the row.
                    switch ((short)rd["gas_group_id"])
                    {
                        case 5: // PFCs
                            // Under the 1996 mapping CF4 and C2F6 have their own columns and are
                            // stored in Gg of the gas itself, with no GWP. All other PFCs go to
                            // em_pfc_other and are converted to CO2 equivalent.
                            if (ipccAggList.Is96Mapping)
                            {
                                switch ((short)rd["gas_id"])
                                {
                                    case 61: // CF4
                                        gasColumn = "em_pfc_cf4";
                                        hasGwp = false;
                                        break;
                                    case 62: // C2F6
                                        gasColumn = "em_pfc_c2f6";
                                        hasGwp = false;
                                        break;
                                    default:
                                        gasColumn = "em_pfc_other";
                                        break;
                                }
                            }
                            else
                            {
                                gasColumn = "em_pfc";
                            }
                            break;
                        case 7: // SF6
                            gasColumn = "em_sf6";
                            // SF6 is added in Gg of gas under the 1996 mapping and in CO2
                            // equivalent otherwise.
                            hasGwp = !ipccAggList.Is96Mapping;
                            break;
                    }

                    // An aggregate row that lacks the chosen column (or gets an empty name from an
                    // unhandled gas group) gets nothing from this row. No fallback column is used
                    // here.
                    if (!row.Table.Columns.Contains(gasColumn))
                    {
                        return;
                    }

                    Emission gasEm = new Emission((short)rd["gas_id"], (double)rd["sum_gas_em"], (int)(short)rd["em_unit_id"]);
                    // Gases without a value in the current GWP set can't be converted. Outside the
                    // 1996 mapping they are added in Gg to em_ohg2 instead. Under the 1996 mapping
                    // they are dropped.
                    if (hasGwp)
                    {
                        if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                        {
                            // Adds to the value already in the cell because several worksheets and
                            // gases feed the same aggregate row. The cast assumes the cell already
                            // holds a double, not DBNull.
                            row[gasColumn] = (double)row[gasColumn] + gasEm.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
                        }
                        else if (!ipccAggList.Is96Mapping)
                        {
                            row["em_ohg2"] = (double)row["em_ohg2"] + gasEm.ToGg().Value;
                        }
                    }
                    else
                    {
                        row[gasColumn] = (double)row[gasColumn] + gasEm.ToGg().Value;
                    }
                });
        }


        /// <summary>
        /// Gets a list of all activities which belong to an activity group (IPCC code).
        /// </summary>
        /// <param name="inventoryYear">The inventory year.</param>
        /// <param name="ipccCode">The IPCC code.</param>
        /// <returns>The list of activities.</returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            string strSql = "SELECT ws.application_type AS description, ws.activity AS activity, ";
            strSql += "ipccws.activity_unit_id, ws.a_nk ";
            // This uses an implicit join. An ipcc_worksheet_ass row is needed to supply the
            // activity unit, and records of every inventory in that year are returned.
            strSql = strSql + "FROM " + this.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            strSql += "WHERE ";
            strSql += "ws.inventory_id = i.inventory_id AND ";
            strSql = strSql + "i.year = " + inventoryYear.ToString() + " AND ";
            strSql = strSql + "ipccws.worksheet = '" + this.WorksheetName + "' AND ";
            strSql += "ipccws.ipcc_code = ws.ipcc_code AND ";
            strSql = strSql + "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strSql;
            CmdExecutor.executeReader(cmd, data => actList.Add(new Activity(data)));
            return actList;
        }

        /// <summary>
        /// Fills ua data row with data for the processed category
        /// </summary>
        /// <param name="uaDataTable">The data table to fill.</param>
        /// <param name="yearBase">The base year.</param>
        /// <param name="yearT">The inventory year.</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            return;
        }


        /// <summary>
        /// Fills an xml element with all worksheet data for this worksheet.
        /// </summary>
        /// <param name="xmlRootElement">The xml element to fill.</param>
        /// <param name="ipccCode">The IPCC category which should be exported.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = @"http://www.w3.org/2001/XMLSchema-instance";

            string strSql = "SELECT gas_id, application_type, activity, a_nk, documentation ";
            strSql += "FROM worksheet_2G2c1 WHERE ";
            strSql = strSql + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSql = strSql + "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = strSql;
            CmdExecutor.executeReader(cmd,
                rd =>
                {
                    XmlElement xmlRecordElement;
                    XmlElement xmlElement;
                    XmlElement xmlDataElement;

                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G2c1");

                    // Add IPCC code
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    // Add gas ID
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    // Add application type
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("applicationType");
                    xmlDataElement.InnerText = rd["application_type"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    // Add activity, nil if DBNull
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activity");
                    if (rd["activity"] != System.DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["activity"]);
                    }
                    else
                    {
                        // A null value is written as xsi:nil="true", so import can tell NULL apart
                        // from an empty string.
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    // Add ad notation key
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    xmlDataElement.InnerText = rd["a_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    // Add documentation, nil if DBNull
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != System.DBNull.Value)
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
        /// Saves a xml element with all worksheet data for this worksheet.
        /// </summary>
        /// <param name="xmlRecord">The xml element which contains the data to save.</param>
        /// <param name="ipccList">The IPCC categories included in the target inventory.</param>
        /// <param name="handleIpccCode">A delegate method which handles the IPCC codes found in the XML so the inventory can add
        /// these codes to its inventories category list.</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;
            string ipccCode = string.Empty;
            string gasId = string.Empty;
            string applicationType = string.Empty;
            string activity = string.Empty;
            string aNotationKey = string.Empty;
            string documentation = string.Empty;
            int parsedGasId;
            double parsedActivity;

            // Get the IPCC code
            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();
            // Records whose category is not part of the target inventory are skipped, and the
            // caller is not notified.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            // The IPCC code is used in this inventory, so notify the caller
            // which needs to update its IPCC code list
            handleIpccCode(ipccCode);

            // Now get the rest of the data in order: gas ID, application type, activity, notation key and documentation
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("gasId");
            // A gas id that can't be parsed becomes NULL. Parsing it first also keeps raw XML text
            // out of the SQL.
            gasId = int.TryParse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedGasId)
                ? parsedGasId.ToString(CultureInfo.InvariantCulture)
                : "NULL";
            xmlRecord.ReadToFollowing("applicationType");
            applicationType = xmlRecord.ReadString().Replace("'", "''");
            xmlRecord.ReadToFollowing("activity");
            // The attribute is looked up by its prefixed name, so this depends on the file using
            // the xsi prefix for the schema-instance namespace.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                activity = "NULL";
            }
            else
            {
                // The "R" round-trip format keeps the full precision of the double. Text that
                // isn't a number is stored as NULL.
                activity = double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsedActivity)
                    ? parsedActivity.ToString("R", CultureInfo.InvariantCulture)
                    : "NULL";
            }
            xmlRecord.ReadToFollowing("adNotationKey");
            aNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Unlike ModifyRow, quotes in imported documentation are doubled and so keep their
                // original form.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Build and execute query
            strSql = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, application_type, activity, a_nk, documentation) VALUES (";
            strSql = strSql + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            strSql = strSql + ipccCode + ", " + gasId + ", '" + applicationType + "', " + activity + ", ";
            strSql = strSql + aNotationKey + ", " + documentation + ")";
            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);
        }


        #region Translations

        private string Legend
        {
            get { return string.Format("{0} ({1})", getText(463), getText(464)); }
        }

        private string Activity
        {
            get { return string.Format("{0} ({1})", getText(465), getText(158)); }
        }

        #endregion
    }
}
