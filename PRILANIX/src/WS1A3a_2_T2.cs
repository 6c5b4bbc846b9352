/*
 * Keeps one worksheet table of fuel consumption records, keyed by inventory, IPCC code and fuel,
 * plus a companion "_data" table that holds one emission factor row per gas for each record. LTO
 * figures from worksheet_1A3a_t2 are joined in. InitializeIpccDataTable sets up the grid columns
 * and the editable parameters, FillWorksheetData loads rows for the selected inventory, category
 * and gas from ShrItems, and ModifyRow writes each edited row back. ComputeEmissions subtracts the
 * LTO share from the entered consumption and multiplies the rest by the emission factor;
 * AddEmissions and FillEnergyBackgroundTable1Row call it for gas ids 1, 2 and 3.
 * FillXmlWorksheetData and SaveXmlRecord export and import records using the same element order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using System.Data;
using System.Data.Common;

namespace PRILANIX
{
    class ws1A3a_2_T2 : AWorksheet
    {
        /// <summary>
        /// Passes the worksheet name and XML element name to AWorksheet; WorksheetName is used as
        /// the database table name, with "_data" appended for the emission factor table.
        /// </summary>
        public ws1A3a_2_T2(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) { }

        #region methods overriden commun to all worksheet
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
        /// Copies every record of the source inventory into the target inventory, then copies that
        /// record's per-gas emission factor rows so they point at the new record_id. innerCmd runs
        /// the writes while cmd's reader is still open on the source rows, so the copies are made
        /// one record at a time.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            DbCommand innerCmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;

            cmdText = "SELECT record_id, ipcc_code, fuel_id, ";
            cmdText += "conv_factor, consumption, documentation, a_nk ";
            cmdText += "FROM " + WorksheetName + " WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = cmdText;

            // Runs once for each source record; cmdText is reused here to build the insert,
            // identity and copy statements for that record.
            CmdExecutor.executeReader(cmd, rd =>
            {
                cmdText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, fuel_id, conv_factor, ";
                cmdText += "consumption, documentation, a_nk) VALUES (";
                cmdText += targetInventory.InventoryId.ToString() + ", '";
                cmdText += rd["ipcc_code"].ToString() + "', ";
                cmdText += rd["fuel_id"].ToString() + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(rd["conv_factor"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(rd["consumption"]) + ", ";
                cmdText += Utilities.FormatStringToQueryValue(rd["documentation"], "NULL") + ", ";
                // A null documentation becomes SQL NULL, but a null a_nk becomes an empty string.
                // This matches the empty-string default of the a_nk grid column.
                cmdText += Utilities.FormatStringToQueryValue(rd["a_nk"], "''") + ")";

                // Execute query to insert new record into activity sheet
                innerCmd.CommandText = cmdText;
                this.CmdExecutor.executeNonQuery(innerCmd);

                // Retrieve latest record_id for that activity
                cmdText = "SELECT @@IDENTITY";
                innerCmd.CommandText = cmdText;
                int recordId = (int)this.CmdExecutor.executeScalar(innerCmd);

                // Copy emission factors
                cmdText = "INSERT INTO " + WorksheetName + "_data (record_id, inventory_id, ipcc_code, fuel_id, gas_id, ef_value, e_nk) ";
                cmdText += "SELECT " + recordId.ToString() + ", " + targetInventory.InventoryId.ToString() + ", ";
                cmdText += "ipcc_code, fuel_id, gas_id, ef_value, e_nk ";
                cmdText += "FROM " + WorksheetName + "_data ";
                cmdText += "WHERE record_id = " + rd["record_id"].ToString();

                innerCmd.CommandText = cmdText;
                this.CmdExecutor.executeNonQuery(innerCmd);
            });
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch. The column order is the display order, and the
        /// order of Parameters matters because the emission factor parameters below refer to
        /// Parameters[0].
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            // The row identifier is keyed by fuel_id through the fuel column, so rows are matched
            // by fuel rather than by record_id.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            // Reinitialize parameters
            Parameters.Clear();

            // record_id allows DBNull because rows built from LTO data that have no stored record
            // yet carry no id; ModifyRow treats DBNull as the signal to insert.
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("fuel", typeof(Fuel));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Fuel, short>(ipccDataTable.TableName, "fuel_id", LegendFuel, "fuel_id"));

            #region Additional Info
            // lto, lto_consumption and em_gg_lto are read-only values taken from the LTO worksheet
            // and are never written back by ModifyRow.
            column = new DataColumn("lto", System.Type.GetType("System.Int32"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("lto_consumption", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            #endregion

            column = new DataColumn("conv_factor", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // This is the first entry added after Parameters.Clear, so it sits at index 0 and
            // becomes the parent of the three emission factor parameters.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendConversionFactor, ParameterType.Other));

            column = new DataColumn("consumption", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendFuelConsumption,
                        ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // All three emission factor parameters point at the same ef_value column of the _data
            // table. They are told apart only by the gas_id primary key value added right after
            // each one: 1 for the CO2 legend, 2 for CH4 and 3 for N2O.
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1A3a_2_t2_data", "ef_value", LegendEmissionFactorCO2, ParameterType.EmissionFactor, "e_nk"));
            // Parameters[Count - 1] is the emission factor parameter just added; its parent is the
            // conversion factor parameter at index 0.
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];
            Parameters[Parameters.Count - 1].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", 1)));

            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1A3a_2_t2_data", "ef_value", LegendEmissionFactorCH4, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];
            Parameters[Parameters.Count - 1].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", 2)));

            Parameters.Add(new TimeseriesParameter<double?, int>(
                "worksheet_1A3a_2_t2_data", "ef_value", LegendEmissionFactorN2O, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];
            Parameters[Parameters.Count - 1].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", 3)));

            #region Additional Info
            // Only one ef_value and one em_gg_lto column exist in the grid. Which gas they show
            // depends on ShrItems.Gas when FillWorksheetData runs.
            column = new DataColumn("em_gg_lto", typeof(double));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            #endregion

            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // The notation key columns default to an empty string instead of DBNull, and ModifyRow
            // writes them the same way.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads one grid row per LTO fuel of the current inventory and IPCC category, for the gas
        /// chosen in ShrItems.Gas. It is called after InitializeIpccDataTable, whose column names
        /// it fills.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";
            ipccDataTable.Clear();

            try
            {
                // The LTO table drives the query through left joins. A fuel that has LTO data but
                // no record in this worksheet still appears, with record_id, conv_factor,
                // consumption and ef_value returned as NULL.
                query = "SELECT ws.record_id, lto.fuel_id, SUM(lto.lto) as lto, SUM(lto.lto * lto.fc) as lto_consumption, ";
                // em_gg_lto sums LTO count times the LTO emission factor of the selected gas,
                // divided by 1,000,000. For example, 200 LTO at 5000 gives 1,000,000 / 1,000,000 =
                // 1.
                query += "SUM((lto.lto * ltows.ef_value)/1000000) as em_gg_lto, ";
                query += "ws.conv_factor, ws.consumption, wsd.ef_value, ";
                query += "ws.a_nk, wsd.e_nk, ws.documentation ";
                query += "FROM (((worksheet_1A3a_t2 lto ";
                // The gas filter sits in the join conditions and not in WHERE. A record with no
                // factor for this gas keeps its row, and ef_value comes back NULL.
                query += "LEFT JOIN worksheet_1A3a_t2_data ltows ON (ltows.record_id = lto.record_id AND ltows.gas_id=" + ShrItems.Gas.Id + ")) ";
                query += "LEFT JOIN " + WorksheetName + " ws ON (lto.inventory_id = ws.inventory_id AND lto.ipcc_code = ws.ipcc_code AND lto.fuel_id = ws.fuel_id)) ";
                query += "LEFT JOIN " + WorksheetName + "_data wsd ON (wsd.record_id = ws.record_id AND wsd.gas_id=" + ShrItems.Gas.Id + ")) ";
                query += "WHERE ";
                query += "lto.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                query += "lto.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
                // Grouping includes the worksheet columns so the LTO sums stay per fuel. Only one
                // ws and wsd row can match each fuel and gas if the row count is to stay one per
                // fuel.
                query += "GROUP BY ws.record_id, lto.fuel_id, ws.conv_factor, ws.consumption, wsd.ef_value, ws.a_nk, wsd.e_nk, ws.documentation ";
                query += "ORDER BY lto.fuel_id";

                cmd.CommandText = query;

                this.CmdExecutor.executeReader(cmd, rd =>
                {
                    // The cast expects fuel_id to arrive as a 16-bit value; another database type
                    // would make the unboxing cast throw.
                    Fuel fuel = Managers.MngFuel.GetItem((short)rd["fuel_id"]);
                    DataRow row = ipccDataTable.NewRow();

                    row["record_id"] = rd["record_id"];
                    row["fuel"] = fuel;
                    row["lto"] = rd["lto"];
                    row["lto_consumption"] = rd["lto_consumption"];
                    row["em_gg_lto"] = rd["em_gg_lto"];
                    // When no conversion factor is stored, the fuel's DefaultNcv divided by
                    // 1,000,000 is shown instead; a DefaultNcv of 43000 gives 0.043. This default
                    // is not saved until the row is modified.
                    row["conv_factor"] = Utilities.Convert2DoubleOrDefault(rd["conv_factor"], fuel.DefaultNcv / 1000000);
                    row["consumption"] = rd["consumption"];
                    row["ef_value"] = rd["ef_value"];
                    row["a_nk"] = Utilities.Convert2StringOrDefault(rd["a_nk"], string.Empty);
                    row["e_nk"] = Utilities.Convert2StringOrDefault(rd["e_nk"], string.Empty);
                    row["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception e) { throw e; }
        }

        protected override void AddRow(DataRow row)
        {

        }

        /// <summary>
        /// Saves one edited grid row. It inserts or updates the worksheet record, then updates the
        /// emission factor of the current gas or inserts it when none exists yet. A row without a
        /// Fuel object is skipped.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            Fuel fuel = row["fuel"] as Fuel;

            if (fuel == null)
            {
                return;
            }

            #region Declarations
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            int recordId;
            #endregion

            // A DBNull record_id means the row came from LTO data only, so a record is inserted
            // and its new id is written back into the row. A later edit of the same row then takes
            // the UPDATE branch.
            if (row["record_id"] == DBNull.Value)
            {
                query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, fuel_id, ";
                query += "conv_factor, consumption, a_nk, documentation) VALUES (";
                query += ShrItems.CurrentInventory.InventoryId + ", ";
                query += "'" + ShrItems.IpccCategory.IpccCode + "', " + fuel.FuelId + ", ";
                query += Utilities.FormatNumberToQueryValue(row["conv_factor"]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row["consumption"]) + ", ";
                query += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
                query += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);

                // Get record ID
                query = "SELECT @@IDENTITY";
                cmd.CommandText = query;

                recordId = (int)CmdExecutor.executeScalar(cmd);

                row["record_id"] = recordId;
            }
            else
            {
                recordId = (int)row["record_id"];

                query = "UPDATE " + WorksheetName + " SET ";
                query += "conv_factor = " + Utilities.FormatNumberToQueryValue(row["conv_factor"]) + ", ";
                query += "consumption = " + Utilities.FormatNumberToQueryValue(row["consumption"]) + ", ";
                query += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
                query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                query += "WHERE record_id = " + recordId;

                cmd.CommandText = query;

                CmdExecutor.executeNonQuery(cmd);
            }

            // Update emission factor
            query = "UPDATE " + WorksheetName + "_data SET ";
            query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            query += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + " ";
            query += "WHERE record_id = " + recordId + " AND ";
            query += "gas_id = " + ShrItems.Gas.Id;

            cmd.CommandText = query;

            // It the emission factor wasn't updated then, insert new record
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO " + WorksheetName + "_data (record_id, inventory_id, ipcc_code, ";
                query += "fuel_id, gas_id, ef_value, e_nk) VALUES (";
                query += recordId + ", " + ShrItems.CurrentInventory.InventoryId + ", ";
                query += "'" + ShrItems.IpccCategory.IpccCode + "', " + fuel.FuelId + ", " + ShrItems.Gas.Id + ", ";
                query += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
                query += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ")";
                cmd.CommandText = query;

                CmdExecutor.executeNonQuery(cmd);
            }
        }

        protected override void DeleteRow(DataRow row)
        {
            // Nothing to do!
        }

        /// <summary>
        /// Defines the three read-only columns that fillEFTable fills.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn column = null;
            column = new DataColumn("fuel_id", System.Type.GetType("System.Int16"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads every row of cl_table_3_6_4 into efTable without filtering by fuel or gas.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText;

            try
            {
                efTable.Clear();

                cmdText = "SELECT fuel_id, gas_id, ef_value FROM cl_table_3_6_4";

                cmd.CommandText = cmdText;

                this.CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = efTable.NewRow();

                    row["fuel_id"] = rd["fuel_id"];
                    row["gas_id"] = rd["gas_id"];
                    row["ef_value"] = rd["ef_value"];

                    efTable.Rows.Add(row);
                });
            }
            catch (Exception e) { throw e; }
        }

        /// <summary>
        /// Compute emissions using gasID and ipccCode passed as parameters and a year.
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <param name="ipccCodeList"></param>
        /// <param name="gasId"></param>
        /// <returns>Returns emissions.</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList,
                short gasId)
        {
            #region Declarations
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";
            int inventoryId;
            #endregion

            try
            {
                // Any failure to resolve the year is caught and reported as zero emissions.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (Exception)
            {
                return new Emission(gasId, 0, "Gg");
            }

            try
            {
                // Same LTO-driven join as FillWorksheetData, but over a list of IPCC codes and for
                // the gasId argument, without the LTO emission factor sums.
                query = "SELECT lto.fuel_id, SUM(lto.lto * lto.fc) as lto_consumption, ";
                query += "ws.conv_factor, ws.consumption, wsd.ef_value, wsd.e_nk ";
                query += "FROM ((worksheet_1A3a_t2 lto ";
                query += "LEFT JOIN " + WorksheetName + " ws ON (lto.inventory_id = ws.inventory_id AND lto.ipcc_code = ws.ipcc_code AND lto.fuel_id = ws.fuel_id)) ";
                query += "LEFT JOIN " + WorksheetName + "_data wsd ON (wsd.record_id = ws.record_id AND wsd.gas_id=" + gasId + ")) ";
                query += "WHERE ";
                query += "lto.inventory_id = " + inventoryId + " AND ";
                query += "lto.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") ";
                query += "GROUP BY lto.fuel_id, ws.conv_factor, ws.consumption, wsd.ef_value, wsd.e_nk";


                cmd.CommandText = query;

                Emission em = null;

                CmdExecutor.executeReader(cmd, rd =>
                {
                    // Missing values count as 0. A fuel with LTO data but no record of its own
                    // therefore contributes (0 - ltoConsumption * 0) * 0 = 0.
                    double ltoConsumption = Utilities.Convert2DoubleOrDefault(rd["lto_consumption"], 0);
                    double convFactor = Utilities.Convert2DoubleOrDefault(rd["conv_factor"], 0);
                    double consumption = Utilities.Convert2DoubleOrDefault(rd["consumption"], 0);
                    double efvalue = Utilities.Convert2DoubleOrDefault(rd["ef_value"], 0);
                    // The LTO fuel mass is turned into energy by the conversion factor and
                    // subtracted from consumption. For example, consumption 100, LTO consumption
                    // 1000 and conv_factor 0.043 leave 100 - 43 = 57; with ef_value 3000 this
                    // gives 171000.
                    double tierEmission = (consumption - (ltoConsumption * convFactor)) * efvalue;

                    string emissionNotationKey = Utilities.Convert2StringOrDefault(rd["e_nk"], string.Empty);

                    // em starts as null and collects each row's Emission through the Emission +
                    // operator.
                    em += new Emission(gasId, tierEmission, 12, emissionNotationKey);
                });

                return (em ?? new Emission(gasId, 0, "Gg"));
            }
            catch (Exception e) { throw e; }
        }

        /// <summary>
        /// Adds this category's fuel consumption and its CO2, CH4 and N2O emissions (gas ids 1, 2,
        /// 3, in Gg) onto the values already in the row. Other worksheets can add into the same
        /// row. Columns the row's table lacks are skipped, and a DBNull value counts as 0.
        /// </summary>
        public void FillEnergyBackgroundTable1Row(Inventory inventory, string ipccCode, DataRow row)
        {
            double co2 = this.ComputeEmissions(inventory.Year, new ArrayList() { ipccCode }, 1).ToGg().Value;
            double ch4 = this.ComputeEmissions(inventory.Year, new ArrayList() { ipccCode }, 2).ToGg().Value;
            double n2o = this.ComputeEmissions(inventory.Year, new ArrayList() { ipccCode }, 3).ToGg().Value;

            if (row.Table.Columns.Contains("a_liquid"))
            {
                // The activity added here is the plain sum of stored consumption; unlike the
                // emissions, it is not reduced by the LTO share.
                row["a_liquid"] = Utilities.Convert2DoubleOrDefault(row["a_liquid"], 0) +
                    this.getTotalFuelConsumption(inventory, ipccCode);
            }

            if (row.Table.Columns.Contains("e_liquid_co2"))
            {
                row["e_liquid_co2"] = Utilities.Convert2DoubleOrDefault(row["e_liquid_co2"], 0) + co2;
            }
            if (row.Table.Columns.Contains("total_co2"))
            {
                row["total_co2"] = Utilities.Convert2DoubleOrDefault(row["total_co2"], 0) + co2;
            }

            if (row.Table.Columns.Contains("e_liquid_ch4"))
            {
                row["e_liquid_ch4"] = Utilities.Convert2DoubleOrDefault(row["e_liquid_ch4"], 0) + ch4;
            }
            if (row.Table.Columns.Contains("total_ch4"))
            {
                row["total_ch4"] = Utilities.Convert2DoubleOrDefault(row["total_ch4"], 0) + ch4;
            }

            if (row.Table.Columns.Contains("e_liquid_n2o"))
            {
                row["e_liquid_n2o"] = Utilities.Convert2DoubleOrDefault(row["e_liquid_n2o"], 0) + n2o;
            }
            if (row.Table.Columns.Contains("total_n2o"))
            {
                row["total_n2o"] = Utilities.Convert2DoubleOrDefault(row["total_n2o"], 0) + n2o;
            }
        }

        /// <summary>
        /// Sums consumption over all fuels of the inventory and IPCC code. SUM returns NULL when
        /// nothing matches, which converts to 0.
        /// </summary>
        private double getTotalFuelConsumption(Inventory inventory, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "SELECT SUM(consumption) FROM " + WorksheetName + " WHERE ";

            query += "inventory_id = " + inventory.InventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;

            object totalFuelConsumption = CmdExecutor.executeScalar(cmd);

            return Utilities.Convert2DoubleOrDefault(totalFuelConsumption, 0);
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Returns an empty list, so callers get no activity entries from this worksheet.
            return new List<Activity>();
        }

        /// <summary>
        /// The base class clears the main table first; the _data rows of the same inventory and
        /// IPCC code are then deleted by their own ipcc_code and inventory_id columns.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            base.ClearDatabaseTables(inventoryId, ipccCode);

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "DELETE FROM " + WorksheetName + "_data WHERE ";

            query += "inventory_id = " + inventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;

            CmdExecutor.executeNonQuery(cmd);
        }
        #endregion

        #region XML Implementation
        /// <summary>
        /// Writes one record element per worksheet row of the current inventory and given IPCC
        /// code, each with a nested data element for every stored gas row. SaveXmlRecord reads
        /// these elements back in the same order, so renaming or reordering them breaks import.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            DbCommand innerCommand = CmdFactory.getDbCommand();
            // These elements are declared outside the lambdas and reassigned for every row and
            // every gas row; each must be appended before the next one is created.
            XmlElement xmlRecordElement = null, xmlElement = null, xmlDataElement = null;
            string query;
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            query = "SELECT record_id, fuel_id, conv_factor, consumption, a_nk, documentation ";
            query += "FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;
            this.CmdExecutor.executeReader(cmd, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1A3a2T2");
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fuelId");
                xmlDataElement.InnerText = rd["fuel_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("convFactor");
                if (rd["conv_factor"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["conv_factor"]);
                }
                else
                {
                    // Null numeric and documentation values are written as empty elements marked
                    // nil in the XML Schema instance namespace, instead of as empty text that
                    // would not parse as a number.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("consumption");
                if (rd["consumption"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["consumption"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // a_nk is written as plain text even when null, since a DBNull becomes an empty
                // string through ToString.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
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

                // Fill emission data
                query = "SELECT gas_id, ef_value, e_nk ";
                query += "FROM " + WorksheetName + "_data WHERE ";
                query += "record_id = " + rd["record_id"].ToString();

                innerCommand.CommandText = query;
                // The inner reader runs on its own command while the outer reader is still open,
                // giving one data element per _data row of this record.
                this.CmdExecutor.executeReader(innerCommand, innerRd =>
                {
                    XmlElement data = null;

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("data");

                    data = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    data.InnerText = innerRd["gas_id"].ToString();
                    xmlDataElement.AppendChild(data);

                    data = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                    if (innerRd["ef_value"] != DBNull.Value)
                    {
                        data.InnerText = Utilities.ToCultureInvariantString(innerRd["ef_value"]);
                    }
                    else
                    {
                        data.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlDataElement.AppendChild(data);

                    data = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    // The direct string cast expects e_nk to be non-null; a DBNull there would
                    // throw.
                    data.InnerText = (string)innerRd["e_nk"];
                    xmlDataElement.AppendChild(data);

                    xmlElement.AppendChild(xmlDataElement);
                });

                xmlRecordElement.AppendChild(xmlElement);

                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Imports one record element written by FillXmlWorksheetData. Each value is found with
        /// ReadToFollowing in document order, so the elements must appear in the exported order. A
        /// record whose IPCC code is not in ipccList is skipped before anything is written.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query;

            string ipccCode, fuelId, convFactor, consumption, ad_nk, documentation;
            string gasId, ef_value, em_nk;
            int recordId = -1;

            // Get record IPCC category
            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode)) return;
            else
                handleIpccCode(ipccCode);

            // The code is quoted here once and reused in both INSERT statements below.
            ipccCode = "'" + ipccCode + "'";

            // Get fuel id
            xmlRecord.ReadToFollowing("fuelId");
            fuelId = ToQueryShort(xmlRecord.ReadString());

            // Get Conversion factor
            xmlRecord.ReadToFollowing("convFactor");
            // A null value is detected by the attribute's qualified name xsi:nil; a nil element
            // becomes SQL NULL instead of being parsed.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                convFactor = "NULL";
            else
                convFactor = ToQueryDouble(xmlRecord.ReadString());

            // Get consumption
            xmlRecord.ReadToFollowing("consumption");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                consumption = "NULL";
            else
                consumption = ToQueryDouble(xmlRecord.ReadString());

            // Get adNotationKey
            xmlRecord.ReadToFollowing("adNotationKey");
            // Single quotes are doubled so the text stays one SQL string literal; O'Brien becomes
            // 'O''Brien'.
            ad_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Get documentation
            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Add activity data to worksheet
            query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, fuel_id, conv_factor, ";
            query += "consumption, a_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += ipccCode + ", " + fuelId + ", " + convFactor + ", ";
            query += consumption + ", " + ad_nk + ", " + documentation + ")";
            cmd.CommandText = query;

            CmdExecutor.executeNonQuery(cmd);

            // Get new record id
            query = "SELECT @@IDENTITY";
            cmd.CommandText = query;
            recordId = (int)CmdExecutor.executeScalar(cmd);

            // Start adding emission factors
            while (xmlRecord.ReadToFollowing("data"))
            {
                // Get gas id
                xmlRecord.ReadToFollowing("gasId");
                gasId = ToQueryShort(xmlRecord.ReadString());

                // Get Emission factor
                xmlRecord.ReadToFollowing("emissionFactor");
                if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    ef_value = "NULL";
                else
                    ef_value = ToQueryDouble(xmlRecord.ReadString());

                // Get emission factor notation key
                xmlRecord.ReadToFollowing("emNotationKey");
                em_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

                query = "INSERT INTO " + WorksheetName + "_data (record_id, inventory_id, ipcc_code, fuel_id, gas_id, ef_value, e_nk) VALUES (";
                query += recordId + ", " + ShrItems.CurrentInventory.InventoryId + ", ";
                query += ipccCode + ", " + fuelId + ", " + gasId + ", " + ef_value + ", " + em_nk + ")";
                cmd.CommandText = query;

                CmdExecutor.executeNonQuery(cmd);
            }
        }

        private static string ToQueryShort(string value)
        {
            // Parses with the invariant culture and writes the number back, so only a valid 16-bit
            // integer reaches the query: " 7 " becomes "7". Text that is not a number throws
            // FormatException, and 40000 throws OverflowException.
            return short.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private static string ToQueryDouble(string value)
        {
            // Accepts exponents and thousands separators in the invariant culture, so "1,234.5"
            // parses as 1234.5 before FormatNumberToQueryValue formats it for the query.
            return Utilities.FormatNumberToQueryValue(double.Parse(value.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture));
        }
        #endregion

        #region IEmissions implementation
        /// <summary>
        /// Adds the Gg emissions of gas ids 1, 2 and 3 for the aggregate's IPCC codes onto em_co2,
        /// em_ch4 and em_n2o; a DBNull already in the row counts as 0.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) +
                ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
            row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) +
                ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
            row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) +
                ComputeEmissions(year, ipccAggList.IpccCodeList, 3).ToGg().Value;
        }
        #endregion

        #region IUncertaintyAnalysis implementation
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
                                                    short yearBase, short yearT)
        {
            // No uncertainty info
        }
        #endregion

        #region Properties
        private string LegendFuel
        {
            // Legends are built from getText lookups with fixed unit suffixes, and are used as the
            // parameter captions in InitializeIpccDataTable.
            get { return string.Format("{0}", getText(199)); }
        }

        private string LegendConversionFactor
        {
            get { return string.Format("{0} (TJ/kg)", getText(218)); }
        }

        private string LegendFuelConsumption
        {
            get { return string.Format("{0} (TJ)", getText(1877)); }
        }

        private string LegendEmissionFactorCO2
        {
            // The three emission factor legends share the same text lookup and differ only in the
            // gas prefix.
            get { return string.Format("CO2 {0} (kg/TJ)", getText(1878)); }
        }

        private string LegendEmissionFactorCH4
        {
            get { return string.Format("CH4 {0} (kg/TJ)", getText(1878)); }
        }

        private string LegendEmissionFactorN2O
        {
            get { return string.Format("N2O {0} (kg/TJ)", getText(1878)); }
        }
        #endregion
    }
}
