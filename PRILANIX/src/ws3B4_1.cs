/*
 * Keeps the worksheet_3B4_1 table, whose rows pair an initial land type and custom land type with
 * a final peatland custom type and hold rich and poor nutrient areas, in step with the land type
 * catalogue, and shows the rows in an IpccDataTable. InitializeIpccDataTable must run first
 * because it builds the columns that FillWorksheetData later fills. FillWorksheetData first
 * removes rows whose transition no longer qualifies, then inserts blank rows for new combinations,
 * then reads the current inventory's rows joined to their areas from afolu_area_entry. ModifyRow
 * writes edited areas and notes back by record_id. GetPeatSoilEmissions multiplies those areas by
 * each final type's default factors, and AddEmissions folds the result into a summary row. XML
 * export and import, uncertainty limits and copying between inventories all use the same table and
 * share the country, IPCC category and current inventory held in ShrItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for the worksheet_3B4_1 table; it overrides the AWorksheetExt hooks and meets
    /// IDataResetable through ResetData at the end of the class.
    /// </summary>
    class ws3B4_1 : AWorksheetExt, IDataResetable
    {
        #region Constructors

        /// <summary>
        /// Both names are only passed on to the base class; this class keeps no state of its own
        /// beyond what the base holds.
        /// </summary>
        public ws3B4_1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) { }

        #endregion

        /// <summary>
        /// No per-inventory setup is done here: rows are created by InitializeData, either while
        /// the worksheet is filled or after an XML record is imported.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        { }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        { }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        { }

        /// <summary>
        /// Copies every row of the source inventory into the target inventory in a single INSERT
        /// ... SELECT that swaps only inventory_id; record_id is not in the column list, so the
        /// source ids are not carried over.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "INSERT INTO worksheet_3B4_1 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
            cmdText += "area_rich, area_poor, documentation, a_nk, e_nk) ";
            cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
            cmdText += "area_rich, area_poor, documentation, a_nk, e_nk ";
            cmdText += "FROM worksheet_3B4_1 WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch: the rows and columns are cleared, a new
        /// RowIdentifier is made and Parameters is emptied, so calling it twice does not stack
        /// columns. Columns that share a name with a table column are the ones FillWorksheetData
        /// fills and ModifyRow reads back.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn dtCol = null;

            // The RowIdentifier parameters below name the three ids that set a row apart: initial
            // land type, initial custom type and final custom type. Each one carries an SQL
            // Expression that turns the stored id into its display name.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            // record_id is the only key that ModifyRow uses in its WHERE clause, so a row must
            // keep the id it was loaded with.
            dtCol = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            dtCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dtCol);

            // Read-only, because the initial land type is fixed by the row's identity and cannot
            // be edited in the grid.
            dtCol = new DataColumn("LandTypeInit", System.Type.GetType("System.String"));
            dtCol.ReadOnly = true;
            ipccDataTable.Columns.Add(dtCol);
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, int>(
                    dtCol.Table.TableName, "ilt", this.InitLandUse, "land_type_id_initial")
                {
                    Expression = "(SELECT type_name FROM cl_land_type WHERE ID = " + ipccDataTable.TableName + ".land_type_id_initial)"
                }
            );

            // The column type is the ICustomLandType interface, so the cell holds the custom land
            // type object itself rather than its name or id.
            dtCol = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            dtCol.ReadOnly = true;
            ipccDataTable.Columns.Add(dtCol);
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, int>(
                    dtCol.Table.TableName, "cltInit", this.SubcategoriesForReportingYear, "clt_id_init")
                {
                    Expression = "(SELECT clt.custom_name FROM qCustomLandTypes clt WHERE clt.lt_id = " + ipccDataTable.TableName + ".land_type_id_initial AND clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
                }
            );

            // No RowIdentifier parameter is registered for the final land type, and
            // FillWorksheetData never sets this cell, so every row shows the "Peatland" default.
            dtCol = new DataColumn("LandTypeFinal", System.Type.GetType("System.String"));
            dtCol.ReadOnly = true;
            dtCol.DefaultValue = "Peatland";
            ipccDataTable.Columns.Add(dtCol);

            // The Expression looks the final id up in custom_wetland_type alone, whereas the
            // initial one above also matches on land type.
            dtCol = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            dtCol.ReadOnly = true;
            ipccDataTable.Columns.Add(dtCol);
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, int>(
                    dtCol.Table.TableName, "cltFinal", this.SubcategoriesForReportingYear, "clt_id_final")
                {
                    Expression = "(SELECT clt.custom_name FROM custom_wetland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
                }
            );

            // Registered as activity data so the base timeseries handling can label it with the
            // AreaRich caption; the factor column that follows is not registered and is filled
            // only from the final type's default.
            dtCol = new DataColumn("area_rich", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtCol);
            Parameters.Add(new TimeseriesParameter<double?, int>(dtCol, this.AreaRich, ParameterType.ActivityData));

            dtCol = new DataColumn("ef_value_rich", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtCol);

            // Same pattern as the rich pair: area_poor is editable activity data and ef_value_poor
            // is derived, and ModifyRow never writes it back.
            dtCol = new DataColumn("area_poor", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtCol);
            Parameters.Add(new TimeseriesParameter<double?, int>(dtCol, this.AreaPoor, ParameterType.ActivityData));

            dtCol = new DataColumn("ef_value_poor", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtCol);

            dtCol = new DataColumn("documentation", System.Type.GetType("System.String"));
            dtCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dtCol);

            // Activity total area
            dtCol = new DataColumn("area_max", System.Type.GetType("System.Double"));
            // Filled with the joined afolu_area_entry area, or 0 when there is no matching entry
            // for the current year.
            ipccDataTable.Columns.Add(dtCol);

            // The empty-string defaults match the blank rows that InitializeData inserts, and
            // ModifyRow writes both columns back as quoted strings.
            dtCol = new DataColumn("a_nk", System.Type.GetType("System.String"));
            dtCol.DefaultValue = "";
            ipccDataTable.Columns.Add(dtCol);

            dtCol = new DataColumn("e_nk", System.Type.GetType("System.String"));
            dtCol.DefaultValue = "";
            ipccDataTable.Columns.Add(dtCol);
        }

        /// <summary>
        /// Works in two phases. The catalogue walk deletes rows that no longer qualify and creates
        /// any that are missing, and then a single query loads the current inventory's rows into
        /// the table.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = "";

            ipccDataTable.Clear();

            try
            {
                // Find Wetland Land Type
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Every custom type of every land type is a candidate initial type; unmanaged
                // custom types are passed over without any rows being deleted.
                foreach (LandType landTypeInit in Managers.MngLandType.GetItems())
                {
                    foreach (ICustomLandType cltInit in landTypeInit.ListCustomLandType)
                    {
                        // Only managed land
                        if (cltInit.LandTypeCommonData.Managed)
                        {
                            // Discard records if Soil Type != "Wetland" (Organic)
                            if (cltInit.LandTypeCommonData.SoilTypeId != 7)
                            {
                                // The delete has no inventory filter, so it removes this initial
                                // custom type's rows for the current country and IPCC code in
                                // every inventory.
                                DeleteInvalidRecords(landTypeInit, cltInit);
                                continue;
                            }

                            // The final candidates are the custom types of the land type whose id
                            // is LandTypeIdFinal. This loop runs again for each qualifying initial
                            // type, so the deletes below can repeat without harm.
                            foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                            {
                                // Only managed
                                if (cltFinal.LandTypeCommonData.Managed)
                                {
                                    // Discard records if CLT Final isn't "Peatland"
                                    if (((CustomLandTypeWetland)cltFinal).CustomWetlandType != CustomLandTypeWetland.WetlandType.Peatland)
                                    {
                                        DeleteInvalidRecords(cltFinal);
                                        continue;
                                    }

                                    // Validate transition from Initial CLT to Final CLT
                                    if (LandTypeCommonData.IsTransissionValid(cltInit, cltFinal) == false)
                                    {
                                        LandTypeCommonData.DeleteTransition("worksheet_3B4_1", cltInit, cltFinal);
                                        continue;
                                    }

                                    // Adds blank rows only for inventory years that lack this pair
                                    // (see DataInitialized), so refilling the worksheet does not
                                    // duplicate rows.
                                    this.InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInit, cltFinal);
                                }
                            }
                        }
                    }
                }

                // Retrieve data
                cmdText = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.area_rich, a.area_poor, ";
                // The LEFT JOIN keeps worksheet rows that have no area entry for the current year;
                // in that case area_max reads DBNull. The ORDER BY sorts rows by initial land
                // type, initial custom type and final custom type.
                cmdText += "a.documentation, a.a_nk, a.e_nk, b.area as area_max, a.land_type_id_initial ";
                cmdText += "FROM (worksheet_3B4_1 a LEFT JOIN afolu_area_entry b ON (";
                cmdText += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                cmdText += "b.country_code = a.country_code AND ";
                cmdText += "b.land_type_id_initial = a.land_type_id_initial AND ";
                // The worksheet stores no final land type id, so the join fixes it to ltFinal's
                // id.
                cmdText += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                cmdText += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                cmdText += "b.land_type_custom_id_final = a.clt_id_final)) ";
                cmdText += "WHERE ";
                cmdText += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                cmdText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                cmdText += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
                cmdText += "ORDER BY a.land_type_id_initial, a.clt_id_init, a.clt_id_final";

                cmd.CommandText = cmdText;
                // The callback builds one DataRow from each record it is handed.
                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord rd)
                    {
                        LandType ltInit = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]);
                        CustomLandTypeWetland cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;

                        // A row whose initial land type or final custom type no longer resolves is
                        // skipped for display but stays in the database.
                        if ((ltInit == null) || (cltFinal == null))
                            return;

                        DataRow row = ipccDataTable.NewRow();

                        row["record_id"] = rd["record_id"];
                        row["LandTypeInit"] = ltInit;
                        row["CustomLandTypeInit"] = ltInit.GetCustomLandType((int)rd["clt_id_init"]);
                        row["CustomLandTypeFinal"] = cltFinal;
                        row["area_rich"] = rd["area_rich"];
                        // The factors are not stored in the worksheet table; they come from the
                        // final wetland type each time, so a change in the type's defaults shows
                        // on the next fill.
                        row["ef_value_rich"] = cltFinal.DefaultEFValueRichNutrient;
                        row["area_poor"] = rd["area_poor"];
                        row["ef_value_poor"] = cltFinal.DefaultEFValuePoorNutrient;
                        // DBNull becomes 0. For example, a row with no area entry shows area_max
                        // 0, while an entry of 120.5 shows 120.5.
                        row["area_max"] = (rd["area_max"] == System.DBNull.Value) ? 0 : rd["area_max"];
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
        /// Rows are created only by InitializeData and removed only through the delete helpers and
        /// ResetData, so rows added or deleted in the grid are not written here.
        /// </summary>
        protected override void AddRow(DataRow row)
        { }

        /// <summary>
        /// Writes the five editable columns of one existing row, matched by its record_id. The
        /// areas go through FormatNumberToQueryValue, and documentation is given "NULL" as the
        /// fallback text.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            String cmdText = "";
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            cmdText = "UPDATE worksheet_3B4_1 SET ";
            cmdText += "area_rich = " + Utilities.FormatNumberToQueryValue(row["area_rich"]) + ", ";
            cmdText += "area_poor = " + Utilities.FormatNumberToQueryValue(row["area_poor"]) + ", ";
            cmdText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            // Single quotes are doubled so that a note such as O'Neil stays inside the SQL string
            // literal.
            cmdText += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            cmdText += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
            cmdText += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        { }

        /// <summary>
        /// The emission factor table hooks do nothing here, because the factors come from the
        /// custom wetland types instead.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        { }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        { }

        /// <summary>
        /// Returns a zero Emission in Gg for any gas or code list. This worksheet's amounts are
        /// computed by GetPeatSoilEmissions, which AddEmissions adds to a row.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            Emission emiss = new Emission(gasId, 0, "Gg");
            return emiss;
        }

        /// <summary>
        /// Sums area times default factor over the matching rows of the given year's inventory. A
        /// -1 argument widens the filter: landTypeIdInitial of -1 drops both initial filters, and
        /// landTypeCustomIdFinal of -1 drops the final filter.
        /// </summary>
        public double GetPeatSoilEmissions(short inventoryYear, string ipccCode, int landTypeIdInitial, int landTypeCustomIdInit, int landTypeCustomIdFinal)
        {
            System.Data.Common.DbCommand cmd;
            string cmdText;
            int inventoryId;

            double ipccValue = 0;

            cmd = CmdFactory.getDbCommand();
            cmdText = "";

            try
            {
                // A year that GetIdByYear rejects with ArgumentOutOfRangeException gives 0.0
                // instead of an error.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return 0.0;
            }

            cmdText = "SELECT a.area_rich, a.area_poor, a.clt_id_final ";
            // The table name comes from the base class's WorksheetName, whereas the other queries
            // in this class name worksheet_3B4_1 directly.
            cmdText += "FROM " + this.WorksheetName + " a ";
            cmdText += "WHERE ";
            cmdText += "a.inventory_id = " + inventoryId.ToString() + " AND ";
            cmdText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "a.ipcc_code = '" + ipccCode + "'";

            // When landTypeIdInitial is -1, landTypeCustomIdInit is ignored whatever its value.
            if (landTypeIdInitial != -1)
            {
                cmdText += " AND a.land_type_id_initial = " + landTypeIdInitial.ToString() + " AND ";
                cmdText += "a.clt_id_init = " + landTypeCustomIdInit.ToString();
            }

            if (landTypeCustomIdFinal != -1)
            {
                cmdText += " AND a.clt_id_final = " + landTypeCustomIdFinal.ToString();
            }

            cmd.CommandText = cmdText;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // Final ids are looked up under land type 4; a record whose type is unknown or
                    // not Peatland adds nothing to the sum.
                    CustomLandTypeWetland cltFinal = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;

                    if ((cltFinal == null) || (cltFinal.CustomWetlandType != CustomLandTypeWetland.WetlandType.Peatland))
                        return;

                    // Null areas count as 0. For example, rich 200 ha at factor 1.5 gives 300, and
                    // poor 100 ha at factor 2 gives 200; (300 + 200) / 1000 adds 0.5 to ipccValue.
                    ipccValue += (Utilities.Convert2DoubleOrDefault(rd["area_rich"], 0) * cltFinal.DefaultEFValueRichNutrient + Utilities.Convert2DoubleOrDefault(rd["area_poor"], 0) * cltFinal.DefaultEFValuePoorNutrient) / 1000;
                }
            );

            return ipccValue;
        }

        /// <summary>
        /// Reads areas from afolu_area_entry rather than the worksheet, for transitions from land
        /// type 4 to land type 4 in the given year and country. The summed area of each custom type
        /// pair becomes one Activity in "ha", but only when both custom types are Peatland
        /// wetlands.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;
            List<Activity> actList = new List<Activity>();

            cmdText = "SELECT land_type_custom_id_initial, land_type_custom_id_final, SUM(area) as area FROM afolu_area_entry WHERE ";
            cmdText += "tyear = " + inventoryYear.ToString() + " AND ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "land_type_id_initial = 4 AND ";
            cmdText += "land_type_id_final = 4 ";
            cmdText += "GROUP BY land_type_custom_id_initial, land_type_custom_id_final";

            cmd.CommandText = cmdText;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // The initial type is also checked for Peatland, unlike FillWorksheetData,
                    // which filters initial types by soil type.
                    CustomLandTypeWetland cltInit = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["land_type_custom_id_initial"]) as CustomLandTypeWetland;

                    if ((cltInit == null) || (cltInit.CustomWetlandType != CustomLandTypeWetland.WetlandType.Peatland))
                        return;

                    CustomLandTypeWetland cltFinal = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["land_type_custom_id_final"]) as CustomLandTypeWetland;

                    if ((cltFinal == null) || (cltFinal.CustomWetlandType != CustomLandTypeWetland.WetlandType.Peatland))
                        return;

                    actList.Add(new Activity(Utilities.Convert2DoubleOrDefault(rd["area"], 0), "ha"));
                });

            return actList; 
        }

        /// <summary>
        /// Loads the stored activity data limits for this worksheet. If no row matches, adLimits is
        /// left unchanged; if several match, the last record read wins.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdText += "worksheet = 'worksheet_3B4_1'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data)
                {
                    adLimits.LowerLimit = (double)data["ad_u_lower"];
                    adLimits.UpperLimit = (double)data["ad_u_upper"];
                }
            );
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties but for emission factor limits, which are also keyed
        /// by gas_id.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdText += "worksheet = 'worksheet_3B4_1' AND ";
            cmdText += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data)
                {
                    efLimits.LowerLimit = (double)data["ef_u_lower"];
                    efLimits.UpperLimit = (double)data["ef_u_upper"];
                }
            );
        }

        /// <summary>
        /// An upsert: the UPDATE runs first, and the INSERT runs only when it reports 0 rows
        /// changed. This keeps one row per country, inventory, IPCC code and worksheet, as long as
        /// the key never has duplicates.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "UPDATE uncertainty_ad_ext SET ";
            cmdText += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            cmdText += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            cmdText += "WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdText += "worksheet = 'worksheet_3B4_1'";

            cmd.CommandText = cmdText;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                cmdText = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                cmdText += "'" + ShrItems.Country.Code + "', ";
                cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cmdText += "'" + param.IpccCategory.IpccCode + "', ";
                cmdText += "'worksheet_3B4_1', ";
                cmdText += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                cmdText += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id added to both the
        /// key and the inserted values.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "UPDATE uncertainty_ef_ext SET ";
            cmdText += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            cmdText += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            cmdText += "WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdText += "worksheet = 'worksheet_3B4_1' AND ";
            cmdText += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = cmdText;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                cmdText = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                cmdText += "'" + ShrItems.Country.Code + "', ";
                cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cmdText += "'" + param.IpccCategory.IpccCode + "', ";
                cmdText += "'worksheet_3B4_1', ";
                cmdText += param.Gas.Id.ToString() + ", ";
                cmdText += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                cmdText += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes one record/worksheet3B41 element for each row of the current inventory and the
        /// given IPCC code. The child elements follow a fixed order that SaveXmlRecord reads in the
        /// same order. a_nk and e_nk are not exported.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = "";
            // This is the standard XML Schema instance namespace; a nil attribute in it marks a
            // database NULL so the import can tell an empty value from a missing one.
            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            cmdText = "SELECT gas_id, land_type_id_initial, clt_id_init, clt_id_final, area_rich, area_poor, documentation ";
            cmdText += "FROM worksheet_3B4_1 WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                    // Create record 
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B41");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                    // The country code is written from ShrItems rather than from the row, which
                    // matches the query's country filter.
                    xmlDataElement.InnerText = ShrItems.Country.Code;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltIdInit");
                    xmlDataElement.InnerText = rd["land_type_id_initial"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                    xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                    xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("areaRich");
                    if (rd["area_rich"] != System.DBNull.Value)
                    {
                        // The number is written culture-invariantly so the import can parse it
                        // with InvariantCulture.
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["area_rich"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("areaPoor");
                    if (rd["area_poor"] != System.DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["area_poor"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != System.DBNull.Value)
                    {
                        xmlDataElement.InnerText = (string) rd["documentation"];
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                }
            );
        }

        /// <summary>
        /// Imports one exported record. ReadToFollowing only moves forward, so the fields must be
        /// read in the exact order FillXmlWorksheetData writes them. A record whose IPCC code is
        /// not in ipccList is dropped before handleIpccCode is called.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText;
            String countryCode, ipccCode, gasId, lt_id_init, clt_id_init, clt_id_final, areaRich, areaPoor, documentation;

            xmlRecord.ReadToFollowing("countryCode");
            countryCode = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode))
                return;

            // The callback runs before the rest of the record is read or checked, so it also sees
            // codes whose record is later skipped by the id mapping below.
            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            gasId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ltIdInit");
            lt_id_init = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdInit");
            clt_id_init = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            clt_id_final = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("areaRich");
            // GetAttribute is read while the reader is positioned on the areaRich element, so it
            // sees that element's nil marker.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                areaRich = "NULL";
            }
            else
            {
                // Parsed invariantly and rewritten in round-trip "R" form so the SQL gets a dot
                // decimal separator. For example, "12.5" becomes 12.5 and is written back as
                // "12.5".
                areaRich = double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("areaPoor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                areaPoor = "NULL";
            }
            else
            {
                areaPoor = double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // The documentation is quoted and its inner quotes are doubled; a nil element
                // becomes an unquoted NULL.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Convert import catalogue ids to inventory ids
            if (LandType.LandTypeImportIds[Convert.ToInt32(lt_id_init)].ContainsKey(Convert.ToInt32(clt_id_init)) &&
                LandType.LandTypeImportIds[4].ContainsKey(Convert.ToInt32(clt_id_final)))
            {
                // Create query
                cmdText = "INSERT INTO worksheet_3B4_1 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
                // The insert happens only when both the initial and the final import ids have a
                // mapping in LandTypeImportIds; otherwise the record is dropped without a message.
                // a_nk and e_nk are not set by this insert.
                cmdText += "area_rich, area_poor, documentation) VALUES (";
                cmdText += ShrItems.CurrentInventory.InventoryId + ", '";
                cmdText += countryCode.Replace("'", "''") + "', '";
                cmdText += ipccCode.Replace("'", "''") + "', ";
                cmdText += Convert.ToInt32(gasId).ToString(CultureInfo.InvariantCulture) + ", ";
                cmdText += Convert.ToInt32(lt_id_init).ToString(CultureInfo.InvariantCulture) + ", ";
                // The custom type ids come from the import-to-inventory map, while the land type
                // id is stored as read.
                cmdText += LandType.LandTypeImportIds[Convert.ToInt32(lt_id_init)][Convert.ToInt32(clt_id_init)] + ", ";
                cmdText += LandType.LandTypeImportIds[4][Convert.ToInt32(clt_id_final)] + ", ";
                cmdText += areaRich + ", " + areaPoor + ", ";
                cmdText += documentation + ")";

                cmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmd);

                // After the insert, DataInitialized finds the current inventory's row, so this
                // only adds blank rows for the other inventory years that lack the pair.
                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(Convert.ToInt32(lt_id_init)).GetCustomLandType(LandType.LandTypeImportIds[Convert.ToInt32(lt_id_init)][Convert.ToInt32(clt_id_init)]), Managers.MngLandType.GetItem(4).GetCustomLandType(LandType.LandTypeImportIds[4][Convert.ToInt32(clt_id_final)]));
            }
        }

        /// <summary>
        /// Clears one inventory and IPCC code ahead of an import; the country filter uses
        /// LandTypeImportCountryCode rather than ShrItems.Country.Code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "DELETE FROM worksheet_3B4_1 WHERE ";
            cmdText += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            cmdText += "inventory_id = " + inventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }


        /// <summary>
        /// Only acts on aggregates whose IpccCode96 is "5D". For each code in the list it sums
        /// GetPeatSoilEmissions with every filter set to -1, multiplies the sum by 44/12 and adds
        /// it to em_co2. For example, a sum of 0.3 adds 1.1.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            if (ipccAggList.IpccCode96 == "5D")
            {
                double ch4Total = 0;

                foreach (string ipccCode in ipccAggList.IpccCodeList)
                {
                    ch4Total += GetPeatSoilEmissions(year, ipccCode, -1, -1, -1);
                }

                // em_co2 must already hold a double, because unboxing DBNull here throws.
                row["em_co2"] = (double)row["em_co2"] + (ch4Total * (44.0 / 12.0));
            }
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }


        /// <summary>
        /// Reports whether any row exists for the key made of inventory, country, IPCC code,
        /// initial land type, initial custom type and final custom type. gas_id is not part of the
        /// key, so one row covers every gas.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // Compose select
            cmdText = "SELECT COUNT(*) FROM worksheet_3B4_1 WHERE ";
            cmdText += "inventory_id = " + inventoryId.ToString() + " AND ";
            cmdText += "country_code = '" + countryCode.Replace("'", "''") + "' AND ";
            cmdText += "ipcc_code = '" + ipccCode.Replace("'", "''") + "' AND ";
            cmdText += "land_type_id_initial = " + cltI.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            cmdText += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            cmdText += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = cmdText;
            // The cast expects the provider to return COUNT(*) as an Int32; any other boxed type
            // throws InvalidCastException.
            return ((int)CmdExecutor.executeScalar(cmd) != 0);
        }

        /// <summary>
        /// Makes sure every existing inventory has a row for the pair. Each missing one gets a
        /// blank row with gas_id 1, NULL areas and documentation, and empty a_nk and e_nk, so
        /// repeated calls add nothing.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // Each entry's Key is used as the inventory id both in the existence check and in the
            // insert.
            foreach (KeyValuePair<int, short> item in Inventory.GetExistingInventoryYears())
            {
                // If doesn't exist register for year, gas, ipccCode and clts
                if (!DataInitialized(countryCode, item.Key, ipccCode, cltI, cltF))
                {
                    // Insert blank register
                    cmdText = "INSERT INTO worksheet_3B4_1 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
                    cmdText += "area_rich, area_poor, documentation, a_nk, e_nk) VALUES (";
                    cmdText += item.Key + ", '";
                    cmdText += countryCode.Replace("'", "''") + "', '";
                    cmdText += ipccCode.Replace("'", "''") + "', ";
                    cmdText += "1, ";
                    cmdText += cltI.LandTypeCommonData.LandType.Id.ToString() + ", ";
                    cmdText += cltI.Id.ToString() + ", ";
                    cmdText += cltF.Id.ToString() + ", ";
                    cmdText += "NULL, NULL, NULL, '', '')";

                    cmd.CommandText = cmdText;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Deletes every row for the current country and IPCC code whose final custom type id
        /// matches, across all inventories and all initial types.
        /// </summary>
        public void DeleteInvalidRecords(ICustomLandType cltF)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // Delete invalid registers
            cmdText = "DELETE FROM worksheet_3B4_1 WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            cmdText += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deletes every row for the current country and IPCC code with this initial land type and
        /// custom type, across all inventories and all final types.
        /// </summary>
        public void DeleteInvalidRecords(LandType ltInitial, ICustomLandType cltI)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // Delete invalid registers
            cmdText = "DELETE FROM worksheet_3B4_1 WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            cmdText += "land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
            cmdText += "clt_id_init = " + cltI.Id.ToString();

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        #region Properties

        /// <summary>
        /// Caption shared by both custom land type identifiers; it is fetched through getText on
        /// each read and not cached.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get
            {
                return getText(666);
            }
        }

        /// <summary>
        /// Caption for the area_rich timeseries parameter, built from a getText lookup with " (ha)"
        /// appended.
        /// </summary>
        private string AreaRich
        {
            get
            {
                return string.Format("{0} (ha)", getText(783));
            }
        }

        /// <summary>
        /// Combines two getText lookups with a space between them.
        /// </summary>
        private string EmissionFactorRich
        {
            get
            {
                return string.Format("{0} {1}", getText(784), getText(708));
            }
        }

        private string AreaPoor
        {
            get
            {
                return string.Format("{0} (ha)", getText(785));
            }
        }

        private string EmissionFactorPoor
        {
            get
            {
                return string.Format("{0} {1}", getText(786), getText(708));
            }
        }

        private string InitLandUse
        {
            get
            {
                return this.getText(664);
            }
        }

        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The values bind to the ? placeholders in order: the inventory id, then the current
            // country code and IPCC category from ShrItems. Rows of other countries or categories
            // in the same inventory stay in place.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B4_1 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
