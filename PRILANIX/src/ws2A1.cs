using System;
using System.Data;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace PRILANIX
{	
	/// <summary>
	/// The worksheet 2A1, inherited from the Worksheet class.
	/// </summary>
	internal class ws2A1 : AWorksheet
	{
		private DataTable m_CemDataTable;

		/// <summary>
		/// Constructor of the Worksheet2A1 class.
		/// Calls its base class then instanciate the CemDataTable.
		/// </summary>
		/// <param name="worksheetName">Name of the worksheet</param>
		/// <param name="xmlElementName">Name of the XML element of the worksheet</param>
        public ws2A1(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
			m_CemDataTable = new DataTable();
			InitializeCemDataTable();
		}
		
        public DataTable CemDataTable 
        { 
            get { return m_CemDataTable; }
            private set { m_CemDataTable = value;}
        }
		
		/// <summary>
		/// Inserts an empty record in the worksheet 2A1 cem database table.
		/// Also inserts the associated calculation type record.
		/// Overrides the method in the base class.
		/// </summary>
		/// <param name="inventory">The inventory associated to these records</param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
            
			// One worksheet_2A1_cem row per inventory holds import, export and the cement-method
			// factor; it starts with NULLs and an empty key.
			cmd.CommandText = "INSERT INTO worksheet_2A1_cem " + 
				"(inventory_id, import, export, ef_value, e_nk) " + 
				"VALUES (" + inventory.InventoryId + ", NULL, NULL, NULL, '')";
			CmdExecutor.executeNonQuery(cmd);

			// New inventories start with calculation type 3 for this worksheet.
			cmd.CommandText = "INSERT INTO worksheet_calculation_type " +
				"(inventory_id, ipcc_code, worksheet, calculation_type_id) " +
				"VALUES (" + inventory.InventoryId + ", '2.A.1', '" + WorksheetName + "', 3)";
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Inserts an empty record in the UncertaintyActivity table.
		/// The -35% and +35% values are filled.
		/// Overrides the method in the base class.
		/// </summary>
		/// <param name="inventory">The inventory associated to these records</param>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
            DbCommand cmd = CmdFactory.getDbCommand();
            string txt = string.Empty;

			// Activity uncertainty defaults to a range of -35 to +35.
			txt = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) " +
				"VALUES (" + inventory.InventoryId + ", '2.A.1'," + 
				" '" + WorksheetName + "', -35" + ", 35)";
			
			cmd.CommandText = txt;
			CmdExecutor.executeNonQuery(cmd);
		}
		
		/// <summary>
		/// Empty method because there's no AddAd method for EF.
		/// Overrides the method in the base class.
		/// </summary>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		/// <summary>
		/// Adds new rows in the worksheet 2A1 database table and in the worksheet 2A1 cem database table.
		/// Overrides the method in the base class.
		/// </summary>
		/// <param name="sourceInventory">The inventory to copy</param>
		/// <param name="targetInventory">The inventory to insert</param>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
            string txt = string.Empty;
			
			txt = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, cement_type, " +
				"cement_produced, clinker_fraction, clinker_produced, ef_value, documentation, " +
				"a_nk, e_nk) " +
				"SELECT " + targetInventory.InventoryId + ", ipcc_code, gas_id, " +
				"cement_type, cement_produced, clinker_fraction, " +
				"clinker_produced, ef_value, documentation, a_nk, e_nk " +
				"FROM " + WorksheetName + " WHERE " +
				"inventory_id = " + sourceInventory.InventoryId;
			cmd.CommandText = txt;
			CmdExecutor.executeNonQuery(cmd);
			
			// The cement row is copied too, so the target keeps the same import, export and
			// factor.
			txt = "INSERT INTO worksheet_2A1_cem (inventory_id, import, export, ef_value, e_nk) " +
				"SELECT " + targetInventory.InventoryId + ", import, export, ef_value, e_nk " +
				"FROM worksheet_2A1_cem WHERE " +
				"inventory_id = " + sourceInventory.InventoryId;
			cmd.CommandText = txt;
			CmdExecutor.executeNonQuery(cmd);
			
			// Copying the calculation type keeps the target on the same method as the source.
			txt = "INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) ";
			txt += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, calculation_type_id ";
			txt += "FROM worksheet_calculation_type ";
			txt += "WHERE inventory_id = " + sourceInventory.InventoryId;
			txt += " AND ipcc_code = '2.A.1'";
			txt += " AND worksheet = '" + WorksheetName + "'";
			cmd.CommandText = txt;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Method that declares a DataTable and its columns which will be filled in the AD module.
		/// The first column is the record id of the table.
		/// The second column is the cement type.
		/// The third column is the cement produced.
		/// Overrides the method in the base class.
		/// </summary>
		/// <param name="ipccDataTable">
		/// The DataTable object in which the user will enter his/her activity data.
		/// </param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			
			DataColumn dataColumn = null;
			
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			Parameters.Clear();
			
            // The stored calculation type decides which columns become timeseries parameters, so
            // the grid differs between the cement-based and clinker-based methods.
            CalculationType calcType = Managers.MngCalcType.getStoredCalculationType(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode, WorksheetName);
			
			dataColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
			ipccDataTable.Columns.Add(dataColumn);
			
			dataColumn = new DataColumn("cement_type", Type.GetType("System.String"));
			dataColumn.AllowDBNull = false;
			ipccDataTable.Columns.Add(dataColumn);
			// The cement_type column identifies rows under either method; only its label changes.
			if (calcType.Abbreviation == "CEM") 
            {
				RowIdentifier.Parameters.Add(new RowIdentifierParameter<String, String>(dataColumn, TypeOfCement, false));
			} 
			else 
			{
				RowIdentifier.Parameters.Add(new RowIdentifierParameter<String, String>(dataColumn, TypeOfClinker, false));
			}		
			
			dataColumn = new DataColumn("cement_produced", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);
            if (calcType.Abbreviation == "CEM") 
            {
                // Under CEM, cement produced and clinker fraction are the inputs; clinker produced
                // and the factor in this grid are not parameters.
                Parameters.Add(new TimeseriesParameter<Double?, int>(dataColumn,  MassOfCement, ParameterType.ActivityData, "a_nk"));
            }
			
			dataColumn = new DataColumn("clinker_fraction", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);
            if (calcType.Abbreviation == "CEM") 
            {
                Parameters.Add(new TimeseriesParameter<Double?, int>(dataColumn,  ClinkerFraction, ParameterType.Other, "a_nk"));
            }
			
			dataColumn = new DataColumn("clinker_produced", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);
            if (calcType.Abbreviation == "CLI") 
            {
                // Under CLI, clinker produced is the activity data and ef_value is its factor.
                Parameters.Add(new TimeseriesParameter<Double?, int>(dataColumn,  MassOfClinkerInCountry, ParameterType.ActivityData, "a_nk"));
            }
            
            dataColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
            // New rows start with an emission factor of 0.52.
            dataColumn.DefaultValue = 0.52;
			ipccDataTable.Columns.Add(dataColumn);
            if (calcType.Abbreviation == "CLI") 
            {
                Parameters.Add(new TimeseriesParameter<Double?, int>(dataColumn,  EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
                // The factor is tied to the first parameter added, which under CLI is the clinker
                // produced parameter.
                Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];
            }
			
			dataColumn = new DataColumn("documentation", Type.GetType("System.String"));
			dataColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(dataColumn);
			
			dataColumn = new DataColumn("a_nk", Type.GetType("System.String"));
			dataColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(dataColumn);
			
			dataColumn = new DataColumn("e_nk", Type.GetType("System.String"));
            dataColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(dataColumn);
		}

		/// <summary>
		/// Just initializes the Cement Production DataTable.
		/// </summary>
		public void InitializeCemDataTable()
		{
			m_CemDataTable.Rows.Clear();
			m_CemDataTable.Columns.Clear();
			
			DataColumn dataColumn = null;
			
			// Clinker produced here is derived from the worksheet rows and is never edited
			// directly, hence read only.
			dataColumn = new DataColumn("clinker_produced", Type.GetType("System.Double"));
			dataColumn.ReadOnly = true;
			m_CemDataTable.Columns.Add(dataColumn);
			
			dataColumn = new DataColumn("import", Type.GetType("System.Double"));
			m_CemDataTable.Columns.Add(dataColumn);
			
			dataColumn = new DataColumn("export", Type.GetType("System.Double"));
			m_CemDataTable.Columns.Add(dataColumn);
			
			dataColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
			m_CemDataTable.Columns.Add(dataColumn);
			
			dataColumn = new DataColumn("e_nk", Type.GetType("System.String"));
			// The notation key column rejects nulls and defaults to an empty string, matching the
			// empty key written by the initial insert.
			dataColumn.AllowDBNull = false;
			dataColumn.DefaultValue = "";
			m_CemDataTable.Columns.Add(dataColumn);
		}

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string txt = "";
			
			ipccDataTable.Clear();
			try
			{
				txt = "SELECT record_id, cement_type, cement_produced, clinker_fraction, " +
					"clinker_produced, ef_value, documentation, a_nk, e_nk " +
					"FROM " + WorksheetName + " WHERE " +
					"inventory_id = " + ShrItems.CurrentInventory.InventoryId + " " +
					"ORDER BY record_id";
				cmd.CommandText = txt;
				
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
				    {
				        DataRow row = ipccDataTable.NewRow();
				        row["record_id"] = rd["record_id"];
                        row["cement_type"] = rd["cement_type"];
                        row["cement_produced"] = rd["cement_produced"];
                        row["clinker_fraction"] = rd["clinker_fraction"];
                        row["clinker_produced"] = rd["clinker_produced"];
                        row["ef_value"] = rd["ef_value"];
                        row["documentation"] = rd["documentation"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk"];
				        ipccDataTable.Rows.Add(row);
				    });
                
				FillCemDataTable(ShrItems.CurrentInventory.InventoryId);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Fills the Cement Production DataTable with the clinker produced and the cement data
		/// of the specified inventory.
		/// </summary>
		/// <param name="inventoryId">The inventory whose cement data is loaded</param>
		public void FillCemDataTable(int inventoryId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string txt = string.Empty;
			
			// Clinker is derived as the sum of cement_produced × clinker_fraction over every
			// worksheet row of the inventory. Example: rows 1000 × 0.75 and 200 × 0.9 give 750 +
			// 180 = 930.
			txt = "SELECT SUM(b.cement_produced * b.clinker_fraction) as clinker_produced, ";
			txt += "a.import, a.export, a.ef_value, a.e_nk ";
			// The inner join means no cement row is loaded while the inventory has no worksheet
			// rows, so the table stays empty until one is added.
			txt += "FROM worksheet_2A1_cem a INNER JOIN worksheet_2A1 b ON b.inventory_id = a.inventory_id ";
			txt += "WHERE ";
			txt += "a.inventory_id = " + inventoryId + " ";
			// Grouping by the cem columns keeps one output row per distinct import, export, factor
			// and key combination, which is one row when the inventory has a single
			// worksheet_2A1_cem record.
			txt += "GROUP BY a.import, a.export, a.ef_value, a.e_nk";
			cmd.CommandText = txt;
			
			m_CemDataTable.Rows.Clear();
			
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			    {
    				DataRow row = m_CemDataTable.NewRow();
                    row["clinker_produced"] = rd["clinker_produced"];
                    row["import"] = rd["import"];
                    row["export"] = rd["export"];
                    row["ef_value"] = rd["ef_value"];
                    row["e_nk"] = rd["e_nk"];
                    m_CemDataTable.Rows.Add(row);
			    });
			
			// Accepting changes marks the loaded row Unchanged, so SaveIpccDataTable only writes
			// it back after the user edits it.
			m_CemDataTable.AcceptChanges();
		}

		/// <summary>
		/// Method to add a row in the database corresponding to the DataRow in the IpccDataTable.
		/// </summary>
		/// <param name="row">The row to be added</param>
		protected override void AddRow(DataRow row)
		{
			string txt = "";
			DbCommand cmd = CmdFactory.getDbCommand();
			
			txt = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, " +
				"cement_type, cement_produced, clinker_fraction, " +
				"clinker_produced, ef_value, documentation, a_nk, e_nk) VALUES (";
			
			txt += ShrItems.CurrentInventory.InventoryId + ", ";
			txt += "'" + ShrItems.IpccCategory.IpccCode + "', ";
			txt += ShrItems.Gas.Id + ", ";
			
			txt += Utilities.FormatStringToQueryValue(row["cement_type"], "''") + ", ";
            txt += Utilities.FormatNumberToQueryValue(row["cement_produced"]) + ", ";
            txt += Utilities.FormatNumberToQueryValue(row["clinker_fraction"]) + ", ";
            txt += Utilities.FormatNumberToQueryValue(row["clinker_produced"]) + ", ";
            txt += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            txt += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
			
			txt += "'" + row["a_nk"].ToString().Replace("'", "''") + "', ";
			txt += "'" + row["e_nk"].ToString().Replace("'", "''") + "')";
			
			cmd.CommandText = txt;
			CmdExecutor.executeNonQuery(cmd);
			
			txt = "SELECT MAX(record_id) FROM " + WorksheetName;
			cmd.CommandText = txt;
			// The new id is taken as the largest record_id in the whole table, so it relies on
			// this insert being the latest one made.
			row["record_id"] = (Int32)CmdExecutor.executeScalar(cmd);
			
			// Clinker produced depends on every row, so the cement table is reloaded after each
			// add, modify and delete.
			FillCemDataTable(ShrItems.CurrentInventory.InventoryId);
		}

		/// <summary>
		/// Method to modify a row in the database corresponding to the DataRow in the IpccDataTable.
		/// </summary>
		/// <param name="row">The row to be modified</param>
		protected override void ModifyRow(DataRow row)
		{
			string txt = "";
			DbCommand cmd = CmdFactory.getDbCommand();
			
			txt = "UPDATE " + WorksheetName + " SET ";
			
			txt += "cement_type = " + Utilities.FormatStringToQueryValue(row["cement_type"], "''") + ", ";
            txt += "cement_produced = " + Utilities.FormatNumberToQueryValue(row["cement_produced"]) + ", ";
            txt += "clinker_fraction = " + Utilities.FormatNumberToQueryValue(row["clinker_fraction"]) + ", ";
            txt += "clinker_produced = " + Utilities.FormatNumberToQueryValue(row["clinker_produced"]) + ", ";
            txt += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            txt += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
			
			txt += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
			txt += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
			txt += "WHERE record_id = " + row["record_id"];
			
			cmd.CommandText = txt;
			CmdExecutor.executeNonQuery(cmd);
			
			FillCemDataTable(ShrItems.CurrentInventory.InventoryId);
		}
		
		/// <summary>
		/// Method to delete a row corresponding to the DataRow in the IpccDataTable.
		/// </summary>
		/// <param name="row">The row to be deleted</param>
		protected override void DeleteRow(DataRow row)
		{
			string txt = "";
			DbCommand cmd = CmdFactory.getDbCommand();
			
			txt = "DELETE FROM " + WorksheetName + " WHERE ";
			// A deleted row only exposes its values through the Original version; reading the
			// current version would throw.
			txt += "record_id = " + row["record_id", DataRowVersion.Original];
			
			cmd.CommandText = txt;
			CmdExecutor.executeNonQuery(cmd);
			
			FillCemDataTable(ShrItems.CurrentInventory.InventoryId);
		}

		/// <summary>
		/// Saves all the changed rows of the IpccDataStable and the modified cement data rows.
		/// Called by FormDataInput.
		/// </summary>
		/// <param name="ipccDataTable">The IpccDataTable object which contains the activity data to save in the database</param>
        public override void SaveIpccDataTable(IpccDataTable ipccDataTable)
		{
            DbCommand cmd = CmdFactory.getDbCommand();
            string txt = string.Empty;
            
            foreach (DataRow row in CemDataTable.Rows)
            {
                if (row.RowState == DataRowState.Modified)
                {
                    txt = "UPDATE worksheet_2A1_cem SET ";
                    txt += "import = " + Utilities.FormatNumberToQueryValue(row["import"]) + ", ";
                    txt += "export = " + Utilities.FormatNumberToQueryValue(row["export"]) + ", ";
                    txt += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
                    txt += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
                    // The update targets the current inventory's single cement row, whatever row
                    // of the table it came from.
                    txt += "WHERE inventory_id = " + ShrItems.CurrentInventory.InventoryId;
                    cmd.CommandText = txt;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
            
            // Accepting changes afterwards stops the same edit from being written again on the
            // next save.
            CemDataTable.AcceptChanges();
			
			// Worksheet rows are saved after the cement rows, since each row save reloads the
			// cement table and would drop its unsaved edits.
			base.SaveIpccDataTable(ipccDataTable);
		}

		/// <summary>
		/// Empty method for this worksheet.
		/// Called by FormEfDefinitions.
		/// </summary>
		/// <param name="efTable">The EfTable object which contains the current DataTable to update and the child list of EfTables if there's any</param>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
		}

		/// <summary>
		/// Empty method for this worksheet.
		/// Called by AWorksheet.
		/// </summary>
		/// <param name="efTable">The DataTable object which contains the current DataTable to update</param>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}

		/// <summary>
		/// To compute an emission gas emitted in a precise inventory year
		/// Overrides the method in the base class.
		/// </summary>
		/// <param name="inventoryYear">The year of the inventory in which the emission will be computed</param>
		/// <param name="ipccCodeList">The list of ipcc codes which will be used to compute the emission</param>
		/// <param name="gasId">The gas id concerned for the computation</param>
		/// <returns>
		/// The emission which is the result of the calculation or a default Emission with a value
		/// of 0 if the calculation can't be done (non-existent inventory year, bad calculation type, ...)
		/// </returns>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			Emission emission = null;
			
			try
			{
				// A year with no inventory yields a zero emission in Gg rather than an error.
				if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
				{
					emission = new Emission(gasId, 0, "Gg");
				}
				else
				{
					int inventoryId = Inventory.GetIdByYear(inventoryYear);
                    CalculationType calcType = Managers.MngCalcType.getStoredCalculationType(inventoryId, "2.A.1", WorksheetName);
					
					if (calcType == null)
						emission = new Emission(gasId, 0, "Gg");
					else
					{
						// Only the CLI and CEM calculation types produce a value; any other
						// abbreviation yields zero.
						switch(calcType.Abbreviation)
						{
							case "CLI" : emission = computeEmissionClinker(inventoryYear, ipccCodeList, gasId); break;
							case "CEM" : emission = computeEmissionCement(inventoryYear, ipccCodeList, gasId); break;
							default : emission = new Emission(gasId, 0, "Gg"); break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			
			return emission;
		}

		/// <summary>
		/// To compute an emission when the calculation type is CLI.
		/// </summary>
		/// <param name="inventoryYear">The year of the inventory in which the emission will be computed</param>
		/// <param name="ipccCodeList">The list of ipcc codes which will be used to compute the emission</param>
		/// <param name="gasId">The gas id concerned for the computation</param>
		/// <returns>
		/// The emission which is the result of the calculation or a default Emission with a value
		/// of 0 if the calculation can't be done (non-existent inventory year, bad calculation type, ...)
		/// </returns>
		private Emission computeEmissionClinker(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string txt = "";

			try
			{
				Emission em = null;
                short gid = gasId;

				// Clinker method: each row contributes clinker_produced × ef_value, summed per
				// emission unit and emission notation key. Example: 930 × 0.52 = 483.6.
				txt = "SELECT SUM(a.clinker_produced * a.ef_value) as emissions, ";
				txt += "c.em_unit_id, a.e_nk AS e_nk ";
				txt += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
				txt += "INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
				txt += "WHERE ";
				txt += "c.worksheet = '" + WorksheetName + "' AND ";
				txt += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
				txt += "b.[year] = " + inventoryYear + " AND ";
				txt += "a.gas_id = " + gid + " ";
				txt += "GROUP BY c.em_unit_id, a.e_nk";
				
				cmd.CommandText = txt;
				
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
				    {
				        // Emissions from several groups are added together; the running value
				        // starts null and the first group takes its place.
				        em += new Emission(gid, rd);
				    });
				
				// When no row matches, a zero emission in Gg is returned instead of null.
				return em??new Emission(gid, 0, "Gg");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// To compute an emission when the calculation type is CEM.
		/// </summary>
		/// <param name="inventoryYear">The year of the inventory in which the emission will be computed</param>
		/// <param name="ipccCodeList">The list of ipcc codes which will be used to compute the emission</param>
		/// <param name="gasId">The gas id concerned for the computation</param>
		/// <returns>
		/// The emission which is the result of the calculation or a default Emission with a value
		/// of 0 if the calculation can't be done (non-existent inventory year, bad calculation type, ...)
		/// </returns>
		private Emission computeEmissionCement(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string txt = "";

			try
			{
				Emission em = null;
                short gid = gasId;
				
				// Cement method, per inventory: (sum over rows of cement_produced ×
				// clinker_fraction − import + export) × ef_value. Example: 1000 × 0.75 = 750,
				// minus import 50 plus export 20 gives 720, and 720 × 0.52 = 374.4. Grouping by
				// the single worksheet_2A1_cem row lets its import, export and factor appear next
				// to the SUM.
				txt = "SELECT ((SUM(c.cement_produced * c.clinker_fraction) - IIF(IsNull(a.import), 0, a.import) + IIF(IsNull(a.export), 0, a.export)) * a.ef_value) as emissions, a.e_nk ";
				txt += "FROM ((worksheet_2A1_cem a ";
				txt += "INNER JOIN worksheet_2A1 c ON c.inventory_id = a.inventory_id) ";
				txt += "INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
				txt += "WHERE ";
				txt += "c.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
				txt += "b.[year] = " + inventoryYear + " AND ";
				txt += "c.gas_id = " + gid + " ";
				txt += "GROUP BY a.import, a.export, a.ef_value, a.e_nk";
				
				cmd.CommandText = txt;
				
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                    {
				        // A null result, such as when ef_value is NULL, is converted to 0 here
				        // rather than dropping the group; a blank import or export counts as 0.
				        em += new Emission(gid, Utilities.Convert2DoubleOrDefault(rd["emissions"], 0), 4, rd["e_nk"].ToString());
				    });
				
				return em??new Emission(gid, 0, "Gg");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// To get the activity list for a specified inventory year.
		/// The activity list will be used for a detailed report which gives the value of each
		/// activities for a given inventory year and a specified ipcc category.
		/// Overrides the method in the base class
		/// </summary>
		/// <param name="inventoryYear">The inventory year of the activity</param>
		/// <returns>
		/// The list of activities which were filled for the specified inventory year
		/// </returns>
		public override IList<Activity> GetActivityList(short inventoryYear, String ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			List<Activity> actList = new List<Activity>();
			CalculationType calcType = Managers.MngCalcType.getStoredCalculationType(Inventory.GetIdByYear(inventoryYear), ipccCode, WorksheetName);
            string txt;

            // The report lists each cement type with its cement produced under CEM, or clinker
            // produced under CLI; other types give an empty list.
            if (calcType.Abbreviation == "CEM")
            {
                txt = "SELECT ws.cement_type AS description, ws.cement_produced AS activity, ";
            }
			else if (calcType.Abbreviation == "CLI")
			{
				txt = "SELECT 'Clinker produced' AS description, ws.clinker_produced AS activity, ";
			}
			else
				return actList;
			
			txt += "ipccws.activity_unit_id, ws.a_nk ";
			txt += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
			txt += "WHERE ";
            txt += "ws.inventory_id = i.inventory_id AND ";
			txt += "i.year = " + inventoryYear + " AND ";
			txt += "ipccws.worksheet = '" + WorksheetName + "' AND ";
			txt += "ipccws.ipcc_code = ws.ipcc_code AND ";
			txt += "ws.ipcc_code = '" + ipccCode + "'";
			
			cmd.CommandText = txt;
			
		    CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
		        {
                    actList.Add(new Activity(data, calcType));
		        });
			
			return actList;
		}

		/// <summary>
		/// Fills an XML element with the worksheet data for the
		/// specified inventory id.
		/// </summary>
		/// <param name="xmlRootElement">
		/// The XML element to fill.
		/// </param>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string txt;
			XmlElement xmlDataElement;
			XmlElement xmlCemElement;
			XmlElement xmlComElement;
		    XmlElement xmlRecElement = null;
		    XmlElement xmlWsElement = null;
			
		    string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			
			txt = "SELECT gas_id, cement_type, cement_produced, clinker_fraction, ";
			txt += "clinker_produced, ef_value, documentation, a_nk, e_nk ";
			txt += "FROM worksheet_2A1 WHERE ";
			txt += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
			txt += "ipcc_code = '" + ipccCode + "'";
			
		    // All commonData and cementData elements are placed under one worksheet2A1 element
		    // inside a single record element.
		    xmlRecElement = xmlRootElement.OwnerDocument.CreateElement("record");
		    xmlWsElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2A1");
			
			cmd.CommandText = txt;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			    {
    				xmlComElement = xmlRootElement.OwnerDocument.CreateElement("commonData");
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
    				xmlDataElement.InnerText = ipccCode;
    				xmlComElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
    				xmlDataElement.InnerText = rd["gas_id"].ToString();
    				xmlComElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cementType");
    				xmlDataElement.InnerText = (string)rd["cement_type"];
    				xmlComElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cementProduced");
			
    				if (rd["cement_produced"] != DBNull.Value)
                    {
    					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cement_produced"]);
    				}
                    else
                    {
    					// NULL values are written as an xsi:nil attribute so an import can tell a
    					// missing value from an empty one.
    					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
    				}
    				xmlComElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("clinkerFraction");
    				
    				if (rd["clinker_fraction"] != DBNull.Value)
                    {
    					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["clinker_fraction"]);
    				}
                    else
                    {
    					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
    				}
    				xmlComElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("clinkerProduced");
    				
    				if (rd["clinker_produced"] != DBNull.Value)
                    {
    					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["clinker_produced"]);
    				}
                    else
                    {
    					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
    				}
    				xmlComElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
    				
    				if (rd["ef_value"] != DBNull.Value)
                    {
    					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
    				}
                    else
                    {
    					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
    				}
    				xmlComElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");

    				if (rd["documentation"] != DBNull.Value)
                    {
    					xmlDataElement.InnerText = (string)rd["documentation"];
    				}
                    else
                    {
    					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
    				}
    				xmlComElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
    				xmlDataElement.InnerText = rd["a_nk"].ToString();
    				xmlComElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
    				xmlDataElement.InnerText = rd["e_nk"].ToString();
    				xmlComElement.AppendChild(xmlDataElement);
			
    				xmlWsElement.AppendChild(xmlComElement);
			    });
		    
			txt = "SELECT import, export, ef_value, e_nk FROM worksheet_2A1_cem ";
			txt += "WHERE inventory_id = " + ShrItems.CurrentInventory.InventoryId;
			
			cmd.CommandText = txt;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			    {

    				xmlCemElement = xmlRootElement.OwnerDocument.CreateElement("cementData");
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("import");
    				
    				if (rd["import"] != DBNull.Value)
                    {
    					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["import"]);
    				}
                    else
                    {
    					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
    				}
    				xmlCemElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("export");
    				
    				if (rd["export"] != DBNull.Value)
                    {
    					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["export"]);
    				}
                    else
                    {
    					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
    				}
    				xmlCemElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
    				
    				if (rd["ef_value"] != DBNull.Value)
                    {
    					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
    				}
                    else
                    {
    					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
    				}
    				xmlCemElement.AppendChild(xmlDataElement);
    				
    				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
    				xmlDataElement.InnerText = rd["e_nk"].ToString();
    				xmlCemElement.AppendChild(xmlDataElement);
			
    				xmlWsElement.AppendChild(xmlCemElement);
			    });

		    xmlRecElement.AppendChild(xmlWsElement);
		    xmlRootElement.AppendChild(xmlRecElement);
		}

		/// <summary>
		/// Saves the data in the XML document with worksheet data for the
		/// specified inventory id.
		/// </summary>
		/// <param name="xmlRecord">
		/// The XML element which contains data to save to the database.
		/// </param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
		    DbCommand cmd = CmdFactory.getDbCommand();
			string txt;
			string ipccCode;
			string gasId;
			string cementType;
			string cementProduced;
			string clinkerFraction;
			string clinkerProduced;
			string import;
			string export;
			string efValue;
			string documentation;
			string aNotationKey;
			string eNotationKey;
		    
            XmlReader xmlReader = xmlRecord.ReadSubtree();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.LocalName)
                    {
                        case "commonData":
                            xmlReader.ReadToFollowing("ipccCode");
                            ipccCode = xmlReader.ReadString();
                            // Import stops at the first commonData element whose IPCC code is not
                            // in the list, and skips what follows it.
                            if (!ipccList.Contains(ipccCode)) return;
                            handleIpccCode(ipccCode);
                            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";
                            
                            xmlReader.ReadToFollowing("gasId");
                            gasId = FormatImportedNumber(xmlReader.ReadString());
                            
                            xmlReader.ReadToFollowing("cementType");
                            cementType = "'" + xmlReader.ReadString().Replace("'", "''") + "'";
                            
                            xmlReader.ReadToFollowing("cementProduced");
                            
                            // The import checks the attribute by its prefixed name, so the nil
                            // markers must use the xsi prefix.
                            if (xmlReader.GetAttribute("xsi:nil") == "true") 
                            {
                                cementProduced = "NULL";
                            }
                            else 
                            {
                                cementProduced = FormatImportedNumber(xmlReader.ReadString());
                            }
                            
                            xmlReader.ReadToFollowing("clinkerFraction");
                            
                            if (xmlReader.GetAttribute("xsi:nil") == "true") 
                            {
                                clinkerFraction = "NULL";
                            }
                            else 
                            {
                                clinkerFraction = FormatImportedNumber(xmlReader.ReadString());
                            }
                            
                            xmlReader.ReadToFollowing("clinkerProduced");
                            
                            if (xmlReader.GetAttribute("xsi:nil") == "true") 
                            {
                                clinkerProduced = "NULL";
                            }
                            else 
                            {
                                clinkerProduced = FormatImportedNumber(xmlReader.ReadString());
                            }
                            
                            xmlReader.ReadToFollowing("efValue");
                            
                            if (xmlReader.GetAttribute("xsi:nil") == "true") 
                            {
                                efValue = "NULL";
                            }
                            else 
                            {
                                efValue = FormatImportedNumber(xmlReader.ReadString());
                            }
                            
                            xmlReader.ReadToFollowing("documentation");
                            
                            if (xmlReader.GetAttribute("xsi:nil") == "true") 
                            {
                                documentation = "NULL";
                            }
                            else 
                            {
                                documentation = "'" + xmlReader.ReadString().Replace("'", "''") + "'";
                            }
                            
                            xmlReader.ReadToFollowing("adNotationKey");
                            aNotationKey = "'" + xmlReader.ReadString().Replace("'", "''") + "'";
                            
                            xmlReader.ReadToFollowing("emNotationKey");
                            eNotationKey = "'" + xmlReader.ReadString().Replace("'", "''") + "'";
                            
                            txt = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, cement_type, ";
                            txt += "cement_produced, clinker_fraction, ";
                            txt += "clinker_produced, ef_value, documentation, a_nk, e_nk) VALUES (";
                            txt += ShrItems.CurrentInventory.InventoryId + ", ";
                            txt += ipccCode + ", ";
                            txt += gasId + ", ";
                            txt += cementType + ", ";
                            txt += cementProduced + ", ";
                            txt += clinkerFraction + ", ";
                            txt += clinkerProduced + ", ";
                            txt += efValue + ", ";
                            txt += documentation + ", ";
                            txt += aNotationKey + ", ";
                            txt += eNotationKey + ")";
                            
                            cmd.CommandText = txt;
                            CmdExecutor.executeNonQuery(cmd);
                            break;
                            
                        // Imported cement data updates the existing cement row of the current
                        // inventory instead of inserting a new one.
                        case "cementData":
                            xmlReader.ReadToFollowing("import");
                            
                            if (xmlReader.GetAttribute("xsi:nil") == "true") 
                            {
                                import = "NULL";
                            }
                            else 
                            {
                                import = FormatImportedNumber(xmlReader.ReadString());
                            }
                            
                            xmlReader.ReadToFollowing("export");
                            
                            if (xmlReader.GetAttribute("xsi:nil") == "true") 
                            {
                                export = "NULL";
                            }
                            else 
                            {
                                export = FormatImportedNumber(xmlReader.ReadString());
                            }
                            
                            xmlReader.ReadToFollowing("efValue");
                            
                            if (xmlReader.GetAttribute("xsi:nil") == "true") 
                            {
                                efValue = "NULL";
                            }
                            else 
                            {
                                efValue = FormatImportedNumber(xmlReader.ReadString());
                            }
                            
                            xmlReader.ReadToFollowing("emNotationKey");
                            eNotationKey = "'" + xmlReader.ReadString().Replace("'", "''") + "'";
                            
                            txt = "UPDATE worksheet_2A1_cem SET ";
                            txt += "import = " + import + ", ";
                            txt += "export = " + export + ", ";
                            txt += "ef_value = " + efValue + ", ";
                            txt += "e_nk = " + eNotationKey + " ";
                            txt += "WHERE inventory_id = " + ShrItems.CurrentInventory.InventoryId;
                            cmd.CommandText = txt;
                            CmdExecutor.executeNonQuery(cmd);
                            break;
                    }
                }
                
            }
		}

		/// <summary>
		/// Converts a number read from an imported XML file to a query value.
		/// Returns NULL when the text is not a number.
		/// </summary>
		/// <param name="value">The text read from the XML file</param>
		private static string FormatImportedNumber(string value)
		{
			double number;
			// Parsing uses the invariant culture to match the export, which writes numbers
			// culture-invariantly. Text that is not a number becomes NULL.
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				// The round-trip format keeps every digit of the parsed double in the query text.
				return number.ToString("R", CultureInfo.InvariantCulture);
			}
			return "NULL";
		}

		/// <summary>
		/// To add the CO2 emissions of this worksheet to the row.
		/// Overrides the method in the base class.
		/// </summary>
		/// <param name="row">The row which will be added with the new calculated values</param>
		/// <param name="year">The year to calculate the values of emissions</param>
		/// <param name="ipccAggList">The list of ipcc categories</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			// The CO2 value is converted to Gg before it is added, so em_co2 in the row
			// accumulates Gg across worksheets.
			row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)GasEnum.Id.Co2).ToGg().Value;
		}

		/// <summary>
		/// Empty method for this worksheet.
		/// Overrides the method in the base class.
		/// </summary>
		/// <param name="uaDataTable">The uncertainty analysis DataTable</param>
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
		                    short yearBase, short yearT)
        {
        }
        
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
        }

        private string TypeOfCement
        {
            get { return getText(181); }
        }
        
        private string TypeOfClinker
        {
            get { return getText(1218); }
        }
        
        private string MassOfCement
        {
            get { return String.Format("{0} ({1})", getText(182), getText(158)); }
        }
        
        private string ClinkerFraction
        {
            get { return String.Format("{0} ({1})", getText(183), getText(162)); }
        }
        
        private string MassOfClinker
        {
            get { return String.Format("{0} ({1})", getText(184), getText(158)); }
        }
        
        private string MassOfClinkerInCountry
        {
            get { return String.Format("{0} ({1})", getText(187), getText(158)); }
        }
        
        private string EmissionFactor
        {
            get { return String.Format("{0} ({1}/{2})", getText(188), getText(160), getText(189)); }
        }
	}
}
