/*
 * Keeps the worksheet rows for biomass burning on land that changes use. Each record lives in
 * worksheet_3C1, and one worksheet_3C1_data row per gas holds that gas's emission factor.
 * InitializeIpccDataTable defines the grid columns and the timeseries and row-identifier
 * parameters. FillWorksheetData loads rows for the current inventory, category, country and
 * selected gas, and AddRow, ModifyRow and DeleteRow write grid edits back. Emissions are the sum
 * of area × fuel mass × combustion factor × emission factor, and every query that reads
 * worksheet_3C1 keeps only records whose initial and final land types differ. Inventory, category,
 * country and gas come from the shared ShrItems state, which must be set before these methods run.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using System.Collections;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX 
{
    /// <summary>
    /// Worksheet for burning on converted land. Besides the base worksheet hooks, it serves the
    /// lookup tables for fuel mass, combustion factor and burning type, and the per-record emission
    /// breakdown of IBiomassBurning.
    /// </summary>
    internal class ws3C1_2: AWorksheetExt, IBiomassBurning
    {
        /// <summary>
        /// Both names are passed unchanged to the base class; WorksheetName is later matched
        /// against ipcc_gas_ass.worksheet and used to pick the gases for new records.
        /// </summary>
        public ws3C1_2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Nothing is seeded for a new inventory. Records of this worksheet appear through AddRow
        /// or the inventory copy routine.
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
        /// Copies every converted-land record of the source inventory into the target inventory,
        /// together with its per-gas factor rows. Each inserted record gets a new identity, so the
        /// data rows cannot be copied in bulk. They are copied one record at a time, right after
        /// that record's identity is read back.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Two commands are needed because cmd1 carries the outer SELECT while cmd2 runs the
            // inserts and the identity lookup for each row it returns.
            DbCommand cmd1 = CmdFactory.getDbCommand();
            DbCommand cmd2 = CmdFactory.getDbCommand();

            string query = string.Empty;
            query = "SELECT record_id, country_code, ipcc_code, land_type_id_initial, land_type_id_final, ";
            query += "land_type_custom_id, area, fuel_mass, comb_factor, documentation, a_nk, burning_type_id ";
            query += "FROM worksheet_3C1 WHERE ";
            // Records whose initial and final land types are equal are not copied, matching the
            // filter used when the worksheet is read.
            query += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
            query += "land_type_id_initial <> land_type_id_final";
            cmd1.CommandText = query;
            CmdExecutor.executeReader(cmd1, delegate(IDataRecord rd)
            {
                query = "INSERT INTO worksheet_3C1 (inventory_id, ipcc_code, country_code, ";
                query += "land_type_id_initial, land_type_id_final, land_type_custom_id, ";
                query += "area, burning_type_id, fuel_mass, comb_factor, documentation, a_nk) VALUES (";
                // Quotes inside text fields are doubled so the value stays one SQL string literal;
                // numeric fields go through FormatNumberToQueryValue, and missing documentation
                // becomes NULL.
                query += targetInventory.InventoryId.ToString() + ", '";
                query += rd["ipcc_code"].ToString().Replace("'", "''") + "', ";
                query += "'" + rd["country_code"].ToString().Replace("'", "''") + "', ";
                query += rd["land_type_id_initial"].ToString() + ", ";
                query += rd["land_type_id_final"].ToString() + ", ";
                query += rd["land_type_custom_id"].ToString() + ", ";
                query += Utilities.FormatNumberToQueryValue(rd["area"]) + ", ";
                query += rd["burning_type_id"].ToString() + ", ";
                query += Utilities.FormatNumberToQueryValue(rd["fuel_mass"]) + ", ";
                query += Utilities.FormatNumberToQueryValue(rd["comb_factor"]) + ", ";
                query += Utilities.FormatStringToQueryValue(rd["documentation"], "NULL") + ", ";
                query += "'" + rd["a_nk"].ToString().Replace("'", "''") + "')";
                cmd2.CommandText = query;
                CmdExecutor.executeNonQuery(cmd2);

                // @@Identity returns the key just generated on this connection, so it must run
                // directly after the INSERT and before any other insert on cmd2.
                query = "SELECT @@Identity";
                cmd2.CommandText = query;
                int record_id = (int)CmdExecutor.executeScalar(cmd2);

                // A single INSERT ... SELECT copies all gas rows of the old record under the new
                // id. For example, a source record 12 with CH4 and N2O rows and new id 40 yields
                // two rows with record_id 40 and the same ef_value and e_nk.
                query = "INSERT INTO worksheet_3C1_data (record_id, gas_id, ef_value, e_nk) ";
                query += "SELECT " + record_id.ToString() + ", gas_id, ef_value, e_nk ";
                query += "FROM worksheet_3C1_data WHERE ";
                query += "record_id = " + rd["record_id"].ToString();
                cmd2.CommandText = query;
                CmdExecutor.executeNonQuery(cmd2);
            });
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch and registers the parameters in a fixed order.
        /// Later code refers to them by position: Parameters[0] is area, [1] fuel mass, [2]
        /// combustion factor and [3] to [6] the CH4, N2O, NO+NO2 and CO factors. Adding or
        /// reordering a parameter shifts these indexes.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;
            ipccDataTable.TableName = "worksheet_3C1";
            // The row identifier builds row keys from the initial land type, final land type,
            // custom land type and burning type parameters added below. A new identifier is
            // created on every call so earlier parameters do not pile up.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
            // Expression is a correlated subquery that turns the stored land type id into its
            // name, so the identifier shows a readable label instead of the id.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                col.Table.TableName,
                "ilt",
                this.InitLandUse,
                "land_type_id_initial")
            {
                Expression = "(SELECT type_name FROM cl_land_type lt WHERE lt.ID = " 
                    + ipccDataTable.TableName + ".land_type_id_initial)"
            });

            col = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                col.Table.TableName,
                "flt",
                this.FinalLandUse,
                "land_type_id_final")
            {
                Expression = "(SELECT type_name FROM cl_land_type lt WHERE lt.ID = " 
                    + ipccDataTable.TableName + ".land_type_id_final)"
            });

            col = new DataColumn("CustomLandType", System.Type.GetType("PRILANIX.ICustomLandType"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
            // The stored expression is only an empty literal. OnNewRowIdentifierCell fills in the
            // custom name because it needs both the final land type and the custom id. Merging is
            // switched off so adjacent rows with equal labels stay separate cells.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                col.Table.TableName, 
                "clt", 
                this.SubcategoriesForReportingYear, 
                "land_type_custom_id")
            {
                Expression = "''",
                AllowCellMerging = false
            });

            // area_max is not saved; FillWorksheetData fills it from the area entries for the
            // inventory year, for use as an upper bound beside the entered area.
            col = new DataColumn("area_max", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("area", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
                col,
                this.Area,
                ParameterType.ActivityData,
                "a_nk"));

            col = new DataColumn("burning_type_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = false;
            // New grid rows default to burning type 1, so a row added without a choice still
            // passes the NOT NULL rule on the column.
            col.DefaultValue = 1;
            ipccDataTable.Columns.Add(col);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                "worksheet_3C1", 
                "burning_type", 
                this.BurningType, 
                "burning_type_id")
            {
                Expression = "(SELECT bt.burning_type FROM cl_biomass_burning_type bt WHERE bt.ID = "
                     + ipccDataTable.TableName + ".burning_type_id)"
            });

            col = new DataColumn("fuel_mass", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
                col,
                this.FuelMass,
                ParameterType.ActivityData,
                "a_nk"));

            col = new DataColumn("comb_factor", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
                col,
                this.CombFactor,
                ParameterType.Other));
            // Parameters[2] is the combustion factor; making area its parent ties it to the area
            // entry. The four emission factor parameters below get the same parent.
            this.Parameters[2].ParentParameter = this.Parameters[0];

            col = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            // These parameters read ef_value from worksheet_3C1_data instead of from a grid
            // column. Each is told apart only by the gas_id key added next.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
                "worksheet_3C1_data",
                "ef_value",
                "CH4 " + this.EmissionFactor,
                ParameterType.EmissionFactor,
                "e_nk"));
            // Each factor parameter reads the worksheet_3C1_data row keyed by its gas_id: 2 for
            // CH4, 3 for N2O, 70 for NO+NO2 and 71 for CO. AddEmissions uses the same ids.
            this.Parameters[3].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)2))
            );
            this.Parameters[3].ParentParameter = this.Parameters[0];

            this.Parameters.Add(new TimeseriesParameter<double?, int>(
                "worksheet_3C1_data",
                "ef_value",
                "N2O " + this.EmissionFactor,
                ParameterType.EmissionFactor,
                "e_nk"));
            this.Parameters[4].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)3))
            );
            this.Parameters[4].ParentParameter = this.Parameters[0];

            this.Parameters.Add(new TimeseriesParameter<double?, int>(
                "worksheet_3C1_data",
                "ef_value",
                "NO+NO2 " + this.EmissionFactor,
                ParameterType.EmissionFactor,
                "e_nk"));
            this.Parameters[5].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string,IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)70))
            );
            this.Parameters[5].ParentParameter = this.Parameters[0];

            this.Parameters.Add(new TimeseriesParameter<double?, int>(
                "worksheet_3C1_data",
                "ef_value",
                "CO " + this.EmissionFactor,
                ParameterType.EmissionFactor,
                "e_nk"));
            this.Parameters[6].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string,IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)71))
            );
            this.Parameters[6].ParentParameter = this.Parameters[0];

            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // The not-known flags default to an empty string rather than DBNull. Save code calls
            // ToString on them and wraps the result in quotes, so an empty string is written as
            // ''.
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("e_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Loads the grid for the current inventory, category, country and selected gas. Each
        /// record gives exactly one row, with the emission factor of that gas only.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            ipccDataTable.Clear();
            try
            {
                // Fetch land types of the final land use of land use change matrix.
                List<LandType> lstFinalLandTypes = new List<LandType>();
                // A final land type id of -1 means the category covers several final land types;
                // the three fixed ids are then queried one after another and their rows appended
                // in that order.
                if (ShrItems.IpccCategory.LandTypeIdFinal == -1)
                {
                    lstFinalLandTypes.Add(Managers.MngLandType.GetItem(4));
                    lstFinalLandTypes.Add(Managers.MngLandType.GetItem(5));
                    lstFinalLandTypes.Add(Managers.MngLandType.GetItem(6));
                }
                else
                {
                    lstFinalLandTypes.Add(Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal));
                }

                foreach (LandType ltFinal in lstFinalLandTypes)
                {
                    query = "SELECT a.record_id, a.land_type_id_initial, a.land_type_custom_id, ";
                    query += "a.area, a.burning_type_id, a.fuel_mass, a.comb_factor, ";
                    // SUM(b.area) adds up all area entries for the same land conversion and custom
                    // subcategory in the inventory year. The GROUP BY over every other column
                    // keeps one output row per record.
                    query += "c.ef_value, a.documentation, a.a_nk, c.e_nk, SUM(b.area) as area_max ";
                    // The LEFT JOIN keeps records with no matching area entry; their SUM is NULL
                    // and becomes area_max 0. For example, entries of 120 and 30 ha give area_max
                    // 150.
                    query += "FROM (worksheet_3C1 a LEFT JOIN afolu_area_entry b ON (";
                    query += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                    query += "b.land_type_id_initial = a.land_type_id_initial AND ";
                    query += "b.land_type_id_final = a.land_type_id_final AND ";
                    query += "b.land_type_custom_id_final = a.land_type_custom_id)) ";
                    // The inner join with the gas filter drops any record that lacks a
                    // worksheet_3C1_data row for the selected gas. AddRow therefore creates
                    // placeholder rows for every gas of the worksheet.
                    query += "INNER JOIN worksheet_3C1_data c ON (c.record_id = a.record_id) ";
                    query += "WHERE ";
                    query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                    query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                    query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                    query += "c.gas_id = " + ShrItems.Gas.Id.ToString() + " AND ";
                    query += "a.land_type_id_initial <> a.land_type_id_final AND ";
                    query += "a.land_type_id_final = " + ltFinal.Id.ToString() + " ";
                    query += "GROUP BY a.record_id, a.land_type_id_initial, a.land_type_custom_id, ";
                    query += "a.area, a.burning_type_id, a.fuel_mass, a.comb_factor, ";
                    query += "c.ef_value, a.documentation, a.a_nk, c.e_nk ";
                    query += "ORDER BY a.land_type_id_initial";
                    cmd.CommandText = query;
                    this.CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                    {
                        DataRow row = ipccDataTable.NewRow();
                        row["record_id"] = rd["record_id"];
                        row["LandTypeInit"] = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]);
                        // The final land type comes from the loop variable, not from the reader,
                        // because the query already restricts to that type. Its custom land type
                        // is resolved from the stored custom id.
                        row["LandTypeFinal"] = ltFinal;
                        row["CustomLandType"] = ltFinal.GetCustomLandType((int)rd["land_type_custom_id"]);
                        row["area"] = rd["area"];
                        row["burning_type_id"] = rd["burning_type_id"];
                        row["fuel_mass"] = rd["fuel_mass"];
                        row["comb_factor"] = rd["comb_factor"];
                        row["ef_value"] = rd["ef_value"];
                        row["area_max"] = (rd["area_max"] == DBNull.Value ? 0 : rd["area_max"]);
                        row["documentation"] = rd["documentation"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk"];
                        ipccDataTable.Rows.Add(row);
                    });
                }
            }
            catch (Exception ex)
            {
                // Rethrowing the caught exception object resets its stack trace to this line.
                throw ex;
            }
        }

        /// <summary>
        /// Saves a new grid row in four steps: the main record, its identity, one empty factor row
        /// per gas, then the entered factor for the selected gas. It returns without writing when
        /// the initial land type or the custom land type is not an object of the expected type,
        /// which includes the case where none is chosen yet.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            LandType ltInit = row["LandTypeInit"] as LandType;
            if (ltInit == null)
                return;

            ICustomLandType ltFinal = row["CustomLandType"] as ICustomLandType;
            if (ltFinal == null)
                return;

            DbCommand command = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO worksheet_3C1 (inventory_id, ipcc_code, country_code, ";
            query += "land_type_id_initial, land_type_id_final, land_type_custom_id, ";
            query += "area, burning_type_id, fuel_mass, comb_factor, documentation, a_nk) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            query += "'" + ShrItems.Country.Code + "', ";
            query += ltInit.Id.ToString() + ", ";
            // The final land type id is taken from the custom land type's common data, so the
            // stored final type always agrees with the stored custom subcategory.
            query += ltFinal.LandTypeCommonData.LandType.Id.ToString() + ", ";
            query += ltFinal.Id.ToString() + ", ";
            query += Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
            query += row["burning_type_id"].ToString() + ", ";
            query += Utilities.FormatNumberToQueryValue(row["fuel_mass"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["comb_factor"]) + ", ";
            query += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            query += "'" + row["a_nk"].ToString().Replace("'", "''") + "')";
            command.CommandText = query;
            CmdExecutor.executeNonQuery(command);

            query = "SELECT @@IDENTITY";
            command.CommandText = query;
            // The new key is written back into the DataRow so that later ModifyRow and DeleteRow
            // calls can address the record.
            row["record_id"] = (int)CmdExecutor.executeScalar(command);

            // One data row with a NULL factor and an empty flag is inserted for each gas that
            // LoopAndExecute yields for this category code and worksheet name. This lets the
            // record show up later when any of those gases is selected.
            Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
            {
                query = "INSERT INTO worksheet_3C1_data (record_id, gas_id, ef_value, e_nk) VALUES (";
                query += row["record_id"].ToString() + ", " + gas.Id.ToString() + ", NULL, '')";
                command.CommandText = query;
                CmdExecutor.executeNonQuery(command);
            },
                new IpccWsIndex(ShrItems.IpccCategory.IpccCode, this.WorksheetName));

            // This UPDATE only succeeds if the selected gas was among those inserted above;
            // otherwise no row matches and the entered factor is not stored.
            query = "UPDATE worksheet_3C1_data SET ";
            query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            query += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
            query += "WHERE ";
            query += "record_id = " + row["record_id"].ToString() + " AND ";
            query += "gas_id = " + ShrItems.Gas.Id.ToString();
            command.CommandText = query;
            CmdExecutor.executeNonQuery(command);
        }

        /// <summary>
        /// Writes edits of an existing row. The land types and custom subcategory identify the row
        /// and are not changed. Only the factor row of the currently selected gas is updated, so
        /// the factors of other gases stay as they were.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();

            query = "UPDATE worksheet_3C1 SET ";
            query += "area = " + Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
            query += "burning_type_id = " + row["burning_type_id"].ToString() + ", ";
            query += "fuel_mass = " + Utilities.FormatNumberToQueryValue(row["fuel_mass"]) + ", ";
            query += "comb_factor = " + Utilities.FormatNumberToQueryValue(row["comb_factor"]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            query += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "' ";
            query += "WHERE record_id = " + row["record_id"].ToString();
            dbCmd.CommandText = query;
            CmdExecutor.executeNonQuery(dbCmd);

            query = "UPDATE worksheet_3C1_data SET ";
            query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            query += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
            query += "WHERE ";
            query += "record_id = " + row["record_id"].ToString() + " AND ";
            query += "gas_id = " + ShrItems.Gas.Id.ToString();
            dbCmd.CommandText = query;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Removes the main record by its key. The key is read from the Original version because
        /// ADO.NET throws when the current values of a deleted DataRow are read.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string query = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();

            query = "DELETE FROM worksheet_3C1 ";
            query += "WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            dbCmd.CommandText = query;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Defines the columns of the default emission factor table. All are read-only, so the
        /// table is for display and lookup, not editing.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn col = null;

            col = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("category", System.Type.GetType("System.String"));
            col.Caption = "Category";
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            col.Caption = "Emission Factor";
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("remark", System.Type.GetType("System.String"));
            col.Caption = "Remark";
            col.ReadOnly = true;
            efTable.Columns.Add(col);
        }

        /// <summary>
        /// Fills the default factor table from default_ef_3C1 in id order for all gases; the params
        /// argument does not narrow the rows.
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
                this.CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = efTable.NewRow();
                    row["gas_id"] = rd["gas_id"];
                    row["category"] = rd["category"];
                    row["ef_value"] = rd["value"];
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
        /// Builds a table of the fuel mass lookup values (mean and se) with their land type and
        /// climate domain ids, read in ID order.
        /// </summary>
        public DataTable GetFuelMassTable()
        {
            DataTable dt = new DataTable();

            DataColumn col = new DataColumn("LandTypeId", System.Type.GetType("System.Int32"));
            dt.Columns.Add(col);

            col = new DataColumn("ClimateDomainId", System.Type.GetType("System.Int32"));
            dt.Columns.Add(col);

            col = new DataColumn("vegetation", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            col = new DataColumn("subcategory", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            col = new DataColumn("mean", System.Type.GetType("System.Double"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            col = new DataColumn("se", System.Type.GetType("System.Double"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            col = new DataColumn("references", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            // references is listed as a plain column name; some SQL dialects treat it as a
            // reserved word.
            query = "SELECT land_type_id, climate_domain_id, vegetation, subcategory, mean, se, references ";
            query += "FROM cl_table_2_4 ";
            query += "ORDER BY ID";
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                DataRow row = dt.NewRow();
                
                row["LandTypeId"] = rd["land_type_id"];
                row["ClimateDomainId"] = rd["climate_domain_id"];
                row["vegetation"] = rd["vegetation"];
                row["subcategory"] = rd["subcategory"];
                row["mean"] = rd["mean"];
                row["se"] = rd["se"];
                row["references"] = rd["references"];
                
                dt.Rows.Add(row);
            });

            return dt;
        }

        /// <summary>
        /// Same shape as the fuel mass table but read from the combustion factor lookup, whose
        /// spread column is sd instead of se.
        /// </summary>
        public DataTable GetCombustionFactorTable()
        {
            DataTable dt = new DataTable();

            DataColumn col = new DataColumn("LandTypeId", System.Type.GetType("System.Int32"));
            dt.Columns.Add(col);

            col = new DataColumn("ClimateDomainId", System.Type.GetType("System.Int32"));
            dt.Columns.Add(col);

            col = new DataColumn("vegetation", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            col = new DataColumn("subcategory", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            col = new DataColumn("mean", System.Type.GetType("System.Double"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            col = new DataColumn("sd", System.Type.GetType("System.Double"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            col = new DataColumn("references", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT land_type_id, climate_domain_id, vegetation, subcategory, mean, sd, references ";
            query += "FROM cl_table_2_6 ";
            query += "ORDER BY ID";
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                DataRow row = dt.NewRow();

                row["LandTypeId"] = rd["land_type_id"];
                row["ClimateDomainId"] = rd["climate_domain_id"];
                row["vegetation"] = rd["vegetation"];
                row["subcategory"] = rd["subcategory"];
                row["mean"] = rd["mean"];
                row["sd"] = rd["sd"];
                row["references"] = rd["references"];

                dt.Rows.Add(row);
            });

            return dt;
        }

        /// <summary>
        /// Lists the burning types usable in the current category: those with no ipcc_code, which
        /// apply everywhere, plus those tagged with the current code.
        /// </summary>
        public DataTable GetBurningTypeTable()
        {
            DataTable dt = new DataTable();

            DataColumn col = new DataColumn("burning_type_id", System.Type.GetType("System.Int32"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            col = new DataColumn("burning_type", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            dt.Columns.Add(col);

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT ID, burning_type ";
            query += "FROM cl_biomass_burning_type ";
            query += "WHERE ipcc_code IS NULL OR ipcc_code='" + ShrItems.IpccCategory.IpccCode + "' ";
            query += "ORDER BY ID";
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                DataRow row = dt.NewRow();

                row["burning_type_id"] = rd["ID"];
                row["burning_type"] = rd["burning_type"];

                dt.Rows.Add(row);
            });

            return dt;
        }

        /// <summary>
        /// Totals emissions of one gas for an inventory year over the given category codes, limited
        /// to converted land. Rows are grouped by emission unit and not-known flag, and each group
        /// becomes an Emission added to the running total with the Emission + operator.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            try
            {
                Emission em = null;
                // For example, 100 ha × 10 t/ha × 0.5 × 6.8 gives 3400 in the product of the
                // stored units; unit conversion is left to Emission, which gets em_unit_id from
                // the same row.
                query = "SELECT SUM(a.area * a.fuel_mass * a.comb_factor * d.ef_value) as emissions, ";
                query += "c.em_unit_id, d.e_nk AS e_nk ";
                query += "FROM worksheet_3C1 a, inventory b, ipcc_gas_ass c, worksheet_3C1_data d ";
                query += "WHERE ";
                query += "a.inventory_id = b.inventory_id AND ";
                query += "a.ipcc_code = c.ipcc_code AND ";
                query += "c.gas_id = d.gas_id AND ";
                query += "d.record_id = a.record_id AND ";
                query += "d.gas_id = " + gasId.ToString() + " AND ";
                // ipcc_gas_ass is joined on both code and worksheet name so only gases assigned to
                // this worksheet count; c.gas_id = d.gas_id then picks the matching factor row.
                query += "c.worksheet = '" + this.WorksheetName + "' AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "a.land_type_id_initial <> a.land_type_id_final ";
                query += "GROUP BY c.em_unit_id, d.e_nk";
                cmd.CommandText = query;
                em = null;
                this.CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    em += new Emission(gasId, rd);
                });
                // If no record matches, em stays null and a zero emission in Gg is returned, so
                // callers always get an object.
                return em != null ? em : new Emission(gasId, 0d, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns null instead of an empty list; callers must check for null before enumerating.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Reads the stored activity data uncertainty limits. If no row matches, adLimits keeps
        /// whatever values it had; if several match, the last one read wins.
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
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same as the activity data lookup, but also keyed by gas, so each gas keeps its own
        /// emission factor limits.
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
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Update-then-insert: the UPDATE's affected row count decides whether a row exists. Zero
        /// means none matched, and a new row is inserted with the same key values.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE uncertainty_ad_ext SET ";
            // Limits are formatted culture-invariantly so a decimal comma in the user's locale
            // does not end up in the SQL text.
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
        /// Emission factor version of the update-then-insert above, with gas_id added to both the
        /// WHERE clause and the inserted values.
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
            if(CmdExecutor.executeNonQuery(cmd) == 0)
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
        /// <summary>
        /// The XML import and export hooks and the table cleanup hook do nothing for this
        /// worksheet.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
        }
        /// <summary>
        /// Adds this worksheet's emissions into the gas columns of a report row for the given year
        /// and category list. Results are grouped per unit, gas, category code, land conversion and
        /// burning type, so the filters below can keep or skip each combination for the report
        /// category in IpccCode96.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            query = "SELECT SUM(a.area * a.fuel_mass * a.comb_factor * d.ef_value) as emissions, ";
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
            query += "a.land_type_id_initial <> a.land_type_id_final ";
            query += "GROUP BY c.em_unit_id, d.gas_id, a.ipcc_code, a.land_type_id_initial, a.land_type_id_final, a.burning_type_id";
            cmd.CommandText = query;

            string rowKey = "";

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // A NULL sum means a group where a factor or activity value is missing; it adds
                // nothing.
                if (rd["emissions"] == DBNull.Value)
                {
                    return;
                }

                // Gas ids 2, 71, 3 and 70 map to the CH4, CO, N2O and NOx columns. Any other gas
                // gets an empty key, so the column check below drops it. Assigning the key on
                // every record keeps a previous gas's column from leaking into the next record.
                switch ((short)rd["gas_id"])
                {
                    case (short)2:
                        rowKey = "em_ch4";
                        break;
                    case (short)71:
                        rowKey = "em_co";
                        break;
                    case (short)3:
                        rowKey = "em_n2o";
                        break;
                    case (short)70:
                        rowKey = "em_nox";
                        break;
                    default:
                        rowKey = "";
                        break;
                }

                // Skips gases the report row has no column for, including those given the empty
                // key above.
                if (!row.Table.Columns.Contains(rowKey))
                {
                    return;
                }

                // using ipcc_code to prevent e.g. '3B1a' to be taken in account when fetching for '3B1'
                bool bfp, drain;
                if ((string)rd["ipcc_code"] == "3.C.1.b")
                {
                    // In 3.C.1.b, burning type 6 sets bfp, and drain is set for any other burning
                    // type when initial type 1 or 3 turns into final type 2. For example, with
                    // IpccCode96 "4A", burning type 6 and a 1→3 change, bfp is true and drain
                    // false, so the group is kept.
                    bfp = ((int)rd["burning_type_id"] == 6);
                    drain = ((int)rd["burning_type_id"] != 6 && ((int)rd["land_type_id_initial"] == 1 || (int)rd["land_type_id_initial"] == 3) && (int)rd["land_type_id_final"] == 2);

                    // For codes starting with "5", bfp groups are always skipped; "5B" keeps only
                    // drain groups and "5E" only non-drain ones. For codes starting with "4", only
                    // bfp groups without drain are kept.
                    if (ipccAggList.IpccCode96.StartsWith("5"))
                    {
                        if (bfp) return;
                        if (ipccAggList.IpccCode96 == "5B" && !drain) return;
                        if (ipccAggList.IpccCode96 == "5E")
                        {
                            if (drain) return;
                        }
                    }
                    else if (ipccAggList.IpccCode96.StartsWith("4"))
                    {
                        if (drain) return;
                        if (!bfp) return;
                    }
                }

                bool nbfp, fertil;
                // Same scheme for 3.C.1.c: burning type 5 sets nbfp, and fertil marks any other
                // burning type on a change from land type 1 to 3. The "5"/"4" branches mirror the
                // 3.C.1.b rules with these flags.
                if ((string)rd["ipcc_code"] == "3.C.1.c")
                {
                    nbfp = ((int)rd["burning_type_id"] == 5);
                    fertil = ((int)rd["burning_type_id"] != 5 && (int)rd["land_type_id_initial"] == 1 && (int)rd["land_type_id_final"] == 3);

                    if (ipccAggList.IpccCode96.StartsWith("5"))
                    {
                        if (nbfp) return;
                        if (ipccAggList.IpccCode96 == "5B" && !fertil) return;
                        if (ipccAggList.IpccCode96 == "5E")
                        {
                            if (fertil) return;
                        }
                    }
                    else if (ipccAggList.IpccCode96.StartsWith("4"))
                    {
                        if (fertil) return;
                        if (!nbfp) return;
                    }
                }

                bool other;
                if ((string)rd["ipcc_code"] == "3.C.1.d")
                {
                    // other is true when land of type 1 or 3 becomes any other type. "5B" keeps
                    // only those groups and "5E" only the rest; other report codes take all of
                    // 3.C.1.d.
                    other = ((int)rd["land_type_id_initial"] == 1 && (int)rd["land_type_id_final"] != 1) || ((int)rd["land_type_id_initial"] == 3 && (int)rd["land_type_id_final"] != 3);
                    if (ipccAggList.IpccCode96 == "5B" && !other) return;
                    if (ipccAggList.IpccCode96 == "5E")
                    {
                        if (other) return;
                    }
                }

                // The sum is turned into an Emission with its unit so ToGg can convert it. The
                // report cell must already hold a double, since it is unboxed before the addition.
                Emission em = new Emission((short)rd["gas_id"], (double)rd["emissions"], (int)(short)rd["em_unit_id"]);
                row[rowKey] = (double)row[rowKey] + em.ToGg().Value;
            });
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Returns, for one inventory, country and category, one BiomassBurningData per
        /// converted-land record. Each carries its land types, burning type, burned area and one
        /// Emission per gas row of that record.
        /// </summary>
        public IList<BiomassBurningData> GetBiomassBurningData(int inventoryId, string countryCode, string ipccCode)
        {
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
            query += "a.land_type_id_initial <> a.land_type_id_final ";
            query += "GROUP BY a.record_id, a.land_type_id_initial, a.land_type_id_final, a.area, a.burning_type_id, d.gas_id, a.a_nk, c.em_unit_id, d.e_nk";
            cmd.CommandText = query;

            List<BiomassBurningData> bbdList = new List<BiomassBurningData>();
            BiomassBurningData bbd = null;
            int old_record_id = -1;

            // Reader rows that share a record_id are merged into one object, and a new object
            // starts whenever the id differs from the previous row's. For example, ids 7, 7, 9
            // give two objects, the first with two emissions and the second with one.
            this.CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                if (old_record_id != (int)rd["record_id"])
                {
                    if (bbd != null) bbdList.Add(bbd);
                    bbd = new BiomassBurningData(
                        Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]),
                        Managers.MngLandType.GetItem((int)rd["land_type_id_final"]),
                        GetBurningTypeFromId((int)rd["burning_type_id"]),
                        new Activity("Area burned", rd["area"] == DBNull.Value ? 0d : (double)rd["area"], "ha", (string)rd["a_nk"]),
                        new List<Emission>()
                    );
                    old_record_id = (int)rd["record_id"];
                }
                bbd.Emissions.Add(new Emission((short)rd["gas_id"], rd));
            });

            // The last object is added here because inside the loop an object is only stored when
            // the next, different record_id arrives.
            if (bbd != null) bbdList.Add(bbd);
            return bbdList;
        }

        /// <summary>
        /// Maps stored burning type ids onto the enum used by callers: 1 and 5 both give
        /// ControlledBiomass, 2 and 6 both ControlledDOM, 3 and 4 each their wildfire kind, and any
        /// other id Unknown.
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

        /// <summary>
        /// Returning false tells the timeseries loader to skip a record whose initial and final
        /// land types are the same. This matches the land-use-change filter of the SQL queries
        /// above.
        /// </summary>
        protected override bool OnBeforeNewRowIdentifierRow(IDataRecord rd)
        {
            LandType ltInitial = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]);
            LandType ltFinal = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]);
            if (ltInitial.Id == ltFinal.Id)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Supplies the display text for the custom land type cell, whose SQL expression is only an
        /// empty literal. The name is found through the final land type, because custom ids are
        /// resolved per land type.
        /// </summary>
        protected override void OnNewRowIdentifierCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            if (tsCell.Parameter.DbColumnName == "clt")
            {
                tsCell.Value = Managers.MngLandType.GetItem((int)rd["land_type_id_final"])
                    .GetCustomLandType((int)rd["land_type_custom_id"])
                    .LandTypeCommonData.CustomName;
            }
        }

        /// <summary>
        /// Column captions are localized texts fetched by id; several add a fixed unit suffix, and
        /// EmissionFactor is prefixed with the gas name where the parameters are created.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get { return this.getText(666); }
        }

        private string Area
        {
            get { return string.Format("{0} (ha)", this.getText(835)); }
        }

        private string FuelMass
        {
            get { return string.Format("{0} (tonnes/ha)", this.getText(836)); }
        }

        private string CombFactor
        {
            get { return this.getText(837); }
        }

        private string EmissionFactor
        {
            get { return string.Format("{0} (g GHG / (kg dm burnt))", this.getText(220)); }
        }

        private string FinalLandUse
        {
            get { return this.getText(665); }
        }

        private string InitLandUse
        {
            get { return this.getText(664); }
        }

        private string BurningType
        {
            get { return this.getText(922); }
        }
    }
}
