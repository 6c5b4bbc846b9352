/*
 * Stores and computes the 4.C.1 waste incineration worksheet. Each row in worksheet_4C1_1_base
 * holds one waste composition and component with its incinerated amount, and worksheet_4C1_1 holds
 * that row's per-gas parameters, keyed by record_id and gas_id. Standard rows are seeded from the
 * component association table. User rows carry composition and component id 1000, with free text
 * in the custom columns. Loading, editing, copying, clearing and XML import and export all keep
 * this base-plus-detail pairing and read the current inventory, country, category and gas from
 * ShrItems. The calculation type stored per gas decides which rows ComputeEmissions sums and which
 * cells OnNewTimeseriesCell locks.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for category 4.C.1 built on AWorksheetExt. Grid columns and timeseries parameters
    /// are set up in InitializeIpccDataTable, and the override methods below move data between
    /// those columns and the two worksheet tables.
    /// </summary>
    internal class ws4C1_1 : AWorksheetExt
    {
        /// <summary>
        /// Classifies a loaded row from its ids in FillWorksheetData. Composition 1 with component
        /// 17 is MSWTotal, any other composition 1 row is MSWComponent, composition 1000 is Custom,
        /// and every other composition is Default. ModifyRow and DeleteRow read the value as it was
        /// loaded to decide what they may change.
        /// </summary>
        public enum RowType
        {
            Default = 0,
            MSWComponent = 1,
            MSWTotal = 2,
            Custom = 3
        }

        /// <summary>
        /// Each legend property builds a column caption from localized text fetched by id through
        /// getText. The formatted ones append a short symbol and a bracketed unit part, and all of
        /// them label row identifier or timeseries parameters in InitializeIpccDataTable.
        /// </summary>
        string LegendWasteCategory
        {
            get { return getText(1023); }
        }

        string LegendTypeOfWaste
        {
            get { return getText(1024); }
        }

        string LegendAmount
        {
            // The caption has the shape "A(B) [Gg C]", where A, B and C are the three fetched
            // texts; the Gg unit prefix is fixed in the format string.
            get { return string.Format("{0}({1}) [Gg {2}]", getText(1058), getText(1046), getText(1033)); }
        }

        string LegendDMContent
        {
            get { return string.Format("{0} - dm [{1}]", getText(1047), getText(162)); }
        }

        string LegendCarbonFraction
        {
            get { return string.Format("{0} - CF [{1}]", getText(1048), getText(162)); }
        }

        string LegendFossilCarbonFraction
        {
            get { return string.Format("{0} - FCF [{1}]", getText(1049), getText(162)); }
        }

        string LegendCH4EmissionFactor
        {
            get { return string.Format("{0} [{1}]", getText(1054), getText(1056)); }
        }

        /// <summary>
        /// Used for the gas 3 factor parameter; the CH4 legend above labels gas 2 and the oxidation
        /// factor legend labels gas 1, all on the same factor column.
        /// </summary>
        string LegendN2OEmissionFactor
        {
            get { return string.Format("{0} [{1}]", getText(1114), getText(1113)); }
        }

        string LegendOxidationFactor
        {
            get { return string.Format("{0} - OF [{1}]", getText(1050), getText(162)); }
        }

        /// <summary>
        /// Only forwards the worksheet name and XML element name to the base class; every other
        /// setting is made in InitializeIpccDataTable.
        /// </summary>
        public ws4C1_1(string worksheetName, string xmlElementName)
            :base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// The inventory-only overload does nothing. Seeding needs the country code, so it is done
        /// in the overload that takes a Country.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// Counts base rows for the inventory and country pair and returns false only when that
        /// count is zero. A single existing row, standard or custom, is enough to report the
        /// worksheet as initialized.
        /// </summary>
        public override bool InventoryDataInitialized(Inventory inventory, Country country)
        {
            var cmd = CmdFactory.getDbCommand();

            var query = string.Empty;

            query = "SELECT COUNT(*) FROM worksheet_4C1_1_base WHERE ";
            query = query + "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            query = query + "country_code = '" + country.Code + "'";
            cmd.CommandText = query;

            // The unboxing cast needs executeScalar to return a boxed Int32; a count of another
            // type would throw here instead of comparing.
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Seeds the worksheet for one inventory and country. It creates one base row per
        /// associated component, plus three empty detail rows under it, and then stores a starting
        /// calculation type for each associated gas. Running it twice for the same pair would
        /// create a second full set, so InventoryDataInitialized is the check that tells whether
        /// seeding has happened.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {
            #region Fill table with default waste composition
            var cmd = CmdFactory.getDbCommand();
            var cmdInner = CmdFactory.getDbCommand();
            var query = string.Empty;

            // Lists components that the association table links to 4.C.1 and this worksheet.
            // Ordering by the association ID fixes the insert order and therefore the order of the
            // new record_id values.
            query = "SELECT a.waste_composition_type_id, b.waste_component_id ";
            query += "FROM wcl_msw_components a, ipcc_waste_component_ass b ";
            query += "WHERE ";
            query += "a.ID = b.waste_component_id AND ";
            query += "b.ipcc_code = '4.C.1' AND ";
            query = query + "b.worksheet = '" + WorksheetName + "' ";
            query += "ORDER BY b.ID";
            cmd.CommandText = query;

            // The callback runs once per component row while the reader is open. The inserts go
            // through cmdInner, so the command that owns the open reader is not given new text
            // mid-read.
            CmdExecutor.executeReader(
                cmd, (rd) =>
                {
                    // A seeded base row starts with a NULL amount and an empty activity notation
                    // key. The custom text columns are left out, so standard rows get no custom
                    // text.
                    query = "INSERT INTO worksheet_4C1_1_base (inventory_id, country_code, ipcc_code, ";
                    query += "composition_type_id, component_id, amount_incinerated, a_nk) VALUES (";
                    query += inventory.InventoryId.ToString() + ", '" + country.Code + "', ";
                    query += "'4.C.1', " + rd["waste_composition_type_id"].ToString() + ", ";
                    query += rd["waste_component_id"].ToString() + ", NULL, '')";
                    cmdInner.CommandText = query;
                    CmdExecutor.executeNonQuery(cmdInner);

                    // Read right after the insert so it returns the record_id just generated for
                    // this base row, which then keys the three detail rows.
                    query = "SELECT @@IDENTITY";
                    cmdInner.CommandText = query;
                    var record_id = (int)CmdExecutor.executeScalar(cmdInner);

                    // Gas ids 1, 2 and 3 are the gases whose emissions AddEmissions adds to
                    // em_co2, em_ch4 and em_n2o. Each base row gets a detail row for every one of
                    // them, so the inner join in FillWorksheetData finds the row whatever gas is
                    // current.
                    var gasIds = new List<Int16>();
                    gasIds.Add(1);
                    gasIds.Add(2);
                    gasIds.Add(3);

                    foreach (var gasId in gasIds)
                    {
                        query = "INSERT INTO worksheet_4C1_1 (record_id, gas_id, dry_matter_content, carbon_fraction, ";
                        query += "carbon_fraction_fossil, factor, e_nk, documentation) VALUES (";
                        query += record_id.ToString() + ", " + gasId.ToString() + ", NULL, NULL, NULL, NULL, '', NULL)";
                        cmdInner.CommandText = query;
                        CmdExecutor.executeNonQuery(cmdInner);
                    }                    
                }
            );
            #endregion

            #region Fill table with default calculation types
            // Gives each gas linked to this category and worksheet the dry matter weight calculation
            // type as its starting choice.
            query = string.Format(@"INSERT INTO selected_calculation_type(inventory_id, country_code, ipcc_code, worksheet, gas_id, calculation_type_id) 
                                    SELECT {0}, '{1}', '{2}', '{3}', gas_id, {4}
                                    FROM ipcc_gas_ass
                                    WHERE ipcc_code = '{2}'
                                      AND worksheet = '{3}'",
                                inventory.InventoryId, 
                                country.Code, 
                                "4.C.1",
                                WorksheetName,
                                CalculationTypeForWaste.DryMatterWeight);
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
            #endregion
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies every base row of the source inventory under the target inventory. The query has
        /// no country or category filter, so all countries' rows are copied. Each copy gets a new
        /// record_id, and the source's detail rows are re-keyed to it. Last, the stored calculation
        /// type choices for 4.C.1 and this worksheet are copied, so the target computes with the
        /// same choices.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            var cmd = CmdFactory.getDbCommand();
            var cmdInner = CmdFactory.getDbCommand();
            var query = string.Empty;

            query = "SELECT record_id, country_code, ipcc_code, composition_type_id, component_id, amount_incinerated, a_nk, ";
            query += "composition_type_custom, component_custom ";
            query += "FROM worksheet_4C1_1_base WHERE ";
            query = query + "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = query;

            // Inserts go through cmdInner while cmd's reader is still iterating the source rows.
            CmdExecutor.executeReader(
                cmd, (rd) =>
                {
                    query = "INSERT INTO worksheet_4C1_1_base (inventory_id, country_code, ipcc_code, ";
                    query += "composition_type_id, component_id, amount_incinerated, a_nk, ";
                    query += "composition_type_custom, component_custom) VALUES (";
                    query += targetInventory.InventoryId.ToString() + ", '" + rd["country_code"].ToString() + "', ";
                    query += "'" + rd["ipcc_code"].ToString() + "', " + rd["composition_type_id"].ToString() + ", ";
                    query += rd["component_id"].ToString() + ", " + Utilities.FormatNumberToQueryValue(rd["amount_incinerated"]) + ", ";
                    query += "'" + rd["a_nk"].ToString() + "', ";
                    query += Utilities.FormatStringToQueryValue(rd["composition_type_custom"], "NULL") + ", ";
                    query += Utilities.FormatStringToQueryValue(rd["component_custom"], "NULL") + ")";
                    cmdInner.CommandText = query;
                    CmdExecutor.executeNonQuery(cmdInner);

                    // Fetched immediately after the insert, so it is the new target base row's key
                    // and not the source record_id still held in rd.
                    query = "SELECT @@IDENTITY";
                    cmdInner.CommandText = query;
                    int record_id = (int)CmdExecutor.executeScalar(cmdInner);

                    // A single INSERT ... SELECT duplicates all gas rows of the source record at
                    // once, putting the new record_id in place of the old one and keeping every
                    // parameter, notation key and documentation text.
                    query = "INSERT INTO worksheet_4C1_1 (record_id, gas_id, dry_matter_content, carbon_fraction, ";
                    query += "carbon_fraction_fossil, factor, e_nk, documentation) ";
                    query += "SELECT " + record_id.ToString() + ", gas_id, dry_matter_content, carbon_fraction, ";
                    query += "carbon_fraction_fossil, factor, e_nk, documentation ";
                    query += "FROM worksheet_4C1_1 WHERE ";
                    query += "record_id = " + rd["record_id"].ToString();
                    cmdInner.CommandText = query;
                    CmdExecutor.executeNonQuery(cmdInner);
                }
            );

            // Copies the per-gas calculation type rows with only inventory_id replaced, keeping
            // country, category, worksheet and gas as they are in the source.
            query = "INSERT INTO selected_calculation_type (inventory_id, country_code, ipcc_code, worksheet, gas_id, calculation_type_id) ";
            query = query + "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, worksheet, gas_id, calculation_type_id ";
            query += "FROM selected_calculation_type WHERE ";
            query = query + "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '4.C.1' AND ";
            query = query + "worksheet = '" + WorksheetName + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Builds the grid schema and registers the row identifier and timeseries parameters.
        /// Parameters are addressed by position: index 0 is the activity amount in the base table,
        /// and indexes 1 to 6 are detail-table parameters, each pinned to one gas_id and given
        /// index 0 as parent. Adding or reordering a parameter shifts these hard-coded indexes.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;

            ipccDataTable.TableName = "worksheet_4C1_1_base";

            // Timeseries rows are identified by composition and component. The two Extras carry
            // the custom text columns, so custom rows, which all share id 1000, can still be told
            // apart in FillRowIdentifiersDataIndexer and FindDataRowByIdentifier.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            RowIdentifier.Extras.Add("composition_type_custom");
            RowIdentifier.Extras.Add("component_custom");

            Parameters.Clear();

            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(col);

            // Defaults to Custom because a row created in the grid is always a user row; AddRow
            // writes every new row with composition and component id 1000.
            col = new DataColumn("row_type", System.Type.GetType("System.Enum"));
            col.DefaultValue = RowType.Custom;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("composition_type_id", System.Type.GetType("System.Int32"));
            // 1000 is the id that FillWorksheetData maps to RowType.Custom and that AddRow writes,
            // so a new grid row starts out marked as custom.
            col.DefaultValue = 1000;
            ipccDataTable.Columns.Add(col);
            // The Expression is a correlated subquery that looks up the composition name for each
            // base row, and the parameter exposes it under the column name wcomposition.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, Int32>(col.Table.TableName, "wcomposition", LegendWasteCategory, "composition_type_id")
            {
                Expression = "(SELECT cl.composition_type FROM wcl_waste_composition_type cl WHERE cl.ID = " + ipccDataTable.TableName + ".composition_type_id)"
            });

            col = new DataColumn("component_id", System.Type.GetType("System.Int32"));
            col.DefaultValue = 1000;
            ipccDataTable.Columns.Add(col);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, Int32>(col.Table.TableName, "wcomponent", LegendTypeOfWaste, "component_id")
            {
                Expression = "(SELECT cl.component FROM wcl_msw_components cl WHERE cl.ID = " + ipccDataTable.TableName + ".component_id)"
            });

            // Both name columns refuse nulls, so a row cannot be stored in the grid without a
            // composition and component text. For custom rows these texts are what AddRow and
            // ModifyRow write into the custom columns.
            col = new DataColumn("composition_type", System.Type.GetType("System.String"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("component", System.Type.GetType("System.String"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("amount_incinerated", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            // The amount is activity data stored in the base table, and a_nk holds its notation
            // key. This is Parameters[0], the parent of all per-gas parameters below.
            Parameters.Add(new TimeseriesParameter<double?, Int32>(col, LegendAmount, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("dry_matter_content", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            // Detail parameters name worksheet_4C1_1 explicitly because their values live in the
            // detail table rather than in the grid table named worksheet_4C1_1_base.
            Parameters.Add(new TimeseriesParameter<double?, Int32>("worksheet_4C1_1", col.ColumnName, LegendDMContent, ParameterType.Other, "e_nk"));
            // Pinning gas_id to 1 means dry matter content is read and written only on the gas 1
            // detail row. The same holds for the carbon fraction and fossil carbon fraction
            // parameters that follow.
            Parameters[1].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<Int16>("gas_id", 1)));
            Parameters[1].ParentParameter = Parameters[0];

            col = new DataColumn("carbon_fraction", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, Int32>("worksheet_4C1_1", col.ColumnName, LegendCarbonFraction, ParameterType.Other, "e_nk"));
            Parameters[2].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<Int16>("gas_id", 1)));
            Parameters[2].ParentParameter = Parameters[0];

            col = new DataColumn("carbon_fraction_fossil", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, Int32>("worksheet_4C1_1", col.ColumnName, LegendFossilCarbonFraction, ParameterType.Other, "e_nk"));
            Parameters[3].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<Int16>("gas_id", 1)));
            Parameters[3].ParentParameter = Parameters[0];

            col = new DataColumn("factor", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            // The factor column is registered three times with different gas_id keys and legends.
            // For gas 1 it is the oxidation factor used in the carbon formula, and for gases 2 and
            // 3 it is the CH4 and N2O emission factor, as ComputeEmissions uses it.
            Parameters.Add(new TimeseriesParameter<double?, Int32>("worksheet_4C1_1", col.ColumnName, LegendOxidationFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[4].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<Int16>("gas_id", 1)));
            Parameters[4].ParentParameter = Parameters[0];
            Parameters.Add(new TimeseriesParameter<double?, Int32>("worksheet_4C1_1", col.ColumnName, LegendCH4EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[5].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<Int16>("gas_id", 2)));
            Parameters[5].ParentParameter = Parameters[0];
            Parameters.Add(new TimeseriesParameter<double?, Int32>("worksheet_4C1_1", col.ColumnName, LegendN2OEmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[6].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<Int16>("gas_id", 3)));
            Parameters[6].ParentParameter = Parameters[0];

            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            ipccDataTable.Columns.Add(col);

            // Both notation key columns default to an empty string, matching the '' that seeding,
            // clearing and the fallback values in AddRow write, rather than NULL.
            col = new DataColumn("a_nk", System.Type.GetType("System.String"));
            col.DefaultValue = string.Empty;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("e_nk", System.Type.GetType("System.String"));
            col.DefaultValue = string.Empty;
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Loads the grid for the current inventory, country, category and gas, with one grid row
        /// per base row. The first SELECT joins the lookup tables to get standard names. The UNION
        /// SELECT takes rows whose ids are both 1000 and uses their custom texts as names. Rows
        /// whose ids have no match in the lookup tables and are not 1000/1000 are not loaded.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = string.Empty;

            ipccDataTable.Clear();

            try
            {
                query = "SELECT a.record_id, a.composition_type_id, a.component_id, ";
                query += "wct.composition_type, cmp.component, a.amount_incinerated, a.a_nk, ";
                query += "b.gas_id, b.dry_matter_content, b.carbon_fraction, b.carbon_fraction_fossil, b.factor, ";
                query += "b.e_nk, b.documentation ";
                query += "FROM worksheet_4C1_1_base a, worksheet_4C1_1 b, wcl_waste_composition_type wct, ";
                query += "wcl_msw_components cmp WHERE ";
                query += "a.record_id = b.record_id AND ";
                query += "wct.ID = a.composition_type_id AND ";
                query += "cmp.ID = a.component_id AND ";
                query = query + "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query = query + "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query = query + "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                // Filtering the detail table to the current gas gives each base row exactly one
                // matching detail row, since every base row has one detail row per gas.
                query = query + "b.gas_id = " + ShrItems.Gas.Id.ToString() + " ";

                query += "UNION SELECT a2.record_id, a2.composition_type_id, a2.component_id, ";
                query += "a2.composition_type_custom as composition_type, a2.component_custom as component, a2.amount_incinerated, a2.a_nk, ";
                query += "b2.gas_id, b2.dry_matter_content, b2.carbon_fraction, b2.carbon_fraction_fossil, b2.factor, ";
                query += "b2.e_nk, b2.documentation ";
                query += "FROM worksheet_4C1_1_base a2, worksheet_4C1_1 b2 WHERE ";
                query += "a2.record_id = b2.record_id AND ";
                query += "a2.composition_type_id = 1000 AND ";
                query += "a2.component_id = 1000 AND ";
                query = query + "a2.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query = query + "a2.country_code = '" + ShrItems.Country.Code + "' AND ";
                query = query + "a2.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                query = query + "b2.gas_id = " + ShrItems.Gas.Id.ToString() + " ";

                // Sorting by both ids first groups rows by composition and component. The text
                // columns then order the custom rows, which share the same ids, by their names.
                query += "ORDER BY composition_type_id, component_id, composition_type, component";
                cmd.CommandText = query;

                CmdExecutor.executeReader(
                    cmd, (rd) =>
                    {
                        DataRow row = ipccDataTable.NewRow();

                        row["record_id"] = rd["record_id"];

                        row["composition_type_id"] = rd["composition_type_id"];
                        row["component_id"] = rd["component_id"];

                        // Example: composition 1 with component 17 gives MSWTotal, composition 1
                        // with any other component gives MSWComponent, composition 1000 gives
                        // Custom, and composition 4 gives Default.
                        switch ((int)row["composition_type_id"])
                        {
                            case 1:
                                {
                                    switch ((int)row["component_id"])
                                    {
                                        case 17:
                                            row["row_type"] = RowType.MSWTotal;
                                            break;

                                        default:
                                            row["row_type"] = RowType.MSWComponent;
                                            break;
                                    }
                                }

                                break;

                            case 1000:
                                row["row_type"] = RowType.Custom;
                                break;

                            default:
                                row["row_type"] = RowType.Default;
                                break;
                        }

                        row["composition_type"] = rd["composition_type"];
                        row["component"] = rd["component"];
                        row["amount_incinerated"] = rd["amount_incinerated"];
                        row["dry_matter_content"] = rd["dry_matter_content"];
                        row["carbon_fraction"] = rd["carbon_fraction"];
                        row["carbon_fraction_fossil"] = rd["carbon_fraction_fossil"];
                        row["factor"] = rd["factor"];
                        row["documentation"] = rd["documentation"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk"];

                        ipccDataTable.Rows.Add(row);
                    });
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
        }

        /// <summary>
        /// Stores a grid row that the user added as a custom base row with ids 1000/1000, putting
        /// the composition and component texts into the custom columns. The new record_id is
        /// written back into the DataRow so ModifyRow and DeleteRow can address it later.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string query = "";
            var cmd = CmdFactory.getDbCommand();

            query = "INSERT INTO worksheet_4C1_1_base (inventory_id, country_code, ipcc_code, ";
            query += "composition_type_id, component_id, amount_incinerated, a_nk, ";
            query += "composition_type_custom, component_custom) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + ShrItems.Country.Code + "', ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', 1000, 1000, ";
            query += Utilities.FormatNumberToQueryValue(row["amount_incinerated"]) + ", ";
            query += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            query += Utilities.FormatStringToQueryValue(row["composition_type"], "NULL") + ", ";
            query += Utilities.FormatStringToQueryValue(row["component"], "NULL") + ")";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = "SELECT @@IDENTITY";
            cmd.CommandText = query;
            var record_id = (int)CmdExecutor.executeScalar(cmd);

            // Without this assignment the DataRow would keep no key, and a later edit or delete in
            // the same session could not find its database record.
            row["record_id"] = record_id;

            // A detail row is created for each of gases 1 to 3. Only the row for the current gas
            // receives the grid values; the other two start empty with an empty notation key. The
            // row therefore appears when the user switches gas, because FillWorksheetData needs a
            // detail row for the chosen gas.
            var gasIds = new List<Int16>();
            gasIds.Add(1);
            gasIds.Add(2);
            gasIds.Add(3);

            foreach (var gasId in gasIds)
            {
                if (ShrItems.Gas.Id == gasId)
                {
                    query = "INSERT INTO worksheet_4C1_1 (record_id, gas_id, dry_matter_content, carbon_fraction, ";
                    query += "carbon_fraction_fossil, factor, e_nk, documentation) VALUES (";
                    query += record_id.ToString() + ", " + gasId.ToString() + ", ";
                    query += Utilities.FormatNumberToQueryValue(row["dry_matter_content"]) + ", ";
                    query += Utilities.FormatNumberToQueryValue(row["carbon_fraction"]) + ", ";
                    query += Utilities.FormatNumberToQueryValue(row["carbon_fraction_fossil"]) + ", ";
                    query += Utilities.FormatNumberToQueryValue(row["factor"]) + ", ";
                    query += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
                    query += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
                }
                else
                {
                    query = "INSERT INTO worksheet_4C1_1 (record_id, gas_id, dry_matter_content, carbon_fraction, ";
                    query += "carbon_fraction_fossil, factor, e_nk, documentation) VALUES (";
                    query += record_id.ToString() + ", " + gasId.ToString() + ", NULL, NULL, NULL, NULL, '', NULL)";
                }

                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes back an edited grid row in two updates: base fields by record_id, then detail
        /// fields by record_id and the current gas. The other gases' detail rows keep their values.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            var cmd = CmdFactory.getDbCommand();

            // Update the base worksheet
            RowType rowType = (RowType)row["row_type", DataRowVersion.Original];
            query = "UPDATE worksheet_4C1_1_base SET ";
            // Only rows that were loaded as custom get their texts written to the custom columns.
            // Standard rows take their names from the lookup tables, so their name cells are not
            // stored.
            if (rowType == RowType.Custom)
            {
                query = query + "composition_type_custom = " + Utilities.FormatStringToQueryValue(row["composition_type"], "''") + ", ";
                query = query + "component_custom = " + Utilities.FormatStringToQueryValue(row["component"], "''") + ", ";
            }
            query = query + "amount_incinerated = " + Utilities.FormatNumberToQueryValue(row["amount_incinerated"]) + ", ";
            // Doubling single quotes keeps a quote typed in the notation key from ending the SQL
            // string literal.
            query = query + "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "' ";
            query = query + "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Update the worksheet details
            query = "UPDATE worksheet_4C1_1 SET ";
            query = query + "dry_matter_content = " + Utilities.FormatNumberToQueryValue(row["dry_matter_content"]) + ", ";
            query = query + "carbon_fraction = " + Utilities.FormatNumberToQueryValue(row["carbon_fraction"]) + ", ";
            query = query + "carbon_fraction_fossil = " + Utilities.FormatNumberToQueryValue(row["carbon_fraction_fossil"]) + ", ";
            query = query + "factor = " + Utilities.FormatNumberToQueryValue(row["factor"]) + ", ";
            query = query + "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "', ";
            query = query + "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE ";
            query = query + "record_id = " + row["record_id"].ToString() + " AND ";
            query = query + "gas_id = " + ShrItems.Gas.Id.ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deletes a grid row from the database only if it was loaded as a custom row. Standard
        /// rows return without any database change, so they reappear on the next load. Values are
        /// read from the Original version because ADO.NET throws when reading current values of a
        /// row marked deleted.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            RowType rowType = (RowType)row["row_type", DataRowVersion.Original];

            if (rowType != RowType.Custom)
            {
                return;
            }

            string query = "";
            var cmd = CmdFactory.getDbCommand();

            // Delete the record from the base worksheet
            query = "DELETE FROM worksheet_4C1_1_base WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete the record from worksheet details
            query = "DELETE FROM worksheet_4C1_1 WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Defines the default-factor table columns to match what fillEFTable selects from
        /// default_4C_factor: gas, management type, composition type, value and remark.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn col = null;

            col = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
            efTable.Columns.Add(col);

            col = new DataColumn("mgmt_type", System.Type.GetType("System.String"));
            efTable.Columns.Add(col);

            col = new DataColumn("waste_composition_type_id", System.Type.GetType("System.Int32"));
            efTable.Columns.Add(col);

            col = new DataColumn("value", System.Type.GetType("System.Double"));
            efTable.Columns.Add(col);

            col = new DataColumn("remark", System.Type.GetType("System.String"));
            efTable.Columns.Add(col);
        }

        /// <summary>
        /// Loads every default factor row for the current category into efTable, one DataRow per
        /// database row. The table is not cleared here, so clearing is left to InitializeEFTable.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            var cmd = CmdFactory.getDbCommand();

            string query = "";

            // value is wrapped in brackets as a quoted identifier because it is used as a column
            // name.
            query =
                @"SELECT gas_id, mgmt_type, waste_composition_type_id, [value], remark
                    FROM default_4C_factor WHERE ipcc_code='" + ShrItems.IpccCategory.IpccCode + "'";

            DataRow row = null;
            cmd.CommandText = query;
            CmdExecutor.executeReader(
                cmd, (data) =>
                {
                    row = efTable.NewRow();
                    row["gas_id"] = data["gas_id"];
                    row["mgmt_type"] = data["mgmt_type"];
                    row["waste_composition_type_id"] = data["waste_composition_type_id"];
                    row["value"] = data["value"];
                    row["remark"] = data["remark"];

                    efTable.Rows.Add(row);
                }
            );
        }

        /// <summary>
        /// Sums one gas's emissions for a year over the given categories and the current country.
        /// For gas 1 the formula is amount × dry matter × carbon fraction × fossil carbon fraction
        /// × oxidation factor × 44/12, the carbon to CO2 mass ratio. Example: 10 × 0.9 × 0.5 × 0.4
        /// × 1 = 1.8, and × 44/12 = 6.6. Any NULL factor makes that row's product NULL, which SUM
        /// skips.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, Int16 gasId)
        {
            var cmd = CmdFactory.getDbCommand();

            string query = "";
            string field = "SUM(a.amount_incinerated * d.dry_matter_content * d.carbon_fraction * ";
            field += "d.carbon_fraction_fossil * d.factor * 44/12)";

            // For every gas id above 1 the emission is just amount × factor; for example, 10 × 0.2
            // gives 2 in the unit identified by em_unit_id.
            if (gasId > 1)
            {
                field = "SUM(a.amount_incinerated * d.factor)";
            }

            var calcType = Managers.MngExtendedCalcType.getStoredCalculationType(inventoryYear, "4.C.1", WorksheetName, (int)gasId);
            // With no stored calculation type for this gas, the method returns zero in Gg without
            // running the query.
            if (calcType == null)
            {
                return new Emission(gasId, 0, "Gg");
            }

            try
            {
                Emission emission;

                var caseClause = string.Empty;
                // DMW excludes the MSW total row (composition 1, component 17) so the components
                // are summed. AMW excludes the MSW components and keeps the total. Rows of any
                // other composition are counted in both cases. Any other abbreviation adds no
                // filter.
                switch (calcType.Abbreviation)
                {
                    case "DMW":
                        caseClause = "((a.composition_type_id <> 1) OR ";
                        caseClause += "((a.composition_type_id = 1) AND (a.component_id <> 17)))";
                        break;

                    case "AMW":
                        caseClause = "((a.composition_type_id <> 1) OR ";
                        caseClause += "((a.composition_type_id = 1) AND (a.component_id = 17)))";
                        break;

                    default:
                        break;
                }

                query = "SELECT " + field + " as emissions, c.em_unit_id, d.e_nk AS e_nk ";
                query += "FROM worksheet_4C1_1_base a, worksheet_4C1_1 d, inventory b, ipcc_gas_ass c ";
                query += "WHERE ";
                query += "a.record_id = d.record_id AND ";
                query += "a.inventory_id = b.inventory_id AND ";
                query += "c.ipcc_code = a.ipcc_code AND ";
                query += "c.gas_id = d.gas_id AND ";
                query = query + "c.worksheet = '" + WorksheetName + "' AND ";
                query = query + "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query = query + "b.[year] = " + inventoryYear.ToString() + " AND ";
                query = query + "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query = query + "d.gas_id = " + gasId.ToString() + " ";
                query = query + (caseClause.Length > 0 ? "AND " + caseClause + " " : string.Empty);
                // Grouping by emission unit and notation key returns one sum per combination. Each
                // becomes an Emission and is combined with +=, starting from null; if no row comes
                // back, zero Gg is returned.
                query += "GROUP BY c.em_unit_id, d.e_nk";

                cmd.CommandText = query;

                emission = null;
                CmdExecutor.executeReader(
                    cmd, (rd) =>
                    {
                        emission += new Emission(gasId, rd);
                    });

                return emission ?? new Emission(gasId, 0, "Gg");
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
        }

        /// <summary>
        /// Returns incinerated amounts for a year and the current country as Activity objects.
        /// There is one per notation key and activity unit, with an empty description. The row
        /// filter keeps every composition other than 1 and, within composition 1, only the MSW
        /// total, matching the AMW case of ComputeEmissions.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            var cmd = CmdFactory.getDbCommand();
            var actList = new List<Activity>();

            // IIF(ISNULL(...)) counts a NULL amount as 0, so a group whose amounts are all NULL
            // reports 0 instead of NULL.
            string query =
                $@"SELECT NULL AS description, w.a_nk, SUM (IIF(ISNULL(w.amount_incinerated), 0, w.amount_incinerated)) AS activity, 
	                                       ipcc_ws_ass.activity_unit_id
                                    FROM ((worksheet_4C1_1_base w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
	                                      INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                    WHERE i.year = {inventoryYear} 
                                      AND w.country_code = '{ShrItems.Country.Code}' 
                                      AND ipcc_ws_ass.worksheet = '{WorksheetName}'
                                      AND ((w.composition_type_id <> 1) OR ((w.composition_type_id = 1) AND (w.component_id = 17)))
                                    GROUP BY NULL, w.a_nk, ipcc_ws_ass.activity_unit_id";
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, data =>
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        /// <summary>
        /// Reads the activity data uncertainty bounds for this worksheet, country, inventory and
        /// category. If several rows match, the last one read wins. If none match, adLimits keeps
        /// the values it came with.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            var cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            query = query + "country_code = '" + ShrItems.Country.Code + "' AND ";
            query = query + "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query = query + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_4C1_1'";
            cmd.CommandText = query;

            CmdExecutor.executeReader(
                cmd, (data) =>
                {
                    // The unboxing casts need both columns to be non-null doubles; a NULL bound in
                    // the table would throw here.
                    adLimits.LowerLimit = (double)data["ad_u_lower"];
                    adLimits.UpperLimit = (double)data["ad_u_upper"];
                }
            );
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties, with a gas filter as well, because emission factor
        /// bounds are kept separately for each gas.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = string.Empty;

            query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            query = query + "country_code = '" + ShrItems.Country.Code + "' AND ";
            query = query + "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query = query + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_4C1_1' AND ";
            query = query + "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = query;

            CmdExecutor.executeReader(
                cmd, (data) =>
                {
                    efLimits.LowerLimit = (double)data["ef_u_lower"];
                    efLimits.UpperLimit = (double)data["ef_u_upper"];
                }
            );
        }

        /// <summary>
        /// Stores activity data bounds by trying an UPDATE first. When it changes no row, an INSERT
        /// with the same key fields creates the record, so one call works whether or not bounds
        /// were saved before.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = string.Empty;

            query = "UPDATE uncertainty_ad_ext SET ";
            query = query + "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query = query + "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query = query + "country_code = '" + ShrItems.Country.Code + "' AND ";
            query = query + "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query = query + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_4C1_1'";
            cmd.CommandText = query;

            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                query = query + "'" + ShrItems.Country.Code + "', ";
                query = query + param.InventoryId.ToString() + ", ";
                query = query + "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_4C1_1', ";
                query = query + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query = query + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id added to both the
        /// key and the inserted columns.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = string.Empty;

            query = "UPDATE uncertainty_ef_ext SET ";
            query = query + "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query = query + "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            query += "WHERE ";
            query = query + "country_code = '" + ShrItems.Country.Code + "' AND ";
            query = query + "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query = query + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_4C1_1' AND ";
            query = query + "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = query;

            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                query = query + "'" + ShrItems.Country.Code + "', ";
                query = query + param.InventoryId.ToString() + ", ";
                query = query + "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_4C1_1', ";
                query = query + param.Gas.Id.ToString() + ", ";
                query = query + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query = query + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes one record element per base row of the current inventory, country and category.
        /// The record holds a worksheet4C11 element with the base fields, then one data element per
        /// detail row covering all gases. The child order must match what SaveXmlRecord expects,
        /// since it reads forward with ReadToFollowing.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            var cmd = CmdFactory.getDbCommand();
            var innerCommand = CmdFactory.getDbCommand();
            var query = string.Empty;
            var xmlRecordElement = default(XmlElement);
            var xmlElement = default(XmlElement);
            var xmlDataElement = default(XmlElement);
            var schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            int record_id = -1;

            // Custom texts are exported together with the ids, so an import can rebuild custom
            // rows that have no lookup entry.
            query = "SELECT record_id, ipcc_code, country_code, composition_type_id, component_id, amount_incinerated, a_nk, ";
            query += "composition_type_custom, component_custom ";
            query += "FROM worksheet_4C1_1_base WHERE ";
            query = query + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query = query + "country_code = '" + ShrItems.Country.Code + "' AND ";
            query = query + "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;

            CmdExecutor.executeReader(
                cmd, (rd) =>
                {
                    record_id = (int)rd["record_id"];
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet4C11");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteCompositionTypeId");
                    xmlDataElement.InnerText = System.Convert.ToInt32(rd["composition_type_id"]).ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteComponentId");
                    xmlDataElement.InnerText = System.Convert.ToInt32(rd["component_id"]).ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("amountIncinerated");
                    if (rd["amount_incinerated"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["amount_incinerated"]);
                    }
                    else
                    {
                        // A NULL column becomes an empty element carrying a nil attribute in the
                        // XML Schema instance namespace. SaveXmlRecord checks that attribute and
                        // writes NULL instead of parsing text.
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    xmlDataElement.InnerText = (string)rd["a_nk"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("compositionTypeCustom");
                    if (rd["composition_type_custom"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["composition_type_custom"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("componentCustom");
                    if (rd["component_custom"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["component_custom"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    if (record_id != -1)
                    {
                        // The inner query uses its own command because cmd's reader is still open
                        // on the base rows.
                        query = "SELECT gas_id, dry_matter_content, carbon_fraction, carbon_fraction_fossil, factor, e_nk, documentation ";
                        query += "FROM worksheet_4C1_1 WHERE ";
                        query += "record_id = " + record_id.ToString();
                        innerCommand.CommandText = query;

                        XmlElement data = null;
                        CmdExecutor.executeReader(
                            innerCommand, (innerRd) =>
                            {
                                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("data");

                                data = xmlRootElement.OwnerDocument.CreateElement("gasId");
                                data.InnerText = innerRd["gas_id"].ToString();
                                xmlDataElement.AppendChild(data);

                                data = xmlRootElement.OwnerDocument.CreateElement("dmContent");
                                if (innerRd["dry_matter_content"] != DBNull.Value)
                                {
                                    data.InnerText = Utilities.ToCultureInvariantString(innerRd["dry_matter_content"]);
                                }
                                else
                                {
                                    data.SetAttribute("nil", schemaInstanceURI, "true");
                                }
                                xmlDataElement.AppendChild(data);

                                data = xmlRootElement.OwnerDocument.CreateElement("dmCFraction");
                                if (innerRd["carbon_fraction"] != DBNull.Value)
                                {
                                    data.InnerText = Utilities.ToCultureInvariantString(innerRd["carbon_fraction"]);
                                }
                                else
                                {
                                    data.SetAttribute("nil", schemaInstanceURI, "true");
                                }
                                xmlDataElement.AppendChild(data);

                                data = xmlRootElement.OwnerDocument.CreateElement("fossilCFraction");
                                if (innerRd["carbon_fraction_fossil"] != DBNull.Value)
                                {
                                    data.InnerText = Utilities.ToCultureInvariantString(innerRd["carbon_fraction_fossil"]);
                                }
                                else
                                {
                                    data.SetAttribute("nil", schemaInstanceURI, "true");
                                }
                                xmlDataElement.AppendChild(data);

                                data = xmlRootElement.OwnerDocument.CreateElement("factor");
                                if (innerRd["factor"] != DBNull.Value)
                                {
                                    data.InnerText = Utilities.ToCultureInvariantString(innerRd["factor"]);
                                }
                                else
                                {
                                    data.SetAttribute("nil", schemaInstanceURI, "true");
                                }
                                xmlDataElement.AppendChild(data);

                                data = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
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
                            }
                        );

                        // The record is attached to the root only after all its data children are
                        // built, so each record is complete when added.
                        xmlRecordElement.AppendChild(xmlElement);
                        xmlRootElement.AppendChild(xmlRecordElement);
                    }
                }
            );
        }

        /// <summary>
        /// Imports one exported record by reading its elements in the exact order
        /// FillXmlWorksheetData writes them, since the reader only moves forward. Records whose
        /// category is not in ipccList are skipped entirely. Custom records (id 1000) are inserted
        /// as new base and detail rows; standard records update the existing row found by
        /// inventory, category, country and both ids.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            var cmd = CmdFactory.getDbCommand();
            var ipccCode = string.Empty;
            var wasteCompositionTypeId = string.Empty;
            var wasteComponentId = string.Empty;
            var amountIncinerated = string.Empty;
            var adNotationKey = string.Empty;
            var compositionTypeCustom = string.Empty;
            var componentCustom = string.Empty;
            var query = string.Empty;

            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            // The callback gets the raw code before it is wrapped in quotes for use in SQL.
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("wasteCompositionTypeId");
            // Numbers pass through ToQueryNumber, so any text that does not parse as an
            // invariant-culture number becomes NULL in the SQL.
            wasteCompositionTypeId = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("wasteComponentId");
            wasteComponentId = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("amountIncinerated");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                amountIncinerated = "NULL";
            }
            else
            {
                amountIncinerated = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Quotes are doubled inside the literal, as in ModifyRow, so the text cannot end the
            // SQL string early.
            adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("compositionTypeCustom");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                compositionTypeCustom = "NULL";
            }
            else
            {
                compositionTypeCustom = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            xmlRecord.ReadToFollowing("componentCustom");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                componentCustom = "NULL";
            }
            else
            {
                componentCustom = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            int record_id = -1;

            // This is a text comparison against what ToQueryNumber returned, so only the exact
            // string 1000 takes the insert branch.
            if (wasteCompositionTypeId == "1000")
            {
                query = "INSERT INTO worksheet_4C1_1_base (inventory_id, country_code, ipcc_code, ";
                query += "composition_type_id, component_id, amount_incinerated, a_nk, ";
                query += "composition_type_custom, component_custom) VALUES (";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + ShrItems.Country.Code + "', ";
                query += ipccCode + ", ";
                query += "1000, ";
                query += "1000, " + amountIncinerated + ", " + adNotationKey + ", ";
                query += compositionTypeCustom + ", " + componentCustom + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);

                query = "SELECT @@Identity";
                cmd.CommandText = query;
                record_id = (int)CmdExecutor.executeScalar(cmd);
            }
            else
            {
                // Standard rows are never inserted on import. If the target inventory has no
                // seeded row with these ids, the update changes nothing, and the lookup that
                // follows leaves record_id at -1.
                query = "UPDATE worksheet_4C1_1_base SET ";
                query = query + "amount_incinerated = " + amountIncinerated + ", ";
                query = query + "a_nk = " + adNotationKey + " ";
                query += "WHERE ";
                query = query + "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                query = query + "ipcc_code = " + ipccCode + " AND ";
                query = query + "country_code = '" + ShrItems.Country.Code + "' AND ";
                query = query + "composition_type_id = " + wasteCompositionTypeId + " AND ";
                query = query + "component_id = " + wasteComponentId;
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);

                query = string.Format(
                    $@"SELECT record_id FROM worksheet_4C1_1_base 
                                    WHERE inventory_id = {ShrItems.CurrentInventory.InventoryId} 
                                      AND ipcc_code = {ipccCode} 
                                      AND country_code = '{ShrItems.Country.Code}'
                                      AND composition_type_id = {wasteCompositionTypeId}
                                      AND component_id = {wasteComponentId}");
                cmd.CommandText = query;
                var s = CmdExecutor.executeScalar(cmd);
                // A missing row returns null or DBNull, which leaves record_id at -1. In that case
                // all data elements of this record are skipped.
                if (s != null && s != DBNull.Value)
                {
                    record_id = (int)s;
                }
            }

            if (record_id != -1)
            {
                // Each following data element gives one gas's values, read in the exported order:
                // gas id, dry matter, carbon fraction, fossil fraction, factor, notation key,
                // documentation.
                while (xmlRecord.ReadToFollowing("data"))
                {
                    xmlRecord.ReadToFollowing("gasId");
                    var gasId = ToQueryNumber(xmlRecord.ReadString());

                    xmlRecord.ReadToFollowing("dmContent");
                    string dmContent;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        dmContent = "NULL";
                    }
                    else
                    {
                        dmContent = ToQueryNumber(xmlRecord.ReadString());
                    }

                    xmlRecord.ReadToFollowing("dmCFraction");
                    string dmCFraction = string.Empty;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        dmCFraction = "NULL";
                    }
                    else
                    {
                        dmCFraction = ToQueryNumber(xmlRecord.ReadString());
                    }

                    xmlRecord.ReadToFollowing("fossilCFraction");
                    string fossilCFraction;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        fossilCFraction = "NULL";
                    }
                    else
                    {
                        fossilCFraction = ToQueryNumber(xmlRecord.ReadString());
                    }

                    xmlRecord.ReadToFollowing("factor");
                    string factor;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        factor = "NULL";
                    }
                    else
                    {
                        factor = ToQueryNumber(xmlRecord.ReadString());
                    }

                    xmlRecord.ReadToFollowing("emNotationKey");
                    var emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

                    xmlRecord.ReadToFollowing("documentation");
                    var documentation = string.Empty;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        documentation = "NULL";
                    }
                    else
                    {
                        documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
                    }

                    // Custom base rows were just inserted and have no detail rows yet, so details
                    // are inserted. Standard rows already have seeded detail rows for every gas,
                    // so those are updated by record and gas.
                    if (wasteCompositionTypeId == "1000")
                    {
                        query = "INSERT INTO worksheet_4C1_1 (record_id, gas_id, dry_matter_content, carbon_fraction, ";
                        query += "carbon_fraction_fossil, factor, e_nk, documentation) VALUES (";
                        query += record_id.ToString() + ", " + gasId + ", " + dmContent + ", " + dmCFraction + ", ";
                        query += fossilCFraction + ", " + factor + ", " + emNotationKey + ", " + documentation + ")";
                    }
                    else
                    {
                        query = "UPDATE worksheet_4C1_1 SET ";
                        query = query + "dry_matter_content = " + dmContent + ", ";
                        query = query + "carbon_fraction = " + dmCFraction + ", ";
                        query = query + "carbon_fraction_fossil = " + fossilCFraction + ", ";
                        query = query + "factor = " + factor + ", ";
                        query = query + "e_nk = " + emNotationKey + ", ";
                        query = query + "documentation = " + documentation + " ";
                        query += "WHERE ";
                        query = query + "record_id = " + record_id + " AND ";
                        query = query + "gas_id = " + gasId;
                    }

                    cmd.CommandText = query;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Adds this worksheet's emissions for the given year and categories to the summary row,
        /// converted to Gg. Gas 1 goes to em_co2, gas 2 to em_ch4 and gas 3 to em_n2o. Each column
        /// must already hold a double for the unboxing cast.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1).ToGg().Value;
            row["em_ch4"] = (double)row["em_ch4"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)2).ToGg().Value;
            row["em_n2o"] = (double)row["em_n2o"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)3).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Empties the worksheet for one inventory, category and current country while keeping the
        /// seeded structure. Standard base rows and their detail rows stay, with values set to NULL
        /// and notation keys to ''. Custom rows are removed along with their details. The details
        /// are handled before the final delete because the loop finds custom detail rows through
        /// their base rows.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            var cmd = CmdFactory.getDbCommand();
            var innerCmd = CmdFactory.getDbCommand();
            int recId;
            int wasteCompositionTypeId;
            var query = string.Empty;

            query = "UPDATE worksheet_4C1_1_base SET ";
            query += "amount_incinerated = NULL, ";
            query += "a_nk = '' ";
            query += "WHERE ";
            query = query + "inventory_id = " + inventoryId.ToString() + " AND ";
            query = query + "ipcc_code = '" + ipccCode + "' AND ";
            query = query + "country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = "SELECT record_id, composition_type_id FROM worksheet_4C1_1_base WHERE ";
            query = query + "inventory_id = " + inventoryId.ToString() + " AND ";
            query = query + "ipcc_code = '" + ipccCode + "' AND ";
            query = query + "country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = query;

            recId = -1;
            // Each base row is handled through innerCmd, because cmd's reader is open. Detail rows
            // of custom records are deleted, and those of standard records are cleared for all
            // gases.
            CmdExecutor.executeReader(
                cmd, (data) =>
                {
                    // A NULL record_id becomes -1, so the statement built below matches no detail
                    // row.
                    recId = data["record_id"] != DBNull.Value ? System.Convert.ToInt32(data["record_id"]) : -1;
                    wasteCompositionTypeId = Utilities.Convert2Int32OrDefault(data["composition_type_id"], 0);

                    if (wasteCompositionTypeId == 1000)
                    {
                        query = "DELETE FROM worksheet_4C1_1 WHERE record_id = " + recId.ToString();
                    }
                    else
                    {
                        query = "UPDATE worksheet_4C1_1 SET ";
                        query += "dry_matter_content = NULL, ";
                        query += "carbon_fraction = NULL, ";
                        query += "carbon_fraction_fossil = NULL, ";
                        query += "factor = NULL, ";
                        query += "e_nk = '', ";
                        query += "documentation = NULL ";
                        query += "WHERE ";
                        query += "record_id = " + recId;
                    }

                    innerCmd.CommandText = query;
                    CmdExecutor.executeNonQuery(innerCmd);
                }
            );

            // Runs after the loop, since the custom base rows had to be read there to find their
            // detail rows.
            query = "DELETE FROM worksheet_4C1_1_base WHERE ";
            query = query + "inventory_id = " + inventoryId.ToString() + " AND ";
            query = query + "ipcc_code = '" + ipccCode + "' AND ";
            query = query + "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "composition_type_id = 1000";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        #region Default Row Identifier
        /// <summary>
        /// Fills the row identifier table with one row per distinct composition and component pair
        /// of the category and country. There is no inventory filter, so rows from every inventory
        /// count. Sorting includes the custom texts, so custom rows with the same ids 1000 stay
        /// separate.
        /// </summary>
        protected override void FillRowIdentifiersDataIndexer(IpccCategory ipcc, Country country)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = string.Empty;

            query = "SELECT DISTINCT ";
            query += "(SELECT cl.composition_type FROM wcl_waste_composition_type cl WHERE cl.ID = worksheet_4C1_1_base.composition_type_id) AS wcomposition, ";
            query += "composition_type_id, ";
            query += "(SELECT cl.component FROM wcl_msw_components cl WHERE cl.ID = worksheet_4C1_1_base.component_id) AS wcomponent, component_id, ";
            query += "composition_type_custom, component_custom ";
            query += "FROM worksheet_4C1_1_base WHERE ";
            query = query + "ipcc_code = '" + ipcc.IpccCode + "' AND ";
            query = query + "country_code = '" + country.Code + "' ";
            query += "ORDER BY composition_type_id, component_id, composition_type_custom, component_custom";
            cmd.CommandText = query;

            CmdExecutor.executeReader(
                cmd, (rd) =>
                {
                    DataRow row = DataTable.NewRow();

                    ITimeseriesCell cell;

                    foreach (var timeseriesParameter in RowIdentifier.ActiveParameters)
                    {
                        cell = timeseriesParameter.NewCell(rd);

                        // For texts, to use the correct 'custom' value
                        if ((int)rd["composition_type_id"] == 1000 && timeseriesParameter.DbColumnName == "wcomposition")
                        {
                            cell.Value = rd["composition_type_custom"];
                        }

                        if ((int)rd["component_id"] == 1000 && timeseriesParameter.DbColumnName == "wcomponent")
                        {
                            cell.Value = rd["component_custom"];
                        }

                        // Set the column value
                        row[timeseriesParameter.DbColumnName] = cell;
                    }

                    DataTable.Rows.Add(row);
                });
        }

        /// <summary>
        /// Finds the identifier row that a database record belongs to. For each active parameter's
        /// primary keys, standard ids are compared directly. For custom cells (id 1000), the
        /// displayed value is compared with the record's custom text instead, so two custom rows
        /// differ by name. The first full match is returned, or null if none matches.
        /// </summary>
        protected override DataRow FindDataRowByIdentifier(DataRowCollection rows, IDataRecord rd)
        {
            if (RowIdentifier.ActiveParameters.Count == 0)
            {
                // With no active identifier parameters every record maps to the first row.
                return rows[0];
            }

            foreach (DataRow row in rows)
            {
                Boolean match = true;

                foreach (var timeseriesParameter in RowIdentifier.ActiveParameters)
                {
                    var ts = row[timeseriesParameter.DbColumnName] as ITimeseriesCell;
                    foreach (var primaryKey in timeseriesParameter.PrimaryKeyDefinitionList.Items)
                    {
                        //For custom 'composition_type'
                        if (primaryKey.Key == "composition_type_id" 
                            && ts.PrimaryKeys.Items[primaryKey.Key].Equals(1000))
                        {
                            match &= ts.ToExcelValue().Equals(rd["composition_type_custom"]);
                        }
                        else if (primaryKey.Key == "component_id" 
                            && ts.PrimaryKeys.Items[primaryKey.Key].Equals(1000))
                        {
                            match &= ts.ToExcelValue().Equals(rd["component_custom"]);
                        }
                        else
                        {
                            match &= ts.PrimaryKeys.Items[primaryKey.Key].Equals(rd[primaryKey.Key]);
                        }
                    }
                }

                if (match)
                {
                    return row;
                }
            }

            return null;
        }

        /// <summary>
        /// Blanks and locks cells that the current calculation type does not use. The type is the
        /// one stored for gas 1 in the cell's inventory year, and it is applied to every gas. A
        /// null calcType matches neither abbreviation, so nothing is locked by those rules.
        /// </summary>
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            int inventoryId = Inventory.GetIdByYear((short)rd["year"]);
            var calcType = Managers.MngExtendedCalcType.getStoredCalculationType(inventoryId, ShrItems.IpccCategory.IpccCode, WorksheetName, 1);

            switch (tsCell.Parameter.DbColumnName)
            {
                // Under AMW the MSW components are locked, and under DMW the MSW total is locked.
                // Example: with DMW, composition 1 component 17 loses its amount and fraction
                // values, while composition 1 component 3 stays editable.
                case @"amount_incinerated":
                case @"dry_matter_content":
                case @"carbon_fraction":
                case @"carbon_fraction_fossil":
                    {
                        // MSW components are not editable for 'AMW'
                        if (calcType?.Abbreviation == "AMW" 
                            && (int)rd["composition_type_id"] == 1 
                            && (int)rd["component_id"] != 17)
                        { 
                            tsCell.Value = null;
                            tsCell.IsEditable = false;
                        }

                        // The MSW total is not editable for 'DMW'
                        if (calcType?.Abbreviation == "DMW"
                            && (int)rd["composition_type_id"] == 1
                            && (int)rd["component_id"] == 17)
                        {
                            tsCell.Value = null;
                            tsCell.IsEditable = false;
                        }

                        break;
                    }

                case @"factor":
                    {
                        // Only gas 1's factor follows the calculation type, since it is the
                        // oxidation factor in the carbon formula. The cast needs gas_id to be an
                        // Int16.
                        if ((short)rd["gas_id"] == 1)
                        {
                            // MSW components are not editable for 'AMW'
                            if (calcType?.Abbreviation == "AMW" 
                                && (int)rd["composition_type_id"] == 1
                                && (int)rd["component_id"] != 17)
                            {
                                tsCell.Value = null;
                                tsCell.IsEditable = false;
                            }

                            // The MSW total is not editable for 'DMW'
                            if (calcType?.Abbreviation == "DMW" 
                                && (int)rd["composition_type_id"] == 1 
                                && (int)rd["component_id"] == 17)
                            {
                                tsCell.Value = null;
                                tsCell.IsEditable = false;
                            }

                            break;
                        }

                        // For the other gases only the MSW total is editable
                        if ((int)rd["composition_type_id"] == 1
                            && (int)rd["component_id"] != 17)
                        {
                            tsCell.Value = null;
                            tsCell.IsEditable = false;
                        }

                        break;
                    }
            }
        }
        private void updateDataForCurrentCalculationType()
        {
            var cmd = CmdFactory.getDbCommand();
            var cmdInner = CmdFactory.getDbCommand();
            var query = string.Empty;

            var calcType = Managers.MngExtendedCalcType.getStoredCalculationType(ShrItems.CurrentInventory.InventoryId, "4.C.1", WorksheetName, (int)ShrItems.Gas.Id);
            switch (calcType.Abbreviation)
            {
                case "AMW":
                    query = "SELECT record_id FROM worksheet_4C1_1_base WHERE ";
                    query = query + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                    query = query + "country_code = '" + ShrItems.Country.Code + "' AND ";
                    query += "composition_type_id = 1 AND ";
                    query += "component_id <> 17";
                    break;

                case "DMW":
                    query = "SELECT record_id FROM worksheet_4C1_1_base WHERE ";
                    query = query + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                    query = query + "country_code = '" + ShrItems.Country.Code + "' AND ";
                    query += "composition_type_id = 1 AND ";
                    query += "component_id = 17";
                    break;

                default:
                    return;
            }

            cmd.CommandText = query;
            CmdExecutor.executeReader(
                cmd, (rd) =>
                {
                    query = "UPDATE worksheet_4C1_1_base SET ";
                    query += "amount_incinerated = NULL, ";
                    query += "a_nk = '' WHERE ";
                    query = query + "record_id = " + rd["record_id"].ToString();
                    cmdInner.CommandText = query;
                    CmdExecutor.executeNonQuery(cmdInner);

                    query = "UPDATE worksheet_4C1_1 SET ";
                    query += "dry_matter_content = NULL, ";
                    query += "carbon_fraction = NULL, ";
                    query += "carbon_fraction_fossil = NULL, ";
                    query += "factor = NULL, ";
                    query += "e_nk = '', ";
                    query += "documentation = NULL WHERE ";
                    query = query + "record_id = " + rd["record_id"].ToString() + " AND ";
                    query = query + "gas_id = " + ShrItems.Gas.Id;
                    cmdInner.CommandText = query;
                    CmdExecutor.executeNonQuery(cmdInner);
                }
            );
        }
        #endregion

        /// <summary>
        /// Returns the total incinerated amount of composition 1 for an inventory and country, or
        /// null for any other composition. The sum covers every composition 1 base row across
        /// categories, components and total alike. It is null when no row matches or every amount
        /// is NULL.
        /// </summary>
        public double? GetAmountIncinerated(Inventory inventory, Country country, int wasteCompositionId)
        {
            if (wasteCompositionId != 1)
            {
                return null;
            }

            var cmd = CmdFactory.getDbCommand();
            var query = string.Empty;

            query = "SELECT SUM(amount_incinerated) FROM worksheet_4C1_1_base WHERE ";
            query = query + "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            query = query + "country_code = '" + country.Code + "' AND ";
            query = query + "composition_type_id = " + wasteCompositionId.ToString();
            cmd.CommandText = query;

            var result = CmdExecutor.executeScalar(cmd);
            if (result == null || result == DBNull.Value)
            {
                return null;
            }

            return (double)result;
        }

        /// <summary>
        /// Returns the input text unchanged when it parses as an invariant-culture float, otherwise
        /// "NULL". Example: "12.5" and "1E3" pass through, while "12,5" and an empty string become
        /// NULL, because Float allows a decimal point and exponent but no group separator.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? value : "NULL";
        }
    }
}
