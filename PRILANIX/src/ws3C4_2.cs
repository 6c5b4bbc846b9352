/*
 * Keeps one row per managed organic-soil custom land type in worksheet_3C4_2 and turns each row's
 * emission factor into an emission by multiplying it by an area summed from one of five land-use
 * worksheets. FillWorksheetData first seeds placeholder rows through InitializeData for every
 * qualifying custom land type and every existing inventory. It then loads the rows for the current
 * inventory, category and country into the grid that InitializeIpccDataTable defines, and
 * ModifyRow writes the edited factor, documentation and notation keys back. Area is not kept in
 * these rows: getArea recomputes it for the grid, the activity list and ComputeEmissions. Rows
 * also move through XML export and import and inventory copies, and uncertainty limits are
 * upserted into separate tables.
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
    /// Queries read the selected country, category and current inventory from ShrItems when they
    /// run, so results depend on that shared selection at call time.
    /// </summary>
    internal class ws3C4_2 : AWorksheetExt
    {
        /// <summary>
        /// Both names go unchanged to the base class; WorksheetName is later used as a table name
        /// in GetActivityList and as the worksheet key matched against ipcc_gas_ass in
        /// ComputeEmissions.
        /// </summary>
        public ws3C4_2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {

        }

        /// <summary>
        /// The three initialization hooks do nothing for this worksheet; its rows are seeded by
        /// InitializeData when the worksheet is filled or a record is imported.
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
        /// Copies every row of the source inventory, across all countries and IPCC codes, into the
        /// target inventory with one INSERT ... SELECT that puts the target id in the select list.
        /// record_id is not in the column list, so the database assigns new ids, and area needs no
        /// copy because it is recomputed from the land-use worksheets.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO worksheet_3C4_2 (inventory_id, ipcc_code, gas_id, country_code, ";
            query += "land_type_id_final, land_type_custom_id, ";
            query += "ef_value, documentation, a_nk, e_nk) ";
            query += "SELECT " + targetInventory.InventoryId + ", ipcc_code, gas_id, country_code, ";
            query += "land_type_id_final, land_type_custom_id, ef_value, documentation, a_nk, e_nk ";
            query += "FROM worksheet_3C4_2 WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId;
            
            cmd.CommandText = query;

            CmdExecutor.executeNonQuery(cmd);

        }

        /// <summary>
        /// Builds the grid schema; the land type columns hold the land type objects themselves and
        /// are read-only, and the lt and clt identifier names are the ones OnNewRowIdentifierCell
        /// matches.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            // RowIdentifier is replaced on every call, so identifier parameters from an earlier
            // call do not pile up.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            Parameters.Clear();

            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            //COL: LandTypeFinal - type: LandType
            column = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The lt identifier maps to land_type_id_final with Expression set to an empty-string
            // literal; the cell text itself is supplied by OnNewRowIdentifierCell, which finds
            // this parameter by the name lt.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName,
                "lt",
                FinalLandUse,
                "land_type_id_final") { Expression = "''" });

            //COL: CustomLandType - type: CustomLandType
            column = new DataColumn("CustomLandType", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // clt maps to land_type_custom_id in the same way, but unlike lt it sets
            // AllowCellMerging to false.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName,
                "clt",
                SubcategoriesForReportingYear,
                "land_type_custom_id") { Expression = "''", AllowCellMerging = false });

            //COL: area - type: double
            column = new DataColumn("area", System.Type.GetType("System.Double"));
            // Area is read-only; it is filled from getArea when the grid loads, and ModifyRow
            // never writes it back.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            //COL: ef_value - type: double
            column = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // The factor parameter binds to the ef_value column, is labelled by EmissionFactor and
            // uses e_nk as its notation-key column.
            Parameters.Add(new TimeseriesParameter<double?, int>(column,
                EmissionFactor,
                ParameterType.EmissionFactor,
                "e_nk"));
            // Parameters[0] is the factor parameter because Parameters was cleared above and
            // nothing else has been added since; its parent is an a_nk parameter, which ties the
            // activity notation key to it. Adding another parameter before ef_value would shift
            // this index.
            Parameters[0].ParentParameter = new TimeseriesParameter<string, int>(column.Table.TableName, "a_nk", "", ParameterType.Other, "a_nk");

            //COL: documentation - type: string
            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            //COL: a_nk - type: string
            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // Notation keys default to an empty string rather than null, matching the '' values
            // that InitializeData inserts and the quoted strings that ModifyRow writes.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            //COL: e_nk - type: string
            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Seeding runs before the SELECT so that every qualifying custom land type shows up as a
        /// row even if nothing was ever entered for it.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            // SQL for getting all of the required table parts
            ipccDataTable.Clear();

            try
            {
                // For each land type, only custom types that are managed and have organic soil get
                // placeholder rows, and InitializeData adds one for each existing inventory that
                // lacks it.
                Managers.MngLandType.LoopAndExecute(delegate (LandType lt)
                {
                    //Never accept Wetlands...
                    if (lt.Id == (int)LandType.LandTypeValue.WL)
                    {
                        return;
                    }

                    foreach (ICustomLandType clt in lt.ListCustomLandType)
                    {
                        if (clt.LandTypeCommonData.Managed
                            && clt.LandTypeCommonData.SoilTypeId == (int)ICustomLandType.SoilType.Organic)
                        {
                            InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, clt);
                        }
                    }
                });

                // Loads only the rows of the current inventory, category and country; gas id is
                // not filtered here.
                query = "SELECT a.record_id, a.land_type_id_final, a.land_type_custom_id, ";
                query += "a.ef_value, a.documentation, a.a_nk, a.e_nk ";
                query += "FROM worksheet_3C4_2 a ";
                query += "WHERE ";
                query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "'";

                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = ipccDataTable.NewRow();

                    // The stored ids are resolved back to the shared land type objects, and the
                    // custom id is looked up inside its own final land type.
                    LandType finalLandType = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]);
                    ICustomLandType finalCustomLandType = finalLandType.GetCustomLandType((int)rd["land_type_custom_id"]);
                    row["record_id"] = rd["record_id"];
                    row["LandTypeFinal"] = finalLandType;
                    row["CustomLandType"] = finalCustomLandType;
                    // Area is taken from the current inventory's land-use worksheet, not from this
                    // table, so changes to areas there show up on the next fill.
                    row["area"] = getArea(ShrItems.Country.Code, ShrItems.CurrentInventory.InventoryId, finalCustomLandType);
                    row["ef_value"] = rd["ef_value"];
                    row["documentation"] = rd["documentation"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];

                    ipccDataTable.Rows.Add(row);
                    
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns one custom land type's area for one inventory by summing the land-use worksheet
        /// that matches its land type. FL, CL, GL, SL and OL each map to one table; any other
        /// abbreviation returns 0 without running a query. For example, two cropland rows with
        /// areas 12.5 and NULL whose clt_id_final equals clt.Id give 12.5.
        /// </summary>
        private double getArea(string countryCode, int inventoryId, ICustomLandType clt)
        {
            double area = 0;
            string tableName;

            switch (clt.LandTypeCommonData.LandType.Abbr)
            {
                case "FL":
                    tableName = "worksheet_3B1_5";
                    break;

                case "CL":
                    tableName = "worksheet_3B2_3";
                    break;

                case "GL":
                    tableName = "worksheet_3B3_2";
                    break;

                case "SL":
                    tableName = "worksheet_3B5_1";
                    break;

                case "OL":
                    tableName = "worksheet_3B6_3";
                    break;

                default:
                    return area;
            }
            DbCommand cmd = CmdFactory.getDbCommand();
            // IIF/ISNULL makes each NULL area count as 0; clt_id_final holds the custom land type
            // id, which is compared with clt.Id.
            string query = "SELECT SUM(IIF(ISNULL(area), 0, area)) as area FROM " + tableName + " WHERE ";
            query += "country_code = '" + countryCode + "' AND ";
            query += "inventory_id = " + inventoryId + " AND ";
            query += "clt_id_final = " + clt.Id;

            cmd.CommandText = query;
            Object result = CmdExecutor.executeScalar(cmd);
            // When no row matches, SUM yields NULL, which comes back as DBNull, so area stays 0.
            if (result != null && result != DBNull.Value)
            {
                area = Convert.ToDouble(result);
            }

            return area;
        }

        /// <summary>
        /// Does nothing here; rows of this table are inserted by InitializeData, SaveXmlRecord and
        /// the inventory copy.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Writes back the editable values of one grid row, located by record_id; land type, custom
        /// type and gas stay unchanged. documentation is passed with "NULL" as its fallback text.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "UPDATE worksheet_3C4_2 SET ";
            query += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            // Notation keys are placed between single quotes exactly as they appear in the row.
            query += "a_nk = '" + row["a_nk"] + "', ";
            query += "e_nk = '" + row["e_nk"] + "' ";
            query += "WHERE record_id = " + row["record_id"];

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// Defines four read-only display columns for the list of default factors shown next to the
        /// worksheet.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn column = null;

            column = new DataColumn("ef_abbr", System.Type.GetType("System.String"));
            column.Caption = "Type";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            column.Caption = "Emission Factor";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("uncertainty", System.Type.GetType("System.String"));
            column.Caption = "Uncertainty";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("remark", System.Type.GetType("System.String"));
            column.Caption = "Remark";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            try
            {
                efTable.Clear();

                query = "SELECT a.emission_factor_abbr, a.value, a.uncertainty, a.remark ";
                query += "FROM default_ef_3C4 a ";
                // Lists only defaults whose abbreviation starts with EF2, in table id order.
                query += "WHERE a.emission_factor_abbr LIKE 'EF2%' ";
                query += "ORDER BY a.id";

                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = efTable.NewRow();
                    row["ef_abbr"] = rd["emission_factor_abbr"];
                    row["ef_value"] = rd["value"];
                    row["uncertainty"] = rd["uncertainty"];
                    row["remark"] = rd["remark"];

                    efTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Computes the total with no subcategory filter: an empty ipccCode96 matches neither the
        /// 4/4D branch nor the 5/5E branch below.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, 
            /* Set */ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Sums emissions over the worksheet rows for the given year, each listed IPCC code, the
        /// selected country and the gas. Each row with a factor contributes area × factor × 44/28,
        /// which turns the N2O-N mass in the factor's unit into N2O mass. For example, 100 ha with
        /// a factor of 8 gives 100 × 8 × 44 / 28 ≈ 1257.14 in the unit given by em_unit_id.
        /// </summary>
        private Emission ComputeEmissions(
            short inventoryYear,
            /* Set */ArrayList ipccCodeList,
            short gasId,
            string ipccCode96)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            Emission totalEmission = null;
            try
            {
                foreach (string ipccCode in ipccCodeList)
                {
                    query = "SELECT a.inventory_id, a.land_type_id_final, a.land_type_custom_id, a.ef_value, ";
                    query += "c.em_unit_id, a.e_nk AS e_nk ";
                    // Joining inventory selects rows by year instead of by id, and joining
                    // ipcc_gas_ass supplies the emission unit for this worksheet and gas; rows
                    // with no matching association drop out of the join.
                    query += "FROM worksheet_3C4_2 a, inventory b, ipcc_gas_ass c ";
                    query += "WHERE ";
                    query += "a.inventory_id = b.inventory_id AND ";
                    query += "b.[year] = " + inventoryYear + " AND ";
                    query += "a.ipcc_code = c.ipcc_code AND ";
                    query += "c.gas_id = a.gas_id AND ";
                    query += "c.worksheet = '" + WorksheetName + "' AND ";
                    query += "a.ipcc_code = '" + ipccCode + "' AND ";
                    query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                    query += "a.gas_id = " + gasId;

                    cmd.CommandText = query;
                    CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                    {
                        // A row whose factor is still NULL, such as an untouched placeholder, adds
                        // nothing.
                        if (rd["ef_value"] == DBNull.Value)
                        {
                            return;
                        }

                        // Important to check correct subcategory.
                        ICustomLandType clt = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]).GetCustomLandType((int)rd["land_type_custom_id"]);
                        // With ipccCode96 of 4 or 4D, only cropland and grassland rows count; with
                        // 5 or 5E, only the other land types count; any other value keeps every
                        // row.
                        bool clOrGl = (clt.LandTypeCommonData.LandType.Abbr == "CL" || clt.LandTypeCommonData.LandType.Abbr == "GL");
                        //subcategories 4(D)
                        if (ipccCode96 == "4" || ipccCode96 == "4D")
                        {
                            if (!clOrGl) return;
                        }

                        //subcategories 5(E)
                        if (ipccCode96 == "5" || ipccCode96 == "5E")
                        {
                            if (clOrGl) return;
                        }
                        // The area uses the row's own inventory_id, which belongs to the requested
                        // year.
                        double emissions = getArea(ShrItems.Country.Code, (int)rd["inventory_id"], clt) * (double)rd["ef_value"] * (44.0 / 28.0);
                        // totalEmission starts as null and is built up through Emission's addition
                        // operator; each term carries the row's unit and its emission notation
                        // key.
                        totalEmission += new Emission(gasId, emissions, Convert.ToInt32(rd["em_unit_id"]), (string)rd["e_nk"]);
                    });
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            // If no row contributed, a zero emission in Gg is returned instead of null.
            return (totalEmission == null) ? new Emission(gasId, 0, "Gg") : totalEmission;
        }

        /// <summary>
        /// Returns one Activity per worksheet row for the year, category and country. The query
        /// returns 0 as the activity and NULL as the description, and the value is then replaced by
        /// the same area that getArea feeds into ComputeEmissions. WorksheetName is used both as
        /// the table name and as the worksheet key in ipcc_worksheet_ass.
        /// </summary>
        public override System.Collections.Generic.IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            List<Activity> actList = new List<Activity>();

            query = string.Format(@"SELECT NULL AS description, w.a_nk, 0 AS activity, 
                                           ipcc_ws_ass.activity_unit_id, w.inventory_id, w.land_type_id_final, w.land_type_custom_id
                                    FROM (({2} w
                                          INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
                                          INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                    WHERE i.year = {0} 
                                      AND w.ipcc_code = '{1}' 
                                      AND w.country_code = '{3}' 
                                      AND ipcc_ws_ass.worksheet = '{2}'", inventoryYear, ipccCode, WorksheetName, ShrItems.Country.Code);
                                      
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, data =>
            {
                Activity act      = new Activity(data);
                int      landId   = (int)data["land_type_id_final"];
                int      cLandId  = (int)data["land_type_custom_id"];
                LandType landType = Managers.MngLandType.GetItem(landId);
                ICustomLandType clndType = landType.GetCustomLandType(cLandId);

                //Use the getArea(...) method as this handles all land type check and query
                act.Value = getArea(ShrItems.Country.Code, (int)data["inventory_id"], clndType);
                
                actList.Add(act);
            });
                       
            return actList;
        }

        /// <summary>
        /// Reads activity-data limits for param's inventory and category under the fixed worksheet
        /// key worksheet_3C4_1. If no row matches, adLimits keeps its earlier values; if several
        /// match, the last one read wins. A NULL limit column makes the double cast throw.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3C4_1'";

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Works like FillAdUncertainties but for emission factor limits, with the gas id as an
        /// extra key.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;


            query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3C4_1' AND ";
            query += "gas_id = " + param.Gas.Id;

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Runs an UPDATE keyed by country, current inventory, category and worksheet_3C4_1 first,
        /// and an INSERT only when that update touched zero rows, so repeated saves keep one row
        /// per key. The inventory here comes from ShrItems, while the Fill methods take it from
        /// param.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Uppdate first
            query = "UPDATE uncertainty_ad_ext SET ";
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3C4_1'";

            cmd.CommandText = query;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                // insert
                query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3C4_1', ";
                query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Works the same way as SaveAdUncertainties, with the gas id added both to the UPDATE key
        /// and to the inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Uppdate first
            query = "UPDATE uncertainty_ef_ext SET ";
            query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3C4_1' AND ";
            query += "gas_id = " + param.Gas.Id;

            cmd.CommandText = query;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                // insert
                query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3C4_1', ";
                query += param.Gas.Id + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Exports each row of the current inventory and country for ipccCode as a record element
        /// that wraps a worksheet3C42 element. The children are appended in the order SaveXmlRecord
        /// reads them, which matters because its ReadToFollowing calls only move forward. Area is
        /// not exported.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query = "SELECT gas_id, land_type_id_final, land_type_custom_id, ef_value, a_nk, e_nk, documentation ";
            query += "FROM worksheet_3C4_2 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3C42");

                // Add base values
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltId");
                xmlDataElement.InnerText = rd["land_type_id_final"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltId");
                xmlDataElement.InnerText = rd["land_type_custom_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                if (rd["ef_value"] != DBNull.Value)
                {
                    // The factor is written with ToCultureInvariantString and read back with
                    // double.Parse using the invariant culture, so both sides use the same number
                    // format.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                }
                else
                {
                    // A NULL factor becomes an empty element with a nil attribute in the XML
                    // Schema instance namespace, which the import turns back into DBNull.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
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

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record in document order and inserts it into the current inventory. A
        /// record whose IPCC code is not in ipccList returns before anything else is read;
        /// otherwise handleIpccCode runs before the land type check, so it also fires for records
        /// that are skipped later. Country code and gas id are taken from the XML as they are.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList /*ArrayList: string*/, Action<string> handleIpccCode)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            else
            {
                handleIpccCode(ipccCode);
            }
            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("ltId");
            string landTypeId = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("cltId");
            string customLandTypeId = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("efValue");
            object efValue;
            // GetAttribute matches the qualified name xsi:nil, so a nil flag is recognised only
            // when the attribute carries the xsi prefix; otherwise the element text is parsed as a
            // number.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = DBNull.Value;
            }
            else
            {
                efValue = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
            }
            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("documentation");
            object documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = DBNull.Value;
            }
            else
            {
                documentation = xmlRecord.ReadString();
            }

            // A record is stored only when LandTypeImportIds holds both its land type id and its
            // custom land type id. The custom id is translated to its local id while the land type
            // id is kept, and unmapped records are dropped without notice. For example, ltId 2
            // with cltId 7 mapped to 15 is stored with land_type_custom_id 15.
            if (LandType.LandTypeImportIds.ContainsKey(Convert.ToInt32(landTypeId))
                && LandType.LandTypeImportIds[Convert.ToInt32(landTypeId)].ContainsKey(Convert.ToInt32(customLandTypeId)))
            {
                query = "INSERT INTO worksheet_3C4_2 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_final, land_type_custom_id, ";
                query += "ef_value, a_nk, e_nk, ";
                query += "documentation) VALUES (";
                query += "@inventory_id, @country_code, @ipcc_code, @gas_id, @land_type_id_final, @land_type_custom_id, ";
                query += "@ef_value, @a_nk, @e_nk, ";
                query += "@documentation)";

                cmd.CommandText = query;
                // Parameters are added in the same order as their placeholders in the SQL, which
                // matters for providers that bind parameters by position.
                AddParameter(cmd, "@inventory_id", ShrItems.CurrentInventory.InventoryId);
                AddParameter(cmd, "@country_code", countryCode);
                AddParameter(cmd, "@ipcc_code", ipccCode);
                AddParameter(cmd, "@gas_id", Convert.ToInt32(gasId));
                AddParameter(cmd, "@land_type_id_final", Convert.ToInt32(landTypeId));
                AddParameter(cmd, "@land_type_custom_id", LandType.LandTypeImportIds[Convert.ToInt32(landTypeId)][Convert.ToInt32(customLandTypeId)]);
                AddParameter(cmd, "@ef_value", efValue);
                AddParameter(cmd, "@a_nk", adNotationKey);
                AddParameter(cmd, "@e_nk", emNotationKey);
                AddParameter(cmd, "@documentation", documentation);
                CmdExecutor.executeNonQuery(cmd);

                // After the insert, InitializeData adds placeholder rows for the same custom land
                // type to every other existing inventory; the current inventory is skipped because
                // DataInitialized now finds the row just inserted.
                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(Convert.ToInt32(landTypeId)).GetCustomLandType(LandType.LandTypeImportIds[Convert.ToInt32(landTypeId)][Convert.ToInt32(customLandTypeId)]));
            }
        }

        /// <summary>
        /// Deletes the rows of one inventory and category whose country equals
        /// LandType.LandTypeImportCountryCode, not the country selected in ShrItems.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "DELETE FROM worksheet_3C4_2 WHERE ";
            query += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            query += "inventory_id = " + inventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds the total for gas id 3, the gas id InitializeData assigns, converted to Gg, to the
        /// row's running em_n2o value; IpccCode96 chooses the subcategory filter. em_n2o must
        /// already hold a double, since it is cast before the addition.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_n2o"] = (double)row["em_n2o"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 3, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #region Additional Worksheet Methods

        /// <summary>
        /// Returns true when at least one row exists for this inventory, country, category and land
        /// type pair; gas id is not part of the check, and the scalar is cast straight to int.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType clt)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT COUNT(*) FROM worksheet_3C4_2 WHERE ";
            query += "inventory_id = @inventory_id AND ";
            query += "country_code = @country_code AND ";
            query += "ipcc_code = @ipcc_code AND ";
            query += "land_type_id_final = @land_type_id_final AND ";
            query += "land_type_custom_id = @land_type_custom_id";

            cmd.CommandText = query;
            AddParameter(cmd, "@inventory_id", inventoryId);
            AddParameter(cmd, "@country_code", countryCode);
            AddParameter(cmd, "@ipcc_code", ipccCode);
            AddParameter(cmd, "@land_type_id_final", clt.LandTypeCommonData.LandType.Id);
            AddParameter(cmd, "@land_type_custom_id", clt.Id);
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Makes sure each existing inventory has a placeholder row for the custom land type, with
        /// gas id 3, NULL factor and documentation, and empty notation keys. The keys of
        /// GetExistingInventoryYears are used as inventory ids. Existing rows are never changed, so
        /// repeated calls add nothing once every inventory has its row.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType clt)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            foreach (KeyValuePair<int, short> kp in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, kp.Key, ipccCode, clt))
                {
                    query = "INSERT INTO worksheet_3C4_2 (inventory_id, ipcc_code, gas_id, country_code, ";
                    query += "land_type_id_final, land_type_custom_id, ";
                    query += "ef_value, documentation, a_nk, e_nk) VALUES (";
                    query += "@inventory_id, @ipcc_code, 3, ";
                    query += "@country_code, ";
                    query += "@land_type_id_final, ";
                    query += "@land_type_custom_id, NULL, NULL, '', '')";

                    cmd.CommandText = query;
                    // The same command is reused in every iteration; clearing its parameters stops
                    // each INSERT from carrying the previous iteration's values in front of its
                    // own.
                    cmd.Parameters.Clear();
                    AddParameter(cmd, "@inventory_id", kp.Key);
                    AddParameter(cmd, "@ipcc_code", ipccCode);
                    AddParameter(cmd, "@country_code", countryCode);
                    AddParameter(cmd, "@land_type_id_final", clt.LandTypeCommonData.LandType.Id);
                    AddParameter(cmd, "@land_type_custom_id", clt.Id);
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Null values become DBNull.Value, which is how a missing factor or missing documentation
        /// read from the XML is stored as SQL NULL.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Sets the display text of identifier cells from the record's stored ids: lt cells get the
        /// land type's Type and clt cells get the custom land type's CustomName. Cells of any other
        /// parameter are left unchanged.
        /// </summary>
        protected override void OnNewRowIdentifierCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            //Timeseries parameter specific tasks
            if (tsCell.Parameter.DbColumnName == "lt")
            {
                tsCell.Value = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]).Type;
            }
            if (tsCell.Parameter.DbColumnName == "clt")
            {
                tsCell.Value = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]).GetCustomLandType((int)rd["land_type_custom_id"]).LandTypeCommonData.CustomName;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Column captions come from getText; the factor caption adds its unit, which is why
        /// ComputeEmissions multiplies by 44/28.
        /// </summary>
        private string FinalLandUse { get { return getText(665); } }
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        private string EmissionFactor { get { return (getText(850) + " (kg N2O-N/(ha * yr))"); } }
        #endregion

    }

}
