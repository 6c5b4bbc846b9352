/*
 * Stores free-form "other" worksheet records in the database table named by WorksheetName and
 * computes emissions from them as the sum of activity times emission factor. Each record holds a
 * source, an activity, an activity unit, an emission factor, documentation and two notation keys.
 * InitializeIpccDataTable must run before FillWorksheetData, because it builds the columns that
 * the row-filling delegate and AddRow, ModifyRow and DeleteRow read and write by name. Grid reads
 * and edits are scoped by the shared ShrItems selection of inventory, IPCC category and gas, while
 * export, import and the summary methods take the IPCC code or year as arguments. Every query is
 * built as a SQL string and run through CmdExecutor, whose reader callbacks receive one record at
 * a time.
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
	#region wsOther

	/// <summary>
	/// Declares no fields of its own. It relies on the base class members WorksheetName,
	/// RowIdentifier and Parameters, and on the shared ShrItems selection.
	/// </summary>
	internal class wsOther : AWorksheet, IEnergyBackgroundTable2DataProvider, IListUsedGases
	{
		#region Constructor

		public wsOther(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
		}

		#endregion

		#region Inventory Worksheet Udpates

		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			// Do nothing for now
		}

		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{ }

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{ }

		/// <summary>
		/// Duplicates every row of the source inventory into the target inventory with one INSERT
		/// ... SELECT, changing only inventory_id. record_id is left out of both column lists, so
		/// the copies do not reuse the source ids.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand myCommand = CmdFactory.getDbCommand();
			string strSQL = string.Empty;

			// Insert the main data.
			strSQL = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, source, activity, activity_unit, ";
			strSQL += "ef_value, documentation, a_nk, e_nk) ";
			strSQL += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, source, activity, activity_unit, ";
			strSQL += "ef_value, documentation, a_nk, e_nk ";
			strSQL += "FROM " + this.WorksheetName + " WHERE ";
			strSQL += "inventory_id = " + sourceInventory.InventoryId.ToString();

			myCommand.CommandText = strSQL;

			CmdExecutor.executeNonQuery(myCommand);
		}

		#endregion

		#region DataTable
		/// <summary>
		/// Initializes the structure of the specified <c>IpccDataTable</c> object so that it can hold
		/// the data for this worksheet.
		/// </summary>
		/// <param name="ipccDataTable">The <c>IpccDataTable</c> object to initialize.</param>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			System.Data.DataColumn workColumn = null;

			// Clearing both rows and columns and then resetting RowIdentifier and Parameters lets
			// this run again on the same table without duplicating columns or parameters.
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			this.Parameters.Clear();

			// record_id
			workColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
			workColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(workColumn);

			// No gas_id column is added to this table; the rows shown are already limited to one
			// gas by ShrItems.Gas in FillWorksheetData.
			this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName, "gas_id", getText(247), "gas_id"));

			// source
			workColumn = new DataColumn("source", Type.GetType("System.String"));
			workColumn.AllowDBNull = false;
			ipccDataTable.Columns.Add(workColumn);

			// source is required and forms part of the row identifier together with the gas.
			this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(workColumn, this.Source, false));

			// activity_data
			workColumn = new DataColumn("activity", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(workColumn);

			// This becomes Parameters[0]; the activity and emission factor parameters are tied to
			// the a_nk and e_nk notation key columns respectively.
			this.Parameters.Add(new TimeseriesParameter<double?, int>(workColumn, this.ActivityData, ParameterType.ActivityData, "a_nk"));

			// activity unit
			workColumn = new DataColumn("activity_unit", Type.GetType("System.String"));
			ipccDataTable.Columns.Add(workColumn);

			this.Parameters.Add(new TimeseriesParameter<string, int>(workColumn, this.ActivityUnit, ParameterType.Other, "a_nk"));
			// Index 1 is the unit parameter just added, linked to the activity parameter at index
			// 0, so this relies on the exact order of the Add calls.
			this.Parameters[1].ParentParameter = this.Parameters[0];

			// emission_factor
			workColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(workColumn);

			this.Parameters.Add(new TimeseriesParameter<double?, int>(workColumn, this.EmissionFactor, ParameterType.ActivityData, "e_nk"));
			// Index 2 is the emission factor, also typed as ActivityData and parented to the
			// activity parameter; reordering the Add calls above would point these links at the
			// wrong parameters.
			this.Parameters[2].ParentParameter = this.Parameters[0];

			// documentation
			workColumn = new DataColumn("documentation", Type.GetType("System.String"));
			// documentation, a_nk and e_nk default to empty strings, so a new grid row holds ""
			// rather than DBNull in these columns.
			workColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(workColumn);

			// a_nk
			workColumn = new DataColumn("a_nk", Type.GetType("System.String"));
			workColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(workColumn);

			// e_nk
			workColumn = new DataColumn("e_nk", Type.GetType("System.String"));
			workColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(workColumn);
		}
		#endregion

		#region Read data from database

		/// <summary>
		/// Fills the specified IPCCDataTable with data. Data is retrieved based on the current selection.
		/// </summary>
		/// <param name="ipccDataTable">The IpccDataTable to fill</param>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand myCommand = CmdFactory.getDbCommand();
			string strSQL = "";

			// Clear the existing rows from the IPCCdataTable.
			ipccDataTable.Clear();

			try
			{
				// Fill the IPCCDataTable with data from the current Inventory
				strSQL = "SELECT record_id, source, activity, activity_unit, ";
				strSQL += "ef_value, documentation, a_nk, e_nk ";
				strSQL += "FROM " + this.WorksheetName + " WHERE ";
				strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				strSQL += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
				strSQL += "gas_id = " + ShrItems.Gas.Id.ToString() + " ";
				strSQL += "ORDER BY record_id";

				myCommand.CommandText = strSQL;
				// The delegate runs once per record and copies columns by name, so this SELECT
				// list and the columns built in InitializeIpccDataTable must stay in step.
				// Database nulls are copied into the row as DBNull.
				CmdExecutor.executeReader(myCommand, delegate(IDataRecord rd)
					{
						DataRow myRow = ipccDataTable.NewRow();
						myRow["record_id"] = rd["record_id"];
						myRow["source"] = rd["source"];
						myRow["activity"] = rd["activity"];
						myRow["activity_unit"] = rd["activity_unit"];
						myRow["ef_value"] = rd["ef_value"];
						myRow["documentation"] = rd["documentation"];
						myRow["a_nk"] = rd["a_nk"];
						myRow["e_nk"] = rd["e_nk"];

						// Add the generated row to the IpccDataTable.
						ipccDataTable.Rows.Add(myRow);
					});
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		#endregion

		#region Data Manipulation

		protected override void AddRow(DataRow row)
		{
			string strSQL = "";
			DbCommand myCommand = CmdFactory.getDbCommand();

			strSQL = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
			strSQL += "source, activity, activity_unit, ";
			strSQL += "ef_value, documentation, a_nk, e_nk) VALUES (";
			// Inventory, IPCC code and gas come from the ShrItems selection, because the grid row
			// has no columns for them.
			strSQL += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
			strSQL += "'" + ShrItems.IpccCategory.IpccCode + "', ";
			strSQL += ShrItems.Gas.Id.ToString() + ", ";
			// source, a_nk and e_nk pass the literal '' as the second argument, while
			// activity_unit and documentation pass NULL; ModifyRow uses the same pairing, so keep
			// the two methods matched.
			strSQL += Utilities.FormatStringToQueryValue(row["source"], "''") + ", ";
			strSQL += Utilities.FormatNumberToQueryValue(row["activity"]) + ", ";
			strSQL += Utilities.FormatStringToQueryValue(row["activity_unit"], "NULL") + ", ";
			strSQL += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
			strSQL += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
			strSQL += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
			strSQL += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ")";

			myCommand.CommandText = strSQL;
			CmdExecutor.executeNonQuery(myCommand);

			// Get the record_id for the inserted row.
			strSQL = "SELECT MAX(record_id) FROM " + this.WorksheetName;
			myCommand.CommandText = strSQL;
			row["record_id"] = (int)CmdExecutor.executeScalar(myCommand);
		}

		protected override void ModifyRow(DataRow row)
		{
			string strSQL = "";
			DbCommand myCommand = CmdFactory.getDbCommand();

			// Only the editable columns are updated, keyed by record_id; inventory, IPCC code and
			// gas stay as they were inserted.
			strSQL = "UPDATE " + this.WorksheetName + " SET ";
			strSQL += "source = " + Utilities.FormatStringToQueryValue(row["source"], "''") + ", ";
			strSQL += "activity = " + Utilities.FormatNumberToQueryValue(row["activity"]) + ", ";
			strSQL += "activity_unit = " + Utilities.FormatStringToQueryValue(row["activity_unit"], "NULL") + ", ";
			strSQL += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
			strSQL += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
			strSQL += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
			strSQL += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + " ";
			strSQL += "WHERE record_id = " + row["record_id"].ToString();

			myCommand.CommandText = strSQL;
			CmdExecutor.executeNonQuery(myCommand);
		}

		protected override void DeleteRow(DataRow row)
		{
			string strSQL = "";
			DbCommand myCommand = CmdFactory.getDbCommand();

			strSQL = "DELETE FROM " + this.WorksheetName + " WHERE ";
			// The Original version is read because a DataRow marked Deleted throws when its
			// current values are accessed.
			strSQL += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

			myCommand.CommandText = strSQL;
			CmdExecutor.executeNonQuery(myCommand);
		}
		#endregion

		#region EF Table
		/// <summary>
		/// Initializes a data table with EFs
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			// Do nothing
		}

		/// <summary>
		/// Fills a data table with EFs and the given calculation parameters
		/// </summary>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			// Do nothing
		}
		#endregion

		#region Emissions
		/// <summary>
		/// Computes all emissions for the given year, IpccCodes and Gas
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			DbCommand myCommand = CmdFactory.getDbCommand();
			string strSQL = "";

			try
			{
				Emission myEmission = null;

				// Build the query to generate the emission value.
				strSQL = "SELECT SUM(a.activity * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
				strSQL += "FROM ((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
				strSQL += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
				strSQL += "WHERE ";
				strSQL += "c.worksheet = '" + this.WorksheetName + "' AND ";
				strSQL += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
				strSQL += "b.[year] = " + inventoryYear.ToString() + " AND ";
				strSQL += "a.gas_id = " + gasId.ToString() + " ";
				strSQL += "GROUP BY c.em_unit_id, a.e_nk";

				myCommand.CommandText = strSQL;
				myEmission = null;

				CmdExecutor.executeReader(myCommand, delegate(IDataRecord rd)
					{
						// Each grouped record is folded into myEmission with the Emission +
						// operator, starting from null. How differing units or notation keys
						// combine is decided by that operator.
						myEmission += new Emission(gasId, rd);
					});

				// If we couldn't generate the emission value then return a 0 as the emission.
				if (myEmission == null)
					myEmission = new Emission(gasId, 0, "Gg");

				return myEmission;
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		#endregion

		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			// Returns a new empty list on every call, whatever the year or code.
			List<Activity> activityList = new List<Activity>();

			return activityList;
		}


		#region Excel Export (XML Workbook)

		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			XmlElement xmlRecordElement;
			XmlElement xmlElement;
			XmlElement xmlDataElement;

			System.Data.Common.DbCommand myCommand = CmdFactory.getDbCommand();
			// Namespace of the nil attribute used to mark database nulls in the exported elements.
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			// Selects all gases for the current inventory and the given IPCC code. SaveXmlRecord
			// reads back the same child elements, in the same order, as they are written below.
			string strSQL = "SELECT gas_id, source, activity, activity_unit, ";
			strSQL += "ef_value, documentation, a_nk, e_nk ";
			strSQL += "FROM " + this.WorksheetName + " WHERE ";
			strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			strSQL += "ipcc_code = '" + ipccCode + "'";

			myCommand.CommandText = strSQL;

			CmdExecutor.executeReader(myCommand, delegate(IDataRecord rd)
				{
					xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
					xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheetOther");

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
					xmlDataElement.InnerText = ipccCode;
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
					xmlDataElement.InnerText = rd["gas_id"].ToString();
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("source");
					// source is cast directly to string, so a DBNull in this column would throw
					// here.
					xmlDataElement.InnerText = (string)rd["source"];
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activity");
					if (rd["activity"] != System.DBNull.Value)
					{
						// Numbers are written culture-invariant so the file reads back the same
						// under any locale; on import ToSqlNumber parses them with the invariant
						// culture.
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["activity"]);
					}
					else
					{
						// A null is written as an empty element carrying the nil attribute, and
						// SaveXmlRecord turns it back into SQL NULL by checking the attribute
						// named xsi:nil.
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activityUnit");
					if (rd["activity_unit"] != System.DBNull.Value)
					{
						xmlDataElement.InnerText = rd["activity_unit"].ToString();
					}
					else
					{
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
					if (rd["ef_value"] != System.DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
					}
					else
					{
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlElement.AppendChild(xmlDataElement);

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

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
					// Notation keys are written with ToString, so a null key becomes an empty
					// element rather than a nil marker.
					xmlDataElement.InnerText = rd["a_nk"].ToString();
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
					xmlDataElement.InnerText = rd["e_nk"].ToString();
					xmlElement.AppendChild(xmlDataElement);

					xmlRecordElement.AppendChild(xmlElement);
					// Each row gets its own record element directly under the root, wrapping one
					// worksheetOther element.
					xmlRootElement.AppendChild(xmlRecordElement);
				});
		}

		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			System.Data.Common.DbCommand myCommand = CmdFactory.getDbCommand();

			// The reader moves forward only, and each ReadToFollowing skips ahead to the next
			// element with that name. The elements must therefore appear in the order
			// FillXmlWorksheetData writes them, or later fields are not found.
			xmlRecord.ReadToFollowing("ipccCode");
			string strIpccCode = xmlRecord.ReadString();

			// Records whose IPCC code is not in ipccList are skipped before anything is inserted,
			// so handleIpccCode is called only for accepted codes.
			if (!ipccList.Contains(strIpccCode))
			{
				return;
			}

			handleIpccCode(strIpccCode);

			strIpccCode = QuoteSqlString(strIpccCode);

			xmlRecord.ReadToFollowing("gasId");
			// The gas id goes through ToSqlNumber, so non-numeric or empty text throws a
			// FormatException and no row is inserted.
			string strGasId = ToSqlNumber(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("source");
			string strSource = QuoteSqlString(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("activity");
			string strActivity;
			// The attribute is checked while the reader is still on the start tag, before
			// ReadString moves past it.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				strActivity = "NULL";
			}
			else
			{
				strActivity = ToSqlNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("activityUnit");
			string strActivityUnit;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				strActivityUnit = "NULL";
			}
			else
			{
				strActivityUnit = QuoteSqlString(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("efValue");
			string strEfValue;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				strEfValue = "NULL";
			}
			else
			{
				strEfValue = ToSqlNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("documentation");
			string strDocumentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				strDocumentation = "NULL";
			}
			else
			{
				strDocumentation = QuoteSqlString(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("adNotationKey");
			// The notation keys have no nil handling, which matches the export, where they are
			// always written as text.
			string strAdNotationKey = QuoteSqlString(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("emNotationKey");
			string strEmNotationKey = QuoteSqlString(xmlRecord.ReadString());

			string strSQL =
				"INSERT INTO " +
				this.WorksheetName +
				" (inventory_id, ipcc_code, gas_id, source, " +
				"activity, activity_unit, ef_value, documentation, " +
				"a_nk, e_nk) VALUES (" +
				ShrItems.CurrentInventory.InventoryId + ", " +
				strIpccCode + ", " + strGasId + ", " + strSource + ", " + strActivity + ", " + strActivityUnit + ", " +
				strEfValue + ", " + strDocumentation + ", " +
				strAdNotationKey + ", " + strEmNotationKey + ")";

			myCommand.CommandText = strSQL;

			CmdExecutor.executeNonQuery(myCommand);
		}

		private static string QuoteSqlString(string value)
		{
			// Wraps the value in single quotes and doubles any embedded quote, and null becomes
			// ''. For example, it's becomes 'it''s'.
			return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
		}

		private static string ToSqlNumber(string value)
		{
			// Round-trips the text through double with the invariant culture, so the SQL always
			// uses a dot decimal separator. For example, "2.50" becomes "2.5". "2,5" throws,
			// because NumberStyles.Float does not allow thousands separators.
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
		}
		#endregion

		#region Summary 1.A

		/// <summary>
		/// Summmarizes the emissions before writing them to the summary row
		/// </summary>
		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			DbCommand myCommand = CmdFactory.getDbCommand();
			string strSql;

			int iInventoryId = 0;
			try
			{
				// When no inventory exists for the year, GetIdByYear throws
				// ArgumentOutOfRangeException, and the method returns without touching the row.
				iInventoryId = Inventory.GetIdByYear(year);
			}
			catch (ArgumentOutOfRangeException)
			{
				// no collection for this year available.
				return;
			}

			// Grouping by unit, gas, gas group, notation key and IPCC code gives one sum per
			// combination, so one gas can produce several records that are added together below.
			strSql = "SELECT SUM(a.activity * a.ef_value) as emissions, d.em_unit_id, ";
			strSql += "a.gas_id, b.gas_group_id, a.e_nk, a.ipcc_code ";
			strSql += "FROM " + this.WorksheetName + " a, gas b, inventory c, ipcc_gas_ass d WHERE ";
			strSql += "a.inventory_id = c.inventory_id AND ";
			strSql += "d.ipcc_code = a.ipcc_code AND ";
			strSql += "d.gas_id = a.gas_id AND ";
			strSql += "d.worksheet = '" + this.WorksheetName + "' AND ";
			strSql += "c.[year] = " + year.ToString() + " AND ";
			strSql += "b.gas_id = a.gas_id AND ";
			strSql += "a.inventory_id = " + iInventoryId.ToString() + " AND ";
			strSql += "a.ipcc_code IN (" + ipccAggList.Query + ") ";
			strSql += "GROUP BY d.em_unit_id, a.gas_id, b.gas_group_id, a.e_nk, a.ipcc_code";

			myCommand.CommandText = strSql;

			string rowKey = "";
			// The notation keys for gas ids 1 to 3 start as NE and are cleared to empty once any
			// record for that gas carries a key other than NE.
			Dictionary<short, string> eNK = new Dictionary<short, string>();
			eNK.Add((short)1, "NE");
			eNK.Add((short)2, "NE");
			eNK.Add((short)3, "NE");
			bool dataExists = false;
			CmdExecutor.executeReader(myCommand, delegate(IDataRecord rd)
				{
					// The flag is set even for records whose sum is null and which are skipped
					// right after, so notation keys are still written for them.
					dataExists = true;

					if (rd["emissions"] == System.DBNull.Value)
						return;

					// Under the 96 mapping, 2.E.5 and 2.G.4 records are filtered by gas group.
					// Group 1 counts only for IpccCode96 7 (2.E.5) or 3 (2.G.4), groups 3, 5 and 7
					// count only for codes starting with 2, and total accepts both.
					if (ipccAggList.Is96Mapping && (string)rd["ipcc_code"] == "2.E.5")
					{
						if ((short)rd["gas_group_id"] == 1 && ipccAggList.IpccCode96 != "7" && ipccAggList.IpccCode96 != "total")
							return;

						if ((short)rd["gas_group_id"] == 3 || (short)rd["gas_group_id"] == 5 || (short)rd["gas_group_id"] == 7)
							if (!ipccAggList.IpccCode96.StartsWith("2") && ipccAggList.IpccCode96 != "total")
								return;
					}
					if (ipccAggList.Is96Mapping && (string)rd["ipcc_code"] == "2.G.4")
					{
						if ((short)rd["gas_group_id"] == 1 && ipccAggList.IpccCode96 != "3" && ipccAggList.IpccCode96 != "total")
							return;

						if ((short)rd["gas_group_id"] == 3 || (short)rd["gas_group_id"] == 5 || (short)rd["gas_group_id"] == 7)
							if (!ipccAggList.IpccCode96.StartsWith("2") && ipccAggList.IpccCode96 != "total")
								return;
					}

					// When amount stays true, the value is added in CO2 equivalent; the cases that
					// set it to false add plain Gg to a column for a single gas.
					bool amount = true;
					Emission emission;

					switch ((short)rd["gas_group_id"])
					{
						// GHGs
						case (1):
							{
								amount = false;
								switch ((short)rd["gas_id"])
								{
									case ((short)1): rowKey = "em_co2"; break;
									case ((short)2): rowKey = "em_ch4"; break;
									case ((short)3): rowKey = "em_n2o"; break;
								}
								// Any key other than NE on a record for this gas clears the NE
								// default written at the end.
								if (Utilities.Convert2StringOrDefault(rd["e_nk"], "") != "NE")
									eNK[(short)rd["gas_id"]] = "";

								break;
							}
						case (3):
							{
								// Under the 96 mapping, HFC gas ids 36 and 41 get their own
								// columns in Gg and other HFCs go to em_hfc_other in CO2
								// equivalent. Without that mapping, all HFCs sum into em_hfc as
								// CO2 equivalent.
								if (ipccAggList.Is96Mapping)
								{
									switch ((short)rd["gas_id"])
									{
										case (36):
											{
												rowKey = "em_hfc_23";
												amount = false;
												break;
											}
										case (41):
											{
												rowKey = "em_hfc_134";
												amount = false;
												break;
											}
										default:
											{
												rowKey = "em_hfc_other";
												break;
											}
									}
								}
								else
								{
									rowKey = "em_hfc";
								}
								break;
							}
						case (5):
							{
								// Same split as for HFCs: gas ids 61 and 62 go to their own
								// columns in Gg under the 96 mapping, and the rest go to
								// em_pfc_other, or to em_pfc without that mapping.
								if (ipccAggList.Is96Mapping)
								{
									switch ((short)rd["gas_id"])
									{
										case (61):
											{
												rowKey = "em_pfc_cf4";
												amount = false;
												break;
											}
										case (62):
											{
												rowKey = "em_pfc_c2f6";
												amount = false;
												break;
											}
										default:
											{
												rowKey = "em_pfc_other";
												break;
											}
									}
								}
								else
								{
									rowKey = "em_pfc";
								}
								break;
							}
						case (7):
							{
								rowKey = "em_sf6";
								// SF6 is added in Gg under the 96 mapping and in CO2 equivalent
								// otherwise.
								if (ipccAggList.Is96Mapping)
								{
									amount = false;
								}
								break;
							}
						case (6):
							{
								amount = false;
								switch ((short)rd["gas_id"])
								{
									case 68: rowKey = "em_so2"; break;
									case 69: rowKey = "em_nox"; break;
									case 70: rowKey = "em_nmvoc"; break;
									case 71: rowKey = "em_co"; break;
								}
								break;
							}
						// Other GHGs
						default:
							{
								rowKey = "em_ohg1";
								break;
							}
					}
					// A record is dropped when the summary table has no column with the chosen
					// key.
					if (!row.Table.Columns.Contains(rowKey))
						return;

					emission = new Emission((short)rd["gas_id"], (double)rd["emissions"], (short)rd["em_unit_id"]);
					if (amount)
					{
						// A gas without a GWP value cannot be converted to CO2 equivalent. Outside
						// the 96 mapping it is summed in Gg into em_ohg2, and under that mapping
						// it is not added anywhere.
						if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
						{
							// Adds to the running cell value, where an empty cell starts from 0.
							// For example, a cell holding 1.5 plus a record worth 0.5 Gg CO2
							// equivalent becomes 2.0.
							row[rowKey] = Utilities.Convert2DoubleOrDefault(row[rowKey], 0) + emission.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
						}
						else if (!ipccAggList.Is96Mapping)
						{
							row["em_ohg2"] = Utilities.Convert2DoubleOrDefault(row["em_ohg2"], 0) + emission.ToGg().Value;
						}
					}
					else
					{
						row[rowKey] = Utilities.Convert2DoubleOrDefault(row[rowKey], 0) + emission.ToGg().Value;
					}
				});

			// Notation keys
			if (dataExists && !(bool)row["aggregated"])
			{
				if (row.Table.Columns.Contains("co2_nk"))
					row["co2_nk"] = eNK[(short)1];
				if (row.Table.Columns.Contains("ch4_nk"))
					row["ch4_nk"] = eNK[(short)2];
				if (row.Table.Columns.Contains("n2o_nk"))
					row["n2o_nk"] = eNK[(short)3];
			}
		}

		#endregion

		#region Uncertainty Analysis

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
			// Do nothing
		}
		#endregion

		private string Source
		{
			get
			{
				// Column captions come from text lookups; EmissionFactor below joins two of them
				// in the form "first (second)".
				return this.getText(766);
			}
		}
		private string ActivityData
		{
			get
			{
				return this.getText(1607);
			}
		}
		private string ActivityUnit
		{
			get
			{
				return this.getText(1608);
			}
		}
		private string EmissionFactor
		{
			get
			{
				return string.Format("{0} ({1})", this.getText(220), this.getText(1606));
			}
		}


		#region IEnergyBackgroundTable2DataProvider Members

		public void FillEnergyBackgroundTable2RowActivityData(Inventory inventory, IpccCategory ipcc, DataRow row)
		{
			// We do nothing in this case!
		}

		public void FillEnergyBackgroundTable2RowEmissions(Inventory inventory, IpccCategory ipcc, DataRow row)
		{
			DbCommand myCommand = CmdFactory.getDbCommand();
			string strSQL = string.Empty;

			// Get aggregation list
			strSQL = "SELECT DISTINCT a.ipcc_code_agg ";
			strSQL += "FROM ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
			strSQL += "b.ipcc_code = a.ipcc_code_agg AND ";
			strSQL += "c.ipcc_code = b.ipcc_code AND ";
			strSQL += "a.ipcc_code = '" + ipcc.IpccCode + "' AND ";
			strSQL += "b.worksheet = 'worksheet_other' AND ";
			strSQL += "(b.tier_id = 0 OR b.tier_id = c.tier_id)";
			myCommand.CommandText = strSQL;

			IpccAggList aggList = new IpccAggList();
			aggList.Worksheet = this.WorksheetName;
			CmdExecutor.executeReader(myCommand, delegate(IDataRecord rd)
				{
					aggList.IpccCodeList.Add((string)rd["ipcc_code_agg"]);
				});

			// No agglist found!
			// This can happen, if the current IpccCode is not related to this worksheet (according to ipcc_worksheet_ass)
			if (aggList.IpccCodeList.Count == 0)
				return;


			// Get emission data
			strSQL = "SELECT gas_id, (activity * ef_value) as emissions, a_nk, e_nk ";
			// Unlike ComputeEmissions, this reads worksheet_other by its fixed name, takes each
			// record's product with no unit conversion, and covers gas ids 1 to 3 only.
			strSQL += "FROM worksheet_other WHERE ";
			strSQL += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
			strSQL += "ipcc_code IN (" + aggList.Query + ") AND ";
			strSQL += "gas_id IN (1,2,3)"; // GHGs only
			myCommand.CommandText = strSQL;

			// Notation keys
			Dictionary<short, string> eNK = new Dictionary<short, string>();
			eNK.Add((short)1, "NE");
			eNK.Add((short)2, "NE");
			eNK.Add((short)3, "NE");

			bool dataExists = false;
			CmdExecutor.executeReader(myCommand, delegate(IDataRecord rd)
			{
				dataExists = true;

				// Each record adds activity times emission factor to its gas column; a null
				// product counts as 0.
				switch ((short)rd["gas_id"])
				{
					case 1:
						row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) + Utilities.Convert2DoubleOrDefault(rd["emissions"], 0);
						break;
					case 2:
						row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) + Utilities.Convert2DoubleOrDefault(rd["emissions"], 0);
						break;
					case 3:
						row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) + Utilities.Convert2DoubleOrDefault(rd["emissions"], 0);
						break;
				}
				// Compute Notation keys
				if (Utilities.Convert2StringOrDefault(rd["e_nk"], "") != "NE")
					eNK[(short)rd["gas_id"]] = "";

			});

			// Store Notation keys
			if (!dataExists || !ipcc.IsFinal)
			{
				row["co2_notation_key"] = "";
				row["ch4_notation_key"] = "";
				row["n2o_notation_key"] = "";
			}
			else
			{
				row["co2_notation_key"] = eNK[(short)1];
				row["ch4_notation_key"] = eNK[(short)2];
				row["n2o_notation_key"] = eNK[(short)3];
			}
			// Related worksheet data
			bool doCompute;
			// A related worksheet contributes when its target list shares at least one aggregate
			// code. It then adds its CO2, CH4 and N2O emissions in Gg for the inventory year to
			// the same columns.
			foreach (IWorksheetRelated rw in WSManager.RelatedWorksheets)
			{
				doCompute = false;
				foreach (string s in aggList.IpccCodeList)
				{
					if (rw.IpccCodeTargetList.Contains(s))
						doCompute = true;
				}
				if (doCompute)
				{
					row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) + rw.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList, (short)1).ToGg().Value;
					row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) + rw.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList, (short)2).ToGg().Value;
					row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) + rw.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList, (short)3).ToGg().Value;
				}
			}
		}

		#endregion

		#region IListUsedGases Members

		public IList<Gas> GetUsedGasesList(Inventory inventory, IpccCategory ipccCategory)
		{
			DbCommand myCommand = CmdFactory.getDbCommand();
			string strSQL = string.Empty;
			IList<Gas> gasList = new List<Gas>();

			// Returns the distinct gases stored for this inventory and category, each resolved
			// through MngGas, or an empty list when there are no rows.
			strSQL = "SELECT DISTINCT gas_id FROM " + this.WorksheetName + " WHERE ";
			strSQL += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
			strSQL += "ipcc_code = '" + ipccCategory.IpccCode + "'";
			
			myCommand.CommandText = strSQL;

			CmdExecutor.executeReader(myCommand, delegate(IDataRecord rd)
				{
					gasList.Add(Managers.MngGas.GetItem((short)rd["gas_id"]));
				});
			return gasList;
		}

		#endregion


	}
	#endregion
}
