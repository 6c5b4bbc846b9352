/*
 * Manages one glass-production worksheet. It builds the grid table and its parameter list, loads
 * and saves rows with SQL text, copies rows between inventories, and fills a read-only default
 * emission-factor table. It also exports and imports records as XML and sums emissions for a year.
 * Grid edits go through AddRow, ModifyRow and DeleteRow, all keyed by record_id, which AddRow
 * reads back after each insert. Loading, adding and XML import use the inventory, category and gas
 * held in ShrItems, so those must be set first. Emissions are glass produced times factor times
 * one minus cullet ratio, and AddEmissions adds that total, for gas id 1, to a summary row.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Diagnostics;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
	/// <summary>
	/// The three empty overrides in this class (worksheet data, EF uncertainty and uncertainty
	/// analysis) leave those base steps with no effect for this worksheet.
	/// </summary>
	class ws2A3 : AWorksheet
	{
		public ws2A3(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{
		}

		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
		}

		/// <summary>
		/// Nothing checks for an existing row, so each call inserts another uncertainty row for the
		/// inventory, with fixed activity-data bounds of -5 and 5.
		/// </summary>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
			//Database connection
			DbCommand cmd = CmdFactory.getDbCommand();
			String query = String.Empty;

			//Insert statement
			query = @"INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
			query += inventory.InventoryId + ", '2.A.3', '" + WorksheetName + @"', -5, 5)";

			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{

		}

		/// <summary>
		/// Copies every row of the source inventory into the same table with one INSERT ... SELECT,
		/// replacing only inventory_id. record_id is not in the column list, so copied rows do not
		/// carry over the source ids.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
			Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			String query = String.Empty;

			query = @"INSERT INTO " + WorksheetName +
				" (inventory_id, ipcc_code, gas_id, glass_produced, ef_value, ";
			query += @"avg_cullet_ratio, documentation, a_nk, e_nk) ";
			query += @"SELECT " + targetInventory.InventoryId + ", ipcc_code, gas_id, glass_produced, ef_value, ";
			query += @"avg_cullet_ratio, documentation, a_nk, e_nk ";
			query += @"FROM " + WorksheetName + " WHERE ";
			query += @"inventory_id = " + sourceInventory.InventoryId;

			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Column order and parameter order both matter. Parameters[0] is glass produced, [1] is
		/// the emission factor and [2] is the cullet ratio. Entries 1 and 2 both take entry 0 as
		/// their parent, so adding or reordering parameters means fixing those indices.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			//Reset Data Table
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn dataCol = null;

			RowIdentifier =
				new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);

			// Parameters is cleared so a second initialization does not append duplicates and
			// shift the fixed indices used below.
			Parameters.Clear();

			//Add some hidden columns
			dataCol = new DataColumn("record_id", Type.GetType("System.Int32"));
			dataCol.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataCol);

			//Add IPCC Categorization Columns
			//2AnkGlassProduction Activity
			dataCol = new DataColumn("glass_produced", Type.GetType("System.Double"));

			ipccDataTable.Columns.Add(dataCol);
			//GlassProduction parameter row header
			Parameters.Add(new TimeseriesParameter<Double?, int>(dataCol, GlassProduction, ParameterType.ActivityData, "a_nk"));

			//2AnkEmissionFactor Activity
			dataCol = new DataColumn("ef_value", Type.GetType("System.Double"));

			ipccDataTable.Columns.Add(dataCol);
			// The emission factor binds to the ef_value column and uses e_nk as its notation-key
			// column, while glass production uses a_nk.
			Parameters.Add(new TimeseriesParameter<Double?, int>(dataCol,
				EmissionFactor, ParameterType.EmissionFactor, "e_nk"));

			//Set the parent parameter
			Parameters[1].ParentParameter = Parameters[0];

			//2AnkCulletRatio Parameter
			dataCol = new DataColumn("cullet_ratio", Type.GetType("System.Double"));

			ipccDataTable.Columns.Add(dataCol);
			// Unlike the other two parameters, this one is built from the table name and the
			// string avg_cullet_ratio rather than from the DataColumn. It shares e_nk with the
			// emission factor.
			Parameters.Add(new TimeseriesParameter<Double?, int>(dataCol.Table.TableName, "avg_cullet_ratio",
				AvgCulletRatio, ParameterType.Other, "e_nk"));

			//Set the parent parameter
			Parameters[2].ParentParameter = Parameters[0];

			//Add Document Index Col
			dataCol = new DataColumn("documentation", Type.GetType("System.String"));

			dataCol.AllowDBNull = true;
			// An empty default lets new grid rows start with a blank string instead of DBNull.
			dataCol.DefaultValue = "";
			ipccDataTable.Columns.Add(dataCol);

			//2AnkActivityData Notation Key
			dataCol = new DataColumn("a_nk", Type.GetType("System.String"));

			dataCol.DefaultValue = "";
			ipccDataTable.Columns.Add(dataCol);

			//2AnkEmissionFactor Notation Key
			dataCol = new DataColumn("e_nk", Type.GetType("System.String"));

			dataCol.DefaultValue = "";
			ipccDataTable.Columns.Add(dataCol);
		}

		/// <summary>
		/// Loads all rows of the current inventory in record_id order, with no filter on ipcc_code
		/// or gas. The database column avg_cullet_ratio is mapped into the grid column
		/// cullet_ratio.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{

			DbCommand cmd = CmdFactory.getDbCommand();
			String query = "";
												  
			// Clearing first makes a reload replace the rows instead of adding to them.
			ipccDataTable.Clear();

			try
			{
				query = String.Format(@"SELECT record_id, glass_produced, ef_value, avg_cullet_ratio, documentation, 
                                            a_nk, e_nk
                                            FROM worksheet_2A3 
                                            WHERE inventory_id = {0}
                                            ORDER BY record_id", ShrItems.CurrentInventory.InventoryId.ToString());

				cmd.CommandText = query;

				CmdExecutor.executeReader(cmd,
					(rd) =>
					{
						DataRow r = ipccDataTable.NewRow();

						r["record_id"] = rd["record_id"];
						r["glass_produced"] = rd["glass_produced"];
						r["ef_value"] = rd["ef_value"];
						r["cullet_ratio"] = rd["avg_cullet_ratio"];
						r["documentation"] = rd["documentation"];
						r["a_nk"] = rd["a_nk"];
						r["e_nk"] = rd["e_nk"];

						ipccDataTable.Rows.Add(r);
					});

			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// The inventory, category code and gas come from ShrItems, not from the row. Numbers go
		/// through FormatNumberToQueryValue. Documentation is given "NULL" as its second argument
		/// and the notation keys an empty literal.
		/// </summary>
		protected override void AddRow(DataRow row)
		{
			string query = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			query = String.Format(@"INSERT INTO worksheet_2A3 (inventory_id, ipcc_code, gas_id, glass_produced, 
                                                                                ef_value, avg_cullet_ratio, documentation, a_nk, e_nk) 
                                                     VALUES ({0}, '{1}', {2}, {3}, {4}, {5}, {6}, {7}, {8})",
					ShrItems.CurrentInventory.InventoryId.ToString(),
					ShrItems.IpccCategory.IpccCode,
					ShrItems.Gas.Id.ToString(),
					Utilities.FormatNumberToQueryValue(row["glass_produced"]),
					Utilities.FormatNumberToQueryValue(row["ef_value"]),
					Utilities.FormatNumberToQueryValue(row["cullet_ratio"]),
					Utilities.FormatStringToQueryValue(row["documentation"], "NULL"),
					Utilities.FormatStringToQueryValue(row["a_nk"], "''"),
					Utilities.FormatStringToQueryValue(row["e_nk"], "''")
					);

			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);

			//Get the last index and use it to sync the two columns DataRow
			query = "SELECT MAX(record_id) FROM " + WorksheetName;
			cmd.CommandText = query;
			row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
		}

		/// <summary>
		/// Rewrites only the value and notation-key columns of the row matched by record_id.
		/// Inventory, category and gas stay as they were inserted.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			string query = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			query = String.Format(@"UPDATE worksheet_2A3 
                                                    SET glass_produced = {0},
                                                        ef_value = {1},
                                                        avg_cullet_ratio = {2}, 
                                                        documentation = {3},
                                                        a_nk = {4},
                                                        e_nk = {5}
                                                     WHERE record_id = {6}",
					Utilities.FormatNumberToQueryValue(row["glass_produced"]),
					Utilities.FormatNumberToQueryValue(row["ef_value"]),
					Utilities.FormatNumberToQueryValue(row["cullet_ratio"]),
					Utilities.FormatStringToQueryValue(row["documentation"], "NULL"),
					Utilities.FormatStringToQueryValue(row["a_nk"], "''"),
					Utilities.FormatStringToQueryValue(row["e_nk"], "''"),
					row["record_id"].ToString());

			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void DeleteRow(DataRow row)
		{
			string query = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			// A deleted DataRow throws if its Current values are read, so the id comes from the
			// Original version.
			query = "DELETE FROM " + WorksheetName + " WHERE ";
			//using the original record to find row to delete
			query += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Every column is read-only, since this table only shows defaults. Here cullet_ratio is a
		/// string, unlike the double column of the same name in the worksheet table.
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			//Reset Data Table
			efTable.Clear();
			efTable.Columns.Clear();
			DataColumn dataCol = null;

			//Add IPCC Categorization Columns
			dataCol = new DataColumn("glass_type", Type.GetType("System.String"));
			dataCol.Caption = "Glass Type";
			dataCol.ReadOnly = true;
			efTable.Columns.Add(dataCol);

			dataCol = new DataColumn("ef_value", Type.GetType("System.Double"));
			dataCol.Caption = "Emission Factor";
			dataCol.ReadOnly = true;
			efTable.Columns.Add(dataCol);

			dataCol = new DataColumn("cullet_ratio", Type.GetType("System.String"));
			dataCol.Caption = "Avg Cullet Ratio";
			dataCol.ReadOnly = true;
			efTable.Columns.Add(dataCol);

			dataCol = new DataColumn("remark", Type.GetType("System.String"));
			dataCol.Caption = "Remark";
			dataCol.ReadOnly = true;
			dataCol.AllowDBNull = true;
			efTable.Columns.Add(dataCol);
		}

		/// <summary>
		/// Reads every default factor in ef_id order. The database column co2_ef_value is mapped to
		/// ef_value.
		/// </summary>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			String query = "";

			try
			{
				efTable.Clear();
				query = @"SELECT glass_type, co2_ef_value, cullet_ratio, remark
                              FROM default_ef_2A3
                              ORDER BY ef_id";

				cmd.CommandText = query;

				CmdExecutor.executeReader(cmd,
					(rd) =>
					{
						DataRow r = efTable.NewRow();

						r["glass_type"] = rd["glass_type"];
						r["ef_value"] = rd["co2_ef_value"];
						r["cullet_ratio"] = rd["cullet_ratio"];
						r["remark"] = rd["remark"];

						efTable.Rows.Add(r);
					});

			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// WorksheetName serves both as the table name and as the c.worksheet filter value. A null
		/// cullet ratio counts as 0. For example, 1000 produced times 0.2 times (1 - 0.5) gives
		/// 100, in the unit named by em_unit_id. Rows are grouped by unit and e_nk, so several rows
		/// can come back and are added together.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			String query = "";

			ULazy ce = new ULazy();
			ce.gasId = gasId;
			//Compute the emissions
			try
			{

				query = string.Format(@"SELECT SUM(w.glass_produced * w.ef_value * (1 - IIF(ISNULL(w.avg_cullet_ratio), 0, w.avg_cullet_ratio))) as emissions, 
                                        c.em_unit_id, w.e_nk AS e_nk 
                                        FROM (({3} w INNER JOIN inventory i ON w.inventory_id = i.inventory_id) 
                                                INNER JOIN ipcc_gas_ass c ON w.ipcc_code = c.ipcc_code AND w.gas_id = c.gas_id)
                                        WHERE c.worksheet = '{3}'
                                          AND i.[year] = {0}
                                          AND w.ipcc_code IN ({1})
                                          AND w.gas_id = {2}
                                          GROUP BY c.em_unit_id, w.e_nk", inventoryYear.ToString(),
													IpccAggList.GetQueryFromIpccList(ipccCodeList), ce.gasId.ToString(),
													WorksheetName);

				cmd.CommandText = query;

				// em is reset before reading. The first row's += then starts from null and depends
				// on how Emission's + operator handles that.
				ce.em = null;
				// If no row matches, em stays null and a zero emission in Gg is returned.
				CmdExecutor.executeReader(cmd, ce.cym);

				//Must explicitly convert to Gg
				return ce.em ?? new Emission(ce.gasId, 0, "Gg");
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Returns one Activity per worksheet row of any inventory with that year and code, across
		/// all gases. Each carries the fixed description text and the unit from ipcc_worksheet_ass.
		/// </summary>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			List<Activity> actList = new List<Activity>();

			string query = "SELECT 'Glass production' AS description, ws.glass_produced AS activity, ";
			query += @"ipccws.activity_unit_id, ws.a_nk ";
			query += @"FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
			query += @"WHERE ";
			query += @"ws.inventory_id = i.inventory_id AND ";
			query += @"i.year = " + inventoryYear.ToString() + " AND ";
			query += @"ipccws.worksheet = '" + WorksheetName + "' AND ";
			query += @"ipccws.ipcc_code = ws.ipcc_code AND ";
			query += @"ws.ipcc_code = '" + EscapeQueryString(ipccCode) + @"'";
			cmd.CommandText = query;

			CmdExecutor.executeReader(cmd, (data) => actList.Add(new Activity(data)));

			return actList;
		}

		/// <summary>
		/// Writes each row as a record/worksheet2A3 element with children in a fixed order, which
		/// SaveXmlRecord reads back in the same order. The ipccCode element holds the argument,
		/// which the query also filters on.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			XmlElement xmlRecordElement;
			XmlElement xmlWorksheetElement;
			XmlElement xmlDataElement;

			string schemaInstanceURI = @"http://www.w3.org/2001/XMLSchema-instance";

			string query = String.Format(@"SELECT gas_id, glass_produced, ef_value, avg_cullet_ratio, documentation, a_nk, e_nk
                                                            FROM worksheet_2A3
                                                            WHERE inventory_id = {0}
                                                              AND ipcc_code = '{1}'",
				ShrItems.CurrentInventory.InventoryId.ToString(), EscapeQueryString(ipccCode));

			cmd.CommandText = query;

			CmdExecutor.executeReader(cmd,
				(rd) =>
				{
					xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

					xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2A3");

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
					xmlDataElement.InnerText = ipccCode;
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
					xmlDataElement.InnerText = rd["gas_id"].ToString();
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("glassProduced");
					// A null number is marked with a nil attribute in the XML Schema instance
					// namespace instead of empty text. Non-null numbers are written
					// culture-invariant so ToNumericQueryValue can parse them back with
					// InvariantCulture.
					if (rd["glass_produced"] != DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["glass_produced"]);
					}
					else
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
					if (rd["ef_value"] != DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
					}
					else
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("avgCulletRatio");
					if (rd["avg_cullet_ratio"] != DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["avg_cullet_ratio"]);
					}
					else
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
					if (rd["documentation"] != DBNull.Value)
					{
						xmlDataElement.InnerText = (string)rd["documentation"];
					}
					else
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
					// Notation keys are written as plain text; ToString turns a DBNull into an
					// empty string, so they are never marked nil.
					xmlDataElement.InnerText = rd["a_nk"].ToString();
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
					xmlDataElement.InnerText = rd["e_nk"].ToString();
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlRecordElement.AppendChild(xmlWorksheetElement);
					xmlRootElement.AppendChild(xmlRecordElement);
				});
		}

		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			// ReadToFollowing only moves forward, so elements must come in the order
			// FillXmlWorksheetData writes them. A record whose code is not in ipccList is
			// skipped before handleIpccCode is called or anything is inserted.
			xmlRecord.ReadToFollowing("ipccCode");
			String ipccCode = xmlRecord.ReadString();
			if (!ipccList.Contains(ipccCode))
				return;

			handleIpccCode(ipccCode);

			// handleIpccCode has already received the raw code; from here on it is held as a
			// quoted SQL literal.
			ipccCode = "'" + EscapeQueryString(ipccCode) + "'";

			xmlRecord.ReadToFollowing("gasId");
			// A gas id that does not parse as a number becomes NULL in the insert.
			String gasId = ToNumericQueryValue(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("glassProduced");
			String glassProduced = "";
			// The nil check uses the qualified name xsi:nil. An unrecognised nil element reads as
			// an empty string, which fails TryParse and still gives NULL. For documentation,
			// though, it would become an empty literal.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				glassProduced = "NULL";
			else
				glassProduced = ToNumericQueryValue(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("efValue");
			String efValue = "";
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				efValue = "NULL";
			else
				efValue = ToNumericQueryValue(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("avgCulletRatio");
			String avgCulletRatio = "";
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				avgCulletRatio = "NULL";
			else
				avgCulletRatio = ToNumericQueryValue(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("documentation");
			String documentation = "";
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				documentation = "NULL";
			else
				documentation = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

			xmlRecord.ReadToFollowing("adNotationKey");
			String adNotationKey = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

			xmlRecord.ReadToFollowing("emNotationKey");
			String emNotationKey = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

			// Imported rows always go to the current inventory, whatever inventory they were
			// exported from.
			string query = string.Format(@"INSERT INTO worksheet_2A3 (inventory_id, ipcc_code, gas_id, glass_produced, ef_value, avg_cullet_ratio, documentation, a_nk, e_nk)
                                                        VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
					ShrItems.CurrentInventory.InventoryId.ToString(), ipccCode, gasId, glassProduced, efValue, avgCulletRatio, documentation, adNotationKey, emNotationKey);
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// The cast expects em_co2 to already hold a double. The worksheet's total for gas id 1,
		/// converted to Gg, is added to it.
		/// </summary>
		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			row["em_co2"] = (double)row["em_co2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}

		#region Query Helpers

		/// <summary>
		/// Doubles each single quote so a value can sit inside a SQL literal: it's becomes it''s. A
		/// null input comes back null, and callers that wrap it in quotes then produce ''.
		/// </summary>
		private static string EscapeQueryString(string value)
		{
			return value == null ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// Returns the input text itself, not the parsed double, so 1e3 passes through as written.
		/// Float style allows a sign, a decimal point, an exponent and surrounding spaces but no
		/// thousands separators. So 1,000, abc and an empty string all become NULL.
		/// </summary>
		private static string ToNumericQueryValue(string value)
		{
			double number;
			if (Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return value;
			return "NULL";
		}

		#endregion

		#region Property Helpers
		//Parameter Row Header Helper
		private string GlassProduction
		{
			// Row header text for the glass-production parameter is joined from two getText
			// entries as "name (unit)".
			get { return string.Format("{0} ({1})", getText(157), getText(158)); }//Container/Glass Production
		}

		private string EmissionFactor
		{
			get { return string.Format("{0} ({1}/{2})", getText(159), getText(160),getText(164)); }//Emission Factor
		}

		private string AvgCulletRatio
		{
			get { return string.Format("{0} ({1})", getText(161), getText(162)); }//Avg Cullet Ratio
		}

		#endregion

		#region Lazy Classes

		/// <summary>
		/// Carries the gas id and the running total into the reader callback. cym runs once per
		/// result row and adds an Emission built from that record to em.
		/// </summary>
		private class ULazy
		{
			public short gasId;
			public Emission em;
			public void cym(IDataRecord rd)
			{
				em += new Emission(gasId, rd);
			}
		}

		#endregion

	}//End Class
}
