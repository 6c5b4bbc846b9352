/*
 * Keeps the worksheet table for IPCC code 1.A.3.b.vi, one row per inventory with an amount,
 * emission factor, documentation and two notation keys. A row is created when an inventory is
 * initialised or copied, and it can also be created on XML import when the update finds no match.
 * The grid defines its columns and parameters in InitializeIpccDataTable, loads rows in
 * FillWorksheetData and writes edits back in ModifyRow, which matches rows by record_id.
 * ComputeEmissions sums the CO2 emissions for one year in SQL, and AddEmissions adds that sum to a
 * report row. FillXmlWorksheetData and SaveXmlRecord write and read the same record layout for XML
 * exchange.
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
	class ws1A3bvi : AWorksheet
	{
		public ws1A3bvi(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{
		}

		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			// Seeds one row for the new inventory with gas 1, NULL amount, emission factor and
			// documentation, and empty notation keys; ModifyRow later fills that row in.
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			query =  "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, amount, ";
			query += "ef_value, documentation, a_nk, e_nk) VALUES (";
			query += inventory.InventoryId.ToString() + ", '1.A.3.b.vi', 1, NULL, ";
			query += "NULL, NULL, '', '')";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);								
		}

		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			// Copies every row of the source inventory under the target inventory's id, keeping
			// all other values; record_id is left out of the column list.
			query  = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, amount, ";
			query += "ef_value, documentation, a_nk, e_nk) ";
			query += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, amount, ";
			query += "ef_value, documentation, a_nk, e_nk ";
			query += "FROM " + WorksheetName + " WHERE ";
			query +=    "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);								
		}
		
		/// <summary>
		/// Initializes the structure of the widget data
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			// Both the rows and the columns are cleared, so the method can run again on a table
			// that already has a layout.
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn column = null;

			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);

			// Parameters is rebuilt from empty, so the amount parameter is always index 0 and the
			// emission factor index 1, which the ParentParameter link below depends on.
			Parameters.Clear();
			
			//id
			column = new System.Data.DataColumn("record_id", System.Type.GetType("System.Int32"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
			
			//amount (Gg)
			column = new System.Data.DataColumn("amount", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);
			// The last argument names the column that holds this parameter's notation key; amount
			// pairs with a_nk.
			Parameters.Add(new TimeseriesParameter<double?, int>(column, Amount,
				ParameterType.ActivityData, "a_nk"));

			//ef_value
			column = new System.Data.DataColumn("ef_value", System.Type.GetType("System.Double"));
			// New rows start with this emission factor until the user or the database gives
			// another value.
			column.DefaultValue = 0.325;
			ipccDataTable.Columns.Add(column);
			Parameters.Add(new TimeseriesParameter<double?, int>(column, EmissionFactor,
				ParameterType.ActivityData, "e_nk"));
			// Makes the emission factor parameter a child of the amount parameter; this depends on
			// the two Add calls above staying in this order.
			Parameters[1].ParentParameter = Parameters[0];
			
			//documentation
			column = new System.Data.DataColumn("documentation", System.Type.GetType("System.String"));
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);

            //a_nk - activity notation key
			column = new System.Data.DataColumn("a_nk", System.Type.GetType("System.String"));
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);

            //e_nk - emission notation key
			column = new System.Data.DataColumn("e_nk", System.Type.GetType("System.String"));
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);
		}

		/// <summary>
		/// Fills the structures of the widget data with the data from the db
		/// </summary>
		/// <param name="ipccDataTable"></param>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = "";
			// Removes any rows left from an earlier load so the table holds only the current
			// inventory's rows.
			ipccDataTable.Clear();

			try
			{
				query = "SELECT record_id, amount, ";
				query += "ef_value, documentation, a_nk, e_nk ";
				query += "FROM " + WorksheetName + " WHERE ";
				// Only rows of ShrItems.CurrentInventory are loaded, so a current inventory must
				// be set before this runs.
				query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
				query += "ORDER BY record_id";
                cmd.CommandText = query;
				CmdExecutor.executeReader(cmd, rd =>
				{
					// Each reader row is copied by column name, so these names must match the
					// columns built in InitializeIpccDataTable.
					DataRow row = ipccDataTable.NewRow();
					row["record_id"] = rd["record_id"];
					row["amount"] = rd["amount"];
					row["ef_value"] = rd["ef_value"];
					row["documentation"] = rd["documentation"];
					row["a_nk"] = rd["a_nk"];
					row["e_nk"] = rd["e_nk"];
					ipccDataTable.Rows.Add(row);
				});				
			}
			catch (Exception e)
			{
				// "rethrow" the exception
				throw e;
			}
		}

		private string Amount
		{
			// Builds the amount column caption from translated text 1729 with a fixed "(Gg)" unit.
			get { return string.Format("{0} (Gg)", this.getText(1729), this.getText(158)); }
		}
		
		private string EmissionFactor
		{
			// Caption for the emission factor: translated text 1730 followed by translated text
			// 162 in parentheses.
			get { return string.Format("{0} ({1})", this.getText(1730), this.getText(162)); }
		}
		
		/// <summary>
		/// Adds a row to the Db
		/// </summary>
		/// <param name="row"></param>
		protected override void AddRow(DataRow row)
		{
		}
		
		/// <summary>
		/// Updates a row in the Db
		/// </summary>
		/// <param name="row"></param>
		protected override void ModifyRow(DataRow row)
		{
			string query = "";
			DbCommand cmd = CmdFactory.getDbCommand();
			query = "UPDATE " + WorksheetName + " SET ";
			query += "amount = " + Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
			query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
			// The fallback literal differs by column: NULL for documentation but an empty string
			// for the notation keys, which matches what the seed insert writes.
			query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
			query += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
			query += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + " ";
			// Rows are found by record_id alone; the other key columns are never changed here.
			query += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);								
		}
		
		protected override void DeleteRow(DataRow row)
		{
		}
		
		/// <summary>
		/// Functions related to the calculation part
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
		}
				
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}
		
		public override Emission ComputeEmissions(short inventoryYear,
                        ArrayList ipccCodeList, short gasId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = "";
			try
			{
                Emission em = null;
                // The product is summed in SQL and grouped by emission unit and emission notation
                // key, so the reader can return several rows.
                query = "SELECT SUM(a.amount * (12/60) * a.ef_value * (44/12)) ";
                query += "as emissions, c.em_unit_id, a.e_nk AS e_nk ";
				query += "FROM (("+WorksheetName+" a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                query += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
                query += "WHERE ";
                query += "c.worksheet = '" + WorksheetName + "' AND ";
                // Limits the sum to the given IPCC codes, to rows whose inventory year matches and
                // to the one requested gas.
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "a.gas_id = " + gasId.ToString() + " ";
                query += "GROUP BY c.em_unit_id, a.e_nk";
                cmd.CommandText = query;
                em = null;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    // Each grouped row becomes an Emission that is added to the running total em,
                    // which starts as null.
                    em += new Emission(gasId, rd);
                });				
                // With no matching rows em stays null, so a zero emission in Gg is returned
                // instead.
                return em ?? new Emission(gasId, 0d, "Gg");
            }
			catch (Exception e)
			{
				// "rethrow" the exception
				throw e;
			}
		}
		
		/// <summary>
		/// Functions related to the reports part
		/// </summary>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
            return new List<Activity>();
		}

		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			XmlElement xmlRecordElement;
			XmlElement xmlElement;
			XmlElement xmlDataElement;
			
			DbCommand cmd = CmdFactory.getDbCommand();

			// copied from http://www.w3.org/TR/xmlschema-0/#XsiNILAttribute
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			
			string query = "SELECT gas_id, amount, ";
			query += "ef_value, documentation, a_nk, e_nk ";
			query += "FROM " + WorksheetName + " WHERE ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;
            // Writes one record/worksheet1A3bvi element pair for each row of the current inventory
            // and this IPCC code.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {

                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1A3bvi");

                //ipccCode
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                //gasId
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                //amount
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("amount");
                // A NULL amount is written as an empty element with a nil attribute in the XML
                // Schema instance namespace; SaveXmlRecord reads that attribute back as NULL.
                if (rd["amount"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["amount"]);
                }
                else
                {
                    // The attribute is placed in the XML Schema instance namespace so the empty
                    // element is read as nil and not as an empty number.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                //efValue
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

                //documentation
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

                //adNotationKey
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // The notation keys are always written as text, so a DBNull value becomes an empty
                // element.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                //emNotationKey
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });				
		}
		
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			
			string query;
			
			// ReadToFollowing only moves forward, so the elements must come in the order
			// FillXmlWorksheetData writes them: ipccCode, gasId, amount, efValue, documentation,
			// adNotationKey, emNotationKey.
			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();
            // A record whose code is not in ipccList is skipped before anything is written, and
            // handleIpccCode is not called for it.
            if (!ipccList.Contains(ipccCode))
                return; // only aggregate the ipcc codes in ipccList
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode + "'";

			xmlRecord.ReadToFollowing("gasId");
			// Parsing and re-formatting gasId with the invariant culture makes the value placed in
			// SQL a plain integer; text that is not an integer throws here.
			string gasId = int.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture)
				.ToString(CultureInfo.InvariantCulture);
			
			xmlRecord.ReadToFollowing("amount");
			string amount;
			// The nil marker is checked on the current element before ReadString moves the reader
			// past it.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				amount = "NULL";
			}
			else
			{
				amount = toQueryNumber(xmlRecord.ReadString());
			}
			
			xmlRecord.ReadToFollowing("efValue");
			string efValue;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				efValue = "NULL";
			}
			else
			{
				efValue = toQueryNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("documentation");
			string documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				documentation = "NULL";
			}
			else
			{
				// Single quotes are doubled so the text stays one SQL string literal, e.g. O'Neil
				// becomes 'O''Neil'.
				documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			}
			
			xmlRecord.ReadToFollowing("adNotationKey");
			string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

			xmlRecord.ReadToFollowing("emNotationKey");
			string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			
			query = "UPDATE " + WorksheetName + " SET ";
			query += "amount = " + amount + ", ";
			query += "ef_value = " + efValue + ", ";
			query += "documentation = " + documentation + ", ";
			query += "a_nk = " + adNotationKey + ", ";
			query += "e_nk = " + emNotationKey + " ";
            query += "WHERE ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = " + ipccCode + " AND ";
			query += "gas_id = " + gasId;
			cmd.CommandText = query;
			
			// Works as an upsert: if no row for this inventory, code and gas was updated, the same
			// values are inserted as a new row.
			if (CmdExecutor.executeNonQuery(cmd) == 0)
			{
				query = "INSERT INTO " + WorksheetName +
					" (inventory_id, ipcc_code, gas_id, ";
				query += "amount, ef_value, documentation, a_nk, e_nk) VALUES (";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += ipccCode + ", "+ gasId + ", " + amount + ", ";
				query += efValue + ", " + documentation + ", " + adNotationKey + ", " + emNotationKey + ")";
				cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
			}
		}
		
		/// <summary>
		/// Parses with the invariant culture and writes the round-trip form, so "0.1" becomes 0.1
		/// with a dot separator whatever the machine's locale; text that is not a number throws.
		/// </summary>
		private static string toQueryNumber(string value)
		{
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture)
				.ToString("R", CultureInfo.InvariantCulture);
		}

		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
		}
        
		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			// Adds this worksheet's gas 1 emissions, converted to Gg, to em_co2, counting an empty
			// cell as 0; for example, an empty cell plus 2.5 gives 2.5.
			row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0)
				+ this.ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1).ToGg().Value;
		}
		
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}
	}
}
