/*
 * Moves the rows of one worksheet table, named by WorksheetName, between the database, an editable
 * IpccDataTable, XML files and emission totals. InitializeIpccDataTable must run first: it defines
 * the columns and the Parameters list that FillWorksheetData, AddRow, ModifyRow and DeleteRow rely
 * on, and record_id ties each grid row to its database row. ComputeEmissions sums produced ×
 * ef_value × (1 − destruction × utilisation) by unit and notation key, and AddEmissions adds that
 * total, in Gg, to a summary row. FillXmlWorksheetData and SaveXmlRecord write and read the same
 * eight fields in the same order, with an xsi:nil attribute standing for a database NULL. The
 * current inventory, IPCC category and gas come from ShrItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
	/// <summary>
	/// Each SQL statement below is built as text from WorksheetName, which is also the table name,
	/// together with ids taken from ShrItems or passed in by the caller.
	/// </summary>
	internal class ws2B3_T2 : AWorksheet
	{
		#region Constructors

		public ws2B3_T2(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Empty, so creating an inventory adds no worksheet rows; the user adds them later through
		/// AddRow.
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
		}

		/// <summary>
		/// Adds one activity-data uncertainty row for this worksheet with the fixed bounds -2 and
		/// 2; the emission factor initializer below adds none.
		/// </summary>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
			DbCommand updateCmd = CmdFactory.getDbCommand();
			string sqlCmd = string.Empty;

			sqlCmd = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
			sqlCmd += inventory.InventoryId.ToString() + ", '2.B.3', '" + WorksheetName + "', -2, 2)";

			updateCmd.CommandText = sqlCmd;
			CmdExecutor.executeNonQuery(updateCmd);
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		/// <summary>
		/// Copies every row of the source inventory into the target inventory with a single INSERT
		/// … SELECT. record_id is not in the column list, so the copied rows do not reuse the
		/// source ids.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand updateCmd = CmdFactory.getDbCommand();
			string sqlCmd = string.Empty;

			sqlCmd = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, produced, ef_value, ";
			sqlCmd += "destruction, utilisation, documentation, a_nk, e_nk) ";
			sqlCmd += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, produced, ef_value, ";
			sqlCmd += "destruction, utilisation, documentation, a_nk, e_nk ";
			sqlCmd += "FROM " + WorksheetName + " WHERE ";
			sqlCmd += "inventory_id = " + sourceInventory.InventoryId.ToString();

			updateCmd.CommandText = sqlCmd;
			CmdExecutor.executeNonQuery(updateCmd);
		}

		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			// Rows and columns are both cleared, and Parameters is emptied below, so calling this
			// again rebuilds the layout instead of adding to it.
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			System.Data.DataColumn column = null;

			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
			Parameters.Clear();

			column = new System.Data.DataColumn("record_id", Type.GetType("System.Int32"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);

			column = new System.Data.DataColumn("produced", Type.GetType("System.Double"));
			column.AllowDBNull = true;

			ipccDataTable.Columns.Add(column);
			// This must stay the first parameter added, because each emission factor parameter
			// below sets Parameters[0] as its parent.
			Parameters.Add(new TimeseriesParameter<Nullable<Double>, Int32>(column, LegendProduced, ParameterType.ActivityData, "a_nk"));

			column = new System.Data.DataColumn("ef_value", Type.GetType("System.Double"));
			column.AllowDBNull = true;

			ipccDataTable.Columns.Add(column);
			Parameters.Add(new TimeseriesParameter<Nullable<Double>, Int32>(column, LegendEmissionFactor, ParameterType.EmissionFactor, "e_nk"));
			// Parameters.Count - 1 is the entry just added, so this links the emission factor to
			// the produced parameter.
			Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

			column = new System.Data.DataColumn("destruction", Type.GetType("System.Double"));
			column.AllowDBNull = true;

			ipccDataTable.Columns.Add(column);
			// Destruction and utilisation are added as EmissionFactor parameters that share the
			// e_nk notation column with ef_value.
			Parameters.Add(new TimeseriesParameter<Nullable<Double>, Int32>(column, LegendDestruction, ParameterType.EmissionFactor, "e_nk"));
			Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

			column = new System.Data.DataColumn("utilisation", Type.GetType("System.Double"));
			column.AllowDBNull = true;

			ipccDataTable.Columns.Add(column);
			Parameters.Add(new TimeseriesParameter<Nullable<Double>, Int32>(column, LegendUtilisation, ParameterType.EmissionFactor, "e_nk"));
			Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

			column = new System.Data.DataColumn("a_nk", Type.GetType("System.String"));
			// The notation key columns default to an empty string rather than DBNull, so a new
			// grid row already holds a string there.
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);

			column = new System.Data.DataColumn("e_nk", Type.GetType("System.String"));
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);

			column = new System.Data.DataColumn("documentation", Type.GetType("System.String"));
			column.AllowDBNull = true;
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);
		}

		/// <summary>
		/// Keeps the columns and replaces only the rows, so InitializeIpccDataTable must have run
		/// first, or the row["…"] assignments throw because the columns do not exist.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlCmd = "";

			ipccDataTable.Clear();

			try
			{
				sqlCmd = "SELECT record_id, produced, ef_value, destruction, utilisation, a_nk, e_nk, documentation ";
				sqlCmd += "FROM " + WorksheetName + " WHERE ";
				sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
				sqlCmd += "ORDER BY record_id";

				cmd.CommandText = sqlCmd;

				// The delegate runs once per record, in record_id order, and adds one grid row for
				// each.
				CmdExecutor.executeReader(cmd, delegate(System.Data.IDataRecord rd)
				{
					System.Data.DataRow row = ipccDataTable.NewRow();
					row["record_id"] = rd["record_id"];
					row["produced"] = rd["produced"];
					row["ef_value"] = rd["ef_value"];
					row["destruction"] = rd["destruction"];
					row["utilisation"] = rd["utilisation"];
					row["a_nk"] = rd["a_nk"];
					row["e_nk"] = rd["e_nk"];
					row["documentation"] = rd["documentation"];
					ipccDataTable.Rows.Add(row);
				});
			}
			catch (Exception ex)
			{
				// Any failure is rethrown to the caller; rows added before the failure stay in the
				// table.
				throw ex;
			}
		}

		/// <summary>
		/// Inserts a new grid row under the current inventory, category and gas. The numbers go
		/// through FormatNumberToQueryValue; the notation keys pass string.Empty and documentation
		/// passes "NULL" as the second argument of FormatStringToQueryValue.
		/// </summary>
		protected override void AddRow(System.Data.DataRow row)
		{
			string sqlCmd = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			sqlCmd = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
			sqlCmd += "produced, ef_value, destruction, utilisation, a_nk, e_nk, documentation) VALUES (";
			sqlCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
			sqlCmd += "'" + ShrItems.IpccCategory.IpccCode + "', ";
			sqlCmd += ShrItems.Gas.Id.ToString() + ", ";
			sqlCmd += Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
			sqlCmd += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
			sqlCmd += Utilities.FormatNumberToQueryValue(row["destruction"]) + ", ";
			sqlCmd += Utilities.FormatNumberToQueryValue(row["utilisation"]) + ", ";
			sqlCmd += Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
			sqlCmd += Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
			sqlCmd += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

			cmd.CommandText = sqlCmd;
			CmdExecutor.executeNonQuery(cmd);

			//get the record id of the newly inserted row
			sqlCmd = "SELECT @@Identity";
			cmd.CommandText = sqlCmd;
			// The identity is read only after the INSERT and written back into the row, so a later
			// ModifyRow or DeleteRow can find the database row by record_id.
			row["record_id"] = (Int32)CmdExecutor.executeScalar(cmd);
		}

		/// <summary>
		/// Rewrites every editable column of the database row that matches the grid row's current
		/// record_id. inventory_id, ipcc_code and gas_id keep the values set when the row was
		/// inserted.
		/// </summary>
		protected override void ModifyRow(System.Data.DataRow row)
		{
			string sqlCmd = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			sqlCmd = "UPDATE " + WorksheetName + " SET ";
			sqlCmd += "produced = " + Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
			sqlCmd += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
			sqlCmd += "destruction = " + Utilities.FormatNumberToQueryValue(row["destruction"]) + ", ";
			sqlCmd += "utilisation = " + Utilities.FormatNumberToQueryValue(row["utilisation"]) + ", ";
			sqlCmd += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
			sqlCmd += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
			sqlCmd += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			sqlCmd += "WHERE record_id = " + row["record_id"].ToString();

			cmd.CommandText = sqlCmd;
			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void DeleteRow(System.Data.DataRow row)
		{
			string sqlCmd = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			sqlCmd = "DELETE FROM " + WorksheetName + " WHERE ";
			// A deleted DataRow only allows reads of its Original version; reading the current
			// value would throw DeletedRowInaccessibleException.
			sqlCmd += "record_id = " + row["record_id", System.Data.DataRowVersion.Original].ToString();

			cmd.CommandText = sqlCmd;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Lays out the read-only table of default factors. Its value column is captioned as the
		/// N2O factor in kg per tonne of adipic acid.
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			efTable.Clear();
			efTable.Columns.Clear();

			System.Data.DataColumn column = null;

			column = new System.Data.DataColumn("type", Type.GetType("System.String"));
			column.ReadOnly = true;
			efTable.Columns.Add(column);

			column = new System.Data.DataColumn("prod_process", Type.GetType("System.String"));
			column.Caption = "Production Process";
			column.ReadOnly = true;
			efTable.Columns.Add(column);

			column = new System.Data.DataColumn("value", Type.GetType("System.Double"));
			column.Caption = "N2O emission factor\n\r(kg/tonne adipic acid)";
			column.ReadOnly = true;
			efTable.Columns.Add(column);

			column = new System.Data.DataColumn("remark", Type.GetType("System.String"));
			column.Caption = "Uncertainty Estimate";
			column.ReadOnly = true;
			efTable.Columns.Add(column);
		}

		/// <summary>
		/// Loads every default factor from default_ef_2B3 in ef_id order. The table is cleared
		/// first, so reloading does not duplicate rows.
		/// </summary>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlCmd;

			try
			{
				efTable.Clear();

				sqlCmd = "SELECT type, prod_process, value, remark ";
				sqlCmd += "FROM default_ef_2B3 ";
				sqlCmd += "ORDER BY ef_id";
				cmd.CommandText = sqlCmd;

				CmdExecutor.executeReader(cmd, delegate(System.Data.IDataRecord rd)
				{
					System.Data.DataRow row = efTable.NewRow();
					row["type"] = rd["type"];
					row["prod_process"] = rd["prod_process"];
					row["value"] = rd["value"];
					row["remark"] = rd["remark"];
					efTable.Rows.Add(row);
				});
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Joins on inventory year rather than on inventory id, so it sums rows from every
		/// inventory of that year. Example: produced 100, ef_value 300, destruction 0.9,
		/// utilisation 0.8 gives 100 × 300 × (1 − 0.72) = 8400. If any of the four factors is NULL,
		/// that row's product is NULL and SUM skips it.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlCmd = "";

			try
			{
				sqlCmd = "SELECT SUM(a.produced * a.ef_value * (1 - a.destruction * a.utilisation)) as emissions, c.em_unit_id, a.e_nk ";
				sqlCmd += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
				sqlCmd += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
				sqlCmd += "c.worksheet = '" + WorksheetName + "' AND ";
				sqlCmd += "b.[year] = " + inventoryYear.ToString() + " AND ";
				sqlCmd += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
				sqlCmd += "a.gas_id = " + gasId.ToString() + " ";
				// Grouping by em_unit_id and e_nk returns one record for each unit and notation
				// key pair.
				sqlCmd += "GROUP BY c.em_unit_id, a.e_nk";

				cmd.CommandText = sqlCmd;

				// em starts as null and is combined with each record through Emission's +
				// operator.
				Emission em = null;
				CmdExecutor.executeReader(cmd, delegate(System.Data.IDataRecord rd)
				{
					em += new Emission(gasId, rd);
				});

				// When no records match, this returns a zero emission in Gg instead of null.
				return em ?? new Emission(gasId, 0, "Gg");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns the Activity list for the given gas and IPCC code from the DB. Only rows having
		/// a valid Activity data and an activity unit id are considered.
		/// 
		/// Note: IT IS ASSUMED THAT THERE IS ONLY ONE ACTIVITY DATA FOR THE GIVEN GAS AND IPCC CODE 
		/// FOR A GIVEN INVENTORY.
		/// </summary>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{

			// Builds one Activity from each matching row. The description is a constant text, and
			// the activity unit comes from joining ipcc_worksheet_ass on the worksheet name and
			// IPCC code.
			DbCommand cmd = CmdFactory.getDbCommand();
			List<Activity> actList = new List<Activity>();

			string sqlCmd = "SELECT 'Adipic Acid produced' AS description, ws.produced AS activity, ";
			sqlCmd += "ipccws.activity_unit_id, ws.a_nk ";
			sqlCmd += "FROM " + this.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
			sqlCmd += "WHERE ";
			sqlCmd += "ws.inventory_id = i.inventory_id AND ";
			sqlCmd += "i.year = " + inventoryYear.ToString() + " AND ";
			sqlCmd += "ipccws.worksheet = '" + this.WorksheetName + "' AND ";
			sqlCmd += "ipccws.ipcc_code = ws.ipcc_code AND ";
			sqlCmd += "ws.ipcc_code = '" + ipccCode + "'";

			cmd.CommandText = sqlCmd;
			CmdExecutor.executeReader(cmd, delegate(System.Data.IDataRecord data)
			{
				actList.Add(new Activity(data));
			});

			return actList;

		}

		/// <summary>
		/// Appends one record element for each row of the current inventory and category. Each
		/// numeric value is written as a culture-invariant string, so SaveXmlRecord, which parses
		/// with the invariant culture, reads it back unchanged.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

			XmlElement xmlRecordElement;
			XmlElement xmlElement;
			XmlElement xmlDataElement;

			string sqlCmd = "SELECT gas_id, produced, ef_value, destruction, utilisation, a_nk, e_nk, documentation ";
			sqlCmd += "FROM " + WorksheetName + " WHERE ";
			sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			sqlCmd += "ipcc_code = '" + ipccCode + "'";

			cmd.CommandText = sqlCmd;
			CmdExecutor.executeReader(cmd, delegate(System.Data.IDataRecord rd)
			{
				// Each record holds a single worksheet2B3T2 element, whose children follow the
				// order in which SaveXmlRecord reads them.
				xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

				xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B3T2");

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				xmlDataElement.InnerText = ipccCode;
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
				xmlDataElement.InnerText = rd["gas_id"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
				if (rd["produced"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
				}
				else
				{
					// A NULL column is written as an empty element marked nil in the XML Schema
					// instance namespace, not as an empty string, so it is read back as NULL.
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);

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

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("destruction");
				if (rd["destruction"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["destruction"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("utilisation");
				if (rd["utilisation"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["utilisation"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
				// The notation keys are always written as text; a NULL key becomes an empty
				// element.
				xmlDataElement.InnerText = rd["a_nk"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
				xmlDataElement.InnerText = rd["e_nk"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if (rd["documentation"] != DBNull.Value)
				{
					xmlDataElement.InnerText = (String)rd["documentation"];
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
		/// Reads one record forward only, using ReadToFollowing, so the elements must appear in the
		/// order written by FillXmlWorksheetData. Each value is turned into an SQL literal and the
		/// row is inserted under the current inventory.
		/// </summary>
		public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();

			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();

			//skip the record if its IPCC code is not available for editing
			if (!ipccList.Contains(ipccCode))
			{
				// Returns before handleIpccCode is called, so the callback only sees codes that
				// are open for editing.
				return;
			}

			handleIpccCode(ipccCode);
			// The callback receives the raw code; only after it runs is the code quoted for SQL.
			ipccCode = ToQueryText(ipccCode);

			xmlRecord.ReadToFollowing("gasId");

			String gasId = ToQueryNumber(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("produced");
			String produced;
			// The nil attribute is looked up by the qualified name "xsi:nil", so it is only found
			// when the file uses the xsi prefix.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				produced = "NULL";
			}
			else
			{
				// ToQueryNumber turns text that does not parse into NULL, so a malformed number is
				// stored as an empty value rather than failing the import.
				produced = ToQueryNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("efValue");
			String efValue;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				efValue = "NULL";
			}
			else
			{
				efValue = ToQueryNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("destruction");
			String destruction;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				destruction = "NULL";
			}
			else
			{
				destruction = ToQueryNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("utilisation");
			String utilisation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				utilisation = "NULL";
			}
			else
			{
				utilisation = ToQueryNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("adNotationKey");
			// Notation keys have no nil check; an empty element becomes the literal ''.
			String adNotationKey = ToQueryText(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("emNotationKey");
			String emNotationKey = ToQueryText(xmlRecord.ReadString());

			xmlRecord.ReadToFollowing("documentation");
			String documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				documentation = "NULL";
			}
			else
			{
				documentation = ToQueryText(xmlRecord.ReadString());
			}

			String sqlCmd = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, produced, ";
			sqlCmd += "ef_value, destruction, utilisation, a_nk, e_nk, documentation) VALUES (";
			sqlCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
			sqlCmd += ipccCode + ", ";
			sqlCmd += gasId + ", ";
			sqlCmd += produced + ", ";
			sqlCmd += efValue + ", ";
			sqlCmd += destruction + ", ";
			sqlCmd += utilisation + ", ";
			sqlCmd += adNotationKey + ", ";
			sqlCmd += emNotationKey + ", ";
			sqlCmd += documentation + ")";

			cmd.CommandText = sqlCmd;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Adds this worksheet's N2O total, converted to Gg, to the existing em_n2o value. The cast
		/// means em_n2o must already hold a Double; DBNull throws InvalidCastException.
		/// </summary>
		public override void AddEmissions(System.Data.DataRow row, Int16 year, IpccAggList ipccAggList)
		{
			row["em_n2o"] = (Double)row["em_n2o"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)GasList.GasIds.N2O).ToGg().Value;
		}

		/// <summary>
		/// Empty, so this worksheet adds nothing to the uncertainty analysis table.
		/// </summary>
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT)
		{
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Wraps the value in single quotes and doubles any inner quote; for example it's becomes
		/// 'it''s', and null becomes ''.
		/// </summary>
		private static string ToQueryText(string value)
		{
			return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
		}

		private static string ToQueryNumber(string value)
		{
			double number;
			// Only invariant-culture float syntax is accepted; for example "1.5E3" gives 1500,
			// while "1,5" fails and returns NULL.
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				// The "R" round-trip format keeps every digit of the parsed double, so the stored
				// value equals the value that was parsed.
				return number.ToString("R", CultureInfo.InvariantCulture);
			}
			return "NULL";
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// Each legend combines two localized texts in the form "first (second)". Destruction and
		/// utilisation share the same second text.
		/// </summary>
		private string LegendProduced
		{
			get
			{
				return string.Format("{0} ({1})", getText(1776), getText(261));
			}
		}

		private string LegendEmissionFactor
		{
			get
			{
				return string.Format("{0} ({1})", getText(1773), getText(244));
			}
		}

		private string LegendDestruction
		{
			get
			{
				return string.Format("{0} ({1})", getText(1774), getText(162));
			}
		}

		private string LegendUtilisation
		{
			get
			{
				return string.Format("{0} ({1})", getText(1775), getText(162));
			}
		}
		#endregion
	}
}
