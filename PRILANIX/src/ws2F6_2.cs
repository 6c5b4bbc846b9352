/*
 * Stores, edits, copies, exports and imports the rows of a worksheet in the worksheet_2F6_2 table,
 * and turns them into emission totals for reporting. Each row holds a gas, an application type and
 * three pairs of values: sales with a manufacturing factor, bank with a leakage rate, and disposal
 * with a disposal factor. InitializeIpccDataTable must run before the base class loads or saves
 * rows, because it builds the columns and the parameter list that FillWorksheetData, AddRow and
 * ModifyRow rely on. ComputeEmissions sums the three products per gas, and AddEmissions adds those
 * sums into columns of a summary row. FillXmlWorksheetData writes records in a fixed element
 * order, and SaveXmlRecord reads them back in that same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using Spirit.TranslationManager;
using Infragistics.Excel;
using Excel = Infragistics.Excel;

namespace PRILANIX
{
  /// <summary>
  /// Through GetUsedGasesList it implements IListUsedGases, and AddEmissions also calls that method
  /// to find the gases it must total.
  /// </summary>
  internal class ws2F6_2 : AWorksheet, IListUsedGases
  {
	private Spirit.TranslationManager.ITranslator Translator = Program.Translator;

	/////////////////////////////////////////////////

	public ws2F6_2(string worksheetName, string xmlElementName)
		: base(worksheetName, xmlElementName)
	{
	}

	/////////////////////////////////////////////////

	protected override void InitializeInventoryWorksheetData(Inventory inventory)
	{
	}

	//////////////////////////////////////////////////////////////////////////////

	protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
	{
	}

	////////////////////////////////////////////////////////////////////////////////

	protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
	{
	}

    ////////////////////////////////////////////////////////////////////////////////

    protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
    {
      // Copies every row of the source inventory, across all its IPCC codes, to the target
      // inventory in a single INSERT ... SELECT statement. The database does all the work and no
      // rows pass through the client.
      DbCommand cmd = CmdFactory.getDbCommand();

      string sqlStatement = String.Empty;

      // record_id is not in the column list, so the database gives each copied row a new key, just
      // as it does for the inserts in AddRow. The target id is written into the SELECT list as a
      // constant, so every copied row gets that id.
      sqlStatement = "INSERT INTO worksheet_2F6_2 (inventory_id, ipcc_code, gas_id, application_type, sales, ef_manufacture, ";
      sqlStatement += "bank, leakage_rate, disposal, ef_disposal, a_nk, e_nk, documentation) ";
      sqlStatement += "SELECT " + targetInventory.InventoryId+ ",ipcc_code, gas_id, application_type, sales, ef_manufacture, ";
      sqlStatement += "bank, leakage_rate, disposal, ef_disposal, a_nk, e_nk, documentation ";
      sqlStatement += "FROM worksheet_2F6_2 WHERE ";
      sqlStatement += "inventory_id = " + sourceInventory.InventoryId;

      cmd.CommandText = sqlStatement;

      CmdExecutor.executeNonQuery(cmd);
    }

    ////////////////////////////////////////////////////////////////////////////////

	public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
	{
	  // Both the rows and the columns are cleared, so calling this again rebuilds the schema from
	  // scratch and does not add duplicate columns.
	  ipccDataTable.Clear();
	  ipccDataTable.Columns.Clear();

	  DataColumn column = null;

	  // The row identifier and the Parameters list are rebuilt each time. As a result, the indices
	  // used below for ParentParameter always start at 0 in the order of the Add calls that
	  // follow.
	  RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
	  Parameters.Clear();

	  // record_id allows null because a new row has no key until AddRow inserts it and writes back
	  // the generated identity.
	  column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
	  column.AllowDBNull = true;
	  ipccDataTable.Columns.Add(column);

	  column = new DataColumn("application_type", System.Type.GetType("System.String"));
	  column.AllowDBNull = false;
	  ipccDataTable.Columns.Add(column);
	  // application_type and gas_id together identify a row in the time series. They are added to
	  // RowIdentifier, not to Parameters, so they are not treated as activity data or emission
	  // factors.
	  RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, ApplicationType));

	  column = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
	  column.AllowDBNull = false;
	  ipccDataTable.Columns.Add(column);
	  RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName, "gas_id", "Gas", "gas_id", false));

	  column = new DataColumn("sales", System.Type.GetType("System.Double"));
	  ipccDataTable.Columns.Add(column);
	  // Each value column is registered as a time series parameter with its translated label and
	  // its kind. The last argument names the notation-key column, a_nk or e_nk, that goes with
	  // it.
	  Parameters.Add(new TimeseriesParameter<double?, int>(column, AnnualSales, ParameterType.ActivityData, "a_nk"));

	  column = new DataColumn("ef_manufacture", System.Type.GetType("System.Double"));
	  ipccDataTable.Columns.Add(column);
	  Parameters.Add(new TimeseriesParameter<double?, int>(column, ManufacturingEF, ParameterType.EmissionFactor, "e_nk"));

	  // Index 1 (ef_manufacture) gets index 0 (sales) as its parent. If the Add order above
	  // changes, these hard-coded indices point to the wrong parameters.
	  Parameters[1].ParentParameter = Parameters[0];

	  column = new DataColumn("bank", System.Type.GetType("System.Double"));
	  ipccDataTable.Columns.Add(column);
	  Parameters.Add(new TimeseriesParameter<double?, int>(column, Bank, ParameterType.ActivityData, "a_nk"));

	  column = new DataColumn("leakage_rate", System.Type.GetType("System.Double"));
	  ipccDataTable.Columns.Add(column);
	  Parameters.Add(new TimeseriesParameter<double?, int>(column, LeakageRate, ParameterType.EmissionFactor, "e_nk"));

	  // Index 3 is leakage_rate, and its parent is set to index 0, the sales parameter.
	  Parameters[3].ParentParameter = Parameters[0];

	  column = new DataColumn("disposal", System.Type.GetType("System.Double"));
	  ipccDataTable.Columns.Add(column);
	  Parameters.Add(new TimeseriesParameter<double, int>(column, AnnualDisposal, ParameterType.ActivityData, "a_nk"));

	  column = new DataColumn("ef_disposal", System.Type.GetType("System.Double"));
	  ipccDataTable.Columns.Add(column);
	  Parameters.Add(new TimeseriesParameter<double?, int>(column, DiposalEF, ParameterType.EmissionFactor, "e_nk"));

	  // Index 5 is ef_disposal, and its parent is also set to index 0, the sales parameter.
	  Parameters[5].ParentParameter = Parameters[0];

	  // Both notation-key columns are non-null with an empty-string default. A new row created
	  // without a key still passes the constraint, and AddRow and ModifyRow then bind "" through
	  // ToString.
	  column = new DataColumn("a_nk", System.Type.GetType("System.String"));
	  column.AllowDBNull = false;
	  column.DefaultValue = "";
	  ipccDataTable.Columns.Add(column);

	  column = new DataColumn("e_nk", System.Type.GetType("System.String"));
	  column.AllowDBNull = false;
	  column.DefaultValue = "";
	  ipccDataTable.Columns.Add(column);

	  column = new DataColumn("documentation", System.Type.GetType("System.String"));
	  column.AllowDBNull = true;
	  ipccDataTable.Columns.Add(column);
	}

	////////////////////////////////////////////////////////////////////////////////

	protected override void FillWorksheetData(IpccDataTable ipccDataTable)
	{
	  // Loads only the rows for the current inventory and the selected IPCC category, and copies
	  // each column one to one into a new DataRow.
	  DbCommand cmd = CmdFactory.getDbCommand();
	  string sqlStatement = string.Empty;

      sqlStatement = "SELECT record_id, gas_id, application_type, sales, ef_manufacture, bank, leakage_rate, ";
      sqlStatement += "disposal, ef_disposal, a_nk, e_nk, documentation ";
      sqlStatement += "FROM worksheet_2F6_2 WHERE ";
	  sqlStatement += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
	  sqlStatement += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

	  cmd.CommandText = sqlStatement;

	  // Existing rows are cleared first, so a repeated fill replaces the contents and does not
	  // append duplicates.
	  ipccDataTable.Clear();

	  CmdExecutor.executeReader(cmd,
		  delegate(IDataRecord data)
		  {
			  // DBNull values from the reader are copied as they are, so an empty cell in the
			  // database stays empty in the grid.
			  DataRow row = ipccDataTable.NewRow();
			  row["record_id"] = data["record_id"];
			  row["gas_id"] = data["gas_id"];
			  row["application_type"] = data["application_type"];
			  row["sales"] = data["sales"];
			  row["ef_manufacture"] = data["ef_manufacture"];
			  row["bank"] = data["bank"];
			  row["leakage_rate"] = data["leakage_rate"];
			  row["disposal"] = data["disposal"];
			  row["ef_disposal"] = data["ef_disposal"];
			  row["a_nk"] = data["a_nk"];
			  row["e_nk"] = data["e_nk"];
			  row["documentation"] = data["documentation"];

			  ipccDataTable.Rows.Add(row);
		  });
	}

	////////////////////////////////////////////////////////////////////////////////

	protected override void AddRow(DataRow row)
	{
	  // Inserts one grid row under the current inventory and category, then writes the new key
	  // back into the row.
	  string sqlStatement = string.Empty;
	  DbCommand cmd = CmdFactory.getDbCommand();

      sqlStatement = "INSERT INTO worksheet_2F6_2 (inventory_id, ipcc_code, gas_id, application_type, sales, ";
      sqlStatement += "ef_manufacture, bank, leakage_rate, disposal, ef_disposal, a_nk, e_nk, documentation) VALUES (";
	  sqlStatement += ShrItems.CurrentInventory.InventoryId + ", '";
	  sqlStatement += ShrItems.IpccCategory.IpccCode + "', ";
	  // The numeric values are written into the SQL text through FormatNumberToQueryValue, while
	  // the three text columns are bound as parameters. The order of the AddParameter calls below
	  // follows the order of the placeholders.
	  sqlStatement += row["gas_id"] + ", @application_type, ";
	  sqlStatement += Utilities.FormatNumberToQueryValue(row["sales"]) + ", " + Utilities.FormatNumberToQueryValue(row["ef_manufacture"]) + ", ";
	  sqlStatement += Utilities.FormatNumberToQueryValue(row["bank"]) + ", " + Utilities.FormatNumberToQueryValue(row["leakage_rate"]) + ", ";
	  sqlStatement += Utilities.FormatNumberToQueryValue(row["disposal"]) + ", " + Utilities.FormatNumberToQueryValue(row["ef_disposal"]) + ", ";
	  sqlStatement += "@a_nk, @e_nk, ";
	  // documentation uses FormatStringToQueryValue with "NULL" as its second argument, and the
	  // result goes straight into the statement text.
	  sqlStatement += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

	  cmd.CommandText = sqlStatement;
	  AddParameter(cmd, "@application_type", row["application_type"].ToString());
	  AddParameter(cmd, "@a_nk", row["a_nk"].ToString());
	  AddParameter(cmd, "@e_nk", row["e_nk"].ToString());

	  CmdExecutor.executeNonQuery(cmd);

	  // The same command is reused to read back the identity generated by the insert. Its
	  // parameters are cleared first because the new statement has no placeholders.
	  sqlStatement = "SELECT @@Identity";
	  cmd.Parameters.Clear();
	  cmd.CommandText = sqlStatement;
	  // Storing the key in the row lets later ModifyRow and DeleteRow calls target this record by
	  // record_id.
	  row["record_id"] = Convert.ToInt32(CmdExecutor.executeScalar(cmd));
	}

	////////////////////////////////////////////////////////////////////////////////

	protected override void ModifyRow(DataRow row)
	{
	  // Rewrites every editable column of the record identified by record_id. The inventory and
	  // the IPCC code are not changed.
	  string sqlStatement = string.Empty;
	  DbCommand cmd = CmdFactory.getDbCommand();

	  sqlStatement = "UPDATE worksheet_2F6_2 SET ";
	  sqlStatement += "gas_id = " + row["gas_id"] + ", ";
	  sqlStatement += "application_type = @application_type, ";
	  sqlStatement += "sales = " + Utilities.FormatNumberToQueryValue(row["sales"]) + ", ";
	  sqlStatement += "ef_manufacture = " + Utilities.FormatNumberToQueryValue(row["ef_manufacture"]) + ", ";
	  sqlStatement += "bank = " + Utilities.FormatNumberToQueryValue(row["bank"]) + ", ";
	  sqlStatement += "leakage_rate = " + Utilities.FormatNumberToQueryValue(row["leakage_rate"]) + ", ";
	  sqlStatement += "disposal = " + Utilities.FormatNumberToQueryValue(row["disposal"]) + ", ";
	  sqlStatement += "ef_disposal = " + Utilities.FormatNumberToQueryValue(row["ef_disposal"]) + ", ";
	  sqlStatement += "a_nk = @a_nk, ";
	  sqlStatement += "e_nk = @e_nk ";
	  sqlStatement += "WHERE record_id = " + row["record_id"];

	  cmd.CommandText = sqlStatement;
	  AddParameter(cmd, "@application_type", row["application_type"].ToString());
	  AddParameter(cmd, "@a_nk", row["a_nk"].ToString());
	  AddParameter(cmd, "@e_nk", row["e_nk"].ToString());

	  CmdExecutor.executeNonQuery(cmd);
	}

	////////////////////////////////////////////////////////////////////////////////

	protected override void DeleteRow(DataRow row)
	{
	  string sqlStatement = string.Empty;
	  DbCommand cmd = CmdFactory.getDbCommand();

	  // The Original version is read because ADO.NET throws when the Current values of a row in
	  // the Deleted state are accessed.
	  sqlStatement = "DELETE FROM worksheet_2F6_2 WHERE record_id = " + row["record_id", DataRowVersion.Original];

	  cmd.CommandText = sqlStatement;

	  CmdExecutor.executeNonQuery(cmd);
	}

	//////////////////////////////////////////////////////////////////////////////

	public override void InitializeEFTable(IpccEfTable efTable)
	{

	} //end of InitializeEFTable method

	//////////////////////////////////////////////////////////////////////////////

	public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
	{
	}
	//////////////////////////////////////////////////////////////////////////////

	public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
	{
	  // Returns the total emission of one gas in one inventory year over a list of IPCC codes,
	  // taken from the rows of this worksheet.
	  string sqlStatement = string.Empty;

	  DbCommand cmd = CmdFactory.getDbCommand();

	  // Each of the three products is replaced by 0 when either factor is null, so a missing pair
	  // does not null out the whole sum. For example, sales 10 × factor 0.1 = 1, plus bank 100 ×
	  // rate 0.05 = 5, plus a disposal that is null = 0, gives 6 for that row.
	  sqlStatement = "SELECT SUM(IIF(ISNULL(ws.sales*ws.ef_manufacture), 0, ws.sales*ws.ef_manufacture) + ";
      sqlStatement += "IIF(ISNULL(ws.bank*ws.leakage_rate), 0, ws.bank*ws.leakage_rate) +";
      sqlStatement += "IIF(ISNULL(ws.disposal*ws.ef_disposal), 0, ws.disposal*ws.ef_disposal)) as emissions, ";
	  sqlStatement += "ig.em_unit_id, ws.e_nk AS e_nk ";
	  sqlStatement += "FROM ((worksheet_2F6_2 ws ";
	  sqlStatement += "INNER JOIN inventory i ON ws.inventory_id = i.inventory_id) ";
	  // The join to ipcc_gas_ass supplies the emission unit and keeps only the gas and code pairs
	  // that are registered for this worksheet.
	  sqlStatement += "INNER JOIN ipcc_gas_ass ig ON (ig.ipcc_code=ws.ipcc_code AND ig.gas_id=ws.gas_id)) ";
	  sqlStatement += "WHERE ";
	  sqlStatement += "ig.worksheet = 'worksheet_2F6_2' AND ";
	  sqlStatement += "ws.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
	  sqlStatement += "i.[year] = " + inventoryYear + " AND ";
	  sqlStatement += "ws.gas_id = " + gasId + " ";
	  // Grouping by unit and by e_nk can return several rows. Each row becomes an Emission, and
	  // they are combined below.
	  sqlStatement += "GROUP BY ig.em_unit_id, ws.e_nk";

	  cmd.CommandText = sqlStatement;

	  Emission em = null;
	  // em starts as null, and every reader row is folded into it through Emission's + operator.
	  CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
	  {
		  em += new Emission(gasId, rd);
	  });

	  // When no row matches, the result is a zero emission in "Gg", not null, so callers can
	  // always call conversions on it.
	  return em ?? new Emission(gasId, 0, "Gg");
	}

	////////////////////////////////////////////////////////////////////////////////

	public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) {
	  // A year with no inventory throws ArgumentOutOfRangeException. The method then returns and
	  // leaves the summary row unchanged.
	  Inventory inventory;
	  try { inventory = Inventory.GetInventoryByYear(year); }
	  catch (ArgumentOutOfRangeException) { return; }

	  // The used gases are looked up for category "2.F.6" in the inventory of that year. Each gas
	  // is then totalled over the whole IPCC code list of the aggregation.
	  System.Collections.Generic.IList<Gas> gases = this.GetUsedGasesList(inventory, Managers.MngIpccCategory.GetItem("2.F.6"));
	  foreach (Gas gas in gases) {
		string fld = "";
		// fldSum picks how a gas is added. When true, the target column receives a CO2-equivalent
		// total, or goes to em_ohg2 when the gas has no GWP value. When false, the column receives
		// the mass in Gg.
		bool fldSum = true;
		switch (gas.GroupId) {
		  case (short)GasGroupId.HFC:
			// With the 96 mapping, HFC-23 and HFC-134a each have their own column and are added as
			// mass, and the remaining HFCs share em_hfc_other. Without it, all HFCs go to em_hfc.
			if (ipccAggList.Is96Mapping) {
			  switch (gas.Id) {
				case (short)GasId.HFC23:
				  fld = "em_hfc_23";
				  fldSum = false; //add not sum
				  break;
				case (short)GasId.HFC134a:
				  fld = "em_hfc_134";
				  fldSum = false; //add not sum
				  break;
				default:
				  fld = "em_hfc_other";
				  break;
			  }
			} else
			  fld = "em_hfc";
			break;
		  case (short)GasGroupId.PFC:
			// The PFC branch follows the same pattern: CF4 and C2F6 get their own mass columns
			// under the 96 mapping, and the other PFCs go to em_pfc_other or em_pfc.
			if (ipccAggList.Is96Mapping) {
			  switch (gas.Id) {
				case (short)GasId.CF4:
				  fld = "em_pfc_cf4";
				  fldSum = false; //add not sum
				  break;
				case (short)GasId.C2F6:
				  fld = "em_pfc_c2f6";
				  fldSum = false; //add not sum
				  break;
				default:
				  fld = "em_pfc_other";
				  break;
			  }
			} else
			  fld = "em_pfc";
			break;
		  default:
			// Gases outside the HFC and PFC groups get an empty field name, which the Contains
			// check below rejects, so they are not added anywhere.
			fld = "";
			break;
		}

		// Nothing is added when the summary table has no column with the chosen name. This lets a
		// row with only some of these columns still work.
		if (row.Table.Columns.Contains(fld)) {
		  if (fldSum) {
			// Example: an HFC in the "other" column with a GWP value adds its CO2-equivalent
			// total. Without a GWP value, it adds Gg to em_ohg2, but only outside the 96 mapping,
			// and otherwise it is dropped.
			if (ShrItems.GwpType.HasGwpValue(gas.Id))
			  row[fld] = Convert.ToDouble(row[fld]) + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGgCO2Equivalent(gas.Id).Value;
			else {
				// Here the gas has no GWP value, so it cannot be added as CO2 equivalent.
				if (!ipccAggList.Is96Mapping)
				  row["em_ohg2"] = Convert.ToDouble(row["em_ohg2"]) + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
			}
		  }
		  else
			row[fld] = Convert.ToDouble(row[fld]) + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
		}
	  }
	}

	////////////////////////////////////////////////////////////////////////////////

	public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
	{
	  // Builds one Activity per worksheet row of the given year and IPCC code. Each activity's
	  // amount is the sales value, and its unit comes from ipcc_worksheet_ass.
	  DbCommand cmd = CmdFactory.getDbCommand();
	  List<Activity> actList = new List<Activity>();
	  // The description joins the gas name from the database with a fixed English suffix. The
	  // table name comes from WorksheetName and not from a literal.
	  string sqlStatement = "SELECT g.name + ' Annual sales' AS description, ws.sales AS activity, ";
	  sqlStatement += "ipccws.activity_unit_id, ws.a_nk ";
	  sqlStatement += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i, ";
	  sqlStatement += "gas g ";
	  sqlStatement += "WHERE ";
	  sqlStatement += "g.gas_id = ws.gas_id AND ";
	  sqlStatement += "ws.inventory_id = i.inventory_id AND ";
	  // The tables are joined in the WHERE clause, so a row whose gas, inventory or worksheet
	  // association is missing does not appear in the list.
	  sqlStatement += "i.year = " + inventoryYear + " AND ";
	  sqlStatement += "ipccws.worksheet = '" + WorksheetName + "' AND ";
	  sqlStatement += "ipccws.ipcc_code = ws.ipcc_code AND ";
	  sqlStatement += "ws.ipcc_code = '" + ipccCode + "'";

	  cmd.CommandText = sqlStatement;

	  CmdExecutor.executeReader(cmd,
		  delegate(IDataRecord data)
		  {
			  actList.Add(new Activity(data));
		  });

	  return actList;
	}

	///////////////////////////////////////////////////////////////////////////////

	public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
	{
    }

	///////////////////////////////////////////////////////////////////////////////

	public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
	{
	  // Reads the activity-data uncertainty limits stored under the 'worksheet_2F456' key for the
	  // given inventory and IPCC code.
	  DbCommand cmd = CmdFactory.getDbCommand();

	  string sqlStatement = string.Empty;

      sqlStatement = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad WHERE ";
	  sqlStatement += "inventory_id = " + param.InventoryId + " AND ";
	  sqlStatement += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
	  sqlStatement += "worksheet = 'worksheet_2F456'";

	  cmd.CommandText = sqlStatement;

	  // Each row read overwrites both limits, so with several matches the last one wins. With
	  // none, adLimits keeps its earlier values. The casts expect non-null doubles.
	  CmdExecutor.executeReader(cmd,
		  delegate(IDataRecord data)
		  {
			  adLimits.LowerLimit = (double)data["ad_u_lower"];
			  adLimits.UpperLimit = (double)data["ad_u_upper"];
		  });
	}

	///////////////////////////////////////////////////////////////////////////////

	public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
	{
	  // Reads the emission-factor limits for one gas under the 'worksheet_2F456' key. When no row
	  // is stored, the computed defaults are used.
	  DbCommand cmd = CmdFactory.getDbCommand();

	  string sqlStatement = string.Empty;

	  sqlStatement = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef WHERE ";
	  sqlStatement += "inventory_id = " + param.InventoryId + " AND ";
	  sqlStatement += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
	  sqlStatement += "worksheet = 'worksheet_2F456' AND ";
	  sqlStatement += "gas_id = " + param.Gas.Id;

	  cmd.CommandText = sqlStatement;

	  // exist records whether the reader returned any row, because the callback is the only place
	  // where that can be seen.
	  bool exist = false;
	  CmdExecutor.executeReader(cmd,
		  delegate(IDataRecord data)
		  {
			  exist = true;
			  efLimits.LowerLimit = (double)data["ef_u_lower"];
			  efLimits.UpperLimit = (double)data["ef_u_upper"];
		  });

	  if (!exist)
	  {
		  // The default values are copied into the caller's instance rather than replacing it, so
		  // the object the caller holds is the one that receives them.
		  EfLimits defaultLimits = ComputeDefaultEFUncertainties(param);
		  efLimits.LowerLimit = defaultLimits.LowerLimit;
		  efLimits.UpperLimit = defaultLimits.UpperLimit;
	  }
	}

    ///////////////////////////////////////////////////////////////////////////////

	public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
	{
      // Upsert: the update runs first. Only when it touches no row is a new row inserted under the
      // same key.
      DbCommand cmd = CmdFactory.getDbCommand();

      string sqlStatement = string.Empty;

      sqlStatement = "UPDATE uncertainty_ad SET ";
      sqlStatement += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
      sqlStatement += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
      sqlStatement += "WHERE ";
      // The key uses the current inventory, not param.InventoryId. Filling and saving therefore
      // point at the same row only while the two are equal.
      sqlStatement += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
      sqlStatement += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
      sqlStatement += "worksheet = 'worksheet_2F456'";

      cmd.CommandText = sqlStatement;

      // executeNonQuery returns the count of affected rows, and 0 means no row exists yet for this
      // inventory, code and worksheet key.
      if (CmdExecutor.executeNonQuery(cmd) == 0)
      {
        sqlStatement = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
        sqlStatement += ShrItems.CurrentInventory.InventoryId + ", ";
        sqlStatement += "'" + param.IpccCategory.IpccCode + "', ";
        sqlStatement += "'worksheet_2F456', ";
        sqlStatement += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
        sqlStatement += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

        cmd.CommandText = sqlStatement;

        CmdExecutor.executeNonQuery(cmd);
      }
	}

	///////////////////////////////////////////////////////////////////////////////

    public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
	{
      // Same update-then-insert pattern as SaveAdUncertainties, with gas_id added to the key so
      // that each gas keeps its own limits.
      DbCommand cmd = CmdFactory.getDbCommand();

      string sqlStatement = string.Empty;

      sqlStatement = "UPDATE uncertainty_ef SET ";
      sqlStatement += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
      sqlStatement += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
      sqlStatement += "WHERE ";
      sqlStatement += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
      sqlStatement += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
      sqlStatement += "worksheet = 'worksheet_2F456' AND ";
      sqlStatement += "gas_id = " + param.Gas.Id;

      cmd.CommandText = sqlStatement;

      // A count of 0 means this gas has no stored limits yet, so a row is inserted with the same
      // key and values.
      if (CmdExecutor.executeNonQuery(cmd) == 0)
      {
        sqlStatement = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
        sqlStatement += ShrItems.CurrentInventory.InventoryId + ", ";
        sqlStatement += "'" + param.IpccCategory.IpccCode + "', ";
        sqlStatement += "'worksheet_2F456', ";
        sqlStatement += param.Gas.Id + ", ";
        sqlStatement += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
        sqlStatement += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

        cmd.CommandText = sqlStatement;

        CmdExecutor.executeNonQuery(cmd);
      }
	}

    ///////////////////////////////////////////////////////////////////////////////

    protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
    {
      // Appends one record element per worksheet row of the current inventory and the given code.
      // Each record wraps a worksheet2F62 element whose children appear in a fixed order.
      DbCommand cmd = CmdFactory.getDbCommand();
      XmlElement xmlRecordElement;
      XmlElement xmlElement;
      XmlElement xmlDataElement;
      string sqlStatement = string.Empty;
      // Null values are marked with an xsi:nil attribute in the XML Schema instance namespace, so
      // an empty value can be told apart from an empty string.
      string schemaInstanceURI = @"http://www.w3.org/2001/XMLSchema-instance";

      sqlStatement = "SELECT gas_id, application_type, sales, ef_manufacture, bank, leakage_rate, disposal, ef_disposal, ";
      sqlStatement += "a_nk, e_nk, documentation ";
      sqlStatement += "FROM worksheet_2F6_2 WHERE ";
      sqlStatement += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
      sqlStatement += "ipcc_code = '" + ipccCode + "'";

      cmd.CommandText = sqlStatement;

      CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
      {
        xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

        xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2F62");

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
        // The IPCC code comes from the argument and not from the database. The query reads no
        // ipcc_code column, and the import needs the code first.
        xmlDataElement.InnerText = ipccCode;
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
        xmlDataElement.InnerText = rd["gas_id"].ToString();
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("applicationType");
        xmlDataElement.InnerText = rd["application_type"].ToString();
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("sales");
        if (rd["sales"] != DBNull.Value)
        {
          // Numbers are written culture-invariant, so 1.5 is always written as "1.5", whatever the
          // current culture, and SaveXmlRecord can parse them back with the invariant culture.
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["sales"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efManufacture");
        if (rd["ef_manufacture"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_manufacture"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("bank");
        if (rd["bank"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["bank"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("leakageRate");
        if (rd["leakage_rate"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["leakage_rate"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("disposal");
        if (rd["disposal"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["disposal"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efDisposal");
        if (rd["ef_disposal"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_disposal"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
        // Notation keys are always written as text, and an empty key produces an empty element
        // rather than a nil one.
        xmlDataElement.InnerText = rd["a_nk"].ToString();
        xmlElement.AppendChild(xmlDataElement);

        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
        xmlDataElement.InnerText = rd["e_nk"].ToString();
        xmlElement.AppendChild(xmlDataElement);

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

        // The record is attached to the root only after all its children are built, so each record
        // is added complete.
        xmlRecordElement.AppendChild(xmlElement);
        xmlRootElement.AppendChild(xmlRecordElement);
      });
    }

    ///////////////////////////////////////////////////////////////////////////////

    public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
    {
      // Reads one exported record and inserts it as a new row of the current inventory.
      // ReadToFollowing only moves forward, so the elements must come in the order
      // FillXmlWorksheetData writes them.
      DbCommand cmd = CmdFactory.getDbCommand();
      string sqlStatement = String.Empty;

      xmlRecord.ReadToFollowing("ipccCode");
      string ipccCode = xmlRecord.ReadString();
      // Records whose code is not in the accepted list are skipped before the callback runs, so
      // handleIpccCode is called only for codes that are imported.
      if (!ipccList.Contains(ipccCode))
      {
        return;
      }
      handleIpccCode(ipccCode);
      // The code is quoted here because it goes into the statement as text, while every other
      // value below is bound as a parameter.
      ipccCode = "'" + ipccCode + "'";

      xmlRecord.ReadToFollowing("gasId");
      // Parsing with the invariant culture matches the export. A missing or non-numeric gasId
      // throws and stops this record.
      short gasId = short.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);

      xmlRecord.ReadToFollowing("applicationType");
      string applicationType = xmlRecord.ReadString();

      xmlRecord.ReadToFollowing("sales");
      object sales;
      // When nil is "true", the value becomes DBNull. Otherwise the element's text is parsed, for
      // example "0.25" becomes 0.25.
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        sales = DBNull.Value;
      }
      else
      {
        sales = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
      }

      xmlRecord.ReadToFollowing("efManufacture");
      object efManufacture;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        efManufacture = DBNull.Value;
      }
      else
      {
        efManufacture = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
      }

      xmlRecord.ReadToFollowing("bank");
      object bank;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        bank = DBNull.Value;
      }
      else
      {
        bank = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
      }

      xmlRecord.ReadToFollowing("leakageRate");
      object leakageRate;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        leakageRate = DBNull.Value;
      }
      else
      {
        leakageRate = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
      }

      xmlRecord.ReadToFollowing("disposal");
      object disposal;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        disposal = DBNull.Value;
      }
      else
      {
        disposal = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
      }

      xmlRecord.ReadToFollowing("efDisposal");
      object efDisposal;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        efDisposal = DBNull.Value;
      }
      else
      {
        efDisposal = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
      }

      xmlRecord.ReadToFollowing("adNotationKey");
      string adNotationKey = xmlRecord.ReadString();

      xmlRecord.ReadToFollowing("emNotationKey");
      string emNotationKey = xmlRecord.ReadString();

      xmlRecord.ReadToFollowing("documentation");
      object documentation;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        documentation = DBNull.Value;
      }
      else
      {
        // documentation is read as a string and is not parsed, since it is free text.
        documentation = xmlRecord.ReadString();
      }

      sqlStatement = "INSERT INTO worksheet_2F6_2 (inventory_id, ipcc_code, gas_id, application_type, sales, ";
      sqlStatement += "ef_manufacture, bank, leakage_rate, disposal, ef_disposal, a_nk, e_nk, documentation) VALUES (";
      sqlStatement += ShrItems.CurrentInventory.InventoryId + ", ";
      sqlStatement += ipccCode + ", ";
      sqlStatement += "@gas_id, ";
      sqlStatement += "@application_type, ";
      sqlStatement += "@sales, ";
      sqlStatement += "@ef_manufacture, ";
      sqlStatement += "@bank, ";
      sqlStatement += "@leakage_rate, ";
      sqlStatement += "@disposal, ";
      sqlStatement += "@ef_disposal, ";
      sqlStatement += "@a_nk, ";
      sqlStatement += "@e_nk, ";
      sqlStatement += "@documentation)";

      cmd.CommandText = sqlStatement;
      // The AddParameter calls follow the order of the placeholders in the statement, so they
      // still line up if the provider binds parameters by position.
      AddParameter(cmd, "@gas_id", gasId);
      AddParameter(cmd, "@application_type", applicationType);
      AddParameter(cmd, "@sales", sales);
      AddParameter(cmd, "@ef_manufacture", efManufacture);
      AddParameter(cmd, "@bank", bank);
      AddParameter(cmd, "@leakage_rate", leakageRate);
      AddParameter(cmd, "@disposal", disposal);
      AddParameter(cmd, "@ef_disposal", efDisposal);
      AddParameter(cmd, "@a_nk", adNotationKey);
      AddParameter(cmd, "@e_nk", emNotationKey);
      AddParameter(cmd, "@documentation", documentation);

      CmdExecutor.executeNonQuery(cmd);
    }

    ///////////////////////////////////////////////////////////////////////////////

    public IList<Gas> GetUsedGasesList(Inventory inventory, IpccCategory ipccCategory)
    {
      // Returns each gas used by this worksheet's rows for the given inventory and category.
      DbCommand cmd = CmdFactory.getDbCommand();
      string sqlStatement = string.Empty;
      IList<Gas> gasList = new System.Collections.Generic.List<Gas>();

      // Each gas used in the rows of the given inventory and category is read once.
      sqlStatement = "SELECT DISTINCT gas_id FROM worksheet_2F6_2 WHERE ";
      sqlStatement += "inventory_id = " + inventory.InventoryId + " AND ";
      sqlStatement += "ipcc_code = '" + ipccCategory.IpccCode + "'";

      cmd.CommandText = sqlStatement;

      CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
      {
        // The cast requires gas_id to come back as Int16. Ids that MngGas does not know return
        // null and are left out of the list.
        Gas rdg = Managers.MngGas.GetItem((short)rd["gas_id"]);
        if (rdg != null)
          gasList.Add(rdg);
      });

      return gasList;
    }

    ///////////////////////////////////////////////////////////////////////////////

    private static void AddParameter(DbCommand cmd, string name, object value)
    {
      // Uses the command's own factory method, so the parameter type always matches the provider
      // behind CmdFactory.
      DbParameter parameter = cmd.CreateParameter();
      parameter.ParameterName = name;
      parameter.Value = value;
      cmd.Parameters.Add(parameter);
    }

    ////////////////////////////////////////////////////////////////////////////////

	private string ApplicationType
	{
	  // These properties build the translated labels passed to the row identifier and the time
	  // series parameters in InitializeIpccDataTable.
	  get { return getText(1697); }
	}

	/////////////////////////////////////////////////

	private string AnnualSales
	{
	  get { return string.Format("{0} ({1})", getText(1701), Tonne); }
	}

    /////////////////////////////////////////////////

	private string ManufacturingEF
	{
	  // The format "{0} ({1}/{1})" repeats the Tonne text on both sides, so if the Tonne text were
	  // "t" the label would end in "(t/t)", marking a factor per unit of activity.
	  get { return string.Format("{0} ({1}/{1})", getText(1702), Tonne); }
	}

	/////////////////////////////////////////////////

	private string Bank
	{
	  get { return string.Format("{0} ({1})", getText(384), Tonne); }
	}

	/////////////////////////////////////////////////

	private string LeakageRate
	{
	  get { return string.Format("{0} ({1}/{1})", getText(1703), Tonne); }
	}

	/////////////////////////////////////////////////

	private string AnnualDisposal
	{
	  get { return string.Format("{0} ({1})", getText(1704), Tonne); }
	}

    ///////////////////////////////////////////////////

	private string DiposalEF
	{
	  get { return string.Format("{0} ({1}/{1})", getText(1705), Tonne); }
	}

	/////////////////////////////////////////////////

	private string Tonne
	{
	  // Every unit label above is built from this one text, so changing it changes all six labels.
	  get { return getText(158); }
	}
  }
}
