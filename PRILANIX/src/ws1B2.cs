/*
 * Stores and computes a worksheet whose rows live in the worksheet_1B2 table. Each row holds a
 * category, a subcategory, an activity value with its unit, CO2, CH4 and N2O emission factors,
 * documentation and notation keys. InitializeIpccDataTable builds the in-memory schema and its
 * parameter metadata. FillWorksheetData loads the rows and the default emission factors, and
 * AddRow, ModifyRow and DeleteRow write edits back one row at a time. The emission methods all
 * compute activity times factor per gas and sum it over rows chosen by inventory and IPCC codes;
 * they feed inventory totals, uncertainty tables and the energy background table. XML export and
 * import use one fixed element order, and all database work runs through CmdFactory commands and
 * CmdExecutor.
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
    /// Besides the AWorksheet hooks, the class implements IEnergyBackgroundTable2DataProvider,
    /// whose two Fill methods below write activity and emission values into a single row of that
    /// background table.
    /// </summary>
    internal class ws1B2 : AWorksheet, IEnergyBackgroundTable2DataProvider
    {
        /// <summary>
        /// Both names go straight to AWorksheet; WorksheetName is later used to look up the gases
        /// that apply to this worksheet.
        /// </summary>
        public ws1B2(String worksheetName, String xmlElementName) :
                base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// The three initialization hooks below are empty, so they create no rows and no
        /// uncertainty data for an inventory; worksheet rows come only from AddRow, the copy method
        /// or XML import.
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
        /// Copies every row of the source inventory to the target inventory in one INSERT ...
        /// SELECT, across all IPCC codes and not just the current one. record_id is not in the
        /// column list, so the database gives the copies new keys.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
                Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // The INSERT column list and the SELECT list must stay in the same order, because
            // values are matched by position; the target id is placed into the SELECT as a
            // constant so that every copied row gets it.
            query = "INSERT INTO worksheet_1B2 (inventory_id, ipcc_code, category, ";
            query += "subcategory, a_activity, unit_ad, b_co2_ef, d_ch4_ef, ";
            query += "f_n2o_ef, documentation, nk_co2, nk_ch4, nk_n2o, a_nk) ";
            query += "SELECT " + targetInventory.InventoryId + ", ipcc_code, category, ";
            query += "subcategory, a_activity, unit_ad, b_co2_ef, d_ch4_ef, ";
            query += "f_n2o_ef, documentation, nk_co2, nk_ch4, nk_n2o, a_nk ";
            query += "FROM worksheet_1B2 WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId;

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        #region Worksheet Data Methods
        /// <summary>
        /// Rebuilds the table schema from nothing, so it can run again on a table that already has
        /// a layout. Rows are cleared before columns. Parameters are added in a fixed order that
        /// later code relies on by index: 0 is activity, 1 is CO2, 2 is CH4, and 3 is N2O when that
        /// gas applies.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;
            /*************************************************************************/
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            // Parameters must be emptied here, because the ParentParameter links below use the
            // fixed indexes 0 to 3 and leftover entries would shift them.
            Parameters.Clear();

            // Holds the database key: AddRow writes it after an insert, and ModifyRow and
            // DeleteRow use it in their WHERE clauses. It is not registered as a parameter.
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(column);

            /*************************************************************************/
            column = new DataColumn("category", System.Type.GetType("System.String"));
            // The caption differs from the column name; only the caption text is meant for
            // display.
            column.Caption = "Industry Segment";
            ipccDataTable.Columns.Add(column);
            // Category becomes the first part of the row identifier, grouped under the
            // Grp_Category text.
            RowIdentifier.Parameters.Add(
                    new RowIdentifierParameter<string, string>(column, Grp_Category, false));

            /*************************************************************************/
            column = new DataColumn("subcategory", System.Type.GetType("System.String"));
            column.Caption = "Subcategory";
            // Subcategory must not be null in the table, which lets FillXmlWorksheetData read it
            // without a DBNull check.
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            RowIdentifier.Parameters.Add(
                    new RowIdentifierParameter<string, string>(column, Grp_Subcategory, false));

            /*************************************************************************/
            column = new DataColumn("a_activity", System.Type.GetType("System.Double"));
            // The escape pair in the caption splits it over two lines, letter first and label
            // second.
            column.Caption = "A\n\rActivity";
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Activity is registered as parameter 0 and tied to the a_nk column, which holds its
            // notation key.
            Parameters.Add(
                    new TimeseriesParameter<double?, int>(column,
                    Grp_Activity, ParameterType.ActivityData, "a_nk"));

            /*************************************************************************/
            column = new DataColumn("unit_ad", System.Type.GetType("System.String"));
            // The default unit is looked up once, when the schema is built, from ebt_ipcc_ass for
            // the current IPCC code. New rows take it, and it is an empty string when there is no
            // match.
            column.DefaultValue = getDefaultActivityUnit(ShrItems.IpccCategory.IpccCode);
            ipccDataTable.Columns.Add(column);

            /*************************************************************************/
            column = new DataColumn("b_co2_ef", System.Type.GetType("System.Double"));
            column.Caption = "B\n\rEmission Factor";
            ipccDataTable.Columns.Add(column);
            Parameters.Add(
                    new TimeseriesParameter<double?, int>(column, "CO2 " + EmissionFactor,
                    ParameterType.EmissionFactor, "nk_co2"));
            // Each emission factor parameter is linked to the activity parameter at index 0, which
            // keeps the factor parameters grouped under activity.
            Parameters[1].ParentParameter = Parameters[0];

            /*************************************************************************/
            column = new DataColumn("d_ch4_ef", System.Type.GetType("System.Double"));
            column.Caption = "D\n\rEmission Factor";
            ipccDataTable.Columns.Add(column);
            Parameters.Add(
                    new TimeseriesParameter<double?, int>(column, "CH4 " + EmissionFactor,
                    ParameterType.EmissionFactor, "nk_ch4"));
            Parameters[2].ParentParameter = Parameters[0];

            /*************************************************************************/
            column = new DataColumn("f_n2o_ef", System.Type.GetType("System.Double"));
            column.Caption = "F\n\rEmission Factor";
            ipccDataTable.Columns.Add(column);
            // Gets the gases assigned to this IPCC code and worksheet pair. The N2O parameter is
            // added only when the gas with id 3 is in that list; id 3 is also the id
            // ComputeEmissions maps to f_n2o_ef. The column itself is added in every case.
            var l = new List<Gas>(Managers.MngGas.GetItems("IpccCodeWS",
                    new IpccWsIndex(ShrItems.IpccCategory.IpccCode, WorksheetName)));
            if (l.Contains(Managers.MngGas.GetItem(3)))
            {
                Parameters.Add(
                        new TimeseriesParameter<double?, int>(column, "N2O " + EmissionFactor,
                        ParameterType.EmissionFactor, "nk_n2o"));
                // Index 3 exists only inside this branch, because the N2O parameter was added just
                // above.
                Parameters[3].ParentParameter = Parameters[0];
            }

            /*************************************************************************/
            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            // This and the four notation-key columns below default to empty strings, so a new row
            // holds text rather than DBNull. a_nk also refuses nulls outright.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            /*************************************************************************/
            column = new DataColumn("nk_co2", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            /*************************************************************************/
            column = new DataColumn("nk_ch4", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            /*************************************************************************/
            column = new DataColumn("nk_n2o", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            /*************************************************************************/
            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            /*************************************************************************/
        }

        /// <summary>
        /// Runs two queries on one command object. The first loads the rows for the current IPCC
        /// code and inventory, sorted by category and then subcategory. The second loads every
        /// default emission factor for that code into EmissionFactors.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT record_id, category, subcategory, a_activity, unit_ad, b_co2_ef, ";
            query += "d_ch4_ef, f_n2o_ef, documentation, nk_co2, nk_ch4, nk_n2o, a_nk ";
            query += "FROM worksheet_1B2 WHERE ";
            // The IPCC code and inventory id are placed into the SQL text directly, with no bound
            // parameters.
            query += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " ";
            query += "ORDER BY category, subcategory";

            cmd.CommandText = query;

            // Existing rows are cleared first, so calling this again replaces the data instead of
            // adding duplicates.
            ipccDataTable.Clear();
            // The delegate runs once per result record, copying each column into a new DataRow
            // with the same name; DBNull values are copied as they are.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                DataRow row = ipccDataTable.NewRow();

                row["record_id"] = rd["record_id"];
                row["category"] = rd["category"];
                row["subcategory"] = rd["subcategory"];

                row["a_activity"] = rd["a_activity"];
                row["unit_ad"] = rd["unit_ad"];

                row["b_co2_ef"] = rd["b_co2_ef"];
                row["d_ch4_ef"] = rd["d_ch4_ef"];
                row["f_n2o_ef"] = rd["f_n2o_ef"];
                row["documentation"] = rd["documentation"];

                row["nk_co2"] = rd["nk_co2"];
                row["nk_ch4"] = rd["nk_ch4"];
                row["nk_n2o"] = rd["nk_n2o"];
                row["a_nk"] = rd["a_nk"];

                ipccDataTable.Rows.Add(row);
            });

            // The command object is reused without clearing parameters, which works because
            // neither query adds any.
            query = "SELECT ef_id, ipcc_code, gas_id, value, ";
            query += "lower_limit, upper_limit, unit_id, ";
            query += "category, subcategory, emission_source, country ";
            query += "FROM default_ef_1B2 WHERE ";
            query += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

            cmd.CommandText = query;

            // The factor list is emptied before the reload, for the same reason the rows are
            // cleared above.
            ipccDataTable.EmissionFactors.Clear();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                var ef = new DefaultEf1B2();
                // ef_id, ipcc_code, gas_id and unit_id are cast directly, so they must be non-null
                // and stored with exactly these types; otherwise the cast throws
                // InvalidCastException.
                ef.EfId = (Int32) rd["ef_id"];
                ef.IpccCode = (string) rd["ipcc_code"];
                ef.GasId = (Int16) rd["gas_id"];
                // For each nullable column, a DBNull leaves the DefaultEf1B2 property at whatever
                // value the object starts with.
                if (rd["value"] != DBNull.Value)
                {
                    ef.Value = (double) rd["value"];
                }
                if (rd["lower_limit"] != DBNull.Value)
                {
                    ef.LowerLimit = (double) rd["lower_limit"];
                }
                if (rd["upper_limit"] != DBNull.Value)
                {
                    ef.UpperLimit = (double) rd["upper_limit"];
                }
                ef.UnitId = (Int16) rd["unit_id"];
                if (rd["category"] != DBNull.Value)
                {
                    ef.Category = (string) rd["category"];
                }
                if (rd["subcategory"] != DBNull.Value)
                {
                    ef.Subcategory = (string) rd["subcategory"];
                }
                if (rd["emission_source"] != DBNull.Value)
                {
                    ef.EmissionSource = (string) rd["emission_source"];
                }
                if (rd["country"] != DBNull.Value)
                {
                    ef.Country = (string) rd["country"];
                }
                ipccDataTable.EmissionFactors.Add(ef);
            });
        }

        /// <summary>
        /// Inserts the row under the current inventory and IPCC code, then reads the new identity
        /// value back into row["record_id"], so ModifyRow and DeleteRow can find the record later.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO worksheet_1B2 (inventory_id, ipcc_code, category, ";
            query += "subcategory, a_activity, unit_ad, b_co2_ef, d_ch4_ef, ";
            query += "f_n2o_ef, documentation, nk_co2, nk_ch4, nk_n2o, a_nk) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            query += "@category, ";
            // Apostrophes in category and subcategory are turned into backticks before binding, so
            // "Operator's" is stored as "Operator`s". SaveXmlRecord instead keeps apostrophes and
            // doubles them.
            AddParameter(cmd, "@category", row["category"].ToString().Replace("'", "`"));
            query += "@subcategory, ";
            AddParameter(cmd, "@subcategory", row["subcategory"].ToString().Replace("'", "`"));
            // The activity value and unit are formatted as SQL literals by Utilities helpers; the
            // unit helper is given the text NULL as its second argument.
            query += Utilities.FormatNumberToQueryValue(row["a_activity"]) + ", ";
            query += Utilities.FormatStringToQueryValue(row["unit_ad"], "NULL") + ", ";

            // Each factor becomes the SQL keyword NULL when the cell is DBNull. Otherwise it is
            // formatted by Utilities.ToCultureInvariantString, so the helper only ever gets
            // non-null values.
            if (row["b_co2_ef"] == DBNull.Value)
            {
                query += "NULL, ";
            }
            else
            {
                query += Utilities.ToCultureInvariantString(row["b_co2_ef"]) + ", ";
            }

            if (row["d_ch4_ef"] == DBNull.Value)
            {
                query += "NULL, ";
            }
            else
            {
                query += Utilities.ToCultureInvariantString(row["d_ch4_ef"]) + ", ";
            }

            if (row["f_n2o_ef"] == DBNull.Value)
            {
                query += "NULL, ";
            }
            else
            {
                query += Utilities.ToCultureInvariantString(row["f_n2o_ef"]) + ", ";
            }


            // Documentation is bound as a parameter only when present; otherwise the literal NULL
            // is written.
            if (row["documentation"] == DBNull.Value)
            {
                query += "NULL, ";
            }
            else
            {
                query += "@documentation, ";
                AddParameter(cmd, "@documentation", row["documentation"].ToString());
            }

            // Notation keys are always bound. Because DBNull.ToString() returns an empty string, a
            // missing key is stored as "" and never as NULL.
            query += "@nk_co2, ";
            AddParameter(cmd, "@nk_co2", row["nk_co2"].ToString());
            query += "@nk_ch4, ";
            AddParameter(cmd, "@nk_ch4", row["nk_ch4"].ToString());
            query += "@nk_n2o, ";
            AddParameter(cmd, "@nk_n2o", row["nk_n2o"].ToString());
            query += "@a_nk)";
            AddParameter(cmd, "@a_nk", row["a_nk"].ToString());

            // Parameters are added in the same order their placeholders appear in the text, which
            // keeps binding correct for providers that match parameters by position.
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // The same command is reused for the identity query. Its parameters are cleared first
            // because this query has none, and the scalar result is unboxed directly to int, so it
            // must come back as Int32.
            query = "SELECT @@IDENTITY";

            cmd.Parameters.Clear();
            cmd.CommandText = query;
            row["record_id"] = (int) CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Updates every data column of the record matched by record_id, using the same
        /// literal-or-parameter rules and the same backtick substitution as AddRow.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE worksheet_1B2 SET ";
            query += "category = @category, ";
            AddParameter(cmd, "@category", row["category"].ToString().Replace("'", "`"));
            query += "subcategory = @subcategory, ";
            AddParameter(cmd, "@subcategory", row["subcategory"].ToString().Replace("'", "`"));
            // Activity and unit use the same Utilities formatting as the insert path, so the
            // INSERT and UPDATE texts stay consistent.
            query += "a_activity = " + Utilities.FormatNumberToQueryValue(row["a_activity"]) + ", ";
            query += "unit_ad = " + Utilities.FormatStringToQueryValue(row["unit_ad"], "NULL") + ", ";

            if (row["b_co2_ef"] == DBNull.Value)
            {
                query += "b_co2_ef = NULL, ";
            }
            else
            {
                query += "b_co2_ef = " + Utilities.ToCultureInvariantString(row["b_co2_ef"]) + ", ";
            }

            if (row["d_ch4_ef"] == DBNull.Value)
            {
                query += "d_ch4_ef = NULL, ";
            }
            else
            {
                query += "d_ch4_ef = " + Utilities.ToCultureInvariantString(row["d_ch4_ef"]) + ", ";
            }


            if (row["f_n2o_ef"] == DBNull.Value)
            {
                query += "f_n2o_ef = NULL, ";
            }
            else
            {
                query += "f_n2o_ef = " + Utilities.ToCultureInvariantString(row["f_n2o_ef"]) + ", ";
            }

            // A DBNull documentation value explicitly sets the column to NULL, so clearing the
            // cell clears the stored text.
            if (row["documentation"] == DBNull.Value)
            {
                query += "documentation = NULL, ";
            }
            else
            {
                query += "documentation = @documentation, ";
                AddParameter(cmd, "@documentation", row["documentation"].ToString());
            }

            query += "nk_co2 = @nk_co2, ";
            AddParameter(cmd, "@nk_co2", row["nk_co2"].ToString());
            query += "nk_ch4 = @nk_ch4, ";
            AddParameter(cmd, "@nk_ch4", row["nk_ch4"].ToString());
            query += "nk_n2o = @nk_n2o, ";
            AddParameter(cmd, "@nk_n2o", row["nk_n2o"].ToString());
            query += "a_nk = @a_nk ";
            AddParameter(cmd, "@a_nk", row["a_nk"].ToString());

            // The key is taken from the row's current version; ModifyRow must therefore run only
            // for rows whose record_id was already filled by AddRow or FillWorksheetData.
            query += "WHERE record_id = " + row["record_id"];

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deletes the record by its key. The Original version is read because a DataRow marked
        /// Deleted throws DeletedRowInaccessibleException when its Current values are read.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "DELETE FROM worksheet_1B2 WHERE record_id = " +
                    row["record_id", DataRowVersion.Original];

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

        #region EF Methods
        /// <summary>
        /// Builds a display table for default emission factors. Every column is read-only, so the
        /// rows can be viewed but not edited.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn column = null;
            /*************************************************************************/
            column = new DataColumn("country", System.Type.GetType("System.String"));
            column.Caption = "Country";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
            /*************************************************************************/
            column = new DataColumn("value", System.Type.GetType("System.Double"));
            column.Caption = "Value";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
            /*************************************************************************/
            column = new DataColumn("unit", System.Type.GetType("System.String"));
            column.Caption = "Unit";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
            /*************************************************************************/
            column = new DataColumn("lower_limit", System.Type.GetType("System.Double"));
            column.Caption = "Lower Limit";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
            /*************************************************************************/
            column = new DataColumn("upper_limit", System.Type.GetType("System.Double"));
            column.Caption = "Upper Limit";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
            /*************************************************************************/
            column = new DataColumn("emission_source", System.Type.GetType("System.String"));
            column.Caption = "Emission Source";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
            /*************************************************************************/
        }

        /// <summary>
        /// Lists the default factors that match the IPCC code, gas, category and subcategory in
        /// param, sorted by country. The unit name comes from joining unit on unit_id. Category and
        /// subcategory are bound as parameters; if either is null, AddParameter binds DBNull, and
        /// since "= NULL" is never true in SQL, no rows are returned.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // The value column name is written in brackets in the SQL, while the reader below
            // refers to it simply as "value".
            query = "SELECT a.country, a.[value], b.name, a.lower_limit, a.upper_limit, a.emission_source ";
            query += "FROM default_ef_1B2 a, unit b WHERE ";
            query += "a.unit_id = b.unit_id AND ";
            query += "a.ipcc_code = '" + param.IpccCode + "' AND ";
            query += "a.gas_id = " + param.GasId + " AND ";
            query += "a.category = @category AND ";
            AddParameter(cmd, "@category", param.Category);
            query += "a.subcategory = @subcategory ";
            AddParameter(cmd, "@subcategory", param.SubCategory);
            query += "ORDER BY country";

            cmd.CommandText = query;

            // The table is cleared before filling, so each call shows only the factors for the
            // current param.
            efTable.Clear();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                DataRow row = efTable.NewRow();
                row["country"] = rd["country"];
                row["value"] = rd["value"];
                // The unit column gets the unit name taken from the joined unit table, not the
                // numeric unit_id.
                row["unit"] = rd["name"];
                row["lower_limit"] = rd["lower_limit"];
                row["upper_limit"] = rd["upper_limit"];
                row["emission_source"] = rd["emission_source"];

                efTable.Rows.Add(row);
            });
        }
        #endregion

        #region Inventory Methods

        /// <summary>
        /// Sums one gas's emissions over all worksheet rows that belong to any inventory with the
        /// given year and whose IPCC code is in ipccCodeList. Gas 1 uses b_co2_ef, gas 2 d_ch4_ef
        /// and gas 3 f_n2o_ef. For example, rows (activity 100, factor 0.5) and (40, 2) give 50 +
        /// 80 = 130 Gg for gas 1.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear,
                ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd;
            String query;

            cmd = CmdFactory.getDbCommand();
            query = String.Empty;

            // The total starts at zero in Gg, and each record adds one more Emission through
            // Emission's + operator.
            Emission em = new Emission(gasId, 0, "Gg");

            query = "SELECT a.a_activity, a.b_co2_ef, a.d_ch4_ef, a.f_n2o_ef ";
            query += "FROM worksheet_1B2 a, inventory b WHERE ";
            query += "a.inventory_id = b.inventory_id AND ";
            query += "b.[year] = " + inventoryYear + " AND ";
            // IpccAggList.GetQueryFromIpccList builds the contents of the IN list from the given
            // codes.
            query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ")";

            cmd.CommandText = query;
            // value is declared outside the delegate, so every record writes to the same variable.
            // For a gas id other than 1, 2 or 3 no case assigns it, so it stays 0 and each record
            // adds zero.
            double value = 0;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                switch (gasId)
                {
                    case 1:
                        // Each operand is converted with a fallback of 0, so a row missing its
                        // activity or factor adds 0 instead of failing.
                        value = Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["b_co2_ef"], 0);
                        break;
                    case 2:
                        value = Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["d_ch4_ef"], 0);
                        break;
                    case 3:
                        value = Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["f_n2o_ef"], 0);
                        break;
                }
                em += new Emission(gasId, value, "Gg");
            });

            return em;
        }

        /// <summary>
        /// Adds this worksheet's emissions for the given year and aggregated codes onto an existing
        /// summary row, on top of what the row already holds. It also works out the gases' notation
        /// keys: a key stays "NE" only when every matching record marks that gas "NE", and an empty
        /// result leaves the keys unchanged.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT a_activity, b_co2_ef, d_ch4_ef, f_n2o_ef, nk_co2, nk_ch4, nk_n2o ";
            query += "FROM worksheet_1B2 ws, inventory i WHERE ";
            query += "ws.inventory_id = i.inventory_id AND ";
            query += "i.[year] = " + year + " AND ";
            query += "ws.ipcc_code IN (" + ipccAggList.Query + ")";

            cmd.CommandText = query;

            double value = 0;
            // The notation-key map stays empty until the first record arrives, so with no matching
            // records the loop at the end writes nothing.
            var eNK = new Dictionary<string, string>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                if (eNK.Count == 0)
                {
                    eNK.Add("co2_nk", "NE");
                    eNK.Add("ch4_nk", "NE");
                    eNK.Add("n2o_nk", "NE");
                }
                value = Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["b_co2_ef"], 0);
                // A negative CO2 product, such as activity 10 times factor -2 = -20, goes to
                // em_co2_rem when the table has that column; otherwise it lowers em_co2. CH4 and
                // N2O have no such split.
                if (row.Table.Columns.Contains("em_co2_rem") && value < 0)
                {
                    row["em_co2_rem"] = Utilities.Convert2DoubleOrDefault(row["em_co2_rem"], 0) + value;
                }
                else
                {
                    row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) + value;
                }
                // CH4 and N2O are summed the same way as CO2; a null cell in the row counts as 0
                // before the product is added.
                row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) +
                        Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["d_ch4_ef"], 0);
                row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) +
                        Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["f_n2o_ef"], 0);

                // Any record whose CO2 key is not "NE", an empty key included, clears the result.
                // For example, keys "NE" and "NE" leave "NE", while "NE" and "" give "".
                if (Utilities.Convert2StringOrDefault(rd["nk_co2"], "") != "NE")
                {
                    eNK["co2_nk"] = "";
                }
                if (Utilities.Convert2StringOrDefault(rd["nk_ch4"], "") != "NE")
                {
                    eNK["ch4_nk"] = "";
                }
                if (Utilities.Convert2StringOrDefault(rd["nk_n2o"], "") != "NE")
                {
                    eNK["n2o_nk"] = "";
                }
            });

            // Keys are written only for columns the row has, and only when row["aggregated"] is
            // false; that cast needs the column to exist and hold a non-null bool.
            foreach (KeyValuePair<string, string> nk in eNK)
            {
                if (row.Table.Columns.Contains(nk.Key) && 
                        (bool)row["aggregated"] == false)
                {
                    row[nk.Key] = nk.Value;
                }
            }
        }

        /// <summary>
        /// Returns a new empty list whatever the year or code, so this worksheet supplies no
        /// activity entries through this method.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, String ipccCode)
        {
            return new List<Activity>();
        }

        /// <summary>
        /// Builds uncertainty-analysis rows from the base-year and year-T inventories. Records are
        /// sorted by ipcc_ord and grouped by consecutive ipcc_code. Each group writes three rows,
        /// CO2, CH4 and N2O, holding GWP-weighted totals for the two years. Grouping works only
        /// while the records for one code arrive next to each other in this order.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
                short yearBase, short yearT)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Both years are turned into inventory ids up front, because the query filters on ids
            // and each record is assigned to a year by comparing its id.
            int yearBaseId = Inventory.GetIdByYear(yearBase);
            int yearTId = Inventory.GetIdByYear(yearT);

            query = "SELECT a.inventory_id, a.ipcc_code, ";
            // The products are computed in SQL, so if either operand is NULL the emission is NULL,
            // and that record is skipped for that gas below.
            query += "a.a_activity * a.b_co2_ef as em_co2, ";
            query += "a.a_activity * a.d_ch4_ef as em_ch4, ";
            query += "a.a_activity * a.f_n2o_ef as em_n2o, ";
            query += "b.ipcc_name, b.ef_source, b.ipcc_ord ";
            query += "FROM worksheet_1B2 a, prilanix b WHERE ";
            query += "b.ipcc_code = a.ipcc_code AND ";
            query += "a.inventory_id IN (" + yearBaseId + ", " + yearTId + ") ";
            query += "ORDER BY b.ipcc_ord";

            cmd.CommandText = query;

            // These locals carry the current group's totals from one delegate call to the next;
            // category stays "" until the first record is seen.
            string old_ipcc_code = "";
            string category = "";
            string ef_source = "";
            double em_b_co2 = 0;
            double em_b_ch4 = 0;
            double em_b_n2o = 0;
            double em_co2 = 0;
            double em_ch4 = 0;
            double em_n2o = 0;
            DataRow row = null;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // When the code changes, the previous group is written out. The check on category
                // keeps the very first record from writing an empty group.
                if (old_ipcc_code != (string) rd["ipcc_code"])
                {
                    if (category != "")
                    {
                        row = uaDataTable.NewRow();
                        row["category"] = category;
                        row["gas"] = "CO2";
                        row["em_base_year"] = em_b_co2;
                        row["em_year_t"] = em_co2;
                        row["ipcc_code"] = old_ipcc_code;
                        row["gas_id"] = 1;
                        row["worksheet"] = "worksheet_1B2";
                        row["ipcc_ef_source"] = ef_source;
                        uaDataTable.Rows.Add(row);

                        row = uaDataTable.NewRow();
                        row["category"] = category;
                        row["gas"] = "CH4";
                        row["em_base_year"] = em_b_ch4;
                        row["em_year_t"] = em_ch4;
                        row["ipcc_code"] = old_ipcc_code;
                        row["gas_id"] = 2;
                        row["worksheet"] = "worksheet_1B2";
                        row["ipcc_ef_source"] = ef_source;
                        uaDataTable.Rows.Add(row);

                        row = uaDataTable.NewRow();
                        row["category"] = category;
                        row["gas"] = "N2O";
                        row["em_base_year"] = em_b_n2o;
                        row["em_year_t"] = em_n2o;
                        row["ipcc_code"] = old_ipcc_code;
                        row["gas_id"] = 3;
                        row["worksheet"] = "worksheet_1B2";
                        row["ipcc_ef_source"] = ef_source;
                        uaDataTable.Rows.Add(row);
                    }

                    // The category label joins code and name, for example "1.B.2 - Name" as "code
                    // - name".
                    category = ((string) rd["ipcc_code"]) + " - " + ((string) rd["ipcc_name"]);
                    // A null ef_source becomes an empty string, so every row of the group gets a
                    // non-null ipcc_ef_source.
                    if (rd["ef_source"] == DBNull.Value)
                    {
                        ef_source = "";
                    }
                    else
                    {
                        ef_source = (string) rd["ef_source"];
                    }
                    // All six totals are reset, so each group sums only its own records.
                    em_b_co2 = 0;
                    em_b_ch4 = 0;
                    em_b_n2o = 0;

                    em_co2 = 0;
                    em_ch4 = 0;
                    em_n2o = 0;

                    old_ipcc_code = (string) rd["ipcc_code"];
                }

                // The two year checks are independent, so if yearBase equals yearT a record adds
                // to both the base and the year-T totals.
                if ((int) rd["inventory_id"] == yearBaseId)
                {
                    if (rd["em_co2"] != DBNull.Value)
                    {
                        // Each emission is weighted by the GWP of gas 1, 2 or 3 under the current
                        // GWP type; for example, a CH4 emission of 2 with GWP g adds 2g.
                        em_b_co2 += (double) rd["em_co2"]*ShrItems.GwpType.GetGwpValue(1);
                    }
                    if (rd["em_ch4"] != DBNull.Value)
                    {
                        em_b_ch4 += (double) rd["em_ch4"]*ShrItems.GwpType.GetGwpValue(2);
                    }
                    if (rd["em_n2o"] != DBNull.Value)
                    {
                        em_b_n2o += (double) rd["em_n2o"]*ShrItems.GwpType.GetGwpValue(3);
                    }
                }
                if ((int) rd["inventory_id"] == yearTId)
                {
                    if (rd["em_co2"] != DBNull.Value)
                    {
                        em_co2 += (double) rd["em_co2"]*ShrItems.GwpType.GetGwpValue(1);
                    }
                    if (rd["em_ch4"] != DBNull.Value)
                    {
                        em_ch4 += (double) rd["em_ch4"]*ShrItems.GwpType.GetGwpValue(2);
                    }
                    if (rd["em_n2o"] != DBNull.Value)
                    {
                        em_n2o += (double) rd["em_n2o"]*ShrItems.GwpType.GetGwpValue(3);
                    }
                }
            });

            // Writes out the last group, which the code-change check inside the delegate never
            // reaches. If no records came back, category is still "" and nothing is added.
            if (category != "")
            {
                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = "CO2";
                row["em_base_year"] = em_b_co2;
                row["em_year_t"] = em_co2;
                row["ipcc_code"] = old_ipcc_code;
                row["gas_id"] = 1;
                row["worksheet"] = "worksheet_1B2";
                row["ipcc_ef_source"] = ef_source;
                uaDataTable.Rows.Add(row);

                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = "CH4";
                row["em_base_year"] = em_b_ch4;
                row["em_year_t"] = em_ch4;
                row["ipcc_code"] = old_ipcc_code;
                row["gas_id"] = 2;
                row["worksheet"] = "worksheet_1B2";
                row["ipcc_ef_source"] = ef_source;
                uaDataTable.Rows.Add(row);

                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = "N2O";
                row["em_base_year"] = em_b_n2o;
                row["em_year_t"] = em_n2o;
                row["ipcc_code"] = old_ipcc_code;
                row["gas_id"] = 3;
                row["worksheet"] = "worksheet_1B2";
                row["ipcc_ef_source"] = ef_source;
                uaDataTable.Rows.Add(row);
            }
        }

        #endregion

        #region XML Methods

        /// <summary>
        /// Writes one record element per row for the current inventory and the given IPCC code,
        /// each wrapping a worksheet1B2 element. The child elements come in the fixed order
        /// SaveXmlRecord reads them. Null columns get a nil attribute in the XML Schema instance
        /// namespace, and the importer checks it by the qualified name xsi:nil.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode)
        {
            XmlElement xmlDataElement;
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            XmlElement xmlRecordElement = null;
            XmlElement xmlElement = null;
            // This namespace URI is attached to each nil attribute; its prefix is not given here
            // but settled when the document is written.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            query = "SELECT category, subcategory, a_activity, unit_ad, b_co2_ef, ";
            query += "d_ch4_ef, f_n2o_ef, documentation, nk_co2, nk_ch4, nk_n2o, a_nk ";
            query += "FROM worksheet_1B2 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1B2");
                // The code written out is the ipccCode argument, not a value read from the
                // database.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("category");
                if (rd["category"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string) rd["category"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("subcategory");
                // Subcategory is cast without a DBNull check; that relies on the column refusing
                // nulls, as in the table schema.
                xmlDataElement.InnerText = (string) rd["subcategory"];
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("aActivity");
                if (rd["a_activity"] != DBNull.Value)
                {
                    // Numbers are written through Utilities.ToCultureInvariantString, matching the
                    // invariant-culture Double.Parse used on import.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["a_activity"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activityDataUnit");
                if (rd["unit_ad"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string) rd["unit_ad"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("bCO2EmissionFactor");
                if (rd["b_co2_ef"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["b_co2_ef"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);


                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("dCH4EmissionFactor");
                if (rd["d_ch4_ef"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["d_ch4_ef"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);


                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fN2OEmissionFactor");
                if (rd["f_n2o_ef"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["f_n2o_ef"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string) rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                // Notation keys are written with ToString, so a DBNull becomes empty text and
                // never a nil element; the importer reads these four without a nil check.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyCO2");
                xmlDataElement.InnerText = rd["nk_co2"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyCH4");
                xmlDataElement.InnerText = rd["nk_ch4"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyN2O");
                xmlDataElement.InnerText = rd["nk_n2o"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                // The record is attached to the root only after all its children are built.
                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record and inserts it under the current inventory. If the code is not
        /// in ipccList, the method returns before reading further or inserting; otherwise
        /// handleIpccCode gets the code before the insert. Fields are read strictly forward, so
        /// they must come in the order FillXmlWorksheetData writes them.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList,
                Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            string ipccCode;
            string category;
            string subcategory;
            string aActivity;
            string activityDataUnit;
            string bCO2EmissionFactor;
            string dCH4EmissionFactor;
            string fN2OEmissionFactor;
            string documentation;
            string notationKeyCO2;
            string notationKeyCH4;
            string notationKeyN2O;
            string notationKeyAD;

            // ReadToFollowing only moves forward, so reading the fields out of order would skip
            // elements that have already been passed.
            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode(ipccCode);
            // The code is wrapped in quotes only after the list check and the callback, which both
            // receive the bare code.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("category");
            // The nil attribute is checked before ReadString, because ReadString moves the reader
            // past the element and its attributes.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                category = "NULL";
            }
            else
            {
                // Apostrophes are doubled for the SQL literal, so O'Neil becomes 'O''Neil'. The
                // text keeps its apostrophe, unlike AddRow, which turns it into a backtick.
                category = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }
            xmlRecord.ReadToFollowing("subcategory");
            subcategory = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("aActivity");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                aActivity = "NULL";
            }
            else
            {
                // The text is parsed with the invariant culture and rewritten in round-trip "R"
                // format, so "1.5" becomes 1.5 and then "1.5" again. An empty element without the
                // nil marker makes Double.Parse throw FormatException.
                aActivity = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture)
                        .ToString("R", CultureInfo.InvariantCulture);
            }
            xmlRecord.ReadToFollowing("activityDataUnit");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                activityDataUnit = "NULL";
            }
            else
            {
                activityDataUnit = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            xmlRecord.ReadToFollowing("bCO2EmissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                bCO2EmissionFactor = "NULL";
            }
            else
            {
                bCO2EmissionFactor = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture)
                        .ToString("R", CultureInfo.InvariantCulture);
            }
            xmlRecord.ReadToFollowing("dCH4EmissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                dCH4EmissionFactor = "NULL";
            }
            else
            {
                dCH4EmissionFactor = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture)
                        .ToString("R", CultureInfo.InvariantCulture);
            }
            xmlRecord.ReadToFollowing("fN2OEmissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                fN2OEmissionFactor = "NULL";
            }
            else
            {
                fN2OEmissionFactor = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture)
                        .ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // The four notation keys have no nil handling, matching the exporter, which always
            // writes them as text.
            xmlRecord.ReadToFollowing("notationKeyCO2");
            notationKeyCO2 = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("notationKeyCH4");
            notationKeyCH4 = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("notationKeyN2O");
            notationKeyN2O = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("adNotationKey");
            notationKeyAD = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Every value is already either a quoted literal or NULL, so the INSERT is built by
            // plain concatenation, in the same column order as the other inserts.
            query = "INSERT INTO worksheet_1B2 (inventory_id, ipcc_code, category, subcategory, ";
            query += "a_activity, unit_ad, b_co2_ef, d_ch4_ef, f_n2o_ef, documentation, ";
            query += "nk_co2, nk_ch4, nk_n2o, a_nk) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += ipccCode + ", " + category + ", " + subcategory + ", ";
            query += aActivity + ", " + activityDataUnit + ", " + bCO2EmissionFactor + ", " +
                    dCH4EmissionFactor + ", ";
            query += fN2OEmissionFactor + ", " + documentation + ", ";
            query += notationKeyCO2 + ", " + notationKeyCH4 + ", " + notationKeyN2O + ", " +
                    notationKeyAD + ")";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

        /// <summary>
        /// Returns percentage uncertainty limits for a gas, averaged over the default factors whose
        /// ipcc_code equals the category's EmissionFactorSource. For example, value 2, lower 1.5
        /// and upper 3 give a lower limit of (2 - 1.5) / 2 * 100 = 25, returned as -25, and an
        /// upper limit of (3 - 2) / 2 * 100 = 50.
        /// </summary>
        public override EfLimits ComputeDefaultEFUncertainties(CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            var efLimits = new EfLimits();
            // These ±10 defaults are kept for each limit whose average comes back NULL, such as
            // when no factor rows match, since AVG over no values returns NULL.
            efLimits.LowerLimit = -10;
            efLimits.UpperLimit = 10;

            query = "SELECT AVG((a.value - a.lower_limit)/a.value*100) as lower_limit, ";
            query += "AVG((a.upper_limit - a.value)/a.value*100) as upper_limit ";
            query += "FROM default_ef_1B2 a WHERE ";
            query += "a.ipcc_code = '" + param.IpccCategory.EmissionFactorSource + "' AND ";
            query += "a.gas_id = " + param.Gas.Id;

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                if (rd["lower_limit"] != DBNull.Value)
                {
                    // The lower limit is stored as a negative percentage, so callers get a signed
                    // range around the factor.
                    efLimits.LowerLimit = -1*(double) rd["lower_limit"];
                }
                if (rd["upper_limit"] != DBNull.Value)
                {
                    efLimits.UpperLimit = (double) rd["upper_limit"];
                }
            });

            return efLimits;
        }

        /// <summary>
        /// Creates and adds a named parameter, binding a null value as DBNull.Value because a
        /// provider cannot take a CLR null.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? (object) DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Returns the activity unit stored for an IPCC code in ebt_ipcc_ass. When no row matches,
        /// executeScalar gives no value and the fallback returns "".
        /// </summary>
        private string getDefaultActivityUnit(string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT activity_unit FROM ebt_ipcc_ass WHERE ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;
            return Utilities.Convert2StringOrDefault(CmdExecutor.executeScalar(cmd), "");
        }

        /// <summary>
        /// Fills the activity value and notation key of a background-table row from this
        /// worksheet's rows for one inventory and code. Rows with different units can't be summed,
        /// so that case clears value and unit and stops early. In the other path activity_unit is
        /// left unchanged.
        /// </summary>
        public void FillEnergyBackgroundTable2RowActivityData(Inventory inventory,
                IpccCategory ipcc, DataRow row)
        {
            DbCommand cmd;
            String query;

            // Check if all supplementary worksheet data have the same unit
            cmd = CmdFactory.getDbCommand();
            query = String.Empty;

            // Counts the distinct non-null units. For example, "t" and "TJ" give 2 and clear the
            // row, while one unit together with some nulls gives 1 and lets summing go on.
            query = "SELECT COUNT(*) FROM ";
            query += "(SELECT DISTINCT unit_ad FROM worksheet_1B2 WHERE ";
            query += "inventory_id = " + inventory.InventoryId + " AND ";
            query += "ipcc_code = '" + ipcc.IpccCode + "' AND ";
            query += "unit_ad IS NOT NULL)";

            cmd.CommandText = query;
            // The COUNT result is unboxed directly to int, so the provider must return it as
            // Int32.
            if ((int)CmdExecutor.executeScalar(cmd) > 1)
            {
                row["activity_value"] = DBNull.Value;
                row["activity_unit"] = DBNull.Value;
                return;
            }
            // Category row (full) and other rows (non-aggregated)
            AggregatedActivity aggAct = new AggregatedActivity("", 0,
                    UnitManager.Instance.getUnitInstance("Gg"), null);

            // Reuses the command from the unit check; neither query binds parameters.
            query = "SELECT a_activity, a_nk FROM worksheet_1B2 WHERE ";
            query += "inventory_id = " + inventory.InventoryId + " AND ";
            query += "ipcc_code = '" + ipcc.IpccCode + "'";

            cmd.CommandText = query;

            double value = 0;
            bool valueExists = false;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                valueExists = true;
                value = Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0);
                // Each record adds an Activity in Gg with its a_nk key, and AggregatedActivity's +
                // operator merges values and keys. a_nk is cast to string directly, so it must not
                // be null.
                aggAct += new Activity("Activity", value, "Gg", (string) rd["a_nk"]);
            });

            // activity_value is set only when at least one record exists, so an empty worksheet
            // leaves the cell as it was.
            if (valueExists)
            {
                row["activity_value"] = aggAct.Value;
            }

            // The notation key is written in every case, as "" when the aggregate has none.
            row["a_notation_key"] = aggAct.NotationKey ?? string.Empty;
        }

        /// <summary>
        /// Adds emissions for one background-table row. First it finds the aggregated codes for
        /// this category that map to this worksheet, keeping only associations with tier 0 or a
        /// tier equal to the category's tier in prilanix. It then sums this worksheet's emissions
        /// for those codes and adds what each related worksheet reports for them. With no matching
        /// codes the row is left untouched.
        /// </summary>
        public void FillEnergyBackgroundTable2RowEmissions(Inventory inventory,
                IpccCategory ipcc, DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Code aggregation list object
            query = "SELECT DISTINCT a.ipcc_code_agg ";
            query += "FROM ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
            query += "b.ipcc_code = a.ipcc_code_agg AND ";
            query += "c.ipcc_code = b.ipcc_code AND ";
            query += "a.ipcc_code = '" + ipcc.IpccCode + "' AND ";
            query += "b.worksheet = 'worksheet_1B2' AND ";
            query += "(b.tier_id = 0 OR b.tier_id = c.tier_id)";
            cmd.CommandText = query;

            // The aggregation list is tagged with this worksheet's table name; its Query property
            // gives the IN list used below.
            var aggList = new IpccAggList();
            aggList.Worksheet = "worksheet_1B2";
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                aggList.IpccCodeList.Add((string) rd["ipcc_code_agg"]);
            });
            if (aggList.IpccCodeList.Count == 0)
            {
                return;
            }

            // Emission rows
            query = "SELECT a_activity, b_co2_ef, d_ch4_ef, f_n2o_ef, nk_co2, nk_ch4, nk_n2o ";
            query += "FROM worksheet_1B2 WHERE ";
            query += "inventory_id = " + inventory.InventoryId + " AND ";
            query += "ipcc_code IN (" + aggList.Query + ")";

            cmd.CommandText = query;

            // Notation keys are set to "NE" on the first record only; later records can only clear
            // them. So a key stays "NE" only when every record marks that gas "NE", and with no
            // records the keys are left as they were.
            bool nkInit = false;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                if (!nkInit)
                {
                    row["co2_notation_key"] = "NE";
                    row["ch4_notation_key"] = "NE";
                    row["n2o_notation_key"] = "NE";
                    nkInit = true;
                }
                // Emissions are added to whatever the row already holds, with null cells counted
                // as 0, so this method adds to the row and does not reset it.
                row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) +
                                Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0) *
                                Utilities.Convert2DoubleOrDefault(rd["b_co2_ef"], 0);
                row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) +
                                Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["d_ch4_ef"], 0);
                row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) +
                        Utilities.Convert2DoubleOrDefault(rd["a_activity"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["f_n2o_ef"], 0);

                if (Utilities.Convert2StringOrDefault(rd["nk_co2"], "") != "NE")
                {
                    row["co2_notation_key"] = "";
                }
                if (Utilities.Convert2StringOrDefault(rd["nk_ch4"], "") != "NE")
                {
                    row["ch4_notation_key"] = "";
                }
                if (Utilities.Convert2StringOrDefault(rd["nk_n2o"], "") != "NE")
                {
                    row["n2o_notation_key"] = "";
                }
            });

            // A related worksheet contributes when any aggregated code is in its
            // IpccCodeTargetList. It is then asked for gases 1, 2 and 3 in turn, by inventory
            // year, and each result is converted to Gg before it is added.
            foreach (IWorksheetRelated ws in WSManager.RelatedWorksheets)
            {
                bool ia;

                ia = false;
                foreach (string c in aggList.IpccCodeList)
                {
                    if (ws.IpccCodeTargetList.Contains(c))
                    {
                        ia = true;
                    }
                }

                if (ia)
                {
                    row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) +
                                    ws.ComputeRelatedEmissions(inventory.Year,
                                    aggList.IpccCodeList, 1).ToGg().Value;
                    row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) +
                                    ws.ComputeRelatedEmissions(inventory.Year,
                                    aggList.IpccCodeList, 2).ToGg().Value;
                    row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) +
                                    ws.ComputeRelatedEmissions(inventory.Year,
                                    aggList.IpccCodeList, 3).ToGg().Value;
                }
            }
        }

        /// <summary>
        /// The group labels below are fetched through getText with fixed keys and are used as group
        /// names for the row identifier and parameters in InitializeIpccDataTable.
        /// </summary>
        private String Grp_Category
        {
            get
            {
                return getText(271);
            }
        }

        private String Grp_Subcategory
        {
            get
            {
                return getText(169);
            }
        }

        private string Grp_Activity
        {
            get
            {
                return getText(270);
            }
        }
        
        /// <summary>
        /// The gas names "CO2 ", "CH4 " and "N2O " are put in front of this text to make the three
        /// factor parameter group names.
        /// </summary>
        private string EmissionFactor
        {
            get
            {
                return getText(220);
            }
        }
    }
}
