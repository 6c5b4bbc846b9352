/*
 * Keeps a per-inventory N2O worksheet of manure management rows in step with the 3.A region,
 * animal and manure-system tables, shows and edits it, and computes its emissions. Filling the
 * grid, copying an inventory, exporting to XML and the first import record of each IPCC code all
 * call CheckAndUpdateWorksheetData first. That call inserts one row per manure-system record and
 * deletes rows whose record is gone. Only the emission factor, notation keys and documentation are
 * stored here; animal amounts, masses, excretion rates and manure fractions are joined in from the
 * 3.A tables. ComputeEmissions turns the joined values into N2O with one SQL aggregate, which
 * AddEmissions and the uncertainty table both reuse. XML export writes local activity ids, and
 * import maps them back through w3A_mms_import.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for N2O emissions from manure management (3.A.2).
    /// </summary>
    class ws3A2 : AWorksheetExt
	{
		#region Constants
		/// <summary>
		/// Column names
		/// </summary>
		private const string COL_RECORD_ID = "record_id";
		/// <summary>
		/// Each name serves as both a DataTable column and the alias returned by the SELECTs,
		/// because dbData2Row copies reader fields into row columns by the same string; renaming a
		/// constant without the matching SQL alias breaks the copy.
		/// </summary>
		private const string COL_IPCC_CODE = "ipcc_code";
		private const string COL_GAS_ID = "gas_id";
		private const string COL_REGION_CUSTOM = "region_custom";
		private const string COL_LIVESTOCK_CATEGORY_ID = "livestock_category_id";
		private const string COL_LIVESTOCK_ID = "livestock_id";
		private const string COL_LIVESTOCK_TYPE = "livestock_type";
		private const string COL_AMOUNT = "amount";
		private const string COL_EXCRETION_RATE = "excretion_rate";
		private const string COL_ANIMAL_MASS = "animal_mass";
		private const string COL_FRACTION_ANNUAL_EXCRETION = "fraction_annual_excretion";
		private const string COL_EF_VALUE = "ef_value";
		private const string COL_Q_NK = "q_nk";
		private const string COL_E_NK = "e_nk";
		private const string COL_DOCUMENTATION = "documentation";

		/// <summary>
		/// Columns of the manure-system lookup table; mms_id is the custom_mms id and default_id is
		/// read unchanged from custom_mms.
		/// </summary>
		private const string COL_MMS_ID = "mms_id";
		private const string COL_MMS_DEFAULT_ID = "default_id";
		private const string COL_MMS_SYSTEM = "system";


		/// <summary>
		/// custom_definition is only read from default_ef_3A2 and has no EF table column of its
		/// own; dbEFData2Row merges it into definition.
		/// </summary>
		private const string COL_DEFINITION = "definition";
		private const string COL_DEFINITION_CUSTOM = "custom_definition";
		private const string COL_UNCERTAINTY = "uncertainty";
		private const string COL_VALUE = "value";
		private const string COL_SOURCE = "source";
		#endregion

		#region Members
		/// <summary>
		/// IPCC codes already synchronised during the current XML import, so SaveXmlRecord runs
		/// CheckAndUpdateWorksheetData once per code instead of once per record;
		/// ClearDatabaseTables removes a code so the next import syncs it again.
		/// </summary>
		private IList<string> listInitializedCodes = new List<string>();
		#endregion
		#region Constructors
		public ws3A2(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
		}
		#endregion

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
		/// Copies every worksheet row of the source inventory for the current country into the
		/// target inventory. Each row's actvt_data_id is re-pointed from the source's manure-system
		/// record to the target record with the same region, mapped livestock and manure system.
		/// Target 3.A records must already exist, otherwise the copy stops with an exception. The
		/// source is synchronised first, so rows for deleted 3.A records are not copied.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
																			  Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			DbCommand cmdFind = CmdFactory.getDbCommand();
			DbCommand cmdActvt = CmdFactory.getDbCommand();
			String commandText = String.Empty;

			//build the worksheet
			CheckAndUpdateWorksheetData(sourceInventory.InventoryId, ShrItems.Country.Code, 3 /*N2O*/);


			// Reads every source row of this worksheet for the country, across all IPCC codes and
			// gases.
			commandText = string.Format(@"SELECT w.country_code, w.ipcc_code, w.gas_id, w.actvt_data_id,  
                                                                  w.ef_value, w.q_nk, w.e_nk, w.documentation
                                          FROM {1} w                                          
                                          WHERE w.inventory_id = {0} AND 
                                                w.country_code = '{2}'",
                                                sourceInventory.InventoryId.ToString(),
                                                WorksheetName,
                                                ShrItems.Country.Code);

			cmd.CommandText = commandText;
			int actvtDataIdSource = -1;
			int actvtDataIdTarget = -1;

			CmdExecutor.executeReader(cmd,
				sourceData =>
				{
					// A row without an activity id cannot be mapped to the target inventory, so
					// the copy aborts instead of inserting a dangling row.
					if (sourceData["actvt_data_id"] == DBNull.Value)
					{
						throw new ArgumentNullException("Source actvt data is not set...");
					}
					actvtDataIdSource = Convert.ToInt32(sourceData["actvt_data_id"]);
					// Recovers the identity of the source activity record: its IPCC code, custom
					// region, livestock id and custom manure system. TOP 1 keeps one row, and a
					// record id is unique, so at most one matches anyway.
					commandText =
						string.Format(
							@"SELECT TOP 1 wr.inventory_id, wr.country_code, wr.ipcc_code, wr.custom_region_id, 
                                                 wa.livestock_id, wm.custom_mms_id
                                          FROM (worksheet_3A_regions wr INNER JOIN worksheet_3A_animals wa ON wr.record_id = wa.ws3A_region_id)
                                                INNER JOIN worksheet_3A_mms wm ON wa.record_id = wm.animal_id
                                          WHERE wm.record_id = {0}", actvtDataIdSource);
					cmdFind.CommandText = commandText;

					CmdExecutor.executeReader(cmdFind,
						innerData =>
						{
							// Looks up the target's manure-system record by the same code, region
							// and manure-system ids. The livestock id is translated through
							// LivestockManager.LivestockCopyIds, indexed by the source livestock
							// id, because livestock ids differ between inventories.
							commandText =
								string.Format(@"SELECT wm.record_id AS actvt_data_id
                                              FROM (worksheet_3A_regions wr INNER JOIN worksheet_3A_animals wa ON wr.record_id = wa.ws3A_region_id)
                                                    INNER JOIN worksheet_3A_mms wm ON wa.record_id = wm.animal_id
                                              WHERE wr.inventory_id = {0}
                                                AND wr.country_code = '{1}'
                                                AND wr.ipcc_code = {2}
                                                AND wr.custom_region_id = {3}
                                                AND wa.livestock_id = {4}
                                                AND wm.custom_mms_id = {5}",
									targetInventory.InventoryId, ShrItems.Country.Code,
									Utilities.FormatStringToQueryValue(innerData[COL_IPCC_CODE], "NULL"),
									Utilities.FormatNumberToQueryValue(innerData["custom_region_id"]),
									LivestockManager.LivestockCopyIds[(int)innerData[COL_LIVESTOCK_ID]],
									Utilities.FormatNumberToQueryValue(innerData["custom_mms_id"]));
							cmdActvt.CommandText = commandText;

							object dbRes = CmdExecutor.executeScalar(cmdActvt);

							// The scalar is null when no row matches and DBNull when the column is
							// empty; either way the target has no matching 3.A record.
							if (dbRes == DBNull.Value || dbRes == null)
							{
								throw new ArgumentNullException("Unable to find actvt data id");
							}
							actvtDataIdTarget = Convert.ToInt32(dbRes);
							// Inserts the copy under the target inventory with the new activity
							// id. Gas, EF, notation keys and documentation are taken from the
							// source row as they are.
							commandText = string.Format(@"INSERT INTO {9} (inventory_id, country_code, ipcc_code, gas_id, actvt_data_id, 
                                                                         ef_value, q_nk, e_nk, documentation)
                                              VALUES ({0}, '{1}', {2}, {3}, {4}, {5}, {6}, {7}, {8})",
								targetInventory.InventoryId, ShrItems.Country.Code,
								Utilities.FormatStringToQueryValue(sourceData[COL_IPCC_CODE], "NULL"),
								Utilities.FormatNumberToQueryValue(sourceData[COL_GAS_ID]),
								actvtDataIdTarget,
								Utilities.FormatNumberToQueryValue(sourceData[COL_EF_VALUE]),
								Utilities.FormatStringToQueryValue(sourceData[COL_Q_NK], string.Empty),
								Utilities.FormatStringToQueryValue(sourceData[COL_E_NK], string.Empty),
								Utilities.FormatStringToQueryValue(sourceData[COL_DOCUMENTATION], "NULL"),
								WorksheetName);
							cmdActvt.CommandText = commandText;
							CmdExecutor.executeNonQuery(cmdActvt);
						});
				});
		}

		#region IPCC data table creation and data handling methods
		/// <summary>
		/// Rebuilds the grid schema and its row identifier. The row identifier labels each row by
		/// manure system, livestock type and region through subqueries that start from
		/// worksheet_3A2.actvt_data_id and walk mms to animals to regions.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			DataColumn col = null;

			// The three identifier parameters are added in order and then addressed by index 0, 1
			// and 2 below, so inserting or reordering an Add call shifts which
			// PrimaryKeyDefinitionList each Expression lands on.
			RowIdentifier = new TimeseriesRowIdentifier("worksheet_3A2");
			RowIdentifier.Parameters.Add(
				new RowIdentifierParameter<string, int>("worksheet_3A2", "mms", LegendMMSystem, COL_MMS_ID)
				{
					Expression =
					@"(SELECT mms.system FROM custom_mms mms, worksheet_3A_mms wmms WHERE
                                wmms.record_id = worksheet_3A2.actvt_data_id AND
                                mms.ID = wmms.custom_mms_id)
                "
				});

			// The key for the mms parameter is the custom_mms id behind the row's activity record,
			// while its display Expression returns the system text.
			RowIdentifier.Parameters[0].PrimaryKeyDefinitionList.Items[COL_MMS_ID].Expression =
				@"
                               (SELECT wmms.custom_mms_id FROM worksheet_3A_mms wmms WHERE
                                wmms.record_id = worksheet_3A2.actvt_data_id)                                
            ";

			// The livestock parameter shows the livestock_type name and is keyed by
			// livestock_type_id. AllowCellMerging is turned off for this column only.
			RowIdentifier.Parameters.Add(
				new RowIdentifierParameter<string, int>("worksheet_3A2", "livestock", LegendLivestockCategory, "livestock_type_id")
				{
					Expression =
					@"(SELECT lt.livestock_type FROM livestock_type lt, livestock l, worksheet_3A_mms wmms, worksheet_3A_animals wl WHERE
                                lt.id = l.livestock_type_id AND
                                wmms.record_id = worksheet_3A2.actvt_data_id AND
                                wl.record_id = wmms.animal_id AND
                                l.ID = wl.livestock_id)
                ",
					AllowCellMerging = false
				});

			RowIdentifier.Parameters[1].PrimaryKeyDefinitionList.Items["livestock_type_id"].Expression =
				@"
                               (SELECT l.livestock_type_id FROM livestock l, worksheet_3A_mms wmms, worksheet_3A_animals wa WHERE
                                wmms.record_id = worksheet_3A2.actvt_data_id AND
                                wa.record_id = wmms.animal_id AND
                                l.id = wa.livestock_id)
            ";

			// The region parameter shows custom_regions.custom_region and is keyed by the custom
			// region id, reached through the animal record's ws3A_region_id.
			RowIdentifier.Parameters.Add(
				new RowIdentifierParameter<string, int>("worksheet_3A2", "region", LegendRegion, "region_id")
				{
					Expression =
					@"(SELECT r.custom_region FROM custom_regions r, worksheet_3A_regions wr, worksheet_3A_animals wl, worksheet_3A_mms wmms WHERE
                                wmms.record_id = worksheet_3A2.actvt_data_id AND
                                wmms.animal_id = wl.record_id AND 
                                wl.ws3A_region_id = wr.record_id AND 
                                wr.custom_region_id = r.ID)
                "
				});

			RowIdentifier.Parameters[2].PrimaryKeyDefinitionList.Items["region_id"].Expression =
				@"
                               (SELECT wr.custom_region_id FROM worksheet_3A_regions wr, worksheet_3A_animals wl, worksheet_3A_mms wmms WHERE
                                wmms.record_id = worksheet_3A2.actvt_data_id AND
                                wmms.animal_id = wl.record_id AND 
                                wl.ws3A_region_id = wr.record_id)
            ";

			// Clears the timeseries parameters so the only one left is the emission factor added
			// below; calling this method again does not duplicate it.
			Parameters.Clear();

			col = new DataColumn(COL_RECORD_ID, Type.GetType("System.Int32"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_IPCC_CODE, Type.GetType("System.String"));
			col.AllowDBNull = false;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_GAS_ID, Type.GetType("System.Int32"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_MMS_ID, Type.GetType("System.Int32"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_REGION_CUSTOM, Type.GetType("System.String"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_LIVESTOCK_CATEGORY_ID, Type.GetType("System.Int32"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_LIVESTOCK_ID, Type.GetType("System.Int32"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_LIVESTOCK_TYPE, Type.GetType("System.String"));
			col.AllowDBNull = true;
			col.DefaultValue = "";
			ipccDataTable.Columns.Add(col);

			// amount and ipcc_code are the only non-nullable grid columns, so a reader row with a
			// null livestock_amount fails when it is added in FillWorksheetData.
			col = new DataColumn(COL_AMOUNT, Type.GetType("System.Int32"));
			col.AllowDBNull = false;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_EXCRETION_RATE, Type.GetType("System.Double"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_ANIMAL_MASS, Type.GetType("System.Double"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_FRACTION_ANNUAL_EXCRETION, Type.GetType("System.Double"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_EF_VALUE, Type.GetType("System.Double"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			// Registers ef_value as the emission-factor timeseries parameter, passing e_nk as its
			// companion column.
			Parameters.Add(
				new TimeseriesParameter<double?, int>("worksheet_3A2", COL_EF_VALUE, LegendEmissionFactor,
													  ParameterType.EmissionFactor, COL_E_NK));

			col = new DataColumn(COL_Q_NK, Type.GetType("System.String"));
			col.AllowDBNull = true;
			col.DefaultValue = "";
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_E_NK, Type.GetType("System.String"));
			col.AllowDBNull = true;
			col.DefaultValue = "";
			ipccDataTable.Columns.Add(col);

			col = new DataColumn(COL_DOCUMENTATION, Type.GetType("System.String"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);
		}

		/// <summary>
		/// Synchronises every 3.A.2 subcategory for one inventory and country. The loop runs j from
		/// 'a' to 'j', ten letters, and splits 'a' into two codes. That gives eleven calls:
		/// 3.A.2.a.i, 3.A.2.a.ii, then 3.A.2.b through 3.A.2.j.
		/// </summary>
		public void CheckAndUpdateWorksheetData(int inventoryId, string countryCode, int gasId)
		{
			//3.A.2 ipcc codes are: a, b, c, d, e, f etc and a has 3.A.2.a.i and 3.A.2.a.ii           
			for (char j = 'a'; j < 'k'; j++)
			{
				if (j == 'a')
				{
					CheckAndUpdateWorksheetData(inventoryId, "3.A.2." + j + ".i", countryCode, gasId);
					CheckAndUpdateWorksheetData(inventoryId, "3.A.2." + j + ".ii", countryCode, gasId);
				}
				else
				{
					CheckAndUpdateWorksheetData(inventoryId, "3.A.2." + j, countryCode, gasId);
				}
			}
		}

		/// <summary>
		/// Brings worksheet_3A2 in line with the 3.A manure-system records of one inventory,
		/// country and IPCC code. The insert runs before the delete. Repeating the call changes
		/// nothing, because the insert skips records already present and the delete only removes
		/// rows whose record is gone.
		/// </summary>
		private void CheckAndUpdateWorksheetData(int inventoryId, string ipccCode, string countryCode, int gasId)
		{
			string commandText = string.Empty;
			// The insert adds a row with empty notation keys and null EF and documentation for
			// each manure-system record not yet referenced. Manure systems whose default_id is 1
			// or 2 are skipped here, and the same filter appears in FillWorksheetData and
			// FillManureManagementSystemData, so all three must be changed together.
			DbCommand cmd = CmdFactory.getDbCommand();

			//add missing mms - data_id combinations
			commandText = string.Format(
									@"INSERT INTO worksheet_3A2 (inventory_id, country_code, ipcc_code, gas_id, actvt_data_id, q_nk, ef_value, e_nk, documentation)
									SELECT {0}, '{1}', '{2}', {3}, w_m.record_id, '', NULL, '', NULL
									FROM (((worksheet_3A_regions w_r INNER JOIN worksheet_3A_animals w_a ON w_r.record_id = w_a.ws3A_region_id)
										   INNER JOIN worksheet_3A_mms w_m ON w_a.record_id = w_m.animal_id)
                                           INNER JOIN custom_mms cmms ON cmms.id = w_m.custom_mms_id)
									WHERE w_r.inventory_id = {0}
									  AND w_r.country_code = '{1}'
									  AND w_r.ipcc_code = '{2}'
                                      AND (cmms.default_id IS NULL OR cmms.default_id NOT IN (1,2))
									  AND w_m.record_id NOT IN
									  (
										SELECT actvt_data_id AS record_id
										FROM worksheet_3A2 w
										WHERE w.inventory_id = {0}
										  AND w.country_code = '{1}'
										  AND w.ipcc_code = '{2}'
									  )", inventoryId, countryCode, ipccCode, gasId);

			cmd.CommandText = commandText;
			CmdExecutor.executeNonQuery(cmd);


			//remove missing mms - data_id combinations
			commandText = string.Format(@" DELETE FROM worksheet_3A2
									 WHERE actvt_data_id NOT IN
									 (
										SELECT w_m.record_id AS actvt_data_id
										FROM ((worksheet_3A_regions w_r INNER JOIN worksheet_3A_animals w_a ON w_r.record_id = w_a.ws3A_region_id)
											INNER JOIN worksheet_3A_mms w_m ON w_a.record_id = w_m.animal_id)
										WHERE w_r.inventory_id = {0}
										  AND w_r.country_code = '{1}'
										  AND w_r.ipcc_code = '{2}'
									 )
                                    AND inventory_id = {0}
                                    AND country_code = '{1}'
                                    AND ipcc_code = '{2}'", inventoryId, countryCode, ipccCode);
			// Deletes rows whose activity record no longer belongs to this inventory, country and
			// code. This query does not apply the default_id filter, so it removes only rows whose
			// 3.A record has disappeared.
			cmd.CommandText = commandText;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Loads the grid for the inventory, IPCC code, country and gas selected in ShrItems. Each
		/// row is one manure-system record joined with its animal, region, livestock and livestock
		/// type. Inner joins drop rows missing any link, and the result is sorted by region name,
		/// then livestock type.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			string commandText = string.Empty;

			//get the data from the worksheet table
			commandText =
				string.Format(
									@"SELECT w.record_id, w.gas_id,w.ipcc_code, w.ef_value, w.q_nk, w.e_nk, w.documentation,
										   w_m.custom_mms_id AS mms_id, w_m.fract_manure AS fraction_annual_excretion,  
										   w_a.livestock_id, w_a.livestock_amount AS amount, l.mass as animal_mass, l.excretion_rate,
										   c_r.custom_region AS region_custom,
										   lt.livestock_type
									FROM (((((((worksheet_3A2 w INNER JOIN worksheet_3A_mms w_m ON w.actvt_data_id = w_m.record_id)
                                              INNER JOIN custom_mms cmms ON cmms.id = w_m.custom_mms_id)
											  INNER JOIN worksheet_3A_animals w_a ON w_m.animal_id = w_a.record_id)
											  INNER JOIN worksheet_3A_regions w_r ON w_a.ws3A_region_id = w_r.record_id)
											  INNER JOIN custom_regions c_r ON c_r.id = w_r.custom_region_id)
											  INNER JOIN livestock l ON l.id = w_a.livestock_id)
                                              INNER JOIN livestock_type lt ON lt.id = l.livestock_type_id)
									WHERE w.inventory_id = {0}
									  AND w.country_code = '{2}'
									  AND w.ipcc_code = '{1}'
									  AND w.gas_id = {3}
                                      AND (cmms.default_id IS NULL OR cmms.default_id NOT IN (1,2))
									ORDER BY c_r.custom_region, lt.livestock_type",
					ShrItems.CurrentInventory.InventoryId.ToString(), ShrItems.IpccCategory.IpccCode, ShrItems.Country.Code,
					ShrItems.Gas.Id);

			// The SELECT text is only stored here; it runs after the synchronisation below, so
			// rows added by that call are included.
			DbCommand cmd = CmdFactory.getDbCommand();
			cmd.CommandText = commandText;

			//update the worksheet
			CheckAndUpdateWorksheetData(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode,
										ShrItems.Country.Code, 3 /*N2O*/);
			// Clears the existing rows only, keeping the columns built by InitializeIpccDataTable,
			// which must run first.
			ipccDataTable.Clear();
			CmdExecutor.executeReader(cmd,
				data =>
				{
					DataRow row = ipccDataTable.NewRow();
					dbData2Row(data, row);
					ipccDataTable.Rows.Add(row);
				});
		}

		/// <summary>
		/// Copies the reader fields into the grid row by matching names. livestock_category_id is
		/// not selected by the query, so that column keeps its default.
		/// </summary>
		private void dbData2Row(IDataRecord source, DataRow target)
		{
			target[COL_RECORD_ID] = source[COL_RECORD_ID];
			target[COL_GAS_ID] = source[COL_GAS_ID];
			target[COL_IPCC_CODE] = source[COL_IPCC_CODE];
			target[COL_MMS_ID] = source[COL_MMS_ID];
			target[COL_REGION_CUSTOM] = source[COL_REGION_CUSTOM];
			target[COL_LIVESTOCK_ID] = source[COL_LIVESTOCK_ID];
			target[COL_LIVESTOCK_TYPE] = source[COL_LIVESTOCK_TYPE];
			target[COL_AMOUNT] = source[COL_AMOUNT];
			target[COL_EXCRETION_RATE] = source[COL_EXCRETION_RATE];
			target[COL_ANIMAL_MASS] = source[COL_ANIMAL_MASS];
			target[COL_FRACTION_ANNUAL_EXCRETION] = source[COL_FRACTION_ANNUAL_EXCRETION];
			target[COL_EF_VALUE] = source[COL_EF_VALUE];
			target[COL_Q_NK] = source[COL_Q_NK];
			target[COL_E_NK] = source[COL_E_NK];
			target[COL_DOCUMENTATION] = source[COL_DOCUMENTATION];
		}

		/// <summary>
		/// Grid rows are created by CheckAndUpdateWorksheetData from the 3.A records, so adding a
		/// row in the grid writes nothing.
		/// </summary>
		protected override void AddRow(DataRow row)
		{
		}

		/// <summary>
		/// Saves only the editable fields of a grid row, by record_id. Empty notation keys are
		/// written as '' and empty documentation as NULL; amount, mass, excretion rate and manure
		/// fraction belong to the 3.A tables and are not written.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			string commandText = String.Empty;

			DbCommand cmd = CmdFactory.getDbCommand();

			commandText = "UPDATE " + WorksheetName + " SET ";
			commandText += string.Format("q_nk = {0}, ", Utilities.FormatStringToQueryValue(row[COL_Q_NK], "''"));
			commandText += string.Format("ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row[COL_EF_VALUE]));
			commandText += string.Format("e_nk = {0}, ", Utilities.FormatStringToQueryValue(row[COL_E_NK], "''"));
			commandText += string.Format("documentation = {0} ", Utilities.FormatStringToQueryValue(row[COL_DOCUMENTATION], "NULL"));
			// record_id comes from the worksheet row loaded in FillWorksheetData, so the update
			// targets exactly that row.
			commandText += "WHERE record_id = " + row[COL_RECORD_ID].ToString();
			cmd.CommandText = commandText;

			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void DeleteRow(DataRow row)
		{
		}
		#endregion

		#region Manure management system
		/// <summary>
		/// Defines the manure-system lookup table; only system is required to be non-null.
		/// </summary>
		public virtual void InitializeManureManagementSystemDataTable(DataTable table)
		{
			table.Clear();
			table.Columns.Clear();

			DataColumn col = null;

			col = new DataColumn(COL_MMS_ID, Type.GetType("System.Int32"));
			col.AllowDBNull = true;
			col.AutoIncrementSeed = -1;
			table.Columns.Add(col);

			col = new DataColumn(COL_MMS_DEFAULT_ID, Type.GetType("System.Int32"));
			table.Columns.Add(col);


			col = new DataColumn(COL_MMS_SYSTEM, Type.GetType("System.String"));
			col.AllowDBNull = false;
			table.Columns.Add(col);
		}

		/// <summary>
		/// Lists each custom manure system used by the 3.A records of one inventory, code and
		/// country, skipping the excluded default_id values 1 and 2. GROUP BY collapses repeats, so
		/// a system used by ten animals appears once.
		/// </summary>
		public virtual void FillManureManagementSystemData(DataTable table, int inventoryId, string ipccCode,
															string countryCode)
		{
			string commandText = string.Empty;

			//find all correct combinations in worksheet
			commandText =
				string.Format(
									@"SELECT m.id as mms_id, m.default_id, m.system
				FROM (((worksheet_3A_regions w_r INNER JOIN worksheet_3A_animals w_a ON w_r.record_id = w_a.ws3A_region_id)
						INNER JOIN worksheet_3A_mms w_m ON w_a.record_id = w_m.animal_id)
						INNER JOIN custom_mms m ON m.id = w_m.custom_mms_id)
				WHERE w_r.inventory_id = {0}
				  AND w_r.country_code = '{2}'
				  AND w_r.ipcc_code = '{1}'
                  AND (m.default_id IS NULL OR m.default_id NOT IN (1,2))
                GROUP BY m.id, m.default_id, m.system", inventoryId, ipccCode, countryCode);

			DbCommand cmd = CmdFactory.getDbCommand();
			cmd.CommandText = commandText;

			table.Clear();
			CmdExecutor.executeReader(cmd,
				data =>
				{
					DataRow row = table.NewRow();
					dbMMSData2Row(data, row);
					table.Rows.Add(row);
				});
		}

		private void dbMMSData2Row(IDataRecord source, DataRow target)
		{
			target[COL_MMS_ID] = source[COL_MMS_ID];
			target[COL_MMS_DEFAULT_ID] = source[COL_MMS_DEFAULT_ID];
			target[COL_MMS_SYSTEM] = source[COL_MMS_SYSTEM];
		}
		#endregion

		#region EF table creation and data handling methods
		/// <summary>
		/// Defines the default emission-factor table; gas_id and mms_id must be present in every
		/// row.
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			efTable.Clear();
			efTable.Columns.Clear();

			DataColumn col = null;
			col = new DataColumn(COL_GAS_ID, Type.GetType("System.Int32"));
			col.AllowDBNull = false;
			efTable.Columns.Add(col);

			col = new DataColumn(COL_MMS_ID, Type.GetType("System.Int32"));
			col.AllowDBNull = false;
			efTable.Columns.Add(col);

			col = new DataColumn(COL_IPCC_CODE, Type.GetType("System.String"));
			col.AllowDBNull = true;
			efTable.Columns.Add(col);

			col = new DataColumn(COL_LIVESTOCK_CATEGORY_ID, Type.GetType("System.Int32"));
			col.AllowDBNull = true;
			efTable.Columns.Add(col);

			col = new DataColumn(COL_DEFINITION, Type.GetType("System.String"));
			col.AllowDBNull = true;
			efTable.Columns.Add(col);

			col = new DataColumn(COL_VALUE, Type.GetType("System.Double"));
			col.AllowDBNull = true;
			efTable.Columns.Add(col);

			col = new DataColumn(COL_UNCERTAINTY, Type.GetType("System.String"));
			col.AllowDBNull = true;
			efTable.Columns.Add(col);

			col = new DataColumn(COL_SOURCE, Type.GetType("System.String"));
			col.AllowDBNull = true;
			efTable.Columns.Add(col);
		}

		/// <summary>
		/// Loads every default_ef_3A2 row without filtering by param. The LEFT OUTER JOIN keeps
		/// factors whose livestock category has no IPCC association, with a null ipcc_code. A
		/// category linked to two codes yields its factor twice, once per code.
		/// </summary>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			string commandText = string.Empty;
			commandText = string.Format(@"SELECT ef.gas_id, ef.mms_id, ef.livestock_category_id, ef.definition, ef.custom_definition, 
										   ef.value, ef.uncertainty, ef.source, lci_ass.ipcc_code
									  FROM (default_ef_3A2 ef LEFT OUTER JOIN livestock_category_ipcc_ass lci_ass 
												ON ef.livestock_category_id = lci_ass.livestock_category_id)");

			DbCommand cmd = CmdFactory.getDbCommand();
			cmd.CommandText = commandText;

			efTable.Clear();
			CmdExecutor.executeReader(cmd,
				data =>
				{
					DataRow row = efTable.NewRow();
					dbEFData2Row(data, row);
					efTable.Rows.Add(row);
				});
		}

		private void dbEFData2Row(IDataRecord source, DataRow target)
		{
			target[COL_GAS_ID] = source[COL_GAS_ID];
			target[COL_MMS_ID] = source[COL_MMS_ID];
			target[COL_IPCC_CODE] = source[COL_IPCC_CODE];
			target[COL_LIVESTOCK_CATEGORY_ID] = source[COL_LIVESTOCK_CATEGORY_ID];
			// Without a custom definition the plain definition is used; otherwise both are joined,
			// so "A" and "B" become "A - B".
			target[COL_DEFINITION] = source[COL_DEFINITION_CUSTOM] == DBNull.Value
				? source[COL_DEFINITION]
				: string.Format("{0} - {1}", source[COL_DEFINITION], source[COL_DEFINITION_CUSTOM]);
			target[COL_VALUE] = source[COL_VALUE];
			target[COL_UNCERTAINTY] = source[COL_UNCERTAINTY];
			target[COL_SOURCE] = source[COL_SOURCE];
		}
		#endregion

		#region Emission computation
		/// <summary>
		/// Sums N2O over every worksheet row of inventories of the given year, the listed IPCC
		/// codes, one gas and the current country. Rows are grouped by emission unit and emission
		/// notation key, and each group becomes an Emission that is added into em. When the query
		/// returns no row, a zero emission in Gg is returned.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string commandText = string.Empty;
			Emission em = null;

			// Per row: amount × (excretion_rate × mass / 1000 × 365) × fract_manure × ef_value ×
			// 44/28, where 44/28 converts nitrogen mass to N2O mass. Nulls count as 0, so any
			// missing factor makes that row add nothing. Example: 1000 animals, rate 0.5, mass 400
			// gives 0.5 × 400 / 1000 × 365 = 73 per animal, 73000 in total; × 0.5 × 0.01 = 365; ×
			// 44/28 ≈ 573.57.
			commandText = string.Format(@"SELECT SUM(IIF(ISNULL(w_a.livestock_amount), 0, w_a.livestock_amount) * 
		                                      (IIF(ISNULL(l.excretion_rate), 0, l.excretion_rate) * 
		                                       IIF(ISNULL(l.mass), 0, l.mass) / 1000 * 365) *
		                                       IIF(ISNULL(w_m.fract_manure), 0, w_m.fract_manure) *
		                                       IIF(ISNULL(w.ef_value), 0, w.ef_value) *
		                                       44/28) AS emissions, 
                                              g_ass.em_unit_id, w.e_nk AS e_nk
                                    FROM ((((((worksheet_3A2 w INNER JOIN worksheet_3A_mms w_m ON w.actvt_data_id = w_m.record_id)
	                                          INNER JOIN worksheet_3A_animals w_a ON w_m.animal_id = w_a.record_id)
		                                      INNER JOIN worksheet_3A_regions w_r ON w_a.ws3A_region_id = w_r.record_id)
                                              INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
		                                      INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = w.ipcc_code AND g_ass.gas_id = w.gas_id)
                                              INNER JOIN livestock l ON l.id = w_a.livestock_id)
                                    WHERE i.year = {0}
                                      AND w.ipcc_code IN ({1})
                                      AND w.gas_id = {2}
                                      AND w.country_code = '{4}'
                                      AND g_ass.worksheet = '{3}'
                                    GROUP BY g_ass.em_unit_id, w.e_nk", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList),
					gasId, WorksheetName, ShrItems.Country.Code);

			cmd.CommandText = commandText;

			//get the result
			CmdExecutor.executeReader(cmd, data => { em += new Emission(gasId, data); });

			// em stays null only when the reader returned no rows.
			return (em != null) ? em : new Emission(gasId, 0.0, "Gg");
		}

		/// <summary>
		/// Adds this worksheet's N2O for the year and codes, converted to Gg, onto the row's
		/// em_n2o. em_n2o must already hold a double; a DBNull there makes the cast fail.
		/// </summary>
		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			double em = 0.0;
			em = ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.GasCode.N2O).ToGg().Value;			
			// Adds to the existing value rather than replacing it, so several worksheets can
			// accumulate into the same row.
			row["em_n2o"] = (double)row["em_n2o"] + em;
		}
		#endregion


		#region Get number of animal by type

		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();

			IList<Activity> list = new List<Activity>();

			return list;
		}
		#endregion

		/// <summary>
		/// Builds one uncertainty row per IPCC code and gas mapped to this worksheet, with
		/// CO2-equivalent emissions for the base year and year T. The query pairs each code/gas
		/// mapping with every inventory whose year is one of the two. Ordering by ipcc_ord and
		/// gas_id keeps each pair's rows together, which the group-change logic below depends on.
		/// </summary>
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
			DbCommand cmd = CmdFactory.getDbCommand();

			string sql = "SELECT d.inventory_id, a.ipcc_code, ";
			sql += "b.ipcc_name, ";
			sql += "c.gas_id, c.formulae, d.[year] ";
			sql += "FROM ipcc_gas_ass a, prilanix b, gas c, inventory d WHERE ";
			sql += "d.[year] IN (" + yearBase.ToString() + ", " + yearT.ToString() + ") AND ";
			sql += "b.ipcc_code = a.ipcc_code AND ";
			sql += "c.gas_id = a.gas_id AND ";
			sql += "a.worksheet = '" + this.WorksheetName + "' ";
			sql += "ORDER BY b.ipcc_ord, a.gas_id";
			cmd.CommandText = sql;

			string category = "";
			string old_ipcc_code = "";

			short old_gas_id = -1;
			string gas = "";

			double em_base_year = 0;
			double em_year_t = 0;

			DataRow row = null;

			CmdExecutor.executeReader(cmd, rd =>
			{
				// A new code or gas ends the previous group, whose totals are written out before
				// the counters reset. On the first row category is still empty, so nothing is
				// written.
				if (old_gas_id != (short)rd[COL_GAS_ID] || old_ipcc_code != (string)rd[COL_IPCC_CODE])
				{
					if (category != "")
					{
						row = uaDataTable.NewRow();
						row["category"] = category;
						row["gas"] = gas;
						row["em_base_year"] = em_base_year;
						row["em_year_t"] = em_year_t;
						row[COL_IPCC_CODE] = old_ipcc_code;
						row[COL_GAS_ID] = old_gas_id;
						row["worksheet"] = WorksheetName;

						uaDataTable.Rows.Add(row);
					}

					category = (string)rd[COL_IPCC_CODE] + " - " + (string)rd["ipcc_name"];
					gas = (string)rd["formulae"];

					em_base_year = 0;
					em_year_t = 0;

					old_ipcc_code = (string)rd[COL_IPCC_CODE];
					old_gas_id = (short)rd[COL_GAS_ID];
				}

				// Each inventory row of a year adds that year's emissions; ComputeEmissions
				// filters by year, not by inventory id.
				if ((short)rd["year"] == yearBase)
				{
					em_base_year += ComputeEmissions(yearBase, new ArrayList { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;
				}
				else
				{
					em_year_t += ComputeEmissions(yearT, new ArrayList { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;
				}
			});

			// The reader loop only writes a group when the next one starts, so the last group is
			// written here; with no rows at all nothing is added.
			if (category != "")
			{
				row = uaDataTable.NewRow();
				row["category"] = category;
				row["gas"] = gas;
				row["em_base_year"] = em_base_year;
				row["em_year_t"] = em_year_t;
				row[COL_IPCC_CODE] = old_ipcc_code;
				row[COL_GAS_ID] = old_gas_id;
				row["worksheet"] = WorksheetName;

				uaDataTable.Rows.Add(row);
			}
		}

		#region XML import export methods
		/// <summary>
		/// Exports every worksheet row of one IPCC code for the current inventory and country. Each
		/// row becomes a record/worksheet3A2 element whose child order SaveXmlRecord reads back in
		/// the same sequence.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			XmlElement xmlRecordElement;
			XmlElement xmlElement;
			XmlElement xmlDataElement;

			//update the worksheet
			CheckAndUpdateWorksheetData(ShrItems.CurrentInventory.InventoryId, ipccCode, ShrItems.Country.Code, 3 /*N2O*/);

			DbCommand cmd = CmdFactory.getDbCommand();

			// Null EF values and null documentation are written as empty elements with a
			// nil="true" attribute in this namespace, instead of leaving the element out.
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

			// actvt_data_id is exported as the local record id; an import translates it through
			// w3A_mms_import.
			string commandText = "SELECT gas_id, actvt_data_id, q_nk, ef_value, e_nk, documentation ";
			commandText += "FROM worksheet_3A2 WHERE ";
			commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			commandText += "ipcc_code = '" + ipccCode + "' AND ";
			commandText += "country_code = '" + ShrItems.Country.Code + "'";
			cmd.CommandText = commandText;

			CmdExecutor.executeReader(cmd, rd =>
			{
				xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

				xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3A2");

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				xmlDataElement.InnerText = ipccCode;
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
				xmlDataElement.InnerText = rd[COL_GAS_ID].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("actvtDataId");
				xmlDataElement.InnerText = rd["actvt_data_id"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
				// The EF is written culture-invariant, matching the InvariantCulture parse in
				// SaveXmlRecord, so a decimal comma in the user's culture cannot corrupt the
				// value.
				if (rd[COL_EF_VALUE] != DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[COL_EF_VALUE]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
				xmlDataElement.InnerText = rd[COL_Q_NK].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
				xmlDataElement.InnerText = rd[COL_E_NK].ToString();
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(COL_DOCUMENTATION);
				if (rd[COL_DOCUMENTATION] != DBNull.Value)
				{
					xmlDataElement.InnerText = (string)rd[COL_DOCUMENTATION];
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);

				xmlRecordElement.AppendChild(xmlElement);

				//append it!
				xmlRootElement.AppendChild(xmlRecordElement);
			});
		}

		/// <summary>
		/// This could be the place where in other worksheets the actvityDataTable build should be done. Just as we 
		/// have a class that handles a data table, we could build one up that contains the activity data like the current one does.
		/// This would enable to insert missing data for given records.
		/// </summary>
		/// <param name="xmlRecord"></param>
		/// <param name="ipccList"></param>
		/// <param name="handleIpccCode"></param>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList,
			Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();

			// ReadToFollowing only moves forward, so the elements must be read in the same order
			// FillXmlWorksheetData writes them; reading one out of order skips past the rest.
			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();

			// Records for codes outside the requested list are ignored before anything is written.
			if (!ipccList.Contains(ipccCode))
			{
				return;
			}

			// The first record of a code creates the worksheet rows for this inventory, so the
			// UPDATE below has a row to change.
			if (!listInitializedCodes.Contains(ipccCode))
			{
				CheckAndUpdateWorksheetData(ShrItems.CurrentInventory.InventoryId, ipccCode,
											ShrItems.Country.Code, 3 /*N2O*/);
				listInitializedCodes.Add(ipccCode);
			}
			handleIpccCode(ipccCode);

			xmlRecord.ReadToFollowing("gasId");
			string gasid = xmlRecord.ReadString();

			xmlRecord.ReadToFollowing("actvtDataId");
			string actvtDataIdXml = xmlRecord.ReadString();

			xmlRecord.ReadToFollowing("efValue");
			object efValue;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				efValue = DBNull.Value;
			}
			else
			{
				// Any non-nil EF text must parse as an invariant-culture double; otherwise
				// double.Parse throws and the record is not saved.
				efValue = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
			}

			xmlRecord.ReadToFollowing("adNotationKey");
			string adNk = xmlRecord.ReadString();

			xmlRecord.ReadToFollowing("emNotationKey");
			string emNk = xmlRecord.ReadString();

			xmlRecord.ReadToFollowing("documentation");
			object documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				documentation = DBNull.Value;
			}
			else
			{
				documentation = xmlRecord.ReadString();
			}


			// Maps the exported activity id to the local manure-system record id; without a
			// mapping the import stops.
			string commandText = "SELECT local_id FROM w3A_mms_import WHERE xml_id = ?";
			cmd.CommandText = commandText;
			AddParameter(cmd, Convert.ToInt32(actvtDataIdXml));

			object dbRes = CmdExecutor.executeScalar(cmd);

			if (dbRes == null || dbRes == DBNull.Value)
			{
				throw new ArgumentNullException("Unable to find local actvtDataId id for xml actvtDataId: " + actvtDataIdXml);
			}
			int actvtDataId = Convert.ToInt32(dbRes);

			// Removes the lookup parameter so the positional ? markers of the UPDATE line up with
			// the parameters added next.
			cmd.Parameters.Clear();

			// Updates the row created by synchronisation. If no row matches the inventory,
			// country, code, activity id and gas, nothing is changed and no error is raised.
			commandText = "UPDATE " + WorksheetName + " SET ";
			commandText += "ef_value = ?, ";
			commandText += "q_nk = ?, ";
			commandText += "e_nk = ?, ";
			commandText += "documentation = ? ";
			commandText += "WHERE ";
			commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
			commandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			commandText += "ipcc_code = ? AND ";
			commandText += "actvt_data_id = " + actvtDataId + " AND ";
			commandText += "gas_id = ?";
			cmd.CommandText = commandText;

			// Parameters are positional, so they are added in the exact order of the ? markers:
			// EF, q_nk, e_nk, documentation, IPCC code, gas.
			AddParameter(cmd, efValue);
			AddParameter(cmd, adNk);
			AddParameter(cmd, emNk);
			AddParameter(cmd, documentation);
			AddParameter(cmd, ipccCode);
			AddParameter(cmd, Convert.ToInt32(gasid));

			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Adds an unnamed positional parameter; a null value is stored as DBNull.
		/// </summary>
		private static void AddParameter(DbCommand cmd, object value)
		{
			DbParameter parameter = cmd.CreateParameter();
			parameter.Value = value ?? DBNull.Value;
			cmd.Parameters.Add(parameter);
		}
		#endregion

		/// <summary>
		/// Only forgets that a code was synchronised, so the next import of it runs
		/// CheckAndUpdateWorksheetData again; no database rows are removed here.
		/// </summary>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			if (listInitializedCodes.Contains(ipccCode))
			{
				listInitializedCodes.Remove(ipccCode);
			}
		}

		#region Texts
		/// <summary>
		/// Grid headings built from the localised texts returned by getText for the given ids.
		/// </summary>
		private string LegendMMSystem
		{
			get { return getText(693); }
		}

		private string LegendLivestockCategory
		{
			get { 
				return (getText(446) + "/" + getText(566)); 
			}
		}

		private string LegendRegion
		{
			get { return getText(404); }
		}

		private string LegendEmissionFactor
		{
			// The emission-factor heading puts one text in front of a kg unit with two further
			// texts as per-unit terms, e.g. "{0} (kg {1}^-1 {2}^-1)".
			get { return String.Format("{0} (kg {1}^-1 {2}^-1)", getText(220), getText(581), getText(582)); }
		}
		#endregion
	}
}
