/*
 * Keeps the per-year rows of the worksheet_3D1_data table and moves them between the database, an
 * in-memory IpccDataTable, an XML export and import, and an Excel sheet named Data1.
 * InitializeYears is the shared step: it trims rows outside the span from the country's
 * hwp_parameters start year to ShrItems.YearEnd and inserts all-NULL rows for missing years.
 * FillWorksheetData runs it before loading, so the grid shows one row per year. Reads, inserts and
 * deletes filter on a country code, which comes from ShrItems.Country unless a Country is passed
 * in. ModifyRow instead targets a single record_id. AddRow, ModifyRow, SaveXmlRecord and
 * InitializeYears each finish by calling ws3D1_Results.ResetInternalDataTable.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using Infragistics.Excel;
using Infragistics.Win.UltraWinCalcManager;

namespace PRILANIX
{
	/// <summary>
	/// Each year row holds 26 numeric columns and a free-text documentation column. Groups rw, sw,
	/// wbp, pp, ir and oir have production, import and export values. Group wp has import and
	/// export values. Groups chips, char and res also have import and export values.
	/// </summary>
	internal class ws3D1_Data : AWorksheetExt
	{
		/// <summary>
		/// Passes both names to AWorksheetExt unchanged; the class holds no fields of its own.
		/// </summary>
		public ws3D1_Data(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
		}

		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
		}

		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		/// <summary>
		/// Copies nothing between the two inventories; the call only trims and fills the year rows
		/// of the current ShrItems.Country.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			this.InitializeYears(ShrItems.Country);
		}

		/// <summary>
		/// Uses the passed country rather than ShrItems.Country and ignores the inventory argument.
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
		{
			this.InitializeYears(country);
		}

		/// <summary>
		/// Rebuilds the schema from scratch on each call, so any rows and columns already in the
		/// table are dropped. The column names match worksheet_3D1_data one for one.
		/// FillWorksheetData, AddRow, ModifyRow and the Excel import all index rows by these names,
		/// so renaming a column here needs the same change in their SQL and assignments.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			DataColumn column = null;

			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			// record_id is the key ModifyRow uses in its WHERE clause; AddRow and the Excel import
			// never set it.
			column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
			ipccDataTable.Columns.Add(column);

			// ModifyRow never writes hwp_year either, so a row's year stays as inserted; the Excel
			// import sets it on a new row before that row is added to the table.
			column = new DataColumn("hwp_year", System.Type.GetType("System.Int16"));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("rw_prod", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("rw_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("rw_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("sw_prod", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("sw_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("sw_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("wbp_prod", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("wbp_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("wbp_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("pp_prod", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("pp_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("pp_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("wp_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("wp_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("ir_prod", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("ir_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("ir_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("oir_prod", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("oir_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("oir_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("chips_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("chips_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("char_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("char_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("res_imp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("res_exp", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			// documentation is the only string column and the only value column the Excel import
			// leaves unset.
			column = new DataColumn("documentation", System.Type.GetType("System.String"));
			ipccDataTable.Columns.Add(column);

		}

		/// <summary>
		/// Loads the current country's rows sorted by year. InitializeYears runs before the SELECT
		/// so that, when a start year is configured, a row exists for every year up to
		/// ShrItems.YearEnd. For example, start year 2000 and YearEnd 2002 give three rows even if
		/// nothing was ever entered.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string s = "";

			// Clearing first keeps a reload from appending a second copy of every row.
			ipccDataTable.Clear();

			this.InitializeYears(ShrItems.Country);
			s = "SELECT record_id, hwp_year, ";
			s = s + "rw_prod, rw_imp, rw_exp, sw_prod, sw_imp, sw_exp, wbp_prod, wbp_imp, ";
			s = s + "wbp_exp, pp_prod, pp_imp, pp_exp, wp_imp, wp_exp, ir_prod, ir_imp, ir_exp, ";
			s = s + "oir_prod, oir_imp, oir_exp, chips_imp, chips_exp, char_imp, char_exp, res_imp, res_exp, documentation ";
			s = s + "FROM worksheet_3D1_data WHERE ";
			// The country code is placed inside single quotes as SQL text; all statements in this
			// class are built the same way by string concatenation.
			s = s + "country_code = '" + ShrItems.Country.Code + "' ";
			s = s + "ORDER BY hwp_year";
			cmd.CommandText = s;

		CmdExecutor.executeReader(cmd, (System.Data.IDataRecord rd) =>
		{
			// Each reader record becomes one table row, with values, including DBNull, assigned
			// column by column under the same names.
			DataRow row = ipccDataTable.NewRow();

			row["record_id"] = rd["record_id"];
			row["hwp_year"] = rd["hwp_year"];
			row["rw_prod"] = rd["rw_prod"];
			row["rw_imp"] = rd["rw_imp"];
			row["rw_exp"] = rd["rw_exp"];
			row["sw_prod"] = rd["sw_prod"];
			row["sw_imp"] = rd["sw_imp"];
			row["sw_exp"] = rd["sw_exp"];
			row["wbp_prod"] = rd["wbp_prod"];
			row["wbp_imp"] = rd["wbp_imp"];
			row["wbp_exp"] = rd["wbp_exp"];
			row["pp_prod"] = rd["pp_prod"];
			row["pp_imp"] = rd["pp_imp"];
			row["pp_exp"] = rd["pp_exp"];
			row["wp_imp"] = rd["wp_imp"];
			row["wp_exp"] = rd["wp_exp"];
			row["ir_prod"] = rd["ir_prod"];
			row["ir_imp"] = rd["ir_imp"];
			row["ir_exp"] = rd["ir_exp"];
			row["oir_prod"] = rd["oir_prod"];
			row["oir_imp"] = rd["oir_imp"];
			row["oir_exp"] = rd["oir_exp"];
			row["chips_imp"] = rd["chips_imp"];
			row["chips_exp"] = rd["chips_exp"];
			row["char_imp"] = rd["char_imp"];
			row["char_exp"] = rd["char_exp"];
			row["res_imp"] = rd["res_imp"];
			row["res_exp"] = rd["res_exp"];
			row["documentation"] = rd["documentation"];
			ipccDataTable.Rows.Add(row);
		});
		}

		/// <summary>
		/// Inserts a database row for the current country from a grid row. record_id is not
		/// written. Each numeric value goes through Utilities.FormatNumberToQueryValue, while
		/// documentation goes through FormatStringToQueryValue with "NULL" as its fallback text.
		/// </summary>
		protected override void AddRow(System.Data.DataRow row)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string s = string.Empty;

			s = "INSERT INTO worksheet_3D1_data (country_code, hwp_year, ";
			s = s + "rw_prod, rw_imp, rw_exp, sw_prod, sw_imp, sw_exp, wbp_prod, wbp_imp, ";
			s = s + "wbp_exp, pp_prod, pp_imp, pp_exp, wp_imp, wp_exp, ir_prod, ir_imp, ir_exp, ";
			s = s + "oir_prod, oir_imp, oir_exp, chips_imp, chips_exp, char_imp, char_exp, res_imp, ";
			s = s + "res_exp, documentation) VALUES (";
			// The country always comes from ShrItems.Country, not from the row, and the year is
			// the row's hwp_year as plain integer text.
			s = s + "'" + ShrItems.Country.Code + "', " + row["hwp_year"].ToString() + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["rw_prod"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["rw_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["rw_exp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["sw_prod"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["sw_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["sw_exp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["wbp_prod"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["wbp_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["wbp_exp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["pp_prod"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["pp_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["pp_exp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["wp_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["wp_exp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["ir_prod"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["ir_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["ir_exp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["oir_prod"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["oir_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["oir_exp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["chips_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["chips_exp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["char_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["char_exp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["res_imp"]) + ", ";
			s = s + Utilities.FormatNumberToQueryValue(row["res_exp"]) + ", ";
			s = s + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
			cmd.CommandText = s;

			CmdExecutor.executeNonQuery(cmd);

			// Resetting after the write keeps ws3D1_Results from working on a table built before
			// this insert.
			ws3D1_Results.ResetInternalDataTable();
		}

		/// <summary>
		/// Rewrites all 27 value columns of the one record matching record_id, even if only one
		/// cell changed. country_code and hwp_year are left as stored.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string s = string.Empty;

			s = "UPDATE worksheet_3D1_data SET ";
			s = s + "rw_prod = " + Utilities.FormatNumberToQueryValue(row["rw_prod"]) + ", ";
			s = s + "rw_imp = " + Utilities.FormatNumberToQueryValue(row["rw_imp"]) + ", ";
			s = s + "rw_exp = " + Utilities.FormatNumberToQueryValue(row["rw_exp"]) + ", ";
			s = s + "sw_prod = " + Utilities.FormatNumberToQueryValue(row["sw_prod"]) + ", ";
			s = s + "sw_imp = " + Utilities.FormatNumberToQueryValue(row["sw_imp"]) + ", ";
			s = s + "sw_exp = " + Utilities.FormatNumberToQueryValue(row["sw_exp"]) + ", ";
			s = s + "wbp_prod = " + Utilities.FormatNumberToQueryValue(row["wbp_prod"]) + ", ";
			s = s + "wbp_imp = " + Utilities.FormatNumberToQueryValue(row["wbp_imp"]) + ", ";
			s = s + "wbp_exp = " + Utilities.FormatNumberToQueryValue(row["wbp_exp"]) + ", ";
			s = s + "pp_prod = " + Utilities.FormatNumberToQueryValue(row["pp_prod"]) + ", ";
			s = s + "pp_imp = " + Utilities.FormatNumberToQueryValue(row["pp_imp"]) + ", ";
			s = s + "pp_exp = " + Utilities.FormatNumberToQueryValue(row["pp_exp"]) + ", ";
			s = s + "wp_imp = " + Utilities.FormatNumberToQueryValue(row["wp_imp"]) + ", ";
			s = s + "wp_exp = " + Utilities.FormatNumberToQueryValue(row["wp_exp"]) + ", ";
			s = s + "ir_prod = " + Utilities.FormatNumberToQueryValue(row["ir_prod"]) + ", ";
			s = s + "ir_imp = " + Utilities.FormatNumberToQueryValue(row["ir_imp"]) + ", ";
			s = s + "ir_exp = " + Utilities.FormatNumberToQueryValue(row["ir_exp"]) + ", ";
			s = s + "oir_prod = " + Utilities.FormatNumberToQueryValue(row["oir_prod"]) + ", ";
			s = s + "oir_imp = " + Utilities.FormatNumberToQueryValue(row["oir_imp"]) + ", ";
			s = s + "oir_exp = " + Utilities.FormatNumberToQueryValue(row["oir_exp"]) + ", ";
			s = s + "chips_imp = " + Utilities.FormatNumberToQueryValue(row["chips_imp"]) + ", ";
			s = s + "chips_exp = " + Utilities.FormatNumberToQueryValue(row["chips_exp"]) + ", ";
			s = s + "char_imp = " + Utilities.FormatNumberToQueryValue(row["char_imp"]) + ", ";
			s = s + "char_exp = " + Utilities.FormatNumberToQueryValue(row["char_exp"]) + ", ";
			s = s + "res_imp = " + Utilities.FormatNumberToQueryValue(row["res_imp"]) + ", ";
			s = s + "res_exp = " + Utilities.FormatNumberToQueryValue(row["res_exp"]) + ", ";
			s = s + "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			s = s + "WHERE ";
			// record_id comes from the table row, so the row must have been loaded by
			// FillWorksheetData; a row with no record_id would produce an incomplete WHERE clause.
			s = s + "record_id = " + row["record_id"].ToString();
			cmd.CommandText = s;

			CmdExecutor.executeNonQuery(cmd);

			ws3D1_Results.ResetInternalDataTable();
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

		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			Emission emission = new Emission(gasId, 0.0, "Gg");
			return emission;
		}

		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			return null;
		}

		/// <summary>
		/// Appends one record element to the root, holding a worksheet3D1Data element. That element
		/// contains an ipccCode child of "3.D.1" followed by one worksheet3D1DataYear child per
		/// database row of the current country. The ipccCode argument is not used; the code text is
		/// fixed.
		/// </summary>
		protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
		{
			XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
			XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3D1Data");
			XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
			xmlDataElement.InnerText = "3.D.1";
			xmlWorksheetElement.AppendChild(xmlDataElement);

			DbCommand cmd = CmdFactory.getDbCommand();
			// Namespace for the nil attribute; SaveXmlRecord looks for the same attribute when
			// reading the file back.
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			string s = "";

			// Unlike FillWorksheetData, this SELECT includes country_code so it can be written out
			// as countryCode. It has no ORDER BY, so year elements follow the order the database
			// returns.
			s = "SELECT country_code, hwp_year, ";
			s = s + "rw_prod, rw_imp, rw_exp, sw_prod, sw_imp, sw_exp, wbp_prod, wbp_imp, ";
			s = s + "wbp_exp, pp_prod, pp_imp, pp_exp, wp_imp, wp_exp, ir_prod, ir_imp, ir_exp, ";
			s = s + "oir_prod, oir_imp, oir_exp, chips_imp, chips_exp, char_imp, char_exp, res_imp, res_exp, documentation ";
			s = s + "FROM worksheet_3D1_data WHERE ";
			s = s + "country_code = '" + ShrItems.Country.Code + "'";
			cmd.CommandText = s;

		CmdExecutor.executeReader(cmd, (System.Data.IDataRecord rd) =>
		{
			XmlElement xmlYear;

			// element: worksheet3D1DataYear
			xmlYear = xmlRootElement.OwnerDocument.CreateElement("worksheet3D1DataYear");

			// element: countryCode
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
			xmlDataElement.InnerText = rd["country_code"].ToString();
			xmlYear.AppendChild(xmlDataElement);

			// element: hwpYear
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("hwpYear");
			xmlDataElement.InnerText = rd["hwp_year"].ToString();
			xmlYear.AppendChild(xmlDataElement);

			// element: rwProd
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("rwProd");
			// A DBNull value becomes an empty element with nil="true" in the XMLSchema-instance
			// namespace rather than being left out, and SaveXmlRecord turns that back into NULL.
			// Non-null numbers go through ToCultureInvariantString, matching the invariant-culture
			// parse in XmlNumberToQueryValue on import.
			if (rd["rw_prod"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["rw_prod"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: rwImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("rwImp");
			if (rd["rw_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["rw_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: rwExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("rwExp");
			if (rd["rw_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["rw_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: swProd
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swProd");
			if (rd["sw_prod"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["sw_prod"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: swImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swImp");
			if (rd["sw_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["sw_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: swExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swExp");
			if (rd["sw_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["sw_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: wbpProd
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wbpProd");
			if (rd["wbp_prod"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["wbp_prod"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: wbpImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wbpImp");
			if (rd["wbp_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["wbp_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: wbpExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wbpExp");
			if (rd["wbp_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["wbp_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: ppProd
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ppProd");
			if (rd["pp_prod"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["pp_prod"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: ppImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ppImp");
			if (rd["pp_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["pp_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: ppExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ppExp");
			if (rd["pp_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["pp_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: wpImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wpImp");
			if (rd["wp_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["wp_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: wpExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wpExp");
			if (rd["wp_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["wp_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: irProd
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("irProd");
			if (rd["ir_prod"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ir_prod"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: irImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("irImp");
			if (rd["ir_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ir_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: irExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("irExp");
			if (rd["ir_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ir_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: oirProd
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("oirProd");
			if (rd["oir_prod"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["oir_prod"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: oirImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("oirImp");
			if (rd["oir_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["oir_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: oirExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("oirExp");
			if (rd["oir_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["oir_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: chipsImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chipsImp");
			if (rd["chips_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["chips_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: chipsExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chipsExp");
			if (rd["chips_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["chips_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: charImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("charImp");
			if (rd["char_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["char_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: charExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("charExp");
			if (rd["char_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["char_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: resImp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("resImp");
			if (rd["res_imp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["res_imp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: resExp
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("resExp");
			if (rd["res_exp"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["res_exp"]);
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// element: documentation
			xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
			// documentation is written with plain ToString because it is text; only the numeric
			// elements use the invariant-culture conversion.
			if (rd["documentation"] != System.DBNull.Value)
			{
				xmlDataElement.InnerText = rd["documentation"].ToString();
			}
			else
			{
				xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
			}
			xmlYear.AppendChild(xmlDataElement);

			// Each year element ends up with 29 children: countryCode, hwpYear, the 26 numbers and
			// documentation, always in the same order.
			xmlWorksheetElement.AppendChild(xmlYear);
		});

			// The record is attached only after every row is read, so a country with no rows still
			// yields a record holding just the ipccCode element.
			xmlRecordElement.AppendChild(xmlWorksheetElement);
			xmlRootElement.AppendChild(xmlRecordElement);
		}

		/// <summary>
		/// Streams an XML record and inserts one worksheet_3D1_data row for every
		/// worksheet3D1DataYear element found, always under the current ShrItems.Country.Code.
		/// Existing rows are not deleted first, so clearing is left to the caller. The ipccList and
		/// handleIpccCode arguments are not used. The results table is reset once, after all
		/// inserts.
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string s = string.Empty;

			// worksheet 3D1
			string hwpYear = "";
			// These locals are declared once outside the loop, so each one keeps its last
			// assignment across worksheet3D1DataYear elements. The numeric ones hold either raw
			// invariant-culture text or the marker "NULL".
			string rwProd = "";
			string rwImp = "";
			string rwExp = "";
			string swProd = "";
			string swImp = "";
			string swExp = "";
			string wbpProd = "";
			string wbpImp = "";
			string wbpExp = "";
			string ppProd = "";
			string ppImp = "";
			string ppExp = "";
			string wpImp = "";
			string wpExp = "";
			string irProd = "";
			string irImp = "";
			string irExp = "";
			string oirProd = "";
			string oirImp = "";
			string oirExp = "";
			string chipsImp = "";
			string chipsExp = "";
			string charImp = "";
			string charExp = "";
			string resImp = "";
			string resExp = "";
			string documentation = "";

			while (xmlRecord.Read())
			{
				// Only worksheet3D1DataYear elements lead to an insert. ReadSubtree confines the
				// inner reader to that element's descendants, so the inner loop stops at its end
				// tag and the outer reader carries on after it.
				if (xmlRecord.NodeType == XmlNodeType.Element && xmlRecord.LocalName == "worksheet3D1DataYear")
				{
					XmlReader xmlDataReader = xmlRecord.ReadSubtree();

					while (xmlDataReader.Read())
					{
						if (xmlDataReader.NodeType == XmlNodeType.Element)
						{
							switch (xmlDataReader.LocalName)
							{
								case "countryCode":
									// The stored country code is read past and discarded, so
									// imported rows are always filed under the current country,
									// not the one in the file.
									xmlDataReader.ReadString();
									break;

								case "hwpYear":
									hwpYear = xmlDataReader.ReadString();
									break;

								case "rwProd":
									// The attribute is looked up by the qualified name xsi:nil, so
									// only a nil marker written with the xsi prefix is recognised.
									// A nil element maps to the literal "NULL", which
									// XmlNumberToQueryValue passes through untouched.
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { rwProd = xmlDataReader.ReadString(); } else { rwProd = "NULL"; }
									break;

								case "rwImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { rwImp = xmlDataReader.ReadString(); } else { rwImp = "NULL"; }
									break;

								case "rwExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { rwExp = xmlDataReader.ReadString(); } else { rwExp = "NULL"; }
									break;

								case "swProd":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { swProd = xmlDataReader.ReadString(); } else { swProd = "NULL"; }
									break;

								case "swImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { swImp = xmlDataReader.ReadString(); } else { swImp = "NULL"; }
									break;

								case "swExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { swExp = xmlDataReader.ReadString(); } else { swExp = "NULL"; }
									break;

								case "wbpProd":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { wbpProd = xmlDataReader.ReadString(); } else { wbpProd = "NULL"; }
									break;

								case "wbpImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { wbpImp = xmlDataReader.ReadString(); } else { wbpImp = "NULL"; }
									break;

								case "wbpExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { wbpExp = xmlDataReader.ReadString(); } else { wbpExp = "NULL"; }
									break;

								case "ppProd":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { ppProd = xmlDataReader.ReadString(); } else { ppProd = "NULL"; }
									break;

								case "ppImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { ppImp = xmlDataReader.ReadString(); } else { ppImp = "NULL"; }
									break;

								case "ppExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { ppExp = xmlDataReader.ReadString(); } else { ppExp = "NULL"; }
									break;

								case "wpImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { wpImp = xmlDataReader.ReadString(); } else { wpImp = "NULL"; }
									break;

								case "wpExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { wpExp = xmlDataReader.ReadString(); } else { wpExp = "NULL"; }
									break;

								case "irProd":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { irProd = xmlDataReader.ReadString(); } else { irProd = "NULL"; }
									break;

								case "irImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { irImp = xmlDataReader.ReadString(); } else { irImp = "NULL"; }
									break;

								case "irExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { irExp = xmlDataReader.ReadString(); } else { irExp = "NULL"; }
									break;

								case "oirProd":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { oirProd = xmlDataReader.ReadString(); } else { oirProd = "NULL"; }
									break;

								case "oirImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { oirImp = xmlDataReader.ReadString(); } else { oirImp = "NULL"; }
									break;

								case "oirExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { oirExp = xmlDataReader.ReadString(); } else { oirExp = "NULL"; }
									break;

								case "chipsImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { chipsImp = xmlDataReader.ReadString(); } else { chipsImp = "NULL"; }
									break;

								case "chipsExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { chipsExp = xmlDataReader.ReadString(); } else { chipsExp = "NULL"; }
									break;

								case "charImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { charImp = xmlDataReader.ReadString(); } else { charImp = "NULL"; }
									break;

								case "charExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { charExp = xmlDataReader.ReadString(); } else { charExp = "NULL"; }
									break;

								case "resImp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { resImp = xmlDataReader.ReadString(); } else { resImp = "NULL"; }
									break;

								case "resExp":
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { resExp = xmlDataReader.ReadString(); } else { resExp = "NULL"; }
									break;

								case "documentation":
									// Text is wrapped in single quotes with each inner quote
									// doubled, so it's becomes 'it''s'. A nil element instead
									// gives an unquoted NULL.
									if (xmlDataReader.GetAttribute("xsi:nil") != "true") { documentation = "'" + xmlDataReader.ReadString().Replace("'", "''") + "'"; } else { documentation = "NULL"; }
									break;
							}
						}
					}

					s = "INSERT INTO worksheet_3D1_data (country_code, hwp_year, ";
					s = s + "rw_prod, rw_imp, rw_exp, sw_prod, sw_imp, sw_exp, wbp_prod, wbp_imp, ";
					s = s + "wbp_exp, pp_prod, pp_imp, pp_exp, wp_imp, wp_exp, ir_prod, ir_imp, ir_exp, ";
					s = s + "oir_prod, oir_imp, oir_exp, chips_imp, chips_exp, char_imp, char_exp, res_imp, ";
					s = s + "res_exp, documentation) VALUES (";
					// hwpYear is parsed as a short under the invariant culture and printed back,
					// so "1990" becomes 1990. Text that is not an integer in the Int16 range
					// throws from short.Parse.
					s = s + "'" + ShrItems.Country.Code + "', " + short.Parse(hwpYear, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ", " + XmlNumberToQueryValue(rwProd) + ", " + XmlNumberToQueryValue(rwImp) + ", ";
					s = s + XmlNumberToQueryValue(rwExp) + ", " + XmlNumberToQueryValue(swProd) + ", " + XmlNumberToQueryValue(swImp) + ", " + XmlNumberToQueryValue(swExp) + ", " + XmlNumberToQueryValue(wbpProd) + ", " + XmlNumberToQueryValue(wbpImp) + ", ";
					s = s + XmlNumberToQueryValue(wbpExp) + ", " + XmlNumberToQueryValue(ppProd) + ", " + XmlNumberToQueryValue(ppImp) + ", " + XmlNumberToQueryValue(ppExp) + ", " + XmlNumberToQueryValue(wpImp) + ", " + XmlNumberToQueryValue(wpExp) + ", ";
					s = s + XmlNumberToQueryValue(irProd) + ", " + XmlNumberToQueryValue(irImp) + ", " + XmlNumberToQueryValue(irExp) + ", " + XmlNumberToQueryValue(oirProd) + ", " + XmlNumberToQueryValue(oirImp) + ", " + XmlNumberToQueryValue(oirExp) + ", ";
					s = s + XmlNumberToQueryValue(chipsImp) + ", " + XmlNumberToQueryValue(chipsExp) + ", " + XmlNumberToQueryValue(charImp) + ", " + XmlNumberToQueryValue(charExp) + ", " + XmlNumberToQueryValue(resImp) + ", " + XmlNumberToQueryValue(resExp) + ", ";
					s = s + documentation + ")";
					cmd.CommandText = s;

					// One INSERT runs per year element, as soon as that element has been read
					// completely.
					CmdExecutor.executeNonQuery(cmd);
				}
			}

			ws3D1_Results.ResetInternalDataTable();
		}

		/// <summary>
		/// Turns a value read from XML into SQL text. The marker "NULL" is returned as is. Any
		/// other text is parsed as a double under the invariant culture with NumberStyles.Float,
		/// which allows a sign, a decimal point and an exponent but no thousands separator. So
		/// "1.5E3" becomes 1500 before formatting, while "1,5" throws FormatException.
		/// </summary>
		private static string XmlNumberToQueryValue(string value)
		{
			if (value == "NULL")
			{
				return value;
			}

			return Utilities.FormatNumberToQueryValue(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Deletes every worksheet_3D1_data row of the current country; the query filters on
		/// ShrItems.Country.Code alone and does not use the two arguments.
		/// </summary>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string s = string.Empty;

			s = "DELETE FROM worksheet_3D1_data WHERE country_code = '" + ShrItems.Country.Code + "'";
			cmd.CommandText = s;

			CmdExecutor.executeNonQuery(cmd);
		}

		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}

		/// <summary>
		/// Aligns a country's rows with its configured year span. It reads start_year from
		/// hwp_parameters, deletes rows outside start_year through ShrItems.YearEnd, then inserts
		/// an all-NULL row for each year in that span that has no row yet.
		/// </summary>
		public void InitializeYears(Country country)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string s = string.Empty;
			object obj;
			short i;

			s = "SELECT start_year FROM hwp_parameters WHERE country_code = '" + country.Code + "'";
			cmd.CommandText = s;

			obj = CmdExecutor.executeScalar(cmd);
			// A missing hwp_parameters row or a NULL start_year skips the trimming and filling
			// entirely, but the results reset at the end still runs.
			if (!(obj == System.DBNull.Value || obj == null))
			{
				// Unboxing needs the scalar to come back as exactly an Int16; any other boxed type
				// throws InvalidCastException.
				i = (short)obj;

				// Out-of-range years are removed before existing years are read, so the list below
				// holds only years that stay.
				s = "DELETE FROM worksheet_3D1_data WHERE ";
				s = s + "country_code = '" + country.Code + "' AND ";
				s = s + "(hwp_year < " + i.ToString() + " OR ";
				s = s + "hwp_year > " + ShrItems.YearEnd.ToString() + ")";
				cmd.CommandText = s;
				CmdExecutor.executeNonQuery(cmd);

				s = "SELECT DISTINCT hwp_year FROM worksheet_3D1_data WHERE country_code = '" + country.Code + "'";
				cmd.CommandText = s;

				List<short> existingYears = new List<short>();

				// Each year is read through its text form and parsed back into a short.
				CmdExecutor.executeReader(cmd, (System.Data.IDataRecord rd) =>
				{
					existingYears.Add(short.Parse(rd["hwp_year"].ToString()));
				});

				// i starts at the start year and counts up to YearEnd. For example, start 1990,
				// YearEnd 1992 and existing years {1991} give inserts for 1990 and 1992 only.
				for (; i <= ShrItems.YearEnd; i++)
				{
					// Exists runs the lambda at once, so the captured i is the current loop value.
					if (!existingYears.Exists(match => (match == i)))
					{
						s = "INSERT INTO worksheet_3D1_data (country_code, hwp_year, ";
						s = s + "rw_prod, rw_imp, rw_exp, sw_prod, sw_imp, sw_exp, wbp_prod, wbp_imp, ";
						s = s + "wbp_exp, pp_prod, pp_imp, pp_exp, wp_imp, wp_exp, ir_prod, ir_imp, ir_exp, ";
						s = s + "oir_prod, oir_imp, oir_exp, chips_imp, chips_exp, char_imp, char_exp, res_imp, ";
						s = s + "res_exp, documentation) VALUES (";
						// Each new row gets the country and year, then NULL for all 27 value
						// columns, 26 numbers plus documentation.
						s = s + "'" + country.Code + "', " + i.ToString() + ", ";
						s = s + "NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, ";
						s = s + "NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, ";
						s = s + "NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL)";
						cmd.CommandText = s;
						CmdExecutor.executeNonQuery(cmd);
					}
				}
			}

			ws3D1_Results.ResetInternalDataTable();
		}

		/// <summary>
		/// Raises exactly one OnValidation event per call. A null workbook or a missing Data1 sheet
		/// each give a failure with a translated message. Otherwise the event carries
		/// default-constructed arguments.
		/// </summary>
		public override void ValidateExcelWorkbook(Workbook workbook)
		{
			if (workbook == null)
			{
				this.OnValidation(new ExcelWorkbookValidateEventArgs(Program.Translator.getTextByID(1166), false));
				return;
			}

			if (!workbook.Worksheets.Exists("Data1"))
			{
				this.OnValidation(new ExcelWorkbookValidateEventArgs(Program.Translator.getTextByID(1186), false));
				return;
			}

			this.OnValidation(new ExcelWorkbookValidateEventArgs());
		}

		public override void ImportExcelWorkbook(Workbook workbook)
		{
			// Handlers of the before-begin event can set CancelImport, in which case a cancel
			// event is raised and nothing is read or deleted.
			string s = Program.Translator.getTextByID(1187);
			ExcelWorkbookImportBeforeBeginEventArgs e = new ExcelWorkbookImportBeforeBeginEventArgs(s);

			this.OnImportBeforeBegin(e);
			if (e.CancelImport)
			{
				this.OnImportCancel(new ExcelWorkbookImportCancelEventArgs(Program.Translator.getTextByID(1169)));
				return;
			}

			try
			{
				// Calculations are suspended while the cells are read.
				workbook.SuspendCalculations();

				Worksheet worksheet = workbook.Worksheets["Data1"];
				WorksheetRow row = null;
				int records = 0;

				// The first pass counts consecutive data rows from row index 5 up to at most index
				// 1000, stopping at the first row whose cell 1 is empty or converts to 0. For
				// example, years in rows 5 to 34 and a blank cell in row 35 give 30 records. Text
				// in cell 1 that cannot convert throws and is caught below.
				for (int i = 5; i <= 1000; i++)
				{
					row = worksheet.Rows[i];

					if (row.Cells[1].Value == null || Convert.ToInt16(row.Cells[1].Value) == 0)
					{
						break;
					}
					else
					{
						records++;
					}
				}

				// With no data rows an error event is raised and the database is left untouched.
				if (records == 0)
				{
					s = Program.Translator.getTextByID(1189);
					this.OnImportError(new ExcelWorkbookImportErrorEventArgs(s));
					return;
				}

				this.OnImportBegin(new ExcelWorkbookImportBeginEventArgs(records));

				IpccDataTable ipccDataTable = new IpccDataTable(this.WorksheetName);
				this.InitializeIpccDataTable(ipccDataTable);

				// The second pass starts again at row 5 and reads exactly as many rows as the
				// first pass counted.
				int j = 5;

				while (ipccDataTable.Rows.Count < records)
				{
					row = worksheet.Rows[j++];

					short hwpYear = Convert.ToInt16(row.Cells[1].Value);

					// j has already been incremented, so the sheet row at index 5 reports progress
					// 1, the next row 2, and so on.
					this.OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs((j - 5), "Year " + hwpYear.ToString() + "..."));

					DataRow newRow = ipccDataTable.NewRow();
					newRow["hwp_year"] = hwpYear;
					newRow["rw_prod"] = Convert.ToDouble(row.Cells[2].Value);
					newRow["rw_imp"] = Convert.ToDouble(row.Cells[3].Value);
					newRow["rw_exp"] = Convert.ToDouble(row.Cells[4].Value);
					newRow["sw_prod"] = Convert.ToDouble(row.Cells[7].Value);
					newRow["sw_imp"] = Convert.ToDouble(row.Cells[8].Value);
					newRow["sw_exp"] = Convert.ToDouble(row.Cells[9].Value);
					newRow["wbp_prod"] = Convert.ToDouble(row.Cells[10].Value);
					newRow["wbp_imp"] = Convert.ToDouble(row.Cells[11].Value);
					newRow["wbp_exp"] = Convert.ToDouble(row.Cells[12].Value);
					newRow["pp_prod"] = Convert.ToDouble(row.Cells[15].Value);
					newRow["pp_imp"] = Convert.ToDouble(row.Cells[16].Value);
					newRow["pp_exp"] = Convert.ToDouble(row.Cells[17].Value);
					newRow["wp_imp"] = Convert.ToDouble(row.Cells[20].Value);
					newRow["wp_exp"] = Convert.ToDouble(row.Cells[21].Value);
					newRow["ir_prod"] = Convert.ToDouble(row.Cells[23].Value);
					newRow["ir_imp"] = Convert.ToDouble(row.Cells[24].Value);
					newRow["ir_exp"] = Convert.ToDouble(row.Cells[25].Value);
					newRow["oir_prod"] = Convert.ToDouble(row.Cells[26].Value);
					newRow["oir_imp"] = Convert.ToDouble(row.Cells[27].Value);
					newRow["oir_exp"] = Convert.ToDouble(row.Cells[28].Value);
					newRow["chips_imp"] = Convert.ToDouble(row.Cells[30].Value);
					newRow["chips_exp"] = Convert.ToDouble(row.Cells[31].Value);
					newRow["char_imp"] = Convert.ToDouble(row.Cells[32].Value);
					newRow["char_exp"] = Convert.ToDouble(row.Cells[33].Value);
					newRow["res_imp"] = Convert.ToDouble(row.Cells[34].Value);
					newRow["res_exp"] = Convert.ToDouble(row.Cells[35].Value);
					ipccDataTable.Rows.Add(newRow);
				}

				// The country's rows are deleted only after the whole sheet has been read into the
				// table, so a conversion error in the loops above leaves the stored data
				// unchanged.
				this.ClearDatabaseTables(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode);
				// The filled table, whose rows have no record_id and no documentation, is then
				// handed to SaveChanges.
				ipccDataTable.SaveChanges();

				this.OnImportFinish(new ExcelWorkbookImportFinishEventArgs(Program.Translator.getTextByID(1170)));
			}
			catch (Exception ex)
			{
				// Any exception from reading, deleting or saving ends the import with one error
				// event: a translated prefix followed by the exception message.
				s = Program.Translator.getTextByID(1171) + " " + ex.Message;
				this.OnImportError(new ExcelWorkbookImportErrorEventArgs(s));
			}
		}
	}
}
