/*
 * Keeps the flooded-land conversion rows of the worksheet_3B4_6 table in step with the land types,
 * and computes CO2 from their biomass stock change. FillWorksheetData first inserts or deletes
 * rows so that only valid transitions to managed flooded-land custom types remain. It then loads
 * those rows, with area joined from afolu_annual_area and stock values taken from the current
 * custom land type defaults. ComputeEmissions repeats the transition lookup per inventory year,
 * and AddEmissions adds the result into a report row. XML export writes each row's fields in a
 * fixed order, and SaveXmlRecord reads them back in that same order, remapping imported custom ids
 * before inserting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
	internal class ws3B4_6 : AWorksheetExt, IDataResetable
    {
        /// <summary>
        /// Only forwards the names to AWorksheetExt; the worksheet keeps no state of its own beyond
        /// what the base class holds.
        /// </summary>
        public ws3B4_6(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
        { }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // Nothing to implement
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Nothing to implement
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Nothing to implement
        }

        /// <summary>
        /// Clones every row of the source inventory into the target inventory with one INSERT ...
        /// SELECT. The target id is written into the SELECT list as a literal, and record_id is
        /// left out of the column list. Only the stored fields are copied (identifiers,
        /// documentation and notation keys), because area and stocks are never stored in this
        /// table.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;

            qry = "INSERT INTO worksheet_3B4_6 (inventory_id, country_code, ipcc_code, gas_id, ";
            qry += "land_type_id_initial, clt_id_init, clt_id_final, ";
            qry += "documentation, a_nk, e_nk) ";
            qry += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, gas_id, ";
            qry += "land_type_id_initial, clt_id_init, clt_id_final, ";
            qry += "documentation, a_nk, e_nk ";
            qry += "FROM worksheet_3B4_6 WHERE ";
            qry += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = qry;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch each time, so columns and row-identifier
        /// parameters from an earlier call are not kept. FillWorksheetData and ModifyRow address
        /// cells by these column names, so a renamed column must be renamed in both places as well.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;
            // The row identifier is replaced on every call, and its parameters are added below in
            // the same order as the identifying columns: initial land type, initial custom type,
            // final custom type.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            // Clear the parameters
            Parameters.Clear();

            column = new DataColumn(
                "record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Its SQL expression resolves land_type_id_initial to cl_land_type.type_name through a
            // correlated subquery on the grid's own table name.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "ilt", this.InitLandUse, "land_type_id_initial")
            { Expression = "(SELECT type_name FROM cl_land_type WHERE ID = " + ipccDataTable.TableName + ".land_type_id_initial)" });

            column = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Unlike the final-type expression, this lookup joins qCustomLandTypes on both the
            // land type id and the custom id, because custom ids are matched here together with
            // their land type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name "
                    + "FROM qCustomLandTypes clt "
                    + "WHERE clt.lt_id = " + ipccDataTable.TableName + ".land_type_id_initial "
                    + "AND clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
            });

            // The final land type is the same for every row. It is filled only through
            // DefaultValue, and FillWorksheetData never sets it.
            column = new DataColumn("LandTypeFinal", Type.GetType("System.String"));
            column.ReadOnly = true;
            column.DefaultValue = "Flooded land";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // The name lookup reads custom_wetland_type by clt_id_final alone, since final custom
            // types all belong to the one land type whose custom types are wetland types.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name "
                    + "FROM custom_wetland_type clt "
                    + "WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            column = new DataColumn("area", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // The default of 0 applies only until FillWorksheetData overwrites it with the final
            // custom type's DefaultBiomassStockAfter.
            column = new DataColumn("stocks_after_conv", Type.GetType("System.Double"));
            column.DefaultValue = 0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("stocks_before_conv", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("carbon_fraction", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Both notation-key columns default to an empty string rather than NULL, which matches
            // the '' that InitializeData inserts.
            column = new DataColumn("a_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Works in two phases. The first synchronises the table: for each land type other than id
        /// 4, each managed initial custom type is paired with each managed custom type of the
        /// category's final land type. The pair's rows are deleted when the final type is not
        /// flooded land or when the transition is not valid; otherwise the pair is ensured in every
        /// inventory. The second phase reads back the current inventory's rows and builds the grid.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = "";

            ipccDataTable.Clear();
            try
            {
                
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                foreach (LandType lt in Managers.MngLandType.GetItems())
                {
                    // Land type 4 is left out as an initial type, so no land-type-4-to-land-type-4
                    // pairs are created or deleted by this loop.
                    if (lt.Id != 4)
                    {
                        foreach (ICustomLandType clt in lt.ListCustomLandType)
                        {
                            if (clt.LandTypeCommonData.Managed)
                            {
                                foreach (ICustomLandType cltf in ltFinal.ListCustomLandType)
                                {
                                    if (cltf.LandTypeCommonData.Managed)
                                    {
                                        // The cast assumes every custom type of the final land
                                        // type is a CustomLandTypeWetland. Non-flooded wetland
                                        // types lose any rows they had, which is how a type that
                                        // changes away from flooded land drops out of this
                                        // worksheet.
                                        if((cltf as CustomLandTypeWetland).CustomWetlandType != CustomLandTypeWetland.WetlandType.FloodedLand)
                                        {
                                            LandTypeCommonData.DeleteTransition("worksheet_3B4_6", clt, cltf);
                                        }
                                        else
                                        {
                                            if (!LandTypeCommonData.IsTransissionValid(clt, cltf))
                                            {
                                                LandTypeCommonData.DeleteTransition("worksheet_3B4_6", clt, cltf);
                                            }
                                            else
                                            {
                                                // InitializeData inserts the transition into every
                                                // existing inventory year, not just the current one.
                                                // This keeps all years with the same set of rows.
                                                this.InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, clt, cltf);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                qry = "SELECT a.record_id, a.land_type_id_initial, a.clt_id_init, a.clt_id_final, ";
                qry += "a.documentation, a.a_nk, a.e_nk, ";
                qry += "b.area_change AS area ";
                // The LEFT JOIN keeps a worksheet row even when no area record matches, in which
                // case area is NULL in the grid. Matching uses both the land type and the custom
                // type on each side of the transition.
                qry += "FROM (worksheet_3B4_6 a LEFT JOIN afolu_annual_area b ON (";
                qry += "b.inventory_id = a.inventory_id AND ";
                qry += "b.country_code = a.country_code AND ";
                qry += "b.land_type_id_initial = a.land_type_id_initial AND ";
                qry += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                qry += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                qry += "b.land_type_custom_id_final = a.clt_id_final AND ";
                qry += "b.country_code = a.country_code)) ";
                // The INNER JOIN on custom_wetland_type with wetland_type 'F' filters out rows
                // whose final custom type is missing or of another wetland type, even if the first
                // phase did not delete them.
                qry += "INNER JOIN custom_wetland_type c ON (";
                qry += "c.country_code = a.country_code AND ";
                qry += "a.clt_id_final = c.ID) ";
                qry += "WHERE ";
                qry += "c.wetland_type = 'F' AND ";
                qry += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                qry += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                qry += "a.country_code = '" + ShrItems.Country.Code + "' ";
                // The ordering groups rows by initial land type, then by initial and final custom
                // type, so the grid shows them in a stable order.
                qry += "ORDER BY a.land_type_id_initial, a.clt_id_init, a.clt_id_final";
                cmd.CommandText = qry;

                CmdExecutor.executeReader(cmd, (rd) =>
                {
                    // The ids are cast directly with (int), so the provider must return these
                    // columns as Int32. The final custom type is looked up on ltFinal, not on land
                    // type 4 as in ComputeEmissions.
                    LandType lt = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]);
                    ICustomLandType clti = lt.GetCustomLandType((int)rd["clt_id_init"]);
                    CustomLandTypeWetland cltf = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;

                    // A row whose stored custom id no longer resolves to a custom type, or whose
                    // final type is not a wetland type, is silently left out of the grid.
                    if (clti == null || cltf == null)
                        return;

                    DataRow dr = ipccDataTable.NewRow();
                    dr["record_id"] = rd["record_id"];
                    dr["LandTypeInit"] = lt;
                    dr["CustomLandTypeInit"] = clti;
                    dr["CustomLandTypeFinal"] = cltf;
                    dr["area"] = rd["area"];
                    // The stock and carbon-fraction cells are taken from the current custom land
                    // type defaults on each fill, not from stored values. For that reason
                    // ModifyRow never writes them back.
                    dr["stocks_after_conv"] = cltf.DefaultBiomassStockAfter;
                    dr["stocks_before_conv"] = LandTypeCommonData.GetBiomassStock(clti, cltf);
                    dr["carbon_fraction"] = cltf.DefaultCarbonFractionDryMatter;
                    dr["documentation"] = rd["documentation"];
                    dr["a_nk"] = rd["a_nk"];
                    dr["e_nk"] = rd["e_nk"];
                    ipccDataTable.Rows.Add(dr);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected override void AddRow(DataRow row)
        {
            // Do nothing: AFOLU worksheets only get activity changes on initialization
        }

        /// <summary>
        /// Persists only documentation and the two notation keys, matched by record_id. All other
        /// cells are either identifiers or values that are derived on each load. Single quotes in
        /// the notation keys are doubled so that the literal stays valid SQL.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string qry = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            qry = "UPDATE worksheet_3B4_6 SET ";
            qry += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            qry += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            qry += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
            qry += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = qry;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
            // Do nothing: AFOLU worksheets only get activity changes on initialization
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Nothing to do
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // Nothing to do
        }

        #region AWorksheetExt implementation
        /// <summary>
        /// An empty ipccCode96 turns off both subcategory filters in the private overload, so every
        /// flooded-land transition for the year is counted.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }
        #endregion

        /// <summary>
        /// For each IPCC code, selects the rows of the inventory with the given year whose gas
        /// matches and whose final custom type is a wetland type 'F'. For each such row it computes
        /// area × (stock after − stock before) × carbon fraction × −44/12. The results are summed
        /// through Emission's addition operator. When no row contributes, actEmission stays null
        /// and a zero emission in Gg is returned instead.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = "";
            try
            {
                Emission actEmission = null;

                foreach (string ipccCode in ipccCodeList)
                {
                    qry = "SELECT a.inventory_id, a.land_type_id_initial, a.clt_id_init, a.clt_id_final, ";
                    qry += "a.e_nk, c.em_unit_id ";
                    // The ipcc_gas_ass join supplies em_unit_id and restricts the rows to gases
                    // that table assigns to this worksheet. The inventory join lets the year,
                    // rather than an id, select the inventory.
                    qry += "FROM (((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                    qry += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
                    qry += " INNER JOIN custom_wetland_type d ON (";
                    qry += "d.wetland_type = 'F' AND ";
                    qry += "d.country_code = a.country_code AND ";
                    qry += "a.clt_id_final = d.ID)) ";

                    qry += "WHERE ";
                    qry += "c.worksheet = '" + this.WorksheetName + "' AND ";
                    qry += "b.[year] = " + inventoryYear.ToString() + " AND ";
                    qry += "a.ipcc_code = '" + ipccCode + "' AND ";
                    qry += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                    qry += "a.gas_id = " + gasId.ToString();

                    cmd.CommandText = qry;
                    CmdExecutor.executeReader(cmd, (rd) =>
                    {
                        LandType lt = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]);
                        ICustomLandType clti = lt.GetCustomLandType((int)rd["clt_id_init"]);
                        CustomLandTypeWetland cltf = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;

                        if (clti == null || cltf == null )
                            return;

                        // With ipccCode96 "5E", transitions starting from the land types
                        // abbreviated FL or GL are skipped. With "5B", transitions from every
                        // other land type are skipped. For example, a GL-to-flooded row counts
                        // under "5B" but not under "5E", and with "" it counts under both.
                        if ((clti.LandTypeCommonData.LandType.Abbr == "FL" || clti.LandTypeCommonData.LandType.Abbr == "GL"))
                        {
                            if(ipccCode96 == "5E")
                                return;
                        }
                        else if (ipccCode96 == "5B")
                            return;

                        // Worked example: area 100, stock after 0, stock before 50, fraction 0.47
                        // gives 100 × (0 − 50) × 0.47 = −2350 of carbon. Multiplying by −44/12,
                        // the CO2-to-carbon mass ratio, turns this into +8616.67. A loss of stock
                        // is therefore a positive emission.
                        double value = this.GetArea((int)rd["inventory_id"], clti.LandTypeCommonData.LandType.Id, clti.Id, cltf.Id) * ((cltf.DefaultBiomassStockAfter - LandTypeCommonData.GetBiomassStock(clti, cltf)) * cltf.DefaultCarbonFractionDryMatter) * -(44.0 / 12.0);
                        actEmission += new Emission(gasId, value, Convert.ToInt32(rd["em_unit_id"]), (string)rd["e_nk"]);
                    });

                }

                return (actEmission != null) ? actEmission : new Emission(gasId, 0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sums area_change over all matching area rows, so duplicate rows for one transition add
        /// together. SUM returns NULL when nothing matches, which is why the DBNull check gives 0
        /// in that case. The cast requires the provider to return the sum as a double.
        /// </summary>
        private double GetArea(int inventoryId, int landTypeInitId, int landTypeCustomIdInit, int landTypeCustomIdFinal)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;
            double area = 0;

            qry = "SELECT SUM(area_change) as area FROM afolu_annual_area WHERE ";
            qry += "inventory_id = " + inventoryId.ToString() + " AND ";
            qry += "country_code = '" + ShrItems.Country.Code + "' AND ";
            qry += "land_type_id_initial = " + landTypeInitId.ToString() + " AND ";
            qry += "land_type_id_final = 4 AND ";
            qry += "land_type_custom_id_initial = " + landTypeCustomIdInit.ToString() + " AND ";
            qry += "land_type_custom_id_final = " + landTypeCustomIdFinal.ToString();

            cmd.CommandText = qry;
            object value = CmdExecutor.executeScalar(cmd);
            if (value != null && value != DBNull.Value)
            {
                area = (double)value;
            }

            return area;
        }

        /// <summary>
        /// Groups the year's area rows that end in land type 4 by transition and returns one
        /// activity in ha per qualifying group. A transition qualifies only when its final custom
        /// type is flooded land. A transition that starts in land type 4 must also start from a
        /// non-flooded custom type, so flooded land staying flooded is left out.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;
            List<Activity> actList = new List<Activity>();

            qry = "SELECT land_type_id_initial, land_type_custom_id_initial, land_type_custom_id_final, SUM(area_change) as area FROM afolu_annual_area WHERE ";
            // The inventory id is looked up from the year here, while ComputeEmissions joins on
            // inventory.year instead. Both select the inventory by its year.
            qry += "inventory_id = " + Inventory.GetIdByYear(inventoryYear) + " AND ";
            qry += "country_code = '" + ShrItems.Country.Code + "' AND ";
            qry += "land_type_id_final = 4 ";
            qry += "GROUP BY land_type_id_initial, land_type_custom_id_initial, land_type_custom_id_final";

            cmd.CommandText = qry;

            CustomLandTypeWetland clt = null;
            CmdExecutor.executeReader(cmd, (rd) =>
            {
                // The initial custom id can only be read as a wetland type when the initial land
                // type is 4. Other initial land types skip this check and go straight to the
                // final-type test.
                if ((int)rd["land_type_id_initial"] == 4)
                {
                    clt = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["land_type_custom_id_initial"]) as CustomLandTypeWetland;

                    if (clt == null || clt.CustomWetlandType == CustomLandTypeWetland.WetlandType.FloodedLand)
                        return;
                }

                clt = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["land_type_custom_id_final"]) as CustomLandTypeWetland;

                if (clt == null || clt.CustomWetlandType != CustomLandTypeWetland.WetlandType.FloodedLand)
                    return;

                // Convert2DoubleOrDefault turns a NULL or unconvertible sum into 0 ha, so the
                // group still adds an activity, with zero area.
                actList.Add(new Activity(Utilities.Convert2DoubleOrDefault(rd["area"], 0d), "ha"));
            });

            return actList;
        }
        
        /// <summary>
        /// Reads the activity-data limits stored under the worksheet key 'worksheet_3B4_1' for the
        /// given inventory and category. If no row matches, adLimits keeps its previous values. If
        /// several rows match, the last one read wins. The direct (double) casts fail on NULL
        /// limits.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;

            qry = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            qry += "country_code = '" + ShrItems.Country.Code + "' AND ";
            qry += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            qry += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            qry += "worksheet = 'worksheet_3B4_1'";

            cmd.CommandText = qry;
            CmdExecutor.executeReader(cmd, (data) =>
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties, for emission-factor limits, with the gas id added to
        /// the key.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;

            qry = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            qry += "country_code = '" + ShrItems.Country.Code + "' AND ";
            qry += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            qry += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            qry += "worksheet = 'worksheet_3B4_1' AND ";
            qry += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = qry;
            CmdExecutor.executeReader(cmd, (data) =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Updates the row first, and inserts only when the UPDATE touched no rows. This gives at
        /// most one row per key through this path. Both statements use the current inventory's id
        /// rather than param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;

            qry = "UPDATE uncertainty_ad_ext SET ";
            qry += "ad_u_lower = " + adLimits.LowerLimit.ToCultureInvariantString() + ", ";
            qry += "ad_u_upper = " + adLimits.UpperLimit.ToCultureInvariantString() + " ";
            qry += "WHERE ";
            qry += "country_code = '" + ShrItems.Country.Code + "' AND ";
            qry += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            qry += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            qry += "worksheet = 'worksheet_3B4_1'";

            cmd.CommandText = qry;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                qry = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                qry += "'" + ShrItems.Country.Code + "', ";
                qry += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                qry += "'" + param.IpccCategory.IpccCode + "', ";
                qry += "'worksheet_3B4_1', ";
                qry += adLimits.LowerLimit.ToCultureInvariantString() + ", ";
                qry += adLimits.UpperLimit.ToCultureInvariantString() + ")";

                cmd.CommandText = qry;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id included in both the
        /// key and the inserted values.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;

            qry = "UPDATE uncertainty_ef_ext SET ";
            qry += "ef_u_lower = " + efLimits.LowerLimit.ToCultureInvariantString() + ", ";
            qry += "ef_u_upper = " + efLimits.UpperLimit.ToCultureInvariantString() + " ";
            qry += "WHERE ";
            qry += "country_code = '" + ShrItems.Country.Code + "' AND ";
            qry += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            qry += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            qry += "worksheet = 'worksheet_3B4_1' AND ";
            qry += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = qry;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                qry = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                qry += "'" + ShrItems.Country.Code + "', ";
                qry += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                qry += "'" + param.IpccCategory.IpccCode + "', ";
                qry += "'worksheet_3B4_1', ";
                qry += param.Gas.Id.ToString() + ", ";
                qry += efLimits.LowerLimit.ToCultureInvariantString() + ", ";
                qry += efLimits.UpperLimit.ToCultureInvariantString() + ")";

                cmd.CommandText = qry;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        #region Persistence

        /// <summary>
        /// Appends one record element per stored row, each wrapping a worksheet3B46 element. The
        /// child elements are written in a fixed order (countryCode, ipccCode, gasId, ltIdInit,
        /// cltIdInit, cltIdFinal, adNotationKey, emNotationKey, documentation), and SaveXmlRecord
        /// reads them back in that order. Country and IPCC code come from the current session and
        /// the argument, not from the row.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            XmlElement xmlRecordElement, xmlWorksheetElement, xmlDataElement;

            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string cltQry = "SELECT gas_id, land_type_id_initial, clt_id_init, clt_id_final, documentation, a_nk, e_nk ";

            cltQry += "FROM worksheet_3B4_6 WHERE ";
            cltQry += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cltQry += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cltQry += "ipcc_code = '" + ipccCode + "'";


            cmd.CommandText = cltQry;
            CmdExecutor.executeReader(cmd, (rd) =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B46");

                // Country code
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // IPCC code
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // Gas id
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // Land type initial id
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltIdInit");
                xmlDataElement.InnerText = rd["land_type_id_initial"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // Land type custom initial id
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // Land type custom final id
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // A notation key
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // Emission notation key
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);


                // Documentation
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    // A NULL documentation is written as an empty element with nil="true" in the
                    // XML Schema instance namespace, so on import it can be told apart from an
                    // empty string.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWorksheetElement);

                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one record with ReadToFollowing, which only moves forward, so the fields must
        /// appear in the order FillXmlWorksheetData writes them. Records whose IPCC code is not in
        /// ipccList are dropped before handleIpccCode is called. A record is inserted only when
        /// both its initial and final custom ids have an entry in LandType.LandTypeImportIds. The
        /// stored ids are the mapped values, not the ones in the file.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            // Read the country code
            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();

            // Read the IPCC code
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode))
                return;

            handleIpccCode(ipccCode);

            // Read the id of the gas
            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();

            // Read the id of the initial land type of each transition of the record
            xmlRecord.ReadToFollowing("ltIdInit");
            string initVegId = xmlRecord.ReadString();

            // Read the id of the initial custom land type of each transition of the record
            xmlRecord.ReadToFollowing("cltIdInit");
            string initVegCustId = xmlRecord.ReadString();

            // Read the id of the final custom land type of each transition of the record
            xmlRecord.ReadToFollowing("cltIdFinal");
            string finalVegCustId = xmlRecord.ReadString();

            // Read the a notation key of each transition of the record
            xmlRecord.ReadToFollowing("adNotationKey");
            // The notation keys become quoted SQL literals with single quotes doubled, ready to be
            // put into the INSERT as they are.
            string aNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Read the emission notation key of each transition of the record
            xmlRecord.ReadToFollowing("emNotationKey");
            string eNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Read the documentation of each transition of the record
            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            // A documentation element marked xsi:nil is stored as SQL NULL. Any other element,
            // including an empty one, is stored as a quoted string.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Convert.ToInt32 throws on a non-numeric id, so by the time initVegId is written into
            // the SQL as a raw string it is known to parse as an integer.
            if (LandType.LandTypeImportIds[Convert.ToInt32(initVegId)].ContainsKey(Convert.ToInt32(initVegCustId)) && LandType.LandTypeImportIds[4].
                ContainsKey(Convert.ToInt32(finalVegCustId)))
            {
                string qry = "";

                qry = "INSERT INTO worksheet_3B4_6 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
                qry += "a_nk, e_nk, documentation) VALUES (";
                qry += "" + ShrItems.CurrentInventory.InventoryId + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode + "', ";
                qry += Convert.ToInt32(gasId).ToString() + ", ";
                qry += initVegId + ", ";
                qry += LandType.LandTypeImportIds[Convert.ToInt32(initVegId)][Convert.ToInt32(initVegCustId)] + ", ";
                qry += LandType.LandTypeImportIds[4][Convert.ToInt32(finalVegCustId)] + ", ";
                qry += aNotationKey + ", " + eNotationKey + ", ";
                qry += documentation + ")";

                cmd.CommandText = qry;

                CmdExecutor.executeNonQuery(cmd);

                // Imports rows only into the current inventory. InitializeData then adds the same
                // transition, with empty notation keys, to every other inventory year that lacks
                // it.
                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(Convert.ToInt32(initVegId)).GetCustomLandType(LandType.LandTypeImportIds[Convert.ToInt32(initVegId)][Convert.ToInt32(initVegCustId)]),
                                                       Managers.MngLandType.GetItem(4).GetCustomLandType(LandType.LandTypeImportIds[4][Convert.ToInt32(finalVegCustId)]));
            }
        }

        /// <summary>
        /// Deletes by LandType.LandTypeImportCountryCode rather than by the session's country code,
        /// together with the given inventory id and IPCC code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;

            qry = "DELETE FROM worksheet_3B4_6 WHERE ";
            qry += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            qry += "inventory_id = " + inventoryId.ToString() + " AND ";
            qry += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = qry;
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds the worksheet's gas-1 emission, converted to Gg, onto the existing em_co2
            // value. Passing IpccCode96 applies the 5E/5B split. The (double) cast requires em_co2
            // to already hold a number, not DBNull.
            row["em_co2"] = (double)row["em_co2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Checks whether any row already exists for the given inventory, country, category and
        /// transition. The transition is identified by initial land type, initial custom id and
        /// final custom id, and the final land type is not part of the check. InitializeData relies
        /// on this to avoid duplicate rows.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, 
            ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;

            qry = "SELECT COUNT(*) FROM worksheet_3B4_6 WHERE ";
            qry += "inventory_id = " + inventoryId.ToString() + " AND ";
            qry += "country_code = '" + countryCode.Replace("'", "''") + "' AND ";
            qry += "ipcc_code = '" + ipccCode + "' AND ";
            qry += "land_type_id_initial = " + cltI.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            qry += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            qry += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = qry;
            // The (int) cast assumes COUNT(*) comes back from the provider as Int32.
            if ((int)CmdExecutor.executeScalar(cmd) == 0) return false;

            return true;
        }

        /// <summary>
        /// Walks every existing inventory and inserts a default row for the transition where
        /// DataInitialized finds none. A default row has gas id 1 (the gas AddEmissions adds into
        /// em_co2), NULL documentation and empty notation keys. Running it twice for the same
        /// transition adds nothing the second time.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string qry = string.Empty;

            foreach (KeyValuePair<int, short> inv in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, inv.Key, ipccCode, cltI, cltF))
                {
                    qry = "INSERT INTO worksheet_3B4_6 (inventory_id, country_code, ipcc_code, gas_id, ";
                    qry += "land_type_id_initial, clt_id_init, clt_id_final, ";
                    qry += "documentation, a_nk, e_nk) VALUES (";
                    qry += inv.Key + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode + "', 1, ";
                    qry += cltI.LandTypeCommonData.LandType.Id.ToString() + ", " + cltI.Id.ToString() + ", " +
                        cltF.Id.ToString() + ", ";
                    qry += "NULL, '', '')";

                    cmd.CommandText = qry;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        #region UI Strings

        /// <summary>
        /// Used as the display label of both custom land type identifier parameters built in
        /// InitializeIpccDataTable.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get
            {
                return this.getText((int)UIItem.Subcategories_for_reporting_year);
            }
        }

        private string StocksAfterConv
        {
            get
            {
                // Joins the localized label and its unit text with a single space, for example
                // "Stocks after conversion" and "(t/ha)" give "Stocks after conversion (t/ha)".
                return String.Format("{0} {1}", this.getText((int)UIItem.Stocks_after_conversion), this.getText((int)UIItem.Stocks_after_conversion_unit));
            }
        }

        private string StocksBeforeConv
        {
            get
            {
                return String.Format("{0} {1}", this.getText((int)UIItem.Stocks_before_conversion), this.getText((int)UIItem.Stocks_after_conversion_unit));
            }
        }

        private string CarbonFraction
        {
            get
            {
                return String.Format("{0} {1}", this.getText((int)UIItem.Carbon_fraction), this.getText((int)UIItem.Carbon_fraction_units));
            }
        }

        #region Initial land-use
        /// <summary>
        /// Used as the display label of the initial land type identifier parameter.
        /// </summary>
        private string InitLandUse
        {
            get
            {
                return this.getText((int)UIItem.Initial_land_use);
            }
        }

        #endregion
        #endregion

		/// <summary>
		/// Deletes the rows of the inventory; the next fill creates the valid transitions again.
		/// </summary>
		public void ResetData(Inventory inventory)
		{
			// The three values are given in the same order as the ? placeholders: inventory id,
			// then the session's country code, then the current IPCC category code.
			CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
				"DELETE FROM worksheet_3B4_6 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
				inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
		}
    }
}
