/*
 * Stores, edits and totals biomass-burning records whose initial and final land types are the
 * same. Each record is a worksheet_3C1 row holding area, fuel mass, combustion factor and burning
 * type, and each of its worksheet_3C1_data rows holds one gas's emission factor and notation key.
 * The grid works in three steps. InitializeIpccDataTable defines the columns and time-series
 * parameters, FillWorksheetData loads the records for the gas selected in ShrItems, and AddRow,
 * ModifyRow and DeleteRow write edits back under that same selection. Emissions are computed in
 * SQL as area × fuel mass × combustion factor × emission factor, then grouped differently for
 * totals, uncertainty rows and per-record burning data. XML export writes records in a fixed
 * element order that import reads back in that same order. Uncertainty limits are stored under the
 * literal worksheet key 'worksheet_3C1_1'.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Xml;

namespace PRILANIX
{
	/// <summary>
	/// Combines the worksheet base hooks with IBiomassBurning, so the same stored records feed the
	/// grid, the emission totals and the per-record biomass burning report.
	/// </summary>
	class ws3C1_1 : AWorksheetExt, IBiomassBurning
	{
		#region Constructors

		public ws3C1_1(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
		}
		
		#endregion
		
		#region Protected Methods
		
		/// <summary>
		/// This and the next two initialization hooks are empty, so through them a new inventory
		/// gets no seeded worksheet rows or uncertainty entries.
		/// </summary>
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
		/// Copies every source-inventory record whose initial and final land types match, together
		/// with all its gas rows, into the target inventory. Each parent row is inserted first, and
		/// its new record_id is read at once. That id is then used to copy the child rows, so the
		/// child copy must come after both steps. The country code is carried over from each source
		/// row, and the source query does not filter by country.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Two commands are used: cmd drives the reader over the source rows while cmd2 runs
			// the inserts and identity lookups inside the callback.
			DbCommand cmd = CmdFactory.getDbCommand();
			DbCommand cmd2 = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "SELECT record_id, country_code, ipcc_code, land_type_id_initial, land_type_id_final, ";
			query += "land_type_custom_id, area, burning_type_id, fuel_mass, comb_factor, documentation, a_nk ";
			query += "FROM worksheet_3C1 WHERE ";
			query += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
			// Only same-land-type records are copied, the same condition the fill, emission and
			// burning-data queries apply.
			query += "land_type_id_initial = land_type_id_final";
			cmd.CommandText = query;
			// Reassigning query inside the callback leaves cmd unchanged, because its CommandText
			// was already set from the earlier string.
			base.CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
																			query = "INSERT INTO worksheet_3C1 (inventory_id, country_code, ipcc_code, ";
																			query += "land_type_id_initial, land_type_id_final, land_type_custom_id, ";
																			query += "area, burning_type_id, fuel_mass, comb_factor, documentation, a_nk) VALUES (";
																			query += targetInventory.InventoryId.ToString() + ", ";
																			query += "'" + rd["country_code"].ToString() + "', ";
																			query += "'" + rd["ipcc_code"].ToString() + "', ";
																			query += rd["land_type_id_initial"].ToString() + ", ";
																			query += rd["land_type_id_final"].ToString() + ", ";
																			query += rd["land_type_custom_id"].ToString() + ", ";
																			// Numbers go through FormatNumberToQueryValue and
																			// documentation through FormatStringToQueryValue
																			// with "NULL" as the fallback. Codes and notation
																			// keys are placed between quotes as read.
																			query += Utilities.FormatNumberToQueryValue(rd["area"]) + ", ";
																			query += rd["burning_type_id"].ToString() + ", ";
																			query += Utilities.FormatNumberToQueryValue(rd["fuel_mass"]) + ", ";
																			query += Utilities.FormatNumberToQueryValue(rd["comb_factor"]) + ", ";
																			query += Utilities.FormatStringToQueryValue(rd["documentation"], "NULL") + ", ";
																			query += "'" + rd["a_nk"].ToString() + "')";
																			cmd2.CommandText = query;
																			base.CmdExecutor.executeNonQuery(cmd2);

																			// Fetch record_id
																			query = "SELECT @@Identity";
																			// @@Identity returns the last identity value
																			// generated on the connection, so it must run
																			// straight after the parent insert to get that
																			// record's id.
																			cmd2.CommandText = query;
																			// The direct cast requires the scalar to be a boxed
																			// Int32; any other numeric type would throw
																			// InvalidCastException.
																			int recordId = (int)base.CmdExecutor.executeScalar(cmd2);

																			// Database table: worksheet_3C1_data
																			query =  "INSERT INTO worksheet_3C1_data (record_id, gas_id, ef_value, e_nk) ";
																			// A single INSERT…SELECT copies every gas row of the
																			// source record under the new id. For example,
																			// source record 12 with four gas rows and new id 40
																			// yields four rows with record_id 40, each keeping
																			// its gas_id, ef_value and e_nk.
																			query += "SELECT " + recordId.ToString() + ", gas_id, ef_value, e_nk ";
																			query += "FROM worksheet_3C1_data WHERE ";
																			query += "record_id = " + rd["record_id"].ToString();
																			cmd2.CommandText = query;
																			base.CmdExecutor.executeNonQuery(cmd2);
																		 }
						    );
		}
				
		/// <summary>
		/// Rebuilds the grid table schema and both parameter lists from scratch. Clearing first
		/// means repeated calls do not duplicate columns or parameters. RowIdentifier.Parameters
		/// describe the columns that identify a row: both land types, the custom land type and the
		/// burning type. Parameters holds the editable time-series values in a fixed order that
		/// later index lookups depend on.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			// Data grid columns
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			DataColumn dc = null;
			
			ipccDataTable.TableName = "worksheet_3C1";
			// A new row identifier is created for the table name just set, replacing whatever the
			// worksheet held before.
			this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			this.Parameters.Clear();
			
			dc = new DataColumn("record_id", System.Type.GetType("System.Int32"));
			dc.AllowDBNull = true;
			ipccDataTable.Columns.Add(dc);
			
			dc = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
			dc.AllowDBNull = false;
			ipccDataTable.Columns.Add(dc);
			// The Expression is a correlated subquery that turns the stored land type id into its
			// cl_land_type type_name, naming the outer table through TableName. With TableName
			// "worksheet_3C1" it reads "… WHERE lt.ID = worksheet_3C1.land_type_id_initial)", so
			// TableName must equal the SQL table.
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dc.Table.TableName, "ilt", this.InitLandUse, "land_type_id_initial") { Expression="(SELECT type_name FROM cl_land_type lt WHERE lt.ID = " + ipccDataTable.TableName + ".land_type_id_initial)" });

			dc = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
			dc.AllowDBNull = false;
			ipccDataTable.Columns.Add(dc);
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dc.Table.TableName, "flt", this.FinalLandUse, "land_type_id_final") { Expression = "(SELECT type_name FROM cl_land_type lt WHERE lt.ID = " + ipccDataTable.TableName + ".land_type_id_final)" });
			
			dc = new DataColumn("CustomLandType", System.Type.GetType("PRILANIX.ICustomLandType"));
			dc.AllowDBNull = false;
			ipccDataTable.Columns.Add(dc);
			// The custom land type gets an empty-string Expression and no cell merging. Its
			// display text is set per record in OnNewRowIdentifierCell instead.
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dc.Table.TableName, "clt", this.SubcategoriesForReportingYear, "land_type_custom_id") { Expression="''", AllowCellMerging=false });
			
			// area_max has no parameter: it only carries the available area that FillWorksheetData
			// sums from afolu_area_entry, or 0 when there is none.
			dc = new DataColumn("area_max", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("area", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);
			// Parameters[0] is the area, bound to its grid column and using the shared
			// activity-data notation key column a_nk.
			Parameters.Add(new TimeseriesParameter<double?, int>(dc, this.Area, ParameterType.ActivityData, "a_nk"));
			
			dc = new DataColumn("burning_type_id", System.Type.GetType("System.Int32"));
			dc.AllowDBNull = false;
			// A default of 1 gives a new grid row a burning type before one is picked;
			// GetBurningTypeFromId maps 1 to ControlledBiomass.
			dc.DefaultValue = 1;
			ipccDataTable.Columns.Add(dc);
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_3C1", "burning_type", this.BurningType, "burning_type_id") { Expression = "(SELECT bt.burning_type FROM cl_biomass_burning_type bt WHERE bt.ID = " + ipccDataTable.TableName + ".burning_type_id)" });
			
			dc = new DataColumn("fuel_mass", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);
			// Parameters[1] is the fuel mass, also keyed to the a_nk notation column.
			Parameters.Add(new TimeseriesParameter<double?, int>(dc, this.FuelMass, ParameterType.ActivityData, "a_nk"));
			
			dc = new DataColumn("comb_factor", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);
			Parameters.Add(new TimeseriesParameter<double?, int>(dc, this.CombFactor, ParameterType.Other));  // it would be ActivityData, but it's the same as AD NK
			// These indexes count Add calls since the Clear above: area 0, fuel mass 1, combustion
			// factor 2, then the four emission factors 3 to 6. Inserting or reordering an Add
			// shifts what each index points at. Here the combustion factor is given the area
			// parameter as its parent.
			Parameters[2].ParentParameter = Parameters[0];
			
			dc = new DataColumn("ef_value", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);
			// All four emission-factor parameters map the same worksheet_3C1_data.ef_value column.
			// They differ only by the fixed gas_id key attached next and by the gas prefix in the
			// label, so the "CH4" parameter reads and writes the rows with gas_id 2.
			Parameters.Add(new TimeseriesParameter<double?,int>("worksheet_3C1_data", "ef_value", "CH4 " + this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
			Parameters[3].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)2)));
			Parameters[3].ParentParameter = Parameters[0];
			
			// Same pattern with gas_id 3 under the "N2O" label, again parented to the area
			// parameter.
			Parameters.Add(new TimeseriesParameter<double?,int>("worksheet_3C1_data", "ef_value", "N2O " + this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
			Parameters[4].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)3)));
			Parameters[4].ParentParameter = Parameters[0];
			
			// Same pattern with gas_id 70 for the "NO+NO2" label, and gas_id 71 below for "CO".
			Parameters.Add(new TimeseriesParameter<double?,int>("worksheet_3C1_data", "ef_value", "NO+NO2 " + this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
			Parameters[5].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)70)));
			Parameters[5].ParentParameter = Parameters[0];
			
			Parameters.Add(new TimeseriesParameter<double?,int>("worksheet_3C1_data", "ef_value", "CO " + this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
			Parameters[6].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)71)));
			Parameters[6].ParentParameter = Parameters[0];
			
			dc = new DataColumn("documentation", System.Type.GetType("System.String"));
			// Documentation may be null; the save methods then write SQL NULL through
			// FormatStringToQueryValue's fallback.
			dc.AllowDBNull = true;
			ipccDataTable.Columns.Add(dc);
			
			// Add hidden "a_nk" column to datatable
			dc = new DataColumn("a_nk", System.Type.GetType("System.String"));
			// Defaulting the hidden notation key columns to "" means a new row carries an empty
			// key string, which the save methods quote into '' in SQL.
			dc.DefaultValue = "";
			ipccDataTable.Columns.Add(dc);
			
			// Add hidden "e_nk" column to datatable
			dc = new DataColumn("e_nk", System.Type.GetType("System.String"));
			dc.DefaultValue = "";
			ipccDataTable.Columns.Add(dc);
		}
		
		/// <summary>
		/// Reloads the grid rows for the selected inventory, IPCC category, country and gas, with
		/// one DataRow per query result row. Rows are added land type by land type in the order of
		/// ltFinalList.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = "";
			
			ipccDataTable.Clear();
			try
			{
				// Initialize cursors
				List<LandType> ltFinalList = new List<LandType>();
				// A final land type id of -1 marks the overall category, which loads Wetlands,
				// Settlements and OtherLand in that order. Otherwise only the category's own land
				// type is loaded. OnBeforeNewRowIdentifierRow accepts the same three types for the
				// overall case.
				if (ShrItems.IpccCategory.LandTypeIdFinal == -1)  // Overall
				{
					ltFinalList.Add(Managers.MngLandType.GetItem((int)LandTypeId.Wetlands));
					ltFinalList.Add(Managers.MngLandType.GetItem((int)LandTypeId.Settlements));
					ltFinalList.Add(Managers.MngLandType.GetItem((int)LandTypeId.OtherLand));
				}
				else
				{
					ltFinalList.Add(Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal));
				}
				foreach (LandType ltFinal in ltFinalList)
				{
					query = "SELECT a.record_id, a.land_type_custom_id, a.area, ";
					query += "a.burning_type_id, a.fuel_mass, a.comb_factor, ";
					query += "c.ef_value, a.documentation, a.a_nk, c.e_nk, SUM(b.area) as area_max ";
					// The LEFT JOIN keeps records that have no matching area entry, whose area_max
					// is then NULL. It matches the inventory year, country, both land types and
					// the custom land type, and SUM adds all matching entries: entries of 40 and
					// 60 ha give area_max 100.
					query += "FROM (worksheet_3C1 a LEFT JOIN afolu_area_entry b ON (";
					query += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
					query += "b.country_code = a.country_code AND ";
					query += "b.land_type_id_initial = a.land_type_id_initial AND ";
					query += "b.land_type_id_final = a.land_type_id_final AND ";
					query += "b.land_type_custom_id_final = a.land_type_custom_id)) ";
					// The INNER JOIN with the gas filter yields one row per record for the
					// selected gas. A record that has no data row for that gas is not loaded at
					// all.
					query += "INNER JOIN worksheet_3C1_data c ON (c.record_id = a.record_id) ";
					query += "WHERE ";
					query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
					query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
					query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
					query += "c.gas_id = " + ShrItems.Gas.Id.ToString() + " AND ";
					query += "a.land_type_id_initial = a.land_type_id_final AND ";
					query += "a.land_type_id_final = " + ltFinal.Id.ToString() + " ";
					// GROUP BY lists every non-aggregated column so that SUM(b.area) can sit
					// beside them. Several matching area entries therefore collapse into one row
					// per record.
					query += "GROUP BY a.record_id, a.land_type_custom_id, a.area, a.burning_type_id, ";
					query += "a.fuel_mass, a.comb_factor, c.ef_value, a.documentation, a.a_nk, c.e_nk";
					cmd.CommandText = query;
					CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
																			// record_id 	LandTypeInit 	LandTypeFinal 	CustomLandType 	area 	burning_type_id 	fuel_mass 	comb_factor 	ef_value 	documentation
																			DataRow dr = ipccDataTable.NewRow();
																			dr["record_id"] = rd["record_id"];
																			// One land type object fills both land type cells,
																			// which holds only because the query requires equal
																			// initial and final land types.
																			dr["LandTypeInit"] = ltFinal;       // 3C1 processed only if laind_type_id_initial == land_type_id_final
																			dr["LandTypeFinal"] = ltFinal;
																			// The custom land type is resolved through the final
																			// land type. The cast needs land_type_custom_id to
																			// be a non-null Int32.
																			dr["CustomLandType"] = ltFinal.GetCustomLandType((int)rd["land_type_custom_id"]);
																			dr["area"] = rd["area"];
																			dr["burning_type_id"] = rd["burning_type_id"];
																			dr["fuel_mass"] = rd["fuel_mass"];
																			dr["comb_factor"] = rd["comb_factor"];
																			dr["ef_value"] = rd["ef_value"];
																			// A NULL sum, meaning no matching area entries, is
																			// stored as 0 so the column always holds a number.
																			dr["area_max"] = rd["area_max"] == DBNull.Value ? 0 :  rd["area_max"];
																			dr["documentation"] = rd["documentation"];
																			dr["a_nk"] = rd["a_nk"];
																			dr["e_nk"] = rd["e_nk"];
																			ipccDataTable.Rows.Add(dr);
																		  }
							    );
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Inserts a new grid row as a parent record plus one child row per gas, then writes the
		/// grid's emission factor into the child row of the selected gas. The identity read after
		/// the parent insert is written back into row["record_id"], which later ModifyRow and
		/// DeleteRow calls use to address the record.
		/// </summary>
		protected override void AddRow(DataRow row)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;
			
			// The as-cast gives null both when the cell is empty and when it holds something other
			// than ICustomLandType; in either case nothing is written.
			ICustomLandType clt = row["CustomLandType"] as ICustomLandType;
			if (clt == null)
			{
				return;  // this row will be saved with the others, when the main land use is selected
			}
			
			#region Database table: worksheet_3C1
			query =  "INSERT INTO worksheet_3C1 (inventory_id, ipcc_code, country_code, ";
			query += "land_type_id_initial, land_type_id_final, land_type_custom_id, ";
			query += "area, burning_type_id, fuel_mass, comb_factor, documentation, a_nk) VALUES (";
			query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
			query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
			query += "'" + ShrItems.Country.Code + "', ";
			// Both land type columns take the custom land type's own land type id, keeping the
			// initial-equals-final condition that every query here filters on.
			query += clt.LandTypeCommonData.LandType.Id.ToString() + ", ";
			query += clt.LandTypeCommonData.LandType.Id.ToString() + ", ";
			query += clt.Id.ToString() + ", ";
			query += Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
			query += row["burning_type_id"].ToString() + ", ";
			query += Utilities.FormatNumberToQueryValue(row["fuel_mass"]) + ", ";
			query += Utilities.FormatNumberToQueryValue(row["comb_factor"]) + ", ";
			query += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
			query += "'" + row["a_nk"].ToString() + "')";
			command.CommandText = query;
			CmdExecutor.executeNonQuery(command);

			// Fetch record_id
			query = "SELECT @@IDENTITY";
			command.CommandText = query;
			// The cast requires the identity scalar to be a boxed Int32. Storing it in the row
			// links the grid row to the new record.
			row["record_id"] = (int)CmdExecutor.executeScalar(command);
			#endregion
			
			#region Database table: worksheet_3C1_data
			// For each gas the gas manager yields under the "IpccCodeWS" index for this IPCC code
			// and worksheet name, a placeholder child row is inserted with a NULL factor and an
			// empty key. This lets later gas-specific UPDATEs and the fill query's INNER JOIN find
			// a row for every listed gas.
			Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) {
							 									query =  "INSERT INTO worksheet_3C1_data (record_id, gas_id, ef_value, e_nk) VALUES (";
					 											query += row["record_id"].ToString() + ", ";
					 											query += gas.Id.ToString() + ", ";
					 											query += "NULL, '')";
					 											command.CommandText = query;
					 											CmdExecutor.executeNonQuery(command);
					 								}, new IpccWsIndex(ShrItems.IpccCategory.IpccCode, this.WorksheetName));
			
			// Only the selected gas's placeholder gets the grid's factor and key. If that gas was
			// not among the looped gases, this UPDATE matches no row.
			query =  "UPDATE worksheet_3C1_data SET ";
			query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
			query += "e_nk = '" + row["e_nk"].ToString() + "' ";
			query += "WHERE ";
			query += "record_id = " + row["record_id"].ToString() + " AND ";
			query += "gas_id = " + ShrItems.Gas.Id.ToString();
			command.CommandText = query;
			CmdExecutor.executeNonQuery(command);
			#endregion
		}
		
		/// <summary>
		/// Overwrites the editable parent fields and the selected gas's emission factor for an
		/// existing record; land types and custom land type stay as stored. row["record_id"] must
		/// hold the id set by AddRow or loaded by FillWorksheetData.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			string query = "";
			DbCommand command = CmdFactory.getDbCommand();
			
			#region Database table: worksheet_3C1
			query =  "UPDATE worksheet_3C1 SET ";
			query += "area = " + Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
			query += "burning_type_id = " + row["burning_type_id"].ToString() + ", ";
			query += "fuel_mass = " + Utilities.FormatNumberToQueryValue(row["fuel_mass"]) + ", ";
			query += "comb_factor = " + Utilities.FormatNumberToQueryValue(row["comb_factor"]) + ", ";
			query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
			query += "a_nk = '" + row["a_nk"].ToString() + "' ";
			query += "WHERE record_id = " + row["record_id"].ToString();
			command.CommandText = query;
			CmdExecutor.executeNonQuery(command);
			#endregion
			
			#region Database table: worksheet_3C1_data
			// Only the child row of the selected gas changes; the factors stored for other gases
			// are left as they are.
			query =  "UPDATE worksheet_3C1_data SET ";
			query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
			query += "e_nk = '" + row["e_nk"].ToString() + "' ";
			query += "WHERE ";
			query += "record_id = " + row["record_id"].ToString() + " AND ";
			query += "gas_id = " + ShrItems.Gas.Id.ToString();
			command.CommandText = query;
			CmdExecutor.executeNonQuery(command);
			#endregion
		}
		
		/// <summary>
		/// Deletes the parent record addressed by the row's id; no worksheet_3C1_data statement is
		/// issued here.
		/// </summary>
		protected override void DeleteRow(DataRow row)
		{
			string query = "";
			DbCommand command = CmdFactory.getDbCommand();
			
			#region Database table: worksheet_3C1
			query =  "DELETE FROM worksheet_3C1 ";
			// A deleted DataRow's current values cannot be read, so the id is taken from its
			// Original version.
			query += "WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
			command.CommandText = query;
			CmdExecutor.executeNonQuery(command);
			#endregion
		}
		
		/// <summary>
		/// Defines a read-only table of gas id, category, default emission factor and remark for
		/// showing reference factors.
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			// Data grid columns
			efTable.Clear();
			efTable.Columns.Clear();

			DataColumn dc = null;

			dc = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
			dc.ReadOnly = true;
			efTable.Columns.Add(dc);

			dc = new DataColumn("category", System.Type.GetType("System.String"));
			dc.Caption = "Category";
			dc.ReadOnly = true;
			efTable.Columns.Add(dc);
			
			dc = new DataColumn("ef_value", System.Type.GetType("System.Double"));
			dc.Caption = "Emission Factor";
			dc.ReadOnly = true;
			efTable.Columns.Add(dc);

			dc = new DataColumn("remark", System.Type.GetType("System.String"));
			dc.Caption = "Remark";
			dc.ReadOnly = true;
			efTable.Columns.Add(dc);
		}
		
		/// <summary>
		/// Fills the reference table with every default_ef_3C1 row in id order, copying the value
		/// column into ef_value; each call clears earlier rows first.
		/// </summary>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query;

			try
			{
				efTable.Clear();
				query = "SELECT a.gas_id, a.category, a.value, a.remark ";
				query += "FROM default_ef_3C1 a ";
				query += "ORDER BY a.id";
			
				cmd.CommandText = query;
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
																		  DataRow dr = efTable.NewRow();
																		  dr["gas_id"] = rd["gas_id"];
																		  dr["category"] = rd["category"];
																		  dr["ef_value"] = rd["value"];
																		  dr["remark"] = rd["remark"];
																		  efTable.Rows.Add(dr);
																		 }
							    );
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Builds a lookup table of fuel mass values from cl_table_2_4 in ID order. Land type and
		/// climate domain ids stay writable while the descriptive and numeric columns are
		/// read-only. The spread column here is named "se".
		/// </summary>
		public DataTable GetFuelMassTable()
		{
			DataTable dt = new DataTable();
			DataColumn dc = new DataColumn("LandTypeId", System.Type.GetType("System.Int32"));
			dt.Columns.Add(dc);
			dc = new DataColumn("ClimateDomainId", System.Type.GetType("System.Int32"));
			dt.Columns.Add(dc);
			dc = new DataColumn("vegetation", System.Type.GetType("System.String"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			dc = new DataColumn("subcategory", System.Type.GetType("System.String"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			dc = new DataColumn("mean", System.Type.GetType("System.Double"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			dc = new DataColumn("se", System.Type.GetType("System.Double"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			dc = new DataColumn("references", System.Type.GetType("System.String"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			
			query = "SELECT land_type_id, climate_domain_id, vegetation, subcategory, mean, se, references ";
			query += "FROM cl_table_2_4 ";
			query += "ORDER BY ID";
			cmd.CommandText = query;
			
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
							 													DataRow dr = dt.NewRow();
					 															dr["LandTypeId"] = rd["land_type_id"];
					 															dr["ClimateDomainId"] = rd["climate_domain_id"];
					 															dr["vegetation"] = rd["vegetation"];
					 															dr["subcategory"] = rd["subcategory"];
					 															dr["mean"] = rd["mean"];
					 															dr["se"] = rd["se"];
					 															dr["references"] = rd["references"];
					 															dt.Rows.Add(dr);
					 								}
						    );
			return dt;
		}
		
		/// <summary>
		/// Same shape as GetFuelMassTable but read from cl_table_2_6, with the spread column named
		/// "sd" instead of "se".
		/// </summary>
		public DataTable GetCombustionFactorTable()
		{
			DataTable dt = new DataTable();
			DataColumn dc = new DataColumn("LandTypeId", System.Type.GetType("System.Int32"));
			dt.Columns.Add(dc);
			dc = new DataColumn("ClimateDomainId", System.Type.GetType("System.Int32"));
			dt.Columns.Add(dc);
			dc = new DataColumn("vegetation", System.Type.GetType("System.String"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			dc = new DataColumn("subcategory", System.Type.GetType("System.String"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			dc = new DataColumn("mean", System.Type.GetType("System.Double"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			dc = new DataColumn("sd", System.Type.GetType("System.Double"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			dc = new DataColumn("references", System.Type.GetType("System.String"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			
			query = "SELECT land_type_id, climate_domain_id, vegetation, subcategory, mean, sd, references ";
			query += "FROM cl_table_2_6 ";
			query += "ORDER BY ID";
			cmd.CommandText = query;
			
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
							 													DataRow dr = dt.NewRow();
					 															dr["LandTypeId"] = rd["land_type_id"];
					 															dr["ClimateDomainId"] = rd["climate_domain_id"];
					 															dr["vegetation"] = rd["vegetation"];
					 															dr["subcategory"] = rd["subcategory"];
					 															dr["mean"] = rd["mean"];
					 															dr["sd"] = rd["sd"];
					 															dr["references"] = rd["references"];
					 															dt.Rows.Add(dr);
					 								}
						    );
			return dt;
		}
		
		/// <summary>
		/// Lists burning types in ID order that either have no IPCC code or carry the current
		/// category's code; ids surface as burning_type_id to match the grid column.
		/// </summary>
		public DataTable GetBurningTypeTable()
		{
			DataTable dt = new DataTable();
			DataColumn dc = new DataColumn("burning_type_id", System.Type.GetType("System.Int32"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			dc = new DataColumn("burning_type", System.Type.GetType("System.String"));
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
			
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			
			query = "SELECT ID, burning_type ";
			query += "FROM cl_biomass_burning_type ";
			query += "WHERE ipcc_code IS NULL OR ipcc_code='" + ShrItems.IpccCategory.IpccCode + "' ";
			query += "ORDER BY ID";
			cmd.CommandText = query;
			
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
							 													DataRow dr = dt.NewRow();
					 															dr["burning_type_id"] = rd["ID"];
					 															dr["burning_type"] = rd["burning_type"];
					 															dt.Rows.Add(dr);
					 								}
						    );
			return dt;
		}
		
		/// <summary>
		/// Totals one gas's emissions for a year over the given IPCC codes and the current country.
		/// The year is matched through the inventory table, and the gas must be tied to this
		/// worksheet name in ipcc_gas_ass.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = "";
			Emission em = null;
			
			try
			{
				// Each record contributes area × fuel mass × combustion factor × factor. For
				// example, 100 ha × 10 t/ha × 0.5 × 6 gives 3000 in the unit given by em_unit_id.
				// A record with any NULL factor adds nothing to the sum.
				query = "SELECT SUM(a.area * a.fuel_mass * a.comb_factor * d.ef_value) as emissions, ";
				query += "c.em_unit_id, d.e_nk AS e_nk ";
				query += "FROM worksheet_3C1 a, inventory b, ipcc_gas_ass c, worksheet_3C1_data d ";
				query += "WHERE ";
				query += "a.inventory_id = b.inventory_id AND ";
				query += "a.ipcc_code = c.ipcc_code AND ";
				query += "c.gas_id = d.gas_id AND ";
				query += "d.record_id = a.record_id AND ";
				query += "d.gas_id = " + gasId.ToString() + " AND ";
				query += "c.worksheet = '" + this.WorksheetName + "' AND ";
				query += "b.[year] = " + inventoryYear.ToString() + " AND ";
				query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
				query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
				query += "a.land_type_id_initial = a.land_type_id_final ";
				// Grouping by unit and notation key can return several rows. For example, records
				// with different e_nk values come back separately and are combined into em.
				query += "GROUP BY c.em_unit_id, d.e_nk";
				cmd.CommandText = query;
				
				em = null;
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
					 															// em starts null and each result row is added to it
					 															// with Emission's + operator.
					 															em += new Emission(gasId, rd);
					 													});
				// When no rows match, a zero emission in "Gg" for the requested gas is returned.
				return em == null ? new Emission(gasId, 0, "Gg") : em;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			// For this worksheet, individual activity values are not needed or passed to a Report.
			return null;
		}
		
		/// <summary>
		/// Reads the activity-data uncertainty limits for the country, inventory and IPCC code. If
		/// no row exists, adLimits keeps its previous values; if several exist, the last one read
		/// wins.
		/// </summary>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			
			query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3C1_1'";
			cmd.CommandText = query;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord data) {
			                                               				// The direct casts require non-null double columns;
			                                               				// a NULL limit would throw.
			                                               				adLimits.LowerLimit = (double)data["ad_u_lower"];
			                                               				adLimits.UpperLimit = (double)data["ad_u_upper"];
			                                               			 });
		}
		
		/// <summary>
		/// Like FillAdUncertainties but keyed also by gas, so each gas keeps its own
		/// emission-factor limits.
		/// </summary>
		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			
			query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3C1_1' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();
			cmd.CommandText = query;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord data) {
			                                               				efLimits.LowerLimit = (double)data["ef_u_lower"];
			                                               				efLimits.UpperLimit = (double)data["ef_u_upper"];
			                                               			});
		}
		
		/// <summary>
		/// Updates the stored limits first and inserts a row only when the update touched none.
		/// This keeps one row per country, inventory, IPCC code and worksheet key. The inventory
		/// comes from ShrItems.CurrentInventory, not from param.
		/// </summary>
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			
			query = "UPDATE uncertainty_ad_ext SET ";
			query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
			query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3C1_1'";
			cmd.CommandText = query;
			if (CmdExecutor.executeNonQuery(cmd) == 0)
			{
				query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3C1_1', ";
				query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
				query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
				cmd.CommandText = query;
				CmdExecutor.executeNonQuery(cmd);	
			}
		}

		/// <summary>
		/// Same update-then-insert pattern as SaveAdUncertainties, with gas_id added to both the
		/// match and the inserted row.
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
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3C1_1' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();
			cmd.CommandText = query;
			if (CmdExecutor.executeNonQuery(cmd) == 0)
			{
				query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3C1_1', ";
				query += param.Gas.Id.ToString() + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
				cmd.CommandText = query;
				CmdExecutor.executeNonQuery(cmd);
			}
		}
		
		#region xml import/export
		
		/// <summary>
		/// Exports every record of the current inventory, country and given IPCC code, whatever its
		/// land types. Each record becomes a record element wrapping a worksheet3C11 element with
		/// fixed child order: countryCode, ipccCode, ltIdInit, ltIdFinal, cltIdFinal, area,
		/// burningTypeId, fuelMass, combFactor, adNotationKey, documentation, then one data element
		/// per gas. SaveXmlRecord reads them in exactly this order.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			DbCommand cmd2 = CmdFactory.getDbCommand();
			// Null values are written as empty elements flagged nil="true" in the XML Schema
			// instance namespace, so import can tell NULL apart from an empty string.
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			string query = "";
			XmlElement xmlRecordElement;
			
			// ++ worksheet_3C1 ++
			XmlElement xmlElement, xmlDataElement, xmlGasElement;
			// -- worksheet_3C1 --
			
			// ++ worksheet_3C1 ++
			query = "SELECT record_id, land_type_id_initial, land_type_id_final, land_type_custom_id, area, ";
			query += "burning_type_id, fuel_mass, comb_factor, documentation, a_nk ";
			query += "FROM worksheet_3C1 WHERE ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "ipcc_code = '" + ipccCode + "'";
			cmd.CommandText = query;
			
			CmdExecutor.executeReader(
				cmd,
				delegate(IDataRecord rd)
					{
						xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
							
						#region ++ worksheet ++
						xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3C11");
						
						// Country code
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
						// The country code comes from the current selection; the query already
						// limits rows to that country.
						xmlDataElement.InnerText = ShrItems.Country.Code;
						xmlElement.AppendChild(xmlDataElement);
						
						// Ipcc code
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
						xmlDataElement.InnerText = ipccCode;
						xmlElement.AppendChild(xmlDataElement);
						
						// Initial Land Type
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltIdInit");
						xmlDataElement.InnerText = rd["land_type_id_initial"].ToString();
						xmlElement.AppendChild(xmlDataElement);

						// Final Land Type
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltIdFinal");
						xmlDataElement.InnerText = rd["land_type_id_final"].ToString();
						xmlElement.AppendChild(xmlDataElement);

						// Custom Land Type
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
						xmlDataElement.InnerText = rd["land_type_custom_id"].ToString();
						xmlElement.AppendChild(xmlDataElement);

						// Area (kha)
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("area");
						if (rd["area"] != DBNull.Value)
						{
							xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["area"]);
						}
						else
						{
							xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
						}
						xmlElement.AppendChild(xmlDataElement);

						// Biomass burning type id
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("burningTypeId");
						xmlDataElement.InnerText = rd["burning_type_id"].ToString();
						xmlElement.AppendChild(xmlDataElement);

						// Fuel mass
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fuelMass");
						if (rd["fuel_mass"] != DBNull.Value)
						{
							xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["fuel_mass"]);
						}
						else
						{
							xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
						}
						xmlElement.AppendChild(xmlDataElement);

						// Combustion factor
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("combFactor");
						if (rd["comb_factor"] != DBNull.Value)
						{
							xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["comb_factor"]);
						}
						else
						{
							xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
						}
						xmlElement.AppendChild(xmlDataElement);

						// Activity data notation
						xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
						xmlDataElement.InnerText = rd["a_nk"].ToString();
						xmlElement.AppendChild(xmlDataElement);

						// Documentation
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

						// ++ worksheet_3C1_data ++
						query = "SELECT gas_id, ef_value, e_nk FROM worksheet_3C1_data WHERE record_id = " + rd["record_id"].ToString();
						cmd2.CommandText = query;
						CmdExecutor.executeReader(cmd2, delegate(IDataRecord rd2) {
						                                                           		// Worksheet
						                                                           		xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("data");

						                                                           		// Gas Id
						                                                           		xmlGasElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
						                                                           		xmlGasElement.InnerText = rd2["gas_id"].ToString();
						                                                           		xmlDataElement.AppendChild(xmlGasElement);
						                                                           		
						                                                           		// Emission factor
						                                                           		xmlGasElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
						                                                           		if (rd2["ef_value"] != DBNull.Value)
						                                                           		{
						                                                           			xmlGasElement.InnerText = Utilities.ToCultureInvariantString(rd2["ef_value"]);
						                                                           		}
						                                                           		else
						                                                           		{
						                                                           			xmlGasElement.SetAttribute("nil", schemaInstanceURI, "true");
						                                                           		}
						                                                           		xmlDataElement.AppendChild(xmlGasElement);
						                                                           		
						                                                           		// Emission notation key
						                                                           		xmlGasElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
						                                                           		xmlGasElement.InnerText = rd2["e_nk"].ToString();
						                                                           		xmlDataElement.AppendChild(xmlGasElement);
						                                                           		
						                                                           		xmlElement.AppendChild(xmlDataElement);
						                                                           	});
						// -- worksheet_3C1_data --

						// --worksheet--
						#endregion

						xmlRecordElement.AppendChild(xmlElement);
						xmlRootElement.AppendChild(xmlRecordElement);
					}
				);
			// -- worksheet_3C1 --
		}
		
		/// <summary>
		/// Reads one exported record and inserts it into the current inventory. ReadToFollowing
		/// only moves forward, so elements must come in the order FillXmlWorksheetData writes them;
		/// a missing element makes later reads start further on. A record whose IPCC code is not in
		/// ipccList returns before the handler is called and inserts nothing.
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query;
			string countryCode;
			string ipccCode;
			string landTypeIdInit;
			string landTypeIdFinal;
			string customLtIdFinal;
			string areaSql;
			string burningTypeId;
			string fuelMassSql;
			string combFactorSql;
			string adNk;
			string documentationSql;
			string gasId;
			string efSql;
			string emNk;
			
			xmlRecord.ReadToFollowing("countryCode");
			// Doubling apostrophes keeps text inside its SQL literal, so a'b is stored as a''b and
			// read back as a'b.
			countryCode = xmlRecord.ReadString().Replace("'", "''");
			xmlRecord.ReadToFollowing("ipccCode");
			ipccCode = xmlRecord.ReadString();
			if (!ipccList.Contains(ipccCode))
			{
				return;
			}
			// Call the handler with this ipcc code, so that the appropriate category/subcategory
			// can be associated with the record in the active inventory
			handleIpccCode(ipccCode);
			xmlRecord.ReadToFollowing("ltIdInit");
			// Land type ids pass through ToSqlInteger, so only text that parses as an integer
			// reaches the SQL; anything else throws.
			landTypeIdInit = ToSqlInteger(xmlRecord.ReadString());
			xmlRecord.ReadToFollowing("ltIdFinal");
			landTypeIdFinal = ToSqlInteger(xmlRecord.ReadString());
			xmlRecord.ReadToFollowing("cltIdFinal");
			customLtIdFinal = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("area");
			// GetAttribute matches the qualified name, so the nil flag is recognised only when
			// written with the xsi prefix.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				areaSql = "NULL";
			}
			else
			{
				areaSql = ToSqlNumber(xmlRecord.ReadString());
			}
			xmlRecord.ReadToFollowing("burningTypeId");
			burningTypeId = ToSqlInteger(xmlRecord.ReadString());
			xmlRecord.ReadToFollowing("fuelMass");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				fuelMassSql = "NULL";
			}
			else
			{
				fuelMassSql = ToSqlNumber(xmlRecord.ReadString());
			}
			xmlRecord.ReadToFollowing("combFactor");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				combFactorSql = "NULL";
			}
			else
			{
				combFactorSql = ToSqlNumber(xmlRecord.ReadString());
			}
			xmlRecord.ReadToFollowing("adNotationKey");
			// The notation key is always quoted, so an empty element is stored as '' rather than
			// NULL.
			adNk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			
			xmlRecord.ReadToFollowing("documentation");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				documentationSql = "NULL";
			}
			else
			{
				documentationSql = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			}
			
			// Only save infomation if the land use combination is valid
			if (LandType.LandTypeImportIds[Convert.ToInt32(landTypeIdFinal)].ContainsKey(Convert.ToInt32(customLtIdFinal)))
			{
				// Database table: worksheet_3C1
				query = "INSERT INTO worksheet_3C1 (inventory_id, country_code, ipcc_code, land_type_id_initial, land_type_id_final, ";
				query += "land_type_custom_id, area, burning_type_id, fuel_mass, comb_factor,  a_nk, ";
				query += "documentation) VALUES (";
				query += ShrItems.CurrentInventory.InventoryId + ", '";
				query += countryCode + "', '";
				query += ipccCode + "', ";
				query += landTypeIdInit + ", ";
				query += landTypeIdFinal + ", ";
				query += LandType.LandTypeImportIds[Convert.ToInt32(landTypeIdFinal)][Convert.ToInt32(customLtIdFinal)] + ", ";
				query += areaSql + ", ";
				query += burningTypeId + ", ";
				query += fuelMassSql + ", ";
				query += combFactorSql + ", ";
				query += adNk + ", ";
				query += documentationSql + ")";
				cmd.CommandText = query;
				CmdExecutor.executeNonQuery(cmd);
				
				// Fetch record_id
				query = "SELECT @@IDENTITY FROM worksheet_3C1";
				cmd.CommandText = query;
				int recordId = (int)CmdExecutor.executeScalar(cmd);
				
				// Insert the rest of the data using the new record_id
				while(xmlRecord.ReadToFollowing("data"))
				{
					// gas_id
					xmlRecord.ReadToFollowing("gasId");
					gasId = ToSqlInteger(xmlRecord.ReadString());
					
					xmlRecord.ReadToFollowing("efValue");
					if (xmlRecord.GetAttribute("xsi:nil") == "true")
					{
						efSql = "NULL";
					}
					else
					{
						efSql = ToSqlNumber(xmlRecord.ReadString());
					}
					
					xmlRecord.ReadToFollowing("emNotationKey");
					emNk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
					
					// Database table: worksheet_3C1_data
					query =  "INSERT INTO worksheet_3C1_data (record_id, gas_id, ef_value, e_nk) VALUES (";
					query += recordId + ", ";
					query += gasId + ", ";
					query += efSql + ", ";
					query += emNk + ")";
					cmd.CommandText = query;
					CmdExecutor.executeNonQuery(cmd);
				}
			}
		}
		
		/// <summary>
		/// Parses with NumberStyles.Integer, which allows surrounding white space and a leading
		/// sign, and re-formats invariantly. " +42 " becomes "42"; non-integer text throws
		/// FormatException and values beyond Int32 throw OverflowException.
		/// </summary>
		private static string ToSqlInteger(string value)
		{
			return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
		}
		
		/// <summary>
		/// NumberStyles.Float accepts a decimal point and an exponent but no thousands separator.
		/// "R" formatting gives text that parses back to the same double: "2.5E3" becomes "2500",
		/// while "1,5" throws FormatException.
		/// </summary>
		private static string ToSqlNumber(string value)
		{
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
		}
		
		/// <summary>
		/// Removes the parent records of one inventory and IPCC code for the country in
		/// LandType.LandTypeImportCountryCode, not the currently selected country.
		/// </summary>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			
			#region Database table: worksheet_3C1
			query =  "DELETE FROM worksheet_3C1 WHERE ";
			query += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
			query += "inventory_id = " + inventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + ipccCode + "'";
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
			#endregion
		}
		
		#endregion
		
		#endregion
		
		#region UA
		
		/// <summary>
		/// Adds this worksheet's emissions, converted to Gg, into the gas columns of an
		/// uncertainty-analysis row. Sums are grouped by gas, IPCC code, land types and burning
		/// type. Each group is then kept or dropped according to the 1996 category code in
		/// ipccAggList.IpccCode96.
		/// </summary>
		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = "";
			
			// Emissions
			query =  "SELECT SUM(a.area * a.fuel_mass * a.comb_factor * d.ef_value) as emissions, ";
			query += "c.em_unit_id, d.gas_id, a.ipcc_code, a.land_type_id_initial, a.land_type_id_final, a.burning_type_id ";
			query += "FROM worksheet_3C1 a, inventory b, ipcc_gas_ass c, worksheet_3C1_data d ";
			query += "WHERE ";
			query += "a.inventory_id = b.inventory_id AND ";
			query += "a.ipcc_code = c.ipcc_code AND ";
			query += "c.gas_id = d.gas_id AND ";
			query += "d.record_id = a.record_id AND ";
			query += "c.worksheet = '" + this.WorksheetName + "' AND ";
			query += "b.[year] = " + year.ToString() + " AND ";
			query += "a.ipcc_code IN (" + ipccAggList.Query + ") AND ";
			query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "a.land_type_id_initial = a.land_type_id_final ";
			query += "GROUP BY c.em_unit_id, d.gas_id, a.ipcc_code, a.land_type_id_initial, a.land_type_id_final, a.burning_type_id";
			cmd.CommandText = query;
			string rowKey = "";
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
																		// A group yields NULL only when every record in it
																		// has a missing factor; such groups are skipped.
																		if (rd["emissions"] == DBNull.Value)
																		{
																			return;
																		}
																		
					 													// Emissions
					 													Emission em;
					 													// Maps the gas id to a column key: 2 to em_ch4, 3 to
					 													// em_n2o, 70 to em_nox, 71 to em_co. Any other gas
					 													// leaves the key empty.
					 													switch ((short)rd["gas_id"])
					 													{
					 														case 2:
					 															rowKey = "em_ch4";
					 															break;
					 														default:
					 															rowKey = "";
					 															break;
					 														case 71:
					 															rowKey = "em_co";
					 															break;
					 														case 3:
					 															rowKey = "em_n2o";
					 															break;
					 														case 70:
					 															rowKey = "em_nox";
					 															break;
					 													}
					 													// Groups whose key is not a column of the row's
					 													// table are skipped, so the caller's columns decide
					 													// which gases are accumulated.
					 													if (!row.Table.Columns.Contains(rowKey))
																		{
																			return;
																		}
																		
					 													// If "ipcc_code" = '3.C.1.a', then it is not used in IPCC96_4.
					 													if ((string)rd["ipcc_code"] == "3.C.1.a")
																		{
					 														// Groups coded 3.C.1.a are not counted when the 1996
					 														// code starts with "4".
					 														if (ipccAggList.IpccCode96.StartsWith("4"))
																			{
																				return;
																			}
																		}
																		
					 													if ((string)rd["ipcc_code"] == "3.C.1.b")
																		{
																			// For 3.C.1.b, burning type 6 sets the DOM flag. The
																			// mineral-soils flag needs any other burning type
																			// with initial land type 1 or 3 and final land type
																			// 2.
																			bool isBiomassBurningDOM = (int)rd["burning_type_id"] == 6;
																			bool isMineralSoils = (int)rd["burning_type_id"] != 6 && ((int)rd["land_type_id_initial"] == 1 || (int)rd["land_type_id_initial"] == 3) && (int)rd["land_type_id_final"] == 2;
																			
																			// Under 1996 codes starting with "5", DOM groups are
																			// dropped, "5B" keeps only mineral-soil groups, and
																			// "5E" drops them. Under codes starting with "4",
																			// only DOM groups that are not mineral soils remain.
																			// For example, burning type 6 under a code starting
																			// with "4" is kept.
																			if (ipccAggList.IpccCode96.StartsWith("5"))
																			{
																				if (isBiomassBurningDOM)
																				{
																					return;
																				}
																				else if (ipccAggList.IpccCode96 == "5B" && !isMineralSoils)
																				{
																					return;
																				}
																				else if (ipccAggList.IpccCode96 == "5E")
																				{
																					if (isMineralSoils)
																					{
																						return;
																					}
																				}
																			}
																			else if (ipccAggList.IpccCode96.StartsWith("4"))
																			{
																				if (isMineralSoils)
																				{
																					return;
																				}
																				else if (!isBiomassBurningDOM)
																				{
																					return;
																				}
																			}
																		}
																		
					 													if ((string)rd["ipcc_code"] == "3.C.1.c")
																		{
																			// For 3.C.1.c, burning type 5 sets the flag. The
																			// mineral-soils flag needs any other burning type
																			// with land type 1 changing to 3. The rules below
																			// mirror the 3.C.1.b branch.
																			bool isBiomassBurningFOD = (int)rd["burning_type_id"] == 5;
																			bool isMineralSoils = (int)rd["burning_type_id"] != 5 && (int)rd["land_type_id_initial"] == 1 && (int)rd["land_type_id_final"] == 3;
																			
																			if (ipccAggList.IpccCode96.StartsWith("5"))
																			{
																				if (isBiomassBurningFOD)
																				{
																					return;
																				}
																				else if (ipccAggList.IpccCode96 == "5B" && !isMineralSoils)
																				{
																					return;
																				}
																				else if (ipccAggList.IpccCode96 == "5E")
																				{
																					if (isMineralSoils)
																					{
																						return;
																					}
																				}
																			}
																			else if (ipccAggList.IpccCode96.StartsWith("4"))
																			{
																				if (isMineralSoils)
																				{
																					return;
																				}
																				else if (!isBiomassBurningFOD)
																				{
																					return;
																				}
																			}
																		}
																		
					 													if ((string)rd["ipcc_code"] == "3.C.1.d")
																		{
																			// For 3.C.1.d, mineral soils means initial land type
																			// 1 or 3 changing to anything else. "5B" keeps only
																			// those groups, "5E" drops them, and any other code
																			// keeps all.
																			bool isMineralSoils = ((int)rd["land_type_id_initial"] == 1 && (int)rd["land_type_id_final"] != 1) || ((int)rd["land_type_id_initial"] == 3 && (int)rd["land_type_id_final"] != 3);
																			
																			if (ipccAggList.IpccCode96 == "5B" && !isMineralSoils)
																			{
																				return;
																			}
																			else if (ipccAggList.IpccCode96 == "5E")
																			{
																				if (isMineralSoils)
																				{
																					return;
																				}
																			}
																		}
					 													
																		// Accumulate emissions
					 													em = new Emission((short)rd["gas_id"], (double)rd["emissions"], (int)((short)rd["em_unit_id"]));
					 													row[rowKey] = ((double)row[rowKey]) + em.ToGg().Value;
					 								}
						    );
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}

		/// <summary>
		/// Sums the area entries for one year, country, land type pair and final custom land type,
		/// the same match area_max uses in FillWorksheetData. Being static and using
		/// DatabaseManager.Instance, it can be called without a worksheet instance. Errors are
		/// shown in a message box and 0 is returned.
		/// </summary>
		public static double GetAvailableArea(short year, string countryCode, int ltInitId, int ltFinalId, int cltFinalId)
		{
			try
			{
				DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
				string query = "SELECT sum(area) FROM afolu_area_entry WHERE ";
				query += "tyear = " + year + " AND ";
				query += "country_code = '" + countryCode + "' AND ";
				query += "land_type_id_initial = " + ltInitId + " AND ";
				query += "land_type_id_final = " + ltFinalId + " AND ";
				query += "land_type_custom_id_final = " + cltFinalId;
				cmd.CommandText = query;
				
				object o = DatabaseManager.Instance.CommandExecutor.executeScalar(cmd);

				// When no rows match, the SUM is NULL and is converted to the default 0.
				return Utilities.Convert2DoubleOrDefault(o, 0);
			}
			catch (Exception ex)
			{
				string msg = "Error getting available area: " + ex.Message;
				MessageBox.Show(msg, "IPCC Inventory Software", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return 0;
			}
		}
		
		#endregion
		
		#region IBiomassBurning implementation
		
		/// <summary>
		/// Biomass burning data
		/// </summary>
		public IList<BiomassBurningData> GetBiomassBurningData(int inventoryId, string countryCode, string ipccCode)
		{
			// Returns one BiomassBurningData entry per same-land-type record, each holding every
			// gas's emission. Rows are grouped by record, gas, unit and notation key, so each
			// record yields one row per gas.
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = "";
			
			query = "SELECT a.record_id, a.land_type_id_initial, a.land_type_id_final, a.area, a.burning_type_id, d.gas_id, a.a_nk, ";
			query += "SUM(a.area * a.fuel_mass * a.comb_factor * d.ef_value) as emissions, ";
			query += "c.em_unit_id, d.e_nk AS e_nk ";
			query += "FROM worksheet_3C1 a, ipcc_gas_ass c, worksheet_3C1_data d ";
			query += "WHERE ";
			query += "a.ipcc_code = c.ipcc_code AND ";
			query += "c.gas_id = d.gas_id AND ";
			query += "d.record_id = a.record_id AND ";
			query += "c.worksheet = '" + this.WorksheetName + "' AND ";
			query += "a.inventory_id = " + inventoryId.ToString() + " AND ";
			query += "a.ipcc_code = '" + ipccCode + "' AND ";
			query += "a.country_code = '" + countryCode + "' AND ";
			query += "a.land_type_id_initial = a.land_type_id_final ";
			query += "GROUP BY a.record_id, a.land_type_id_initial, a.land_type_id_final, a.area, a.burning_type_id, d.gas_id, a.a_nk, c.em_unit_id, d.e_nk";
			cmd.CommandText = query;
			
			List<BiomassBurningData> bbdList = new List<BiomassBurningData>();
			BiomassBurningData bbd = null;
			// A new entry starts whenever record_id differs from the previous row's. Rows of one
			// record must therefore arrive next to each other to share an entry.
			int old_record_id = -1;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
			                          										if (old_record_id != (int)rd["record_id"])
			                          										{
			                          											if (bbd != null)
			                          											{
			                          												bbdList.Add(bbd);
			                          											}
			                          											// A NULL area becomes 0 in the activity; the string
			                          											// cast on a_nk needs a non-null value.
			                          											bbd = new BiomassBurningData(Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]),
			                          											                             Managers.MngLandType.GetItem((int)rd["land_type_id_final"]),
			                          											                             GetBurningTypeFromId((int)rd["burning_type_id"]),
			                          											                             new Activity("Area burned", rd["area"] == DBNull.Value ? 0 : (double)rd["area"], "ha", (string)rd["a_nk"]),
			                          											                             new List<Emission>()
			                          											                            );
			                          											old_record_id = (int)rd["record_id"];
			                          										}
			                          										bbd.Emissions.Add(new Emission((short)rd["gas_id"], rd));
			                          									}
						        );
			// The reader callback only stores an entry when the next record begins, so the last
			// entry is added here; with no rows the list stays empty.
			if (bbd != null)
			{
				bbdList.Add(bbd);
			}
			return bbdList;
		}
		
		/// <summary>
		/// Maps stored burning type ids to the enum: 1 and 5 to ControlledBiomass, 2 and 6 to
		/// ControlledDOM, 3 to WildfireBiomass, 4 to WildfireDOM, and any other id to Unknown.
		/// </summary>
		private BiomassBurningType GetBurningTypeFromId(int burningTypeId)
		{
			switch (burningTypeId)
			{
				case 1:
				case 5:
					return BiomassBurningType.ControlledBiomass;
				case 2:
				case 6:
					return BiomassBurningType.ControlledDOM;
				case 3:
					return BiomassBurningType.WildfireBiomass;
				case 4:
					return BiomassBurningType.WildfireDOM;
				default:
					return BiomassBurningType.Unknown;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Decides whether a stored record gets a grid row. For the overall category (-1), only
		/// Wetlands, Settlements or OtherLand initial land types pass. Otherwise the initial land
		/// type must equal the category's final land type.
		/// </summary>
		protected override bool OnBeforeNewRowIdentifierRow(IDataRecord rd)
		{
			LandType initialLandType = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]);
			if (ShrItems.IpccCategory.LandTypeIdFinal == -1)  // Overall
			{
				return initialLandType.Id == (int)LandTypeId.Wetlands || initialLandType.Id == (int)LandTypeId.Settlements || initialLandType.Id == (int)LandTypeId.OtherLand;
			}
			else if (ShrItems.IpccCategory.LandTypeIdFinal != initialLandType.Id)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Fills the custom land type cell, whose Expression is empty, with the custom name found
		/// through the record's final land type and custom id.
		/// </summary>
		protected override void OnNewRowIdentifierCell(ITimeseriesCell tsCell, IDataRecord rd)
		{
			if (tsCell.Parameter.DbColumnName == "clt")
			{
				tsCell.Value = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]).GetCustomLandType((int)rd["land_type_custom_id"]).LandTypeCommonData.CustomName;
			}
		}
		
		/// <summary>
		/// The label properties below take their text from getText. Area, FuelMass and
		/// EmissionFactor append unit text, and InitializeIpccDataTable prefixes the emission
		/// factor label with each gas name.
		/// </summary>
		string SubcategoriesForReportingYear
		{
			get { return getText(666);  }  /* "Subcategory for Reporting Year" */
		}
		string Area
		{
			get { return string.Format("{0} (ha)", getText(835));  }  /* "Area" */
		}
		string FuelMass
		{
			get { return string.Format("{0} (tonnes/ha)", getText(836));  }  /* "Fuel Mass" */
		}
		string CombFactor
		{
			get { return getText(837);  }  /* "Combustion Factor" */
		}
		string EmissionFactor
		{
			get { return string.Format("{0} (g GHG / (kg dm burnt))", getText(220));  }  /* "Emission Factor" */
		}
		string FinalLandUse
		{
			get { return getText(665);  }  /* "Final Land Use" */
		}
		string InitLandUse
		{
			get { return getText(664);  }  /* "Initial Land Use" */
		}
		string BurningType
		{
			get { return getText(922);  }  /* "Burning Type" */
		}
	}
}
