/*
 * Keeps the worksheet rows for IPCC categories 2.F.4, 2.F.5 and 2.F.6 in one table,
 * worksheet_2F456. Each row holds a gas, a current quantity, a previous quantity, an emission
 * factor, two notation keys and documentation. InitializeIpccDataTable builds the grid schema that
 * FillWorksheetData loads, and AddRow, ModifyRow and DeleteRow write the grid back one row at a
 * time. Emissions per row are quantity × ef + previous quantity × (1 − ef); the previous quantity
 * is the stored prev_quantity in the start year and last year's quantity in later years.
 * ComputeEmissions and computeCO2EqEmission evaluate this in SQL, and AddEmissions adds the
 * results into report columns. FillXmlWorksheetData and SaveXmlRecord write and read the same
 * element sequence.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PRILANIX
{
	/// <summary>
	/// One worksheet serves all three category codes. The grid and caption members act on whichever
	/// code ShrItems.IpccCategory holds at the time of the call.
	/// </summary>
	internal class ws2F456 : AWorksheet
	{
		Spirit.TranslationManager.ITranslator Translator = Program.Translator;

		private delegate DataRow dlgNewRow();

		public ws2F456(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{
		}

		/// <summary>
		/// Creates no worksheet rows for a new inventory. Rows come from AddRow, SaveXmlRecord or
		/// CopyInventoryWorksheetActivityAndEmissionData.
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
		}

		/// <summary>
		/// Seeds one activity-data uncertainty row per category code, each with the range -10 to
		/// 10. A single command object is reused by replacing its CommandText before each
		/// execution.
		/// </summary>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sCommand = string.Empty;

			sCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
			sCommand += inventory.InventoryId + ", '2.F.4', '" + WorksheetName + "', -10, 10)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
			sCommand += inventory.InventoryId + ", '2.F.5', '" + WorksheetName + "', -10, 10)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
			sCommand += inventory.InventoryId + ", '2.F.6', '" + WorksheetName + "', -10, 10)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Seeds twelve emission-factor uncertainty rows: six gases under 2.F.4 with -10 to 10, and
		/// three gases each under 2.F.5 and 2.F.6 with -50 to 50. A gas added to a category needs
		/// its own statement here. The copy method below then carries it forward, because it
		/// selects by category code rather than by gas.
		/// </summary>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sCommand = string.Empty;
			int inventoryId = inventory.InventoryId;

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.4', '" + WorksheetName + "', 39, -10, 10)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.4', '" + WorksheetName + "', 42, -10, 10)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.4', '" + WorksheetName + "', 43, -10, 10)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.4', '" + WorksheetName + "', 46, -10, 10)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.4', '" + WorksheetName + "', 53, -10, 10)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.4', '" + WorksheetName + "', 54, -10, 10)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.5', '" + WorksheetName + "', 39, -50, 50)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.5', '" + WorksheetName + "', 54, -50, 50)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.5', '" + WorksheetName + "', 67, -50, 50)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.6', '" + WorksheetName + "', 42, -50, 50)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.6', '" + WorksheetName + "', 46, -50, 50)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
			sCommand += inventoryId + ", '2.F.6', '" + WorksheetName + "', 62, -50, 50)";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Duplicates every source-inventory row into the target inventory with one INSERT ...
		/// SELECT. record_id is not in the column list, so the copies get new ids. prev_quantity is
		/// written as NULL, matching the AddRow rule that only start-year rows store it.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sCommand = string.Empty;

			sCommand = "INSERT INTO worksheet_2F456 (inventory_id, ipcc_code, gas_id, quantity, prev_quantity, " +
				"a_nk, ef_value, e_nk, documentation) ";
			sCommand += "SELECT " + targetInventory.InventoryId + ",ipcc_code, gas_id, quantity, NULL, a_nk, ef_value, e_nk, documentation ";
			sCommand += "FROM worksheet_2F456 WHERE ";
			sCommand += "inventory_id = " + sourceInventory.InventoryId;
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Copies the source inventory's activity uncertainty rows for the three codes to the
		/// target inventory, keeping each row's stored worksheet name.
		/// </summary>
		protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sCommand = string.Empty;

			sCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) ";
			sCommand += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, ";
			sCommand += "ad_u_lower, ad_u_upper ";
			sCommand += "FROM uncertainty_ad WHERE ";
			sCommand += "inventory_id = " + sourceInventory.InventoryId + " AND ";
			sCommand += "ipcc_code IN ('2.F.4', '2.F.5', '2.F.6')";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Copies the emission-factor uncertainty rows per gas for the three codes, keeping the
		/// ranges seeded or edited in the source inventory.
		/// </summary>
		protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sCommand = string.Empty;

			sCommand = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) ";
			sCommand += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, gas_id, ";
			sCommand += "ef_u_lower, ef_u_upper ";
			sCommand += "FROM uncertainty_ef WHERE ";
			sCommand += "inventory_id = " + sourceInventory.InventoryId + " AND ";
			sCommand += "ipcc_code IN ('2.F.4', '2.F.5', '2.F.6')";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Rebuilds the grid schema from scratch, clearing rows before columns. Rows are then
		/// identified by gas_id through a TimeseriesRowIdentifier bound to the Gas lookup.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn column = null;

			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName, "gas_id", "Gas", "gas_id", false));

			// Parameters is refilled in a fixed order. Index 0 becomes the quantity parameter and
			// index 1 the emission factor, and the ParentParameter link below depends on that
			// order.
			Parameters.Clear();

			// Nullable because a newly entered row has no id until AddRow reads the identity back
			// from the database.
			column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
			column.AllowDBNull = false;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("quantity", System.Type.GetType("System.Double"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
			// Pairs the quantity column with its notation-key column a_nk. Its caption comes from
			// CurrentQuantity, which differs by category.
			Parameters.Add(new TimeseriesParameter<double?, int>(column, CurrentQuantity, ParameterType.ActivityData, "a_nk"));

			// Non-null with an empty default, so new rows satisfy the constraint and AddRow can
			// call row["a_nk"].ToString() without a DBNull check.
			column = new DataColumn("a_nk", System.Type.GetType("System.String"));
			column.AllowDBNull = false;
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);

			// prev_quantity gets no Parameter entry. FillWorksheetData fills it from the stored
			// value in the start year and from last year's quantity otherwise.
			column = new DataColumn("prev_quantity", System.Type.GetType("System.Double"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("ef_value", System.Type.GetType("System.Double"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
			Parameters.Add(new TimeseriesParameter<double?, int>(column, EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
			// Makes the emission factor a child of the quantity parameter. This relies on the two
			// Add calls staying in their current order.
			Parameters[1].ParentParameter = Parameters[0];

			column = new DataColumn("e_nk", System.Type.GetType("System.String"));
			column.AllowDBNull = false;
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("documentation", System.Type.GetType("System.String"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);

		}

		/// <summary>
		/// Loads the current inventory's rows for the selected category into the grid. The SQL
		/// alias cur_quantity is mapped back onto the quantity column.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			string sCommand = string.Empty;

			// In the start year the stored prev_quantity is read directly, and rows are selected
			// by inventory id.
			if (ShrItems.CurrentInventory.Year == ShrItems.YearStart)
			{
				sCommand = String.Format(@"SELECT record_id, gas_id, quantity AS cur_quantity, prev_quantity, 
                                               a_nk, ef_value, e_nk, documentation 
                                        FROM worksheet_2F456
                                        WHERE inventory_id = {0} AND 
                                              ipcc_code = '{1}'",
				ShrItems.CurrentInventory.InventoryId.ToString(),
				ShrItems.IpccCategory.IpccCode);
			}
			else
			{
				// Later years select rows by inventory year and left-join last year's rows of the
				// same category on gas_id. A gas that is new this year therefore shows NULL as its
				// previous quantity. The format slots are {0} current year, {1} year − 1 and {2}
				// category code, so for year Y the subquery reads year Y−1.
				sCommand = String.Format(@"SELECT cur.record_id, cur.gas_id, cur.quantity AS cur_quantity, prev.quantity AS prev_quantity, 
                                               a_nk, ef_value, e_nk, documentation 
                                        FROM ((worksheet_2F456 cur LEFT OUTER JOIN 
                                        (
                                            SELECT ws.gas_id, ws.quantity FROM worksheet_2F456 ws INNER JOIN inventory i ON ws.inventory_id = i.inventory_id
                                            WHERE i.year = {1} AND
                                                  ws.ipcc_code = '{2}'
                                        ) prev ON cur.gas_id = prev.gas_id)
                                        INNER JOIN inventory ii ON cur.inventory_id = ii.inventory_id)
                                        WHERE ii.year = {0} AND 
                                              cur.ipcc_code = '{2}'",
				ShrItems.CurrentInventory.Year.ToString(),
				(ShrItems.CurrentInventory.Year - 1).ToString(),
				ShrItems.IpccCategory.IpccCode);
			}

			DbCommand cmdRows = CmdFactory.getDbCommand();
			cmdRows.CommandText = sCommand;

			// The table is cleared first, so repeated fills replace the rows instead of appending
			// to them.
			ipccDataTable.Clear();
			CmdExecutor.executeReader(cmdRows, delegate(IDataRecord data)
			{
				DataRow rowElem = ipccDataTable.NewRow();
				rowElem["record_id"] = data["record_id"];
				rowElem["gas_id"] = data["gas_id"];
				rowElem["quantity"] = data["cur_quantity"];
				rowElem["prev_quantity"] = data["prev_quantity"];
				rowElem["a_nk"] = data["a_nk"];
				rowElem["ef_value"] = data["ef_value"];
				rowElem["e_nk"] = data["e_nk"];
				rowElem["documentation"] = data["documentation"];
				ipccDataTable.Rows.Add(rowElem);
			});
		}

		protected override void AddRow(DataRow row)
		{
			string sCommand = String.Empty;
			DbCommand cmdRows = CmdFactory.getDbCommand();


			sCommand = "INSERT INTO worksheet_2F456 (inventory_id, ipcc_code, gas_id, quantity, prev_quantity, " +
				"a_nk, ef_value, e_nk, documentation) VALUES (";
			sCommand += ShrItems.CurrentInventory.InventoryId + ", ";
			sCommand += "'" + ShrItems.IpccCategory.IpccCode + "', ";
			sCommand += row["gas_id"] + ", ";
			// A DBNull quantity becomes SQL NULL. Otherwise a culture-invariant string keeps the
			// decimal separator valid in SQL, for example 1,5 becomes 1.5.
			if (row["quantity"] == DBNull.Value)
				sCommand += "NULL, ";
			else
				sCommand += Utilities.ToCultureInvariantString(row["quantity"]) + ", ";
			// prev_quantity is only entered by the user in the start year. In later years it is
			// stored as NULL because it comes from the previous inventory. A null prev_quantity in
			// the start year is stored as NULL.
			if (ShrItems.CurrentInventory.Year == ShrItems.YearStart && row["prev_quantity"] != DBNull.Value)
				sCommand += Utilities.ToCultureInvariantString(row["prev_quantity"]) + ", ";
			else
				sCommand += "NULL, ";

			// Parameters are added in the order their placeholders appear in the text. This keeps
			// them aligned for providers that bind by position rather than by name.
			sCommand += "@a_nk, ";
			AddTextParameter(cmdRows, "@a_nk", row["a_nk"].ToString());
			if (row["ef_value"] == DBNull.Value)
				sCommand += "NULL, ";
			else
				sCommand += Utilities.ToCultureInvariantString(row["ef_value"]) + ", ";
			sCommand += "@e_nk, ";
			AddTextParameter(cmdRows, "@e_nk", row["e_nk"].ToString());
			if (row["documentation"] == DBNull.Value)
				sCommand += "NULL)";
			else
			{
				sCommand += "@documentation)";
				// Apostrophes in documentation are stored as backticks, so "it's" is saved as
				// "it`s". A NULL documentation value adds no parameter.
				AddTextParameter(cmdRows, "@documentation", row["documentation"].ToString().Replace("'", "`"));
			}
			cmdRows.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmdRows);

			// Clearing the insert's parameters leaves the identity query with none attached.
			cmdRows.Parameters.Clear();
			sCommand = "SELECT @@Identity";
			cmdRows.CommandText = sCommand;
			row["record_id"] = (int)CmdExecutor.executeScalar(cmdRows);
		}

		/// <summary>
		/// Rewrites every editable column of the row identified by record_id. prev_quantity follows
		/// the AddRow rule, so saving a row in a later year clears any prev_quantity stored for it.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			string sCommand = String.Empty;

			DbCommand cmdRows = CmdFactory.getDbCommand();
			sCommand = "UPDATE worksheet_2F456 SET ";
			sCommand += "gas_id = " + row["gas_id"].ToString() + ", ";
			if (row["quantity"] == DBNull.Value)
				sCommand += "quantity = NULL, ";
			else
				sCommand += "quantity = " + Utilities.ToCultureInvariantString(row["quantity"]) + ", ";
			if (ShrItems.CurrentInventory.Year == ShrItems.YearStart && row["prev_quantity"] != DBNull.Value)
				sCommand += "prev_quantity = " + Utilities.ToCultureInvariantString(row["prev_quantity"]) + ", ";
			else
				sCommand += "prev_quantity = NULL, ";
			sCommand += "a_nk = @a_nk, ";
			AddTextParameter(cmdRows, "@a_nk", row["a_nk"].ToString());
			if (row["ef_value"] == DBNull.Value)
				sCommand += "ef_value = NULL, ";
			else
				sCommand += "ef_value = " + Utilities.ToCultureInvariantString(row["ef_value"]) + ", ";
			sCommand += "e_nk = @e_nk, ";
			AddTextParameter(cmdRows, "@e_nk", row["e_nk"].ToString());
			if (row["documentation"] == DBNull.Value)
				sCommand += "documentation = NULL ";
			else
			{
				sCommand += "documentation = @documentation ";
				AddTextParameter(cmdRows, "@documentation", row["documentation"].ToString().Replace("'", "`"));
			}

			// record_id must already be set, either by FillWorksheetData or by AddRow's identity
			// read.
			sCommand += "WHERE record_id = " + row["record_id"].ToString();
			cmdRows.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmdRows);
		}

		/// <summary>
		/// Adds a string-typed parameter with the given name and value to the command. Callers pass
		/// already-converted text.
		/// </summary>
		private static void AddTextParameter(DbCommand cmd, string name, object value)
		{
			DbParameter parameter = cmd.CreateParameter();
			parameter.ParameterName = name;
			parameter.DbType = DbType.String;
			parameter.Value = value;
			cmd.Parameters.Add(parameter);
		}

		/// <summary>
		/// Reads record_id from the Original version because a DataRow in the Deleted state throws
		/// when its current values are read.
		/// </summary>
		protected override void DeleteRow(DataRow row)
		{
			string sCommand = String.Empty;
			DbCommand cmdRows = CmdFactory.getDbCommand();


			sCommand = "DELETE FROM worksheet_2F456 WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
			cmdRows.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmdRows);
		}

		public override void InitializeEFTable(IpccEfTable efTable)
		{
			// Do nothing
		}

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			// Do nothing
		}

		/// <summary>
		/// Returns the emissions of one gas summed over the listed category codes in the given
		/// year. The query groups by emission unit and e_nk, and each resulting record is merged
		/// into one Emission.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			Emission em = null;
			DbCommand cmd = CmdFactory.getDbCommand();
			string sCommand = String.Empty;

			// Start-year rows use their own prev_quantity, with NULL counted as 0. For quantity
			// 100, ef 0.2 and prev 50, the row gives 100×0.2 + 50×0.8 = 20 + 40 = 60. A row whose
			// quantity or ef is NULL yields NULL, which SUM skips. Only gas and code pairs with an
			// ipcc_gas_ass entry for this worksheet count.
			if (inventoryYear == ShrItems.YearStart)
			{
				sCommand = string.Format(@" SELECT SUM((cur.quantity) * ef_value + IIF(IsNull(cur.prev_quantity), 0, cur.prev_quantity) * (1 - ef_value)) AS emissions, cur.e_nk AS e_nk, c.em_unit_id
                                        FROM ((worksheet_2F456 cur  
                                            INNER JOIN inventory i ON cur.inventory_id = i.inventory_id)
                                            INNER JOIN ipcc_gas_ass c ON c.ipcc_code = cur.ipcc_code AND c.gas_id = cur.gas_id)
                                        WHERE
                                            i.year = {0}
                                            AND cur.ipcc_code IN ({1})
                                            AND cur.gas_id = {2}
                                            AND c.worksheet='worksheet_2F456'
                                    GROUP BY c.em_unit_id, cur.e_nk",
					inventoryYear,
					IpccAggList.GetQueryFromIpccList(ipccCodeList),
					gasId);
			}
			else
			{
				// Last year's quantity comes from a left join on gas_id and ipcc_code. A gas with no
				// row in the prior year gets 0 as its previous quantity.
				sCommand = string.Format(@" SELECT SUM((cur.quantity) * ef_value + IIF(IsNull(prev.quantity), 0, prev.quantity) * (1 - ef_value)) AS emissions, cur.e_nk AS e_nk, c.em_unit_id
                                        FROM (((  
                                                SELECT ow.ipcc_code, ow.gas_id, ow.quantity, ow.ef_value, ow.e_nk AS e_nk
                                                FROM (inventory oi INNER JOIN worksheet_2F456 ow ON oi.inventory_id = ow.inventory_id)
                                                WHERE oi.year = {0} 
                                                  AND ipcc_code IN ({2})
                                                  AND ow.gas_id = {3}
                                             ) cur LEFT OUTER JOIN 
                                             (
                                                SELECT iw.ipcc_code, gas_id, quantity 
                                                        FROM worksheet_2F456 iw INNER JOIN inventory ii ON iw.inventory_id = ii.inventory_id
                                                        WHERE ii.year = {1} AND
                                                              iw.ipcc_code IN ({2})
                                                          AND iw.gas_id = {3}
                                             ) prev ON cur.gas_id = prev.gas_id AND cur.ipcc_code = prev.ipcc_code )
                                            INNER JOIN ipcc_gas_ass c ON c.ipcc_code = cur.ipcc_code AND c.gas_id = cur.gas_id)
                                            WHERE c.worksheet='worksheet_2F456'
                                    GROUP BY c.em_unit_id, cur.e_nk",
					inventoryYear, inventoryYear - 1,
					IpccAggList.GetQueryFromIpccList(ipccCodeList),
					gasId);
			}

			cmd.CommandText = sCommand;
			em = null;

			// Each group record becomes an Emission, and the records are combined with the +
			// operator.
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			{
				em += new Emission(gasId, rd);

			});


			// When the query returns no records, a zero Emission in "Gg" is returned, so callers
			// never receive null.
			return (em == null) ? (new Emission(gasId, 0, "Gg")) : em;
		}

		/// <summary>
		/// Returns the CO2-equivalent emissions of all gases in one gas group across the listed
		/// codes. Each row's emissions are multiplied by the unit_convert factor whose unit_id_to
		/// is 40 and by the GWP value of the selected type. For example, an emission of 60 with
		/// factor 0.001 and GWP 1000 gives 60. Rows also need matching ipcc_gas_ass and
		/// ipcc_worksheet_ass entries.
		/// </summary>
		private double computeCO2EqEmission(int year, string ipccCodeList, int gasGroupID, int gwpTypeId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sCommand = String.Empty;
			object objValue = null;

			// In the start year the format slots are {0} year, {1} code list, {2} gas group and
			// {3} GWP type. The later-year query shifts these to make room for year − 1.
			if (year == ShrItems.YearStart)
			{
				sCommand = string.Format(@"SELECT SUM((cur.quantity * cur.ef_value + IIF(IsNull(cur.prev_quantity), 0, cur.prev_quantity) * (1 - cur.ef_value)) * uc.factor * gwp.gwp_value)
                                    FROM   ((((
                                             (SELECT ow.ipcc_code, ow.gas_id, ow.quantity, ow.prev_quantity, ow.ef_value
                                              FROM (((inventory oi INNER JOIN
                                                      worksheet_2F456 ow ON oi.inventory_id = ow.inventory_id) INNER JOIN
                                                      gas g ON g.gas_id = ow.gas_id) INNER JOIN
                                                      gas_group gg ON gg.gas_group_id = g.gas_group_id)
                                              WHERE (oi.[year] = {0}) 
                                                AND (ow.ipcc_code IN ({1})) 
                                                AND (gg.gas_group_id = {2})) cur INNER JOIN
                                              ipcc_gas_ass ga ON ga.gas_id = cur.gas_id AND ga.ipcc_code = cur.ipcc_code) INNER JOIN
                                              unit_convert uc ON uc.unit_id_from = ga.em_unit_id) INNER JOIN
                                              ipcc_worksheet_ass wa ON wa.ipcc_code = cur.ipcc_code AND wa.worksheet = ga.worksheet)
                                            LEFT OUTER JOIN gwp_value gwp ON gwp.gas_id = cur.gas_id)
                                    WHERE (uc.unit_id_to = 40) AND (gwp.gwp_type_id = {3})", year,
							ipccCodeList, gasGroupID, gwpTypeId);
			}
			else
			{
				// Like ComputeEmissions, this query also matches prior-year rows on ipcc_code.
				// The previous quantity therefore only comes from the same category and gas.
				sCommand = string.Format(@"SELECT SUM((cur.quantity * cur.ef_value + IIF(IsNull(prev.quantity), 0, prev.quantity) * (1 - cur.ef_value)) * uc.factor * gwp.gwp_value)
                                    FROM   (((((
                                             (SELECT ow.ipcc_code, ow.gas_id, ow.quantity, ow.ef_value
                                              FROM (((inventory oi INNER JOIN
                                                      worksheet_2F456 ow ON oi.inventory_id = ow.inventory_id) INNER JOIN
                                                      gas g ON g.gas_id = ow.gas_id) INNER JOIN
                                                      gas_group gg ON gg.gas_group_id = g.gas_group_id)
                                              WHERE (oi.[year] = {0}) 
                                                AND (ow.ipcc_code IN ({2})) 
                                                AND (gg.gas_group_id = {3})) cur LEFT OUTER JOIN
                                             (SELECT iw.ipcc_code, iw.gas_id, iw.quantity
                                               FROM  (((worksheet_2F456 iw INNER JOIN
                                                        inventory ii ON iw.inventory_id = ii.inventory_id) INNER JOIN
                                                        gas g ON g.gas_id = iw.gas_id) INNER JOIN
                                                        gas_group gg ON gg.gas_group_id = g.gas_group_id)
                                               WHERE (ii.[year] = {1}) 
                                                 AND (iw.ipcc_code IN ({2})) 
                                                 AND (gg.gas_group_id = {3})) prev ON cur.gas_id = prev.gas_id AND cur.ipcc_code = prev.ipcc_code) INNER JOIN
                                              ipcc_gas_ass ga ON ga.gas_id = cur.gas_id AND ga.ipcc_code = cur.ipcc_code) INNER JOIN
                                              unit_convert uc ON uc.unit_id_from = ga.em_unit_id) INNER JOIN
                                              ipcc_worksheet_ass wa ON wa.ipcc_code = cur.ipcc_code AND wa.worksheet = ga.worksheet)
                                            LEFT OUTER JOIN gwp_value gwp ON gwp.gas_id = cur.gas_id)
                                    WHERE (uc.unit_id_to = 40) AND (gwp.gwp_type_id = {4})", year, year - 1,
							ipccCodeList, gasGroupID, gwpTypeId);
			}

			cmd.CommandText = sCommand;
			objValue = CmdExecutor.executeScalar(cmd);

			// SUM over no rows yields NULL, and that case is returned as 0.
			if ((objValue != DBNull.Value) && (objValue != null))
				return Convert.ToDouble(objValue);
			else
				return 0;
		}

		/// <summary>
		/// Adds this worksheet's emissions for the given year and codes into a report row by adding
		/// to the values already in its columns.
		/// </summary>
		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			// With the 96 mapping, each worksheet record is handled on its own and routed to a
			// column chosen by its gas group and gas.
			if (ipccAggList.Is96Mapping)
			{
				DbCommand cmd = CmdFactory.getDbCommand();
				string sCommand = String.Empty;

				// Lists each worksheet row of the year within the aggregated codes, together with
				// the gas group taken from the gas table.
				sCommand = "SELECT a.gas_id, b.gas_group_id, a.ipcc_code ";
				sCommand += "FROM " + this.WorksheetName + " a, gas b, inventory i WHERE ";
				sCommand += "i.inventory_id = a.inventory_id AND ";
				sCommand += "b.gas_id = a.gas_id AND ";
				sCommand += "i.[year] = " + year.ToString() + " AND ";
				sCommand += "a.ipcc_code IN (" + ipccAggList.Query + ")";
				string colKey = "";
				cmd.CommandText = sCommand;

				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
				{
					short gasGroupId = (short)rd["gas_group_id"];
					short gasId = (short)rd["gas_id"];
					string ipccCode = (string)rd["ipcc_code"];
					bool mghgCol = true;
					colKey = "";

					// The named single-gas columns (mghgCol false) receive mass in Gg. The
					// "_other" columns receive CO2 equivalents. Gas groups other than 3 and 5 get
					// an empty key.
					switch (gasGroupId)
					{
						case 3: //F-Gases - HFCs
							if (gasId == 36)
							{
								colKey = "em_hfc_23";
								mghgCol = false;
							}
							else if (gasId == 41)
							{
								colKey = "em_hfc_134";
								mghgCol = false;
							}
							else
								colKey = "em_hfc_other";
							break;
						case 5: //F-Gases - PFCs
							if (gasId == 61)
							{
								colKey = "em_pfc_cf4";
								mghgCol = false;
							}
							else if (gasId == 62)
							{
								colKey = "em_pfc_c2f6";
								mghgCol = false;
							}
							else
								colKey = "em_pfc_other";
							break;
						default:
							colKey = "";
							break;
					}

                    // return leaves only this record's delegate, so the remaining records are
                    // still processed. A record is skipped when the report row has no column with
                    // its key.
                    if (!row.Table.Columns.Contains(colKey)) return;

					if (mghgCol)
					{
						// CO2 equivalents are added only when the active GWP type has a value for
						// the gas.
						if (ShrItems.GwpType.HasGwpValue(gasId))
							row[colKey] = (double)row[colKey] + ComputeEmissions(year, new ArrayList() { ipccCode }, gasId).ToGgCO2Equivalent(gasId).Value;
						else if (!ipccAggList.Is96Mapping)
							row["em_ohg2"] = (double)row["em_ohg2"] + ComputeEmissions(year, new ArrayList() { ipccCode }, gasId).ToGg().Value;
					}
					else
                        row[colKey] = (double)row[colKey] + ComputeEmissions(year, new ArrayList() { ipccCode }, gasId).ToGg().Value;

				});
			}
			else
			{
				// Without the 96 mapping, whole gas groups are totalled as CO2 equivalents. The
				// loop runs for group 3 and then group 5, which write to em_hfc and em_pfc.
				double tempEm = 0;
				string emKey = String.Empty;
                for (int gasGroupId = 3; gasGroupId <= 5; gasGroupId += 2)
				{
                    tempEm = computeCO2EqEmission((int)year, ipccAggList.Query, gasGroupId, ShrItems.GwpType.GwpTypeId);
					switch (gasGroupId)
					{
						case 3:
							emKey = "em_hfc";
							break;
						case 5:
							emKey = "em_pfc";
							break;
					}
					// The column must already hold a double, such as 0, because casting DBNull to
					// double throws.
					row[emKey] = (double)row[emKey] + tempEm;
				}
			}
		}

		/// <summary>
		/// Returns one Activity per worksheet row of the year and category. Its description is the
		/// gas name followed by " sold", and the activity unit comes from ipcc_worksheet_ass for
		/// this worksheet.
		/// </summary>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			List<Activity> actList = new List<Activity>();
			string sCommand = "SELECT (g.name + ' sold') AS description, ws.quantity AS activity, ";
			sCommand += "ipccws.activity_unit_id, ws.a_nk ";
			sCommand += "FROM " + this.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i, ";
			sCommand += "gas g ";
			sCommand += "WHERE ";
			sCommand += "g.gas_id = ws.gas_id AND ";
			sCommand += "ws.inventory_id = i.inventory_id AND ";
			sCommand += "i.year = " + inventoryYear.ToString() + " AND ";
			sCommand += "ipccws.worksheet = '" + WorksheetName + "' AND ";
			sCommand += "ipccws.ipcc_code = ws.ipcc_code AND ";
			sCommand += "ws.ipcc_code = '" + ipccCode + "'";

			cmd.CommandText = sCommand;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
			{
				actList.Add(new Activity(data));
			});
			return actList;
		}

		/// <summary>
		/// Leaves the uncertainty analysis table unchanged for this worksheet.
		/// </summary>
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}

		/// <summary>
		/// Writes one record element per row of the current inventory and given code. Each record
		/// wraps a worksheet2F456 element whose children are ipccCode, gasId, quantity,
		/// prevQuantity, emissionFactor, adNotationKey, emNotationKey and documentation, in that
		/// order.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			XmlElement xmlRecordElement;
			XmlElement xmlElement;
			XmlElement xmlDataElement;

			DbCommand cmd = CmdFactory.getDbCommand();
			// NULL values are marked with a nil attribute in this namespace instead of empty text,
			// so an import can tell NULL apart from an empty value.
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			string sCommand = "SELECT gas_id, quantity, prev_quantity, ef_value, a_nk, e_nk, documentation ";
			sCommand += "FROM worksheet_2F456 WHERE ";
			sCommand += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			sCommand += "ipcc_code = '" + ipccCode + "'";
			cmd.CommandText = sCommand;

			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			{
				xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
				xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2F456");

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				xmlDataElement.InnerText = ipccCode;
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
				xmlDataElement.InnerText = rd["gas_id"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("quantity");
				// Numbers are written culture-invariant so the import can parse them with
				// InvariantCulture.
				if (rd["quantity"] != DBNull.Value)
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["quantity"]);
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("prevQuantity");
				if (rd["prev_quantity"] != DBNull.Value)
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["prev_quantity"]);
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
				if (rd["ef_value"] != DBNull.Value)
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
				// Notation keys are written as text even when empty; they carry no nil marker.
				xmlDataElement.InnerText = rd["a_nk"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
				xmlDataElement.InnerText = rd["e_nk"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if (rd["documentation"] != DBNull.Value)
					xmlDataElement.InnerText = (string)rd["documentation"];
				else
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				xmlElement.AppendChild(xmlDataElement);

				xmlRecordElement.AppendChild(xmlElement);
				xmlRootElement.AppendChild(xmlRecordElement);
			});
		}

		/// <summary>
		/// Imports one exported record into the current inventory. The record is dropped when its
		/// code is not in ipccList.
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sCommand;
			// ReadToFollowing only moves forward. The elements must therefore arrive in the order
			// FillXmlWorksheetData writes them, or later fields are missed.
			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();

			//If dest matrix doesn't have the current ipccCode, don't process any further
			if (!ipccList.Contains(ipccCode)) return;

			// The callback runs only for accepted codes, before the remaining fields are parsed.
			handleIpccCode(ipccCode);

			ipccCode = "'" + ipccCode + "'";
			xmlRecord.ReadToFollowing("gasId");
			// Parsing as short and printing it again turns the text into a plain number.
			// Non-numeric input throws FormatException, and values beyond the range of short throw
			// OverflowException.
			string gasId = short.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

			xmlRecord.ReadToFollowing("quantity");
			string quantity;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				quantity = "NULL";
			else
				quantity = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);

			xmlRecord.ReadToFollowing("prevQuantity");
			string prevQuantity;
			// After the start year prevQuantity is NULL whatever the file holds, which matches the
			// AddRow and ModifyRow rule.
			if (xmlRecord.GetAttribute("xsi:nil") == "true" || ShrItems.CurrentInventory.Year > ShrItems.YearStart)
				prevQuantity = "NULL";
			else
				prevQuantity = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);

			xmlRecord.ReadToFollowing("emissionFactor");
			string emissionFactor;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				emissionFactor = "NULL";
			else
				emissionFactor = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);

			xmlRecord.ReadToFollowing("adNotationKey");
			// Single quotes are doubled so the key stays one SQL literal; a key of a'b becomes
			// 'a''b'.
			string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

			xmlRecord.ReadToFollowing("emNotationKey");
			string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

			xmlRecord.ReadToFollowing("documentation");
			string documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
				documentation = "NULL";
			else
				documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

			// record_id is not in the column list, so the database assigns a new one.
			sCommand = "INSERT INTO worksheet_2F456 (inventory_id, ipcc_code, gas_id, quantity, prev_quantity, ef_value, a_nk, e_nk, documentation) VALUES (";
			sCommand += ShrItems.CurrentInventory.InventoryId + ", ";
			sCommand += ipccCode + ", " + gasId + ", " + quantity + ", " + prevQuantity + ", " + emissionFactor + ", " + adNotationKey + ", " + emNotationKey + ", ";
			sCommand += documentation + ")";
			cmd.CommandText = sCommand;
			CmdExecutor.executeNonQuery(cmd);
		}

		#region Get Methods

		/// <summary>
		/// Returns the quantity for one inventory, code and gas, or null when the scalar result is
		/// null or DBNull.
		/// </summary>
		public double? get2F456Quantity(int inventoryId, string ipccCode, int gasId)
		{
			string sCommand = String.Format(@"SELECT quantity FROM worksheet_2F456 
                                             WHERE inventory_id = {0} AND ipcc_code = '{1}' AND gas_id = {2}",
			inventoryId, ipccCode, gasId);

			DbCommand cmd = CmdFactory.getDbCommand();
			cmd.CommandText = sCommand;

			object objValue = CmdExecutor.executeScalar(cmd);

			if (objValue == null || objValue == DBNull.Value)
				return null;

			return Convert.ToDouble(objValue);
		}

		#endregion

		#region Param Columns

		/// <summary>
		/// Builds the quantity column caption as "A (B)" from two getText lookups. 2.F.5 and 2.F.6
		/// use their own first lookup; 2.F.4 and any other code share lookup 365.
		/// </summary>
		string CurrentQuantity
		{
			get
			{
				switch (ShrItems.IpccCategory.IpccCode)
				{
					case "2.F.4":
						return string.Format("{0} ({1})", getText(365), getText(158));
					case "2.F.5":
						return string.Format("{0} ({1})", getText(371), getText(158));
					case "2.F.6":
						return string.Format("{0} ({1})", getText(374), getText(158));
					default:
						return string.Format("{0} ({1})", getText(365), getText(158));
				}
			}
		}

		/// <summary>
		/// The emission factor caption is the same for all three categories.
		/// </summary>
		string EmissionFactor
		{
			get
			{
				return string.Format("{0} ({1})", getText(367), getText(162));
			}
		}

		#endregion
	}
}
