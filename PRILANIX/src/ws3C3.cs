/*
 * Backs one worksheet's grid with the rows of a database table for the current inventory, country
 * and IPCC category (all read from ShrItems, which must be set before loading, saving or
 * exporting). InitializeIpccDataTable defines the grid columns and time-series parameters,
 * FillWorksheetData loads rows and resolves land-type names, and AddRow, ModifyRow and DeleteRow
 * write each grid edit back as a literal SQL statement keyed by record_id. The same rows can be
 * copied to another inventory, or exported to and re-imported from XML, with land-type ids
 * remapped on import through LandType.LandTypeImportIds. Emission results are sums of ef_value
 * times amount grouped by emission unit and notation key, and gas 1 results are multiplied by
 * 44/12.
 */
#region Using Statements

    using System;
    using System.Xml;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    using System.Collections;
    using System.Collections.Generic;

#endregion

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 3C3
    /// </summary>
    internal class ws3C3 : AWorksheetExt, ILandTypeActivities, ILandTypeEmissions
    {
        /// <summary>
        /// Names used both as DataTable column names and as field names read from database records
        /// by name, so each must match the spelling of the database column it reads.
        /// </summary>
        private const string RECORD_ID = "record_id";
        private const string COUNTRY_CODE = "country_code";
        private const string IPCC_CODE = "ipcc_code";
        private const string LAND_TYPE_ID = "land_type_id";
        private const string LAND_TYPE_NAME = "land_type_name";
        private const string GAS_ID = "gas_id";
        private const string CUSTOM_LAND_TYPE_ID = "custom_land_type_id";
        private const string CUSTOM_LAND_TYPE_NAME = "custom_land_type_name";
        private const string AMOUNT = "amount";
        private const string EF_VALUE = "ef_value";
        private const string Q_NK = "q_nk";
        private const string E_NK = "e_nk";
        private const string DOCUMENTATION = "documentation";
        /// <summary>
        /// Ratio of the molar mass of CO2 (44) to that of carbon (12); gas 1 results are multiplied
        /// by it, so 3 units from the query become 11.
        /// </summary>
        private const double C_TO_CO2_CONST = 44.0/12.0;
        /// <summary>
        /// Column names of the emission factor table, matching the fields selected from
        /// default_ef_3C3.
        /// </summary>
        private const string REMARK = "remark";
        private const string VALUE = "value";

        /// <summary>
        /// Both names go to the base class; WorksheetName is later used as the table name in
        /// INSERT, UPDATE and DELETE statements and as the worksheet key in the emission queries.
        /// </summary>
        public ws3C3(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// No worksheet data is prepared when an inventory is initialized.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {}

        /// <summary>
        /// No uncertainty activity data is prepared for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        { }

        /// <summary>
        /// No uncertainty emission factor data is prepared for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        { }


        /* ///////////////////////
         *  Copy section
         */

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Copies the source inventory's rows into the target in one INSERT ... SELECT: {0} is
            // the source id, {1} the target id written as a literal into every copied row, and {2}
            // the table inserted into. record_id is left out of both lists, so the copies get new
            // identity values, as AddRow relies on.
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string cmdTxt = string.Empty;

            cmdTxt = string.Format("INSERT INTO {2} (inventory_id, country_code, ipcc_code, land_type_id, custom_land_type_id,\r\n" +
                                   "                                                       gas_id, amount, q_nk, ef_value, e_nk, documentation)\r\n" +
                                   "                                      SELECT {1}, w.country_code, w.ipcc_code, w.land_type_id, w.custom_land_type_id, w.gas_id, \r\n" +
                                   "                                             w.amount, w.q_nk, w.ef_value, w.e_nk, w.documentation\r\n" +
                                   "                                      FROM worksheet_3C3 w                                          \r\n" +
                                   "                                      WHERE w.inventory_id = {0}",
                                   sourceInventory.InventoryId.ToString(), 
                                   targetInventory.InventoryId.ToString(),
                                   this.WorksheetName);
            dbCommand.CommandText = cmdTxt;
            CmdExecutor.executeNonQuery(dbCommand);
        }


        /* ///////////////////////
         *  Worksheet Panel section
         */


        /// <summary>
        /// Initializes the IPPC data table.
        /// </summary>
        /// <param name="ipccDataTable">The ipcc data table.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are dropped before the columns so the table is rebuilt from an empty schema
            // each time this runs.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            // Parameters is cleared so repeated calls do not append a second set; the indexes 0
            // and 1 used below assume this list holds only the two parameters added here.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            // The identifier column names "land_type" and "clt" are the keys
            // OnNewRowIdentifierCell compares against to fill each cell's text, so a rename here
            // must be made there as well.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_3C3", "land_type", this.LegendLandType, LAND_TYPE_ID) { Expression = "''" });
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_3C3", "clt", this.LegendSubcategories, CUSTOM_LAND_TYPE_ID) { Expression = "''", AllowCellMerging = false });



            DataColumn dataColumn = null;
            // Each column is built the same way: typed, added to the table, and left nullable
            // unless stated.
            dataColumn = new DataColumn(RECORD_ID, Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(COUNTRY_CODE, Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(IPCC_CODE, Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(GAS_ID, Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(LAND_TYPE_ID, Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(LAND_TYPE_NAME, Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // This is the only column that rejects null, so every row must carry a custom land
            // type id; fillLandTypeNameById converts it to int for each loaded row.
            dataColumn = new DataColumn(CUSTOM_LAND_TYPE_ID, Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(CUSTOM_LAND_TYPE_NAME, Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(AMOUNT, Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // The amount column becomes Parameters[0], an activity-data time series whose notation
            // key lives in the q_nk column.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, this.LegendAmount, ParameterType.ActivityData, Q_NK));

            dataColumn = new DataColumn(EF_VALUE, Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // The emission factor column becomes Parameters[1], with its notation key in e_nk.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, this.LegendEmissionFactor, ParameterType.EmissionFactor, E_NK));

            // Links the emission factor to the amount as its parent; this depends on the amount
            // being added first.
            this.Parameters[1].ParentParameter = this.Parameters[0];

            // Both notation key columns default to an empty string, so a new grid row holds ""
            // rather than null; AddRow and ModifyRow also pass "''" for these columns.
            dataColumn = new DataColumn(Q_NK, Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(E_NK, Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(DOCUMENTATION, Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Fills the two display-name columns from the row's land type and custom land type ids.
        /// The names are written only when the land type exists and lists a custom land type whose
        /// Id equals the row's id (the first match wins); otherwise both name columns are left
        /// unchanged.
        /// </summary>
        private void fillLandTypeNameById(DataRow row)
        {
            int ltId = Convert.ToInt32(row[LAND_TYPE_ID]);
            int cltId = Convert.ToInt32(row[CUSTOM_LAND_TYPE_ID]);
            
            LandType lt = Managers.MngLandType.GetItem(ltId);
            if(lt == null)
            {
                return;
            }

            ICustomLandType cLt = null;
            foreach (ICustomLandType lType in lt.ListCustomLandType)
            {
                if(lType.Id == cltId)
                {
                    cLt = lType;
                    break;
                }
            }
            if(cLt == null)
            {
                return;
            }
            // Both names are set together, so a row never shows a custom name without its land
            // type name.
            row[LAND_TYPE_NAME] = lt.ToString();
            row[CUSTOM_LAND_TYPE_NAME] = cLt.LandTypeCommonData.CustomName;
        }


        /// <summary>
        /// Fills the data of the table.
        /// </summary>
        /// <param name="ipccDataTable">The IPPC data table.</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string cmdTxt = string.Empty;
            // Loads the rows of the current inventory, IPCC category and country; the code strings
            // are quoted with EscapeQueryString so a single quote inside them cannot end the
            // literal early.
            cmdTxt = string.Format("SELECT w.record_id, w.country_code, w.ipcc_code, w.land_type_id, w.custom_land_type_id, w.gas_id, \r\n" +
                                   "                                           w.amount, w.q_nk, w.ef_value, w.e_nk, w.documentation\r\n" +
                                   "                                    FROM worksheet_3C3 w                         \r\n" +
                                   "                                    WHERE w.inventory_id = {0} \r\n" +
                                   "                                      AND w.ipcc_code = '{1}'\r\n" +
                                   "                                      AND w.country_code = '{2}'",
                                   ShrItems.CurrentInventory.InventoryId.ToString(),
                                   EscapeQueryString(Convert.ToString(ShrItems.IpccCategory.IpccCode)),
                                   EscapeQueryString(Convert.ToString(ShrItems.Country.Code)));

            DbCommand dbCommand = CmdFactory.getDbCommand();
            dbCommand.CommandText = cmdTxt;
            // Clearing first makes a reload replace the grid's rows instead of appending a second
            // copy.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(dbCommand, delegate (IDataRecord data)
                    {
                        // Each record becomes a new row, so rows arrive in whatever order the
                        // query returns them.
                        DataRow row = ipccDataTable.NewRow();
                        dbData2Row(data, row);
                        ipccDataTable.Rows.Add(row);
                    });
        }

        /// <summary>
        /// transforms database data to a row in the table
        /// </summary>
        /// <param name="source">The record source.</param>
        /// <param name="target">The data table row target.</param>
        private void dbData2Row(IDataRecord source, DataRow target)
        {
            // Copies the eleven selected fields by name; the land type and custom land type names
            // are not query fields and are derived afterwards.
            target[RECORD_ID] = source[RECORD_ID];
            target[COUNTRY_CODE] = source[COUNTRY_CODE];
            target[GAS_ID] = source[GAS_ID];
            target[IPCC_CODE] = source[IPCC_CODE];
            target[LAND_TYPE_ID] = source[LAND_TYPE_ID];
            target[CUSTOM_LAND_TYPE_ID] = source[CUSTOM_LAND_TYPE_ID];
            target[AMOUNT] = source[AMOUNT];
            target[Q_NK] = source[Q_NK];
            target[EF_VALUE] = source[EF_VALUE];
            target[E_NK] = source[E_NK];
            target[DOCUMENTATION] = source[DOCUMENTATION];

            // Must run after both id columns have been copied, since it reads them to look up the
            // names.
            fillLandTypeNameById(target);
        }



        /// <summary>
        /// Adds a new row into database.
        /// </summary>
        /// <param name="row">The row with data.</param>
        protected override void AddRow(DataRow row)
        {
            // Inserts one grid row. The inventory id comes from the current inventory, not from
            // the row, and the record_id generated by the database is written back into the row.
            string cmdTxt = string.Empty;

            DbCommand dbCommand = CmdFactory.getDbCommand();

            /* ////////////
             * Insert new 
             * record into DB
             */

            cmdTxt = "INSERT INTO " + this.WorksheetName + " (country_code, inventory_id, ipcc_code, land_type_id, custom_land_type_id, ";
            cmdTxt += "gas_id, amount, q_nk, ef_value, e_nk, documentation ) ";
            // Country code and documentation are formatted with "NULL" as the second argument, the
            // notation keys with "''", matching the empty-string defaults of those columns.
            cmdTxt += "VALUES (" + Utilities.FormatStringToQueryValue(row[COUNTRY_CODE], "NULL") + ", ";
            cmdTxt += ShrItems.CurrentInventory.InventoryId + ", ";
            // The IPCC code is always written as a quoted string, even when empty.
            cmdTxt += "'" + EscapeQueryString(Convert.ToString(row[IPCC_CODE])) + "', ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row[LAND_TYPE_ID]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row[CUSTOM_LAND_TYPE_ID]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row[GAS_ID]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row[AMOUNT]) + ", ";
            cmdTxt += Utilities.FormatStringToQueryValue(row[Q_NK], "''") + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row[EF_VALUE]) + ", ";
            cmdTxt += Utilities.FormatStringToQueryValue(row[E_NK], "''") + ", ";
            cmdTxt += Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL") + ")";

            dbCommand.CommandText = cmdTxt;
            CmdExecutor.executeNonQuery(dbCommand);

            // Reads the identity generated by the insert just run; storing it in the row is what
            // lets later ModifyRow and DeleteRow calls address this record, since both skip rows
            // whose record_id is null.
            cmdTxt = "SELECT @@Identity";
            dbCommand.CommandText = cmdTxt;
            row[RECORD_ID] = (int)CmdExecutor.executeScalar(dbCommand);
        }

        /// <summary>
        /// Modifies the row.
        /// </summary>
        /// <param name="row">The row with the data.</param>
        protected override void ModifyRow(DataRow row)
        {
            // A row with no record_id was never stored, so there is nothing to update.
            if (row[RECORD_ID] == DBNull.Value)
            {
                return;
            }

            string cmdTxt = string.Empty;
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // Only the land type ids, amount, emission factor, notation keys and documentation
            // change; country code, IPCC code and gas id keep their stored values.
            cmdTxt = "UPDATE " + this.WorksheetName + " SET ";
            cmdTxt += "land_type_id = " + Utilities.FormatNumberToQueryValue(row[LAND_TYPE_ID]) + ", ";
            cmdTxt += "custom_land_type_id = " + Utilities.FormatNumberToQueryValue(row[CUSTOM_LAND_TYPE_ID]) + ", ";
            cmdTxt += string.Format("amount = {0}, ", Utilities.FormatNumberToQueryValue(row[AMOUNT]));
            cmdTxt += string.Format("q_nk = {0}, ", Utilities.FormatStringToQueryValue(row[Q_NK], "''"));
            cmdTxt += string.Format("ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row[EF_VALUE]));
            cmdTxt += string.Format("e_nk = {0}, ", Utilities.FormatStringToQueryValue(row[E_NK], "''"));
            cmdTxt += string.Format("documentation = {0} ", Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL"));

            // record_id is an integer key written unquoted.
            cmdTxt += "WHERE record_id = " + row[RECORD_ID].ToString();
            dbCommand.CommandText = cmdTxt;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Deletes the row with the specified data.
        /// </summary>
        /// <param name="row">The data row.</param>
        protected override void DeleteRow(DataRow row)
        {
            // A deleted DataRow's current values cannot be read, so the key comes from the
            // Original version; a row never stored has a null original key and is skipped.
            if (row[RECORD_ID, DataRowVersion.Original] == DBNull.Value)
            {
                return;
            }

            string cmdTxt = string.Empty;
            DbCommand dbCommand = CmdFactory.getDbCommand();

            cmdTxt = "DELETE FROM " + this.WorksheetName + " ";
            // Deletes exactly one record, identified by its original key.
            cmdTxt += "WHERE record_id = " + row[RECORD_ID, DataRowVersion.Original].ToString();
            dbCommand.CommandText = cmdTxt;
            CmdExecutor.executeNonQuery(dbCommand);
        }


        /// <summary>
        /// Initializes the emission factor table.
        /// </summary>
        /// <param name="efTable">The emission factor table.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Rebuilds the emission factor table with the three columns that fillEFTable copies
            // from default_ef_3C3.
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn dataColumn = null;
            dataColumn = new DataColumn(GAS_ID, Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(VALUE, Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(REMARK, Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Fills the emission factor table.
        /// </summary>
        /// <param name="efTable">The IPPC emission factor table.</param>
        /// <param name="param">The varable params.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // Reads every row of default_ef_3C3 with no filter, so the table lists the default
            // factors for all gases.
            string cmdTxt = string.Empty;
            cmdTxt = string.Format("SELECT ef.gas_id, ef.value, ef.remark\r\n" +
                                   "                                    FROM default_ef_3C3 ef ");

            DbCommand dbCommand = CmdFactory.getDbCommand();
            dbCommand.CommandText = cmdTxt;
            // Cleared first so refilling replaces the previous factors.
            efTable.Clear();

            CmdExecutor.executeReader(dbCommand, delegate (IDataRecord data)
                    {
                        DataRow row = efTable.NewRow();

                        row[GAS_ID] = data[GAS_ID];
                        row[VALUE] = data[VALUE];
                        row[REMARK] = data[REMARK];

                        efTable.Rows.Add(row);
                    });
        }

        /// <summary>
        /// Compute the emission by gas and IPCC code list.
        /// </summary>
        /// <param name="inventoryYear">The inventory year.</param>
        /// <param name="ipccCodeList">The IPCC list.</param>
        /// <param name="gasId">The gas identifier.</param>
        /// <returns>Emission</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Sums emissions for one gas, one inventory year and a list of IPCC codes in the
            // current country; the join on ipcc_gas_ass supplies the emission unit and keeps only
            // pairs registered for this worksheet.
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string cmdTxt=string.Empty;
            Emission em = null;

            // IIF(IsNull(...)) turns a null factor or amount into 0, so such a row adds nothing
            // and a group whose values are all null sums to 0. Placeholders {3} and {4} are the
            // worksheet name and country, out of argument order. Example: rows (ef 0.5, amount 10)
            // and (ef 2, amount 3) with one unit and notation key give 11.
            cmdTxt = string.Format("SELECT SUM(IIF(IsNull(ws.ef_value), 0, ws.ef_value) * IIF(IsNull(ws.amount), 0, ws.amount)) AS emissions, \r\n" +
                                   "                                    g_ass.em_unit_id, ws.e_nk AS e_nk\r\n" +
                                   "                                    FROM ((worksheet_3C3 ws \r\n\t\t" +
                                   "                                   INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)\r\n\t\t" +
                                   "                                   INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)\r\n" +
                                   "                                    WHERE i.year = {0} \r\n" +
                                   "                                      AND ws.ipcc_code IN ({1}) \r\n" +
                                   "                                      AND ws.gas_id = {2} \r\n" +
                                   "                                      AND ws.country_code = '{4}'\r\n" +
                                   "                                      AND g_ass.worksheet = '{3}'\r\n" +
                                   "                                    GROUP BY g_ass.em_unit_id, ws.e_nk",
                                   inventoryYear,
                                   IpccAggList.GetQueryFromIpccList(ipccCodeList),
                                   gasId,
                                   this.WorksheetName,
                                   EscapeQueryString(Convert.ToString(ShrItems.Country.Code)));
            dbCommand.CommandText = cmdTxt;
            Emission tmpE = null;
            // The query returns one record per unit and notation key, and each is folded into em;
            // for gas 1 each record is scaled before it is added, so the example's 11 becomes
            // about 40.33.
            CmdExecutor.executeReader(dbCommand, delegate (IDataRecord data)
                    {
                        if (gasId == 1)
                        {
                            tmpE = new Emission(gasId, data);
                            tmpE.Value = tmpE.Value * C_TO_CO2_CONST; ;

                            em += tmpE;
                        }
                        else
                        {
                            em += new Emission(gasId, data);
                        }
                    }); 

            // When no record matches, em stays null and a zero emission in Gg is returned.
            return em ?? new Emission(gasId, 0.0, "Gg"); ;
        }

        /// <summary>
        /// Adds this worksheet's gas 1 emissions, converted to Gg, to the row's em_co2 value;
        /// row["em_co2"] must already hold a double, since the unboxing cast fails on DBNull.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Rows whose aggregation list carries a non-empty IpccCode96 get no contribution from
            // this worksheet.
            if (ipccAggList.IpccCode96 != "")
            {
                return;
            }

            double co2 = 0.0;

            co2 = this.ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;

            row["em_co2"] = (double)row["em_co2"] + co2;
        }

        /// <summary>
        /// Returns an empty list for any year and code; per-land-type activity is available through
        /// GetActivityList4LandType.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return (new List<Activity>());
        }

        /// <summary>
        /// Adds no rows to the uncertainty analysis table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Writes one record element per stored row for the current inventory, country and given
        /// IPCC code. SaveXmlRecord reads these elements back in this exact order with forward-only
        /// reads, so the order of the child elements must not change.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            // Namespace of the nil attribute that marks a null value; SaveXmlRecord checks it as
            // xsi:nil.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string SQL = "SELECT gas_id, land_type_id, custom_land_type_id, amount, ef_value, q_nk, e_nk, documentation ";
            SQL = SQL + "FROM worksheet_3C3 WHERE ";
            SQL = SQL + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            SQL = SQL + "country_code = '" + EscapeQueryString(Convert.ToString(ShrItems.Country.Code)) + "' AND ";
            SQL = SQL + "ipcc_code = '" + EscapeQueryString(ipccCode) + "'";
            
            dbCommand.CommandText = SQL;

            CmdExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
                {
                    XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3C3");

                    XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                    // Country and IPCC code come from the current selection and the argument, not
                    // from the stored row.
                    xmlDataElement.InnerText = ShrItems.Country.Code;
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd[GAS_ID].ToString();
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltId");
                    xmlDataElement.InnerText = rd[LAND_TYPE_ID].ToString();
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltId");
                    xmlDataElement.InnerText = rd[CUSTOM_LAND_TYPE_ID].ToString();
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(AMOUNT);
                    if (rd[AMOUNT] != DBNull.Value)
                    {
                        // Numbers are written culture-invariant so the import's invariant parse in
                        // ToQueryNumber reads them back; 1.5 is written as "1.5", never "1,5".
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[AMOUNT]);
                    }
                    else
                    {
                        // A null amount becomes an empty element marked nil, which the import
                        // turns back into NULL.
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                    if (rd[EF_VALUE] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[EF_VALUE]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    // Notation keys are written as plain text; a null key becomes an empty
                    // element, because DBNull converts to an empty string.
                    xmlDataElement.InnerText = rd[Q_NK].ToString();
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = rd[E_NK].ToString();
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(DOCUMENTATION);
                    if (rd[DOCUMENTATION] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = (string)rd[DOCUMENTATION];
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    // Each row is wrapped as record/worksheet3C3 and appended to the root in query
                    // order.
                    xmlRecordElement.AppendChild(xmlWorksheetElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                });

        }

        /// <summary>
        /// Reads one exported record and inserts it into the current inventory. Records whose IPCC
        /// code is not in ipccList are dropped before anything is written; for accepted ones
        /// handleIpccCode runs with the code before the remaining fields are read and the row is
        /// inserted.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // Every field is found with ReadToFollowing, which only moves forward, so the fields
            // must arrive in the order FillXmlWorksheetData writes them.
            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ltId");
            int ltId = Convert.ToInt32(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("cltId");
            string temp = xmlRecord.ReadString();
            int cltId = -1;
            // The check for -1 comes first so LandTypeImportIds is never indexed with -1.
            // Otherwise the exported custom id is translated to the local one: with ltId 2 and a
            // map for 2 of {5 → 12}, an exported 5 becomes 12, and an id absent from the map
            // becomes -1.
            if (ltId == -1 || !LandType.LandTypeImportIds[ltId].ContainsKey(Convert.ToInt32(temp)))
            {
                cltId = -1;
            }
            else
            {
                cltId = LandType.LandTypeImportIds[ltId][Convert.ToInt32(temp)];
            }

            xmlRecord.ReadToFollowing(AMOUNT);
            string amount;
            // A nil amount is written as the SQL literal NULL without reading the element's text.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                amount = "NULL";
            }
            else
            {
                // Text that does not parse as a number throws here, before any insert is made.
                amount = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("efValue");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = "NULL";
            }
            else
            {
                efValue = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are always stored as quoted strings, so an empty element gives '' and
            // never NULL.
            string adNotationKey = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string eNotationKey = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing(DOCUMENTATION);
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";
            }


            string SQL = "INSERT INTO worksheet_3C3 (inventory_id, country_code, ipcc_code, gas_id, land_type_id, custom_land_type_id, ";
            SQL += "amount, q_nk, ef_value, e_nk, ";
            SQL += "documentation) VALUES (";
            // The inventory id is the current one, while the country code comes from the record.
            SQL += ShrItems.CurrentInventory.InventoryId + ", '";
            SQL += EscapeQueryString(countryCode) + "', '";
            SQL += EscapeQueryString(ipccCode) + "', ";
            // The gas id is converted to an int here, so non-numeric text fails before the
            // statement runs.
            SQL += Convert.ToInt32(gasId, CultureInfo.InvariantCulture) + ", ";
            SQL += ltId + ", ";
            SQL += cltId + ", ";
            SQL += amount + ", ";
            SQL += adNotationKey + ", ";
            SQL += efValue + ", ";
            SQL += eNotationKey + ", ";
            SQL += documentation + ")";

            dbCommand.CommandText = SQL;
            CmdExecutor.executeNonQuery( dbCommand );
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal: it's becomes
        /// it''s. Null gives an empty string.
        /// </summary>
        private static string EscapeQueryString(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses with the invariant culture, allowing a sign, decimal point and exponent, and
        /// writes the double back in round-trip form with a '.' decimal point: "2.50" becomes "2.5"
        /// and "1e3" becomes "1000".
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Deletes an inventory's rows for one IPCC code, matching the country set in
        /// LandType.LandTypeImportCountryCode rather than the current country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string SQL = string.Empty;
            SQL = "DELETE FROM worksheet_3C3 WHERE ";
            SQL = SQL + "country_code = '" + EscapeQueryString(Convert.ToString(LandType.LandTypeImportCountryCode)) + "' AND ";
            SQL = SQL + "inventory_id = " + inventoryId.ToString() + " AND ";
            SQL = SQL + "ipcc_code = '" + EscapeQueryString(ipccCode) + "'";
            dbCommand.CommandText = SQL;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Caption of the land type identifier parameter, read from getText.
        /// </summary>
        private string LegendLandType
        {
            get { return getText(834); }
        }

        /// <summary>
        /// Caption of the custom land type identifier parameter.
        /// </summary>
        private string LegendSubcategories
        {
            get { return getText(666); }
        }

        /// <summary>
        /// Caption of the amount parameter, built from two text entries as "first (second)".
        /// </summary>
        private string LegendAmount
        {
            get { return string.Format("{0} ({1})", getText(898), getText(824)); }
        }

        /// <summary>
        /// Caption of the emission factor parameter, in the same "first (second)" form.
        /// </summary>
        private string LegendEmissionFactor
        {
            get { return string.Format("{0} ({1})", getText(220), getText(899)); }
        }


        /// <summary>
        /// Sets the text of an identifier cell, choosing the case by the db column names registered
        /// in InitializeIpccDataTable.
        /// </summary>
        protected override void OnNewRowIdentifierCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            if (tsCell.Parameter.DbColumnName == "land_type")
            {
                // A land type id of -1 marks a total row and shows "(Total)"; any other id is
                // looked up through the land type manager and shows its Type.
                if ((int)rd[LAND_TYPE_ID] == -1)
                {
                    tsCell.Value = "(Total)";
                }
                else
                {
                    tsCell.Value = Managers.MngLandType.GetItem((int)rd[LAND_TYPE_ID]).Type;
                }
            }
            if (tsCell.Parameter.DbColumnName == "clt")
            {
                // The custom land type cell also shows "(Total)" when either id is -1; otherwise
                // its custom name is looked up from the land type and the custom id.
                if ((int)rd[CUSTOM_LAND_TYPE_ID] == -1 || (int)rd[LAND_TYPE_ID] == -1)
                {
                    tsCell.Value = "(Total)";
                }
                else
                {
                    tsCell.Value = Managers.MngLandType.GetItem((int)rd[LAND_TYPE_ID]).GetCustomLandType((int)rd[CUSTOM_LAND_TYPE_ID]).LandTypeCommonData.CustomName;
                }
                
            }
        }

        #region ILandTypeEmissions Members

            /// <summary>
            /// Same sum as ComputeEmissions with an added land_type_id filter ({5}), so the result
            /// covers every custom land type under that land type; gas 1 is scaled by 44/12 in the
            /// same way.
            /// </summary>
            public Emission ComputeEmissions4LandType(short inventoryYear, ArrayList ipccCodeList, short gasId, int landTypeId)
            {
                DbCommand dbCommand = CmdFactory.getDbCommand();
                string cmdTxt = string.Empty;
                Emission em = null;

                cmdTxt = string.Format("SELECT SUM(IIF(IsNull(ws.ef_value), 0, ws.ef_value) * IIF(IsNull(ws.amount), 0, ws.amount)) AS emissions, \r\n" +
                                       "                                    g_ass.em_unit_id, ws.e_nk AS e_nk\r\n" +
                                       "                                    FROM ((worksheet_3C3 ws \r\n\t\t" +
                                       "                                   INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)\r\n\t\t" +
                                       "                                   INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)\r\n" +
                                       "                                    WHERE i.year = {0} \r\n" +
                                       "                                      AND ws.ipcc_code IN ({1}) \r\n" +
                                       "                                      AND ws.gas_id = {2} \r\n" +
                                       "                                      AND ws.country_code = '{4}'\r\n" +
                                       "                                      AND g_ass.worksheet = '{3}'\r\n" +
                                       "                                      AND ws.land_type_id = {5}\r\n" +
                                       "                                    GROUP BY g_ass.em_unit_id, ws.e_nk",
                                       inventoryYear,
                                       IpccAggList.GetQueryFromIpccList(ipccCodeList),
                                       gasId,
                                       this.WorksheetName,
                                       EscapeQueryString(Convert.ToString(ShrItems.Country.Code)),
                                       landTypeId);
                dbCommand.CommandText = cmdTxt;
                Emission tmpE = null;
                CmdExecutor.executeReader(dbCommand, delegate(IDataRecord data)
                        {
                            if (gasId == 1)
                            {
                                tmpE = new Emission(gasId, data);
                                tmpE.Value = tmpE.Value * C_TO_CO2_CONST; ;

                                em += tmpE;
                            }
                            else
                            {
                                em += new Emission(gasId, data);
                            }
                        });
                // With no matching record, a zero emission in Gg is returned.
                return em ?? new Emission(gasId, 0.0, "Gg");
            }

        #endregion




        #region ILandTypeActivities Members

            /// <summary>
            /// Sums the amounts of one land type for one IPCC code, year and country, joining
            /// ipcc_worksheet_ass for the activity unit of this worksheet.
            /// </summary>
            public IList<Activity> GetActivityList4LandType(short inventoryYear, string ipccCode, int landTypeId)
            {
                DbCommand dbCommand = CmdFactory.getDbCommand();
                string cmdTxt = string.Empty;
                List<Activity> actList = new List<Activity>();

                // Grouping by q_nk and unit yields one Activity per notation key; for example
                // amounts 4 and null under an empty key give 4, and a row under another key forms
                // a second Activity. The description is always NULL.
                cmdTxt = string.Format("SELECT NULL AS description, w.q_nk AS a_nk, SUM (IIF(ISNULL(w.amount), 0, w.amount)) AS activity, \r\n" +
                                       "                                           ipcc_ws_ass.activity_unit_id\r\n" +
                                       "                                    FROM (({2} w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)\r\n" +
                                       "                                          INNER JOIN inventory i ON w.inventory_id = i.inventory_id)\r\n" +
                                       "                                    WHERE i.year = {0} \r\n" +
                                       "                                      AND w.ipcc_code = '{1}' \r\n" +
                                       "                                      AND w.country_code = '{4}' \r\n" +
                                       "                                      AND w.land_type_id = {3}\r\n" +
                                       "                                      AND ipcc_ws_ass.worksheet = '{2}'\r\n" +
                                       "                                    GROUP BY NULL, w.q_nk, ipcc_ws_ass.activity_unit_id",
                                       inventoryYear,
                                       EscapeQueryString(ipccCode),
                                       this.WorksheetName,
                                       landTypeId,
                                       EscapeQueryString(Convert.ToString(ShrItems.Country.Code))); 
                dbCommand.CommandText = cmdTxt;
                CmdExecutor.executeReader(dbCommand, delegate(IDataRecord data)
                        {
                            // Each grouped record becomes one Activity, in query order.
                            actList.Add(new Activity(data));
                        });
                return (actList);
            }
        #endregion
    }
}
