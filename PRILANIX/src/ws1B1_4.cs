/*
 * Stores and serves one energy worksheet kept in the worksheet_1B1_4 table: per inventory, an
 * amount of fuel transformed, directly entered CO2, CH4 and N2O emissions, notation keys,
 * documentation and an activity-data uncertainty range. A new inventory gets one seeded row, and
 * copying and XML import add further rows. The grid has no add or delete, so this fixed row set is
 * edited through InitializeIpccDataTable, FillWorksheetData and ModifyRow, keyed by record_id. The
 * other overrides read the same rows. They sum emissions by year and code list, build per-gas
 * uncertainty rows, round-trip records through XML, and fill the energy background table, adding
 * emissions from related worksheets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Data.Common;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX {

	/// <summary>
	/// Implements IEnergyBackgroundTable2DataProvider through the two public
	/// FillEnergyBackgroundTable2Row methods near the end.
	/// </summary>
	class ws1B1_4 : AWorksheet, IEnergyBackgroundTable2DataProvider {

		public ws1B1_4(string worksheetName, string xmlElementName) :
			base(worksheetName, xmlElementName) { }

		/// <summary>
		/// Seeds the single row for a new inventory under code '1.B.1.c'. All numbers and
		/// documentation are NULL, the notation keys are empty strings, and the AD uncertainty
		/// range is -5 to 5. AddRow is empty, so without this row the grid would have nothing to
		/// edit or update.
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			SqlQuery = "INSERT INTO worksheet_1B1_4 (inventory_id, ipcc_code, a_transformed, a_nk, em_co2, nk_co2, ";
			SqlQuery += "em_ch4, nk_ch4, em_n2o, nk_n2o, documentation, ";
			SqlQuery += "ad_u_lower, ad_u_upper) VALUES (";
			SqlQuery += inventory.InventoryId;
			SqlQuery += ", '1.B.1.c', NULL, '', NULL, '', NULL, '', NULL, '', NULL, ";
			SqlQuery += "-5, 5)";
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Nothing is created here because the AD uncertainty range lives in the ad_u_lower and
		/// ad_u_upper columns of the worksheet row itself.
		/// </summary>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {
		}

		/// <summary>
		/// INSERT ... SELECT copies every source row, uncertainty range included. The target id is
		/// a constant in the select list, so each copy is stamped with it. record_id is not listed,
		/// so the copies take whatever the table assigns. A source with no rows copies nothing.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			SqlQuery = "INSERT INTO worksheet_1B1_4 (inventory_id, ipcc_code, a_transformed, a_nk, em_co2, nk_co2, ";
			SqlQuery += "em_ch4, nk_ch4, em_n2o, nk_n2o, documentation, ";
			SqlQuery += "ad_u_lower, ad_u_upper) ";
			SqlQuery += "SELECT " + targetInventory.InventoryId + ", ipcc_code, ";
			SqlQuery += "a_transformed, a_nk, ";
			SqlQuery += "em_co2, nk_co2, em_ch4, nk_ch4, em_n2o, nk_n2o, documentation, ";
			SqlQuery += "ad_u_lower, ad_u_upper ";
			SqlQuery += "FROM worksheet_1B1_4 WHERE ";
			SqlQuery += "inventory_id = " + sourceInventory.InventoryId;
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Rebuilds the schema from scratch. Rows, columns and Parameters are all cleared first, so
		/// calling it twice does not duplicate columns or parameters.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) {
			DataColumn col = null;
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
			Parameters.Clear();
			// Add the columns
			col = new DataColumn("record_id", typeof(System.Int32));
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("ipcc_code", typeof(System.String));
			col.AllowDBNull = false;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("a_transformed", typeof(System.Double));
			col.Caption = "Amount of fuel transformed\n\r(tonnes)";
			ipccDataTable.Columns.Add(col);
			// The last argument names the notation-key column paired with this value column, so it
			// must match the column added further down.
			Parameters.Add(new TimeseriesParameter<double?, int>(col, A_Transformed, ParameterType.ActivityData, "a_nk"));
			col = new DataColumn("em_co2", typeof(System.Double));
			col.Caption = "CO2 Emissions";
			ipccDataTable.Columns.Add(col);
			Parameters.Add(new TimeseriesParameter<double?, int>(col, Emissions_CO2, ParameterType.Other, "nk_co2"));
			// Parents are set by position, so the activity parameter must stay the first one
			// added. Inserting another Add before it would re-point all three emission parameters.
			Parameters[1].ParentParameter = Parameters[0];
			col = new DataColumn("em_ch4", typeof(System.Double));
			col.Caption = "CH4 Emissions";
			ipccDataTable.Columns.Add(col);
			Parameters.Add(new TimeseriesParameter<double?, int>(col, Emissions_CH4, ParameterType.Other, "nk_ch4"));
			Parameters[2].ParentParameter = Parameters[0];
			col = new DataColumn("em_n2o", typeof(System.Double));
			col.Caption = "N2O Emissions";
			ipccDataTable.Columns.Add(col);
			Parameters.Add(new TimeseriesParameter<double?, int>(col, Emissions_N2O, ParameterType.Other, "nk_n2o"));
			Parameters[3].ParentParameter = Parameters[0];
			// The notation-key columns are added after the parameters that name them, and they
			// hold text, not numbers.
			col = new DataColumn("a_nk", typeof(System.String));
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("nk_co2", typeof(System.String));
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("nk_ch4", typeof(System.String));
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("nk_n2o", typeof(System.String));
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("documentation", typeof(System.String));
			ipccDataTable.Columns.Add(col);
		}

		/// <summary>
		/// Loads the current inventory's rows. The AD uncertainty columns are not selected because
		/// the table has no place for them; they go through FillAdUncertainties and
		/// SaveAdUncertainties instead.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			SqlQuery = "SELECT record_id, ipcc_code, a_transformed, a_nk, em_co2, nk_co2, em_ch4, nk_ch4, ";
			SqlQuery += "em_n2o, nk_n2o, documentation ";
			SqlQuery += "FROM worksheet_1B1_4 WHERE ";
			SqlQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId;
			cmd.CommandText = SqlQuery;
			// Clearing before the read keeps a reload from appending a second copy of every row.
			ipccDataTable.Clear();
			CmdExecutor.executeReader(
				cmd, delegate(IDataRecord rd) {
					DataRow newRow = ipccDataTable.NewRow();
					newRow["record_id"] = rd["record_id"];
					newRow["ipcc_code"] = rd["ipcc_code"];
					newRow["a_transformed"] = rd["a_transformed"];
					newRow["a_nk"] = rd["a_nk"];
					newRow["em_co2"] = rd["em_co2"];
					newRow["nk_co2"] = rd["nk_co2"];
					newRow["em_ch4"] = rd["em_ch4"];
					newRow["nk_ch4"] = rd["nk_ch4"];
					newRow["em_n2o"] = rd["em_n2o"];
					newRow["nk_n2o"] = rd["nk_n2o"];
					newRow["documentation"] = rd["documentation"];
					ipccDataTable.Rows.Add(newRow);
				});
		}

		/// <summary>
		/// Rows are never added or deleted from the grid. The row set comes only from seeding,
		/// copying and XML import.
		/// </summary>
		protected override void AddRow(DataRow row) { }

		/// <summary>
		/// Writes every editable column of one grid row back to its record. Numeric columns become
		/// NULL when the cell is DBNull, and otherwise their value is written as a literal.
		/// </summary>
		protected override void ModifyRow(DataRow row) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlUpdate = string.Empty;
			SqlUpdate = "UPDATE worksheet_1B1_4 SET ";
			if (row["a_transformed"] == DBNull.Value)
				SqlUpdate += "a_transformed = NULL, ";
			else
				SqlUpdate += "a_transformed = " + row["a_transformed"].ToCultureInvariantString() + ", ";
			// A DBNull key becomes '' through ToString, so notation keys are stored as empty
			// strings and never as NULL. Single quotes are doubled inside the literal.
			SqlUpdate += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
			if (row["em_co2"] == DBNull.Value)
				SqlUpdate += "em_co2 = NULL, ";
			else
				SqlUpdate += "em_co2 = " + row["em_co2"].ToCultureInvariantString() + ", ";
			if (row["em_ch4"] == DBNull.Value)
				SqlUpdate += "em_ch4 = NULL, ";
			else
				SqlUpdate += "em_ch4 = " + row["em_ch4"].ToCultureInvariantString() + ", ";
			if (row["em_n2o"] == DBNull.Value)
				SqlUpdate += "em_n2o = NULL, ";
			else
				SqlUpdate += "em_n2o = " + row["em_n2o"].ToCultureInvariantString() + ", ";
			SqlUpdate += "nk_co2 = '" + row["nk_co2"].ToString().Replace("'", "''") + "', ";
			SqlUpdate += "nk_ch4 = '" + row["nk_ch4"].ToString().Replace("'", "''") + "', ";
			SqlUpdate += "nk_n2o = '" + row["nk_n2o"].ToString().Replace("'", "''") + "', ";
			// Unlike the notation keys, single quotes in documentation are replaced with a
			// backtick. For example, "it's" is stored as "it`s".
			if (row["documentation"] == DBNull.Value)
				SqlUpdate += "documentation = NULL ";
			else
				SqlUpdate += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
			// Only the row with this record_id is changed, so the column must be filled, as
			// FillWorksheetData does.
			SqlUpdate += "WHERE record_id = " + row["record_id"];
			cmd.CommandText = SqlUpdate;
			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void DeleteRow(DataRow row) { }

		public override void InitializeEFTable(IpccEfTable efTable) {}

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) { }

		/// <summary>
		/// Sums one gas over every inventory of the given year whose code is in the list. Gas ids
		/// 1, 2 and 3 select em_co2, em_ch4 and em_n2o. Any other id leaves value at 0.0, giving a
		/// zero total. Example with gasId 2 and rows holding 5 and NULL: 0 + 5 + 0 = 5 Gg.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			Emission em = new Emission(gasId, 0.0, "Gg");
			SqlQuery = "SELECT em_co2, em_ch4, em_n2o ";
			SqlQuery += "FROM worksheet_1B1_4 a, inventory b WHERE ";
			SqlQuery += "a.inventory_id = b.inventory_id AND ";
			SqlQuery += "b.[year] = " + inventoryYear + " AND ";
			SqlQuery += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ")";
			cmd.CommandText = SqlQuery;
			double value = 0.0;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
				switch (gasId) {
					// NULL emissions count as 0 through Convert2DoubleOrDefault.
					case 1: value = Utilities.Convert2DoubleOrDefault(rd["em_co2"], 0.0); break;
					case 2: value = Utilities.Convert2DoubleOrDefault(rd["em_ch4"], 0.0); break;
					case 3: value = Utilities.Convert2DoubleOrDefault(rd["em_n2o"], 0.0); break;
				}
				em += new Emission(gasId, value, "Gg");
			});
			return em;
		}

		/// <summary>
		/// Adds this worksheet's three gas totals into an existing report row. DBNull on either
		/// side counts as 0. For example, a row em_co2 of DBNull plus a read 3.2 gives 3.2.
		/// </summary>
		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			SqlQuery = "SELECT em_co2, em_ch4, em_n2o, nk_co2, nk_ch4, nk_n2o FROM worksheet_1B1_4 ws, inventory i WHERE ";
			SqlQuery += "ws.inventory_id = i.inventory_id AND ";
			SqlQuery += "i.[year] = " + year + " AND ";
			SqlQuery += "ws.ipcc_code IN (" + ipccAggList.Query + ")";
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
				row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0.0) +
					Utilities.Convert2DoubleOrDefault(rd["em_co2"], 0.0);
				row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0.0) +
					Utilities.Convert2DoubleOrDefault(rd["em_ch4"], 0.0);
				row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0.0) +
					Utilities.Convert2DoubleOrDefault(rd["em_n2o"], 0.0);
				// Only co2_nk is tested, but ch4_nk and n2o_nk are written too, so a table with
				// co2_nk must have all three. With several matching records the last one read sets
				// the keys.
				if (row.Table.Columns.Contains("co2_nk") && Managers.MngIpccCategory.GetItem(
					(string)row["ipcc_code"]).IsFinal) {
					row["co2_nk"] = rd["nk_co2"];
					row["ch4_nk"] = rd["nk_ch4"];
					row["n2o_nk"] = rd["nk_n2o"];
				}
			});
		}

		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode) {
			List<Activity> alist = new List<Activity>();
			// intentionally left blank
			return alist;
		}

		/// <summary>
		/// Produces one uncertainty-analysis row per gas for this worksheet, comparing the base
		/// year with year t. The values are assigned, not summed, so with several records per
		/// inventory the last one read wins, and the same holds for category and ipcc_code.
		/// </summary>
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
			short yearBase, short yearT) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			// Both inventory ids go into one IN list, so a single read serves both years. If both
			// years are the same, both branches below run for each record.
			int yearBaseId = Inventory.GetIdByYear(yearBase);
			int yearCompareId = Inventory.GetIdByYear(yearT);
			SqlQuery = "SELECT a.inventory_id, a.ipcc_code, ";
			SqlQuery += "a.em_co2, a.em_ch4, a.em_n2o, a.ad_u_lower, a.ad_u_upper, ";
			SqlQuery += "b.ipcc_name ";
			SqlQuery += "FROM worksheet_1B1_4 a, prilanix b WHERE ";
			SqlQuery += "b.ipcc_code = a.ipcc_code AND ";
			SqlQuery += "a.inventory_id IN (" + yearBaseId + ", " + yearCompareId + ")";
			cmd.CommandText = SqlQuery;

			double em_b_co2 = 0.0;
			double em_b_ch4 = 0.0;
			double em_b_n2o = 0.0;
			double em_co2 = 0.0;
			double em_ch4 = 0.0;
			double em_n2o = 0.0;
			double ad_u_lower = 0.0;
			double ad_u_upper = 0.0;
			string ipcc_code = "";
			string category = string.Empty;

			DataRow newRow = null;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
				category = (string)rd["ipcc_code"] + " - " + ((string)rd["ipcc_name"]);
				ipcc_code = (string)rd["ipcc_code"];
				// The cast is to short, so inventory_id must be read back as a 16-bit value; any
				// other stored type throws here. Rows of yearT (also when it is the base year)
				// alone set the AD uncertainty limits.
				if ((short)rd["inventory_id"] == yearBaseId) {
					// Each gas is weighted by ShrItems.GwpType.GetGwpValue with ids 1, 2 and 3
					// before it is stored. A NULL emission contributes 0.
					em_b_co2 = Utilities.Convert2DoubleOrDefault(rd["em_co2"], 0.0) * ShrItems.GwpType.GetGwpValue(1);
					em_b_ch4 = Utilities.Convert2DoubleOrDefault(rd["em_ch4"], 0.0) * ShrItems.GwpType.GetGwpValue(2);
					em_b_n2o = Utilities.Convert2DoubleOrDefault(rd["em_n2o"], 0.0) * ShrItems.GwpType.GetGwpValue(3);
				}
				if ((short)rd["inventory_id"] == yearCompareId) {
					em_co2 = Utilities.Convert2DoubleOrDefault(rd["em_co2"], 0.0) * ShrItems.GwpType.GetGwpValue(1);
					em_ch4 = Utilities.Convert2DoubleOrDefault(rd["em_ch4"], 0.0) * ShrItems.GwpType.GetGwpValue(2);
					em_n2o = Utilities.Convert2DoubleOrDefault(rd["em_n2o"], 0.0) * ShrItems.GwpType.GetGwpValue(3);
					// The limits are cast straight from the record, so they must be stored as
					// non-NULL doubles. Casting DBNull to double throws.
					ad_u_lower = (double)rd["ad_u_lower"];
					ad_u_upper = (double)rd["ad_u_upper"];
				}
			});
			// category stays empty only when no record joined with prilanix, and then no rows are
			// added. If year t has no record, em_year_t stays 0 and the range stays 0 to 0.
			if (category != string.Empty) {
				newRow = uaDataTable.NewRow();
				newRow["category"] = category;
				newRow["gas"] = "CO2";
				newRow["em_base_year"] = em_b_co2;
				newRow["em_year_t"] = em_co2;
				// All three gas rows share this value, computed from the year-t range as
				// percentages. The seeded range -5 to 5 is passed as those two limits.
				newRow["adu"] = Program.ComputeUncertainty(0, ad_u_lower, ad_u_upper, UncertaintyLimitType.PERCENT, UncertaintyComputeMethod.ASYMMETRIC);
				newRow["ipcc_code"] = ipcc_code;
				newRow["gas_id"] = 1;
				newRow["worksheet"] = "worksheet_1B1_4";
				uaDataTable.Rows.Add(newRow);
				newRow = uaDataTable.NewRow();
				newRow["category"] = category;
				newRow["gas"] = "CH4";
				newRow["em_base_year"] = em_b_ch4;
				newRow["em_year_t"] = em_ch4;
				newRow["adu"] = Program.ComputeUncertainty(0, ad_u_lower, ad_u_upper, UncertaintyLimitType.PERCENT, UncertaintyComputeMethod.ASYMMETRIC);
				newRow["ipcc_code"] = ipcc_code;
				newRow["gas_id"] = 2;
				newRow["worksheet"] = "worksheet_1B1_4";
				uaDataTable.Rows.Add(newRow);
				newRow = uaDataTable.NewRow();
				newRow["category"] = category;
				newRow["gas"] = "N2O";
				newRow["em_base_year"] = em_b_n2o;
				newRow["em_year_t"] = em_n2o;
				newRow["adu"] = Program.ComputeUncertainty(0, ad_u_lower, ad_u_upper, UncertaintyLimitType.PERCENT, UncertaintyComputeMethod.ASYMMETRIC);
				newRow["ipcc_code"] = ipcc_code;
				newRow["gas_id"] = 3;
				newRow["worksheet"] = "worksheet_1B1_4";
				uaDataTable.Rows.Add(newRow);
			}
		}

		/// <summary>
		/// Writes each current-inventory record for ipccCode as record/worksheet1B14 with one child
		/// per column. The child order must match the ReadToFollowing sequence in SaveXmlRecord, so
		/// the two methods change together.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement,
			string ipccCode) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			XmlElement xmlRecordElement = null;
			XmlElement xmlElement = null;
			XmlElement xmlDataElement;
			// Numeric values and documentation that are NULL get a nil="true" attribute in this
			// XML Schema instance namespace instead of text.
			var schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			SqlQuery = "SELECT a_transformed, em_co2, em_ch4, em_n2o, ";
			SqlQuery += "a_nk, nk_co2, nk_ch4, nk_n2o, documentation, ";
			SqlQuery += "ad_u_lower, ad_u_upper ";
			SqlQuery += "FROM worksheet_1B1_4 WHERE ";
			SqlQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
			SqlQuery += "ipcc_code = '" + (ipccCode ?? string.Empty).Replace("'", "''") + "'";
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
				xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
				xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1B14");
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				// Taken from the parameter rather than the record, which is the same value because
				// the query filters on it.
				xmlDataElement.InnerText = ipccCode;
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("aFuelTransformed");
				if (rd["a_transformed"] != DBNull.Value)
					xmlDataElement.InnerText = rd["a_transformed"].ToCultureInvariantString();
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionsCO2");
				if (rd["em_co2"] != DBNull.Value)
					xmlDataElement.InnerText = rd["em_co2"].ToCultureInvariantString();
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionsCH4");
				if (rd["em_ch4"] != DBNull.Value)
					xmlDataElement.InnerText = rd["em_ch4"].ToCultureInvariantString();
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionsN2O");
				if (rd["em_n2o"] != DBNull.Value)
					xmlDataElement.InnerText = rd["em_n2o"].ToCultureInvariantString();
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyActivity");
				// Notation keys are written without a nil check. A NULL key becomes empty text,
				// which matches how ModifyRow stores them.
				xmlDataElement.InnerText = rd["a_nk"].ToString();
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyCO2");
				xmlDataElement.InnerText = rd["nk_co2"].ToString();
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyCH4");
				xmlDataElement.InnerText = rd["nk_ch4"].ToString();
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyN2O");
				xmlDataElement.InnerText = rd["nk_n2o"].ToString();
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if (rd["documentation"] != DBNull.Value)
					xmlDataElement.InnerText = rd["documentation"].ToString();
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adUncertaintyLower");
				// The uncertainty range is written without a nil check, so each record always
				// carries both limits.
				xmlDataElement.InnerText = rd["ad_u_lower"].ToCultureInvariantString();
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adUncertaintyUpper");
				xmlDataElement.InnerText = rd["ad_u_upper"].ToCultureInvariantString();
				xmlElement.AppendChild(xmlDataElement);
				xmlRecordElement.AppendChild(xmlElement);
				xmlRootElement.AppendChild(xmlRecordElement);
			});
		}

		/// <summary>
		/// Turns one exported record into a new row of the current inventory; existing rows are not
		/// updated. A code missing from ipccList returns before handleIpccCode and before any
		/// insert.
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			// The reader only moves forward, so the elements must be read in export order. Reading
			// one out of order would skip past the others.
			xmlRecord.ReadToFollowing("ipccCode");
			string ipcc = xmlRecord.ReadString();
			if (!ipccList.Contains(ipcc))
				return;
			handleIpccCode(ipcc);
			ipcc = "'" + ipcc.Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("aFuelTransformed");
			string aFuelTransformed;
			// The attribute is looked up by the qualified name "xsi:nil" on the element just
			// reached, before ReadString consumes its content.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				aFuelTransformed = "NULL";
			else
				aFuelTransformed = ToSqlNumber(xmlRecord.ReadString());
			xmlRecord.ReadToFollowing("emissionsCO2");
			string emissionsCO2;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				emissionsCO2 = "NULL";
			else
				emissionsCO2 = ToSqlNumber(xmlRecord.ReadString());
			xmlRecord.ReadToFollowing("emissionsCH4");
			string emissionsCH4;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				emissionsCH4 = "NULL";
			else
				emissionsCH4 = ToSqlNumber(xmlRecord.ReadString());
			xmlRecord.ReadToFollowing("emissionsN2O");
			string emissionsN2O;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				emissionsN2O = "NULL";
			else
				emissionsN2O = ToSqlNumber(xmlRecord.ReadString());
			xmlRecord.ReadToFollowing("notationKeyActivity");
			// Notation keys have no nil handling. An empty element gives '', and single quotes are
			// doubled as in ModifyRow.
			string notationKeyActivity = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("notationKeyCO2");
			string notationKeyCO2 = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("notationKeyCH4");
			string notationKeyCH4 = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("notationKeyN2O");
			string notationKeyN2O = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("documentation");
			string documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				documentation = "NULL";
			else
				documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("adUncertaintyLower");
			// The limits are not checked for nil. Text that does not parse becomes NULL through
			// ToSqlNumber.
			string adUncertaintyLower = ToSqlNumber(xmlRecord.ReadString());
			xmlRecord.ReadToFollowing("adUncertaintyUpper");
			string adUncertaintyUpper = ToSqlNumber(xmlRecord.ReadString());

			SqlQuery = "INSERT INTO worksheet_1B1_4 (inventory_id, ipcc_code, a_transformed, ";
			SqlQuery += "em_co2, em_ch4, em_n2o, a_nk, nk_co2, nk_ch4, nk_n2o, documentation, ";
			SqlQuery += "ad_u_lower, ad_u_upper) VALUES (";
			SqlQuery += ShrItems.CurrentInventory.InventoryId + ", ";
			SqlQuery += ipcc + ", " + aFuelTransformed + ", " + emissionsCO2 + ", " + emissionsCH4 + ", ";
			SqlQuery += emissionsN2O + ", " + notationKeyActivity + ", " + notationKeyCO2 + ", " + notationKeyCH4 + ", " + notationKeyN2O + ", ";
			SqlQuery += documentation + ", " + adUncertaintyLower + ", " + adUncertaintyUpper + ")";
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Parses with NumberStyles.Float under the invariant culture, which allows a sign, a
		/// decimal point and an exponent but no thousands separator. The result is re-emitted in
		/// round-trip "R" format, so "1.5E3" becomes 1500. "1,5" or an empty string becomes NULL
		/// instead of throwing.
		/// </summary>
		private static string ToSqlNumber(string text) {
			double number;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return number.ToString("R", CultureInfo.InvariantCulture);
			return "NULL";
		}

		/// <summary>
		/// Reads the range of one record by id into adLimits. If no record matches, adLimits is
		/// left as it was. A NULL limit throws on the double cast.
		/// </summary>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			SqlQuery = "SELECT ad_u_lower, ad_u_upper ";
			SqlQuery += "FROM worksheet_1B1_4 WHERE ";
			SqlQuery += "record_id = " + param.RecordId;
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
				adLimits.LowerLimit = (double)rd["ad_u_lower"];
				adLimits.UpperLimit = (double)rd["ad_u_upper"];
			});
		}

		/// <summary>
		/// Writes both limits of the same record back; it pairs with FillAdUncertainties.
		/// </summary>
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			SqlQuery = "UPDATE worksheet_1B1_4 SET ";
			SqlQuery += "ad_u_lower = " + adLimits.LowerLimit.ToCultureInvariantString() + ", ";
			SqlQuery += "ad_u_upper = " + adLimits.UpperLimit.ToCultureInvariantString() + " ";
			SqlQuery += "WHERE ";
			SqlQuery += "record_id = " + param.RecordId;
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Reads every row of the inventory without filtering by code, so with several rows the
		/// last one read sets the cell. Example: 2000 tonnes with an ActivityConversion of 0.001
		/// gives 2. A NULL amount gives 0.
		/// </summary>
		public void FillEnergyBackgroundTable2RowActivityData(Inventory inventory, IpccCategory ipcc,
			DataRow row) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			SqlQuery = "SELECT a_transformed, a_nk FROM worksheet_1B1_4 WHERE ";
			SqlQuery += "inventory_id = " + inventory.InventoryId;
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
				row["activity_value"] = Utilities.Convert2DoubleOrDefault(rd["a_transformed"], 0.0) * ipcc.ActivityConversion;
				// Copied raw, so a NULL key reaches the row as DBNull.
				row["a_notation_key"] = rd["a_nk"];
			});
		}

		/// <summary>
		/// Runs in three steps on one command. It first collects the aggregate codes mapped to
		/// worksheets for ipcc.IpccCode, then adds this worksheet's emissions for those codes, and
		/// finally adds the emissions of related worksheets. The em cells are cast straight to
		/// double, so the caller must have set them to numbers beforehand.
		/// </summary>
		public void FillEnergyBackgroundTable2RowEmissions(Inventory inventory, IpccCategory ipcc,
			DataRow row) {
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlQuery = string.Empty;
			IpccAggList aggList = new IpccAggList();
			// Find ws of targetCode
			SqlQuery = "SELECT a.ipcc_code_agg, b.worksheet ";
			SqlQuery += "FROM ipcc_agglist a, ipcc_worksheet_ass b WHERE ";
			SqlQuery += "a.ipcc_code_agg = b.ipcc_code AND ";
			SqlQuery += "a.ipcc_code = '" + ipcc.IpccCode + "'";
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
				// Overwritten on each record, so the last worksheet read is kept while every code
				// is collected.
				aggList.Worksheet = (string)rd["worksheet"];
				aggList.IpccCodeList.Add((string)rd["ipcc_code_agg"]);
			});
			// Sum the emissions
			SqlQuery = "SELECT em_co2, nk_co2, em_ch4, nk_ch4, em_n2o, nk_n2o ";
			SqlQuery += "FROM worksheet_1B1_4 WHERE ";
			SqlQuery += "inventory_id = " + inventory.InventoryId + " AND ";
			SqlQuery += "ipcc_code IN (" + aggList.Query + ")";
			cmd.CommandText = SqlQuery;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
				row["em_co2"] = (double)row["em_co2"] + Utilities.Convert2DoubleOrDefault(rd["em_co2"], 0.0);
				row["em_ch4"] = (double)row["em_ch4"] + Utilities.Convert2DoubleOrDefault(rd["em_ch4"], 0.0);
				row["em_n2o"] = (double)row["em_n2o"] + Utilities.Convert2DoubleOrDefault(rd["em_n2o"], 0.0);
				// Keys are copied only when the row is not an aggregate. With several records the
				// last one read wins.
				if (!(bool)row["aggregated"]) {
					row["co2_notation_key"] = rd["nk_co2"];
					row["ch4_notation_key"] = rd["nk_ch4"];
					row["n2o_notation_key"] = rd["nk_n2o"];
				}
			});
			// Add the emissions of related worksheets
			foreach (IWorksheetRelated wsRelated in WSManager.RelatedWorksheets) {
				bool foundInList = false;
				foreach (string icode in aggList.IpccCodeList) {
					if (wsRelated.IpccCodeTargetList.Contains(icode)) {
						foundInList = true;
					}
				}
				if (foundInList) {
					row["em_co2"] = (double)row["em_co2"] + wsRelated
						.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList, 1 /*CO2*/)
						.ToGg().Value;
					row["em_ch4"] = (double)row["em_ch4"] + wsRelated
						.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList, 2 /*CH4*/)
						.ToGg().Value;
					row["em_n2o"] = (double)row["em_n2o"] + wsRelated
						.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList, 3 /*N2O*/)
						.ToGg().Value;
				}
			}
		}

		#region Parameter names

		/// <summary>
		/// Caption of the activity parameter: the first text followed by the second in parentheses.
		/// </summary>
		private string A_Transformed {
			get { return string.Format("{0} ({1})", getText(260), getText(261)); }
		}

		private string Emissions_CO2 {
			get { return getText(163); }
		}

		private string Emissions_CH4 {
			get { return getText(203); }
		}

		private string Emissions_N2O {
			get { return getText(205); }
		}

		#endregion
	}
}
