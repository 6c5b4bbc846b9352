/*
 * Keeps biomass-burning records in two database tables: a parent table with one row per record
 * (description, amount burned, activity notation key, burning type) and a child table with one
 * emission-factor row per gas for that record. Grid editing works in order:
 * InitializeIpccDataTable defines the columns and parameters, FillWorksheetData loads parent rows
 * joined to the child row of the selected gas, and AddRow, ModifyRow and DeleteRow write edits
 * back. Emissions are computed in SQL as amount times emission factor and added into report rows
 * by AddEmissions. XML export and import copy both tables record by record, and
 * GetBiomassBurningData regroups joined rows into one object per record with its per-gas
 * emissions. Most methods read the current inventory, country, IPCC category and gas from
 * ShrItems, so those must be set before the calls.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Holds no fields of its own; grid layout lives in the inherited RowIdentifier and Parameters,
    /// and the selected context comes from ShrItems.
    /// </summary>
    internal class ws3C1_3 : AWorksheetExt, IBiomassBurning
    {
        /// <summary>
        /// Passes both names to the base worksheet; WorksheetName is later used as the worksheet
        /// filter in the emission and activity queries.
        /// </summary>
        public ws3C1_3(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// When an inventory is set up, nothing is written for this worksheet, so a new inventory
        /// starts with no records in either table.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            return;
        }

        /// <summary>
        /// No activity-data uncertainty rows are created up front; SaveAdUncertainties inserts one
        /// the first time an update matches no row.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            return;
        }

        /// <summary>
        /// Like the activity hook, this leaves the emission-factor uncertainty table empty until
        /// SaveEfUncertainties inserts a row.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            return;
        }

        /// <summary>
        /// Copies every record of the source inventory, for all IPCC and country codes, into the
        /// target inventory. For each parent row it inserts a copy under the target id, reads the
        /// new key, and then copies that record's child rows under the new key.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // A second command is needed because the outer command stays bound to the reader that
            // is still open while the callback runs.
            DbCommand cmdInner = CmdFactory.getDbCommand();
            string query = string.Empty;
            query  = "SELECT ws.record_id, ws.ipcc_code, ws.country_code, ws.description, ws.amount, ws.a_nk, ws.burning_type_id\r\n";
            query += "                                    FROM worksheet_3C1_3 ws\r\n";
            query += "                                    WHERE ws.inventory_id = " + sourceInventory.InventoryId + "";
            cmd.CommandText = query;
            // The callback reuses the captured query variable; the outer SELECT text has already
            // been assigned to cmd, so overwriting the variable does not change the running read.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                                               {
                                                   // The ipcc_code and country_code of the source row
                                                   // are kept as they are; only inventory_id changes to
                                                   // the target.
                                                   query  = "INSERT INTO worksheet_3C1_3 (inventory_id, ipcc_code, country_code, description, amount, a_nk, burning_type_id)\r\n";
                                                   query += "                                        VALUES ("+targetInventory.InventoryId.ToString() + ", ";
                                                   query += "'" + rd["ipcc_code"].ToString() + "', ";
                                                   query += "'" + rd["country_code"].ToString() + "', ";
                                                   query += Utilities.FormatStringToQueryValue(rd["description"], "''") + ", ";
                                                   query += Utilities.FormatNumberToQueryValue(rd["amount"]) + ", ";
                                                   query += Utilities.FormatStringToQueryValue(rd["a_nk"], "''") + ", ";
                                                   // burning_type_id is written unquoted as a number,
                                                   // taken directly from the source row.
                                                   query += rd["burning_type_id"].ToString() + ")";
                                                   cmdInner.CommandText = query;
                                                   CmdExecutor.executeNonQuery(cmdInner);

                                                   // This runs straight after the insert on the same
                                                   // command so that the identity value belongs to the
                                                   // parent row just copied; the child copy below needs
                                                   // that key.
                                                   query = "SELECT @@Identity FROM worksheet_3C1_3";
                                                   cmdInner.CommandText = query;
                                                   int newRecordId = (int)CmdExecutor.executeScalar(cmdInner);

                                                   // INSERT ... SELECT copies every gas row of the old
                                                   // record in one statement. The new record therefore
                                                   // gets the same factors, notation keys and
                                                   // documentation, e.g. old record 12 with four gas
                                                   // rows gives four rows under the new id.
                                                   query  = "INSERT INTO worksheet_3C1_3_data (record_id, gas_id, ef_value, e_nk, documentation)\r\n";
                                                   query += "                                        SELECT "+newRecordId.ToString() + ", gas_id, ef_value, e_nk, documentation\r\n";
                                                   query += "                                        FROM worksheet_3C1_3_data\r\n";
                                                   query += "                                        WHERE record_id = "+rd["record_id"].ToString();
                                                   cmdInner.CommandText = query;
                                                   CmdExecutor.executeNonQuery(cmdInner);
                                               }
                                         );
        }

        /// <summary>
        /// Rebuilds the table layout and the parameter model from scratch, so repeated calls do not
        /// add duplicate columns or parameters. The order of Parameters matters: index 0 is the
        /// amount, and indices 1 to 4 are the CH4, CO, N2O and NOx factors, each tied to the amount
        /// as its parent.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;

            // The row identifier gets a new instance on every call; description and burning type
            // are added to it below as the columns that identify a row.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            // record_id and gas_id allow nulls because a newly entered grid row has no database
            // key until AddRow writes both back.
            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            // Description is required and is the first identifying parameter of a row.
            col = new DataColumn("description", System.Type.GetType("System.String"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(col, Description));

            // A new row defaults to burning type 1, so the non-null column always holds an id that
            // the display expression can resolve.
            col = new DataColumn("burning_type_id", typeof(int));
            col.AllowDBNull = false;
            col.DefaultValue = 1;
            ipccDataTable.Columns.Add(col);
            // The identifier shows the burning type's text: the Expression subquery looks up
            // burning_type in cl_biomass_burning_type by this row's burning_type_id. Cell merging
            // is turned off so each row shows its own value.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
                ("worksheet_3C1_3",
                "burning_type", BurningType, "burning_type_id")
                                                  {
                                                      Expression = "(SELECT bt.burning_type FROM cl_biomass_burning_type bt WHERE bt.ID = " + ipccDataTable.TableName + ".burning_type_id)",
                                                      AllowCellMerging = false
                                                  });

            // The amount is the activity-data parameter; its notation key is kept in column a_nk.
            col = new DataColumn("amount", typeof(double));
            ipccDataTable.Columns.Add(col);
            this.Parameters.Add(new TimeseriesParameter<double?, int>
                                    (col, Amount, ParameterType.ActivityData, "a_nk"));

            // A single ef_value column serves four parameters that all point at
            // worksheet_3C1_3_data.ef_value. Only the gas_id key tells them apart, and the grid
            // holds just the selected gas's value because FillWorksheetData filters by
            // ShrItems.Gas.
            col = new DataColumn("ef_value", typeof(double));
            ipccDataTable.Columns.Add(col);
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_3C1_3_data", "ef_value",
                                    "CH4 " + EmissionFactor,
                                    ParameterType.EmissionFactor, "e_nk"));
            // The index 1 is valid only because the amount parameter was added first (index 0) and
            // the CH4 factor second; adding parameters in a different order would attach the gas
            // keys to the wrong entries.
            this.Parameters[1].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)DbEnums.Gas.CH4)));
            // Making the amount the parent links each gas factor to the record that the amount
            // belongs to.
            this.Parameters[1].ParentParameter = this.Parameters[0];
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_3C1_3_data", "ef_value",
                                    "CO " + EmissionFactor,
                                    ParameterType.EmissionFactor, "e_nk"));
            // Same pattern as for CH4: the parameter at index 2 is bound to the child row whose
            // gas_id is CO.
            this.Parameters[2].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)DbEnums.Gas.CO)));
            this.Parameters[2].ParentParameter = this.Parameters[0];
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_3C1_3_data", "ef_value",
                                    "N2O " + EmissionFactor,
                                    ParameterType.EmissionFactor, "e_nk"));
            // The parameter at index 3 is bound to the child row for N2O.
            this.Parameters[3].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)DbEnums.Gas.N2O)));
            this.Parameters[3].ParentParameter = this.Parameters[0];
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_3C1_3_data", "ef_value",
                                    "NO+NO2 " + EmissionFactor,
                                    ParameterType.EmissionFactor, "e_nk"));
            // The parameter at index 4 is bound to the NOx child row; the caption uses "NO+NO2".
            this.Parameters[4].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", (short)DbEnums.Gas.NOx)));
            this.Parameters[4].ParentParameter = this.Parameters[0];

            // These columns are added after the parameters and have no parameter of their own;
            // they are carried along for the save and copy statements.
            col = new DataColumn("documentation", typeof(string));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("a_nk", typeof(string));
            // Both notation keys default to an empty string, so a new row holds "" rather than
            // null for a_nk and e_nk.
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("e_nk", typeof(string));
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Fills the grid for the current inventory, IPCC category, country and gas. The filter on
        /// ws_data.gas_id sits in the WHERE clause, so a parent record appears only if it has a
        /// child row for the selected gas. AddRow writes one child row per gas, which normally
        /// gives one grid row per record.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            // Clearing first keeps a reload from appending the same records a second time.
            ipccDataTable.Clear();

            try
            {
                query  = "SELECT ws.record_id, ws.ipcc_code, ws.country_code, ws.description, ws.amount, ws.a_nk, ws.burning_type_id,\r\n";
                query += "\t                                           ws_data.gas_id, ws_data.ef_value, ws_data.e_nk, ws_data.documentation\r\n";
                query += "                                        FROM (worksheet_3C1_3 ws LEFT JOIN worksheet_3C1_3_data ws_data ON ws.record_id = ws_data.record_id)\r\n";
                query += "                                        WHERE ws.inventory_id = " + ShrItems.CurrentInventory.InventoryId + "\r\n";
                query += "                                          AND ws.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'\r\n";
                query += "                                          AND ws.country_code = '" + ShrItems.Country.Code + "'\r\n";
                query += "                                          AND ws_data.gas_id = " + ShrItems.Gas.Id;
                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd,
                                          delegate(IDataRecord rd)
                                          {
                                              // Every value is copied from the reader as it is, so
                                              // DBNull values from the database stay null in the
                                              // grid.
                                              DataRow row = ipccDataTable.NewRow();
                                              row["record_id"] = rd["record_id"];
                                              row["gas_id"] = rd["gas_id"];
                                              row["description"] = rd["description"];
                                              row["amount"] = rd["amount"];
                                              row["burning_type_id"] = rd["burning_type_id"];
                                              row["ef_value"] = rd["ef_value"];
                                              row["documentation"] = rd["documentation"];
                                              row["a_nk"] = rd["a_nk"];
                                              row["e_nk"] = rd["e_nk"];
                                              ipccDataTable.Rows.Add(row);
                                          }
                                          );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds the parent row and then one placeholder child row for each of the four gases. After
        /// that, the child row of the selected gas receives the grid's values. Finally the new keys
        /// are written back into the DataRow so that later ModifyRow and DeleteRow calls can find
        /// the record.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // inventory_id, ipcc_code and country_code come from ShrItems, not from the row; the
            // grid carries none of them.
            query  = "INSERT INTO worksheet_3C1_3 (inventory_id, ipcc_code, country_code, description, amount, a_nk, burning_type_id)\r\n";
            query += "                                        VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            query += "'" + ShrItems.Country.Code + "', ";
            query += Utilities.FormatStringToQueryValue(row["description"], "NULL") + ", ";
            query += Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
            query += Utilities.FormatStringToQueryValue(row["a_nk"], "") + ", ";
            query += Utilities.FormatNumberToQueryValue(row["burning_type_id"]) + ")";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // This is read immediately after the parent insert on the same command, so the
            // identity value is the key of the new parent row.
            query = "SELECT @@Identity FROM worksheet_3C1_3";
            cmd.CommandText = query;
            int newRecordId = (int)CmdExecutor.executeScalar(cmd);

            // This list sets which gases a new record gets. It must match the four factor
            // parameters in InitializeIpccDataTable, or switching gas would show a record with no
            // row to edit.
            List<short> gasIdList = new List<short>();
            gasIdList.Add((short)DbEnums.Gas.CH4);
            gasIdList.Add((short)DbEnums.Gas.CO);
            gasIdList.Add((short)DbEnums.Gas.N2O);
            gasIdList.Add((short)DbEnums.Gas.NOx);
            foreach (short gasId in gasIdList)
            {
                // Placeholders hold a NULL factor, an empty notation key and NULL documentation,
                // so the other gases exist for the record but contribute 0 in ComputeEmissions.
                query  = "INSERT INTO worksheet_3C1_3_data (record_id, gas_id, ef_value, e_nk, documentation) VALUES (";
                query += newRecordId.ToString() + ", ";
                query += gasId.ToString() + ", ";
                query += "NULL" + ", ";
                query += "''" + ", ";
                query += "NULL" + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
            // Only the child row of ShrItems.Gas gets the grid's factor, notation key and
            // documentation; the other three stay as placeholders.
            query  = "UPDATE worksheet_3C1_3_data SET ";
            query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            query += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE ";
            query += "record_id = " + newRecordId.ToString() + " AND ";
            query += "gas_id = " + ShrItems.Gas.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Writing the keys back lets ModifyRow find both the parent row and the gas child row,
            // e.g. new record 40 with CO selected is updated later by record_id 40 and gas_id CO.
            row["record_id"] = newRecordId;
            row["gas_id"] = ShrItems.Gas.Id;
        }

        /// <summary>
        /// Updates the shared parent fields and then the child row of the selected gas only. For
        /// example, editing the factor while CO is selected changes just the CO row of that record;
        /// the other gases keep their values.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query  = "UPDATE worksheet_3C1_3 SET ";
            query += "description = " + Utilities.FormatStringToQueryValue(row["description"], "NULL") + ", ";
            query += "amount = " + Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
            query += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "") + ", ";
            // burning_type_id is written unquoted; the column is non-null with a default, so the
            // row always supplies a value.
            query += "burning_type_id = " + row["burning_type_id"].ToString() + " ";
            query += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = "UPDATE worksheet_3C1_3_data SET ";
            query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            query += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE ";
            // record_id comes from the row itself; this is the key that FillWorksheetData loaded
            // or that AddRow wrote back.
            query += "record_id = " + row["record_id"].ToString() + " AND ";
            query += "gas_id = " + ShrItems.Gas.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Takes the key from the Original version because a deleted DataRow cannot be read through
        /// its current version.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query  = "DELETE FROM worksheet_3C1_3 ";
            query += "WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Leaves the emission-factor table with no rows and no columns; fillEFTable adds nothing,
        /// so this worksheet offers no separate factor lookup table.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            return;
        }

        /// <summary>
        /// Sums amount times factor for one gas over every record whose inventory year equals
        /// inventoryYear, whose IPCC code is in the list and whose country is the current one. Rows
        /// are grouped by emission unit and notation key, so several rows can come back; each is
        /// folded into the result with Emission's + operator, starting from null.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            try
            {
                Emission emission = null;

                // Nulls count as zero on both sides. For example, records with amount 1000 and
                // factor 2, plus amount 500 with a NULL factor, give 1000*2 + 500*0 = 2000 in the
                // unit named by em_unit_id.
                query  = "SELECT SUM(IIF(IsNull(w.amount), 0, w.amount) * IIF(IsNull(wd.ef_value), 0, wd.ef_value)) AS emissions, ua.em_unit_id, wd.e_nk AS e_nk\r\n";
                query += "                                        FROM (((worksheet_3C1_3 w INNER JOIN\r\n";
                query += "\t\t                                        worksheet_3C1_3_data wd ON w.record_id = wd.record_id) INNER JOIN\r\n";
                // Joining ipcc_gas_ass on both IPCC code and gas supplies the emission unit and
                // limits the rows to gases assigned to that code and worksheet.
                query += "\t\t                                        ipcc_gas_ass ua ON ua.ipcc_code = w.ipcc_code AND ua.gas_id = wd.gas_id) INNER JOIN\r\n";
                query += "\t\t                                        inventory i ON i.inventory_id = w.inventory_id)\r\n";
                // The year comes from the inventory table, so the filter is by year rather than by
                // inventory id.
                query += "                                        WHERE (wd.gas_id = " + gasId + ") \r\n";
                query += "                                          AND (i.[year] = " + inventoryYear + ") \r\n";
                query += "                                          AND (ua.worksheet = '" + WorksheetName + "') \r\n";
                query += "                                          AND (w.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + "))\r\n";
                query += "                                          AND (w.country_code = '" + ShrItems.Country.Code + "')\r\n";
                query += "                                        GROUP BY ua.em_unit_id, wd.e_nk";
                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                                                   {
                                                       emission += new Emission(gasId, rd);
                                                   }
                                         );

                // With no matching rows the callback never runs and emission stays null, so a zero
                // result in Gg is returned; AddEmissions therefore always gets a value.
                return emission ?? new Emission(gasId, 0d, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sums the amounts for one year, IPCC code and country, with one Activity per combination
        /// of notation key and activity unit. For example, amounts 100, NULL and 50 with the same
        /// empty key and unit give a single Activity of 150.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            // description is a constant NULL, so the returned activities carry no description; it
            // is repeated in GROUP BY to match the select list.
            string query = "SELECT NULL AS description, w.a_nk, SUM (IIF(ISNULL(w.amount), 0, w.amount)) AS activity, \r\n";
            query       += "\t                                       ipcc_ws_ass.activity_unit_id\r\n";
            query       += "                                    FROM ((worksheet_3C1_3 w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)\r\n";
            query       += "\t                                      INNER JOIN inventory i ON w.inventory_id = i.inventory_id)\r\n";
            query       += "                                    WHERE i.year = " + inventoryYear + " \r\n";
            // The IPCC code is passed as a positional parameter, bound by the parameter added
            // below; the other filters are built into the text.
            query       += "                                      AND w.ipcc_code = ? \r\n";
            query       += "                                      AND w.country_code = '" + ShrItems.Country.Code + "' \r\n";
            query       += "                                      AND ipcc_ws_ass.worksheet = '" + WorksheetName + "'\r\n";
            query       += "                                    GROUP BY NULL, w.a_nk, ipcc_ws_ass.activity_unit_id";
            cmd.CommandText = query;
            DbParameter parameter = cmd.CreateParameter();
            parameter.Value = ipccCode;
            cmd.Parameters.Add(parameter);

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
                                                {
                                                    actList.Add(new Activity(data));
                                                }
                                      );

            return actList;
        }

        /// <summary>
        /// Reads the lower and upper activity-data limits for the given inventory, IPCC code and
        /// country. If no row matches, adLimits keeps its earlier values; if several rows match,
        /// the last one read wins.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3C1_1'";
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd,
                                      delegate(IDataRecord data)
                                      {
                                          // The casts require both columns to be non-null doubles;
                                          // a NULL limit would make the cast throw.
                                          adLimits.LowerLimit = (double)data["ad_u_lower"];
                                          adLimits.UpperLimit = (double)data["ad_u_upper"];
                                      }
                                      );
        }

        /// <summary>
        /// Does the same as FillAdUncertainties for emission factors, with the gas id as an extra
        /// key; if no row matches, efLimits keeps its earlier values.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3C1_1' AND ";
            query += "gas_id = " + param.Gas.Id;
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd,
                                      delegate(IDataRecord data)
                                      {
                                          efLimits.LowerLimit = (double)data["ef_u_lower"];
                                          efLimits.UpperLimit = (double)data["ef_u_upper"];
                                      }
                                      );
        }

        /// <summary>
        /// Works as an upsert: it tries an UPDATE first, and inserts a new row only when that
        /// update touched no rows. The key uses the inventory from ShrItems, not param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE uncertainty_ad_ext SET ";
            // Culture-invariant formatting keeps '.' as the decimal mark, e.g. 0.25 is written as
            // 0.25 and not as 0,25 under a comma-decimal culture, which would break the SQL value
            // list.
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3C1_1'";
            cmd.CommandText = query;

            // A return value of 0 means no stored row exists yet for this key, so the same limits
            // are inserted instead.
            if(CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3C1_1', ";
                query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Upserts the emission-factor limits the same way as the activity limits, with gas_id
        /// added to both the UPDATE key and the inserted row.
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
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3C1_1' AND ";
            query += "gas_id = " + param.Gas.Id;
            cmd.CommandText = query;

            if(CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3C1_1', ";
                query += param.Gas.Id + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Exports each parent record of the current inventory and country with the given IPCC code
        /// as record/worksheet3C13. The element holds ipccCode, description, burningTypeId, amount
        /// and adNotationKey, followed by one data element per child row. The element order must
        /// match the order in which SaveXmlRecord reads them, because it only moves forward.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // The nested read of child rows needs its own command while the outer reader is still
            // open on cmd.
            DbCommand innerCommand = CmdFactory.getDbCommand();

            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;

            // Null values are marked with the standard XML Schema instance nil attribute instead
            // of empty text, so import can tell NULL apart from an empty string.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query;
            // Each row overwrites record_id before it is checked, so -1 only marks the state
            // before the first row is read.
            int record_id = -1;

            query =  "SELECT record_id, ipcc_code, country_code, description, amount, a_nk, burning_type_id ";
            query += "FROM worksheet_3C1_3 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                record_id = (int)rd["record_id"];

                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record"); 
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3C13");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                // The ipccCode parameter is written rather than the database column; both are
                // equal because the query filters on that value.
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("description");
                if (rd["description"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["description"]);
                }
                else
                {
                    // A NULL description becomes an empty element with nil="true"; SaveXmlRecord
                    // turns that back into SQL NULL.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("burningTypeId");
                // burningTypeId is written without a null check; the column is non-null, so it
                // always has a value.
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["burning_type_id"]);
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("amount");
                if (rd["amount"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["amount"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // The notation key is written as plain text with no nil handling; an empty key
                // becomes an empty element, which import reads back as ''.
                xmlDataElement.InnerText = (string)rd["a_nk"];
                xmlElement.AppendChild(xmlDataElement);

                if(record_id != -1)
                {
                    // Loads every gas row of this record, in whatever order the database returns
                    // them; import does not depend on gas order.
                    query = "SELECT gas_id, ef_value, e_nk, documentation ";
                    query = query + "FROM worksheet_3C1_3_data WHERE ";
                    query = query + "record_id = " + record_id;
                    innerCommand.CommandText = query;

                    XmlElement data = null;

                    CmdExecutor.executeReader(innerCommand, delegate(IDataRecord innerRd) 
                    {
                        // Each child row becomes one data element, appended under worksheet3C13
                        // after adNotationKey.
                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("data");

                        data = xmlRootElement.OwnerDocument.CreateElement("gasId");
                        // gasId uses the default ToString, which gives a plain integer that
                        // ToIntegerQueryValue on import can parse.
                        data.InnerText = innerRd["gas_id"].ToString();
                        xmlDataElement.AppendChild(data);

                        data = xmlRootElement.OwnerDocument.CreateElement("efValue");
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
                        // Like adNotationKey, emNotationKey has no nil marker and is always
                        // written as text.
                        data.InnerText = (string)innerRd["e_nk"];
                        xmlDataElement.AppendChild(data);

                        data = xmlRootElement.OwnerDocument.CreateElement("documentation");
                        if (innerRd["documentation"] != DBNull.Value)
                        {
                            data.InnerText = (string)innerRd["documentation"];
                        }
                        else
                        {
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlDataElement.AppendChild(data);

                        xmlElement.AppendChild(xmlDataElement); 
                    });
                }

                // The record is attached to the root only after all of its data elements have been
                // added.
                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record with forward-only ReadToFollowing calls, so the elements must
        /// appear in export order. A record whose IPCC code is not in ipccList is skipped before
        /// anything is written. Otherwise handleIpccCode is called and the parent row is inserted,
        /// and each following data element becomes a child row under the new key.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query;
            
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            // The callback gets the raw code; the quotes are added only afterwards, for the SQL
            // text.
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("description");
            string description;
            // A nil="true" marker becomes SQL NULL; without it the element text is read.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                description = "NULL";
            }
            else
            {
                // Single quotes are doubled for the SQL literal, e.g. it's becomes 'it''s'.
                description = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            xmlRecord.ReadToFollowing("burningTypeId");
            // The burning type must parse as an integer; whitespace is trimmed, so " 3 " becomes
            // 3, and text such as "3a" throws FormatException before any insert runs.
            string burningTypeId = ToIntegerQueryValue(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("amount");
            string amount;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                amount = "NULL";
            }
            else
            {
                // Non-nil amounts are parsed invariantly and written back in round-trip form, so
                // only a well-formed number reaches the SQL.
                amount = ToNumberQueryValue(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("adNotationKey");
            // The notation key is always quoted; an empty element gives '' and never NULL.
            string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            query = string.Format("INSERT INTO worksheet_3C1_3 (inventory_id, ipcc_code, country_code, description, amount, a_nk, burning_type_id)\r\n" +
                                  "                                    VALUES ({0}, {1}, '{2}', {3}, {4}, {5}, {6})",
                                                                                                     ShrItems.CurrentInventory.InventoryId,
                                                                                                     ipccCode,
                                                                                                     ShrItems.Country.Code,
                                                                                                     description,
                                                                                                     amount,
                                                                                                     adNotationKey,
                                                                                                     burningTypeId
                                                                                                     );
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = string.Format("SELECT @@Identity FROM worksheet_3C1_3");
            cmd.CommandText = query;

            // If the identity query returns null or DBNull, recordId stays -1 and no data elements
            // are read or inserted.
            int recordId = -1;
            object obj = CmdExecutor.executeScalar(cmd);
            if(obj != null && obj != DBNull.Value)
            {
                recordId = (int)obj;
            }
            if(recordId != -1)
            {
                string gasId, ef_value, emissionNotationKey, documentation;
                // Each pass finds the next data element and reads its four children in export
                // order; the loop ends when ReadToFollowing finds no further data element.
                while(xmlRecord.ReadToFollowing("data"))
                {
                    xmlRecord.ReadToFollowing("gasId");
                    gasId = ToIntegerQueryValue(xmlRecord.ReadString());

                    xmlRecord.ReadToFollowing("efValue");
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        ef_value = "NULL";
                    }
                    else
                    {
                        ef_value = ToNumberQueryValue(xmlRecord.ReadString());
                    }

                    xmlRecord.ReadToFollowing("emNotationKey");
                    // As with the activity key, the emission notation key is quote-escaped and
                    // never becomes NULL.
                    emissionNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

                    xmlRecord.ReadToFollowing("documentation");
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        documentation = "NULL";
                    }
                    else
                    {
                        documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
                    }

                    // Each child row is inserted with the imported gas id, so a record keeps
                    // exactly the gases listed in the XML rather than the four that AddRow
                    // creates.
                    query = string.Format("INSERT INTO worksheet_3C1_3_data (record_id, gas_id, ef_value, e_nk, documentation)\r\n" +
                                          "                                            VALUES ({0}, {1}, {2}, {3}, {4})",
                                                                                                       recordId,
                                                                                                       gasId,
                                                                                                       ef_value,
                                                                                                       emissionNotationKey,
                                                                                                       documentation
                                                                                                       );
                    cmd.CommandText = query;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Trims the text, parses it as an invariant integer (optional sign, surrounding
        /// whitespace) and formats it again, so only canonical digits reach the SQL; for example
        /// "+07" becomes "7".
        /// </summary>
        private static string ToIntegerQueryValue(string value)
        {
            return int.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses the text with invariant culture and formats it with "R" so the value survives the
        /// trip into SQL unchanged, e.g. " 1e3 " becomes "1000" and "0.1" stays "0.1"; text that is
        /// not a number throws FormatException.
        /// </summary>
        private static string ToNumberQueryValue(string value)
        {
            return double.Parse(value.Trim(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Deletes a scope of inventory, IPCC code and country from both tables. Child rows go
        /// first because their DELETE finds them through a subquery on the parent table; if the
        /// parents were deleted first, the subquery would match nothing and the child rows would
        /// remain.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query;

            query = string.Format("DELETE FROM worksheet_3C1_3_data \r\n" +
                                  "                                    WHERE record_id IN\r\n" +
                                  "                                    (\r\n" +
                                  "                                        SELECT record_id\r\n" +
                                  "                                        FROM worksheet_3C1_3\r\n" +
                                  "                                        WHERE inventory_id = {0}\r\n" +
                                  "                                          AND ipcc_code = '{1}'\r\n" +
                                  "                                          AND country_code = '{2}'\r\n" +
                                  "                                    )", inventoryId, ipccCode, ShrItems.Country.Code);
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = string.Format("DELETE FROM worksheet_3C1_3 \r\n" +
                                  "                                    WHERE  inventory_id = {0}\r\n" +
                                  "                                      AND ipcc_code = '{1}'\r\n" +
                                  "                                      AND country_code = '{2}'", inventoryId, ipccCode, ShrItems.Country.Code);
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        #region IHasEmission

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Runs only when the report row has an em_co column and the aggregate's 1996 code is
            // not one of the four excluded codes. Presence of em_co is taken to mean that em_ch4,
            // em_n2o and em_nox also exist and hold non-null doubles.
            if (row.Table.Columns.Contains("em_co") &&
                ((ipccAggList.IpccCode96 != "4") && (ipccAggList.IpccCode96 != "4F") && (ipccAggList.IpccCode96 != "4E") && (ipccAggList.IpccCode96 != "5B")))
            {
                // Each gas needs its own ComputeEmissions query. The result is converted to Gg and
                // added to the existing total, so several worksheets can add into the same row.
                row["em_co"] = (double)row["em_co"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)DbEnums.Gas.CO).ToGg().Value;
                row["em_ch4"] = (double)row["em_ch4"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)DbEnums.Gas.CH4).ToGg().Value;
                row["em_n2o"] = (double)row["em_n2o"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)DbEnums.Gas.N2O).ToGg().Value;
                row["em_nox"] = (double)row["em_nox"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)DbEnums.Gas.NOx).ToGg().Value;
            }
        }

        #endregion

        #region IHasUncertaintyAnalysis Members

        /// <summary>
        /// Adds nothing to the uncertainty analysis table for either year.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
                                                              short yearBase, short yearT)
        {
        }

        #endregion

        #region IBiomassBurning Members

        /// <summary>
        /// Returns one BiomassBurningData per record of the given inventory, country and IPCC code,
        /// each with one Emission per gas. The land type ids are fixed by the IPCC code and used as
        /// both the initial and the final type, because records in this table store no land type.
        /// </summary>
        public IList<BiomassBurningData> GetBiomassBurningData(int inventoryId,
                                            string countryCode, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            string idLandInitialQueryCol = string.Empty;
            string idLandInitialGroupByQueryCol = string.Empty;

            // 3.C.1.a, b, c and d map to land type ids 1, 2, 3 and 6; any other code gets -1.
            switch (ipccCode)
            {
                case "3.C.1.a":
                    idLandInitialQueryCol += "1 AS land_type_id_initial, 1 AS land_type_id_final, ";
                    // The same constants are repeated in GROUP BY to match the select list.
                    idLandInitialGroupByQueryCol += "1, 1, ";
                    break;
                case "3.C.1.b":
                    idLandInitialQueryCol += "2 AS land_type_id_initial, 2 AS land_type_id_final, ";
                    idLandInitialGroupByQueryCol += "2, 2, ";
                    break;
                case "3.C.1.c":
                    idLandInitialQueryCol += "3 AS land_type_id_initial, 3 AS land_type_id_final, ";
                    idLandInitialGroupByQueryCol += "3, 3, ";
                    break;
                case "3.C.1.d":
                    idLandInitialQueryCol += "6 AS land_type_id_initial, 6 AS land_type_id_final, ";
                    idLandInitialGroupByQueryCol += "6, 6, ";
                    break;
                default:
                    idLandInitialQueryCol += "-1 AS land_type_id_initial, -1 AS land_type_id_final, ";
                    idLandInitialGroupByQueryCol += "-1, -1, ";
                    break;
            }

            query  = "SELECT a.record_id, ";
            query += idLandInitialQueryCol;
            query += "a.amount, a.burning_type_id, d.gas_id, a.a_nk, ";
            // Grouping by record and gas makes each result row one record-gas pair; nulls count as
            // zero, e.g. amount 200 with factor 3 gives 600.
            query += "SUM(IIF(ISNULL(a.amount), 0, a.amount) * IIF(ISNULL(d.ef_value), 0, d.ef_value)) as emissions, ";
            query += "c.em_unit_id, d.e_nk AS e_nk ";
            // Comma joins plus the WHERE conditions act as inner joins, so only gases assigned to
            // this IPCC code and worksheet in ipcc_gas_ass are returned.
            query += "FROM worksheet_3C1_3 a, ipcc_gas_ass c, worksheet_3C1_3_data d ";
            query += "WHERE ";
            query += "a.ipcc_code = c.ipcc_code AND ";
            query += "c.gas_id = d.gas_id AND ";
            query += "d.record_id = a.record_id AND ";
            query += "c.worksheet = '" + WorksheetName + "' AND ";
            query += "a.inventory_id = " + inventoryId + " AND ";
            query += "a.ipcc_code = '" + ipccCode + "' AND ";
            query += "a.country_code = '" + countryCode + "' ";
            query += "GROUP BY a.record_id, " + idLandInitialGroupByQueryCol + " a.amount, a.burning_type_id, d.gas_id, a.a_nk, c.em_unit_id, d.e_nk";

            cmd.CommandText = query;

            var bbdList = new List<BiomassBurningData>();
            BiomassBurningData bbd = null;
            // -1 means that no record has been read yet; a real record id is taken to never be -1.
            int old_record_id = -1;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                                                {
                                                    //Neu-Anlage von Klasse falls neuer Record_id gelesen wurde
                                                    if(old_record_id != (int) rd["record_id"])
                                                    {
                                                        // Records are built from consecutive rows, so the
                                                        // rows of one record must arrive together. For
                                                        // example, rows for records 7, 7 and 9 give two
                                                        // objects, and the first one has two emissions.
                                                        if(bbd != null) bbdList.Add(bbd);
                                                        // A NULL amount becomes a 0 kg activity, and the
                                                        // burning type id is translated by
                                                        // GetBurningTypeFromId.
                                                        bbd = new BiomassBurningData(
                                                            Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]),
                                                            Managers.MngLandType.GetItem((int)rd["land_type_id_final"]),
                                                            GetBurningTypeFromId((int)rd["burning_type_id"]),
                                                            new Activity("Amount burned", rd["amount"] == DBNull.Value ? 0 : (double)rd["amount"], "kg", (string)rd["a_nk"]),
                                                            new List<Emission>()
                                                        );
                                                        // Remembering the id makes later rows of the same
                                                        // record add emissions instead of starting a new
                                                        // object.
                                                        old_record_id = (int)rd["record_id"];
                                                    }

                                                    // Every row, including the first row of a record,
                                                    // adds its gas's Emission to the current object.
                                                    bbd.Emissions.Add(new Emission((short)rd["gas_id"], rd));
                                            }
                                  );

            // The last record is never followed by a new id inside the callback, so it is added
            // here; with no rows, bbd stays null and the list is empty.
            if (bbd != null) bbdList.Add(bbd);

            return bbdList;
        }

        /// <summary>
        /// Several ids share a category: 1 and 5 give ControlledBiomass, 2 and 6 give
        /// ControlledDOM, 3 gives WildfireBiomass, 4 gives WildfireDOM, and anything else gives
        /// Unknown.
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

        #region LocalPropertyHandlers
        /// <summary>
        /// Localized caption for the description column, used by the row identifier in
        /// InitializeIpccDataTable.
        /// </summary>
        private string Description
        {
            get
            {
                return this.getText((int)prilanix.TextDescription);
            }
        }

        /// <summary>
        /// The amount caption gets the unit "(kg dm)" appended to the localized text.
        /// </summary>
        private string Amount
        {
            get
            {
                return this.getText((int)prilanix.TextAmountBiomassBurnt) + " (kg dm)";
            }
        }

        /// <summary>
        /// The unit "(g GHG / (kg dm burnt))" is appended here; InitializeIpccDataTable puts the
        /// gas name in front, e.g. "CH4 " plus this text.
        /// </summary>
        private string EmissionFactor
        {
            get
            {
                return this.getText((int)prilanix.TextEmissionFactor) + " (g GHG / (kg dm burnt))";
            }
        }

        /// <summary>
        /// Localized caption for the burning-type identifier column, shown with the text resolved
        /// by the Expression subquery.
        /// </summary>
        private string BurningType
        {
            get { return this.getText((int)prilanix.TextBurningType); }
        }

        #endregion
    }
}
