/*
 * Keeps a 2E manager worksheet table in step with its four dependent tables: worksheet_2E_t2a,
 * worksheet_2E_t2a_bpg, worksheet_2E_t2b and worksheet_2E_t2b_bpg. All of it runs as SQL text
 * through CmdFactory commands and CmdExecutor. Each manager row is keyed by plant and gas and
 * holds heel plus consumption, emission and decomposition values. These are shown as totals when
 * the current tier id is 3 and as CVD and etching pairs otherwise. Adding or changing a row
 * spreads its heel to the plant's other rows; add, change and delete all prune
 * worksheet_2E_manager_bp. Inventory copy, XML export and import carry each manager record_id to
 * its dependent rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet class for the category 2E manager table.
    /// </summary>
    class ws2E_Manager : AWorksheet
    {
        /// <summary>
        /// Text id of the units legend.
        /// </summary>
        private const int UnitsTextId = 162;

        /// <summary>
        /// Initializes a new ws2E_Manager instance
        /// </summary>
        /// <param name="worksheetName"></param>
        /// <param name="xmlElementName"></param>
        public ws2E_Manager(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            // no-op
        }

        /// <summary>
        /// Initializes the inventory-specific worksheet data
        /// </summary>
        /// <param name="inventory"></param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // Do nothing
        }

        /// <summary>
        /// Initializes Activity Uncertainties (Inventory_Id specific)
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Nothing to do for manager tables
        }

        /// <summary>
        /// Initializes Emission Factor Uncertainties (Inventory_Id specific)
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Nothing to do for manager tables
        }

        /// <summary>
        /// Copy Activity data related to this worksheet from the source to the target inventory.
        /// </summary>
        /// <param name="sourceInventory">The inventory we're copying from</param>
        /// <param name="targetInventory">The inventory we're copying to</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Copy the record for Manager tables
            DbCommand baseCmd = CmdFactory.getDbCommand();
            // innerCmd is created once and reused for every statement inside the reader callback,
            // each statement replacing its CommandText before it runs.
            DbCommand innerCmd = CmdFactory.getDbCommand();
            // cmdText is captured by the callback below, where each statement starts with a plain
            // assignment, so no earlier text leaks into the next statement.
            string cmdText = string.Empty;

            // No ipcc_code filter is applied, so manager rows of every category stored in this
            // table for the source inventory are copied in one pass.
            cmdText = "SELECT record_id FROM " + WorksheetName + " WHERE inventory_id = "
                    + sourceInventory.InventoryId;
            baseCmd.CommandText = cmdText;
            // For each source record the manager row is copied first, because its new identity
            // value is the record_id every dependent copy must carry.
            CmdExecutor.executeReader(baseCmd, delegate(IDataRecord rd)
            {
                // The cast assumes record_id comes back as a 32-bit integer; any other type throws
                // InvalidCastException.
                int recordId = (int)rd["record_id"];

                // Manager table
                cmdText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, heel, ";
                cmdText += "cons_total, cons_cvd, cons_etching, ec_total, ec_cvd, ec_etching, dec_total, dec_cvd, dec_etching, documentation) ";
                // INSERT ... SELECT duplicates the row inside the database and swaps only
                // inventory_id. Both the total and the CVD/etching columns are copied, whatever
                // the tier.
                cmdText += "SELECT " + targetInventory.InventoryId + ", ipcc_code, gas_id, plant, heel, ";
                cmdText += "cons_total, cons_cvd, cons_etching, ec_total, ec_cvd, ec_etching, dec_total, dec_cvd, dec_etching, documentation ";
                cmdText += "FROM " + WorksheetName + " WHERE record_id = " + recordId;
                innerCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(innerCmd);
                // The identity is read straight after the INSERT so that it yields the record_id
                // just generated for the copy; any insert run in between would change the value
                // returned.
                cmdText = "SELECT @@Identity";
                innerCmd.CommandText = cmdText;
                // Example: if source record 17 is copied as record 42, every dependent row below
                // with record_id 17 is inserted again with record_id 42 and the target
                // inventory_id.
                int newRecordId = (int)CmdExecutor.executeScalar(innerCmd);

                // T2A table
                cmdText = "INSERT INTO worksheet_2E_t2a (record_id, inventory_id, ipcc_code, gas_id, use_rate, documentation, e_nk) ";
                // Dependent rows get both the new record_id and the target inventory and keep
                // their other fields; a source record with no T2A rows inserts nothing here.
                cmdText += "SELECT " + newRecordId + ", " + targetInventory.InventoryId + ", ";
                cmdText += "ipcc_code, gas_id, use_rate, documentation, e_nk ";
                cmdText += "FROM worksheet_2E_t2a WHERE record_id = " + recordId;
                innerCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(innerCmd);

                // T2A BPG table
                cmdText = "INSERT INTO worksheet_2E_t2a_bpg (record_id, inventory_id, ipcc_code, gas_id, bp_gas_id, ef_value, documentation, e_nk) ";
                // BPG rows keep bp_gas_id alongside gas_id, so each entry under the source record
                // reappears unchanged under the copy.
                cmdText += "SELECT " + newRecordId + ", " + targetInventory.InventoryId + ", ";
                cmdText += "ipcc_code, gas_id, bp_gas_id, ef_value, documentation, e_nk ";
                cmdText += "FROM worksheet_2E_t2a_bpg WHERE record_id = " + recordId;
                innerCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(innerCmd);

                // T2B table
                cmdText = "INSERT INTO worksheet_2E_t2b (record_id, inventory_id, ipcc_code, gas_id, use_rate_cvd, use_rate_etching, documentation, e_nk) ";
                // T2B carries separate CVD and etching use rates, and both are copied as they are.
                cmdText += "SELECT " + newRecordId + ", " + targetInventory.InventoryId + ", ";
                cmdText += "ipcc_code, gas_id, use_rate_cvd, use_rate_etching, documentation, e_nk ";
                cmdText += "FROM worksheet_2E_t2b WHERE record_id = " + recordId;
                innerCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(innerCmd);

                // T2B BPG table
                cmdText = "INSERT INTO worksheet_2E_t2b_bpg (record_id, inventory_id, ipcc_code, gas_id, bp_gas_id, ";
                cmdText += "ef_value_cvd, ef_value_etching, documentation, e_nk) ";
                cmdText += "SELECT " + newRecordId + ", " + targetInventory.InventoryId + ", ";
                cmdText += "ipcc_code, gas_id, bp_gas_id, ef_value_cvd, ef_value_etching, documentation, e_nk ";
                cmdText += "FROM worksheet_2E_t2b_bpg WHERE record_id = " + recordId;
                innerCmd.CommandText = cmdText;
                // Any further dependent table keyed by record_id would need the same INSERT ...
                // SELECT here and matching handling in DeleteRow, ClearDatabaseTables and the XML
                // methods.
                CmdExecutor.executeNonQuery(innerCmd);
            });
        }

        /// <summary>
        /// Initializes the IpccDataTable object
        /// </summary>
        /// <param name="ipccDataTable"></param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // settings of the ipccDataTable for ws2E_Manager
            ipccDataTable.Clear();
            // Columns are removed as well as rows, so a call after a tier change does not leave
            // the other tier's value columns behind.
            ipccDataTable.Columns.Clear();
            DataColumn column = null;
            // The row identifier takes record_id as its data indexer and collects plant and gas as
            // its identifying parameters below.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.DataIndexer);

            #region Columns
            // Parameters is emptied so that repeated initialisation does not register the time
            // series parameters twice.
            Parameters.Clear();
            // record_id, type: data indexer
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            // record_id may be null because a row added in the table has no id until AddRow stores
            // the identity value back into it.
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // plant, type: row identifier
            column = new DataColumn("plant", typeof(string));
            // Plant and gas may not be null; together they are the key that updateHeel and
            // updateBpManagerData work with.
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            // Plant is registered as a row identifier with the LegendPlant text as its title.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(
                column, LegendPlant));

            // gas_id, type: row identifier
            column = new DataColumn("gas_id", typeof(Int16));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            // Gas is registered as a Gas identifier mapped from short ids, with cell merging
            // switched off for it.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(column, LegendGas) { AllowCellMerging = false });

            // heel, type: double
            column = new DataColumn("heel", System.Type.GetType("System.Double"));
            // Heel is a plain nullable column rather than a time series parameter. updateHeel
            // keeps a single heel value for all rows of one plant.
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Tier id 3 shows one total per quantity, and every other tier shows CVD and etching
            // pairs. FillWorksheetData, AddRow and ModifyRow test the same tier, so it must not
            // change between initialisation and later reads or writes.
            if (ShrItems.IpccCategory.CurrentTier.Id == 3)
            {
                //cons_total, type: TimeseriesParameter
                column = new DataColumn("cons_total", System.Type.GetType("System.Double"));
                column.AllowDBNull = true;
                ipccDataTable.Columns.Add(column);
                // Each value column is a time series parameter of nullable double indexed by int,
                // tagged ParameterType.Other.
                Parameters.Add(new TimeseriesParameter<Double?, int>(
                    column, LegendCons, ParameterType.Other));

                // ec_total, type: TimeseriesParameter
                column = new DataColumn("ec_total", System.Type.GetType("System.Double"));
                column.AllowDBNull = true;
                ipccDataTable.Columns.Add(column);
                Parameters.Add(new TimeseriesParameter<Double?, int>(
                    column, LegendEc, ParameterType.Other));

                // dec_total, type: TimeseriesParameter
                column = new DataColumn("dec_total", System.Type.GetType("System.Double"));
                column.AllowDBNull = true;
                ipccDataTable.Columns.Add(column);
                Parameters.Add(new TimeseriesParameter<Double?, int>(
                    column, LegendDec, ParameterType.Other));
            }
            else
            {
                //cons_cvd, type: TimeseriesParameter
                column = new DataColumn("cons_cvd", System.Type.GetType("System.Double"));
                column.AllowDBNull = true;
                ipccDataTable.Columns.Add(column);
                Parameters.Add(new TimeseriesParameter<Double?, int>(
                    column, LegendConsCVD, ParameterType.Other));

                // cons_etching, type: TimeseriesParameter
                column = new DataColumn("cons_etching", System.Type.GetType("System.Double"));
                column.AllowDBNull = true;
                ipccDataTable.Columns.Add(column);
                Parameters.Add(new TimeseriesParameter<Double?, int>(
                    column, LegendConsEtching, ParameterType.Other));

                // ec_cvd, type: TimeseriesParameter
                column = new DataColumn("ec_cvd", System.Type.GetType("System.Double"));
                column.AllowDBNull = true;
                ipccDataTable.Columns.Add(column);
                Parameters.Add(new TimeseriesParameter<Double?, int>(
                    column, LegendEcCVD, ParameterType.Other));

                // ec_etching, type: TimeseriesParameter
                column = new DataColumn("ec_etching", System.Type.GetType("System.Double"));
                column.AllowDBNull = true;
                ipccDataTable.Columns.Add(column);
                Parameters.Add(new TimeseriesParameter<Double?, int>(
                    column, LegendEcEtching, ParameterType.Other));

                // dec_cvd, type: TimeseriesParameter
                column = new DataColumn("dec_cvd", System.Type.GetType("System.Double"));
                column.AllowDBNull = true;
                ipccDataTable.Columns.Add(column);
                Parameters.Add(new TimeseriesParameter<Double?, int>(
                    column, LegendDecCVD, ParameterType.Other));

                // dec_etching, type: TimeseriesParameter
                column = new DataColumn("dec_etching", System.Type.GetType("System.Double"));
                column.AllowDBNull = true;
                ipccDataTable.Columns.Add(column);
                Parameters.Add(new TimeseriesParameter<Double?, int>(
                    column, LegendDecEtching, ParameterType.Other));
            }
            // documentation, type: string
            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            // The empty-string default means a new row starts with documentation set to "" rather
            // than DBNull.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            #endregion
        }

        /// <summary>
        /// Fills the data table for the worksheet.
        /// </summary>
        /// <param name="ipccDataTable">The data table to fill</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // defines the database access objects
            DbCommand baseCmd = CmdFactory.getDbCommand();
            string cmdText = "";
            // Only rows are cleared here, so InitializeIpccDataTable must already have built the
            // columns for the current tier.
            ipccDataTable.Clear();

            try
            {
                // Both the total and the CVD/etching columns are selected; only the set matching
                // the current tier is copied into the row below.
                cmdText = "SELECT record_id, plant, gas_id, heel, cons_total, cons_cvd, cons_etching, ";
                cmdText += "ec_total, ec_cvd, ec_etching, dec_total, dec_cvd, dec_etching, documentation ";
                cmdText += "FROM " + WorksheetName + " WHERE ";
                cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                // Only rows of the current inventory and the selected ipcc code are loaded.
                cmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
                // Sorting by plant, then gas_id, keeps rows of one plant next to each other in the
                // table.
                cmdText += "ORDER BY plant, gas_id";
                baseCmd.CommandText = cmdText;
                // Each record becomes one new DataRow, and an empty result leaves the table empty.
                CmdExecutor.executeReader(baseCmd, delegate(System.Data.IDataRecord rd)
                {
                    // add a fresh row
                    DataRow row = ipccDataTable.NewRow();
                    // fill the row with data
                    row["record_id"] = rd["record_id"];
                    row["plant"] = rd["plant"];
                    row["gas_id"] = rd["gas_id"];
                    // A DBNull heel is copied through unchanged, since the column allows null.
                    row["heel"] = rd["heel"];

                    // This branch must match the one in InitializeIpccDataTable. Writing to
                    // cons_total in a table built for another tier throws because that column does
                    // not exist.
                    if (ShrItems.IpccCategory.CurrentTier.Id == 3)
                    {
                        row["cons_total"] = rd["cons_total"];
                        row["ec_total"] = rd["ec_total"];
                        row["dec_total"] = rd["dec_total"];
                    }
                    else
                    {
                        row["cons_cvd"] = rd["cons_cvd"];
                        row["cons_etching"] = rd["cons_etching"];
                        row["ec_cvd"] = rd["ec_cvd"];
                        row["ec_etching"] = rd["ec_etching"];
                        row["dec_cvd"] = rd["dec_cvd"];
                        row["dec_etching"] = rd["dec_etching"];
                    }
                    row["documentation"] = rd["documentation"];

                    // Rows.Add only places the filled row in the in-memory table; nothing is
                    // written back to the database here.
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Actual add operation of adding a new row to the database
        /// </summary>
        /// <param name="row"></param>
        protected override void AddRow(DataRow row)
        {
            #region Update Manager table
            // defines the database access objects
            string cmdText = "";
            // One command object carries both the INSERT and the identity query that follows it.
            DbCommand cmd = CmdFactory.getDbCommand();

            // generates SQL command text
            if (ShrItems.IpccCategory.CurrentTier.Id == 3)
            {
                // For tier 3 only the total columns are written; this statement does not set the
                // CVD and etching columns of the new row.
                cmdText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, ";
                cmdText += "heel, cons_total, ec_total, dec_total, documentation) VALUES (";
                cmdText += ShrItems.CurrentInventory.InventoryId + ", ";
                cmdText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
                cmdText += Utilities.FormatNumberToQueryValue(row["gas_id"]) + ", ";
                cmdText += Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["heel"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["cons_total"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["ec_total"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["dec_total"]) + ", ";
                cmdText += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
            }
            else
            {
                // Other tiers write the CVD and etching pairs and leave the total columns out of
                // the statement.
                cmdText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, ";
                cmdText += "heel, cons_cvd, cons_etching, ec_cvd, ec_etching, dec_cvd, dec_etching, documentation) VALUES (";
                cmdText += ShrItems.CurrentInventory.InventoryId + ", ";
                cmdText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
                cmdText += Utilities.FormatNumberToQueryValue(row["gas_id"]) + ", ";
                cmdText += Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["heel"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["cons_cvd"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["cons_etching"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["ec_cvd"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["ec_etching"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["dec_cvd"]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row["dec_etching"]) + ", ";
                cmdText += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
            }
            cmd.CommandText = cmdText;

            CmdExecutor.executeNonQuery(cmd);

            // The identity is read right after the INSERT so that it belongs to the row just
            // added.
            cmdText = "SELECT @@Identity";
            cmd.CommandText = cmdText;
            // Storing the id back into the row lets ModifyRow and DeleteRow address this record
            // later; the cast expects a 32-bit integer.
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
            #endregion

            // After the insert, the new row's heel is written to every row of the same plant, so
            // the heel entered last applies to the whole plant.
            updateHeel(row);
            // Pruning runs after every add, so the BP manager table no longer lists the plant and
            // gas pair just inserted.
            updateBpManagerData();
        }

        /// <summary>
        /// Actual modify operation to save to database
        /// </summary>
        /// <param name="row"></param>
        protected override void ModifyRow(DataRow row)
        {
            string cmdText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // As in AddRow, the tier decides which value columns are written; this statement
            // leaves the other set in the database row untouched.
            if (ShrItems.IpccCategory.CurrentTier.Id == 3)
            {
                cmdText = "UPDATE " + WorksheetName + " SET ";
                cmdText += "plant = " + Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
                cmdText += "gas_id = " + Utilities.FormatNumberToQueryValue(row["gas_id"]) + ", ";
                cmdText += "heel = " + Utilities.FormatNumberToQueryValue(row["heel"]) + ", ";
                cmdText += "cons_total = " + Utilities.FormatNumberToQueryValue(row["cons_total"]) + ", ";
                cmdText += "ec_total = " + Utilities.FormatNumberToQueryValue(row["ec_total"]) + ", ";
                cmdText += "dec_total = " + Utilities.FormatNumberToQueryValue(row["dec_total"]) + ", ";
                cmdText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                // The row is found by its current record_id, because plant and gas may themselves
                // be changed by this update.
                cmdText += "WHERE record_id = " + row["record_id"].ToString();
            }
            else
            {
                cmdText = "UPDATE " + WorksheetName + " SET ";
                cmdText += "plant = " + Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
                cmdText += "gas_id = " + Utilities.FormatNumberToQueryValue(row["gas_id"]) + ", ";
                cmdText += "heel = " + Utilities.FormatNumberToQueryValue(row["heel"]) + ", ";
                cmdText += "cons_cvd = " + Utilities.FormatNumberToQueryValue(row["cons_cvd"]) + ", ";
                cmdText += "cons_etching = " + Utilities.FormatNumberToQueryValue(row["cons_etching"]) + ", ";
                cmdText += "ec_cvd = " + Utilities.FormatNumberToQueryValue(row["ec_cvd"]) + ", ";
                cmdText += "ec_etching = " + Utilities.FormatNumberToQueryValue(row["ec_etching"]) + ", ";
                cmdText += "dec_cvd = " + Utilities.FormatNumberToQueryValue(row["dec_cvd"]) + ", ";
                cmdText += "dec_etching = " + Utilities.FormatNumberToQueryValue(row["dec_etching"]) + ", ";
                cmdText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                cmdText += "WHERE record_id = " + row["record_id"].ToString();
            }
            cmd.CommandText = cmdText;

            CmdExecutor.executeNonQuery(cmd);

            // Example: plant P has rows for gases 1 and 2 with heel 0.5, and heel 0.9 is set on
            // the gas 2 row. Both rows become 0.9. If the plant name was changed, only rows with
            // the new name are touched.
            updateHeel(row);
            // Pruning runs again because a changed plant or gas can take a plant out of the
            // manager table or add a new pair.
            updateBpManagerData();
        }

        /// <summary>
        /// Updates the heel of all worksheets associated with the given plant.
        /// </summary>
        /// <param name="row">The updated ipcc data table row representing the m/eb worksheet</param>
        private void updateHeel(DataRow row)
        {
            string cmdText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // The filter is inventory, ipcc code and plant, with no gas condition, so every gas of
            // the plant ends up with the same heel.
            cmdText = "UPDATE " + WorksheetName + " SET ";
            cmdText += "heel = " + Utilities.FormatNumberToQueryValue(row["heel"]) + " WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            cmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            cmdText += "plant = " + Utilities.FormatStringToQueryValue(row["plant"], string.Empty);

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Actual delete operation of a db record
        /// </summary>
        /// <param name="row"></param>
        protected override void DeleteRow(DataRow row)
        {
            string cmdText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            cmdText = "DELETE FROM " + WorksheetName + " WHERE ";
            // The Original version is read because accessing the current values of a row marked
            // Deleted throws.
            cmdText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            // Dependent rows are removed by record_id alone, with no inventory or ipcc filter.
            // record_id is the link they were created with.
            cmdText = "DELETE FROM worksheet_2E_t2a WHERE ";
            cmdText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            cmdText = "DELETE FROM worksheet_2E_t2a_bpg WHERE ";
            cmdText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            cmdText = "DELETE FROM worksheet_2E_t2b WHERE ";
            cmdText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            cmdText = "DELETE FROM worksheet_2E_t2b_bpg WHERE ";
            cmdText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            // Pruning afterwards removes BP rows of a plant whose last manager row was just
            // deleted.
            updateBpManagerData();
        }

        /// <summary>
        /// Updates the BP manager table.
        /// 
        /// 1. Deletes the BP gases of the current inventory and IPCC code whose plant name no longer appears in the manager table.
        /// 2. Deletes the BP entries of every plant and gas combination present in the manager table.
        /// </summary>
        private void updateBpManagerData()
        {
            string cmdText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // delete gases from the bp manager table if the plant no longer exists in the manager table.
            cmdText = "DELETE FROM worksheet_2E_manager_bp WHERE ";
            cmdText += "inventory_id=" + ShrItems.CurrentInventory.InventoryId + " AND ";
            // NOT IN compares against the plants still present in this table for the same
            // inventory and code. When none remain, every non-null plant's BP row of that
            // inventory and code is deleted.
            cmdText += "ipcc_code='" + ShrItems.IpccCategory.IpccCode + "' AND plant NOT IN ";
            cmdText += "(SELECT DISTINCT plant FROM " + WorksheetName + " WHERE ";
            cmdText += "inventory_id=" + ShrItems.CurrentInventory.InventoryId + " AND ";
            cmdText += "ipcc_code='" + ShrItems.IpccCategory.IpccCode + "')";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            // now delete the plant and gas combinations of the manager table from the bp manager table
            cmdText = "SELECT plant, gas_id FROM " + WorksheetName + " WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            cmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";
            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd, delegate(System.Data.IDataRecord rd)
            {
                // A separate command is built for each delete because cmd still backs the open
                // reader.
                DbCommand innerCmd = CmdFactory.getDbCommand();

                innerCmd.CommandText = "DELETE FROM worksheet_2E_manager_bp WHERE ";
                innerCmd.CommandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                innerCmd.CommandText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                // Only BP rows matching this plant and gas_id exactly, within the same inventory
                // and code, are deleted.
                innerCmd.CommandText += "plant = " + Utilities.FormatStringToQueryValue(rd["plant"], string.Empty) + " AND ";
                innerCmd.CommandText += "gas_id = " + Utilities.FormatNumberToQueryValue(rd["gas_id"]);
                CmdExecutor.executeNonQuery(innerCmd);
            });
        }

        /// <summary>
        /// Initializes the columns of the emission factor table.
        /// </summary>
        /// <param name="efTable"></param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Both rows and columns are cleared, so the table ends up with just the three gas
            // columns below.
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn column = null;
            // All three columns are read-only; this table only lists gases and offers no editable
            // values.
            column = new DataColumn("gas_id", typeof(Int16));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            // Captions give the displayed titles of the group and gas columns, while gas_id keeps
            // its column name as caption.
            column = new DataColumn("gas_group_name", typeof(string));
            column.Caption = "Gas group";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("gas_name", typeof(string));
            column.Caption = "Gas";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Populates the data table with gases associated with the current ipcc code currently in 
        /// ipcc_gas_ass.  
        /// </summary>
        /// <remarks>
        /// The worksheet name is based on the ipcc_gas_ass values
        /// </remarks>
        /// <param name="efTable"></param>
        /// <param name="param"></param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // defines the database access objects
            DbCommand baseCmd = CmdFactory.getDbCommand();
            string cmdText = "";

            efTable.Clear();
            try
            {
                // The query joins gas to its group and to ipcc_gas_ass, keeping only gases linked
                // both to the requested ipcc code and to this worksheet's name.
                cmdText = "SELECT a.gas_id, a.name, a.formulae, b.name as gas_group_name ";
                cmdText += "FROM gas a, gas_group b, ipcc_gas_ass c WHERE ";
                cmdText += "c.gas_id = a.gas_id AND ";
                cmdText += "b.gas_group_id = a.gas_group_id AND ";
                // The code comes from param rather than the selected category, so the caller
                // chooses which category's gases are listed.
                cmdText += "c.ipcc_code = '" + param.IpccCode + "' AND ";
                cmdText += "c.worksheet = '" + WorksheetName + "' ";
                // Ordering by gas_group_id, then name, lists gases group by group in group-id
                // order.
                cmdText += "ORDER BY a.gas_group_id, a.name";
                baseCmd.CommandText = cmdText;
                CmdExecutor.executeReader(baseCmd, delegate(System.Data.IDataRecord rd)
                {
                    // Each linked gas yields one row; a code with no linked gases leaves the table
                    // empty.
                    DataRow row = efTable.NewRow();
                    row["gas_id"] = rd["gas_id"];
                    row["gas_group_name"] = rd["gas_group_name"];
                    // The shown name joins name and formula: name "Alpha" with formula "Ab2" gives
                    // "Alpha (Ab2)".
                    row["gas_name"] = string.Format("{0} ({1})", rd["name"], rd["formulae"]);
                    efTable.Rows.Add(row);
                });

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Builds the emission object
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <param name="ipccCodeList"></param>
        /// <param name="gasId"></param>
        /// <returns></returns>
        public override Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId)
        {
            Emission emission = null;
            // Every call returns zero in Gg for the requested gas, whatever year and code list are
            // passed, so this table adds nothing to emission totals by itself.
            emission = new Emission(gasId, 0.0, "Gg");
            return emission;
        }

        /// <summary>
        /// Gets the activity list.
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <param name="ipccCode"></param>
        /// <returns></returns>
        public override IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            // The result is always an empty list, so this worksheet reports no activities.
            return new List<Activity>();
        }

        /// <summary>
        /// Handles the xml generation for this worksheet.
        /// </summary>
        /// <param name="xmlRootElement">The root element of the worksheet</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // This namespace, the XML Schema instance namespace, carries the nil attribute that
            // marks null values below.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            // Both value sets are exported regardless of tier, so an import can restore every
            // column.
            string cmdText = "SELECT record_id, gas_id, plant, heel, cons_total, cons_cvd, cons_etching, ";
            cmdText += "ec_total, ec_cvd, ec_etching, dec_total, dec_cvd, dec_etching, documentation ";
            cmdText += "FROM " + WorksheetName + " WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            // Rows are filtered by the ipccCode argument and the current inventory, not by the
            // selected category. With no ORDER BY, record order is whatever the database returns.
            cmdText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd, delegate(System.Data.IDataRecord rd)
            {
                // Each manager row becomes a record element wrapping one worksheet2EManager
                // element, which receives the fields and the dependent sections.
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2EManager");

                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                // ipccCode is written first because SaveXmlRecord reads the elements forward in
                // this exact order.
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("plant");
                // The cast expects a non-null plant; a DBNull plant throws InvalidCastException.
                xmlDataElement.InnerText = (string)rd["plant"];
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("heel");
                // A nullable number is written either as invariant-culture text or as an empty
                // element flagged nil, which SaveXmlRecord turns back into NULL.
                if (rd["heel"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["heel"]);
                }
                else
                {
                    // SaveXmlRecord looks this attribute up by the qualified name xsi:nil, so the
                    // written document must bind this namespace to the xsi prefix for a null to
                    // survive a round trip.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cons");
                // The element named cons carries the cons_total column; ec and dec likewise carry
                // ec_total and dec_total.
                if (rd["cons_total"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cons_total"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("consCvd");
                if (rd["cons_cvd"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cons_cvd"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("consEtching");
                if (rd["cons_etching"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cons_etching"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ec");
                if (rd["ec_total"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ec_total"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ecCvd");
                if (rd["ec_cvd"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ec_cvd"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ecEtching");
                if (rd["ec_etching"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ec_etching"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("dec");
                if (rd["dec_total"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dec_total"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("decCvd");
                if (rd["dec_cvd"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dec_cvd"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("decEtching");
                if (rd["dec_etching"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dec_etching"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != System.DBNull.Value)
                {
                    // Documentation is written as raw text, and XmlElement escapes markup
                    // characters when the document is saved.
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                // The dependent sections are appended inside worksheet2EManager after
                // documentation, each selected by this row's record_id. The import hands them back
                // to the same four worksheets by element name.
                ws2E_T2A.FillXmlWorksheetData(xmlElement, (int)rd["record_id"]);
                ws2E_T2A_BPG.FillXmlWorksheetData(xmlElement, (int)rd["record_id"]);
                ws2E_T2B.FillXmlWorksheetData(xmlElement, (int)rd["record_id"]);
                ws2E_T2B_BPG.FillXmlWorksheetData(xmlElement, (int)rd["record_id"]);

                xmlRecordElement.AppendChild(xmlElement);

                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Handles the xml record for this worksheet
        /// </summary>
        /// <param name="xmlRecord">The next xml record</param>
        /// <param name="ipccList">The list of valid ipcc codes</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText;

            // The subtree reader is kept for the dependent sections that follow the manager fields
            // in this record.
            XmlReader subgroup = xmlRecord.ReadSubtree();

            // ReadToFollowing only moves forward, so each field must appear in the order
            // FillXmlWorksheetData writes it. A missing element makes the search run on past this
            // record.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // A record whose ipcc code is not in ipccList is skipped whole: neither a manager row
            // nor any dependent row is written.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            // The callback is told about each accepted code before anything is inserted for it.
            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            // gasId is checked as a number but kept as text for the SQL statement.
            string gasId = checkNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("plant");
            // Single quotes are doubled and the value is wrapped in quotes, so a plant named A'B
            // becomes 'A''B' in the SQL.
            string plant = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            string heel;
            xmlRecord.ReadToFollowing("heel");
            // A nil element becomes SQL NULL without its text being read. Otherwise the text must
            // parse as a number or checkNumber throws.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                heel = "NULL";
            }
            else
            {
                heel = checkNumber(xmlRecord.ReadString());
            }

            string cons;
            xmlRecord.ReadToFollowing("cons");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cons = "NULL";
            }
            else
            {
                cons = checkNumber(xmlRecord.ReadString());
            }

            string consCvd;
            xmlRecord.ReadToFollowing("consCvd");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                consCvd = "NULL";
            }
            else
            {
                consCvd = checkNumber(xmlRecord.ReadString());
            }

            string consEtching;
            xmlRecord.ReadToFollowing("consEtching");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                consEtching = "NULL";
            }
            else
            {
                consEtching = checkNumber(xmlRecord.ReadString());
            }

            string ec;
            xmlRecord.ReadToFollowing("ec");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                ec = "NULL";
            }
            else
            {
                ec = checkNumber(xmlRecord.ReadString());
            }

            string ecCvd;
            xmlRecord.ReadToFollowing("ecCvd");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                ecCvd = "NULL";
            }
            else
            {
                ecCvd = checkNumber(xmlRecord.ReadString());
            }

            string ecEtching;
            xmlRecord.ReadToFollowing("ecEtching");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                ecEtching = "NULL";
            }
            else
            {
                ecEtching = checkNumber(xmlRecord.ReadString());
            }

            string dec;
            xmlRecord.ReadToFollowing("dec");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                dec = "NULL";
            }
            else
            {
                dec = checkNumber(xmlRecord.ReadString());
            }

            string decCvd;
            xmlRecord.ReadToFollowing("decCvd");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                decCvd = "NULL";
            }
            else
            {
                decCvd = checkNumber(xmlRecord.ReadString());
            }

            string decEtching;
            xmlRecord.ReadToFollowing("decEtching");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                decEtching = "NULL";
            }
            else
            {
                decEtching = checkNumber(xmlRecord.ReadString());
            }

            string documentation;
            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Documentation is quoted like plant, with embedded single quotes doubled.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Every value column is inserted regardless of the current tier, mirroring what the
            // export writes.
            cmdText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, heel, ";
            cmdText += "cons_total, cons_cvd, cons_etching, ec_total, ec_cvd, ec_etching, dec_total, dec_cvd, dec_etching, documentation) VALUES (";
            cmdText += ShrItems.CurrentInventory.InventoryId + ", ";
            cmdText += "'" + ipccCode + "', ";
            cmdText += gasId + ", ";
            cmdText += plant + ", ";
            cmdText += heel + ", ";
            cmdText += cons + ", ";
            cmdText += consCvd + ", ";
            cmdText += consEtching + ", ";
            cmdText += ec + ", ";
            cmdText += ecCvd + ", ";
            cmdText += ecEtching + ", ";
            cmdText += dec + ", ";
            cmdText += decCvd + ", ";
            cmdText += decEtching + ", ";
            cmdText += documentation + ")";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            cmdText = "SELECT @@Identity";
            cmd.CommandText = cmdText;
            // The new identity is the record_id under which the dependent sections are stored.
            int recordId = (int)CmdExecutor.executeScalar(cmd);
            // Int16.Parse needs integral text within the short range; a value such as 2.5 passes
            // checkNumber but throws here, after the manager row has been inserted.
            short gas_id = Int16.Parse(gasId);

            // The record's remaining elements are scanned. Each known dependent section name goes
            // to its worksheet with the new record_id, ipcc code and gas id, and other elements
            // are ignored.
            while (subgroup.Read())
            {
                if (subgroup.NodeType == XmlNodeType.Element)
                {
                    if (subgroup.LocalName == "worksheet2ET2A")
                    {
                        ws2E_T2A.SaveXmlRecord(subgroup, recordId, ipccCode, gas_id);
                    }
                    if (subgroup.LocalName == "worksheet2ET2ABPG")
                    {
                        ws2E_T2A_BPG.SaveXmlRecord(subgroup, recordId, ipccCode, gas_id);
                    }
                    if (subgroup.LocalName == "worksheet2ET2B")
                    {
                        ws2E_T2B.SaveXmlRecord(subgroup, recordId, ipccCode, gas_id);
                    }
                    if (subgroup.LocalName == "worksheet2ET2BBPG")
                    {
                        ws2E_T2B_BPG.SaveXmlRecord(subgroup, recordId, ipccCode, gas_id);
                    }
                }
            }
        }

        /// <summary>
        /// Ensures that a value read from xml is a plain number before it is written into a query.
        /// </summary>
        /// <param name="value">The value read from xml</param>
        /// <returns>The unchanged value</returns>
        private static string checkNumber(string value)
        {
            double number;
            // NumberStyles.Float with the invariant culture accepts a sign, a decimal point, an
            // exponent and surrounding white space, but no group separators: "1.5e3" passes and
            // "1,5" fails.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                // Every call to this check comes before the INSERT, so a failing field ends
                // SaveXmlRecord before any row of that record is written.
                throw new FormatException("The xml record holds a value that is not a number.");
            }
            // The original text is returned rather than the parsed double, so spacing and exponent
            // form reach the SQL exactly as written.
            return value;
        }

        /// <summary>
        /// Adds emissions to the ipccAggList for emission aggregation.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="year"></param>
        /// <param name="ipccAggList"></param>
        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
        {
            // Manager rows contribute nothing to emission aggregation.
            return;
        }

        /// <summary>
        /// Inserts all worksheet data as a table of strings, one row per database
        /// row, one column per datafield.
        /// </summary>
        /// <param name="uaDataTable">ua_mms or ua_emissions</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT)
        {
            // No uncertainty analysis rows are produced for this worksheet.
            return;
        }

        /// <summary>
        /// Clears one worksheet for a given inventory and ipcc_code
        /// </summary>
        /// <param name="inventoryId"></param>
        /// <param name="ipccCode"></param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            // Base handling runs first, then each dependent worksheet receives the same inventory
            // id and ipcc code through ClearDatabaseTablesExt.
            base.ClearDatabaseTables(inventoryId, ipccCode);

            ws2E_T2A.ClearDatabaseTablesExt(inventoryId, ipccCode);
            ws2E_T2A_BPG.ClearDatabaseTablesExt(inventoryId, ipccCode);
            ws2E_T2B.ClearDatabaseTablesExt(inventoryId, ipccCode);
            ws2E_T2B_BPG.ClearDatabaseTablesExt(inventoryId, ipccCode);
        }

        /// <summary>
        /// Returns the loaded legend text for the plant table column title.
        /// </summary>
        private string LegendPlant { get { return this.getText((int)eLegend2E.PLANT); } }

        /// <summary>
        /// Returns the loaded legend text for the loaded column title.
        /// </summary>
        private string LegendGas { get { return string.Format("{0}", this.getText((int)eLegend2E.GAS_NAME)); } }

        /// <summary>
        /// Returns the loaded legend text for the heel column title.
        /// </summary>
        private string LegendHeel { get { return string.Format("{0} ({1})", this.getText((int)eLegend2E.HEEL), this.getText(UnitsTextId)); } }

        /// <summary>
        /// Returns the loaded legend text for the total consumption column title.
        /// </summary>
        private string LegendCons { get { return string.Format("{0} (kg)", this.getText((int)eLegend2E.CONSUMPTION)); } }

        /// <summary>
        /// Returns the loaded legend text for the CVD consumption column title.
        /// </summary>
        private string LegendConsCVD { get { return string.Format("{0}, {1} (kg)", this.getText((int)eLegend2E.CONSUMPTION), this.getText((int)eLegend2E.CVD)); } }

        /// <summary>
        /// Returns the loaded legend text for the etching consumption column title.
        /// </summary>
        private string LegendConsEtching { get { return string.Format("{0}, {1} (kg)", this.getText((int)eLegend2E.CONSUMPTION), this.getText((int)eLegend2E.ETCHING)); } }

        /// <summary>
        /// Returns the loaded legend text for the total emission column title.
        /// </summary>
        private string LegendEc { get { return string.Format("{0}, ai, ({1})", this.getText((int)eLegend2E.EMISSIONS), this.getText(UnitsTextId)); } }

        /// <summary>
        /// Returns the loaded legend text for the cvd emission column title.
        /// </summary>
        private string LegendEcCVD { get { return string.Format("{0}, ai, {1} ({2})", this.getText((int)eLegend2E.EMISSIONS), this.getText((int)eLegend2E.CVD), this.getText(UnitsTextId)); } }

        /// <summary>
        /// Returns the loaded legend text for the etching emission column title.
        /// </summary>
        private string LegendEcEtching { get { return string.Format("{0}, ai, {1} ({2})", this.getText((int)eLegend2E.EMISSIONS), this.getText((int)eLegend2E.ETCHING), this.getText(UnitsTextId)); } }

        /// <summary>
        /// Returns the loaded legend text for the total decomposition column title.
        /// </summary>
        private string LegendDec { get { return string.Format("{0}, di, ({1})", this.getText((int)eLegend2E.DECOMPOSITION), this.getText(UnitsTextId)); } }

        /// <summary>
        /// Returns the loaded legend text for the cvd decomposition column title.
        /// </summary>
        private string LegendDecCVD { get { return string.Format("{0}, di, {1} ({2})", this.getText((int)eLegend2E.DECOMPOSITION), this.getText((int)eLegend2E.CVD), this.getText(UnitsTextId)); } }

        /// <summary>
        /// Returns the loaded legend text for the etching decomposition column title.
        /// </summary>
        private string LegendDecEtching { get { return string.Format("{0}, di, {1} ({2})", this.getText((int)eLegend2E.DECOMPOSITION), this.getText((int)eLegend2E.ETCHING), this.getText(UnitsTextId)); } }
    }
}
