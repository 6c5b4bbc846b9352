/*
 * Keeps one worksheet's rows in the worksheet_2B5b table for each inventory and moves them between
 * the database, a bound IpccDataTable, XML and emission totals. A new inventory gets one blank row
 * with ipcc_code '2.B.5' and gas_id 1, and copying an inventory duplicates its rows under the
 * target id. InitializeIpccDataTable defines the columns and parameters that FillWorksheetData
 * then loads and ModifyRow writes back by record_id, while the AddRow and DeleteRow hooks do
 * nothing. ComputeEmissions sums activity times emission factor per emission unit, and the
 * uncertainty methods read limits from uncertainty_ad and uncertainty_ef and update or insert them
 * there. FillXmlWorksheetData and SaveXmlRecord write and read the same element order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
	class ws2B5b : AWorksheet
	{
		public ws2B5b(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{ }

		/// <summary>
		/// Inserts the one starting row for a new inventory, with activity, ef_value and
		/// documentation NULL and a_nk and e_nk empty strings. ModifyRow and SaveXmlRecord only
		/// ever UPDATE, so without this row they would have nothing to match.
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string comm = string.Empty;

			// worksheet_2B5b
			comm = "INSERT INTO worksheet_2B5b (inventory_id, ipcc_code, gas_id, activity, a_nk, ef_value, e_nk, documentation) ";
			comm += "VALUES (";
			comm += inventory.InventoryId.ToString() + ", '2.B.5', 1,  NULL, '', NULL, '', NULL)";
			command.CommandText = comm;
			CmdExecutor.executeNonQuery(command);
		}

		/// <summary>
		/// No uncertainty rows are created up front; SaveAdUncertainties and SaveEfUncertainties
		/// insert them on the first save.
		/// </summary>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		/// <summary>
		/// Copies every worksheet_2B5b row of the source inventory in one INSERT ... SELECT,
		/// replacing only inventory_id with the target's id. record_id is not in the column list,
		/// so the copies do not take the source record ids.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string comm = string.Empty;

			// worksheet_2B5b
			comm = "INSERT INTO worksheet_2B5b (inventory_id, ipcc_code, gas_id, ";
			comm += "activity, a_nk, ef_value, e_nk, documentation) ";
			comm += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
			comm += "activity, a_nk, ef_value, e_nk, documentation ";
			comm += "FROM worksheet_2B5b WHERE ";
			comm += "inventory_id = " + sourceInventory.InventoryId.ToString();
			command.CommandText = comm;
			CmdExecutor.executeNonQuery(command);
		}

		/// <summary>
		/// Uncertainty limits are not carried over when an inventory is copied.
		/// </summary>
		protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
		{
		}

		protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
		{
		}

		/// <summary>
		/// Rebuilds the schema from scratch and registers two parameters. Rows and columns are
		/// cleared first because adding a column whose name already exists throws, so a second call
		/// would otherwise fail.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			// The DataColumns in the Ipccdatatable are bound to Controls.
			DataColumn curDataColumn = null;

			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);

			// Parameters is emptied before anything is added so that indices 0 and 1 below refer
			// to the activity and emission factor entries.
			Parameters.Clear();

			curDataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
			curDataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(curDataColumn);

			curDataColumn = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
			curDataColumn.AllowDBNull = false;
			ipccDataTable.Columns.Add(curDataColumn);

			curDataColumn = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
			curDataColumn.AllowDBNull = false;
			ipccDataTable.Columns.Add(curDataColumn);

			curDataColumn = new DataColumn("activity", System.Type.GetType("System.Double"));
			curDataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(curDataColumn);
			// Parameters[0] is tied to the activity column, labelled by the Activity property, and
			// given the column name a_nk.
			Parameters.Add(new TimeseriesParameter<double?, int>(curDataColumn, Activity, ParameterType.ActivityData, "a_nk"));
			curDataColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
			curDataColumn.AllowDBNull = false;
			ipccDataTable.Columns.Add(curDataColumn);

			curDataColumn = new DataColumn("ef_value", System.Type.GetType("System.Double"));
			curDataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(curDataColumn);
			Parameters.Add(new TimeseriesParameter<double?, int>(curDataColumn, EmissionFactor, ParameterType.EmissionFactor,"e_nk"));
			// Makes the emission factor parameter a child of the activity parameter; this relies
			// on activity having been added first, at index 0.
			Parameters[1].ParentParameter = Parameters[0];
			curDataColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
			curDataColumn.AllowDBNull = false;
			ipccDataTable.Columns.Add(curDataColumn);

			curDataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
			curDataColumn.AllowDBNull = true;
			// NewRow fills this default, so a new row has an empty string here instead of DBNull.
			curDataColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(curDataColumn);
		}

		/// <summary>
		/// Loads every row of the current inventory, taken from ShrItems.CurrentInventory and not
		/// from an argument, in record_id order. Each reader field is copied by name into a new
		/// row. The table is cleared first so that repeated calls do not pile up rows.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			string comm = string.Empty;

			comm = "SELECT record_id, ipcc_code, gas_id, activity, a_nk, ef_value, e_nk, documentation ";
			comm += "FROM worksheet_2B5b WHERE ";
			comm += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
			comm += "ORDER BY record_id";

			DbCommand command = CmdFactory.getDbCommand();
			command.CommandText = comm;

			ipccDataTable.Clear();

			CmdExecutor.executeReader(command, delegate(IDataRecord data)
			{
				DataRow row = ipccDataTable.NewRow();
				row["record_id"] = data["record_id"];
				row["ipcc_code"] = data["ipcc_code"];
				row["gas_id"] = data["gas_id"];
				row["activity"] = data["activity"];
				row["a_nk"] = data["a_nk"];
				row["ef_value"] = data["ef_value"];
				row["e_nk"] = data["e_nk"];
				row["documentation"] = data["documentation"];
				ipccDataTable.Rows.Add(row);
			});

		}

		protected override void AddRow(DataRow row)
		{
		}

		protected override void ModifyRow(DataRow row)
		{
			string comm = string.Empty;
			DbCommand command = CmdFactory.getDbCommand();

			comm = "UPDATE worksheet_2B5b SET ";
			comm += "activity = " + (row["activity"] == DBNull.Value ? "NULL" : Utilities.ToCultureInvariantString(row["activity"])) + ", ";
			comm += "a_nk = " + (row["a_nk"] == DBNull.Value ? "NULL" : "@a_nk") + ", ";
			comm += "ef_value = " + (row["ef_value"] == DBNull.Value ? "NULL" : Utilities.ToCultureInvariantString(row["ef_value"])) + ", ";
			comm += "e_nk = " + (row["e_nk"] == DBNull.Value ? "NULL" : "@e_nk") + ", ";
			comm += "documentation = " + (row["documentation"] == DBNull.Value ? "NULL" : "@documentation") + " ";
			comm += "WHERE record_id = " + row["record_id"].ToString();
			if (row["a_nk"] != DBNull.Value)
			{
				AddParameter(command, "@a_nk", row["a_nk"].ToString());
			}
			if (row["e_nk"] != DBNull.Value)
			{
				AddParameter(command, "@e_nk", row["e_nk"].ToString());
			}
			if (row["documentation"] != DBNull.Value)
			{
				AddParameter(command, "@documentation", row["documentation"].ToString());
			}
			command.CommandText = comm;
			CmdExecutor.executeNonQuery(command);
		}

		protected override void DeleteRow(DataRow row)
		{
		}

		public override void InitializeEFTable(IpccEfTable efTable)
		{
		}

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}

		/// <summary>
		/// Sums activity times ef_value over rows matching one gas, year and set of IPCC codes,
		/// with a NULL in either factor counted as 0. Example: rows 10 × 0.5 and NULL × 2 give 5.
		/// The year is matched through the inventory table, ipcc_gas_ass is limited to this
		/// worksheet's name, and one group is returned per em_unit_id and e_nk pair.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			DbCommand command;
			string comm;

			command = CmdFactory.getDbCommand();
			comm = string.Empty;

			Emission em = null;

			comm = string.Format(@"SELECT SUM(IIF(IsNull(w.activity), 0, w.activity) * IIF(IsNull(w.ef_value), 0, w.ef_value)) AS emissions, ua.em_unit_id, w.e_nk AS e_nk
                                    FROM ((worksheet_2B5b w INNER JOIN
                                            ipcc_gas_ass ua ON ua.ipcc_code = w.ipcc_code AND ua.gas_id = w.gas_id) INNER JOIN
                                            inventory i ON i.inventory_id = w.inventory_id)
                                    WHERE (w.gas_id = {0}) AND (i.[year] = {1}) AND (ua.worksheet = '{3}') AND (w.ipcc_code IN ({2}))
                                    GROUP BY ua.em_unit_id, w.e_nk", gasId, inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), WorksheetName);
			command.CommandText = comm;
			CmdExecutor.executeReader(command, delegate(IDataRecord data)
			{
				// Each group is added to the running total with Emission's + operator, starting
				// from null.
				em += new Emission(gasId, data);
			});

			// If no rows matched, em is still null, so a zero emission in Gg is returned instead.
			return em ?? new Emission(gasId, 0d, "Gg");
		}

		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			// Adds the gas 1 total for the aggregated codes, converted to Gg, to the value already
			// in em_co2. The double cast needs em_co2 to hold a number, not DBNull.
			row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1).ToGg().Value;
		}

        /// <summary>
        /// Returns one Activity per worksheet row for the given year and IPCC code, each with the
        /// same fixed description. The activity unit comes from the ipcc_worksheet_ass entry for
        /// this worksheet. An empty list means that no rows matched.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			DbCommand command = CmdFactory.getDbCommand();
			var actList = new List<Activity>();

			string comm = "SELECT 'Calcium Carbide Used in Acetylene Production' AS description, ws.activity AS activity, ";
			comm += "ipccws.activity_unit_id, ws.a_nk ";
			comm += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
			comm += "WHERE ";
			comm += "ws.inventory_id = i.inventory_id AND ";
			comm += "i.year = " + inventoryYear.ToString() + " AND ";
			comm += "ipccws.worksheet = '" + WorksheetName + "' AND ";
			comm += "ipccws.ipcc_code = ws.ipcc_code AND ";
			comm += "ws.ipcc_code = '" + ipccCode + "'";
			command.CommandText = comm;
			CmdExecutor.executeReader(command, delegate(IDataRecord data)
			{
				actList.Add(new Activity(data));
			});

			return actList;
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}

		/// <summary>
		/// Reads the activity-data limits for the inventory and code in param. If no row exists,
		/// adLimits is left as it was, and if several match, the last one read wins.
		/// </summary>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string comm = string.Empty;

			comm = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad WHERE ";
			comm += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			comm += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";
			command.CommandText = comm;
			CmdExecutor.executeReader(command, delegate(IDataRecord data)
			{
				adLimits.LowerLimit = (double)data["ad_u_lower"];
				adLimits.UpperLimit = (double)data["ad_u_upper"];
			});
		}

		/// <summary>
		/// Same as FillAdUncertainties, with gas_id added to the key.
		/// </summary>
		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string comm = string.Empty;

			comm = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef WHERE ";
			comm += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			comm += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			comm += "gas_id = " + param.Gas.Id.ToString();
			command.CommandText = comm;
			CmdExecutor.executeReader(command, delegate(IDataRecord data)
			{
				efLimits.LowerLimit = (double)data["ef_u_lower"];
				efLimits.UpperLimit = (double)data["ef_u_upper"];
			});
		}

		/// <summary>
		/// Tries an UPDATE first and inserts a new row only when the UPDATE changed zero rows. The
		/// inventory key here comes from ShrItems.CurrentInventory, not from param.InventoryId as
		/// in FillAdUncertainties.
		/// </summary>
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string comm = string.Empty;

			comm = "UPDATE uncertainty_ad SET ";
			comm += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
			comm += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
			comm += "WHERE ";
			comm += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			comm += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";
			command.CommandText = comm;
			if(CmdExecutor.executeNonQuery(command) == 0)
			{
				comm = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, ad_u_lower, ad_u_upper) VALUES (";
				comm += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				comm += "'" + param.IpccCategory.IpccCode + "', ";
				comm += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
				comm += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
				command.CommandText = comm;
				CmdExecutor.executeNonQuery(command);
			}
		}

		/// <summary>
		/// Same update-then-insert as SaveAdUncertainties, with gas_id added both to the key and to
		/// the inserted values.
		/// </summary>
		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string comm = string.Empty;

			comm = "UPDATE uncertainty_ef SET ";
			comm += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
			comm += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
			comm += "WHERE ";
			comm += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			comm += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			comm += "gas_id = " + param.Gas.Id.ToString();
			command.CommandText = comm;
			if(CmdExecutor.executeNonQuery(command) == 0)
			{
				comm = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				comm += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				comm += "'" + param.IpccCategory.IpccCode + "', ";
				comm += param.Gas.Id.ToString() + ", ";
				comm += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
				comm += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
				command.CommandText = comm;
				CmdExecutor.executeNonQuery(command);
			}
		}

		/// <summary>
		/// Appends one record element per row of the current inventory and given code. Each wraps a
		/// worksheet2B5b element whose children are ipccCode, gasId, activity, a_nk, ef_value, e_nk
		/// and documentation in that order, the order in which SaveXmlRecord reads them back.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			XmlElement xmlRecordElement, xmlWsDataElement, xmlDataElement;
			
			DbCommand command = CmdFactory.getDbCommand();
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

			string comm = "SELECT gas_id, activity, a_nk, ef_value, e_nk, documentation ";
			comm += "FROM worksheet_2B5b WHERE ";
			comm += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			comm += "ipcc_code = '" + ipccCode + "'";
			command.CommandText = comm;
			CmdExecutor.executeReader(command, delegate(IDataRecord rd)
			{
				xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
				xmlWsDataElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B5b");

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				xmlDataElement.InnerText = ipccCode;
				xmlWsDataElement.AppendChild(xmlDataElement);
				
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
				xmlDataElement.InnerText = rd["gas_id"].ToString();
				xmlWsDataElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activity");
				if(rd["activity"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["activity"]);
				}
				else
				{
					// A NULL value becomes an empty element with nil="true" in the XML Schema
					// instance namespace; SaveXmlRecord checks for this to write NULL back.
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlWsDataElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("a_nk");
				// a_nk and e_nk are cast directly to string, so they must not be NULL in the
				// table, or the cast throws.
				xmlDataElement.InnerText = (string)rd["a_nk"];
				xmlWsDataElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ef_value");
				if (rd["ef_value"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlWsDataElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("e_nk");
				xmlDataElement.InnerText = (string)rd["e_nk"];
				xmlWsDataElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if (rd["documentation"] != DBNull.Value)
				{
					xmlDataElement.InnerText = (string)rd["documentation"];
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlWsDataElement.AppendChild(xmlDataElement);


				xmlRecordElement.AppendChild(xmlWsDataElement);
				xmlRootElement.AppendChild(xmlRecordElement);
			});
		}

		/// <summary>
		/// Reads one record written by FillXmlWorksheetData and updates the matching row of the
		/// current inventory by code and gas. It never inserts, so a record with no such row
		/// changes nothing. A code not in ipccList ends the call before handleIpccCode is invoked.
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{			
			DbCommand command = CmdFactory.getDbCommand();				
			// ReadToFollowing only moves forward, so the reads below must keep the written element
			// order.
			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();
			if(!ipccList.Contains(ipccCode))
			{
				return;
			}
			handleIpccCode(ipccCode);

			ipccCode = "'" + ipccCode + "'";
			xmlRecord.ReadToFollowing("gasId");
			// Parsing gasId as an int and formatting it again means only a number goes into the
			// SQL text; a non-numeric value throws FormatException.
			string gasId = int.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			
			xmlRecord.ReadToFollowing("activity");
			string activity;
			// The attribute is checked while the reader is still on the start tag, before
			// ReadString. Example: a nil activity yields "activity = NULL" with no parameter,
			// while a value of 12.5 adds @activity = 12.5.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				activity = "NULL";
			}
			else
			{
				AddParameter(command, "@activity", double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture));
				activity = "@activity";
			}

			xmlRecord.ReadToFollowing("a_nk");
			AddParameter(command, "@a_nk", xmlRecord.ReadString());
			string aNK = "@a_nk";

			xmlRecord.ReadToFollowing("ef_value");
			string efValue;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				efValue = "NULL";
			}
			else
			{
				AddParameter(command, "@ef_value", double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture));
				efValue = "@ef_value";
			}

			xmlRecord.ReadToFollowing("e_nk");
			AddParameter(command, "@e_nk", xmlRecord.ReadString());
			string eNK = "@e_nk";
			
			xmlRecord.ReadToFollowing("documentation");
			string doc;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				doc = "NULL";
			}
			else
			{
				AddParameter(command, "@documentation", xmlRecord.ReadString());
				doc = "@documentation";
			}

			// The placeholders appear in the same order in which the parameters were added:
			// activity, a_nk, ef_value, e_nk, documentation.
			string comm = "UPDATE worksheet_2B5b SET ";
			comm += "activity = " + activity + ", ";
			comm += "a_nk = " + aNK + ", ";
			comm += "ef_value = " + efValue + ", ";
			comm += "e_nk = " + eNK + ", ";
			comm += "documentation = " + doc + " ";
			comm += "WHERE ";
			comm += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			comm += "ipcc_code = " + ipccCode +" AND ";
			comm += "gas_id = " + gasId;
			command.CommandText = comm;
			CmdExecutor.executeNonQuery(command);
		}

		/// <summary>
		/// Resets the rows for this inventory and code to blank values instead of deleting them, so
		/// the rows that ModifyRow and SaveXmlRecord update remain. Unlike the initial insert,
		/// documentation becomes an empty string and not NULL.
		/// </summary>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand command = CmdFactory.getDbCommand();
			DbCommand delCommand = CmdFactory.getDbCommand();
			string comm = string.Empty;

			comm = "UPDATE worksheet_2B5b SET ";
			comm += "activity = NULL, ";
			comm += "a_nk = '', ";
			comm += "ef_value = NULL, ";
			comm += "e_nk = '', ";
			comm += "documentation = '' ";
			comm += "WHERE ";
			comm += "inventory_id = " + inventoryId + " AND ";
			comm += "ipcc_code = '" + ipccCode + "'";
			command.CommandText = comm;
			CmdExecutor.executeNonQuery(command);
		}

		/// <summary>
		/// A null value is stored as DBNull.Value so that the database receives NULL.
		/// </summary>
		private static void AddParameter(DbCommand command, string name, object value)
		{
			DbParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = value ?? DBNull.Value;
			command.Parameters.Add(parameter);
		}

		/// <summary>
		/// Caption for the activity parameter, in the form "text (text)" built from two getText
		/// entries.
		/// </summary>
		private string Activity
		{
			get
			{
				return string.Format("{0} ({1})", getText(335), getText(158));
			}
		}

		/// <summary>
		/// Caption for the emission factor parameter, in the form "text (text/text)".
		/// </summary>
		private string EmissionFactor
		{
			get
			{
				return string.Format("{0} ({1}/{2})", getText(220), getText(160), getText(334));
			}
		}
	}
}
