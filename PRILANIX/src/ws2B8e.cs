using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace PRILANIX
{
	/// <summary>
	/// Class encapsulates the behavior and data of Worksheet 2B8e.
	/// </summary>
    class ws2B8e : AWorksheet
    {
        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="worksheetName">name of the Worksheet</param>
        /// <param name="xmlElementName">name of the XML element the worksheet is linked to</param>
        public ws2B8e(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) { }


        /// <summary>
		/// Initializes the Worksheet data.
		/// Note: ws2B8e does not have separate worksheet-level data; therefore this function is empty.
		/// </summary>
		/// <param name="inventory">Inventory instance to initialize with</param>
		protected override void InitializeInventoryWorksheetData(Inventory inventory) { }

        /// <summary>
        /// Initializes the activity data uncertainty of the worksheet with default bounds of -10% and +10%.
        /// </summary>
        /// <param name="inventory">Inventory instance to initialize with</param>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
			// prepare the insert statement for ActivityData
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string sqlString = string.Empty;

			sqlString = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
			// The IPCC code is fixed here, while AddRow takes it from ShrItems.IpccCategory. The
			// bounds are -10 and +10 percent.
			sqlString += inventory.InventoryId.ToString() + ", '2.B.8.e', '" + this.WorksheetName + "', -10, 10)";

			// execute the insert statement
			dbCommand.CommandText = sqlString;
			CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Initializes the Worksheet Emission Factor Uncertainty Data.
        /// Note: ws2B8e does not have such data; therefore this function is empty.
        /// </summary>
        /// <param name="inventory">Inventory instance to initialize with</param>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

		/// <summary>
		/// Copies Worksheet Activity and Emission Data for the given Inventory.
		/// </summary>
		/// <param name="sourceInventory">Source Inventory</param>
		/// <param name="targetInventory">Target Inventory</param>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string sqlString = string.Empty;

			sqlString = "INSERT INTO worksheet_2B8e (inventory_id, ipcc_code, gas_id, proc_type, produced, ";
			sqlString += "ef_value, a_nk, e_nk, documentation) ";
			// The target inventory id is substituted as a literal, and record_id is not in the
			// column list. Only the data columns are duplicated from the source inventory.
			sqlString += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, ";
			sqlString += "gas_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
			sqlString += "FROM worksheet_2B8e WHERE ";
			sqlString += "inventory_id = " + sourceInventory.InventoryId.ToString();

			dbCommand.CommandText = sqlString;
			CmdExecutor.executeNonQuery(dbCommand);
		}

        /// <summary>
        /// Prepares the worksheet IpccDataTable of the Core GUI for this worksheet.
        /// </summary>
        /// <param name="ipccDataTable">IpccDataTable to prepare</param>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows and columns are both removed so the schema is rebuilt from scratch on every
            // call.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();


            DataColumn dc = null;


            // The row identifier and parameter lists are recreated each time the table is
            // initialized, matching the fresh column set.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, Int16>("worksheet_2B8e", "gas_id", "Gas", "gas_id"));
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<String, String>("worksheet_2B8e", "proc_type", ProcessType, "proc_type", false));

            this.Parameters.Clear();
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8e", "produced", Produced, ParameterType.ActivityData, "a_nk"));
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8e", "ef_value", EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // The index-based parent link depends on the order of the two Add calls above.
            // Swapping them changes which parameter becomes the parent.
            this.Parameters[1].ParentParameter = this.Parameters[0];

            // record_id column
            dc = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            // proc_type column
            dc = new DataColumn("proc_type", System.Type.GetType("System.String"));
            dc.AllowDBNull = false;
            ipccDataTable.Columns.Add(dc);

            // produced column
            dc = new DataColumn("produced", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            // emission_factor column
            dc = new DataColumn("emission_factor", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

			// documentation column
			dc = new DataColumn("documentation", System.Type.GetType("System.String"));
			dc.AllowDBNull = true;
			ipccDataTable.Columns.Add(dc);

            // a_nk column
            dc = new DataColumn("a_nk", System.Type.GetType("System.String"));
            dc.AllowDBNull = false;
            dc.DefaultValue = "";			// default value, whenever a_nk is touched it must have a value
            ipccDataTable.Columns.Add(dc);

            // e_nk column
            dc = new DataColumn("e_nk", System.Type.GetType("System.String"));
            dc.AllowDBNull = false;
            dc.DefaultValue = "";			// default value, whenever e_nk is touched it must have a value
            ipccDataTable.Columns.Add(dc);
        }



        /// <summary>
		/// Fills the worksheet IpccDataTable with data from the Compilation Core Database according to the
        /// current Inventory and Gas.
		/// </summary>
		/// <param name="ipccDataTable">IpccDataTable to fill</param>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string sqlString = "";

			// Existing rows are cleared so that a reload replaces the grid contents instead of
			// appending to them.
			ipccDataTable.Clear();

			try
			{
				// fill the table with proper data from the database
				sqlString = "SELECT record_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
			    sqlString += "FROM worksheet_2B8e WHERE ";			    
				sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				// Only the current inventory and gas are loaded. Rows of every ipcc_code under
				// this worksheet table are included.
				sqlString += "gas_id = " + ShrItems.Gas.Id;

				dbCommand.CommandText = sqlString;
				CmdExecutor.executeReader(dbCommand, rd =>
				{
					DataRow dr = ipccDataTable.NewRow();
					// record_id is carried in the grid so that later edits and deletes can address
					// the database row.
					dr["record_id"] = rd["record_id"];					
					dr["proc_type"] = rd["proc_type"];
					dr["produced"] = rd["produced"];
					dr["emission_factor"] = rd["ef_value"];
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
        /// Adds a new row to the database.
        /// </summary>
        /// <param name="row">DataRow of the IpccDataTable</param>
		protected override void AddRow(DataRow row)
        {
			string sqlString = "";
			DbCommand dbCommand = CmdFactory.getDbCommand();

			sqlString = "INSERT INTO worksheet_2B8e (inventory_id, ipcc_code, gas_id, proc_type, ";
			sqlString += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
			sqlString += ShrItems.CurrentInventory.InventoryId + ", ";
			sqlString += "'" + ShrItems.IpccCategory.IpccCode + "', ";
			sqlString += ShrItems.Gas.Id + ", ";

			if (row["proc_type"] == DBNull.Value)
				sqlString += "NULL, ";
			else
				sqlString += "'" + row["proc_type"].ToString().Replace("'", "`") + "', ";

			if (row["produced"] == DBNull.Value)
				sqlString += "NULL, ";
			else
				sqlString += Utilities.ToCultureInvariantString(row["produced"]) + ", ";

			if (row["emission_factor"] == DBNull.Value)
				sqlString += "NULL, ";
			else
				sqlString += Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";

			// a_nk and e_nk never produce NULL. Their columns disallow DBNull and default to an
			// empty string, so they are always written as quoted strings.
			sqlString += "'" + row["a_nk"].ToString().Replace("'", "`") + "', ";
			sqlString += "'" + row["e_nk"].ToString().Replace("'", "`") + "', ";

			if (row["documentation"] == DBNull.Value)
				sqlString += "NULL)";
			else
				sqlString += "'" + row["documentation"].ToString().Replace("'", "`") + "')";

			dbCommand.CommandText = sqlString;
			CmdExecutor.executeNonQuery(dbCommand);

			// retrieve the record_id value
			sqlString = "SELECT MAX(record_id) FROM " + this.WorksheetName;
			dbCommand.CommandText = sqlString;
			// Relies on the row just inserted having the highest record_id in the table. The id is
			// written back into the DataRow so that ModifyRow and DeleteRow can address the record
			// later.
			row["record_id"] = (Int32)CmdExecutor.executeScalar(dbCommand);
		}

        /// <summary>
        /// Modifies an existing row within the database.
        /// </summary>
        /// <param name="row">DataRow of the IpccDataTable</param>
		protected override void ModifyRow(DataRow row)
		{
			string sqlString = "";
			DbCommand dbCommand = CmdFactory.getDbCommand();

			// prepare the update statement
			sqlString = "UPDATE worksheet_2B8e SET ";

			if (row["proc_type"] == DBNull.Value)
				sqlString += "proc_type = NULL, ";
			else
				sqlString += "proc_type = '" + row["proc_type"].ToString().Replace("'", "`") + "', ";

			if (row["produced"] == DBNull.Value)
				sqlString += "produced = NULL, ";
			else
				sqlString += "produced = " + Utilities.ToCultureInvariantString(row["produced"]) + ", ";

			if (row["emission_factor"] == DBNull.Value)
				sqlString += "ef_value = NULL, ";
			else
				sqlString += "ef_value = " + Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";

			sqlString += "a_nk = '" + row["a_nk"].ToString().Replace("'", "`") + "', ";
			sqlString += "e_nk = '" + row["e_nk"].ToString().Replace("'", "`") + "', ";

			if (row["documentation"] == DBNull.Value)
				sqlString += "documentation = NULL ";
			else
				sqlString += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";

			// The key comes from the current row version. Modified rows keep record_id unchanged,
			// so this still matches the stored record.
			sqlString += "WHERE record_id = " + row["record_id"].ToString();

			// execute the update statement
			dbCommand.CommandText = sqlString;
			CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Deletes an existing row from the database.
        /// </summary>
        /// <param name="row">DataRow of the IpccDataTable</param>
		protected override void DeleteRow(DataRow row)
		{
			string sqlString = "";
			DbCommand dbCommand = CmdFactory.getDbCommand();

			// prepare and execute the delete statement
			sqlString = "DELETE FROM " + this.WorksheetName + " WHERE ";
			// Deleted DataRows throw when their current values are read, so the record_id is taken
			// from the Original version, which still holds the key the row was loaded or inserted
			// with.
			sqlString += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

			dbCommand.CommandText = sqlString;
			CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
		/// Prepares the IpccEfTable.
		/// </summary>
		/// <param name="efTable">IpccEfTable to prepare</param>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			efTable.Clear();
			efTable.Columns.Clear();

			DataColumn dc = null;

			dc = new DataColumn("process", System.Type.GetType("System.String"));
			dc.Caption = "Process Configuration";
			dc.ReadOnly = true;
			efTable.Columns.Add(dc);

			dc = new DataColumn("ef_value", System.Type.GetType("System.Double"));
			dc.Caption = "Emission Factor\n\r" + "(tonne CO2/tonne acrylonitrile)";			
			dc.ReadOnly = true;
			efTable.Columns.Add(dc);
		}

		/// <summary>
		/// Fills the IpccEfTable with data from the Compilation Core Database.
		/// </summary>
		/// <param name="efTable">IpccEfTable to fill</param>
		/// <param name="param">CrateEFParams instance to retrieve data from</param>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();

			try
			{
				efTable.Clear();

				string sqlString = "SELECT process, ef_value ";
				sqlString += "FROM default_ef_2B8e ";
				// Ordering by ef_id keeps the default factors in a stable display order.
				sqlString += "WHERE gas_id = " + param.GasId.ToString() + " ";
				sqlString += "ORDER BY ef_id";

				dbCommand.CommandText = sqlString;
				CmdExecutor.executeReader(dbCommand, rd =>
				{
					DataRow dr = efTable.NewRow();
					dr["process"] = rd["process"];
					dr["ef_value"] = rd["ef_value"];					
					efTable.Rows.Add(dr);
				});
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Computes the Emissions for a given Gas id as the sum of the ipcc_code in ipccCodeList.
		/// </summary>
		/// <param name="inventoryYear">Inventory Year</param>
		/// <param name="ipccCodeList">IpccCode List</param>
		/// <param name="gasId">Gas Id</param>
		/// <returns>Emissions</returns>
		public override Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string sqlString = "";
			try
			{
				// Rows where produced or ef_value is NULL give a NULL product, and SUM ignores it.
				// Rows of 100 × 1.5 and 200 × 2.0 sum to 550, expressed in that group's
				// em_unit_id.
				sqlString = "SELECT SUM(a.produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
				sqlString += "FROM ((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
				sqlString += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
				sqlString += "c.worksheet = '" + this.WorksheetName + "' AND ";
				sqlString += "b.[year] = " + inventoryYear.ToString() + " AND ";
				sqlString += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
				sqlString += "a.gas_id = " + gasId.ToString() + " ";
				// Grouping by unit and emission notation key gives one row per combination. Each
				// row becomes an Emission, and these are added together below.
				sqlString += "GROUP BY c.em_unit_id, a.e_nk";

				dbCommand.CommandText = sqlString;
				Emission em = null;

				CmdExecutor.executeReader(dbCommand, rd =>
				{
					em += new Emission(gasId, rd);                    
				});

				// When the query returns no rows, a zero emission in Gg is returned, so callers
				// always receive an Emission.
				return em ?? new Emission(gasId, 0, "Gg");
            }
            catch (Exception e)
            {
                throw e;
            }
		}

        /// <summary>
        /// Provides a list of "activities"/ "process types" that can be used for Interpolation and Extrapolation.
        /// </summary>
        /// <param name="inventoryYear">The Inventory year to retrieve data from.</param>
        /// <param name="ipccCode">The IPCC to retrieve data from.</param>
        /// <returns></returns>
        public override IList<Activity> GetActivityList(Int16 inventoryYear, String ipccCode)
        {            
            DbCommand dbCommand = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            // proc_type serves as the activity description and produced as the activity value.
            string sqlString = "SELECT ws.proc_type AS description, ws.produced AS activity, ";
            sqlString += "ipccws.activity_unit_id, ws.a_nk ";
            sqlString += "FROM " + this.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            sqlString += "WHERE ";
            sqlString += "ws.inventory_id = i.inventory_id AND ";
            sqlString += "i.year = " + inventoryYear.ToString() + " AND ";
            sqlString += "ipccws.worksheet = '" + this.WorksheetName + "' AND ";
            sqlString += "ipccws.ipcc_code = ws.ipcc_code AND ";
            // No gas filter is applied, so activities of every gas for that year and code are
            // returned.
            sqlString += "ws.ipcc_code = '" + ipccCode + "'";

            dbCommand.CommandText = sqlString;
            CmdExecutor.executeReader(dbCommand, data =>
            {
                actList.Add(new Activity(data));
            });
            return actList;
        }

        /// <summary>
        /// Fills an XML DOM element with the worksheet's input data.
        /// </summary>
        /// <param name="xmlRootElement">XML DOM root element to fill</param>
        /// <param name="ipccCode">IPCC Code to filter on</param>
        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
			System.Xml.XmlElement xmlRecordElement;
			System.Xml.XmlElement xmlWorksheetElement;
			System.Xml.XmlElement xmlDataElement;
			DbCommand dbCommand = CmdFactory.getDbCommand();

			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

			// retrieve the records           
			string sqlString = "SELECT gas_id, proc_type, produced, ef_value, a_nk, e_nk, documentation ";
			sqlString += "FROM worksheet_2B8e WHERE ";
			sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			sqlString += "ipcc_code = '" + ipccCode + "'";

			dbCommand.CommandText = sqlString;
			CmdExecutor.executeReader(dbCommand, rd =>
			{
				xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
				xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B8e");

				// ipccCode
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				// The code comes from the parameter, because the query above already filters on
				// it.
				xmlDataElement.InnerText = ipccCode;
				xmlWorksheetElement.AppendChild(xmlDataElement);

				// gasId
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
				xmlDataElement.InnerText = rd["gas_id"].ToString();
				xmlWorksheetElement.AppendChild(xmlDataElement);

				// processType
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("processType");
				if (rd["proc_type"] != DBNull.Value)
					xmlDataElement.InnerText = rd["proc_type"].ToString().Replace("'", "`");
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlWorksheetElement.AppendChild(xmlDataElement);

				// produced
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
				if (rd["produced"] != DBNull.Value)
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlWorksheetElement.AppendChild(xmlDataElement);

				// emissionFactor
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
				if (rd["ef_value"] != DBNull.Value)
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlWorksheetElement.AppendChild(xmlDataElement);

				// adNotationKey
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
				xmlDataElement.InnerText = rd["a_nk"].ToString();
				xmlWorksheetElement.AppendChild(xmlDataElement);

				// emNotationKey
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
				xmlDataElement.InnerText = rd["e_nk"].ToString();
				xmlWorksheetElement.AppendChild(xmlDataElement);
				
				// documentation
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if (rd["documentation"] != DBNull.Value)
					xmlDataElement.InnerText = (string)rd["documentation"];
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlWorksheetElement.AppendChild(xmlDataElement);

				xmlRecordElement.AppendChild(xmlWorksheetElement);
				xmlRootElement.AppendChild(xmlRecordElement);
			});
		}

        /// <summary>
        /// Saves a <see cref="System.Xml.XmlReader">XML record</see> to the database.
        /// </summary>
        /// <param name="xmlRecord">XML record to save</param>
        /// <param name="ipccList">A List of IPCC Codes for validation</param>
        /// <param name="handleIpccCode">Action delegate invoked when IPCC code is being processed.</param>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();

			// filter on the IPCC Code in the list
			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();
			// Records whose code is not in the list are dropped without any insert, and
			// handleIpccCode is called only for accepted codes.
			if (!ipccList.Contains(ipccCode))
				return;

			// process the IPCC Code
			handleIpccCode(ipccCode);

			// quotate
			ipccCode = "'" + ipccCode.Replace("'", "`") + "'";

			// parse data
			xmlRecord.ReadToFollowing("gasId");
			// An unparsable gasId is turned into the literal NULL rather than raising an error.
			string gasId = ToSqlNumber(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("processType");
			string processType;
			// Only the literal attribute name xsi:nil with value "true" marks a NULL. Any other
			// value is read as element text.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				processType = "NULL";
			else
				processType = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";
			
			xmlRecord.ReadToFollowing("produced");
			string produced;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				produced = "NULL";
			else
				produced = ToSqlNumber(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("emissionFactor");
			string emissionFactor;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				emissionFactor = "NULL";
			else
				emissionFactor = ToSqlNumber(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("adNotationKey");
			// Notation keys are always quoted, and an empty element is stored as an empty string.
			string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

			xmlRecord.ReadToFollowing("emNotationKey");
			string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

			xmlRecord.ReadToFollowing("documentation");
			string documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				documentation = "NULL";
			else
				documentation = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

			// insert the record
			string sqlString = "INSERT INTO worksheet_2B8e (inventory_id, ipcc_code, gas_id, ";
			sqlString += "proc_type, produced, ef_value, a_nk, e_nk, documentation) VALUES (";
			sqlString += ShrItems.CurrentInventory.InventoryId + ", ";
			// Every value here is already an SQL literal: quoted text, a number, or NULL.
			sqlString += ipccCode + ", " + gasId + ", " + processType + ", " + produced + ", ";
			sqlString += emissionFactor + ", " + adNotationKey + ", " + emNotationKey + ", ";
			sqlString += documentation + ")";
            
			dbCommand.CommandText = sqlString;
			CmdExecutor.executeNonQuery(dbCommand);
		}

        /// <summary>
        /// Returns the value if it is a culture invariant number, otherwise NULL.
        /// </summary>
        /// <param name="value">Value read from the XML record</param>
        /// <returns>SQL literal</returns>
        private static string ToSqlNumber(string value)
        {
            double number;
            // The trimmed input text is returned as it was, not the parsed double. For example, "
            // 12.5 " becomes 12.5 and "1e3" passes as 1e3. Invariant culture with
            // NumberStyles.Float rejects "1,5" and "1,000", and null or unparsable text becomes
            // NULL.
            if (value != null && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return value.Trim();
            return "NULL";
        }
		
        /// <summary>
        /// Adds the emissions from the worksheet to an aggregation row.
        /// </summary>
        /// <param name="row">The aggregation row</param>
        /// <param name="year">The year being considered</param>
        /// <param name="ipccAggList">A list of IPCC codes</param>
		public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
		{
			// Each gas result is converted to Gg before it is added. The existing em_co2 and
			// em_ch4 cells must already hold doubles, because the cast fails on DBNull.
			row["em_co2"] = (double)row["em_co2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
			row["em_ch4"] = (double)row["em_ch4"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
		}

        /// <summary>
        /// Adds the uncertainty data from the worksheet to a data table for further analysis.
        /// Note: ws2B8e does not add uncertainty data; therefore this function is empty.
        /// </summary>
        /// <param name="uaDataTable">Uncertainty Analysis DataTable</param>
        /// <param name="yearBase">Base year</param>
        /// <param name="yearT">Year being considered currently</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT) { }
        

        #region diverses

        string ProcessType { get { return String.Format("{0}", getText(273)); } }
        string Produced { get { return String.Format("{0} ({1})", getText(295), getText(158)); } }
        string EmissionFactor { get { return String.Format("{0} ({1} or kg CH4/{2})", getText(220), getText(160), getText(296)); } }
        #endregion

    }
}
