/*
 * Keeps aircraft records (aircraft type, fuel, LTO count, fuel consumption, notation key,
 * documentation) in the worksheet table, with one emission-factor row per gas in the companion
 * "_data" table linked by record_id, and turns them into emissions. InitializeIpccDataTable
 * defines the grid columns and time-series parameters, FillWorksheetData loads the grid, and
 * AddRow, ModifyRow and DeleteRow write grid edits back as SQL built from strings. The grid shows
 * one gas at a time, so loading, inserting and updating all depend on the gas, inventory and IPCC
 * category held in ShrItems. ComputeEmissions, AddEmissions and FillEnergyBackgroundTable1Row sum
 * LTO × emission factor. FillXmlWorksheetData and SaveXmlRecord export and re-import the same
 * record-plus-gas-rows layout, and must agree on element order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinCalcManager;

namespace PRILANIX
{
    /// <summary>
    /// Each master record carries activity data only; its emission factors live in `WorksheetName +
    /// "_data"`, one row per (record_id, gas_id).
    /// </summary>
    class ws1A3a_T2 : AWorksheet
    {
        public ws1A3a_T2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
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
        /// Duplicates every record of the source inventory into the target inventory, across all
        /// IPCC codes in the table, because the SELECT filters only by inventory_id. Each record
        /// gets a new identity, and that identity re-links the copied gas rows.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand selectCmd = CmdFactory.getDbCommand();
            // A second command is needed because selectCmd's reader stays open while the callback
            // runs for each row.
            DbCommand innerCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            #region build query
            cmdText = "SELECT record_id, ipcc_code, fuel_id, ";
            cmdText += "aircraft_type, lto, fc, documentation, a_nk ";
            cmdText += "FROM " + this.WorksheetName + " WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();
            selectCmd.CommandText = cmdText;
            #endregion

            CmdExecutor.executeReader(selectCmd, delegate(IDataRecord rd)
            {
                #region fill target inventory data
                cmdText = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, fuel_id, ";
                cmdText += "aircraft_type, lto, fc, documentation, a_nk) VALUES (";
                cmdText += targetInventory.InventoryId + ", '" + rd["ipcc_code"].ToString();
                // Single quotes in the aircraft type are doubled so that a name such as O'Neil
                // stays one SQL string literal.
                cmdText += "', " + rd["fuel_id"].ToString() + ", '" + rd["aircraft_type"].ToString().Replace("'", "''") + "', ";
                cmdText += Utilities.FormatNumberToQueryValue(rd["lto"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(rd["fc"]) + ", ";
                // Documentation gets NULL as its fallback literal and a_nk gets an empty string,
                // matching the nullable documentation column and the "" default of a_nk in the
                // grid schema.
                cmdText += Utilities.FormatStringToQueryValue(rd["documentation"], "NULL") + ", ";
                cmdText += Utilities.FormatStringToQueryValue(rd["a_nk"], "''") + ")";
                innerCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(innerCmd);

                // This must run straight after the INSERT on the same command so that it returns
                // the record_id just generated; any insert placed between them would change the id
                // that the gas rows get linked to.
                cmdText = "SELECT @@IDENTITY";
                innerCmd.CommandText = cmdText;
                int recordId = (int)CmdExecutor.executeScalar(innerCmd);
                #endregion

                #region fill target inventory emission data
                // A single INSERT … SELECT copies all gas rows of the old record, swapping in the
                // new record_id and target inventory_id and keeping ipcc_code, gas_id, ef_value
                // and e_nk.
                cmdText = "INSERT INTO " + this.WorksheetName + "_data (record_id, inventory_id, ipcc_code, gas_id, ef_value, e_nk) ";
                cmdText += "SELECT " + recordId.ToString() + ", " + targetInventory.InventoryId.ToString() + ", ";
                cmdText += "ipcc_code, gas_id, ef_value, e_nk ";
                cmdText += "FROM " + this.WorksheetName + "_data ";
                cmdText += "WHERE record_id = " + rd["record_id"].ToString();
                innerCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(innerCmd);
                #endregion
            });
        }

        /// <summary>
        /// Rebuilds the grid schema and parameter lists from scratch. The order of the
        /// Parameters.Add calls matters: index 0 is LTO, indices 1–3 are the CO2, CH4 and N2O
        /// factors (hard-coded below as Parameters[1..3] with parent Parameters[0]), and fc ends up
        /// at index 4. Inserting a parameter earlier would shift those indices.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            // Aircraft type and fuel together identify a row across inventory years; they go into
            // RowIdentifier, not Parameters.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("aircraft_type", typeof(string));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, LegendAircraftType));

            column = new DataColumn("fuel", typeof(Fuel));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            // The fuel parameter maps to the fuel_id column of the worksheet table, while the grid
            // cell holds a Fuel object; cell merging is turned off for it.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Fuel, short>(ipccDataTable.TableName, "fuel_id", LegendFuel, "fuel_id") { AllowCellMerging = false });

            column = new DataColumn("lto", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(new TimeseriesParameter<int?, int>(column, LegendLto, ParameterType.ActivityData, "a_nk"));

            #region emission factors
            // There is only one ef_value grid column, holding the factor of the currently selected
            // gas. The three parameters below map that same column to the _data rows for gas ids
            // 1, 2 and 3.
            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1A3a_t2_data", "ef_value", LegendEmissionFactorCO2, ParameterType.EmissionFactor, "e_nk")); // CO2
            // Linking each factor to the LTO parameter ties it to the activity row; the gas_id key
            // picks which _data row the value belongs to.
            this.Parameters[1].ParentParameter = this.Parameters[0];
            this.Parameters[1].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", 1)));
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1A3a_t2_data", "ef_value", LegendEmissionFactorCH4, ParameterType.EmissionFactor, "e_nk")); // CH4
            this.Parameters[2].ParentParameter = this.Parameters[0];
            this.Parameters[2].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", 2)));
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1A3a_t2_data", "ef_value", LegendEmissionFactorN2O, ParameterType.EmissionFactor, "e_nk")); // N2O
            this.Parameters[3].ParentParameter = this.Parameters[0];
            this.Parameters[3].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", 3)));
            #endregion

            column = new DataColumn("fc", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendFc, ParameterType.ActivityData, "a_nk"));

            // The notation-key columns default to "" so that new grid rows hold an empty string
            // rather than DBNull when they reach AddRow.
            column = new DataColumn("a_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// The INNER JOIN with `b.gas_id` fixed to the current gas yields one grid row per record.
        /// A record without a _data row for that gas does not appear. Ordering by record_id keeps
        /// rows in insertion order.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {

            DbCommand selectCommand = CmdFactory.getDbCommand();
            string cmdText = "";

            #region build query
            ipccDataTable.Clear();
            try
            {
                cmdText = "SELECT a.record_id, a.aircraft_type, a.fuel_id, a.lto, b.ef_value, a.fc, a.a_nk, b.e_nk, a.documentation ";
                cmdText += "FROM (" + WorksheetName + " a ";
                cmdText += "INNER JOIN " + WorksheetName + "_data b ON b.record_id = a.record_id) ";
                cmdText += "WHERE ";
                // Inventory, category and gas all come from ShrItems, so they must be set before
                // the grid is filled.
                cmdText += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                cmdText += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                cmdText += "b.gas_id = " + ShrItems.Gas.Id.ToString() + " ";
                cmdText += "ORDER BY a.record_id";

                selectCommand.CommandText = cmdText;
                CmdExecutor.executeReader(selectCommand, delegate(IDataRecord rd)
                    {
                        DataRow row = ipccDataTable.NewRow();

                        row["record_id"] = rd["record_id"];
                        row["aircraft_type"] = rd["aircraft_type"];
                        // The database stores a short fuel_id, but the grid stores the Fuel
                        // object; AddRow and ModifyRow cast it back to Fuel to read FuelId.
                        row["fuel"] = Managers.MngFuel.GetItem((short)rd["fuel_id"]);
                        row["lto"] = rd["lto"];
                        row["ef_value"] = rd["ef_value"];
                        row["fc"] = rd["fc"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk"];
                        row["documentation"] = rd["documentation"];

                        ipccDataTable.Rows.Add(row);
                    });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion

        }

        /// <summary>
        /// Inserts the master record, reads its identity back into row["record_id"] so ModifyRow
        /// and DeleteRow can address it later, then creates the gas rows.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            #region build query
            string cmdText = "";
            DbCommand insertCommand = CmdFactory.getDbCommand();

            cmdText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, fuel_id, ";
            cmdText += "aircraft_type, lto, fc, a_nk, documentation) VALUES (";
            cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            cmdText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            cmdText += ((Fuel)row["fuel"]).FuelId.ToString() + ", ";
            // The grid cell for aircraft type is passed through FormatStringToQueryValue with ''
            // as its fallback.
            cmdText += Utilities.FormatStringToQueryValue(row["aircraft_type"], "''") + ", ";
            cmdText += Utilities.FormatNumberToQueryValue(row["lto"]) + ", ";
            cmdText += Utilities.FormatNumberToQueryValue(row["fc"]) + ", ";
            cmdText += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            cmdText += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

            insertCommand.CommandText = cmdText;
            CmdExecutor.executeNonQuery(insertCommand);

            // Reads the identity of the INSERT just executed; it has to come before any other
            // insert on this connection.
            cmdText = "SELECT @@Identity";
            insertCommand.CommandText = cmdText;
            int recordId = (int)CmdExecutor.executeScalar(insertCommand);
            row["record_id"] = recordId;
            #endregion

            #region emission factors
            // Rows for all three gases are created up front, so switching the grid to another gas
            // later still finds a _data row for ModifyRow to update and for FillWorksheetData's
            // join to match.
            List<short> gasIdList = new List<short>();
            gasIdList.Add(1);
            gasIdList.Add(2);
            gasIdList.Add(3);
            foreach (short gasId in gasIdList)
            {
                cmdText = "INSERT INTO " + this.WorksheetName + "_data (record_id, inventory_id, ipcc_code, gas_id, ef_value, e_nk) VALUES (";
                cmdText += recordId + ", " + ShrItems.CurrentInventory.InventoryId;
                cmdText += ", '" + ShrItems.IpccCategory.IpccCode + "', " + gasId.ToString() + ", ";
                // Only the row for the gas now shown receives the grid's factor and key. For
                // example, with gas 2 selected, gas 1 and 3 get ef_value NULL and e_nk '', while
                // gas 2 gets row["ef_value"] and row["e_nk"].
                cmdText += gasId == ShrItems.Gas.Id ? Utilities.FormatNumberToQueryValue(row["ef_value"]) : "NULL";
                cmdText += ", " + (gasId == ShrItems.Gas.Id ? Utilities.FormatStringToQueryValue(row["e_nk"], "''") : "''") + ")";
                insertCommand.CommandText = cmdText;
                CmdExecutor.executeNonQuery(insertCommand);
            }
            #endregion
        }

        /// <summary>
        /// The master columns are all rewritten, but only the _data row of the current gas is
        /// updated, because the grid holds just that gas's factor. The factors of the other gases
        /// stay as they are.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string cmdText = "";
            DbCommand updateCommand = CmdFactory.getDbCommand();

            cmdText = "UPDATE " + this.WorksheetName + " SET ";
            cmdText += "aircraft_type = " + Utilities.FormatStringToQueryValue(row["aircraft_type"], "''") + ", ";
            cmdText += "fuel_id = " + ((Fuel)row["fuel"]).FuelId.ToString() + ", ";
            cmdText += "lto = " + Utilities.FormatNumberToQueryValue(row["lto"]) + ", ";
            cmdText += "fc = " + Utilities.FormatNumberToQueryValue(row["fc"]) + ", ";
            cmdText += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            cmdText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            // record_id must already be set, either by FillWorksheetData or by AddRow writing it
            // back into the row.
            cmdText += "WHERE record_id = " + row["record_id"].ToString();
            updateCommand.CommandText = cmdText;
            CmdExecutor.executeNonQuery(updateCommand);

            cmdText = "UPDATE " + this.WorksheetName + "_data SET ";
            cmdText += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            cmdText += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + " ";
            cmdText += "WHERE record_id = " + row["record_id"].ToString() + " AND ";
            cmdText += "gas_id = " + ShrItems.Gas.Id.ToString();
            updateCommand.CommandText = cmdText;
            CmdExecutor.executeNonQuery(updateCommand);
        }

        /// <summary>
        /// A deleted DataRow gives access only to its Original version, so record_id and fuel are
        /// read with DataRowVersion.Original. Reading the current version of a deleted row throws.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string cmdText = "";
            DbCommand deleteCommand = CmdFactory.getDbCommand();

            cmdText = "DELETE FROM " + this.WorksheetName + " WHERE ";
            cmdText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            deleteCommand.CommandText = cmdText;
            CmdExecutor.executeNonQuery(deleteCommand);

            // Removes every gas row of the record, not just the one for the gas on screen.
            cmdText = "DELETE FROM worksheet_1A3a_t2_data WHERE ";
            cmdText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            deleteCommand.CommandText = cmdText;
            CmdExecutor.executeNonQuery(deleteCommand);

            Fuel fuel = row["fuel", DataRowVersion.Original] as Fuel;
            // Without an original Fuel there is no fuel_id to check, so the follow-up cleanup is
            // skipped.
            if (fuel == null)
                return;

            cmdText = "SELECT COUNT(*) FROM " + this.WorksheetName + " WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            cmdText += "fuel_id = " + fuel.FuelId.ToString();
            deleteCommand.CommandText = cmdText;
            // When no record of this worksheet still uses the fuel in the current inventory and
            // category, the matching fuel rows of worksheet_1A3a_2_t2 and its _data table are
            // deleted as well.
            if ((int)CmdExecutor.executeScalar(deleteCommand) == 0)
            {
                cmdText = "DELETE FROM worksheet_1A3a_2_t2 WHERE ";
                cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                cmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                cmdText += "fuel_id = " + fuel.FuelId.ToString();
                deleteCommand.CommandText = cmdText;
                CmdExecutor.executeNonQuery(deleteCommand);

                cmdText = "DELETE FROM worksheet_1A3a_2_t2_data WHERE ";
                cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                cmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                cmdText += "fuel_id = " + fuel.FuelId.ToString();
                deleteCommand.CommandText = cmdText;
                CmdExecutor.executeNonQuery(deleteCommand);
            }
        }

        /// <summary>
        /// Builds the read-only reference grid for emission factors: one row per aircraft type and
        /// gas, with that type's fuel consumption alongside.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
  
            DataColumn column = null;

            column = new DataColumn("aircraft_group", Type.GetType("System.String"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("aircraft_type", Type.GetType("System.String"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("gas_id", Type.GetType("System.Int16"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("fc", Type.GetType("System.Double"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand selectCommand = CmdFactory.getDbCommand();
            string cmdText = "";

            #region build query
            try
            {
                efTable.Clear();

                // A self-join on cl_table_3_6_9 pairs each 'ef' row with the 'fc' row of the same
                // aircraft type. A type with three 'ef' rows and one 'fc' row gives three result
                // rows that share the same fc. 'ef' rows with no 'fc' row for their type drop out
                // of the inner join.
                cmdText = "SELECT a.aircraft_group, a.aircraft_type, a.ef_type, a.gas_id, a.ef_value, b.ef_value as fc ";
                cmdText += "FROM (cl_table_3_6_9 a ";
                cmdText += "INNER JOIN cl_table_3_6_9 b ON (a.aircraft_type = b.aircraft_type AND b.ef_type = 'fc')) ";
                cmdText += "WHERE a.ef_type = 'ef' ";
                cmdText += "ORDER BY a.aircraft_group, a.aircraft_type";

                selectCommand.CommandText = cmdText;
                CmdExecutor.executeReader(selectCommand, delegate(IDataRecord rd)
                    {
                        DataRow row = efTable.NewRow();

                        row["aircraft_group"] = rd["aircraft_group"];
                        row["aircraft_type"] = rd["aircraft_type"];
                        row["gas_id"] = rd["gas_id"];
                        row["ef_value"] = rd["ef_value"];
                        row["fc"] = rd["fc"];

                        efTable.Rows.Add(row);
                    });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// Sums lto × ef_value for one gas over every inventory whose year matches and every listed
        /// IPCC code. ipcc_gas_ass limits the result to gas/category pairs registered for this
        /// worksheet and supplies the emission unit. A record with NULL lto or ef_value adds
        /// nothing to the SQL SUM.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand selectCommand = CmdFactory.getDbCommand();
            string cmdText = "";

            #region build query
            try
            {
                cmdText = "SELECT SUM(a.lto * b.ef_value) as emissions, c.em_unit_id, b.e_nk ";
                cmdText += "FROM (((" + this.WorksheetName + " a ";
                cmdText += " INNER JOIN " + this.WorksheetName + "_data b ON b.record_id = a.record_id) ";
                cmdText += " INNER JOIN inventory i ON a.inventory_id = i.inventory_id) ";
                cmdText += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND b.gas_id = c.gas_id) ";
                cmdText += "WHERE ";
                cmdText += "c.worksheet = '" + this.WorksheetName + "' AND ";
                cmdText += "i.[year] = " + inventoryYear.ToString() + " AND ";
                cmdText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                cmdText += "b.gas_id = " + gasId.ToString() + " ";
                // Grouping by unit and notation key can produce several result rows; each becomes
                // its own Emission before they are combined.
                cmdText += "GROUP BY c.em_unit_id, b.e_nk";

                selectCommand.CommandText = cmdText;

                Emission em = null;

                CmdExecutor.executeReader(selectCommand, delegate(IDataRecord rd)
                    {
                        // em starts as null and each result row is added with Emission's +
                        // operator, so the result is the combination of all groups.
                        em += new Emission(gasId, rd);
                    });

                // When the query returns no rows, the result is a zero emission in Gg.
                return em ?? new Emission(gasId, 0, "Gg");
            }
            catch(Exception ex)
            {
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// Adds this worksheet's per-gas totals for one category and inventory into the liquid-fuel
        /// and total columns of a caller-supplied row.
        /// </summary>
        public void FillEnergyBackgroundTable1Row(Inventory inventory, string ipccCode, DataRow row)
        {
            #region fill
            DbCommand cmd = CmdFactory.getDbCommand();
            // The per-LTO factor times the LTO count is divided by 1,000,000. For example, 1,000
            // LTO × 2,500 = 2,500,000, which is stored as 2.5.
            string queryString = "SELECT SUM((a.lto * b.ef_value)/1000000) as emissions, b.gas_id, a.a_nk, b.e_nk ";
            queryString += "FROM (" + this.WorksheetName + " a ";
            queryString += "INNER JOIN " + this.WorksheetName + "_data b ON a.record_id = b.record_id) ";
            queryString += "WHERE ";
            queryString += "a.ipcc_code = '" + ipccCode + "' AND ";
            queryString += "a.inventory_id = " + inventory.InventoryId.ToString() + " ";
            queryString += "GROUP BY b.gas_id, a.a_nk, b.e_nk";
            cmd.CommandText = queryString;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                double emissions = Utilities.Convert2DoubleOrDefault(rd["emissions"], 0);
                string energyColumnName = string.Empty;
                string energyColumnSumName = string.Empty;
                // Gas ids 1, 2 and 3 pick the CO2, CH4 and N2O columns.
                switch ((short)rd["gas_id"])
                {
                    case 1:
                        energyColumnName = "e_liquid_co2";
                        energyColumnSumName = "total_co2";
                        break;
                    case 2:
                        energyColumnName = "e_liquid_ch4";
                        energyColumnSumName = "total_ch4";
                        break;
                    case 3:
                        energyColumnName = "e_liquid_n2o";
                        energyColumnSumName = "total_n2o";
                        break;
                }

                // The value is added, not assigned, so several result groups of the same gas
                // (split by a_nk and e_nk) build up in one cell. Columns the target table lacks
                // are skipped.
                if (row.Table.Columns.Contains(energyColumnName))
                    row[energyColumnName] = Utilities.Convert2DoubleOrDefault(row[energyColumnName], 0) + emissions;

                if (row.Table.Columns.Contains(energyColumnSumName))
                    row[energyColumnSumName] = Utilities.Convert2DoubleOrDefault(row[energyColumnSumName], 0) + emissions;
            });
            #endregion
        }

        /// <summary>
        /// This worksheet supplies no activity list; the result is always empty.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        /// <summary>
        /// After the base cleanup, the per-gas rows in the _data table for the same inventory and
        /// category are deleted too.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            base.ClearDatabaseTables(inventoryId, ipccCode);

            DbCommand deleteCmd = CmdFactory.getDbCommand();
            string deleteStmt = "DELETE FROM " + WorksheetName + "_data WHERE ";
            deleteStmt += "inventory_id = " + inventoryId.ToString() + " AND ";
            deleteStmt += "ipcc_code = '" + ipccCode + "'";
            deleteCmd.CommandText = deleteStmt;
            CmdExecutor.executeNonQuery(deleteCmd);
        }

        /// <summary>
        /// Writes one "record" element per master row of the category, wrapping a worksheet1A3aT2
        /// element with the fields and one "data" child per gas row. NULL numbers and documentation
        /// become empty elements marked nil in the XML Schema instance namespace. Numbers are
        /// written culture-invariant so SaveXmlRecord can parse them back.
        /// </summary>
        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand selectCommand = CmdFactory.getDbCommand();
            // A separate command is used because the outer reader is still open while each
            // record's gas rows are read.
            DbCommand innerCommand = CmdFactory.getDbCommand();
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            string query = "";
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            query = "SELECT record_id, fuel_id, aircraft_type, lto, fc, a_nk, documentation ";
            query += "FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            selectCommand.CommandText = query;
            CmdExecutor.executeReader(selectCommand, delegate(IDataRecord rd)
            {
                #region fill table
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1A3aT2");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fuelId");
                xmlDataElement.InnerText = rd["fuel_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("aircraftType");
                // The direct cast expects aircraft_type to be present, matching the non-nullable
                // grid column.
                xmlDataElement.InnerText = (string)rd["aircraft_type"];
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("lto");
                if (rd["lto"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["lto"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fuelConsumption");
                if (rd["fc"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["fc"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);
                #endregion

                #region emissions
                query = "SELECT gas_id, ef_value, e_nk ";
                query += "FROM " + this.WorksheetName + "_data WHERE ";
                query += "record_id = " + rd["record_id"].ToString();
                innerCommand.CommandText = query;
                XmlElement data = null;
                // A nested reader loops over every gas row of the current record; each row becomes
                // its own "data" element.
                CmdExecutor.executeReader(innerCommand, delegate(IDataRecord innerRd)
                {
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("data");

                    data = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    data.InnerText = innerRd["gas_id"].ToString();
                    xmlDataElement.AppendChild(data);

                    data = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                    if (innerRd["ef_value"] != DBNull.Value)
                        data.InnerText = Utilities.ToCultureInvariantString(innerRd["ef_value"]);
                    else
                        data.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlDataElement.AppendChild(data);

                    data = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    // e_nk is cast straight to string, so a NULL notation key in the _data table
                    // would make this cast throw.
                    data.InnerText = (string)innerRd["e_nk"];
                    xmlDataElement.AppendChild(data);

                    xmlElement.AppendChild(xmlDataElement);
                });
                #endregion

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record back in and inserts it under the current inventory.
        /// ReadToFollowing only moves forward, so elements must appear in the order
        /// FillXmlWorksheetData writes them. A record whose IPCC code is not in ipccList is skipped
        /// before anything is written.
        /// </summary>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
                return;
            // The callback gets the raw code before it is quoted for SQL.
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("fuelId");
            string fuelId = ToNumericQueryValue(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("aircraftType");
            string aircraftType = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("lto");
            string lto;
            // The nil attribute is checked before ReadString because a nil element has no text.
            // The lookup uses the prefixed name "xsi:nil", so it depends on the export using that
            // prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                lto = "NULL";
            else
                lto = ToNumericQueryValue(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("fuelConsumption");
            string fuelConsumption;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fuelConsumption = "NULL";
            else
                fuelConsumption = ToNumericQueryValue(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // insert record
            query = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, fuel_id, aircraft_type, lto, ";
            query += "fc, a_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += ipccCode + ", " + fuelId + ", " + aircraftType + ", " + lto + ", ";
            query += fuelConsumption + ", ";
            query += adNotationKey + ", " + documentation + ")";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // get record id
            query = "SELECT @@IDENTITY";
            cmd.CommandText = query;
            // The new record_id links every gas row inserted in the loop below.
            int recordId = (int)CmdExecutor.executeScalar(cmd);

            string gasId;
            string efValue;
            string eNk;
            // iterate between data
            while (xmlRecord.ReadToFollowing("data"))
            {
                xmlRecord.ReadToFollowing("gasId");
                gasId = ToNumericQueryValue(xmlRecord.ReadString());

                xmlRecord.ReadToFollowing("emissionFactor");
                if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    efValue = "NULL";
                else
                    efValue = ToNumericQueryValue(xmlRecord.ReadString());

                xmlRecord.ReadToFollowing("emNotationKey");
                // Quotes in the notation key are doubled so the value stays a single SQL literal.
                eNk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

                // insert data
                query = "INSERT INTO " + this.WorksheetName + "_data (record_id, inventory_id, ipcc_code, gas_id, ef_value, e_nk) VALUES (";
                query += recordId.ToString() + ", " + ShrItems.CurrentInventory.InventoryId + ", ";
                query += ipccCode + ", " + gasId + ", " + efValue + ", " + eNk + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Lets only numeric text into SQL: text that parses as an invariant-culture float comes
        /// back trimmed, and anything else, including null, becomes NULL. For example, " 1.5e3 "
        /// gives "1.5e3", while "1,5" fails because Float style allows no thousands separator, so
        /// it gives "NULL".
        /// </summary>
        private static string ToNumericQueryValue(string value)
        {
            double number;
            if (value != null && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return value.Trim();
            return "NULL";
        }

        /// <summary>
        /// Runs ComputeEmissions once for each gas id 1–3, converts each result to Gg, and adds it
        /// to the existing em_co2, em_ch4 and em_n2o values of the row.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value; 
            row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
            row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 3).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            
        }

        /// <summary>
        /// The legends are localized texts from getText. The factor legends put the gas formula in
        /// front of a shared text and add the kg/LTO unit.
        /// </summary>
        private string LegendAircraftType { get { return getText(1868); } }
        private string LegendFuel { get { return string.Format("{0}", getText(199)); } }
        private string LegendLto { get { return string.Format("{0}", getText(1869)); } }
        private string LegendEmissionFactorCO2 { get { return string.Format("CO2 {0} (kg/LTO)", getText(1870)); } }
        private string LegendEmissionFactorCH4 { get { return string.Format("CH4 {0} (kg/LTO)", getText(1870)); } }
        private string LegendEmissionFactorN2O { get { return string.Format("N2O {0} (kg/LTO)", getText(1870)); } }
        private string LegendFc { get { return string.Format("{0} (kg/LTO)", getText(1871)); } }
    }
}
