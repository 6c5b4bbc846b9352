/*
 * Backs a worksheet whose rows pair an amount with an emission factor per lime type, land type and
 * custom land type, and keeps them in the worksheet_3C2 database table. InitializeIpccDataTable
 * defines the grid's columns and row identifiers, FillWorksheetData loads rows for the current
 * inventory, IPCC code and country, and AddRow, ModifyRow and DeleteRow write edits back, keyed on
 * record_id. ComputeEmissions and ComputeEmissions4LandType sum factor times amount per unit and
 * notation key, and for CO2 scale each sum by 44/12. FillXmlWorksheetData exports rows as XML
 * elements, and SaveXmlRecord reads them back in the same element order. All queries bind values
 * to positional "?" placeholders, so parameters must be added in placeholder order.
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
	/// Background code for worksheet 3C2 (Liming)
	/// </summary>
	class ws3C2 : AWorksheetExt, ILandTypeActivities, ILandTypeEmissions
    {
        /// <summary>
        /// Column names shared by the grid DataTable, the data readers and the SQL text; dbData2Row
        /// copies reader fields under these names, so each must equal the database column name.
        /// </summary>
        private const string RECORD_ID           = "record_id";
        private const string COUNTRY_CODE        = "country_code";
        private const string IPCC_CODE           = "ipcc_code";
        private const string LAND_TYPE_ID        = "land_type_id";
        private const string LAND_TYPE_NAME      = "land_type_name";
        private const string GAS_ID              = "gas_id";
        private const string CUSTOM_LAND_TYPE_ID = "custom_land_type_id";
        private const string CUSTOM_LAND_TYPE_NAME = "custom_land_type_name";
        private const string LIME_TYPE           = "lime_type";
        private const string LIME_TYPE_DISPLAY   = "lime_type_display";
        private const string AMOUNT              = "amount";
        private const string EF_VALUE            = "ef_value";
        /// <summary>
        /// The q_nk and e_nk values sit beside amount and ef_value; they are exported to XML as
        /// adNotationKey and emNotationKey, and in the grid they default to an empty string.
        /// </summary>
        private const string Q_NK                = "q_nk";
        private const string E_NK                = "e_nk";
        private const string DOCUMENTATION       = "documentation"; 

        /// <summary>
        /// Turns a carbon mass into a CO2 mass: 12 units of carbon times 44/12 give 44 units of
        /// CO2. The emission queries apply it to CO2 sums only.
        /// </summary>
        private const double C_TO_CO2_CONST = 44d / 12d;

        /// <summary>
        /// Column names used only by the default emission factor table built in InitializeEFTable
        /// and filled in fillEFTable.
        /// </summary>
        private const string REMARK = "remark";
        private const string VALUE = "value";

		public ws3C2(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // no inventory specific worksheet data               
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // no inventory specific uncertainty activity data       
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // no inventory specific uncertainty EF data       
        }
                        
        /// <summary>
        /// Copies every worksheet_3C2 row of the source inventory, across all countries and IPCC
        /// codes, into the target inventory in one INSERT ... SELECT; record_id is left out of the
        /// column list, so the copies receive new keys.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            string sqlString = string.Empty;

            // Format arguments: {0} is the source inventory id in the WHERE clause, {1} is the
            // target id written as the new inventory_id, {2} is the table to insert into.
            sqlString = string.Format(@"INSERT INTO {2} (inventory_id, country_code, ipcc_code, land_type_id, custom_land_type_id,
                                                       lime_type, gas_id, amount, q_nk, ef_value, e_nk, documentation)
                                      SELECT {1}, w.country_code, w.ipcc_code, w.land_type_id, w.custom_land_type_id, lime_type, 
                                             w.gas_id, w.amount, w.q_nk, w.ef_value, w.e_nk, w.documentation
                                      FROM worksheet_3C2 w                                          
                                      WHERE w.inventory_id = {0}", sourceInventory.InventoryId.ToString(), targetInventory.InventoryId.ToString(), WorksheetName);

            dbCommand.CommandText = sqlString;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch, clearing rows, columns and both parameter lists
        /// so that a repeated call does not add duplicate columns or parameters.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // TABLE STRUCTURE
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn dc = null;

            // Three row identifier parameters give each grid row its key, land type, then custom
            // land type, then lime type; OnNewRowIdentifierCell fills the first two cells by
            // matching the DbColumnName values "land_type" and "clt".
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            Parameters.Clear();
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_3C2", "land_type", LegendLandType, LAND_TYPE_ID)
                                                                  { Expression = "''" }); // using EXPRESSION to hide the dependancy on @DbColumnName param and group rows by LAND_TYPE_ID
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string,int>("worksheet_3C2", "clt", LegendSubcategories, CUSTOM_LAND_TYPE_ID)
                                                                  { Expression = "''", AllowCellMerging = false } ); // using EXPRESSION to hide the dependancy on @DbColumnName param and group rows by CUSTOM_LAND_TYPE_ID
            // Lime type is the only identifier bound straight to its own column, with no
            // expression; merging of its cells is off, as for the custom land type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>("worksheet_3C2", LIME_TYPE, LegendLimeType, LIME_TYPE)
                                                                  { AllowCellMerging = false });            

            // No database default is assumed: new grid rows have no record_id until AddRow stores
            // the identity value, and ModifyRow and DeleteRow skip rows whose record_id is null.
            dc = new DataColumn(RECORD_ID, System.Type.GetType("System.Int32"));
            dc.AllowDBNull = true; /* always NEW ROWS */
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn(COUNTRY_CODE, System.Type.GetType("System.String"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn(IPCC_CODE, System.Type.GetType("System.String"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);            

            dc = new DataColumn(GAS_ID, System.Type.GetType("System.Int32"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            // Lime type and custom land type id reject nulls, so a row must have both before it
            // can be added; fillLandTypeNameById converts both land type ids with Convert.ToInt32
            // as well.
            dc = new DataColumn(LIME_TYPE, System.Type.GetType("System.String"));
            dc.AllowDBNull = false;
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn(LAND_TYPE_ID, System.Type.GetType("System.Int32"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            // The two name columns have no database counterpart; fillLandTypeNameById fills them
            // from the land type manager after each load.
            dc = new DataColumn(LAND_TYPE_NAME, System.Type.GetType("System.String"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn(CUSTOM_LAND_TYPE_ID, System.Type.GetType("System.Int32"));
            dc.AllowDBNull = false;
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn(CUSTOM_LAND_TYPE_NAME, System.Type.GetType("System.String"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
                           

            dc = new DataColumn(AMOUNT, System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            // Parameters was cleared above, so the amount parameter added here is Parameters[0];
            // the emission factor parameter below names it as its parent, and this order must be
            // kept.
            Parameters.Add(new TimeseriesParameter<double?, int>(dc, LegendAmount, ParameterType.ActivityData, Q_NK));

            dc = new DataColumn(EF_VALUE, System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            // Each value parameter is paired with the notation-key column passed last: amount with
            // q_nk and emission factor with e_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(dc, LegendEmissionFactor, ParameterType.EmissionFactor, E_NK) { ParentParameter = Parameters[0] });
	

            dc = new DataColumn(Q_NK, System.Type.GetType("System.String"));
            dc.AllowDBNull = true;
            // An empty-string default means new rows never carry null notation keys.
            dc.DefaultValue = "";
            ipccDataTable.Columns.Add(dc);                                   

            dc = new DataColumn(E_NK, System.Type.GetType("System.String"));
            dc.AllowDBNull = true;
            dc.DefaultValue = "";
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn(DOCUMENTATION, System.Type.GetType("System.String"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
        }

        /// <summary>
        /// Looks the row's land type up by id, then scans its custom land types for the first one
        /// whose Id matches. If either is not found, it returns early and leaves both name columns
        /// as they were, null on a fresh row. Both id cells must be non-null, since Convert.ToInt32
        /// on DBNull throws.
        /// </summary>
        private void fillLandTypeNameById(DataRow row)
        {

            int id_lt  = Convert.ToInt32(row[LAND_TYPE_ID]);
            int id_clt = Convert.ToInt32(row[CUSTOM_LAND_TYPE_ID]);

            LandType lt = Managers.MngLandType.GetItem(id_lt);
            if (lt == null)
                return;
                
            ICustomLandType clt = null;
            foreach (ICustomLandType item in lt.ListCustomLandType)
            {
                if (item.Id == id_clt) 
                {
                    clt = item;
                    break;
                }
            }
            if (clt == null)
                return;


            // Both names are written only after both lookups succeed, so a row never gets a land
            // type name without a custom land type name.
            row[LAND_TYPE_NAME] = lt.ToString();
            row[CUSTOM_LAND_TYPE_NAME] = clt.LandTypeCommonData.CustomName;
        }
        /// <summary>
        /// Reloads the grid with the current inventory's rows for the selected IPCC category and
        /// country; the table is cleared first, so rows are replaced, not appended.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string sqlString = string.Empty;                       
                        
            sqlString = string.Format(@"SELECT w.record_id, w.country_code, w.ipcc_code, w.land_type_id, w.custom_land_type_id, w.lime_type, 
                                           w.gas_id, w.amount, w.q_nk, w.ef_value, w.e_nk, w.documentation
                                    FROM worksheet_3C2 w                         
                                    WHERE w.inventory_id = {0} 
                                      AND w.ipcc_code = ?
                                      AND w.country_code = ?", ShrItems.CurrentInventory.InventoryId.ToString());

            DbCommand dbCommand  = CmdFactory.getDbCommand();
            dbCommand.CommandText = sqlString;
            // The placeholders are ipcc_code first, then country_code, so the IPCC code parameter
            // must be added before the country code.
            addParameter(dbCommand, ShrItems.IpccCategory.IpccCode);
            addParameter(dbCommand, ShrItems.Country.Code);
                        

            ipccDataTable.Clear();
            // The delegate runs once per result row; each row is built with NewRow, filled by
            // dbData2Row and then added to the table.
            CmdExecutor.executeReader(dbCommand, delegate(IDataRecord data)
            {
                DataRow newRow = ipccDataTable.NewRow();
                dbData2Row(data, newRow);
                ipccDataTable.Rows.Add(newRow);
            });            
        }

        /// <summary>
        /// Copies each stored column by its shared name, then resolves display names, so the reader
        /// must return every column the SELECT in FillWorksheetData lists.
        /// </summary>
        private void dbData2Row(IDataRecord source, DataRow target)
        {
            target[RECORD_ID] = source[RECORD_ID];
            target[COUNTRY_CODE] = source[COUNTRY_CODE];                        
            target[GAS_ID] = source[GAS_ID];
            target[IPCC_CODE] = source[IPCC_CODE];
            target[LIME_TYPE] = source[LIME_TYPE];            
            target[LAND_TYPE_ID] = source[LAND_TYPE_ID];
            target[CUSTOM_LAND_TYPE_ID] = source[CUSTOM_LAND_TYPE_ID];
            target[AMOUNT] = source[AMOUNT];
            target[Q_NK] = source[Q_NK];
            target[EF_VALUE] = source[EF_VALUE];
            target[E_NK] = source[E_NK];
            target[DOCUMENTATION] = source[DOCUMENTATION];
            fillLandTypeNameById(target);            
        }        

        /// <summary>
        /// Inserts one grid row for the current inventory, then reads back the generated key into
        /// the row's record_id so later ModifyRow and DeleteRow calls, which key on record_id, can
        /// find the record.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string sqlString = string.Empty;                        

            DbCommand dbCommand = CmdFactory.getDbCommand();
                        
            // ADD new item
            sqlString = "INSERT INTO " + WorksheetName + " (country_code, inventory_id, ipcc_code, land_type_id, custom_land_type_id, ";
            sqlString += "lime_type, gas_id, amount, q_nk, ef_value, e_nk, documentation ) ";
            sqlString += "VALUES (" + Utilities.FormatStringToQueryValue(row[COUNTRY_CODE], "NULL") + ", ";
            sqlString += ShrItems.CurrentInventory.InventoryId + ", ";
            // The IPCC code is the only bound value in this INSERT; the single parameter added
            // below fills this placeholder.
            sqlString += "?, ";
            sqlString += Utilities.FormatNumberToQueryValue(row[LAND_TYPE_ID]) + ", ";
            sqlString += Utilities.FormatNumberToQueryValue(row[CUSTOM_LAND_TYPE_ID]) + ", ";
            sqlString += Utilities.FormatStringToQueryValue(row[LIME_TYPE], "NULL") + ", ";
            sqlString += Utilities.FormatNumberToQueryValue(row[GAS_ID]) + ", ";            
            sqlString += Utilities.FormatNumberToQueryValue(row[AMOUNT]) + ", ";
            sqlString += Utilities.FormatStringToQueryValue(row[Q_NK], "''") + ", ";
            sqlString += Utilities.FormatNumberToQueryValue(row[EF_VALUE]) + ", ";
            sqlString += Utilities.FormatStringToQueryValue(row[E_NK], "''") + ", ";
            sqlString += Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL") + ")";
                                   
            
            dbCommand.CommandText = sqlString;
            addParameter(dbCommand, row[IPCC_CODE].ToString());
            CmdExecutor.executeNonQuery(dbCommand);

            // retrieve the record_id of the inserted row
            sqlString = "SELECT @@Identity";           
            // The identity query has no placeholders, so the IPCC code parameter is removed before
            // the command is reused.
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = sqlString;
            // The scalar is unboxed straight to int, so the identity value must come back as a
            // 32-bit integer.
            row[RECORD_ID] = (int)CmdExecutor.executeScalar(dbCommand);
        }

        /// <summary>
        /// Updates the editable columns of a stored record; country, IPCC code and gas id are not
        /// touched. A row without record_id has never been stored, so it is skipped.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            if (row[RECORD_ID] == DBNull.Value)
                return;

            string sqlString = string.Empty;

            DbCommand dbCommand = CmdFactory.getDbCommand();

            sqlString = "UPDATE " + WorksheetName + " SET ";
            sqlString += "lime_type = " + Utilities.FormatStringToQueryValue(row[LIME_TYPE], "''") + ", ";
            sqlString += "land_type_id = " + Utilities.FormatNumberToQueryValue(row[LAND_TYPE_ID]) + ", ";
            sqlString += "custom_land_type_id = " + Utilities.FormatNumberToQueryValue(row[CUSTOM_LAND_TYPE_ID]) + ", ";
            sqlString += string.Format("amount = {0}, ", Utilities.FormatNumberToQueryValue(row[AMOUNT]));            
            sqlString += string.Format("q_nk = {0}, ", Utilities.FormatStringToQueryValue(row[Q_NK], "''"));
            sqlString += string.Format("ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row[EF_VALUE]));                       
            sqlString += string.Format("e_nk = {0}, ", Utilities.FormatStringToQueryValue(row[E_NK], "''"));            
            sqlString += string.Format("documentation = {0} ", Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL"));
            // The key is read from the row's current values; record_id is not among the updated
            // columns, so it stays the same.
            sqlString += "WHERE record_id = " + row[RECORD_ID].ToString();
                       
            dbCommand.CommandText = sqlString;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Deleted DataRows throw when their current values are read, so record_id is taken from
        /// the Original version; rows that were added and deleted before any save have no original
        /// record_id and are skipped.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {                        
            if (row[RECORD_ID, DataRowVersion.Original] == DBNull.Value)
                return;

            string sqlString = string.Empty;
                        
            DbCommand dbCommand = CmdFactory.getDbCommand();
                        
            sqlString = "DELETE FROM " + WorksheetName + " ";            
            sqlString += "WHERE record_id = " + row[RECORD_ID, DataRowVersion.Original].ToString();          
            
            dbCommand.CommandText = sqlString;
            CmdExecutor.executeNonQuery(dbCommand);
        }        
        
        #region fill in the default table

        /// <summary>
        /// Gives the default emission factor table four nullable columns: gas id, lime type, factor
        /// value and remark.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
		{			
			// TABLE STRUCTURE
			efTable.Clear();
			efTable.Columns.Clear();

			DataColumn dc = null;
            
			dc = new DataColumn(GAS_ID, System.Type.GetType("System.Int32"));
			dc.AllowDBNull = true;			
			efTable.Columns.Add(dc);

			dc = new DataColumn(LIME_TYPE, System.Type.GetType("System.String"));
			dc.AllowDBNull = true;			
			efTable.Columns.Add(dc);			

			dc = new DataColumn(VALUE, System.Type.GetType("System.Double"));
			dc.AllowDBNull = true;			
			efTable.Columns.Add(dc);		

			dc = new DataColumn(REMARK, System.Type.GetType("System.String"));
			dc.AllowDBNull = true;			
			efTable.Columns.Add(dc);						
		}        
        
        /// <summary>
        /// Loads every row of default_ef_3C2 into the factor table; the CrateEFParams argument is
        /// not used, so the result does not depend on inventory, country or category.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            string sqlString = string.Empty;                        
            
            // The format string has no placeholders, so the empty argument array leaves the text
            // unchanged.
            sqlString = string.Format(@"SELECT ef.gas_id, ef.lime_type, ef.value, ef.remark
                                    FROM default_ef_3C2 ef ", new object[0]);
                        

            DbCommand dbCommand = CmdFactory.getDbCommand();
            dbCommand.CommandText = sqlString;

            efTable.Clear();  
              
            CmdExecutor.executeReader(dbCommand, delegate(IDataRecord data)
            {
                DataRow row = efTable.NewRow(); 
                row[GAS_ID] = data[GAS_ID];               
                row[LIME_TYPE] = data[LIME_TYPE];
                row[VALUE] = data[VALUE];                                                                
                row[REMARK] = data[REMARK];
                efTable.Rows.Add(row);
            });

        }
		#endregion

		/// <summary>
		/// Sums factor times amount over the worksheet rows of the given year, IPCC codes, gas and
		/// current country, treating null factors or amounts as 0. Grouping by emission unit and
		/// e_nk yields one result row per combination, and each becomes an Emission folded into em
		/// through Emission's + operator, starting from null.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
            DbCommand dbCmd = CmdFactory.getDbCommand();
			string sqlString = string.Empty;
            Emission em = null;
                                    
            sqlString = string.Format(@"SELECT SUM(IIF(IsNull(ws.ef_value), 0, ws.ef_value) * IIF(IsNull(ws.amount), 0, ws.amount)) AS emissions, 
                                    g_ass.em_unit_id, ws.e_nk AS e_nk
                                    FROM ((worksheet_3C2 ws 
		                                   INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
		                                   INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                    WHERE i.year = {0} 
                                      AND ws.ipcc_code IN ({1}) 
                                      AND ws.gas_id = {2} 
                                      AND ws.country_code = ?
                                      AND g_ass.worksheet = '{3}'
                                    GROUP BY g_ass.em_unit_id, ws.e_nk", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName);
            dbCmd.CommandText = sqlString;
            addParameter(dbCmd, ShrItems.Country.Code);

            Emission tmpE = null;
            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data)
            {                
                // For CO2 each group's sum is scaled from carbon to CO2: 1000 t lime at a factor
                // of 0.12 gives 120 t C, and 120 * 44/12 gives 440 t CO2. Other gases keep the raw
                // sum.
                if (gasId == (short)IpccGasEmissions.Enum.CO2)
                {
                    tmpE = new Emission(gasId, data);
                    tmpE.Value *= C_TO_CO2_CONST;
                    em = em + tmpE;
                }
                else
                {
                    em = em + new Emission(gasId, data);
                }               
            });

            // With no matching rows em stays null and a zero emission in Gg is returned instead,
            // so callers always get an object.
            return em ?? new Emission(gasId, 0, "Gg"); 
		}

        /// <summary>
        /// Adds this worksheet's CO2 total, converted to Gg, to the row's em_co2 cell; that cell
        /// must already hold a double, because the cast fails on DBNull.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            double value = 0;

            //-----------------
            //LIMING
            //-----------------
            value = ComputeEmissions(year, ipccAggList.IpccCodeList, (short)IpccGasEmissions.Enum.CO2).ToGg().Value;
            row["em_co2"] = (double)row["em_co2"] + value;
        }

        /// <summary>
        /// The general activity list is always empty; per-land-type activity comes from
        /// GetActivityList4LandType.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        /// <summary>
        /// Nothing is added to the uncertainty table for this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {                        
        }

        /// <summary>
        /// Writes one record element, wrapping a worksheet3C2 element, per stored row of the
        /// current inventory, current country and given IPCC code. Child elements come in a fixed
        /// order that SaveXmlRecord reads forward in, so an element can't be moved or renamed here
        /// alone.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
                       
            string sql = "SELECT gas_id, lime_type, land_type_id, custom_land_type_id, amount, ef_value, q_nk, e_nk, documentation ";
            sql += "FROM worksheet_3C2 WHERE ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "country_code = ? AND ";
            sql += "ipcc_code = ?";

            dbCommand.CommandText = sql;
            // Placeholder order here is country_code, then ipcc_code, which is the reverse of
            // FillWorksheetData.
            addParameter(dbCommand, ShrItems.Country.Code);
            addParameter(dbCommand, ipccCode);
            CmdExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
            {
                // record XML element node
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3C2");

                // create data XML nodes
                // and append them to the record node
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                // Country and IPCC code come from the current context, not the database row; they
                // match the row anyway because the query filters on them.
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode; 
                xmlElement.AppendChild(xmlDataElement);


                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd[GAS_ID].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltId");
                xmlDataElement.InnerText = rd[LAND_TYPE_ID].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltId");
                xmlDataElement.InnerText = rd[CUSTOM_LAND_TYPE_ID].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("limeType");
                xmlDataElement.InnerText = rd[LIME_TYPE].ToString();
                xmlElement.AppendChild(xmlDataElement);
             
                // Null amount, factor and documentation are written as empty elements with a nil
                // attribute in the XML Schema instance namespace, so import can tell a null from a
                // value; numbers are written culture-invariant for InvariantCulture parsing on
                // import.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(AMOUNT);
                if (rd[AMOUNT] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[AMOUNT]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }                
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                if (rd[EF_VALUE] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[EF_VALUE]);
                }                
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are written with ToString, so a null key becomes an empty element
                // with no nil flag.
                xmlDataElement.InnerText = rd[Q_NK].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd[E_NK].ToString();
                xmlElement.AppendChild(xmlDataElement);
                

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(DOCUMENTATION);
                if (rd[DOCUMENTATION] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd[DOCUMENTATION];
                }                
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);

                // add the complete record node to the worksheet node
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Rebuilds one exported record and inserts it into the current inventory. ReadToFollowing
        /// only moves forward, so the elements must be read in the order FillXmlWorksheetData wrote
        /// them; a missing element would make later reads find the wrong node.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records whose IPCC code is not in the import list are skipped before handleIpccCode
            // is called, so the callback only sees codes that get imported.
            if (!ipccList.Contains(ipccCode))
                return;

            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            string GasId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ltId");
            int id_lt = Convert.ToInt32(xmlRecord.ReadString());
            
            xmlRecord.ReadToFollowing("cltId");
            string id_clt = xmlRecord.ReadString();
            // The exported custom land type id is mapped to its imported id through
            // LandType.LandTypeImportIds for the record's land type. When the land type id is -1,
            // or the map has no entry, -1 is stored instead.
            int id_clt_import = -1;
            if((id_lt != -1) && (LandType.LandTypeImportIds[id_lt].ContainsKey(Convert.ToInt32(id_clt)))) {
                id_clt_import = LandType.LandTypeImportIds[id_lt][Convert.ToInt32(id_clt)];
            }

            xmlRecord.ReadToFollowing("limeType");
            string limeType = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing(AMOUNT);
            object amount;
            // A nil flag yields DBNull, stored as SQL NULL; otherwise the text is parsed with
            // InvariantCulture, matching the export, so "0.12" reads the same under any locale.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                amount = DBNull.Value;
            else
                amount = Convert.ToDouble(xmlRecord.ReadString(), CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("efValue");
            object efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                efValue = DBNull.Value;
            else
                efValue = Convert.ToDouble(xmlRecord.ReadString(), CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("adNotationKey");
            string qnk = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("emNotationKey");
            string enk = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing(DOCUMENTATION);
            object documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = DBNull.Value;
            else
                documentation = xmlRecord.ReadString();
            
            // 3. SET THE SQL STRING TO INSERT RECORD
            string sql = "INSERT INTO worksheet_3C2 (inventory_id, country_code, ipcc_code, gas_id, lime_type, land_type_id, custom_land_type_id, ";
            sql += "amount, q_nk, ef_value, e_nk, ";
            sql += "documentation) VALUES (";
            // Inventory, land type and mapped custom land type ids are put in the SQL text; the
            // nine other values are bound to the "?" placeholders in column order.
            sql += ShrItems.CurrentInventory.InventoryId + ", ?, ?, ?, ?, ";
            sql += id_lt + ", ";
            sql += id_clt_import + ", ";  
            sql += "?, ?, ?, ?, ?)";
         
            dbCommand.CommandText = sql;
            // These calls follow the placeholder order exactly: country, IPCC code, gas id, lime
            // type, amount, q_nk, ef_value, e_nk, documentation.
            addParameter(dbCommand, countryCode);
            addParameter(dbCommand, ipccCode);
            addParameter(dbCommand, Convert.ToInt32(GasId));
            addParameter(dbCommand, limeType);
            addParameter(dbCommand, amount);
            addParameter(dbCommand, qnk);
            addParameter(dbCommand, efValue);
            addParameter(dbCommand, enk);
            addParameter(dbCommand, documentation);

            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Creates an unnamed parameter bound to the value; with "?" placeholders parameters are
        /// matched by position, so the order of calls decides which placeholder each fills.
        /// </summary>
        private static void addParameter(DbCommand dbCommand, object value)
        {
            DbParameter parameter = dbCommand.CreateParameter();
            parameter.Value = value;
            dbCommand.Parameters.Add(parameter);
        }

        /// <summary>
        /// Deletes the worksheet rows of the given inventory and IPCC code for the country in
        /// LandType.LandTypeImportCountryCode, not for the current country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string sqlString = string.Empty;
            
            sqlString = "DELETE FROM worksheet_3C2 WHERE ";
            sqlString += "country_code = ? AND ";
            sqlString += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = ?";
                                    
            dbCommand.CommandText = sqlString;
            addParameter(dbCommand, LandType.LandTypeImportCountryCode);
            addParameter(dbCommand, ipccCode);
            CmdExecutor.executeNonQuery(dbCommand);
        }        

        /// <summary>
        /// Sets the display value of a new land type or custom land type identifier cell from the
        /// record's ids. A land type id with no match shows "(Total)" in both cells, and the custom
        /// land type is looked up only when the land type exists.
        /// </summary>
        protected override void OnNewRowIdentifierCell(ITimeseriesCell tsCell, System.Data.IDataRecord rd)
        {
            // Both ids are unboxed with a direct int cast, so the record must carry non-null
            // 32-bit integers in these columns.
            LandType lt = Managers.MngLandType.GetItem((int)rd[LAND_TYPE_ID]);
            ICustomLandType clt=null;
            if(lt != null) {
                clt = lt.GetCustomLandType((int)rd[CUSTOM_LAND_TYPE_ID]);
            }            

            // Land Type
            if (tsCell.Parameter.DbColumnName == "land_type")
            {
                if (lt != null)
                    tsCell.Value = lt.Type;
                else
                    tsCell.Value = "(Total)";
            }

            // Custom land type
            if (tsCell.Parameter.DbColumnName == "clt")
            {
                if (clt != null)
                    tsCell.Value = clt.LandTypeCommonData.CustomName;
                else
                    tsCell.Value = "(Total)";
            }           

        }

        #region nasty interal LandType specifics

        /// <summary>
        /// Same sum and CO2 scaling as ComputeEmissions, with rows further limited to one land type
        /// id; with no match it returns a zero emission in Gg.
        /// </summary>
        public Emission ComputeEmissions4LandType(short inventoryYear, ArrayList ipccCodeList, short gasId, int landTypeId)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;
            Emission em = null;

            sqlString = string.Format(@"SELECT SUM(IIF(IsNull(ws.ef_value), 0, ws.ef_value) * IIF(IsNull(ws.amount), 0, ws.amount)) AS emissions, 
                                                g_ass.em_unit_id, ws.e_nk AS e_nk
                                                FROM ((worksheet_3C2 ws 
            		                                   INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
            		                                   INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                                WHERE i.year = {0} 
                                                  AND ws.ipcc_code IN ({1}) 
                                                  AND ws.gas_id = {2} 
                                                  AND ws.country_code = ?
                                                  AND g_ass.worksheet = '{3}'
                                                  AND ws.land_type_id = {4}
                                                GROUP BY g_ass.em_unit_id, ws.e_nk", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName, landTypeId);
            dbCmd.CommandText = sqlString;
            addParameter(dbCmd, ShrItems.Country.Code);

            Emission tmpE = null;
            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data)
            {
                if (gasId == (short)IpccGasEmissions.Enum.CO2)
                {
                    tmpE = new Emission(gasId, data);
                    tmpE.Value *= C_TO_CO2_CONST;
                    em = em + tmpE;
                }
                else
                {
                    em = em + new Emission(gasId, data);
                }
            });

            return em ?? new Emission(gasId, 0, "Gg");
        }        

        /// <summary>
        /// Returns one Activity per lime type, q_nk and activity unit within the given year, IPCC
        /// code, current country and land type; null amounts count as 0 in each sum.
        /// </summary>
        public IList<Activity> GetActivityList4LandType(short inventoryYear, string ipccCode, int landTypeId) 
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;
            List<Activity> actList = new List<Activity>();            

            // Format arguments: {0} is the year, {1} the land type id and {2} the worksheet table
            // name, used both as the table and as the filter on ipcc_worksheet_ass.
            sqlString = string.Format(@"SELECT w.lime_type AS description, w.q_nk AS a_nk, SUM (IIF(ISNULL(w.amount), 0, w.amount)) AS activity, 
                                                       ipcc_ws_ass.activity_unit_id
                                                FROM (({2} w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
                                                      INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                                WHERE i.year = {0} 
                                                  AND w.ipcc_code = ? 
                                                  AND w.country_code = ? 
                                                  AND w.land_type_id = {1}
                                                  AND ipcc_ws_ass.worksheet = '{2}'
                                                GROUP BY w.lime_type, w.q_nk, ipcc_ws_ass.activity_unit_id", inventoryYear, landTypeId, WorksheetName);
            dbCmd.CommandText = sqlString;
            // Placeholder order here is ipcc_code, then country_code.
            addParameter(dbCmd, ipccCode);
            addParameter(dbCmd, ShrItems.Country.Code);


            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        #endregion                

        #region legend support 

        private string LegendLimeType
        {
            get { return this.getText((int)TextId.limeType); }
        }

        private string LegendLandType
        {
            get { return getText((int)TextId.landType); }
        }

        private string LegendSubcategories
        {
            get { return getText((int)TextId.subcategories); }
        }
      
        /// <summary>
        /// Amount and factor legends show the label text followed by the unit text in parentheses;
        /// the amount unit is tonnes of lime and the factor unit tonnes of carbon, matching the
        /// 44/12 scaling to CO2.
        /// </summary>
        private string LegendAmount
        {
            get { return string.Format("{0} ({1})", getText((int)TextId.value), getText((int)TextId.unit_t_lime)); }
        }

        private string LegendEmissionFactor
        {
            get { return string.Format("{0} ({1})", getText((int)TextId.emissionFactor), getText((int)TextId.unit_t_c)); }
        }
        
        #endregion
    }
}
