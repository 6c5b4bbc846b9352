/*
 * Stores and reports the rows of one worksheet held in table worksheet_2E, keyed by inventory,
 * IPCC category and gas. When an inventory is added it seeds the activity-data uncertainty rows,
 * and when an inventory is copied it copies worksheet and uncertainty rows to the new inventory.
 * InitializeIpccDataTable builds the grid's columns and editable timeseries parameters for the
 * current category. FillWorksheetData, AddRow, ModifyRow and DeleteRow then move rows between that
 * grid and the database. Emissions are the SQL sum of appcu_fraction × man_capacity × pv_fraction
 * × ef_value, used by ComputeEmissions and the summary-table AddEmissions. FillXmlWorksheetData
 * and SaveXmlRecord export and import the same columns, and most queries depend on the current
 * inventory and category held in ShrItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Data;
using Spirit.TranslationManager;

namespace PRILANIX
{
    class ws2E : AWorksheet
    {
        ITranslator Translator { get; set; }

        /// <summary>
        /// WorksheetName from the base class serves as a table name in the MAX, DELETE and emission
        /// queries, while other queries name worksheet_2E directly. Both must refer to the same
        /// table for AddRow's id lookup and DeleteRow to hit the rows the other methods write.
        /// </summary>
        public ws2E(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            Translator = Program.Translator;
        }

        /// <summary>
        /// No default inventory data is copied for this worksheet.
        /// </summary>
        /// <param name="inventory"></param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// Method is used to copy default AD uncertainty data. This method is
        /// called when a new inventory is added to the database.
        /// </summary>
        /// <param name="inventory"></param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Seeds one activity-data uncertainty row for each of the four categories 2.E.1 to
            // 2.E.4, each with the range -10 to 10. The single command object is reused, and every
            // execution replaces its CommandText. For inventory id 7 the first statement ends with
            // "VALUES (7, '2.E.1', '<worksheet name>', -10, 10)".
            DbCommand command = CmdFactory.getDbCommand();
            string sql = string.Empty;

            // The inventory id is concatenated as a number and the worksheet name as a quoted
            // literal; the same shape repeats below with only the category code changing.
            sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sql += inventory.InventoryId + ", '2.E.1', '" + WorksheetName + "', -10, 10)";

            command.CommandText = sql;
            CmdExecutor.executeNonQuery(command);

            sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sql += inventory.InventoryId + ", '2.E.2', '" + WorksheetName + "', -10, 10)";

            command.CommandText = sql;
            CmdExecutor.executeNonQuery(command);
            
            sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sql += inventory.InventoryId + ", '2.E.3', '" + WorksheetName + "', -10, 10)";

            command.CommandText = sql;
            CmdExecutor.executeNonQuery(command);

            sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sql += inventory.InventoryId + ", '2.E.4', '" + WorksheetName + "', -10, 10)";

            command.CommandText = sql;
            CmdExecutor.executeNonQuery(command);
        }

        /// <summary>
        /// No default EF uncertainty data is copied for this worksheet when a
        /// new inventory is added to the database.
        /// </summary>
        /// <param name="inventory"></param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Method is used to copy inventory data.
        /// </summary>
        /// <param name="sourceInventory"></param>
        /// <param name="targetInventory"></param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Copies every row of the source inventory, in all four categories, into the target
            // inventory with one INSERT ... SELECT. The target id is written as a literal in the
            // select list. record_id is not listed, so the copies get ids from the database, the
            // same way AddRow relies on them.
            DbCommand command = CmdFactory.getDbCommand();
            string sql = string.Empty;

            // The INSERT column list and the SELECT list must stay in the same order, because
            // values are matched by position.
            sql = "INSERT INTO worksheet_2E (inventory_id, ipcc_code, gas_id, appcu_fraction, ";
            sql += "man_capacity, ef_value, pv_fraction, a_nk, e_nk, documentation) ";
            sql += "SELECT " + targetInventory.InventoryId + ",ipcc_code, gas_id, appcu_fraction, ";
            sql += "man_capacity, ef_value, pv_fraction, a_nk, e_nk, documentation ";
            sql += "FROM worksheet_2E WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId;

            command.CommandText = sql;
            CmdExecutor.executeNonQuery(command);
        }

        /// <summary>
        /// Handles the copying of AD uncertainty data between inventories. 
        /// </summary>
        /// <param name="sourceInventory">The source inventory, where data
        /// is copied from</param>
        /// <param name="targetInventory">The target inventory, where data
        /// is copied to</param>
        protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Copies the source inventory's activity-data uncertainty rows to the target. LIKE
            // '2.E%' matches every code beginning with 2.E, so all four seeded categories move in
            // one statement and rows of other worksheets are left alone.
            DbCommand command = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) ";
            sql += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, ";
            sql += "ad_u_lower, ad_u_upper ";
            sql += "FROM uncertainty_ad WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            sql += "ipcc_code LIKE '2.E%'";

            command.CommandText = sql;
            CmdExecutor.executeNonQuery(command);
        }

        /// <summary>
        /// Handles the copying of EF uncertainty data between inventories. 
        /// </summary>
        /// <param name="sourceInventory">The source inventory, where data
        /// is copied from</param>
        /// <param name="targetInventory">The target inventory, where data
        /// is copied to</param>
        protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Copies EF uncertainty rows, including gas_id, for codes beginning with 2.E. No EF
            // rows are seeded for a new inventory, so this copies only the rows that exist for the
            // source; when there are none, nothing is inserted.
            DbCommand command = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) ";
            sql += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, gas_id, ";
            sql += "ef_u_lower, ef_u_upper ";
            sql += "FROM uncertainty_ef WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            sql += "ipcc_code LIKE '2.E%'";

            command.CommandText = sql;
            CmdExecutor.executeNonQuery(command);
        }

        /// <summary>
        /// Method is used to specify column data of ipccDataTable.
        /// </summary>
        /// <param name="ipccDataTable"></param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows and columns are both cleared, so each call rebuilds the layout from scratch.
            // The layout depends on the current category, so the table must be rebuilt whenever
            // the category changes.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn dataColumn = null;
            // A new row identifier is made on every call; gas_id is its only parameter, so one
            // grid row is told apart from another by its gas.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            // The order of the adds below matters. Parameters[0] ends up as man_capacity, and
            // every later parameter names it as its ParentParameter.
            Parameters.Clear();
            // Nullable because a row entered in the grid has no id until AddRow reads it back from
            // the database.
            dataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
            // The gas column is required and is chosen from the Gas enumeration, captioned with
            // the translated FluorinatedCompounds label.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(dataColumn, FluorinatedCompounds));

            dataColumn = new DataColumn("man_capacity", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // Activity data parameter, linked to the a_nk column that holds its notation key.
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, ManCapacity, ParameterType.ActivityData, "a_nk"));

            dataColumn = new DataColumn("appcu_fraction", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // APPCU fraction is always the second parameter added, which is why the fixed index 1
            // is safe on the next line.
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, APPCUFraction, ParameterType.Other));
            Parameters[1].ParentParameter = Parameters[0];

            dataColumn = new DataColumn("pv_fraction", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // Outside 2.E.3 the pv_fraction column is not offered for editing and defaults to 1
            // for new rows. Without that default the SQL product would be NULL and the row would
            // drop out of every emission sum. Example: 0.5 × 100 × 1 × 0.02 gives 1, while a NULL
            // pv_fraction gives no contribution.
            if (ShrItems.IpccCategory.IpccCode != "2.E.3")
            {
                dataColumn.DefaultValue = 1;
            }
            else
            {
                // Only in 2.E.3 is pv_fraction an editable parameter. Count - 1 picks the
                // parameter just added, and its position depends on this branch.
                Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, PVFraction, ParameterType.Other));
                Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];
            }

            dataColumn = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // ef_value is the emission factor parameter, linked to the e_nk notation key. It sits
            // at index 3 in 2.E.3 and at index 2 otherwise, hence Count - 1 again.
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            // co2_equivalent is not stored in worksheet_2E; FillWorksheetData fills it from the
            // gas's GWP value when the row is loaded.
            dataColumn = new DataColumn("co2_equivalent", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // The notation-key columns refuse nulls and default to an empty string. AddRow and
            // ModifyRow quote them without a null check, so an empty key is stored as '' rather
            // than NULL.
            dataColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Method is used to fill ipccDataTable with data stored in the database.
        /// </summary>
        /// <param name="ipccDataTable"></param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // Loads the rows of the current inventory and category into the grid, one DataRow per
            // reader record, in the column layout set up by InitializeIpccDataTable.
            DbCommand command = CmdFactory.getDbCommand();
            string sql = "";

            ipccDataTable.Clear();

            try
            {
                sql = "SELECT record_id, gas_id, appcu_fraction, man_capacity, ";
                sql += "ef_value, pv_fraction, a_nk, e_nk, documentation ";
                sql += "FROM worksheet_2E WHERE ";
                sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                sql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                command.CommandText = sql;

                // The table is cleared first, so a failed or empty query leaves the grid with no
                // rows rather than stale ones.
                CmdExecutor.executeReader(command, rd =>
                {
                    DataRow row = ipccDataTable.NewRow();

                    row["record_id"] = rd["record_id"];
                    row["gas_id"] = rd["gas_id"];
                    row["appcu_fraction"] = rd["appcu_fraction"];
                    row["man_capacity"] = rd["man_capacity"];
                    row["ef_value"] = rd["ef_value"];
                    row["pv_fraction"] = rd["pv_fraction"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    row["documentation"] = rd["documentation"];
                    // The (short) unboxing requires the reader to return gas_id as Int16; any
                    // other numeric type throws InvalidCastException.
                    if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                    {
                        // The column receives the gas's GWP factor itself, not emissions
                        // multiplied by it.
                        row["co2_equivalent"] = ShrItems.GwpType.GetGwpValue((short)rd["gas_id"]);
                    }
                    else
                    {
                        // When the GWP type has no value for the gas, the cell stays empty and
                        // carries a column error with translated text 454, which the grid can show
                        // on that cell.
                        row.SetColumnError("co2_equivalent", Program.Translator.getTextByID(454));
                    }
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception ex)
            {
                // Rethrows the caught exception to the caller; nothing is handled here.
                throw ex;
            }
        }

        /// <summary>
        /// Method is used to add a row in the database.
        /// </summary>
        /// <param name="row"></param>
        protected override void AddRow(System.Data.DataRow row)
        {
            // Inserts a grid row under the current inventory and category, then copies the new
            // record_id back into the row so later ModifyRow and DeleteRow calls can address it.
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sql = "INSERT INTO worksheet_2E (inventory_id, ipcc_code, gas_id, appcu_fraction, ";
            sql += "man_capacity, ef_value, pv_fraction, a_nk, e_nk, documentation) VALUES (";
            sql = sql + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sql = sql + "'" + ShrItems.IpccCategory.IpccCode + "', ";
            // gas_id goes in unquoted and without a null check, because its column refuses nulls.
            sql = sql + row["gas_id"].ToString() + ", ";
            // Each nullable number is written as the SQL keyword NULL when empty and otherwise
            // converted with Utilities.ToCultureInvariantString, so the decimal separator does not
            // depend on the user's culture.
            if (row["appcu_fraction"] == DBNull.Value)
            {
                sql += "NULL, ";
            }
            else
            {
                sql = sql + Utilities.ToCultureInvariantString(row["appcu_fraction"]) + ", ";
            }

            if (row["man_capacity"] == DBNull.Value)
            {
                sql += "NULL, ";
            }
            else
            {
                sql = sql + Utilities.ToCultureInvariantString(row["man_capacity"]) + ", ";
            }

            if (row["ef_value"] == DBNull.Value)
            {
                sql += "NULL, ";
            }
            else
            {
                sql = sql + Utilities.ToCultureInvariantString(row["ef_value"]) + ", ";
            }
            if (row["pv_fraction"] == DBNull.Value)
            {
                sql += "NULL, ";
            }
            else
            {
                sql = sql + Utilities.ToCultureInvariantString(row["pv_fraction"]) + ", ";
            }
            // Single quotes in text are replaced with backticks so they cannot end the SQL
            // literal; for example it's is stored as it`s.
            sql = sql + "'" + row["a_nk"].ToString().Replace("'", "`") + "', ";
            sql = sql + "'" + row["e_nk"].ToString().Replace("'", "`") + "', ";
            if (row["documentation"] == DBNull.Value)
            {
                sql += "NULL)";
            }
            else
            {
                sql = sql + "'" + row["documentation"].ToString().Replace("'", "`") + "')";
            }

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);

            // The id is taken as the largest record_id in the table, which assumes the row just
            // inserted got the highest id. The (int) cast requires the scalar to come back boxed
            // as Int32.
            sql = "SELECT MAX(record_id) FROM " + WorksheetName;
            cmd.CommandText = sql;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Method is used to modify an existing row in the database.
        /// </summary>
        /// <param name="row"></param>
        protected override void ModifyRow(System.Data.DataRow row)
        {
            // Rewrites every editable column of the row identified by record_id. inventory_id and
            // ipcc_code are not touched, so a row never moves to another inventory or category.
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sql = "UPDATE worksheet_2E SET ";
            sql = sql + "gas_id = " + row["gas_id"].ToString() + ", ";
            if (row["appcu_fraction"] == DBNull.Value)
            {
                sql += "appcu_fraction = NULL, ";
            }
            else
            {
                sql = sql + "appcu_fraction = " + Utilities.ToCultureInvariantString(row["appcu_fraction"]) + ", ";
            }

            if (row["man_capacity"] == DBNull.Value)
            {
                sql += "man_capacity = NULL, ";        
            }
            else
            {
                sql = sql + "man_capacity = " + Utilities.ToCultureInvariantString(row["man_capacity"]) + ", ";
            }

            if (row["ef_value"] == DBNull.Value)
            {
                sql += "ef_value = NULL, ";
            }
            else
            {
                sql = sql + "ef_value = " + Utilities.ToCultureInvariantString(row["ef_value"]) + ", ";
            }

            if (row["pv_fraction"] == DBNull.Value)
            {
                sql += "pv_fraction = NULL, ";
            }
            else
            {
                sql = sql + "pv_fraction = " + Utilities.ToCultureInvariantString(row["pv_fraction"]) + ", ";
            }

            sql = sql + "a_nk = '" + row["a_nk"].ToString().Replace("'", "`") + "', ";
            sql = sql + "e_nk = '" + row["e_nk"].ToString().Replace("'", "`") + "', ";
            // documentation is the last assignment, so it carries no trailing comma before the
            // WHERE clause.
            if (row["documentation"] == DBNull.Value)
            {
                sql += "documentation = NULL ";
            }
            else
            {
                sql = sql + "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
            }
            sql = sql + "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Method is used to delete the specified row from the worksheet.
        /// </summary>
        /// <param name="row">Row to be deleted</param>
        protected override void DeleteRow(System.Data.DataRow row)
        {
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sql = "DELETE FROM " + WorksheetName + " WHERE ";
            // A deleted DataRow throws when its current version is read, so the id is taken from
            // the original version.
            sql = sql + "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Builds the read-only lookup table of default emission factors. gas_id has no caption and
        /// serves as the key, while the other four columns carry display captions.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn dataColumn = null;

            dataColumn = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("gas_name", System.Type.GetType("System.String"));
            dataColumn.Caption = "Gas";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            dataColumn.Caption = "Emission Factor";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("unit", System.Type.GetType("System.String"));
            dataColumn.Caption = "Unit";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("remark", System.Type.GetType("System.String"));
            dataColumn.Caption = "Remark";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Fills the lookup table with the default factors for param.IpccCode, joining gas for the
        /// formula shown as gas_name and unit for the unit name, in ef_id order.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string sql = null;

            try
            {
                efTable.Clear();

                sql = "SELECT a.gas_id, b.formulae, a.ef_value, c.name as unit_name, a.remark ";
                sql += "FROM default_ef_2E a, gas b, unit c WHERE ";
                sql += "b.gas_id = a.gas_id AND ";
                sql += "c.unit_id = a.unit_id AND ";
                sql = sql + "a.ipcc_code = '" + param.IpccCode + "' ";
                sql += "ORDER BY ef_id";

                command.CommandText = sql;

                CmdExecutor.executeReader(command, rd =>
                {
                    DataRow row = efTable.NewRow();
                    row["gas_id"] = rd["gas_id"];
                    row["gas_name"] = rd["formulae"];
                    row["ef_value"] = rd["ef_value"];
                    row["unit"] = rd["unit_name"];
                    row["remark"] = rd["remark"];
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sums emissions for one gas, inventory year and set of categories, in the units given by
        /// ipcc_gas_ass for that worksheet.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string sql = "";

            try
            {
                Emission totalEmission = null;
                // A row with any NULL factor gives a NULL product, which SUM ignores. Grouping by
                // unit and e_nk returns one row for each combination, so rows with different
                // notation keys are summed apart.
                sql = "SELECT SUM(a.appcu_fraction * a.man_capacity * a.pv_fraction * a.ef_value) as emissions, ";
                sql += "c.em_unit_id, a.e_nk AS e_nk ";
                sql += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                sql += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                sql = sql + "c.worksheet = '" + WorksheetName + "' AND ";
                sql = sql + "b.[year] = " + inventoryYear + " AND ";
                // IpccAggList.GetQueryFromIpccList turns the code list into the contents of the IN
                // clause.
                sql = sql + "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                sql = sql + "a.gas_id = " + gasId + " ";
                sql += "GROUP BY c.em_unit_id, a.e_nk";
                command.CommandText = sql;

                CmdExecutor.executeReader(command, rd =>
                {
                    // totalEmission starts as null, and each group row is folded in with the
                    // Emission + operator.
                    totalEmission += new Emission(gasId, rd);
                });

                // When the query returns no rows the total stays null, and a zero emission in Gg
                // is returned instead.
                return totalEmission ?? new Emission(gasId, 0, "Gg"); 
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists man_capacity as the activity for each worksheet row of the given year and
        /// category, across every inventory with that year. The activity unit comes from
        /// ipcc_worksheet_ass.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand command = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            string sql;
            string activityDesc = string.Empty;

            // The description is a fixed English text chosen by category and embedded in the
            // SELECT as a literal. A code other than the four listed leaves it empty.
            switch (ipccCode)
            {
                case "2.E.1":
                    activityDesc = "Silicon processed"; break;
                case "2.E.2":
                    activityDesc = "Glass processed"; break;
                case "2.E.3":
                    activityDesc = "Substrate processed"; break;
                case "2.E.4":
                    activityDesc = "Silicon consumed"; break;
            }

            sql = "SELECT '" + activityDesc + "' AS description, ws.man_capacity AS activity, ";
            sql += "ipccws.activity_unit_id, ws.a_nk ";
            sql += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            sql += "WHERE ";
            sql += "ws.inventory_id = i.inventory_id AND ";
            sql += "i.year = " + inventoryYear + " AND ";
            sql += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            sql += "ipccws.ipcc_code = ws.ipcc_code AND ";
            sql += "ws.ipcc_code = '" + ipccCode + "'";
            command.CommandText = sql;

            // Each record becomes one Activity; with no matching rows the returned list is empty,
            // not null.
            CmdExecutor.executeReader(command, (IDataRecord data) =>
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        /// <summary>
        /// Method is used to fill xml with worksheet records in the database. This will only load
        /// data for the specified ipccCode. Loading of data is done using readers.
        /// </summary>
        /// <param name="xmlRootElement">XML root node that will serve as parent for the worksheet</param>
        /// <param name="ipccCode">Category for which data will be loaded</param>
        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, String ipccCode)
        {
            // Writes one record element for each worksheet row of the current inventory and the
            // given category. Each record wraps a worksheet2E element whose children appear in a
            // fixed order. SaveXmlRecord reads them forward in that same order, so the two methods
            // must change together. record_id is not exported.
            System.Xml.XmlElement xmlRecordElement;
            System.Xml.XmlElement xmlElement;
            System.Xml.XmlElement xmlDataElement;

            DbCommand command = CmdFactory.getDbCommand();
            // Null values are marked with a nil attribute in the XML Schema instance namespace
            // instead of being written as empty text.
            const String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            String sql = "SELECT gas_id, appcu_fraction, man_capacity, ef_value, pv_fraction, a_nk, e_nk, documentation ";
            sql += "FROM worksheet_2E WHERE ";
            sql = sql + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql = sql + "ipcc_code = '" + ipccCode + "'";
            command.CommandText = sql;

            CmdExecutor.executeReader(command, rd =>
            {
                // Elements are created from the root's owner document so they can be appended to
                // it.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2E");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                // gas_id is written without a null check; the worksheet table requires it.
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("appcuFraction");
                if (rd["appcu_fraction"] != DBNull.Value)
                {
                    // Numbers are written culture-invariant, so ToSqlNumber's invariant parse
                    // accepts them on import.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["appcu_fraction"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("manCapacity");
                if (rd["man_capacity"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["man_capacity"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                if (rd["ef_value"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("pvFraction");
                if (rd["pv_fraction"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["pv_fraction"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are always written, even when empty, and never carry a nil marker.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    // The cast requires documentation to come back from the reader as a string.
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Method is used to save an XML record into the database
        /// </summary>
        /// <param name="xmlRecord">XML worksheet record</param>
        /// <param name="ipccList">List of categories for which records are imported</param>
        /// <param name="handleIpccCode">Delegate method for handling IPCC codes imported</param>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, Action<String> handleIpccCode)
        {
            // Reads one exported record forward and inserts it under the current inventory. A
            // record whose category is not in ipccList is skipped, and handleIpccCode is called
            // only for records that are kept.
            DbCommand cmd = CmdFactory.getDbCommand();

            String strIpccCode;
            String strGasId;
            String strAppcuFraction;
            String strManCapacity;
            String strEmissionFactor;
            String strPvFraction;
            String strAdNotationKey;
            String strEmNotationKey;
            String strDocumentation;
            String strSql;

            // ReadToFollowing only moves forward, so the fields must be read in the order
            // FillXmlWorksheetData writes them.
            xmlRecord.ReadToFollowing("ipccCode");
            strIpccCode = xmlRecord.ReadString();

            if (!ipccList.Contains( strIpccCode ))
            {
                // On a skipped record the reader stays just after ipccCode, and nothing is
                // written.
                return;
            }

            handleIpccCode( strIpccCode );

            // The code is quoted only after the list check and callback, which receive the bare
            // code.
            strIpccCode = "'" + strIpccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            // gasId also passes through ToSqlNumber, so a non-numeric id becomes NULL in the
            // insert.
            strGasId = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("appcuFraction");
            // The nil check matches the attribute by the qualified name xsi:nil, so it relies on
            // the document using that prefix for the nil marker.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strAppcuFraction = "NULL";
            }
            else
            {
                strAppcuFraction = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("manCapacity");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strManCapacity = "NULL";
            }
            else
            {
                strManCapacity = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("emissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strEmissionFactor = "NULL";
            }
            else
            {
                strEmissionFactor = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("pvFraction");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strPvFraction = "NULL";
            }
            else
            {
                strPvFraction = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are always quoted, with single quotes replaced by backticks as in
            // AddRow.
            strAdNotationKey = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            strEmNotationKey = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strDocumentation = "NULL";
            }
            else
            {
                strDocumentation = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";
            }
            
            // Insert the record in the database.
            strSql = "INSERT INTO worksheet_2E (inventory_id, ipcc_code, gas_id, appcu_fraction, ";
            strSql += "man_capacity, ef_value, pv_fraction, a_nk, e_nk, documentation) VALUES (";
            strSql = strSql + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            strSql = strSql + strIpccCode + ", " + strGasId + ", " + strAppcuFraction + ", ";
            strSql = strSql + strManCapacity + ", " + strEmissionFactor + ", " + strPvFraction + ", ";
            strSql = strSql + strAdNotationKey + ", " + strEmNotationKey + ", ";
            strSql = strSql + strDocumentation + ")";
            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Returns the value if it is an invariant culture number, otherwise NULL.
        /// </summary>
        /// <param name="value">Value read from the XML record</param>
        private static string ToSqlNumber(string value)
        {
            // Parses with invariant culture and NumberStyles.Float, which allows a sign, a decimal
            // point and an exponent but no thousands separator. The original text is returned, not
            // reformatted: "1.5" stays "1.5", "-2e3" stays "-2e3", and "1,5" or an empty string
            // give NULL.
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return value;
            }
            return "NULL";
        }

        /// <summary>
        /// Loads emissions in a row to be used by the Summary table
        /// </summary>
        /// <param name="row"></param>
        public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's emissions for one year and set of categories into a
            // summary-table row. Emissions are summed per gas, gas group and emission unit, each
            // result is mapped to a summary column by gas group, and it is added there in CO2
            // equivalent or in Gg.
            DbCommand command = CmdFactory.getDbCommand();
            String sql = "SELECT SUM(a.appcu_fraction * a.man_capacity * a.pv_fraction * a.ef_value) as emissions, ";
            sql += "e.gas_id, e.gas_group_id, d.em_unit_id ";
            sql += "FROM worksheet_2E a, inventory b, ipcc_gas_ass d, gas e WHERE ";
            sql += "a.inventory_id = b.inventory_id AND ";
            sql += "d.ipcc_code = a.ipcc_code AND ";
            sql += "d.gas_id = a.gas_id AND ";
            sql = sql + "d.worksheet = '" + WorksheetName + "' AND ";
            sql += "e.gas_id = a.gas_id AND ";
            sql = sql + "b.[year] = " + year + " AND ";
            sql = sql + "a.ipcc_code IN (" + ipccAggList.Query + ") ";
            sql += "GROUP BY e.gas_id, e.gas_group_id, d.em_unit_id";

            command.CommandText = sql;
            string rowKey = "";

            // rowKey is declared outside the lambda but is reset for every record, so one record
            // never inherits another's key.
            CmdExecutor.executeReader(command, rd =>
            {
                // A group whose products are all NULL sums to NULL and is skipped.
                if (rd["emissions"] == DBNull.Value)
                {
                    return;
                }

                // By default an amount goes into its column as CO2 equivalent; cases that clear
                // this flag add plain Gg instead.
                bool bAddToTotalCo2 = true;
                rowKey = "";
                Emission newEmission;
                switch ((short)rd["gas_group_id"])
                {
                    case (short)GasGroup.HFCs:
                        // Under the 96 mapping HFC-23 and HFC-134a get their own columns in Gg,
                        // and other HFCs go to em_hfc_other as CO2 equivalent. Otherwise all HFCs
                        // are summed into em_hfc as CO2 equivalent.
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case (short)Gas.HFC23:
                                    rowKey = "em_hfc_23";
                                    bAddToTotalCo2 = false;
                                    break;
                                case (short)Gas.HFC134a:
                                    rowKey = "em_hfc_134";
                                    bAddToTotalCo2 = false;
                                    break;
                                default:
                                    rowKey = "em_hfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            rowKey = "em_hfc";
                        }
                        break;

                    case (short)GasGroup.PFCs:
                        // PFCs follow the same split: CF4 and C2F6 in Gg under the 96 mapping,
                        // others in em_pfc_other, and everything in em_pfc otherwise.
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case (short)Gas.CF4:
                                    rowKey = "em_pfc_cf4";
                                    bAddToTotalCo2 = false;
                                    break;
                                case (short)Gas.C2F6:
                                    rowKey = "em_pfc_c2f6";
                                    bAddToTotalCo2 = false;
                                    break;
                                default:
                                    rowKey = "em_pfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            rowKey = "em_pfc";
                        }
                        break;

                    case (short)GasGroup.Sf6:
                        rowKey = "em_sf6";
                        // SF6 is added in Gg under the 96 mapping and as CO2 equivalent otherwise.
                        bAddToTotalCo2 = !ipccAggList.Is96Mapping;
                        break;

                    case (short)GasGroup.AirPollutants:
                        bAddToTotalCo2 = false;
                        // Air pollutants are always added in Gg. A gas not listed here leaves
                        // rowKey empty, and the column check below then skips it.
                        switch ((short)rd["gas_id"])
                        {
                            case (short)Gas.SO2:
                                rowKey = "em_so2";
                                break;
                            case (short)Gas.NOx:
                                rowKey = "em_nox";
                                break;
                            case (short)Gas.NMVOC:
                                rowKey = "em_nmvoc";
                                break;
                            case (short)Gas.CO:
                                rowKey = "em_co";
                                break;
                        }
                        break;

                    case (short)GasGroup.SpecificPollutants:
                        rowKey = "em_ohg1";
                        break;
                }

                // Skips any group whose key is not a column of the summary row, including an empty
                // key from an unmatched gas or gas group.
                if (!row.Table.Columns.Contains(rowKey))
                {
                    return;
                }
                // The casts require the reader to return gas_id and em_unit_id as Int16 and
                // emissions as Double.
                newEmission = new Emission((short)rd["gas_id"], (double)rd["emissions"], (int)(short)rd["em_unit_id"]);
                if (bAddToTotalCo2)
                {
                    // A gas with a GWP value is converted to Gg CO2 equivalent. One without a
                    // value goes to em_ohg2 in Gg, but only outside the 96 mapping; under it the
                    // amount is dropped.
                    if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                    {
                        // The cast assumes the summary column already holds a double; a DBNull
                        // there would throw. Amounts are added, so several groups and repeated
                        // calls accumulate in the same cell.
                        row[rowKey] = (double)(row[rowKey]) + newEmission.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
                    }
                    else if (!ipccAggList.Is96Mapping)
                    {
                        row["em_ohg2"] = (double)row["em_ohg2"] + newEmission.ToGg().Value;
                    }
                }
                else
                {
                    row[rowKey] = (double)(row[rowKey]) + newEmission.ToGg().Value;
                }
            });
        }

        /// <summary>
        /// This method handles filling the uncertainty analysis data table for a particular category/worksheet
        /// </summary>
        /// <param name="uaDataTable">The uncertainty analysis data table to be filled</param>
        /// <param name="yearBase">The base year</param>
        /// <param name="yearT">The current year</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
            short yearBase, short yearT)
        {
        }


        /// <summary>
        /// Gets the localized names for each item
        /// </summary>
        private string FluorinatedCompounds
        {
            // The gas column's caption is the translated text alone.
            get
            {
                return string.Format("{0}", getText(348));
            }
        }

        /// <summary>
        /// Caption formed as "label (second text)". The PV fraction label uses the same second
        /// text.
        /// </summary>
        private string APPCUFraction
        {
            get
            {
                return string.Format("{0} ({1})", getText(349), getText(162));
            }
        }
        /// <summary>
        /// The label depends on the current category, with the second text naming the category's
        /// unit. Any other category gives an empty caption.
        /// </summary>
        private string ManCapacity
        {
            get
            {
                switch (ShrItems.IpccCategory.IpccCode)
                {
                    case "2.E.1":
                        return string.Format("{0} ({1})", getText(350), getText(351));
                    case "2.E.2":
                        return string.Format("{0} ({1})", getText(350), getText(352));
                    case "2.E.3":
                        return string.Format("{0} ({1})", getText(350), getText(353));
                    case "2.E.4":
                        return string.Format("{0} ({1})", getText(350), getText(354));
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// Built like ManCapacity, with one label text and a category-specific second text. Any
        /// other category gives an empty caption.
        /// </summary>
        private string EmissionFactor
        {
            get
            {
                switch (ShrItems.IpccCategory.IpccCode)
                {
                    case "2.E.1":
                        return string.Format("{0} ({1})", getText(355), getText(356));
                    case "2.E.2":
                        return string.Format("{0} ({1})", getText(355), getText(357));
                    case "2.E.3":
                        return string.Format("{0} ({1})", getText(355), getText(358));
                    case "2.E.4":
                        return string.Format("{0} ({1})", getText(355), getText(359));
                    default:
                        return "";

                }
            }
        }
        /// <summary>
        /// Used only for the pv_fraction parameter, which exists only in category 2.E.3.
        /// </summary>
        private string PVFraction
        {
            get
            {
                return string.Format("{0} ({1})", getText(360), getText(162));
            }
        }

    }
}
