/*
 * Stores, edits, exports, imports and totals the records of worksheet 4.C.1.2 in the
 * worksheet_4C1_2 table, one row per waste type, for the current inventory and country taken from
 * ShrItems. Each inventory is seeded with three fixed rows (Lubricants, Solvents, Waste oil) whose
 * values can be edited and cleared but which are never deleted; rows added in the grid are stored
 * with fixed = false and are removed on delete or clear. The grid path runs
 * InitializeIpccDataTable to define columns and parameters, then FillWorksheetData to load rows,
 * then AddRow, ModifyRow and DeleteRow to write each change back by record_id. ComputeEmissions
 * and GetActivityList aggregate the same table by inventory year, and the XML methods write and
 * read records in one fixed element order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

namespace PRILANIX
{
	/// <summary>
	/// Extended worksheet 4.C.1.2
	/// </summary>
	class ws4C1_2 : AWorksheetExt
	{
		/// <summary>
		/// Passes both names to the base class without further setup; the table columns and
		/// parameter list are built later by InitializeIpccDataTable.
		/// </summary>
		public ws4C1_2(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
		}

		#region Abstract Methods from AWorksheet superclass

		/// <summary>
		/// This single-argument overload does nothing; the seeding of rows happens in the overload
		/// that also takes a Country.
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
		}

		/// <summary>
		/// Returns true if the Worksheet data were initialized for the selected inventory.
		/// </summary>
		public override bool InventoryDataInitialized(Inventory inventory, Country country)
		{
			// Counts the rows already stored for this inventory and country; any count above zero
			// means the seed rows exist, so the initializer should not insert them a second time.
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			query = "SELECT COUNT(*) FROM worksheet_4C1_2 WHERE ";
			query += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
			query += "country_code = '" + country.Code + "'";
			cmd.CommandText = query;
			object o = CmdExecutor.executeScalar(cmd);
			// A null or DBNull scalar is read as "not initialized"; otherwise the boxed count is
			// unboxed as an int, so the provider must return an Int32 for the cast to succeed.
			if (o == null || o == DBNull.Value)
				return false;
			else
				return (int)o > 0;
		}

		/// <summary>
		/// Initializes the Worksheet data for a given inventory.
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
		{
			// Inserts the three fixed rows, one per waste type, all under category 4.C.1 with
			// gas_id 1, fixed = true, NULL values and empty notation keys. The same command object
			// is reused by replacing CommandText before each execution.
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// First seed row: Lubricants. Because fixed is true, ModifyRow keeps its waste_type,
			// DeleteRow leaves it in the database and ClearDatabaseTables only blanks its values.
			query = string.Format(
				@"INSERT INTO worksheet_4C1_2 (inventory_id, ipcc_code, country_code, gas_id, waste_type, fixed, 
                                                                   amount_incinerated, carbon_content, oxidation_factor, a_nk, e_nk, documentation)
                                      VALUES ({0}, '4.C.1', '{1}', 1, 'Lubricants', true, NULL, NULL, NULL, '', '', NULL)",
				inventory.InventoryId,
				country.Code);
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);

			// Second seed row: Solvents, with the same defaults as the first.
			query = string.Format(
				@"INSERT INTO worksheet_4C1_2 (inventory_id, ipcc_code, country_code, gas_id, waste_type, fixed, 
                                                                   amount_incinerated, carbon_content, oxidation_factor, a_nk, e_nk, documentation)
                                      VALUES ({0}, '4.C.1', '{1}', 1, 'Solvents', true, NULL, NULL, NULL, '', '', NULL)",
				inventory.InventoryId,
				country.Code);
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);

			// Third seed row: Waste oil. SaveXmlRecord later finds these rows again by matching
			// waste_type, so the three texts must stay identical to the ones used by imported
			// files.
			query = string.Format(
				@"INSERT INTO worksheet_4C1_2 (inventory_id, ipcc_code, country_code, gas_id, waste_type, fixed, 
                                                                   amount_incinerated, carbon_content, oxidation_factor, a_nk, e_nk, documentation)
                                      VALUES ({0}, '4.C.1', '{1}', 1, 'Waste oil', true, NULL, NULL, NULL, '', '', NULL)",
				inventory.InventoryId,
				country.Code);
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Initializes the Uncertainty Activity Data for a given inventory.
		/// </summary>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
		}

		/// <summary>
		/// Initializes the Uncertainty EF Data for a given inventory.
		/// </summary>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		/// <summary>
		/// Copies the Inventory Worksheet data from a source inventory to a destination inventory for
		/// IPCC category 4.C.1.
		/// A database connection should be active before initiating the method's execution.
		/// </summary>
		/// <param name="sourceInventory">The inventory from which the source Worksheet data will be copied.</param>
		/// <param name="targetInventory">The inventory to which the source Worksheet data will be copied.</param>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Copies in one INSERT ... SELECT every row of the source inventory under code 4.C.1
			// into the target inventory, keeping country, gas, waste type, fixed flag, values and
			// notation keys. No country filter is applied, so rows of every country are copied,
			// and each copy gets a new record_id from the database.
			DbCommand cmd = CmdFactory.getDbCommand();
			DbCommand innerCmd = CmdFactory.getDbCommand();
			string query = string.Empty;


			// {0} becomes the target inventory id written into every copied row, and {1} the
			// source id used in the WHERE clause.
			query = string.Format(
				@"INSERT INTO worksheet_4C1_2 (inventory_id, ipcc_code, country_code, gas_id, waste_type, fixed, 
                                                                   amount_incinerated, carbon_content, oxidation_factor, a_nk, e_nk, documentation)
                                      SELECT {0}, ws.ipcc_code, ws.country_code, ws.gas_id, ws.waste_type, fixed, 
		                                     ws.amount_incinerated, ws.carbon_content, ws.oxidation_factor, ws.a_nk, ws.e_nk, ws.documentation
                                      FROM worksheet_4C1_2 ws
                                      WHERE ws.inventory_id = {1} 
                                        AND ws.ipcc_code = '{2}'",
				targetInventory.InventoryId,
				sourceInventory.InventoryId,
				"4.C.1");

			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}
		#endregion

		#region Abstract methods from AWorksheetExt superclass

		/// <summary>
		/// Rebuilds the grid table from scratch: it clears rows and columns, creates a new row
		/// identifier, and empties the base parameter list so that repeated calls do not stack
		/// duplicate parameters.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn dataColumn = null;

			// Define grid row identifier in wstimeseries table.
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

			base.Parameters.Clear();

			// Key and context columns; they are filled from the database or by AddRow and are not
			// registered as timeseries parameters.
			dataColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
			ipccDataTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("inventory_id", Type.GetType("System.Int32"));
			ipccDataTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("ipcc_code", Type.GetType("System.String"));
			ipccDataTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("gas_id", Type.GetType("System.Int32"));
			ipccDataTable.Columns.Add(dataColumn);

			// waste_type may not be null in the grid, and it is the only column added to the row
			// identifier, so grid rows are told apart by their waste type.
			dataColumn = new DataColumn("waste_type", Type.GetType("System.String"));
			dataColumn.AllowDBNull = false;
			ipccDataTable.Columns.Add(dataColumn);
			// Row Grid Identifier
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(dataColumn, LegendTypeOfWaste));

			// New grid rows default to fixed = false, which matches the value AddRow always writes
			// for user-added rows.
			dataColumn = new DataColumn("fixed", Type.GetType("System.Boolean"));
			dataColumn.DefaultValue = false;
			ipccDataTable.Columns.Add(dataColumn);

			// amount_incinerated is registered as parameter index 0 of type ActivityData, with its
			// notation key kept in the a_nk column.
			dataColumn = new DataColumn("amount_incinerated", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);
			base.Parameters.Add(new TimeseriesParameter<double?, int>(
				dataColumn, LegendAmountIncinerated, ParameterType.ActivityData, "a_nk"));

			// carbon_content becomes parameter index 1 with its notation key in e_nk.
			dataColumn = new DataColumn("carbon_content", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);
			base.Parameters.Add(new TimeseriesParameter<double?, int>(
				dataColumn, LegendCarbonContent, ParameterType.Other, "e_nk"));
			// Links carbon_content to amount_incinerated by list position; these indexes depend on
			// the order of the Add calls, so adding a parameter earlier in this method would shift
			// them.
			base.Parameters[1].ParentParameter = base.Parameters[0];

			// oxidation_factor becomes parameter index 2, also tied to e_nk and linked to
			// parameter 0 in the same way.
			dataColumn = new DataColumn("oxidation_factor", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);
			base.Parameters.Add(new TimeseriesParameter<double?, int>(
				dataColumn, LegendOxidationFactor, ParameterType.Other, "e_nk"));
			base.Parameters[2].ParentParameter = base.Parameters[0];

			// documentation is the only value column that explicitly allows null.
			dataColumn = new DataColumn("documentation", Type.GetType("System.String"));
			dataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataColumn);

			// Both notation key columns default to an empty string rather than null, matching the
			// empty keys written by the seed rows and by ClearDatabaseTables.
			dataColumn = new DataColumn("a_nk", Type.GetType("System.String"));
			dataColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(dataColumn);

			dataColumn = new DataColumn("e_nk", Type.GetType("System.String"));
			dataColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(dataColumn);
		}

		/// <summary>
		/// Reloads the grid with the rows of the current inventory, IPCC category and country,
		/// ordered by the fixed flag and then by record_id so the row order stays the same from one
		/// reload to the next.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = "";

			ipccDataTable.Clear();
			try
			{
				query = string.Format(@"SELECT ws.record_id, ws.inventory_id, ws.ipcc_code, ws.country_code, ws.gas_id, ws.waste_type, ws.fixed, 
	                                           ws.amount_incinerated, ws.carbon_content, ws.oxidation_factor, ws.a_nk, ws.e_nk, ws.documentation 
                                        FROM worksheet_4C1_2 ws
                                        WHERE ws.inventory_id = {0} 
                                          AND ws.ipcc_code = '{1}'
                                          AND ws.country_code = '{2}'
                                        ORDER BY ws.fixed, ws.record_id",
					ShrItems.CurrentInventory.InventoryId.ToString(),
					ShrItems.IpccCategory.IpccCode,
					ShrItems.Country.Code);
				cmd.CommandText = query;
				// Each record from the reader is copied by column name into a new DataRow and
				// added; country_code is selected but not copied, since the grid has no such
				// column.
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
				{
					DataRow row = ipccDataTable.NewRow();
					worksheetData2DataRow(rd, row);
					ipccDataTable.Rows.Add(row);
				});
			}
			catch (Exception e)
			{
				// Any failure in building or running the query is thrown again to the caller; the
				// table has already been cleared at this point, so it may be left partly filled.
				throw e;
			}
		}

		/// <summary>
		/// Converts a row of worksheetData to a DataRow.
		/// </summary>
		/// <param name="data">A row of worksheetData.</param>
		/// <param name="row">The Data Row.</param>
		private void worksheetData2DataRow(IDataRecord data, DataRow row)
		{
			// Copies each field by name, so the column names here must match both the SELECT list
			// and the columns defined in InitializeIpccDataTable; DBNull values pass through
			// unchanged.
			row["record_id"] = data["record_id"];
			row["inventory_id"] = data["inventory_id"];
			row["ipcc_code"] = data["ipcc_code"];
			row["gas_id"] = data["gas_id"];
			row["waste_type"] = data["waste_type"];
			row["fixed"] = data["fixed"];
			row["amount_incinerated"] = data["amount_incinerated"];
			row["carbon_content"] = data["carbon_content"];
			row["oxidation_factor"] = data["oxidation_factor"];
			row["a_nk"] = data["a_nk"];
			row["e_nk"] = data["e_nk"];
			row["documentation"] = data["documentation"];
		}

		/// <summary>
		/// Inserts a grid row as a non-fixed record. Inventory, category, country and gas come from
		/// ShrItems rather than from the row, so rows added in the grid always land in the current
		/// context.
		/// </summary>
		protected override void AddRow(DataRow row)
		{
			string query = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			// The Utilities helpers turn each cell into SQL literal text; waste type and notation
			// keys get an empty-string fallback and documentation gets NULL, while numbers go
			// through FormatNumberToQueryValue.
			query = string.Format(@"INSERT INTO worksheet_4C1_2 (inventory_id, ipcc_code, country_code, gas_id, waste_type, fixed, 
                                                                 amount_incinerated, carbon_content, oxidation_factor, a_nk, e_nk, documentation)
                                    VALUES ({0}, '{1}', '{2}', {3}, {4}, false, {5}, {6}, {7}, {8}, {9}, {10})",
				ShrItems.CurrentInventory.InventoryId,
				ShrItems.IpccCategory.IpccCode,
				ShrItems.Country.Code,
				ShrItems.Gas.Id,
				Utilities.FormatStringToQueryValue(row["waste_type"], ""),
				Utilities.FormatNumberToQueryValue(row["amount_incinerated"]),
				Utilities.FormatNumberToQueryValue(row["carbon_content"]),
				Utilities.FormatNumberToQueryValue(row["oxidation_factor"]),
				Utilities.FormatStringToQueryValue(row["a_nk"], ""),
				Utilities.FormatStringToQueryValue(row["e_nk"], ""),
				Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);

			// Get the new record_id
			query = "SELECT @@Identity FROM worksheet_4C1_2 ";
			cmd.CommandText = query;
			object o = CmdExecutor.executeScalar(cmd);
			// Writes the new key and the context columns back into the grid row, so later
			// ModifyRow and DeleteRow calls can target the record by record_id.
			if (o != null)
			{
				row["record_id"] = Convert.ToInt32(o);
				row["inventory_id"] = ShrItems.CurrentInventory.InventoryId;
				row["ipcc_code"] = ShrItems.IpccCategory.IpccCode;
				row["gas_id"] = ShrItems.Gas.Id;
			}
		}

		/// <summary>
		/// Writes the edited values of one grid row back to its record, located by record_id.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			string query = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			query = "UPDATE worksheet_4C1_2 SET ";
			// For fixed rows waste_type is left out of the SET list, so a seeded row keeps its
			// waste type even if the grid cell changed; non-fixed rows update it with a NULL
			// fallback.
			if (!Convert.ToBoolean(row["fixed"]))
			{
				query += "waste_type = " + Utilities.FormatStringToQueryValue(row["waste_type"], "NULL") + ", ";
			}

			query += "amount_incinerated = " + Utilities.FormatNumberToQueryValue(row["amount_incinerated"]) + ", ";
			query += "carbon_content = " + Utilities.FormatNumberToQueryValue(row["carbon_content"]) + ", ";
			query += "oxidation_factor = " + Utilities.FormatNumberToQueryValue(row["oxidation_factor"]) + ", ";
			// The notation keys are quoted inline, with each single quote doubled so that text
			// such as O'N is stored as written.
			query += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
			query += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "', ";
			query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			query += "WHERE record_id = " + row["record_id"].ToString();
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Deletes only non-fixed records. The row is read through DataRowVersion.Original because,
		/// once a DataRow is deleted, its current values cannot be accessed.
		/// </summary>
		protected override void DeleteRow(DataRow row)
		{
			string query = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			// For a fixed row nothing is sent to the database, so a seeded record stays stored and
			// reappears at the next reload.
			if (!Convert.ToBoolean(row["fixed", DataRowVersion.Original]))
			{
				query = "DELETE FROM worksheet_4C1_2 WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
				cmd.CommandText = query;
				CmdExecutor.executeNonQuery(cmd);
			}
		}

		/// <summary>
		/// This worksheet uses no emission factor table: the table is left with no rows and no
		/// columns, and fillEFTable below adds nothing.
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			efTable.Clear();
			efTable.Columns.Clear();
		}

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}

		/// <summary>
		/// Totals the emissions of one gas for every inventory of the given year, over the listed
		/// IPCC codes and the current country, and returns them as an Emission.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			// The gas id is wrapped in an object so that the lambda passed to the reader reads it
			// through that object.
			var input = new
			{
				gasId = gasId
			};
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = "";

			try
			{
				Emission emission = null;
				// Each row contributes amount × carbon content × oxidation factor × 44/12, with a
				// NULL factor counted as 0, so a row missing any value adds nothing. Example: 10 ×
				// 0.8 × 1.0 × 44 = 352, and 352 / 12 ≈ 29.33. Results are grouped by emission unit
				// and e_nk, and the association table is matched on WorksheetName.
				query = string.Format(
							@"SELECT SUM(IIF(ISNULL(ws.amount_incinerated), 0, ws.amount_incinerated) * 
		                                           IIF(ISNULL(ws.carbon_content), 0, ws.carbon_content) *
		                                           IIF(ISNULL(ws.oxidation_factor), 0, ws.oxidation_factor) *
		                                           44/12) AS emissions, 
		                                        g_ass.em_unit_id, ws.e_nk AS e_nk
                                        FROM ((worksheet_4C1_2 ws
	                                            INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
	                                            INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                        WHERE i.year = {0} 
                                            AND ws.ipcc_code IN ({1}) 
                                            AND ws.gas_id = {2} 
                                            AND ws.country_code = '{4}'
                                            AND g_ass.worksheet = '{3}'
                                        GROUP BY g_ass.em_unit_id, ws.e_nk",
							inventoryYear,
							IpccAggList.GetQueryFromIpccList(ipccCodeList),
							input.gasId,
							WorksheetName,
							ShrItems.Country.Code);
				cmd.CommandText = query;
				// Every result row becomes an Emission that is combined into the running total
				// with the Emission + operator, starting from null.
				CmdExecutor.executeReader(cmd, rd => emission += new Emission(input.gasId, rd) );
				// When the query returns no rows, the total is still null and a zero emission in
				// Gg is returned instead.
				return emission ?? (new Emission(input.gasId, 0, "Gg"));
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Lists activity totals for the given year and current country: amount_incinerated is
		/// summed, with NULL as 0, per a_nk key and activity unit. The description column is always
		/// NULL.
		/// </summary>
		public override System.Collections.Generic.IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			List<Activity> actList = new List<Activity>();

			// WorksheetName is used both as the table name after FROM and as the filter on
			// ipcc_worksheet_ass, so it must equal the table name for the query to run.
			query = string.Format(
				@"SELECT NULL AS description, w.a_nk, SUM (IIF(ISNULL(w.amount_incinerated), 0, w.amount_incinerated)) AS activity, 
	                                       ipcc_ws_ass.activity_unit_id
                                    FROM (({1} w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
	                                      INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                    WHERE i.year = {0} 
                                      AND w.country_code = '{2}' 
                                      AND ipcc_ws_ass.worksheet = '{1}'
                                    GROUP BY NULL, w.a_nk, ipcc_ws_ass.activity_unit_id",
				inventoryYear, WorksheetName, ShrItems.Country.Code);
			cmd.CommandText = query;
			Activity actvt = null;
			// Each grouped row becomes one Activity; if nothing matches, the returned list is
			// empty.
			CmdExecutor.executeReader(cmd, (IDataRecord data) =>
			{
				actvt = new Activity(data);
				actList.Add(actvt);
			});
			return actList;

		}

		/// <summary>
		/// Reads the stored lower and upper activity-data uncertainty limits for this country,
		/// inventory and category. If no row exists, adLimits keeps its old values; if several rows
		/// match, the last one read wins.
		/// </summary>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_4C1_2'";
			cmd.CommandText = query;
			CmdExecutor.executeReader(cmd, (IDataRecord data) =>
			{
				// The direct double casts require both columns to be non-null and stored as
				// double.
				adLimits.LowerLimit = (double)data["ad_u_lower"];
				adLimits.UpperLimit = (double)data["ad_u_upper"];
			});
		}

		/// <summary>
		/// Same as FillAdUncertainties, but reads emission-factor limits and also filters by the
		/// gas in param.
		/// </summary>
		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_4C1_2' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();
			cmd.CommandText = query;
			CmdExecutor.executeReader(cmd, (IDataRecord data) =>
			{
				efLimits.LowerLimit = (double)data["ef_u_lower"];
				efLimits.UpperLimit = (double)data["ef_u_upper"];
			});
		}

		/// <summary>
		/// Saves activity-data uncertainty limits as an upsert: it first tries an UPDATE and, only
		/// when that reports zero affected rows, inserts a new row.
		/// </summary>
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "UPDATE uncertainty_ad_ext SET ";
			// Limits are written through ToCultureInvariantString so the decimal separator in the
			// SQL text is always a point, whatever the user's regional settings.
			query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
			query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_4C1_2'";
			cmd.CommandText = query;
			// The affected-row count from the UPDATE decides the branch; a count of 0 means no row
			// exists yet for this key.
			if (CmdExecutor.executeNonQuery(cmd) == 0)
			{
				query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += param.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_4C1_2', ";
				query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
				query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
				cmd.CommandText = query;
				CmdExecutor.executeNonQuery(cmd);
			}
		}

		/// <summary>
		/// Emission-factor counterpart of SaveAdUncertainties: the same update-then-insert pattern,
		/// with gas_id added to both the key and the inserted columns.
		/// </summary>
		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "UPDATE uncertainty_ef_ext SET ";
			query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
			query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_4C1_2' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();
			cmd.CommandText = query;
			if (CmdExecutor.executeNonQuery(cmd) == 0)
			{
				query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += param.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_4C1_2', ";
				query += param.Gas.Id.ToString() + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
				cmd.CommandText = query;
				CmdExecutor.executeNonQuery(cmd);
			}
		}
		#endregion

		#region Abstract methods from AWorksheetExt superclass
		/// <summary>
		/// Appends one record element per stored row of the current inventory, country and given
		/// category to xmlRootElement, each holding a worksheet4C12 element with one child per
		/// field, in the order SaveXmlRecord reads them back.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			DbCommand innerCmd = CmdFactory.getDbCommand();
			// Namespace URI of the XML Schema instance standard, used for the nil attribute that
			// marks a null value.
			String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			string query = "";
			XmlElement xmlRecordElement;
			XmlElement xmlWorksheetElement;
			XmlElement xmlDataElement;

			query = string.Format(
				@"SELECT ws.record_id, ws.inventory_id, ws.ipcc_code, ws.country_code, ws.gas_id, ws.waste_type, ws.fixed, 
	                                           ws.amount_incinerated, ws.carbon_content, ws.oxidation_factor, ws.a_nk, ws.e_nk, ws.documentation 
                                        FROM worksheet_4C1_2 ws
                                        WHERE ws.inventory_id = {0} 
                                          AND ws.ipcc_code = '{1}'
                                          AND ws.country_code = '{2}'
                                        ORDER BY ws.fixed, ws.record_id",
				ShrItems.CurrentInventory.InventoryId.ToString(),
				ipccCode,
				ShrItems.Country.Code);
			cmd.CommandText = query;

			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			{
				xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
				xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet4C12");
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				xmlDataElement.InnerText = ipccCode;
				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
				// gas_id is written as a plain integer string.
				xmlDataElement.InnerText = Convert.ToInt32(rd["gas_id"]).ToString();
				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteType");
				// A NULL field is written as an empty element with nil="true", which lets the
				// import tell a missing value apart from an empty string.
				if (rd["waste_type"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["waste_type"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}

				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fixed");
				// The boolean fixed flag is written as 1 or 0 via Convert.ToInt32; the import
				// compares it with 1.
				xmlDataElement.InnerText = Convert.ToInt32(rd["fixed"]).ToString();
				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("amountIncinerated");
				if (rd["amount_incinerated"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["amount_incinerated"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}

				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("carbonContent");
				if (rd["carbon_content"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["carbon_content"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}

				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("oxidationFactor");
				if (rd["oxidation_factor"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["oxidation_factor"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}

				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
				// The notation keys are cast straight to string, so they must not be NULL in the
				// database; they are empty strings by default.
				xmlDataElement.InnerText = (string)rd["a_nk"];
				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
				xmlDataElement.InnerText = (string)rd["e_nk"];
				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if (rd["documentation"] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["documentation"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}

				xmlWorksheetElement.AppendChild(xmlDataElement);
				xmlRecordElement.AppendChild(xmlWorksheetElement);
				xmlRootElement.AppendChild(xmlRecordElement);
			});
		}
		/// <summary>
		/// Imports one exported record. It reads the child elements in forward order with
		/// ReadToFollowing, so elements must appear in the order written by FillXmlWorksheetData;
		/// an element that is missing or out of order would be skipped over while searching.
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query;
			string ipccCode;

			xmlRecord.ReadToFollowing("ipccCode");
			ipccCode = xmlRecord.ReadString();
			// Records whose category is not in ipccList are ignored before anything is written,
			// and handleIpccCode is called only for accepted codes.
			if (!ipccList.Contains(ipccCode))
			{
				return;
			}
			handleIpccCode(ipccCode);
			ipccCode = "'" + ipccCode + "'";
			xmlRecord.ReadToFollowing("gasId");
			// The gas id is parsed as an invariant integer and printed again, so only a valid
			// integer reaches the SQL text; for example " 1" becomes "1", and non-numeric text
			// throws.
			string gasId = int.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			xmlRecord.ReadToFollowing("wasteType");
			string wasteType;
			// A nil attribute turns the field into the SQL literal NULL; otherwise the text is
			// quoted with single quotes doubled. The attribute is looked up by the prefixed name
			// xsi:nil.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				wasteType = "NULL";
			}
			else
			{
				wasteType = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			}

			xmlRecord.ReadToFollowing("fixed");
			string fixed_ = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("amountIncinerated");
			string amountIncinerated;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				amountIncinerated = "NULL";
			}
			else
			{
				// Numbers are normalized by ToQueryNumber, so the SQL always gets invariant,
				// point-separated digits.
				amountIncinerated = ToQueryNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("carbonContent");
			string carbonContent;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				carbonContent = "NULL";
			}
			else
			{
				carbonContent = ToQueryNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("oxidationFactor");
			string oxidationFactor;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				oxidationFactor = "NULL";
			}
			else
			{
				oxidationFactor = ToQueryNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("adNotationKey");
			string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("emNotationKey");
			string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("documentation");
			string documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				documentation = "NULL";
			}
			else
			{
				documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			}


			// A record exported with fixed = 1 updates the existing seeded row matched by
			// inventory, category, country, gas and waste type instead of inserting, so the import
			// does not duplicate the three fixed rows; other records are inserted as new non-fixed
			// rows.
			if (Convert.ToInt32(fixed_) == 1)
			{
				query = "UPDATE worksheet_4C1_2 SET ";
				query += "amount_incinerated = " + amountIncinerated + ", ";
				query += "carbon_content = " + carbonContent + ", ";
				query += "oxidation_factor = " + oxidationFactor + ", ";
				query += "a_nk = " + adNotationKey + ", ";
				query += "e_nk = " + emNotationKey + ", ";
				query += "documentation = " + documentation + " ";
				query += "WHERE ";
				query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				query += "ipcc_code = " + ipccCode + " AND ";
				query += "country_code = '" + ShrItems.Country.Code + "' AND ";
				query += "gas_id = " + gasId + " AND ";
				query += "waste_type = " + wasteType;
			}
			else
			{
				query = string.Format(
					@"INSERT INTO worksheet_4C1_2 (inventory_id, ipcc_code, country_code, gas_id, waste_type, fixed, 
                                                                 amount_incinerated, carbon_content, oxidation_factor, a_nk, e_nk, documentation)
                                    VALUES ({0}, {1}, '{2}', {3}, {4}, false, {5}, {6}, {7}, {8}, {9}, {10})",
					ShrItems.CurrentInventory.InventoryId,
					ipccCode,
					ShrItems.Country.Code,
					gasId,
					wasteType,
					amountIncinerated,
					carbonContent,
					oxidationFactor,
					adNotationKey,
					emNotationKey,
					documentation);
			}
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Parses an invariant-culture number and prints it in round-trip form; for example "1.5E3"
		/// parses to 1500 and becomes "1500". Text that is not a number throws a FormatException.
		/// </summary>
		private static string ToQueryNumber(string value)
		{
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Resets one inventory and category for the current country: fixed rows keep their place
		/// but lose their values and notation keys, while non-fixed rows are deleted. The UPDATE
		/// runs first and touches only fixed = TRUE rows, so the two statements never act on the
		/// same rows.
		/// </summary>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			DbCommand innerCmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "UPDATE worksheet_4C1_2 SET ";
			query += "amount_incinerated = NULL, ";
			query += "carbon_content = NULL, ";
			query += "oxidation_factor = NULL, ";
			query += "a_nk = '', ";
			query += "e_nk = '', ";
			query += "documentation = NULL ";
			query += "WHERE ";
			query += "inventory_id = " + inventoryId + " AND ";
			query += "ipcc_code = '" + ipccCode + "' AND ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "fixed = TRUE ";
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);

			query = "DELETE FROM worksheet_4C1_2 WHERE ";
			query += "inventory_id = " + inventoryId + " AND ";
			query += "ipcc_code = '" + ipccCode + "' AND ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "fixed = FALSE ";
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}
		#endregion

		#region Abstract methods from AWorksheetExt superclass
		/// <summary>
		/// Adds the Gg total of gas id 1 for the year and the aggregate's code list to the row's
		/// em_co2 cell, which must already hold a double.
		/// </summary>
		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			row["em_co2"] = (double)row["em_co2"] +
							ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}
		#endregion

		/// <summary>
		/// Grid caption for the waste type column, taken from the localized text table.
		/// </summary>
		string LegendTypeOfWaste
		{
			get { return getText(1024); }
		}

		string LegendAmountIncinerated
		{
			// Builds the amount caption with its unit in brackets, in the form "{0} [Gg {1}]".
			get { return string.Format("{0} [Gg {1}]", getText(1032), getText(1033)); }
		}

		string LegendCarbonContent
		{
			// Carbon content and oxidation factor captions share the same unit text in brackets.
			get { return string.Format("{0} [{1}]", getText(1034), getText(162)); }
		}

		string LegendOxidationFactor
		{
			get { return string.Format("{0} [{1}]", getText(1035), getText(162)); }
		}
	}
}
