/*
 * Stores activity, carbon content and ODU factor for IPCC categories 2.D.1 and 2.D.2 in the
 * worksheet_2D table, per inventory and gas, and turns them into CO2 emissions. Grid editing
 * starts with InitializeIpccDataTable, which defines the columns. FillWorksheetData then loads the
 * rows for the current inventory, category and gas held in ShrItems. AddRow, ModifyRow and
 * DeleteRow write each change back as SQL. Inventory copying, uncertainty seeding, XML export and
 * import, and the emission sums read or write the same tables, and one carbon-content table is
 * reused across lookups.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Spirit.TranslationManager;


namespace PRILANIX
{
	/// <summary>
	/// Overrides AWorksheet hooks; each database method here builds a SQL string and runs it
	/// through CmdExecutor on a command from CmdFactory.
	/// </summary>
	class ws2D : AWorksheet
	{
		/// <summary>
		/// Taken from Program.Translator at construction and used only by the caption properties at
		/// the end of the class.
		/// </summary>
		private ITranslator Translator { get; set; }
		/// <summary>
		/// Result table for GetCarbonContentDataTable, built once by the constructor so its three
		/// columns exist before any lookup.
		/// </summary>
		private DataTable CcDataTable { get; set; }

		public ws2D(string worksheetName  ,string xmlElementName) :
			base (worksheetName, xmlElementName)
		{
			Translator = Program.Translator;
			InitializeCcDataTable();
		}

		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			// A new inventory gets no worksheet_2D rows from this hook.
			return;
		}

		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
			// Seeds one activity-uncertainty row per category, 2.D.1 then 2.D.2, each with lower
			// bound -10 and upper bound 10; the same command object is reused by swapping
			// CommandText between the two executions.
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;

			// Insert IPCC 2D1 row
			sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
			sql += inventory.InventoryId + ", '2.D.1', '" + WorksheetName + "', -10, 10)";
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
	
			// Insert IPCC 2D2 row
			sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
			sql += inventory.InventoryId + ", '2.D.2', '" + WorksheetName + "', -10, 10)";
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
			// No emission-factor uncertainty rows are seeded here, although
			// CopyInventoryUncertaintyEFData still copies any that exist.
			return;
		}

		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Copies every worksheet_2D row of the source inventory, whatever its category or gas,
			// under the target's id; record_id is left out of both column lists so the target rows
			// do not reuse the source ids.
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;

			// WORKSHEET_2D
			sql = "INSERT INTO worksheet_2D (inventory_id, ipcc_code, gas_id, activity, ";
			sql += "c_content, odu_factor, a_nk, e_nk, documentation) ";
			// SELECT
			sql += "SELECT " + targetInventory.InventoryId + ",ipcc_code, gas_id, activity, ";  
			sql += "c_content, odu_factor, a_nk, e_nk, documentation ";
			// FROM
			sql += "FROM worksheet_2D WHERE ";  
			sql += "inventory_id = " + sourceInventory.InventoryId;

			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Copies only rows whose ipcc_code starts with 2.D, so other worksheets' rows in the
			// shared uncertainty_ad table stay with the source; for example 2.D.1 and 2.D.2 match,
			// 2.C.1 does not.
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;

			// UNCERTAINTY_AD
			sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) ";
			// SELECT
			sql += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, ";  
			sql += "ad_u_lower, ad_u_upper ";
			// FROM
			sql += "FROM uncertainty_ad WHERE ";  
			sql += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            sql += "ipcc_code LIKE '2.D%'";
			
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Same 2.D prefix filter on the shared uncertainty_ef table, carrying gas_id across so
			// per-gas bounds stay paired with their gas.
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;

			// UNCERTAINTY_EF
			sql = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) ";
			// SELECT
			sql += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, gas_id, ";  
			sql += "ef_u_lower, ef_u_upper ";
			// FROM
			sql += "FROM uncertainty_ef WHERE ";  
			sql += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            sql += "ipcc_code LIKE '2.D%'";
			
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}


		public override void InitializeIpccDataTable (IpccDataTable ipccDataTable) 
		{
			// Clearing rows and then columns lets the same table be rebuilt when the category
			// changes; the caption properties are read during this call, so parameter labels
			// follow the category current at that moment.
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
            DataColumn col = null;
	
			// Rows are identified by their position in the table (RowIndexer) rather than by a key
			// column.
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, 
				TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);

			// Parameters is rebuilt in step with the columns; the indexes 0, 1 and 2 used below
			// depend on this order of Add calls.
			Parameters.Clear();

			col = new DataColumn("record_id", Type.GetType("System.Int32"));
			col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

			col = new DataColumn("activity", Type.GetType("System.Double"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);
			// Activity parameter, tied to the a_nk notation-key column.
			Parameters.Add(new TimeseriesParameter<double?,int>(col, Activity,
				ParameterType.ActivityData, "a_nk"));

			col = new DataColumn("c_content", Type.GetType("System.Double"));
			col.AllowDBNull = true;
			// A newly added grid row starts with 20 in carbon content.
			col.DefaultValue = 20;
			ipccDataTable.Columns.Add(col);
			Parameters.Add(new TimeseriesParameter<double?,int>(col, CarbonContent,
				ParameterType.Other, "e_nk"));
			// Carbon content is linked under the activity parameter at index 0 and shares the e_nk
			// notation key with the ODU factor.
			Parameters[1].ParentParameter = Parameters[0];
			
			col = new DataColumn("odu_factor", Type.GetType("System.Double"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);
			Parameters.Add(new TimeseriesParameter<double?,int>(col, OduFactor,
				ParameterType.Other, "e_nk"));
			Parameters[2].ParentParameter = Parameters[0];

			col = new DataColumn ("documentation", Type.GetType("System.String"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			// Notation-key columns reject DBNull and default to an empty string, which is why
			// AddRow and ModifyRow call ToString on them without a null check.
			col = new DataColumn ("a_nk", Type.GetType("System.String"));
			col.AllowDBNull = false;
			col.DefaultValue = "";
			ipccDataTable.Columns.Add(col);

			col = new DataColumn ("e_nk", Type.GetType("System.String"));
			col.AllowDBNull = false;
			col.DefaultValue = "";
			ipccDataTable.Columns.Add(col);
		}

		protected override void FillWorksheetData (IpccDataTable ipccDataTable) 
		{
			/* Fill the data */
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = "";
			// Clearing first stops repeated fills from stacking duplicate rows.
			ipccDataTable.Clear();

			try {
				sql = "SELECT record_id, activity, c_content, odu_factor, a_nk, e_nk, documentation ";
				sql += "FROM worksheet_2D WHERE ";
				// The filter is the current inventory, category and gas, so the grid shows one
				// category-gas slice; ipcc_code and gas_id are not loaded into the table, and
				// AddRow takes them again from ShrItems.
				sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
				sql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
				sql += "gas_id = " + ShrItems.Gas.Id;
				cmd.CommandText = sql;
				
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
				{
					// Runs once per result row; each reader value, DBNull included, is copied
					// straight into the matching column.
					DataRow row = ipccDataTable.NewRow();
					row["record_id"] = rd["record_id"];
					row["activity"] = rd["activity"];
					row["c_content"] = rd["c_content"];
					row["odu_factor"] = rd["odu_factor"];
					row["a_nk"] = rd["a_nk"];
					row["e_nk"] = rd["e_nk"];
					row["documentation"] = rd["documentation"];
					ipccDataTable.Rows.Add(row);
				});
			}
			catch (Exception ex) {
				throw ex;
			}
		}

		protected override void AddRow (DataRow row) 
		{
			string sql = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			sql = "INSERT INTO worksheet_2D (inventory_id, ipcc_code, gas_id, activity, ";
			sql += "c_content, odu_factor, a_nk, e_nk, documentation) VALUES (";
			sql += ShrItems.CurrentInventory.InventoryId + ", ";
			sql += "'" + ShrItems.IpccCategory.IpccCode + "', ";
			sql += ShrItems.Gas.Id + ", ";

			// A null number becomes the literal NULL, so the stored column stays empty rather than
			// zero.
			if(row["activity"] == DBNull.Value) sql += "NULL, ";
			else sql += Utilities.ToCultureInvariantString(row["activity"]) + ", ";

			if(row["c_content"] == DBNull.Value) sql += "NULL, ";
			else sql += Utilities.ToCultureInvariantString(row["c_content"]) + ", ";

			if(row["odu_factor"] == DBNull.Value) sql += "NULL, ";
			else sql += Utilities.ToCultureInvariantString(row["odu_factor"]) + ", ";

			// Notation keys double each apostrophe, while documentation below swaps apostrophes
			// for a backtick, so stored documentation text can differ from what was typed.
			sql += "'" + row["a_nk"].ToString().Replace("'", "''") + "', ";
			sql += "'" + row["e_nk"].ToString().Replace("'", "''") + "', ";

			if(row["documentation"] == DBNull.Value) sql += "NULL)";
			else sql += "'" + row["documentation"].ToString().Replace("'", "`") + "')";
			
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			//Get the value of the 'record_id' which MS Access generates automatically
			sql = "SELECT MAX(record_id) FROM " + WorksheetName;

			cmd.CommandText = sql;
			// The scalar is cast to int and written into the row, giving it the id that ModifyRow
			// and DeleteRow later put in their WHERE clauses.
			row["record_id"] = (int) CmdExecutor.executeScalar(cmd);
		}

		protected override void ModifyRow (DataRow row) 
		{
			string sql = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			// Only gas and the value columns are set; inventory_id and ipcc_code keep their stored
			// values, and the row is found by record_id alone.
			sql = "UPDATE worksheet_2D SET ";
			sql += "gas_id = " + ShrItems.Gas.Id + ", ";

			if(row["activity"] == DBNull.Value) sql += "activity = NULL, ";
			else sql += "activity = " + Utilities.ToCultureInvariantString(row["activity"]) + ", ";

			if(row["c_content"] == DBNull.Value) sql += "c_content = NULL, ";
			else sql += "c_content = " + Utilities.ToCultureInvariantString(row["c_content"]) + ", ";

			if(row["odu_factor"] == DBNull.Value) sql += "odu_factor = NULL, ";
			else sql += "odu_factor = " + Utilities.ToCultureInvariantString(row["odu_factor"]) + ", ";
			
			sql += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
			sql += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "', ";

			if(row["documentation"] == DBNull.Value) sql += "documentation = NULL ";
			else sql += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";

			// record_id is read from the current row version, which AddRow filled in after the
			// insert.
			sql += "WHERE record_id = " + row["record_id"];

			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void DeleteRow (DataRow row) 
		{
			string sql = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			sql = "DELETE FROM " + WorksheetName + " WHERE ";
			// Reading the current version of a deleted DataRow throws, so the id is taken from the
			// Original version.
			sql += "record_id = " + row["record_id", DataRowVersion.Original];

			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}

		public override void InitializeEFTable(IpccEfTable efTable)
		{
			efTable.Clear();
			efTable.Columns.Clear();
			DataColumn col = null;

			// The default-factor table is display only: every column is read-only and has a
			// caption for its header.
			col = new DataColumn("lubricant", Type.GetType("System.String"));
			col.Caption = "Lubricant / type of use";
			col.ReadOnly = true;
			efTable.Columns.Add(col);

			col = new DataColumn("fraction", Type.GetType("System.Double"));
			col.Caption = "Default fraction in total lubricant";
			col.ReadOnly = true;
			efTable.Columns.Add(col);

			col = new DataColumn("odu_factor", Type.GetType("System.Double"));
			col.Caption = "ODU Factor";
			col.ReadOnly = true;
			efTable.Columns.Add(col);

			col = new DataColumn("remark", Type.GetType("System.String"));
			col.Caption = "Remark";
			col.ReadOnly = true;
			efTable.Columns.Add(col);
		}

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = "";

			try
			{
				// Default factors come from default_ef_2D for the requested category in ef_id
				// order; an unknown code leaves the table empty.
				efTable.Clear();
			
				sql = "SELECT lubricant, fraction, odu_factor, remark ";
				sql += "FROM default_ef_2D WHERE ";  
				sql += "ipcc_code = '" + param.IpccCode + "' ";
                sql += "ORDER BY ef_id";
			
				cmd.CommandText = sql;
			
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
				{
					DataRow row = efTable.NewRow();
					row["lubricant"] = rd["lubricant"];
					row["fraction"] = rd["fraction"];
					row["odu_factor"] = rd["odu_factor"];
					row["remark"] = rd["remark"];
					efTable.Rows.Add(row);
				});
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		public override Emission ComputeEmissions(short inventoryYear,
			ArrayList ipccCodeList, short gasId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = "";

			try
			{
				// Per row, emissions = activity × carbon content × ODU factor × 44/12, the last
				// step converting carbon mass to CO2 mass; e.g. 100 × 20 × 0.2 × 44/12 ≈ 1466.67
				// in that row's emission unit. A row with any NULL factor adds nothing to SUM.
				sql = "SELECT SUM(a.activity * a.c_content * a.odu_factor * 44/12) as emissions, c.em_unit_id, a.e_nk AS e_nk ";  
				sql += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";  
					// The ipcc_gas_ass join, limited to this worksheet, supplies the emission
					// unit, and the inventory join supplies the year, so every inventory of that
					// year is summed.
					sql += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";  
				sql += "c.worksheet = '" + WorksheetName + "' AND ";  
				sql += "b.[year] = " + inventoryYear + " AND ";  
				sql += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";  
				sql += "a.gas_id = " + gasId + " ";
                // Grouping by unit and notation key can return several rows, one per em_unit_id
                // and e_nk pair.
                sql += "GROUP BY c.em_unit_id, a.e_nk";
                cmd.CommandText = sql;

                Emission em = null; 

                // Each group row is folded into em with Emission's + operator, starting from null.
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
	                em += new Emission(gasId, rd);
                });

                // When no row matches, a zero emission in Gg is returned instead of null.
                return em ?? new Emission(gasId, 0d, "Gg");
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			var actList = new List<Activity>();

			string sql;
            string description = string.Empty;

            // Only the two worksheet codes get a description; any other code leaves it empty and
            // the query returns '' as description.
            if (ipccCode == "2.D.1")
                description = "Lubricant Consumed";
            else if (ipccCode == "2.D.2")
                description = "Paraffin Waxes Consumed";

			// The description is a constant column, so each Activity built from a row carries it;
			// rows are matched by year and category but not by gas.
			sql = "SELECT '" + description + "' AS description, ws.activity AS activity, ";  
			sql += "ipccws.activity_unit_id, ws.a_nk ";  
			sql += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";  
				sql += "WHERE ";
				sql += "ws.inventory_id = i.inventory_id AND ";  
				sql += "i.year = " + inventoryYear + " AND ";  
				sql += "ipccws.worksheet = '" + WorksheetName + "' AND ";  
				sql += "ipccws.ipcc_code = ws.ipcc_code AND ";  
				sql += "ws.ipcc_code = '" + ipccCode + "'";  

			cmd.CommandText = sql;
	
			CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
			{
				actList.Add(new Activity(data));
			});

			return actList;
		}

		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			// Null values are marked with the XML Schema instance nil attribute rather than empty
			// text, so SaveXmlRecord can write them back as NULL.
			var schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			string sql = "SELECT gas_id, activity, c_content, odu_factor, a_nk, e_nk, documentation ";
			sql += "FROM worksheet_2D WHERE ";
			sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
			sql += "ipcc_code = '" + ipccCode + "'";
			cmd.CommandText = sql;

			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			{
				// Each database row becomes a record element wrapping worksheet2D, with child
				// elements in a fixed order that SaveXmlRecord reads back forward-only.
				XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
				XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2D");
				XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				xmlDataElement.InnerText = ipccCode;
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
				xmlDataElement.InnerText = rd["gas_id"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activity");
				if(rd["activity"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["activity"]);
				else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("carbonContent");
				if(rd["c_content"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["c_content"]);
				else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("oduFactor");
				if(rd["odu_factor"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["odu_factor"]);
				else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
				// Notation keys are always written as text, never nil, in line with their non-null
				// grid columns.
				xmlDataElement.InnerText = rd["a_nk"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
				xmlDataElement.InnerText = rd["e_nk"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if(rd["documentation"] != DBNull.Value) xmlDataElement.InnerText = (string)rd["documentation"];
				else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

				xmlRecordElement.AppendChild(xmlElement);
				xmlRootElement.AppendChild(xmlRecordElement);
			});
		}

		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList,
			System.Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql;

			// ReadToFollowing only moves forward, so the elements must appear in the order
			// FillXmlWorksheetData writes them.
			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();
			// Records whose category is not in ipccList return before handleIpccCode is called and
			// before any insert.
			if(!ipccList.Contains(ipccCode)) return;
			handleIpccCode(ipccCode);
			// Quoted once here so it can go straight into the VALUES list.
			ipccCode = "'" + ipccCode + "'";

			xmlRecord.ReadToFollowing("gasId");
			// Values pass through ToSqlNumber, so a gas id or number that does not parse is stored
			// as NULL.
			string gasId = ToSqlNumber(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("activity");
			string activity;
			// An element marked nil becomes NULL without its text being read.
			if(xmlRecord.GetAttribute("xsi:nil") == "true") activity = "NULL";
			else activity = ToSqlNumber(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("carbonContent");
			string carbonContent;
			if(xmlRecord.GetAttribute("xsi:nil") == "true") carbonContent = "NULL";
			else carbonContent = ToSqlNumber(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("oduFactor");
			string oduFactor;
			if(xmlRecord.GetAttribute("xsi:nil") == "true") oduFactor = "NULL";
			else oduFactor = ToSqlNumber(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("adNotationKey");
			string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

			xmlRecord.ReadToFollowing("emNotationKey");
			string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

			xmlRecord.ReadToFollowing("documentation");
			string documentation;
			if(xmlRecord.GetAttribute("xsi:nil") == "true") documentation = "NULL";
			else documentation = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

			sql = "INSERT INTO worksheet_2D (inventory_id, ipcc_code, gas_id, activity, ";
			sql += "c_content, odu_factor, a_nk, e_nk, documentation) VALUES (";
			// Rows always go into the current inventory, whatever inventory the XML was exported
			// from.
			sql += ShrItems.CurrentInventory.InventoryId + ", ";
			sql += ipccCode + ", " + gasId + ", " + activity + ", ";
			sql += carbonContent + ", " + oduFactor + ", " + adNotationKey + ", " + emNotationKey + ", ";
			sql += documentation + ")";

			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Parses with invariant culture and writes back with the round-trip format, so the SQL
		/// literal uses a dot and keeps full precision; for example "1.5e3" gives 1500, while "1,5"
		/// or an empty string fails to parse and gives NULL.
		/// </summary>
		private static string ToSqlNumber(string value)
		{
			double number;
			if(double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return number.ToString("R", CultureInfo.InvariantCulture);
			return "NULL";
		}

		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			// Same formula as ComputeEmissions, but grouped only by emission unit, so all notation
			// keys are summed together.
			string sql = "SELECT SUM(a.activity * a.c_content * a.odu_factor * 44/12) as emissions, c.em_unit_id ";
			sql += "FROM worksheet_2D a, inventory b, ipcc_gas_ass c WHERE ";
			sql += "b.inventory_id = a.inventory_id AND ";
			sql += "c.ipcc_code = a.ipcc_code AND ";
			sql += "c.gas_id = a.gas_id AND ";
			sql += "c.worksheet = '" + WorksheetName + "' AND ";
			sql += "b.[year] = " + year + " AND ";
			// Unlike ComputeEmissions there is no gas filter, so every gas in the listed
			// categories counts toward em_co2.
			sql += "a.ipcc_code IN (" + ipccAggList.Query + ") ";
			sql += "GROUP BY c.em_unit_id";

			cmd.CommandText = sql;

			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			{
				// SUM is NULL when no row in the group had all three factors, and such groups are
				// skipped rather than added as zero.
				if(rd["emissions"] == DBNull.Value) return;
				// Each group is converted to Gg and added to em_co2, which must already hold a
				// double; the Emission is built with gas id 1.
				row["em_co2"] = (double) row["em_co2"] + 
					new Emission((short) 1, (double) rd["emissions"], (short) rd["em_unit_id"]).ToGg().Value;
			});
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
			short yearBase, short yearT)
		{
			// This worksheet adds no rows to the uncertainty analysis table.
			return;
		}

		private void InitializeCcDataTable()
		{
			// Three double columns holding at most one row, filled by GetCarbonContentDataTable.
			CcDataTable = new DataTable();

			DataColumn dc;

			dc = new DataColumn("default", Type.GetType("System.Double"));
			CcDataTable.Columns.Add(dc);

			dc = new DataColumn("lower", Type.GetType("System.Double"));
			CcDataTable.Columns.Add(dc);

			dc = new DataColumn("upper", Type.GetType("System.Double"));
			CcDataTable.Columns.Add(dc);
		}

		public DataTable GetCarbonContentDataTable(string ipccCode)
		{
			// The same table instance is returned on every call, so clearing it here also changes
			// the rows seen by any earlier caller.
			CcDataTable.Rows.Clear();

			Fuel fuel = null;
			switch (ipccCode)
			{
			    case "2.D.1":
					fuel = Managers.MngFuel.GetItem(16);   // id=16 ; name='Lubricants'
			        break;
			    case "2.D.2":
					fuel = Managers.MngFuel.GetItem(20);   // id=20 ; name='Paraffin Waxes'
			        break;
			}
			// For a code other than 2.D.1 or 2.D.2, or when GetItem returns null, the table is
			// returned empty.
			if(fuel != null)
			{
				DataRow row = CcDataTable.NewRow();
				row["default"] = fuel.CCDefault;
				row["lower"] = fuel.CCLower;
				row["upper"] = fuel.CCUpper;

				CcDataTable.Rows.Add(row);
			}

			// AcceptChanges marks the new row Unchanged, so it does not show as a pending
			// addition.
			CcDataTable.AcceptChanges();
			return CcDataTable;
		}

		/// <summary>
		/// Labels are built from the category current when the getter runs: translated text with
		/// the unit appended; any other category gets an empty label.
		/// </summary>
		private string Activity
		{
			get
			{
				switch(ShrItems.IpccCategory.IpccCode)
				{
					case "2.D.1":
					    return (string.Format("{0} (TJ)", Translator.getTextByID((int)(TextRes.LubricantsConsumed))));
					case "2.D.2":
						return (string.Format("{0} (TJ)", Translator.getTextByID((int)(TextRes.ParaffinWaxesConsumed))));
				}
				return "";
			}
		}

		/// <summary>
		/// Same pattern, with the translated carbon dioxide name inside the unit, giving text of
		/// the form name (X-C/TJ).
		/// </summary>
		private string CarbonContent
		{
			get
			{
				switch(ShrItems.IpccCategory.IpccCode)
				{
					case "2.D.1":
						return (string.Format("{0} ({1}-C/TJ)", Translator.getTextByID((int)(TextRes.CarbonContentOfLubricants)),
							Translator.getTextByID((int) (TextRes.CarbonDioxide))));
					case "2.D.2":
						return (string.Format("{0} ({1}-C/TJ)", Translator.getTextByID((int)(TextRes.CarbonContentOfParaffinWaxes)),
							Translator.getTextByID((int)(TextRes.CarbonDioxide))));
				}
				return "";
			}
		}

		/// <summary>
		/// Same pattern, with the translated Fraction word as the unit in parentheses.
		/// </summary>
		private string OduFactor
		{
			get
			{
				switch(ShrItems.IpccCategory.IpccCode)
				{
					case "2.D.1":
						return (string.Format("{0} ({1})", Translator.getTextByID((int)(TextRes.OduFactorLubricants)),
							Translator.getTextByID((int) (TextRes.Fraction))));
					case "2.D.2":
						return (string.Format("{0} ({1})", Translator.getTextByID((int)(TextRes.OduFactorParaffinWaxes)),
							Translator.getTextByID((int) (TextRes.Fraction))));
				}
				return "";
			}
		}

	}
}
