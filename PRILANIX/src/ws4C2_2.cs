/*
 * Keeps a waste worksheet for IPCC code 4.C.2 in two tables joined by record_id.
 * worksheet_4C2_base holds one row per waste composition type and component with its amount.
 * worksheet_4C2 holds one child row per gas with fractions, a factor and notation keys. The grid,
 * the time series view, XML import and export, inventory copy and clearing read or write this
 * parent–child pair. Before amounts are read, updateMSWTotal rewrites one row's amount from
 * population data or from summed component amounts, as the stored CO2 calculation type decides.
 * ComputeEmissions turns the rows into CO2, CH4 and N2O emissions, and OnNewTimeseriesCell locks
 * the cells that calculation type leaves unused.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Xml;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    internal class ws4C2_2 : AWorksheetExt
    {
        /// <summary>
        /// Sentinel -1 used as the column default for calc_type_id in the grid table and for
        /// waste_component_id in the fraction tables. A row filled without that value keeps -1
        /// instead of DBNull.
        /// </summary>
        private int DEFAULT_VALUE = -1;
        /// <summary>
        /// IPCC code that scopes initialization, inventory copy, the row updated by updateMSWTotal
        /// and the emission queries. The grid, activity and XML methods take the code from ShrItems
        /// or from a parameter instead.
        /// </summary>
        private const string IPCC_CODE_4C_2 = "4.C.2";

        public ws4C2_2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Does nothing. The rows this worksheet needs are created per country by the overload
        /// below that also takes a Country.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            //empty
        }

        /// <summary>
        /// Counts the base rows of the inventory and country across all ipcc codes. Any count above
        /// zero returns true, so a base table with rows counts as initialized even if its child
        /// rows or calculation types are absent.
        /// </summary>
        public override bool InventoryDataInitialized(Inventory inventory, Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT COUNT(*) FROM worksheet_4C2_base WHERE ";
            query += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + country.Code + "'";

            cmd.CommandText = query;
            // The scalar is cast straight to int, so COUNT(*) must come back as a 32-bit integer;
            // zero means the country has no base rows for this inventory yet.
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Creates the empty worksheet for one inventory and country in three inserts whose order
        /// matters. The base rows come first, because the second insert reads their generated
        /// record_id values. The child rows follow, then the default calculation type for each gas.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            //insert all worksheet_4C2_base
            query = string.Format(@"INSERT INTO worksheet_4C2_base (inventory_id, ipcc_code, country_code, waste_composition_type_id, waste_component_id, amount, a_nk)
                                      SELECT {0}, ic_ass.ipcc_code, '{1}', wct.id as waste_composition_type_id, c.id as component_id, NULL, '' 
                                      FROM ipcc_waste_component_ass ic_ass,
                                         wcl_msw_components c,
                                         wcl_waste_composition_type wct
                                      WHERE ic_ass.waste_component_id = c.id
                                        AND c.waste_composition_type_id = wct.id
                                        AND ic_ass.worksheet = '{2}'
                                      ORDER BY wct.id, c.id", inventory.InventoryId, country.Code, WorksheetName);
            // The SELECT yields one base row for each component that ipcc_waste_component_ass
            // links to this worksheet, with its composition type from wcl_msw_components, a NULL
            // amount and an empty notation key; three linked components give three base rows. The
            // ipcc_code comes from the association row, not from IPCC_CODE_4C_2.
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            //insert worksheet_4C2 from worksheet_4C2_base
            query = string.Format(@"INSERT INTO worksheet_4C2 (record_id, gas_id, dm_content, dm_c_fraction, fossil_c_fraction, factor, e_nk, documentation)
                                      SELECT wb.record_id, ig_ass.gas_id, NULL, NULL, NULL, NULL, '', NULL
                                      FROM (worksheet_4C2_base wb INNER JOIN ipcc_gas_ass ig_ass ON wb.ipcc_code = ig_ass.ipcc_code)
                                      WHERE inventory_id = {0}
                                        AND wb.ipcc_code = '{1}'
                                        AND wb.country_code = '{2}'
                                        AND ig_ass.worksheet =  '{3}'
                                      ORDER BY wb.record_id, ig_ass.gas_id", inventory.InventoryId, IPCC_CODE_4C_2, country.Code, WorksheetName);
            // Joins every base row of this inventory, country and 4.C.2 with each gas that
            // ipcc_gas_ass assigns to the worksheet, so N base rows and G gases give N×G child
            // rows with NULL values. Base rows stored under another ipcc code by the first insert
            // get no children here.
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // init selected_calculation_type table ('Dry Matter Weight') 4.C.2
            query = string.Format(@"INSERT INTO selected_calculation_type(inventory_id, country_code, ipcc_code, worksheet, gas_id, calculation_type_id) 
                                      SELECT {0}, '{1}', '{2}', '{3}', gas_id, {4}
                                      FROM ipcc_gas_ass
                                      WHERE ipcc_code = '{2}'
                                        AND worksheet = '{3}'"
                                , inventory.InventoryId, country.Code, IPCC_CODE_4C_2, WorksheetName, (int)CalculationTypeForWaste.DryMatterWeight);
            // Stores the dry matter weight calculation type for each gas of 4.C.2.
            // ComputeEmissions later reads back the entry for its gas through
            // getStoredCalculationType; updateMSWTotal, getAmountDryWeightList and
            // OnNewTimeseriesCell read the CO2 entry.
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Does nothing. Activity data limits are written on demand by SaveAdUncertainties, which
        /// inserts a row when its update changes none.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            //empty
        }

        /// <summary>
        /// Does nothing. Emission factor limits are written on demand by SaveEfUncertainties, which
        /// inserts a row per gas when its update changes none.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            //empty
        }

        /// <summary>
        /// Copies the 4.C.2 worksheet of sourceInventory to targetInventory one row at a time,
        /// because each copied base row gets a new record_id that its child rows must point to. The
        /// SELECT filters only on inventory and ipcc code, so rows of every country are copied with
        /// their own country_code.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            DbCommand cmdInner = CmdFactory.getDbCommand();
            string query = string.Empty;
            string cmdInnerText = string.Empty;

            // Refreshes the source inventory's total row before it is read, so the copy carries a
            // summary amount that matches the source components.
            updateMSWTotal(IPCC_CODE_4C_2, sourceInventory.InventoryId);

            //copy worksheet_4C2_base data
            query = string.Format(@"SELECT record_id, {0} AS inventory_id, wb.ipcc_code, wb.country_code, 
                                      wb.waste_composition_type_id, wb.waste_component_id, wb.amount, wb.a_nk,
                                      wb.composition_type_custom, wb.component_custom
                                      FROM worksheet_4C2_base wb
                                      WHERE wb.inventory_id = {1}
                                        AND wb.ipcc_code = '{2}'", targetInventory.InventoryId, sourceInventory.InventoryId, IPCC_CODE_4C_2);

            // Shared with the reader callback below: the source record_id of the row being copied
            // and the identity value generated for its copy.
            object recIdCurInventory = null;
            object recIdPrevInventory = null;
            cmd.CommandText = query;
            // For each source base row, three statements run on cmdInner while the outer reader is
            // still open: insert the copy, read its new identity, then clone the source's child
            // rows under that identity.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // Without a source id there is no way to find the child rows to clone, so the
                // whole copy stops with an exception.
                if (data["record_id"] == DBNull.Value) throw new ArgumentNullException("Error during copy inventory for ipcc category " + IPCC_CODE_4C_2);

                recIdPrevInventory = Convert.ToInt32(data["record_id"]);

                // The target inventory id arrives through the SELECT's {0} AS inventory_id column,
                // so data["inventory_id"] already holds the target. Amount and texts go through
                // the Utilities formatters, with the literal NULL given as the fallback for the
                // two custom-name columns.
                cmdInnerText = string.Format(@"INSERT INTO worksheet_4C2_base (inventory_id, ipcc_code, country_code, 
                                               waste_composition_type_id, waste_component_id, amount, a_nk,
                                               composition_type_custom, component_custom) 
                                               VALUES ({0}, '{1}', '{2}', {3}, {4}, {5}, {6}, {7}, {8})",
                                               data["inventory_id"], data["ipcc_code"], data["country_code"], data["waste_composition_type_id"], data["waste_component_id"],
                                               Utilities.FormatNumberToQueryValue(data["amount"]), Utilities.FormatStringToQueryValue(data["a_nk"], @""), 
                                               Utilities.FormatStringToQueryValue(data["composition_type_custom"], @"NULL"), 
                                               Utilities.FormatStringToQueryValue(data["component_custom"], @"NULL"));

                cmdInner.CommandText = cmdInnerText;
                CmdExecutor.executeNonQuery(cmdInner);

                // Reads the identity value generated by the insert just run; it becomes the
                // record_id of the copied child rows.
                cmdInnerText = "SELECT @@Identity FROM worksheet_4C2_base";
                cmdInner.CommandText = cmdInnerText;
                recIdCurInventory = CmdExecutor.executeScalar(cmdInner);

                // A null identity leaves the child rows without a parent, so the copy stops
                // instead of inserting orphans.
                if (recIdCurInventory == null) throw new ArgumentNullException("Error during copy inventory for ipcc category " + IPCC_CODE_4C_2);


                // Clones every gas row of the source record with all its values, changing only
                // record_id; a base row with three gases gets three child rows.
                cmdInnerText = string.Format(@"INSERT INTO worksheet_4C2 (record_id, gas_id, dm_content, dm_c_fraction, 
                                                                          fossil_c_fraction, factor, e_nk, documentation)
                                               SELECT {0}, gas_id, dm_content, dm_c_fraction, 
                                                      fossil_c_fraction, factor, e_nk, documentation
                                               FROM worksheet_4C2
                                               WHERE record_id = {1}", recIdCurInventory, recIdPrevInventory);

                cmdInner.CommandText = cmdInnerText;
                CmdExecutor.executeNonQuery(cmdInner);
            });

            //copy selected_calculation_type table ('Dry Matter Weight') 4.C.2
            query = string.Format(@"INSERT INTO selected_calculation_type (inventory_id, country_code, ipcc_code, worksheet, gas_id, calculation_type_id)
                                      SELECT {0}, country_code, ipcc_code, worksheet, gas_id, calculation_type_id
                                      FROM selected_calculation_type
                                      WHERE inventory_id = {1}
                                        AND ipcc_code = '{2}'
                                        AND worksheet = '{3}'",
                                            targetInventory.InventoryId, sourceInventory.InventoryId, IPCC_CODE_4C_2, WorksheetName);
            // Copies the stored calculation type of each gas for this worksheet to the target,
            // keeping country codes. The target inventory then computes emissions and totals with
            // the same calculation types as the source.
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid table schema and the time series parameter list from scratch.
        /// Parameters are indexed by position right after each Add, so the order here fixes the
        /// indexes: 0 amount, 1 dry matter content, 2 carbon fraction, 3 fossil carbon fraction,
        /// and 4 to 6 the CO2, CH4 and N2O factors.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;

            ipccDataTable.TableName = "worksheet_4C2_base";
            // Row identifiers come from worksheet_4C2_base, and the two custom-name columns are
            // added as extras. FillRowIdentifiersDataIndexer and FindDataRowByIdentifier read
            // those columns to label and match custom rows.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            RowIdentifier.Extras.Add("composition_type_custom");
            RowIdentifier.Extras.Add("component_custom");
            // Cleared here because the Adds below index Parameters from 0; leftover entries from
            // an earlier call would shift every index used in this method.
            Parameters.Clear();

            col = new DataColumn("record_id", Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("inventory_id", Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("ipcc_code", Type.GetType("System.String"));
            ipccDataTable.Columns.Add(col);

            // calc_type_id is filled only from wass_calc_type_waste_component in
            // FillWorksheetData. Rows without a mapping, and custom rows, keep the -1 default.
            col = new DataColumn("calc_type_id", Type.GetType("System.Int32"));
            col.DefaultValue = DEFAULT_VALUE;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("waste_composition_type_id", Type.GetType("System.Int32"));
            // A new grid row defaults to composition type and component id 1000. These are the ids
            // that FillWorksheetData's second query selects and ClearDatabaseTables deletes as
            // custom rows.
            col.DefaultValue = 1000;
            ipccDataTable.Columns.Add(col);
            // The identifier's Expression looks up the composition name by id inside SQL. The time
            // series then shows a name while it still keys rows by waste_composition_type_id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "wcomposition", LegendWasteCategory, col.ColumnName)
            {
                Expression = "(SELECT cl.composition_type FROM wcl_waste_composition_type cl WHERE cl.ID = " + ipccDataTable.TableName + ".waste_composition_type_id)"
            });

            // Holds the composition name, taken from the lookup table for standard rows or from
            // composition_type_custom for custom rows. With AllowDBNull false and no default,
            // adding a row without a name throws.
            col = new DataColumn("waste_composition_type", Type.GetType("System.String")); //#4071, #2228
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("waste_component_id", Type.GetType("System.Int32"));
            col.DefaultValue = 1000;
            ipccDataTable.Columns.Add(col);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "wcomponent", LegendTypeOfWaste, col.ColumnName)
            {
                Expression = "(SELECT cl.component FROM wcl_msw_components cl WHERE cl.ID = " + ipccDataTable.TableName + ".waste_component_id)"
            });

            col = new DataColumn("waste_component", Type.GetType("System.String")); //#4071, #2228
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("gas_id", Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("amount", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            // Amount is parameter 0 and the parent of all the others. Its notation key column is
            // a_nk, while every child parameter uses e_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendAmount, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("dm_content", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            // The child parameters name worksheet_4C2 as their table, so their values come from
            // the per-gas rows rather than from the base row.
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_4C2", col.ColumnName, LegendDMContent, ParameterType.Other, "e_nk"));
            // The gas_id key ties dry matter content to the CO2 child row. getAmountDryWeightList
            // and the CO2 emission query both read dm_content from that row.
            Parameters[1].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>(
                ipccDataTable.Columns["gas_id"].ColumnName, new PrimaryKeyDefinition<short>(ipccDataTable.Columns["gas_id"].ColumnName, (short)Gas.Gas_CO2)));
            // Linking to parameter 0 makes this per-gas value a child of the amount of the same
            // base row.
            Parameters[1].ParentParameter = Parameters[0];

            col = new DataColumn("dm_c_fraction", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_4C2", col.ColumnName, LegendCarbonFraction, ParameterType.Other, "e_nk"));
            Parameters[2].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>(
                ipccDataTable.Columns["gas_id"].ColumnName, new PrimaryKeyDefinition<short>(ipccDataTable.Columns["gas_id"].ColumnName, (short)Gas.Gas_CO2)));
            Parameters[2].ParentParameter = Parameters[0];

            col = new DataColumn("fossil_c_fraction", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_4C2", col.ColumnName, LegendFossilCarbonFraction, ParameterType.Other, "e_nk"));
            Parameters[3].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>(
                ipccDataTable.Columns["gas_id"].ColumnName, new PrimaryKeyDefinition<short>(ipccDataTable.Columns["gas_id"].ColumnName, (short)Gas.Gas_CO2)));
            Parameters[3].ParentParameter = Parameters[0];

            col = new DataColumn("factor", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_4C2", col.ColumnName, LegendOxidationFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[4].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>(
                ipccDataTable.Columns["gas_id"].ColumnName, new PrimaryKeyDefinition<short>(ipccDataTable.Columns["gas_id"].ColumnName, (short)Gas.Gas_CO2))); //#2642
            Parameters[4].ParentParameter = Parameters[0];

            // col still refers to the factor column, so parameters 4, 5 and 6 share the single
            // factor column and differ only by gas key. A CO2 child row's factor is the oxidation
            // factor, and a CH4 or N2O child row's factor is that gas's emission factor.
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_4C2", col.ColumnName, LegendCH4EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[5].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>(
                ipccDataTable.Columns["gas_id"].ColumnName, new PrimaryKeyDefinition<short>(ipccDataTable.Columns["gas_id"].ColumnName, (short)Gas.Gas_CH4)));
            Parameters[5].ParentParameter = Parameters[0];

            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_4C2", col.ColumnName, LegendN2OEmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[6].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>(
                ipccDataTable.Columns["gas_id"].ColumnName, new PrimaryKeyDefinition<short>(ipccDataTable.Columns["gas_id"].ColumnName, (short)Gas.Gas_N2O)));
            Parameters[6].ParentParameter = Parameters[0];

            col = new DataColumn("documentation", Type.GetType("System.String"));
            // documentation may stay NULL; worksheetData2DataRow copies it straight from the
            // database, where initialization stores NULL.
            col.AllowDBNull = true; //#2959
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("a_nk", Type.GetType("System.String"));
            // The empty-string default matches the '' that initialization and ClearDatabaseTables
            // store for a_nk and e_nk.
            col.DefaultValue = @"";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("e_nk", Type.GetType("System.String"));
            col.DefaultValue = @"";
            ipccDataTable.Columns.Add(col);
        }


        //task_2660 set total of waste category 
        private void updateMSWTotal(string ipccCode, short inventoryYear)
        {
            // Resolves a year to its inventory id and hands over to the id overload.
            // ComputeEmissions and GetActivityList pass a short year, which selects this overload.
            int inventoryId = Inventory.GetIdByYear(inventoryYear);
            updateMSWTotal(ipccCode, inventoryId);
        }

        //task_2660 set total of waste category 
        private void updateMSWTotal(string ipccCode, int inventoryId)
        {
            // The total depends on the CO2 calculation type stored for this worksheet. With none
            // stored, the method returns and the row's amount is left as it is.
            CalculationType calcType = Managers.MngExtendedCalcType.getStoredCalculationType(inventoryId, ipccCode, WorksheetName, (int)Gas.Gas_CO2);

            if (calcType == null)
                return;

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";
            double result = 0;

            // update activity 'total' accordingly
            if (calcType.Abbreviation == "AMW")
            {
                // With calculation type AMW, the total is the sum over worksheet_4C2_1 rows of
                // population × p_fract × msw_p × b_fract × day, with NULL columns counted as 0,
                // divided by 1,000,000 below. For example 1,000,000 × 0.5 × 0.4 × 1 × 365 gives
                // 73,000,000, stored as 73. A single NULL factor zeroes its whole row.
                query = string.Format(@"SELECT SUM (IIF(ISNULL(ws.population), 0, ws.population) *
                                                    IIF(ISNULL(ws.p_fract), 0, ws.p_fract) *
                                                    IIF(ISNULL(ws.msw_p), 0, ws.msw_p) *
                                                    IIF(ISNULL(ws.b_fract), 0, ws.b_fract) *  
                                                    IIF(ISNULL(ws.[day]), 0, ws.[day]))
                                        FROM worksheet_4C2_1 ws
                                        WHERE inventory_id = {0}
                                          AND ipcc_code = '{1}'
                                          AND country_code = '{2}'", inventoryId, ipccCode, ShrItems.Country.Code);

                cmd.CommandText = query;
                object tempCalculationTotal = CmdExecutor.executeScalar(cmd);

                // An empty or NULL sum returns before the UPDATE, so the amount stored earlier
                // stays in place instead of being set to 0.
                if (tempCalculationTotal != null && tempCalculationTotal != DBNull.Value)
                {
                    result = (Utilities.Convert2DoubleOrDefault(tempCalculationTotal, 0) / 1000000);
                }
                else
                    return;
            }
            else
            {
                // For any other calculation type, DMW included, the total is the plain sum of the
                // amounts of composition type 1 rows except component 17; amounts 10, 5 and NULL
                // give 15, since SUM skips NULL. The 0 below is the default passed for the
                // conversion.
                query = "SELECT SUM(ws.amount) FROM worksheet_4C2_base ws WHERE ";
                query += "ws.inventory_id = " + inventoryId + " AND ";
                query += "ws.ipcc_code = '" + ipccCode + "' AND ";
                query += "ws.country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "ws.waste_composition_type_id = 1 AND ";
                query += "ws.waste_component_id <> 17";

                cmd.CommandText = query;
                object tempCalculationTotal = CmdExecutor.executeScalar(cmd);

                result = Utilities.Convert2DoubleOrDefault(tempCalculationTotal, 0);
            }

            // Writes the result into the composition type 1 row whose component is
            // WasteComponent_DryMatterWeight, for IPCC_CODE_4C_2 and the country currently held in
            // ShrItems, whatever ipccCode was used to compute it.
            query = string.Format(@"UPDATE worksheet_4C2_base SET amount = {5}
                                        WHERE inventory_id = {0}
                                          AND ipcc_code = '{1}'
                                          AND country_code = '{2}'
                                          AND waste_composition_type_id = {3}
                                          AND waste_component_id = {4}"
                                         , inventoryId
                                         , IPCC_CODE_4C_2
                                         , ShrItems.Country.Code
                                         , 1
                                         , (int)WasteComponent.WasteComponent_DryMatterWeight
                                         , Utilities.FormatNumberToQueryValue(result));
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Fill the worksheet data table.
        /// </summary>
        /// <param name="ipccDataTable">The data table to be filled.</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // Refreshes the total row, computes dry weight sums, then loads the grid for the
            // current inventory, category, country and gas. The refresh runs before the SELECT so
            // the grid shows the new total.
            DbCommand cmd = CmdFactory.getDbCommand();

            string query = ""; ;

            ipccDataTable.Clear();

            try
            {
                updateMSWTotal(ShrItems.IpccCategory.IpccCode, ShrItems.CurrentInventory.InventoryId);

                // The dry weight sums per composition key are read once here. They replace the
                // amount shown on N2O rows below.
                IDictionary<int, double> amountDryWeightList = getAmountDryWeightList(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode);

                //#2228 #4071 added extra fields as string for back compatibility
                query = string.Format(@"SELECT wb.record_id, wb.inventory_id, wb.ipcc_code, wb.country_code, 
                                                wb.waste_composition_type_id, wct.composition_type, 
                                                wb.waste_component_id, c.component, wb.amount, wb.a_nk, 
                                                w.gas_id, w.dm_content, w.dm_c_fraction, w.fossil_c_fraction, w.factor, 
                                                w.e_nk, w.documentation, ctwc.calc_type_id
                                        FROM ((((worksheet_4C2_base wb INNER JOIN worksheet_4C2 w ON w.record_id = wb.record_id)
                                                INNER JOIN wcl_waste_composition_type wct ON wb.waste_composition_type_id = wct.id)
                                                INNER JOIN wcl_msw_components c ON wb.waste_component_id = c.id)
                                                LEFT OUTER JOIN wass_calc_type_waste_component ctwc ON ctwc.waste_component_id = wb.waste_component_id)
                                        WHERE wb.inventory_id = {0} 
                                            AND wb.ipcc_code = '{1}'
                                            AND wb.country_code = '{2}'
                                            AND w.gas_id = {3}
                                        UNION SELECT wb2.record_id, wb2.inventory_id, wb2.ipcc_code, wb2.country_code, 
                                                wb2.waste_composition_type_id, wb2.composition_type_custom as composition_type, 
                                                wb2.waste_component_id, wb2.component_custom as component, wb2.amount, wb2.a_nk, 
                                                w2.gas_id, w2.dm_content, w2.dm_c_fraction, w2.fossil_c_fraction, w2.factor, 
                                                w2.e_nk, w2.documentation, NULL as calc_type_id
                                        FROM (worksheet_4C2_base wb2 INNER JOIN worksheet_4C2 w2 ON w2.record_id = wb2.record_id)
                                        WHERE wb2.inventory_id = {0} 
                                            AND wb2.ipcc_code = '{1}'
                                            AND wb2.country_code = '{2}'
                                            AND wb2.waste_composition_type_id = 1000
                                            AND wb2.waste_component_id = 1000
                                            AND w2.gas_id = {3}",
                                                               ShrItems.CurrentInventory.InventoryId.ToString(), ShrItems.IpccCategory.IpccCode, ShrItems.Country.Code, ShrItems.Gas.Id.ToString());
                // The first SELECT returns standard rows with their lookup names and optional
                // calc_type_id. The second returns rows with type and component 1000 under their
                // custom names and a NULL calc_type_id. Both are limited to the current gas, so
                // the grid shows only that gas's child values.
                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = ipccDataTable.NewRow();
                    worksheetData2DataRow(rd, row);

                    // The key is built as in getAmountDryWeightList. Standard rows use the type id
                    // itself, since int.GetHashCode returns the value, and custom rows use the
                    // hash of "composition_component". Type 2 gives key 2, and custom names "Ash"
                    // and "Slag" give the hash of "Ash_Slag".
                    int compType = (int)rd["waste_composition_type_id"];
                    string compTypeCustom = Utilities.Convert2StringOrDefault(rd["composition_type"], string.Empty);
                    string compCustom = Utilities.Convert2StringOrDefault (rd["component"], string.Empty);
                    int internHashKey = (compType != CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID ? compType.GetHashCode() : string.Format("{0}_{1}", compTypeCustom, compCustom).GetHashCode());

                    // On N2O rows the stored amount is replaced by the summed amount × dry matter
                    // content of the CO2 rows with the same key, the value that ComputeEmissions
                    // multiplies by the N2O factor. A key with no sum keeps the database amount.
                    if (((short)rd["gas_id"] == (short)Gas.Gas_N2O) && (amountDryWeightList.ContainsKey(internHashKey)))
                    {
                        row["amount"] = amountDryWeightList[internHashKey];
                    }

                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception e) { throw e; }
        }

        /// <summary>
        /// Fill as respective columns from IDataRecord into DataRow
        /// </summary>
        /// <param name="data">The necessary IDataRecord</param>
        /// <param name="row">The DataRow for storing</param>
        private void worksheetData2DataRow(IDataRecord data, DataRow row)
        {
            // Copies each column by name. The reader must supply composition_type and component,
            // which both SELECTs in FillWorksheetData alias to these names. A NULL calc_type_id is
            // skipped, so the column keeps its -1 default.
            row["record_id"] = data["record_id"];
            row["inventory_id"] = data["inventory_id"];
            row["ipcc_code"] = data["ipcc_code"];
            row["gas_id"] = data["gas_id"];
            if (data["calc_type_id"] != DBNull.Value) row["calc_type_id"] = data["calc_type_id"];
            row["waste_composition_type_id"] = data["waste_composition_type_id"];
            row["waste_composition_type"] = data["composition_type"];
            row["waste_component_id"] = data["waste_component_id"];
            row["waste_component"] = data["component"];
            row["amount"] = data["amount"];
            row["dm_content"] = data["dm_content"];
            row["dm_c_fraction"] = data["dm_c_fraction"];
            row["fossil_c_fraction"] = data["fossil_c_fraction"];
            row["factor"] = data["factor"];
            row["a_nk"] = data["a_nk"];
            row["e_nk"] = data["e_nk"];
            row["documentation"] = data["documentation"];
        }

        /// <summary>
        /// Sums amount × dm_content of the CO2 child rows per composition key for one inventory and
        /// the current country, with no filter on ipcc code. Standard rows are keyed by composition
        /// type id, so all components of one type share a sum; custom rows are keyed by their name
        /// pair. Type 2 rows with amounts 10 and 4 and dm_content 0.5 give key 2 → 7.
        /// </summary>
        private IDictionary<int, double> getAmountDryWeightList(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            //select mass of waste generated
            query = "SELECT wb.waste_composition_type_id, wb.waste_component_id, ";
            query += "wb.composition_type_custom, wb.component_custom, ";
            query += "(wb.amount * ws.dm_content) as amountDw ";
            query += "FROM worksheet_4C2_base wb, worksheet_4C2 ws WHERE ";
            query += "ws.record_id = wb.record_id AND ";
            query += "ws.gas_id = 1 AND "; //CO2
            query += "wb.inventory_id = " + inventoryId.ToString() + " AND ";
            query += "wb.country_code = '" + ShrItems.Country.Code + "'";

            cmd.CommandText = query;

            IDictionary<int, double> dict = new Dictionary<int, double>();

            // The CO2 calculation type decides which type 1 rows count below. With none stored,
            // every row is summed.
            CalculationType ct = Managers.MngExtendedCalcType.getStoredCalculationType(inventoryId, ipccCode, WorksheetName, (int)Gas.Gas_CO2); // get calculation type by id

            CmdExecutor.executeReader(cmd, delegate (IDataRecord rd)
            {
                // A NULL product, which a NULL amount or a NULL dm_content yields, is converted
                // with 0 passed as the default.
                double amountDw = Utilities.Convert2DoubleOrDefault(rd["amountDw"], 0);

                // setting Mass of solid waste disposed (Gg) == 0 for the DMW calc type. if used AMW calc type its value will be stored
                if (ct != null && ct.Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_DMW &&
                   (int)rd["waste_composition_type_id"] == 1 && (int)rd["waste_component_id"] == (int)WasteComponent.WasteComponent_DryMatterWeight)
                    return; // skip

                // setting Mass of solid waste disposed (Gg) == 0 for the AMW calc type. if used DMW calc type its value will be stored
                if (ct != null && ct.Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_AMW &&
                   (int)rd["waste_composition_type_id"] == 1 && (int)rd["waste_component_id"] != (int)WasteComponent.WasteComponent_DryMatterWeight)
                    return; // skip

                // Reached by every row the calculation type does not exclude. DMW drops the type 1
                // WasteComponent_DryMatterWeight row, AMW keeps only that row of type 1, and rows
                // of other types always pass.
                int compType= (int)rd["waste_composition_type_id"];
                string compTypeCustom = Utilities.Convert2StringOrDefault(rd["composition_type_custom"], string.Empty);
                string compCustom = Utilities.Convert2StringOrDefault(rd["component_custom"], string.Empty);
                int internHashKey = (compType != CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID ? compType.GetHashCode() : string.Format("{0}_{1}", compTypeCustom, compCustom).GetHashCode());

                // The first row of a key adds the key and later rows add to its value, so the
                // dictionary ends with one total per key.
                if (!dict.ContainsKey(internHashKey))
                {
                    dict.Add(internHashKey, amountDw);
                }
                else
                {
                    dict[internHashKey] += amountDw;
                }

            });

            return dict;
        }

        /// <summary>
        /// Add a row to the worksheet data table.
        /// </summary>
        /// <param name="row">The new record to be added into the storage.</param>
        protected override void AddRow(DataRow row)
        {
            // Inserts the base row for the current inventory, category and country, reads its
            // identity, and creates a child row for every gas of the worksheet. It then calls
            // ModifyRow to store the entered values. The child rows must exist first, because
            // ModifyRow only updates them.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = string.Format(@"INSERT INTO worksheet_4C2_base (inventory_id, ipcc_code, country_code, 
                                      waste_composition_type_id, waste_component_id, amount, a_nk,
                                      composition_type_custom, component_custom) 
                                      VALUES ({0}, '{1}', '{2}', {3}, {4}, {5}, {6}, {7}, {8})"
                                       , ShrItems.CurrentInventory.InventoryId.ToString(), ShrItems.IpccCategory.IpccCode, ShrItems.Country.Code
                                       , Utilities.FormatNumberToQueryValue(row["waste_composition_type_id"])
                                       , Utilities.FormatNumberToQueryValue(row["waste_component_id"])
                                       , Utilities.FormatNumberToQueryValue(row["amount"])
                                       , Utilities.FormatStringToQueryValue(row["a_nk"], @"''")
                                       , Utilities.FormatStringToQueryValue(row["waste_composition_type"], null), Utilities.FormatStringToQueryValue(row["waste_component"], @"NULL"));
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = "SELECT @@IDENTITY";
            cmd.CommandText = query;

            // Reads the record_id of the base row just inserted. The DataRow receives it so that
            // ModifyRow can address the new rows.
            int recordId = (int)CmdExecutor.executeScalar(cmd);
            row["record_id"] = recordId;
            row["inventory_id"] = ShrItems.CurrentInventory.InventoryId;
            row["ipcc_code"] = ShrItems.IpccCategory.IpccCode;
            // The row takes the currently selected gas, so ModifyRow writes the child values of
            // that gas only; the other gas rows keep their NULL values.
            row["gas_id"] = ShrItems.Gas.Id;

            // Creates one child row for each gas that ipcc_gas_ass links to this record's ipcc
            // code and worksheet, with all values NULL and e_nk empty.
            query = string.Format(@"INSERT INTO worksheet_4C2 (record_id, gas_id, dm_content, dm_c_fraction, fossil_c_fraction, factor, e_nk, documentation)
                                      SELECT wb.record_id, ig_ass.gas_id, NULL, NULL, NULL, NULL, '', NULL
                                      FROM (worksheet_4C2_base wb INNER JOIN ipcc_gas_ass ig_ass ON wb.ipcc_code = ig_ass.ipcc_code)
                                      WHERE wb.record_id = {0}
                                        AND ig_ass.worksheet =  '{1}'
                                      ORDER BY ig_ass.gas_id", recordId, WorksheetName);
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            ModifyRow(row);
        }

        /// <summary>
        /// Modify a row into the worksheet data table.
        /// </summary>
        /// <param name="row">The corresponding changed row to be modified into the storage.</param>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // A missing or non-numeric composition type is converted with 0 as the default before
            // the custom check.
            int compType = Utilities.Convert2Int32OrDefault(row["waste_composition_type_id"], 0);

            query = "UPDATE worksheet_4C2_base SET ";
            // Custom names are written only for custom rows. Standard rows take their names from
            // the lookup tables, so an edited name on such a row is not stored.
            if (compType == CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID) //#4071
            {
                query += "composition_type_custom = " + Utilities.FormatStringToQueryValue(row["waste_composition_type"], @"''") + ", ";
                query += "component_custom = " + Utilities.FormatStringToQueryValue(row["waste_component"], @"''") + ", ";
            }
            query += "amount = " + Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
            // Single quotes are doubled before quoting, so N'A is stored through the SQL literal
            // 'N''A'.
            query += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "' ";
            query += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // The total is refreshed right after the new amount is stored, so a changed component
            // amount shows in the summary row before the child values are written.
            updateMSWTotal(ShrItems.IpccCategory.IpccCode, ShrItems.CurrentInventory.InventoryId);

            // Only the child row with this record and the row's gas_id is updated; the other gases
            // of the same record keep their values.
            query = "UPDATE worksheet_4C2 SET ";
            query += "dm_content = " + Utilities.FormatNumberToQueryValue(row["dm_content"]) + ", ";
            query += "dm_c_fraction = " + Utilities.FormatNumberToQueryValue(row["dm_c_fraction"]) + ", ";
            query += "fossil_c_fraction = " + Utilities.FormatNumberToQueryValue(row["fossil_c_fraction"]) + ", ";
            query += "factor = " + Utilities.FormatNumberToQueryValue(row["factor"]) + ", ";
            query += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "', ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], @"NULL") + " ";
            query += "WHERE record_id = " + row["record_id"].ToString() + " AND ";
            query += " gas_id = " + row["gas_id"].ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Delete a row to the worksheet data table.
        /// </summary>
        /// <param name="row">The row to be deleted from the storage.</param>
        protected override void DeleteRow(DataRow row)
        {
            // A deleted DataRow only exposes its Original version, and reading the current version
            // throws. Both the type and the record_id are therefore read from Original.
            int compType = Utilities.Convert2Int32OrDefault(row["waste_composition_type_id", DataRowVersion.Original], 0);;

            //only for customized items
            if (compType != CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID) return;

            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // Removes the base row first, then its child rows. Standard rows return earlier and
            // stay in the database.
            query = "DELETE FROM worksheet_4C2_base WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = "DELETE FROM worksheet_4C2 WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initialize a fraction data table.
        /// </summary>
        /// <param name="table">The data table to be initialized.</param>
        public void InitializeFractionTable(DataTable table)
        {
            // Schema shared by the three fraction tables filled below. waste_component_id defaults
            // to -1, so default rows without a component keep -1 instead of DBNull.
            table.Clear();
            table.Columns.Clear();
            DataColumn col = null;

            col = new DataColumn("gas_id", Type.GetType("System.Int32"));
            table.Columns.Add(col);

            col = new DataColumn("waste_composition_type_id", Type.GetType("System.Int32"));
            table.Columns.Add(col);

            col = new DataColumn("waste_component_id", Type.GetType("System.Int32"));
            col.DefaultValue = DEFAULT_VALUE;
            table.Columns.Add(col);

            col = new DataColumn("value", Type.GetType("System.Double"));
            table.Columns.Add(col);

            col = new DataColumn("range", Type.GetType("System.String"));
            table.Columns.Add(col);

            col = new DataColumn("remark", Type.GetType("System.String"));
            table.Columns.Add(col);
        }

        /// <summary>
        /// Fill the dry matter content data table.
        /// </summary>
        /// <param name="table">The data table to be filled.</param>
        public void fillDryMatterContentTable(DataTable table)
        {
            // Lists the default dry matter contents and appends one computed row for composition
            // type 1, component 17: the regional weighted average of the component defaults. Rows
            // are appended; the table is not cleared first.
            DbCommand cmd = CmdFactory.getDbCommand();

            string query = "";
            DataRow row;
            double value;

            query = string.Format(@"SELECT gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark
                                    FROM default_4C_dry_matter_content");
            row = null;

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                row = table.NewRow();
                row["gas_id"] = data["gas_id"];
                row["waste_composition_type_id"] = data["waste_composition_type_id"];
                if (data["waste_component_id"] != DBNull.Value) row["waste_component_id"] = data["waste_component_id"];
                row["value"] = data["value"];
                // Dry matter rows get an empty range even though range_from and range_to are
                // selected, while the carbon tables label theirs through range2label.
                row["range"] = string.Empty;
                row["remark"] = data["remark"];
                table.Rows.Add(row);
            });

            // wf is a component's average share, in percent, across the subregions of the
            // country's region, divided by 100. Each component's default dry matter value is
            // weighted by it.
            query = "SELECT a.component_id, AVG(a.default_value) / 100 as wf, b.[value] ";
            query += "FROM wcl_msw_composition a, default_4C_dry_matter_content b, wass_region_subregion c ";
            query += "WHERE ";
            query += "a.subregion_id = c.ID AND ";
            query += "a.component_id = b.waste_component_id AND ";
            query += "b.waste_composition_type_id = 1 AND ";
            query += "c.region_id = " + ShrItems.Country.Region.Id.ToString() + " ";
            query += "GROUP BY a.component_id, b.[value]";

            cmd.CommandText = query;
            value = 0;
            // Rows with a NULL share or value are skipped, so they add nothing and the other
            // weights are not rescaled. Shares 0.3 and 0.7 with values 0.9 and 0.4 give 0.27 +
            // 0.28 = 0.55.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                if (rd["wf"] != DBNull.Value && rd["value"] != DBNull.Value)
                {
                    value += (double)rd["wf"] * (double)rd["value"];
                }
            });

            // Rounded to two decimals, so 0.5549 becomes 0.55 before it is stored in the appended
            // row.
            value = Math.Round(value, 2);

            row = table.NewRow();
            row["gas_id"] = 1;
            row["waste_composition_type_id"] = 1;
            row["waste_component_id"] = 17;
            row["value"] = value;
            row["range"] = string.Empty;
            row["remark"] = "Equation 5.8, chapter 5.3.3";
            table.Rows.Add(row);
        }

        /// <summary>
        /// Fill the carbon content data table.
        /// </summary>
        /// <param name="table">The data table to be filled.</param>
        public void fillCarbonContentTable(DataTable table)
        {
            // Same layout as fillDryMatterContentTable for carbon content. The default rows carry
            // a range label, and one weighted row for type 1, component 17 is appended.
            DbCommand cmd = CmdFactory.getDbCommand();

            string query = "";
            DataRow row;
            double value;

            query = string.Format(@"SELECT gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark
                                    FROM default_4C_carbon_content");
            row = null;

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                row = table.NewRow();
                row["gas_id"] = data["gas_id"];
                row["waste_composition_type_id"] = data["waste_composition_type_id"];
                if (data["waste_component_id"] != DBNull.Value) row["waste_component_id"] = data["waste_component_id"];
                row["value"] = data["value"];
                // range2label turns the two bounds into "from - to", a single number, or an empty
                // string when both are NULL.
                row["range"] = range2label(data["range_from"], data["range_to"]);
                row["remark"] = data["remark"];
                table.Rows.Add(row);
            });

            // Weights each component's default carbon content by its average regional share
            // divided by 100. A component with no default carbon content row drops out of the
            // join.
            query = "SELECT a.component_id, AVG(a.default_value) / 100 as wf, b.[value] ";
            query += "FROM wcl_msw_composition a, default_4C_carbon_content b, wass_region_subregion c ";
            query += "WHERE ";
            query += "a.subregion_id = c.ID AND ";
            query += "a.component_id = b.waste_component_id AND ";
            query += "b.waste_composition_type_id = 1 AND ";
            query += "c.region_id = " + ShrItems.Country.Region.Id.ToString() + " ";
            query += "GROUP BY a.component_id, b.[value]";

            cmd.CommandText = query;
            value = 0;
            // Sums share × value over the components and skips rows with a NULL in either column;
            // shares 0.5 and 0.5 with contents 0.4 and 0.2 give 0.3.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                if (rd["wf"] != DBNull.Value && rd["value"] != DBNull.Value)
                {
                    value += (double)rd["wf"] * (double)rd["value"];
                }
            });

            // Rounded to two decimals before the computed row is appended after the defaults.
            value = Math.Round(value, 2);

            row = table.NewRow();
            row["gas_id"] = 1;
            row["waste_composition_type_id"] = 1;
            row["waste_component_id"] = 17;
            row["value"] = value;
            row["range"] = string.Empty;
            row["remark"] = "Equation 5.9, chapter 5.3.3";
            table.Rows.Add(row);
        }

        /// <summary>
        /// Fill the fossil carbon fraction data table.
        /// </summary>
        /// <param name="table">The data table to be filled.</param>
        public void fillFossilCarbonFractionTable(DataTable table)
        {
            // Same layout as the carbon content table for fossil carbon fraction. The defaults
            // come from default_4C_fossil_carbon_fraction, and a weighted row for type 1,
            // component 17 is appended.
            DbCommand cmd = CmdFactory.getDbCommand();

            string query = "";
            DataRow row;
            double value;

            query = string.Format(@"SELECT gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark
                                    FROM default_4C_fossil_carbon_fraction");
            row = null;

            cmd.CommandText = query; //#2286
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                row = table.NewRow();
                row["gas_id"] = data["gas_id"];
                row["waste_composition_type_id"] = data["waste_composition_type_id"];
                if (data["waste_component_id"] != DBNull.Value) row["waste_component_id"] = data["waste_component_id"];
                row["value"] = data["value"];
                // The range label is built from the nullable bounds; a row with only range_to
                // shows that single number.
                row["range"] = range2label(data["range_from"], data["range_to"]);
                row["remark"] = data["remark"];
                table.Rows.Add(row);
            });

            // The weights are the same regional average shares as in the other two tables, here
            // applied to the fossil carbon fraction defaults.
            query = "SELECT a.component_id, AVG(a.default_value) / 100 as wf, b.[value] ";
            query += "FROM wcl_msw_composition a, default_4C_fossil_carbon_fraction b, wass_region_subregion c ";
            query += "WHERE ";
            query += "a.subregion_id = c.ID AND ";
            query += "a.component_id = b.waste_component_id AND ";
            query += "b.waste_composition_type_id = 1 AND ";
            query += "c.region_id = " + ShrItems.Country.Region.Id.ToString() + " ";
            query += "GROUP BY a.component_id, b.[value]";

            cmd.CommandText = query; //#2286
            value = 0;
            // Skips rows with a NULL share or value; shares 0.2 and 0.8 with fractions 1 and 0
            // give 0.2.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                if (rd["wf"] != DBNull.Value && rd["value"] != DBNull.Value)
                {
                    value += (double)rd["wf"] * (double)rd["value"];
                }
            });

            // Rounded to two decimals, so 0.2 stays 0.2 and 0.1234 becomes 0.12.
            value = Math.Round(value, 2);

            row = table.NewRow();
            row["gas_id"] = 1;
            row["waste_composition_type_id"] = 1;
            row["waste_component_id"] = 17;
            row["value"] = value;
            row["range"] = string.Empty;
            row["remark"] = "Equation 5.10, chapter 5.3.3";
            table.Rows.Add(row);
        }

        /// <summary>
        /// Generates a label for a range (eg. 13 - 17).
        /// </summary>
        /// <param name="rangeFrom">The lowest value of the range.</param>
        /// <param name="rangeTo">The highest value of the range.</param>
        /// <returns></returns>
        private String range2label(object rangeFrom, object rangeTo)
        {
            // Formats the default range from two nullable bounds. Both present give "13 - 17",
            // only one gives that single number, and neither gives an empty string. string.Format
            // uses the current culture, so 0.5 prints as 0,5 where the decimal separator is a
            // comma.
            if (rangeFrom == DBNull.Value)
            {
                if (rangeTo == DBNull.Value)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format("{0}", Convert.ToDouble(rangeTo));
                }
            }
            else
            {
                if (rangeTo == DBNull.Value)
                {
                    return string.Format("{0}", Convert.ToDouble(rangeFrom));
                }
                else
                {
                    return string.Format("{0} - {1}", Convert.ToDouble(rangeFrom), Convert.ToDouble(rangeTo));
                }
            }
        }

        /// <summary>
        /// Initialize the emission-factor data table.
        /// </summary>
        /// <param name="efTable">The data table to be initialized.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Schema of the emission factor table: gas, management type, composition type, value
            // and remark, the columns that fillEFTable reads from default_4C_factor.
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn col = null;

            col = new DataColumn("gas_id", Type.GetType("System.Int32"));
            efTable.Columns.Add(col);

            col = new DataColumn("mgmt_type", Type.GetType("System.String"));
            efTable.Columns.Add(col);

            col = new DataColumn("waste_composition_type_id", Type.GetType("System.Int32"));
            efTable.Columns.Add(col);

            col = new DataColumn("value", Type.GetType("System.Double"));
            efTable.Columns.Add(col);

            col = new DataColumn("remark", Type.GetType("System.String"));
            efTable.Columns.Add(col);
        }

        /// <summary>
        /// Fill the emission-factor data table.
        /// </summary>
        /// <param name="efTable">The data table to be filled.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // Appends every default factor row of the currently selected IPCC category without
            // clearing the table first.
            DbCommand cmd = CmdFactory.getDbCommand();

            string query = "";

            query = string.Format(@"SELECT gas_id, mgmt_type, waste_composition_type_id, [value], remark
                                    FROM default_4C_factor WHERE ipcc_code='" + ShrItems.IpccCategory.IpccCode + "'");

            DataRow row = null;
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                row = efTable.NewRow();
                row["gas_id"] = data["gas_id"];
                row["mgmt_type"] = data["mgmt_type"];
                row["waste_composition_type_id"] = data["waste_composition_type_id"];
                row["value"] = data["value"];
                row["remark"] = data["remark"];
                efTable.Rows.Add(row);
            });
        }

        /// <summary>
        /// Calculate the emissions.
        /// </summary>
        /// <param name="inventoryYear">The specified year of the inventory.</param>
        /// <param name="ipccCodeList">List of ipcc-codes.</param>
        /// <param name="gasId">The specified gas-id.</param>
        /// <returns></returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Returns emissions for one gas and year, or a zero Gg emission when no calculation
            // type is stored for that gas or the year has no inventory. CO2, CH4 and any other gas
            // are summed in SQL. N2O is built row by row from the dry weight sums.
            DbCommand cmd = CmdFactory.getDbCommand();

            string query = "";
            CalculationType ct = Managers.MngExtendedCalcType.getStoredCalculationType(inventoryYear, IPCC_CODE_4C_2, WorksheetName, gasId);


            if (ct == null || !Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
                return new Emission(gasId, 0, "Gg"); //hand over a not null emission structure, #4171

            int inventoryId;
            Emission result;

            try
            {
                // Refreshes the total row through the year overload before any sum reads its
                // amount.
                updateMSWTotal(IPCC_CODE_4C_2, inventoryYear);

                inventoryId = Inventory.GetIdByYear(inventoryYear);

                switch (gasId)
                {
                    case (int)Gas.Gas_CO2:
                        // CO2 per row is amount × dm_content × dm_c_fraction × fossil_c_fraction ×
                        // factor × 44/12, with NULLs as 0; amount 10, dm 0.5, CF 0.4, FCF 0.5 and
                        // OF 1 give 1 × 44/12 ≈ 3.67. {5} becomes = for AMW, keeping only
                        // component 17 of type 1, and <> otherwise; rows of other types always
                        // count.
                        query = string.Format(@"SELECT SUM(IIF(ISNULL(ws_base.amount), 0, ws_base.amount) * 
                                                IIF(ISNULL(ws.dm_content), 0, ws.dm_content) *
                                                IIF(ISNULL(ws.dm_c_fraction), 0, ws.dm_c_fraction) *
                                                IIF(ISNULL(ws.fossil_c_fraction), 0, ws.fossil_c_fraction) *
                                                IIF(ISNULL(ws.factor), 0, ws.factor) *
                                                44/12) AS emissions, 
                                                g_ass.em_unit_id, ws.e_nk AS e_nk
                                    FROM (((worksheet_4C2_base ws_base INNER JOIN worksheet_4C2 ws ON ws_base.record_id = ws.record_id)
                                            INNER JOIN inventory i ON ws_base.inventory_id = i.inventory_id)
                                            INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws_base.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                    WHERE i.year = {0} 
                                        AND ws_base.ipcc_code IN ({1}) 
                                        AND (
                                             (ws_base.waste_composition_type_id = 1 AND ws_base.waste_component_id {5} 17) OR
                                             (ws_base.waste_composition_type_id <> 1)
                                            )
                                        AND ws.gas_id = {2} 
                                        AND ws_base.country_code = '{4}'
                                        AND g_ass.worksheet = '{3}'
                                    GROUP BY g_ass.em_unit_id, ws.e_nk",
                                    inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList),
                                    gasId, WorksheetName, ShrItems.Country.Code, ct.Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_AMW ? "=" : "<>");
                        break;
                    case (int)Gas.Gas_CH4:
                        // CH4 per row is amount × factor, where factor holds the CH4 row's
                        // emission factor; amount 20 with factor 0.004 gives 0.08. Rows pass the
                        // same type and component filter as CO2, and each unit and notation key
                        // group yields one result row.
                        query = string.Format(@"SELECT SUM(IIF(ISNULL(ws_base.amount), 0, ws_base.amount) * 
                                                                    IIF(ISNULL(ws.factor), 0, ws.factor)) AS emissions, 
                                                                    g_ass.em_unit_id, ws.e_nk AS e_nk
                                                FROM (((worksheet_4C2_base ws_base INNER JOIN worksheet_4C2 ws ON ws_base.record_id = ws.record_id)
                                                        INNER JOIN inventory i ON ws_base.inventory_id = i.inventory_id)
                                                        INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws_base.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                                WHERE i.year = {0} 
                                                    AND ws_base.ipcc_code IN ({1}) 
                                                    AND (
                                                         (ws_base.waste_composition_type_id = 1 AND ws_base.waste_component_id {5} 17) OR
                                                         (ws_base.waste_composition_type_id <> 1)
                                                        )
                                                    AND ws.gas_id = {2} 
                                                    AND ws_base.country_code = '{4}'
                                                    AND g_ass.worksheet = '{3}'
                                                GROUP BY g_ass.em_unit_id, ws.e_nk",
                                   inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList),
                                   gasId, WorksheetName, ShrItems.Country.Code, ct.Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_AMW ? "=" : "<>");
                        break;
                    case (int)Gas.Gas_N2O:
                        // N2O returns raw rows, not a sum: every type 1 component 17 row and every
                        // row of another type, whatever the calculation type. Each row carries its
                        // factor and the key columns.
                        query = string.Format(@"SELECT ws.factor, g_ass.em_unit_id, ws.e_nk AS e_nk, ws_base.waste_composition_type_id,
                                                       ws_base.composition_type_custom, ws_base.component_custom
                                                FROM (((worksheet_4C2_base ws_base INNER JOIN worksheet_4C2 ws ON ws_base.record_id = ws.record_id)
                                                        INNER JOIN inventory i ON ws_base.inventory_id = i.inventory_id)
                                                        INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws_base.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                                WHERE i.year = {0} 
                                                    AND ws_base.ipcc_code IN ({1}) 
                                                    AND (
                                                         (ws_base.waste_composition_type_id = 1 AND ws_base.waste_component_id = 17) OR
                                                         (ws_base.waste_composition_type_id <> 1)
                                                        )
                                                    AND ws.gas_id = {2} 
                                                    AND ws_base.country_code = '{4}'
                                                    AND g_ass.worksheet = '{3}'",
                                  inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList),
                                  gasId, WorksheetName, ShrItems.Country.Code);
                        break;
                    default:
                        // Any other gas yields 0 per group, so the result still carries units and
                        // notation keys.
                        query = string.Format(@"SELECT 0 AS emissions, 
                                                                    g_ass.em_unit_id, ws.e_nk AS e_nk
                                                        FROM (((worksheet_4C2_base ws_base INNER JOIN worksheet_4C2 ws ON ws_base.record_id = ws.record_id)
                                                               INNER JOIN inventory i ON ws_base.inventory_id = i.inventory_id)
                                                               INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws_base.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                                        WHERE i.year = {0} 
                                                          AND ws_base.ipcc_code IN ({1}) 
                                                          AND (
                                                               (ws_base.waste_composition_type_id = 1 AND ws_base.waste_component_id {5} 17) OR
                                                               (ws_base.waste_composition_type_id <> 1)
                                                              )
                                                          AND ws.gas_id = {2} 
                                                          AND ws_base.country_code = '{4}'
                                                          AND g_ass.worksheet = '{3}'
                                                        GROUP BY g_ass.em_unit_id, ws.e_nk",
                                  inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList),
                                  gasId, WorksheetName, ShrItems.Country.Code, ct.Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_AMW ? "=" : "<>");
                        break;
                }
                cmd.CommandText = query;

                // Stays null when the reader returns no rows; the check after the reader turns
                // that into a zero Gg emission.
                result = null;

                // Dry weight sums are computed for 4.C.2 on every call but used only in the N2O
                // branch.
                IDictionary<int, double> amountDryWeightList = getAmountDryWeightList(inventoryId, "4.C.2");
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                /*N2O only*/
                    if (gasId == (int)Gas.Gas_N2O)
                    {
                        // Builds the same key as getAmountDryWeightList, from the custom-name
                        // columns, because this query returns base columns, not lookup names.
                        int compType = (int)rd["waste_composition_type_id"];
                        string compTypeCustom = Utilities.Convert2StringOrDefault(rd["composition_type_custom"], string.Empty);
                        string compCustom = Utilities.Convert2StringOrDefault(rd["component_custom"], string.Empty);
                        int internHashKey = (compType != CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID ? compType.GetHashCode() : string.Format("{0}_{1}", compTypeCustom, compCustom).GetHashCode());

                        if (amountDryWeightList.ContainsKey(internHashKey))
                        {
                            // Each N2O row contributes the summed dry weight of its key times its
                            // own factor; a sum of 7 with factor 0.00016 adds 0.00112. Rows whose
                            // key has no sum, such as one the calculation type excluded, add
                            // nothing.
                            double amount = amountDryWeightList[internHashKey] * Utilities.Convert2DoubleOrDefault(rd["factor"], 0);

                            result += new Emission(gasId, amount, Convert.ToInt32(rd["em_unit_id"]), (string)rd["e_nk"]);
                        }
                    }
                    else
                    {
                        // Other gases take the emission value, unit and notation key from the
                        // grouped row.
                        result += new Emission(gasId, rd);
                    }

                 });

                if (result == null) result = new Emission(gasId, 0, "Gg");
            }
            catch (Exception e) { throw e; }

            return result;
        }

        /// <summary>
        /// Gets the list of activities.
        /// </summary>
        /// <param name="inventoryYear">The specified year of the inventory.</param>
        /// <param name="ipccCode">The specified ipcc-code.</param>
        /// <returns></returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Returns activity data as summed amounts per notation key and unit for a year and the
            // current country, after refreshing the total row. ipccCode is passed only to that
            // refresh. The query ties rows to the worksheet through ipcc_worksheet_ass.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            List<Activity> actList = new List<Activity>();
            Activity actvt = null;

            updateMSWTotal(ipccCode, inventoryYear);

            // Counts type 1 only through component 17, plus all rows of other types, regardless of
            // calculation type. Component 17 with 15 and a type 2 row with 3 under the same
            // notation key give 18.
            query = string.Format(@"SELECT NULL AS description, w.a_nk, SUM (IIF(ISNULL(w.amount), 0, w.amount)) AS activity, 
                                            ipcc_ws_ass.activity_unit_id
                                    FROM ((worksheet_4C2_base w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
                                            INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                    WHERE i.year = {0} 
                                        AND w.country_code = '{2}' 
                                        AND ipcc_ws_ass.worksheet = '{1}'
                                        AND (
                                             (w.waste_composition_type_id = 1 AND w.waste_component_id = 17) OR
                                             (w.waste_composition_type_id <> 1)
                                            )
                                    GROUP BY NULL, w.a_nk, ipcc_ws_ass.activity_unit_id",
                                inventoryYear, WorksheetName, ShrItems.Country.Code);
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actvt = new Activity(data);
                actList.Add(actvt);
            });

            return actList;
        }

        /// <summary>
        /// Get the activity data uncertainty.
        /// </summary>
        /// <param name="adLimits">Holds the lower und upper limits of the uncertainty.</param>
        /// <param name="param">A structure containing all necessary parameters.</params>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Reads activity data limits keyed by country, inventory, ipcc code and the fixed
            // worksheet name worksheet_4C2_1, the same key SaveAdUncertainties writes. With no row
            // the limits stay as passed in; with several, the last row read wins.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_4C2_1'";

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Get the emission-factor uncertainty.
        /// </summary>
        /// <param name="efLimits">Holds the lower und upper limits of the uncertainty.</param>
        /// <param name="param">A structure containing all necessary parameters.</params>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Works as FillAdUncertainties with gas_id added to the key, so each gas keeps its own
            // emission factor limits.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_4C2_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Save the activity data uncertainty.
        /// </summary>
        /// <param name="adLimits">Holds the lower und upper limits of the uncertainty.</param>
        /// <param name="param">A structure containing all necessary parameters.</params>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Updates the stored limits and inserts a row only when the update changed none, which
            // keeps one row per country, inventory, ipcc code and worksheet. The inventory comes
            // from ShrItems.CurrentInventory, not from param.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE uncertainty_ad_ext SET ";
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_4C2_1'";

            cmd.CommandText = query;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_4C2_1', ";
                query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Save the emission-factor uncertainty.
        /// </summary>
        /// <param name="efLimits">Holds the lower und upper limits of the uncertainty.</param>
        /// <param name="param">A structure containing all necessary parameters.</params>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Same update-or-insert as SaveAdUncertainties, with gas_id in both the key and the
            // inserted row.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE uncertainty_ef_ext SET ";
            query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_4C2_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = query;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_4C2_1', ";
                query += param.Gas.Id.ToString() + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Fill the XML representation.
        /// </summary>
        /// <param name="xmlRootElement">The root element to be filled.</param>
        /// <param name="ipccCode">The specified ipcc code.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            // Writes one record element per base row of the current inventory and country. Each
            // record holds a worksheet4C22 element with the base columns and one data element per
            // child gas row. SaveXmlRecord reads these elements back in the same order.
            DbCommand cmd = CmdFactory.getDbCommand();

            DbCommand innerCommand = CmdFactory.getDbCommand();
            string query = string.Empty;
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            // XML Schema instance namespace; NULL values are written as empty elements with its
            // nil attribute set to true.
            string schemaInstanceURI = @"http://www.w3.org/2001/XMLSchema-instance";
            int record_id;

            query = "SELECT record_id, ipcc_code, country_code, waste_composition_type_id, waste_component_id, amount, a_nk, ";
            query += "composition_type_custom, component_custom ";
            query += "FROM worksheet_4C2_base WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;
            record_id = -1;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                record_id = (int)rd["record_id"];

                //record element
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                //set worksheet4C22 element
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet4C22");

                //set ipccCode element
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                //set wasteCompositionTypeId element
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteCompositionTypeId");
                xmlDataElement.InnerText = Convert.ToInt32(rd["waste_composition_type_id"]).ToString();
                xmlElement.AppendChild(xmlDataElement);

                //set wasteComponentId element
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteComponentId");
                xmlDataElement.InnerText = Convert.ToInt32(rd["waste_component_id"]).ToString();
                xmlElement.AppendChild(xmlDataElement);

                //set amount element
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("amount");
                if (rd["amount"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["amount"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                //set adNotationKey element
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // a_nk is cast to string with no nil case, so the base row must hold text there,
                // not NULL.
                xmlDataElement.InnerText = (string)rd["a_nk"];
                xmlElement.AppendChild(xmlDataElement);

                //set compositionTypeCustom element
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("compositionTypeCustom");
                if (rd["composition_type_custom"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["composition_type_custom"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                //set componentCustom element
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("componentCustom");
                if (rd["component_custom"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["component_custom"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                //inner data
                if (record_id != -1)
                {
                    // The child query runs on innerCommand while the outer reader is open, one
                    // query per base row.
                    query = "SELECT gas_id, dm_content, dm_c_fraction, fossil_c_fraction, factor, e_nk, documentation ";
                    query += "FROM worksheet_4C2 WHERE ";
                    query += "record_id = " + record_id.ToString();

                    innerCommand.CommandText = query;

                    XmlElement data = null;
                    CmdExecutor.executeReader(innerCommand, delegate(IDataRecord innerRd)
                    {

                        //<data> element
                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("data");

                        //set gas_id element
                        data = xmlRootElement.OwnerDocument.CreateElement("gasId");
                        data.InnerText = innerRd["gas_id"].ToString();
                        xmlDataElement.AppendChild(data);

                        //set dm_content element
                        data = xmlRootElement.OwnerDocument.CreateElement("dmContent");
                        if (innerRd["dm_content"] != DBNull.Value)
                            data.InnerText = Utilities.ToCultureInvariantString(innerRd["dm_content"]);
                        else
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        xmlDataElement.AppendChild(data);

                        //set dm_c_fraction element
                        data = xmlRootElement.OwnerDocument.CreateElement("dmCFraction");
                        if (innerRd["dm_c_fraction"] != DBNull.Value)
                            data.InnerText = Utilities.ToCultureInvariantString(innerRd["dm_c_fraction"]);
                        else
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        xmlDataElement.AppendChild(data);

                        //set fossil_c_fraction element
                        data = xmlRootElement.OwnerDocument.CreateElement("fossilCFraction");
                        if (innerRd["fossil_c_fraction"] != DBNull.Value)
                            data.InnerText = Utilities.ToCultureInvariantString(innerRd["fossil_c_fraction"]);
                        else
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        xmlDataElement.AppendChild(data);

                        //set factor element
                        data = xmlRootElement.OwnerDocument.CreateElement("factor");
                        if (innerRd["factor"] != DBNull.Value)
                            data.InnerText = Utilities.ToCultureInvariantString(innerRd["factor"]);
                        else
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        xmlDataElement.AppendChild(data);

                        //set e_nk element
                        data = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                        data.InnerText = (string)innerRd["e_nk"];
                        xmlDataElement.AppendChild(data);

                        //set documentation element
                        data = xmlRootElement.OwnerDocument.CreateElement("documentation");
                        if (innerRd["documentation"] != DBNull.Value)
                            data.InnerText = (string)innerRd["documentation"];
                        else
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        xmlDataElement.AppendChild(data);


                        //append data element to worksheet4C22
                        xmlElement.AppendChild(xmlDataElement);
                    });

                    //append worksheet4C22 to record
                    xmlRecordElement.AppendChild(xmlElement);


                    //append record to root
                    xmlRootElement.AppendChild(xmlRecordElement);
                }

            });

        }

        /// <summary>
        /// Save date from a XML representation.
        /// </summary>
        /// <param name="xmlRecord">The reader containing the XML representation.</param>
        /// <param name="ipccList">The list of ipcc codes.</param>
        /// <param name="handleIpccCode">A delegate for sending the ipcc code.</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Imports one record element. The reader only moves forward, so elements are read in
            // the order FillXmlWorksheetData writes them: ipccCode, the base fields, then each
            // data element.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            //get ipcc code
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString(); //ipcc_code
            // A record for a code outside ipccList returns before anything is written, and the
            // callback sees only accepted codes.
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);
            // Quoted once here; the SQL below inserts ipccCode as it is.
            ipccCode = "'" + ipccCode + "'";

            //get waste_composition_type_id
            xmlRecord.ReadToFollowing("wasteCompositionTypeId");
            // toSqlInteger normalizes the text before the comparison, so "04" also becomes "4" and
            // is replaced by "6"; component "14" is likewise replaced by "16".
            string wasteCompositionTypeId = toSqlInteger(xmlRecord.ReadString());
            if (wasteCompositionTypeId == "4") //task_2257
                wasteCompositionTypeId = "6";

            //get waste_component_id
            xmlRecord.ReadToFollowing("wasteComponentId");
            string wasteComponentId = toSqlInteger(xmlRecord.ReadString());
            if (wasteComponentId == "14")  //task_2257
                wasteComponentId = "16";

            //get amount and check if it is NULL
            xmlRecord.ReadToFollowing("amount");
            string amount;
            // GetAttribute matches the qualified name xsi:nil, so a nil element must carry that
            // prefix to be read as NULL. Otherwise its empty text goes through toSqlNumber, which
            // also yields NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                amount = "NULL";
            else
                amount = toSqlNumber(xmlRecord.ReadString());

            //get a_nk
            xmlRecord.ReadToFollowing("adNotationKey");
            // Quoted and escaped by toSqlText, so the value enters the SQL as a string literal.
            string a_nk = toSqlText(xmlRecord.ReadString());


            //get compositionTypeCustom and check if it is NULL
            xmlRecord.ReadToFollowing("compositionTypeCustom");
            string compositionTypeCustom;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                compositionTypeCustom = "NULL";
            else
                compositionTypeCustom = toSqlText(xmlRecord.ReadString());

            //get componentCustom and check if it is NULL
            xmlRecord.ReadToFollowing("componentCustom");
            string componentCustom;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                componentCustom = "NULL";
            else
                componentCustom = toSqlText(xmlRecord.ReadString());

            int recId = -1;
            // Type 1000 records are always inserted as new base rows with component 1000 and their
            // custom names. Every other record updates the existing base row matched by type and
            // component and leaves the custom names unchanged.
            if (wasteCompositionTypeId == "1000")
            {
                //insert a worksheet_4C2_base record
                query = "INSERT INTO worksheet_4C2_base (inventory_id, ipcc_code, country_code, ";
                query += "waste_composition_type_id, waste_component_id, amount, a_nk, ";
                query += "composition_type_custom, component_custom) VALUES (";
                query += ShrItems.CurrentInventory.InventoryId + @", ";
                query += ipccCode + ", '";
                query += ShrItems.Country.Code + @"', ";
                query += "1000, 1000, ";
                query += amount + @", ";
                query += a_nk +  @", ";
                query += compositionTypeCustom + @", ";
                query += componentCustom + ")";

                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);

                //get id of the new record
                query = "SELECT @@Identity";
                cmd.CommandText = query;
                // The identity of the inserted row becomes the parent of the data elements read
                // below.
                recId = (int)CmdExecutor.executeScalar(cmd);
            }
            else
            {
                //update a worksheet_4C2_base record
                query = "UPDATE worksheet_4C2_base SET ";
                query += "amount = " + amount + ", ";
                query += "a_nk = " + a_nk + " ";
                query += "WHERE ";
                query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                query += "ipcc_code = " + ipccCode + " AND ";
                query += "country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "waste_composition_type_id = " + wasteCompositionTypeId + " AND ";
                query += "waste_component_id = " + wasteComponentId;
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);

                //get id of the updated record
                query = string.Format(@"SELECT record_id FROM worksheet_4C2_base 
                                    WHERE inventory_id = {0} 
                                      AND ipcc_code = {1} 
                                      AND country_code = '{2}'
                                      AND waste_composition_type_id = {3}
                                      AND waste_component_id = {4}", ShrItems.CurrentInventory.InventoryId, ipccCode
                                                      , ShrItems.Country.Code, wasteCompositionTypeId, wasteComponentId);
                // Looks up the record_id after the update. If no base row matches, recId stays -1
                // and the data elements are not read.
                cmd.CommandText = query;

                recId = -1;
                object tempRecId = CmdExecutor.executeScalar(cmd);
                if (tempRecId != null && tempRecId != DBNull.Value)
                {
                    recId = (int)tempRecId;
                }
            }

            if (recId != -1)
            {

                //loop all data elements
                while (xmlRecord.ReadToFollowing("data"))
                {
                    //get gas_id
                    xmlRecord.ReadToFollowing("gasId");
                    // Each data element is read field by field in export order; a gas id that does
                    // not parse becomes NULL in the SQL.
                    string gasId = toSqlInteger(xmlRecord.ReadString());

                    //get dm_content and check if it is NULL
                    xmlRecord.ReadToFollowing("dmContent");
                    string dm_content;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                        dm_content = "NULL";
                    else
                        dm_content = toSqlNumber(xmlRecord.ReadString());

                    //get dm_c_fraction and check if it is NULL
                    xmlRecord.ReadToFollowing("dmCFraction");
                    string dm_c_fraction;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                        dm_c_fraction = "NULL";
                    else
                        dm_c_fraction = toSqlNumber(xmlRecord.ReadString());

                    //get fossil_c_fraction and check if it is NULL
                    xmlRecord.ReadToFollowing("fossilCFraction");
                    string fossil_c_fraction;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                        fossil_c_fraction = "NULL";
                    else
                        fossil_c_fraction = toSqlNumber(xmlRecord.ReadString());

                    //factor
                    xmlRecord.ReadToFollowing("factor");
                    string factor;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                        factor = "NULL";
                    else
                        factor = toSqlNumber(xmlRecord.ReadString());

                    //e_nk
                    xmlRecord.ReadToFollowing("emNotationKey");
                    string e_nk = toSqlText(xmlRecord.ReadString());

                    //documentation and check if it is NULL
                    xmlRecord.ReadToFollowing("documentation");
                    string documentation;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                        documentation = "NULL";
                    else
                        documentation = toSqlText(xmlRecord.ReadString());


                    // Custom records insert one child row per data element. Other records update
                    // the existing child row for that record and gas, so a gas with no child row
                    // is not added.
                    if (wasteCompositionTypeId == "1000")
                    {
                        //insert a worksheet_4C2 record
                        query = "INSERT INTO worksheet_4C2 (record_id, gas_id, dm_content, dm_c_fraction, ";
                        query += "fossil_c_fraction, factor, e_nk, documentation) VALUES (";
                        query += recId + ", " + gasId + ", " + dm_content + ", " + dm_c_fraction + ", ";
                        query += fossil_c_fraction + ", " + factor + ", " + e_nk + ", " + documentation + ")";
                    }
                    else
                    {
                        //update a worksheet_4C2 record
                        query = "UPDATE worksheet_4C2 SET ";
                        query += "dm_content = " + dm_content + ", ";
                        query += "dm_c_fraction = " + dm_c_fraction + ", ";
                        query += "fossil_c_fraction = " + fossil_c_fraction + ", ";
                        query += "factor = " + factor + ", ";
                        query += "e_nk = " + e_nk + ", ";
                        query += "documentation = " + documentation + " ";
                        query += "WHERE ";
                        query += "record_id = " + recId + " AND ";
                        query += "gas_id = " + gasId;
                    }
                    cmd.CommandText = query;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Quotes a text value for use in a query.
        /// </summary>
        private static string toSqlText(string value)
        {
            // null becomes '' and quotes are doubled: it's becomes 'it''s'.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Returns a culture invariant number for use in a query, or NULL if the value is no number.
        /// </summary>
        private static string toSqlNumber(string value)
        {
            // Parses with the invariant culture and writes the round-trip form: "1e3" gives 1000
            // and "0.25" stays 0.25. "abc", "", "NaN" and "Infinity" give NULL.
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                && !double.IsNaN(number) && !double.IsInfinity(number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// Returns an integer for use in a query, or NULL if the value is no integer.
        /// </summary>
        private static string toSqlInteger(string value)
        {
            int number;
            // NumberStyles.Integer allows surrounding spaces and a leading sign, so " -3 " gives
            // -3. "4.0" or a value outside the int range gives NULL.
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return number.ToString(CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// Clear the table. 
        /// </summary>
        /// <param name="inventoryId">The specified inventory id.</param>
        /// <param name="ipccCode">The specified ipcc code.</param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            // Resets the worksheet for one inventory, ipcc code and the current country. Base
            // values are cleared, child rows of standard rows are reset, and those of custom rows
            // are deleted. The custom base rows are deleted last, because the child pass finds its
            // rows through the base rows.
            DbCommand cmd = CmdFactory.getDbCommand();
            DbCommand innerCmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            int recId;

            //update worksheet_4C2_base
            query = "UPDATE worksheet_4C2_base SET ";
            query += "amount = NULL, ";
            query += "a_nk = '' ";
            query += "WHERE ";
            query += "inventory_id = " + inventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "' AND ";
            query += "country_code = '" + ShrItems.Country.Code + "'";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);


            query = "SELECT record_id, waste_composition_type_id FROM worksheet_4C2_base WHERE ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "' AND ";
            query += "country_code = '" + ShrItems.Country.Code + "'";

            cmd.CommandText = query;

            //loop all records
            recId = -1;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // A NULL record_id becomes -1, which matches no child row, so that statement
                // changes nothing.
                recId = (data["record_id"] != DBNull.Value) ? Convert.ToInt32(data["record_id"]) : -1;
                int tempCompTypeId = Utilities.Convert2Int32OrDefault(data["waste_composition_type_id"], 0);
                //delete worksheet_4C2
                if (tempCompTypeId == CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID)
                {
                    query = "DELETE FROM worksheet_4C2 WHERE record_id = " + recId;
                }
                else
                {
                    //update worksheet_4C2
                    query = "UPDATE worksheet_4C2 SET ";
                    query += "dm_content = NULL, ";
                    query += "dm_c_fraction = NULL, ";
                    query += "fossil_c_fraction = NULL, ";
                    query += "factor = NULL, ";
                    query += "e_nk = '', ";
                    query += "documentation = NULL ";
                    query += "WHERE ";
                    query += "record_id = " + recId;
                }

                innerCmd.CommandText = query;
                CmdExecutor.executeNonQuery(innerCmd);
            });

            // Delete elements for waste_composition_type_id = 1000
            query = "DELETE FROM worksheet_4C2_base WHERE ";
            query += "inventory_id = " + inventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "' AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "waste_composition_type_id = 1000";

            // Standard base rows stay with NULL amounts and reset children, so the worksheet keeps
            // its initialized layout.
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Add the constant C*** <---> PlugIn data into the ref table. 
        /// </summary>
        /// <param name="row">The specified data row, which will be modified.</param>
        /// <param name="year">The specified yearn as short.</param>
        /// <param name="ipccAggList">A ipcc aggregation list.</param>
        public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds each gas's emissions in Gg to the running totals of the row, so each column
            // must already hold a double. Each ComputeEmissions call also refreshes the total row.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.Gas_CO2).ToGg().Value;
            row["em_ch4"] = (double)row["em_ch4"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.Gas_CH4).ToGg().Value;
            row["em_n2o"] = (double)row["em_n2o"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.Gas_N2O).ToGg().Value;
        }

        /// <summary>
        /// Fill the UA table. 
        /// </summary>
        /// <param name="uaDataTable">The specified data table, which will be filled.</param>
        /// <param name="yearBase">The specified yearn as base year as short.</param>
        /// <param name="yearT">The specified yearn as t year as short.</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Fill the row identifiers of the time series table.
        /// </summary>
        /// <param name="ipcc">The specified ipcc category.</param>
        /// <param name="country">The specified country.</param>
        protected override void FillRowIdentifiersDataIndexer(IpccCategory ipcc, Country country)
        {
            // Fills the time series row index with each distinct composition type and component
            // pair of this code and country, across all inventories, ordered by ids and custom
            // names. Lookup names come from subqueries aliased wcomposition and wcomponent, the
            // column names the row identifier parameters use.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT DISTINCT ";
            query += "(SELECT cl.composition_type FROM wcl_waste_composition_type cl WHERE cl.ID = worksheet_4C2_base.waste_composition_type_id) AS wcomposition, ";
            query += "waste_composition_type_id, ";
            query += "(SELECT cl.component FROM wcl_msw_components cl WHERE cl.ID = worksheet_4C2_base.waste_component_id) AS wcomponent, waste_component_id, ";
            query += "composition_type_custom, component_custom ";
            query += "FROM worksheet_4C2_base WHERE ";
            query += "ipcc_code = '" + ipcc.IpccCode + "' AND ";
            query += "country_code = '" + country.Code + "' ";
            query += "ORDER BY waste_composition_type_id, waste_component_id, composition_type_custom, component_custom";

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                DataRow row = DataTable.NewRow();
                ITimeseriesCell cell;
                foreach (ITimeseriesParameter parameter in RowIdentifier.ActiveParameters)
                {
                    // Each identifier cell is built from the record. Custom rows then show their
                    // stored names in place of the lookup result.
                    cell = parameter.NewCell(rd);
                    //custom items show their own names
                    if ((int)rd["waste_composition_type_id"] == CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID && parameter.DbColumnName == "wcomposition")
                        cell.Value = rd["composition_type_custom"];
                    if ((int)rd["waste_component_id"] == CustomComponentConstants.WASTE_COMPONENT_CUSTOM_DEFAULT_ID && parameter.DbColumnName == "wcomponent")
                        cell.Value = rd["component_custom"];
                    row[parameter.DbColumnName] = cell;
                }
                DataTable.Rows.Add(row);
            });
        }

        /// <summary>
        /// Find the row matching the identifiers of a record.
        /// </summary>
        /// <param name="rows">The rows to be searched.</param>
        /// <param name="rd">The record holding the identifiers.</param>
        /// <returns>The matching row or null.</returns>
        protected override DataRow FindDataRowByIdentifier(DataRowCollection rows, IDataRecord rd)
        {
            // With no active identifiers, every record maps to the first row.
            if (RowIdentifier.ActiveParameters.Count == 0)
                return rows[0];

            foreach (DataRow row in rows)
            {
                // A row matches only if every key of every active parameter matches. Custom ids
                // are compared by the cell's display value against the record's custom name,
                // because custom rows share the custom id.
                bool found = true;
                foreach (ITimeseriesParameter parameter in RowIdentifier.ActiveParameters)
                {
                    ITimeseriesCell cell = row[parameter.DbColumnName] as ITimeseriesCell;
                    foreach (KeyValuePair<string, IPrimaryKeyDefinition> key in parameter.PrimaryKeyDefinitionList.Items)
                    {
                        if (key.Key == "waste_composition_type_id" && cell.PrimaryKeys.Items[key.Key].Equals(CustomComponentConstants.WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID))
                            found &= cell.ToExcelValue().Equals(rd["composition_type_custom"]);
                        else if (key.Key == "waste_component_id" && cell.PrimaryKeys.Items[key.Key].Equals(CustomComponentConstants.WASTE_COMPONENT_CUSTOM_DEFAULT_ID))
                            found &= cell.ToExcelValue().Equals(rd["component_custom"]);
                        else
                            found &= cell.PrimaryKeys.Items[key.Key].Equals(rd[key.Key]);
                    }
                }
                if (found)
                    return row;
            }
            // No matching row gives null.
            return null;
        }

        /// <summary>
        /// Lock the cells which are not used by the stored calculation type.
        /// </summary>
        /// <param name="tsCell">The new time series cell.</param>
        /// <param name="rd">The record of the cell.</param>
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            // Looks up the CO2 calculation type of the record's year, so cells of every gas follow
            // that one type.
            int inventoryId = Inventory.GetIdByYear((short)rd["year"]);
            CalculationType ct = Managers.MngExtendedCalcType.getStoredCalculationType(inventoryId, ShrItems.IpccCategory.IpccCode, WorksheetName, (int)Gas.Gas_CO2);

            switch (tsCell.Parameter.DbColumnName)
            {
                case "amount":
                case "dm_content":
                case "dm_c_fraction":
                case "fossil_c_fraction":
                    // AMW locks the type 1 components other than 17, and DMW locks type 1
                    // component 17, clearing their values. Under AMW, the amount of type 1
                    // component 5 shows empty and read-only. Rows of other types stay editable.
                    if (ct != null && ct.Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_AMW &&
                        (int)rd["waste_composition_type_id"] == 1 && (int)rd["waste_component_id"] != 17)
                    {
                        tsCell.Value = null;
                        tsCell.IsEditable = false;
                    }
                    if (ct != null && ct.Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_DMW &&
                        (int)rd["waste_composition_type_id"] == 1 && (int)rd["waste_component_id"] == 17)
                    {
                        tsCell.Value = null;
                        tsCell.IsEditable = false;
                    }
                    break;
                case "factor":
                    // The factor of CO2 rows follows the same rule as the amount and the fractions
                    // above.
                    if ((short)rd["gas_id"] == (short)Gas.Gas_CO2)
                    {
                        if (ct != null && ct.Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_AMW &&
                            (int)rd["waste_composition_type_id"] == 1 && (int)rd["waste_component_id"] != 17)
                        {
                            tsCell.Value = null;
                            tsCell.IsEditable = false;
                        }
                        if (ct != null && ct.Abbreviation == CalculationTypeConstants.CALC_TYPE_ABBREVIATION_DMW &&
                            (int)rd["waste_composition_type_id"] == 1 && (int)rd["waste_component_id"] == 17)
                        {
                            tsCell.Value = null;
                            tsCell.IsEditable = false;
                        }
                    }
                    else if ((int)rd["waste_composition_type_id"] == 1 && (int)rd["waste_component_id"] != 17)
                    {
                        // For CH4 and N2O rows, the factors of type 1 components other than 17 are
                        // locked whatever the calculation type. This matches the N2O emission and
                        // activity queries, which read only component 17 of type 1.
                        tsCell.Value = null;
                        tsCell.IsEditable = false;
                    }
                    break;
            }
        }

        private string LegendWasteCategory
        {
            get { return getText(1023); }  // [1023]"Waste Category"
        }

        private string LegendTypeOfWaste
        {
            get { return getText(1024); }  // [1024]"Type of Waste"
        }

        private string LegendAmount
        {
            get
            {
                // Combines three translated texts into one header of the form "A(B) [Gg C]". The
                // other legends join a name with a bracketed unit in the same way.
                return string.Format(@"{0}({1}) [Gg {2}]"
                    , getText(1045) // [1045]"Waste Generated"
                    , getText(1046) // [1046]"dm"
                    , getText(1033) // [1033]"yr"
                    );
            }
        }

        private string LegendDMContent
        {
            get
            {
                return string.Format(@"{0} - dm [{1}]"
                    , getText(1047) // [1047]"Dry Matter Content"
                    , getText(162) // [162]"%"
                    );
            }
        }

        private string LegendCarbonFraction
        {
            get
            {
                return string.Format(@"{0} - CF [{1}]"
                    , getText(1048) // [1048]"Carbon Fraction"
                    , getText(162) // [162]"%"
                    );
            }
        }

        private string LegendFossilCarbonFraction
        {
            get
            {
                return string.Format(@"{0} - FCF [{1}]"
                    , getText(1049) // [1049]"Fossil Carbon Fraction"
                    , getText(162) // [162]"%"
                    );
            }
        }

        private string LegendOxidationFactor
        {
            get
            {
                return string.Format(@"{0} - OF [{1}]"
                    , getText(1050) // [1050]"Oxidation Factor"
                    , getText(162) // [162]"%"
                    );
            }
        }

        private string LegendCH4EmissionFactor
        {
            get
            {
                return string.Format(@"{0} [{1}]"
                    , getText(1054) //[1054]"CH4 Emission Factor"
                    , getText(1056) //[1056]"kg CH<sub>4</sub> / kg waste"
                    );
            }
        }

        private string LegendN2OEmissionFactor
        {
            get
            {
                return string.Format(@"{0} [{1}]"
                    , getText(1114) //[1114]"N2O Emission Factor"
                    , getText(1057) //[1057]"kg N2O / kg waste"
                    );
            }
        }
    }
}
