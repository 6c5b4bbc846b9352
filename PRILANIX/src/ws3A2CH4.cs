/*
 * Keeps the worksheet_3A2_CH4 table in step with a DataTable, emission totals and XML. The table
 * has one row per 3A animal record and associated gas, holding an emission factor, notation keys
 * and documentation. initializeWsData seeds the rows that are missing, and loading, copying,
 * importing and inventory setup all call it first so they see a complete set. FillWorksheetData
 * fills the table whose columns InitializeIpccDataTable defines, and AddRow, ModifyRow and
 * DeleteRow write edits back. ComputeEmissions sums factor times livestock amount and feeds
 * AddEmissions and the uncertainty table. Queries are scoped by the inventory, country and
 * category that ShrItems holds at call time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Holds no fields of its own. Every query is built as SQL text and run through CmdExecutor,
    /// with inventory, country and category read from ShrItems each time a method runs.
    /// </summary>
    class ws3A2CH4 : AWorksheetExt
    {
        /// <summary>
        /// The worksheet name doubles as a table name. AddRow, ModifyRow, DeleteRow and
        /// SaveXmlRecord write into it, and several queries filter ipcc_gas_ass.worksheet by it. It
        /// has to equal worksheet_3A2_CH4 for those statements to reach the same table that the
        /// hard-coded queries read.
        /// </summary>
        public ws3A2CH4(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) { }

        #region AWorksheetExt implementierung
        /// <summary>
        /// Seeding default rows is the only worksheet-level setup. Rows are created only for
        /// animals not yet present, so repeated calls add nothing new.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            initializeWsData(inventory.InventoryId);
        }

        /// <summary>
        /// Empty: no uncertainty activity or emission factor data is prepared for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {}

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {}

        /// <summary>
        /// Copies each source factor row into the target inventory by re-pointing it at the
        /// matching animal record there. The source is seeded first so every source animal has a
        /// row to copy. For each source row, the region and livestock of its animal are read, and
        /// the livestock id is mapped through LivestockManager.LivestockCopyIds. The target animal
        /// with the same country, ipcc code, custom region and mapped livestock is then looked up.
        /// A new row with the source gas, factor, notation keys and documentation is inserted for
        /// it. A source row with no animal, or with no target match, throws and stops the copy.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(
                    Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmdSelectSource = CmdFactory.getDbCommand();
            DbCommand cmdSelectTarget = CmdFactory.getDbCommand();
            DbCommand cmdInsert = CmdFactory.getDbCommand();
            // cmdText is shared by all three nested steps. Each step overwrites it just before
            // assigning its own command text, so every value must be used before the next step
            // builds its own.
            string cmdText = string.Empty;

            initializeWsData(sourceInventory.InventoryId);

            cmdText = string.Format(@"SELECT w.country_code, w.ipcc_code, w.gas_id, w.animal_id,  
								w.ef_value, w.q_nk, w.e_nk, w.documentation
							  FROM worksheet_3A2_CH4 w                                          
							  WHERE w.inventory_id = {0} AND 
								w.country_code = '{1}'", sourceInventory.InventoryId.ToString(),
                                                         ShrItems.Country.Code);
            cmdSelectSource.CommandText = cmdText;

            // Hold the animal record id in the source inventory and in the target inventory for
            // the row being copied.
            Int32 actvtDataIdSource = -1;
            Int32 actvtDataIdTarget = -1;

            CmdExecutor.executeReader(cmdSelectSource,
                delegate(IDataRecord sourceData)
                {
                    // A row without an animal cannot be matched in the target inventory, so the
                    // copy fails outright instead of skipping the row.
                    if (sourceData["animal_id"] == DBNull.Value)
                    {
                        throw new ArgumentNullException("Source actvt data is not set...");
                    }

                    actvtDataIdSource = Convert.ToInt32(sourceData["animal_id"]);

                    // TOP 1 limits the inner reader to a single region and livestock row for the
                    // source animal.
                    cmdText = string.Format(@"SELECT TOP 1 wr.inventory_id, wr.country_code, wr.ipcc_code, wr.custom_region_id, 
                                                 wa.livestock_id
                                          FROM (worksheet_3A_regions wr INNER JOIN worksheet_3A_animals wa ON wr.record_id = wa.ws3A_region_id)                                                
                                          WHERE wa.record_id = {0}",
                                          actvtDataIdSource);
                    cmdSelectTarget.CommandText = cmdText;

                    CmdExecutor.executeReader(cmdSelectTarget,
                        delegate(IDataRecord innerData)
                        {
                            // Finds the target animal by region attributes and the copied
                            // livestock id. The source livestock id is translated by indexing
                            // LivestockCopyIds, so that map must already hold an entry for it.
                            cmdText = string.Format(@"SELECT wa.record_id AS animal_id
                                              FROM (worksheet_3A_regions wr INNER JOIN worksheet_3A_animals wa ON wr.record_id = wa.ws3A_region_id)
                                              WHERE wr.inventory_id = {0}
                                                AND wr.country_code = '{1}'
                                                AND wr.ipcc_code = {2}
                                                AND wr.custom_region_id = {3}
                                                AND wa.livestock_id = {4}",
                                                  targetInventory.InventoryId,
                                                  ShrItems.Country.Code,
                                                  Utilities.FormatStringToQueryValue(innerData["ipcc_code"], "NULL"),
                                                  Utilities.FormatNumberToQueryValue(innerData["custom_region_id"]),
                                                  LivestockManager.LivestockCopyIds[Convert.ToInt32(innerData["livestock_id"])]
                                                  );
                            cmdInsert.CommandText = cmdText;

                            // cmdInsert serves the lookup first. Its CommandText is replaced by
                            // the INSERT only after this scalar result has been read.
                            object result = CmdExecutor.executeScalar(cmdInsert);

                            // Both null and DBNull count as no matching target animal.
                            if (result == DBNull.Value || result == null)
                            {
                                throw new ArgumentNullException("Unable to find actvt data id");
                            }

                            actvtDataIdTarget = Convert.ToInt32(result);

                            // The new row takes the target inventory and target animal id. Code,
                            // gas, factor, notation keys and documentation are carried over from
                            // the source record.
                            cmdText = string.Format(@"INSERT INTO worksheet_3A2_CH4 (inventory_id, country_code, ipcc_code, gas_id, animal_id, 
                                                                         ef_value, q_nk, e_nk, documentation)
                                              VALUES ({0}, '{1}', {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                                              targetInventory.InventoryId,
                                              ShrItems.Country.Code,
                                              Utilities.FormatStringToQueryValue(sourceData["ipcc_code"], "NULL"),
                                              Utilities.FormatNumberToQueryValue(sourceData["gas_id"]),
                                              actvtDataIdTarget,
                                              Utilities.FormatNumberToQueryValue(sourceData["ef_value"]),
                                              Utilities.FormatStringToQueryValue(sourceData["q_nk"], string.Empty),
                                              Utilities.FormatStringToQueryValue(sourceData["e_nk"], string.Empty),
                                              Utilities.FormatStringToQueryValue(sourceData["documentation"], "NULL")
                                              );
                            cmdInsert.CommandText = cmdText;
                            CmdExecutor.executeNonQuery(cmdInsert);

                        });
                }
            );


        }

        /// <summary>
        /// Rebuilds the schema and the row identifiers from scratch, so calling it again leaves one
        /// set of columns and parameters. The table stores neither region nor livestock, so both
        /// identifier parameters derive their labels and keys through SQL subqueries that start
        /// from worksheet_3A2_CH4.animal_id.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn dataColumn = null;

            // A fresh identifier replaces any earlier one, so its parameter list starts empty. The
            // indexes 0 and 1 used below therefore refer to region and livestock, in the order
            // they are added.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            // Region label: the custom region name reached from the row's animal through its 3A
            // region. Right after this, the region_id key is overridden with a subquery returning
            // that region's custom_region_id, so label and key come from the same animal_id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                    "worksheet_3A2_CH4",
                    "region",
                    LegendRegion,
                    "region_id"
                )
                {Expression = @"(SELECT cr.custom_region FROM worksheet_3A_animals wa, worksheet_3A_regions wr, custom_regions cr WHERE 
                                wa.record_id = worksheet_3A2_CH4.animal_id AND
                                wr.record_id = wa.ws3A_region_id AND
                                cr.id = wr.custom_region_id)"}
                );

            ((RowIdentifierParameter<string, int>)RowIdentifier.Parameters[0]).PrimaryKeyDefinitionList.Items["region_id"].Expression = @"
                (SELECT wr.custom_region_id FROM worksheet_3A_regions wr, worksheet_3A_animals wa WHERE
                                wa.record_id = worksheet_3A2_CH4.animal_id AND
                                wa.ws3A_region_id = wr.record_id)";

            // Livestock label: the livestock type name of the animal's livestock. Right after
            // this, the livestock_type_id key is overridden with a subquery returning that
            // livestock's type id, again starting from animal_id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
            (
                "worksheet_3A2_CH4",
                "livestock",
                LegendLivestockCategory,
                "livestock_type_id"
            )
            {
                Expression = @"(SELECT lt.livestock_type FROM livestock_type lt, livestock l, worksheet_3A_animals wa WHERE 
                                lt.id = l.livestock_type_id AND
                                wa.record_id = worksheet_3A2_CH4.animal_id AND
                                l.ID = wa.livestock_id)"
            }
            );

            ((RowIdentifierParameter<string, int>)RowIdentifier.Parameters[1]).PrimaryKeyDefinitionList.Items["livestock_type_id"].Expression = @"
                (SELECT l.livestock_type_id FROM livestock l, worksheet_3A_animals wa WHERE 
                        wa.record_id = worksheet_3A2_CH4.animal_id AND
                        l.id = wa.livestock_id)";


            // Cleared so that re-initialising does not register ef_value a second time.
            Parameters.Clear();

            // record_id allows null because a new row gets its id only when AddRow reads it back
            // after the insert.
            dataColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // ipcc_code and amount are the only columns that reject DBNull.
            dataColumn = new DataColumn("ipcc_code", Type.GetType("System.String"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("gas_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // region and temperature come from the custom region joined in FillWorksheetData. Like
            // livestock_type and amount, they are shown but never written back.
            dataColumn = new DataColumn("region", Type.GetType("System.String"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("temperature", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("livestock_category_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // animal_id links the row to a 3A animal record. Every join and lookup in this class
            // starts from it.
            dataColumn = new DataColumn("animal_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // Defaults to empty text, so a new row shows no type instead of DBNull.
            dataColumn = new DataColumn("livestock_type", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            // Filled from the animal record's livestock_amount. AddRow and ModifyRow never write
            // it.
            dataColumn = new DataColumn("amount", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // Registered while dataColumn still points at ef_value. Moving this call below the
            // next assignment would bind the parameter to q_nk instead. The e_nk column name is
            // passed as the last argument.
            Parameters.Add(new TimeseriesParameter<double?, int>(
                dataColumn,
                LegendEmissionFactor,
                ParameterType.EmissionFactor,
                "e_nk")

                );

            // q_nk and e_nk default to empty text, matching the empty strings that
            // initializeWsData seeds.
            dataColumn = new DataColumn("q_nk", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("e_nk", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("documentation", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Inserts a default row for each 3A animal of the inventory and current country whose
        /// region carries an ipcc code listed in livestock_category_ipcc_ass. Each row gets empty
        /// notation keys and a null factor and documentation. One row is made per gas that
        /// ipcc_gas_ass associates with that code and this worksheet. Animals already holding a row
        /// for the inventory, country and code are skipped, so a repeat call only fills gaps, for
        /// example after new animals were added.
        /// </summary>
        private void initializeWsData(Int32 inventoryId)
        {
            DbCommand cmdDbCommand = CmdFactory.getDbCommand();
            DbCommand cmdInner = CmdFactory.getDbCommand();

            string query = string.Empty;

            query = @"SELECT DISTINCT ipcc_code FROM livestock_category_ipcc_ass";
            cmdDbCommand.CommandText = query;

            CmdExecutor.executeReader(cmdDbCommand,
                delegate(IDataRecord rd)
                {
                    // The NOT IN test is by animal only, not by gas, so an animal that already has
                    // a row for one gas receives no further rows for that code. Apostrophes in the
                    // code are doubled to keep it inside its SQL literal.
                    query = string.Format(@"INSERT INTO worksheet_3A2_CH4 (inventory_id, country_code, ipcc_code, gas_id, animal_id, q_nk, ef_value, e_nk, documentation)
                                    SELECT {0}, '{1}', '{2}', g_ass.gas_id, wa.record_id, '', NULL, '', NULL
                                    FROM ((worksheet_3A_animals wa INNER JOIN worksheet_3A_regions wr ON wa.ws3a_region_id = wr.record_id)
                                          INNER JOIN ipcc_gas_ass g_ass ON (g_ass.ipcc_code = wr.ipcc_code AND g_ass.worksheet = '{3}'))
                                    WHERE wa.record_id NOT IN
                                        (
                                            SELECT DISTINCT animal_id
                                            FROM worksheet_3A2_CH4 
                                            WHERE inventory_id = {0}
                                              AND country_code = '{1}'
                                              AND ipcc_code = '{2}'
                                        )
                                     AND wr.inventory_id = {0}
                                     AND wr.country_code = '{1}'
                                     AND wr.ipcc_code = '{2}'",
                        inventoryId.ToString(), ShrItems.Country.Code, (rd[0]).ToString().Replace("'", "''"), this.WorksheetName);
                    cmdInner.CommandText = query;
                    CmdExecutor.executeNonQuery(cmdInner);
                }
                );
        }

        /// <summary>
        /// Loads the current inventory's rows for the selected category and country. The worksheet
        /// is seeded first so animals added since the last load appear. Inner joins drop any row
        /// whose animal lacks a livestock, livestock type, region or custom region entry. Rows come
        /// ordered by region name, then livestock type.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string query = string.Empty;

            query = string.Format(@"SELECT w.record_id, w.ipcc_code, w.gas_id, w.animal_id, w.q_nk, w.ef_value, 
                                           w.e_nk, w.documentation, l.livestock_category_id, lt.livestock_type,
                                           wa.livestock_amount as amount, cr.custom_region, cr.temperature
                                    FROM worksheet_3A2_CH4 w 
                                         INNER JOIN 
                                                ((((worksheet_3A_animals wa 
                                                  INNER JOIN livestock l ON l.id = wa.livestock_id)
                                                  INNER JOIN livestock_type lt ON lt.id = l.livestock_type_id)
                                                  INNER JOIN worksheet_3A_regions wr ON wr.record_id = wa.ws3A_region_id)
                                                  INNER JOIN custom_regions cr ON cr.id = wr.custom_region_id)
                                         ON w.animal_id = wa.record_id                                                                                                                            
                                    WHERE w.inventory_id = {0} AND w.ipcc_code = '{1}' AND w.country_code = '{2}' 
                                    ORDER BY cr.custom_region, lt.livestock_type
                                    ",
                                            ShrItems.CurrentInventory.InventoryId.ToString(),
                                            ShrItems.IpccCategory.IpccCode.Replace("'", "''"),
                                            ShrItems.Country.Code);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = query;

            // initializing worksheet (if required)
            initializeWsData(ShrItems.CurrentInventory.InventoryId);

            // Existing rows are discarded, so the table holds only what this read returns.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                DataRow row = ipccDataTable.NewRow();
                dbData2Row(data, row);
                ipccDataTable.Rows.Add(row);
            }
            );
        }

        /// <summary>
        /// Copies one joined record into the row. The source names differ for region
        /// (custom_region) and amount (the alias of livestock_amount). The record must carry every
        /// column named here, or the name indexer throws.
        /// </summary>
        private void dbData2Row(IDataRecord source, DataRow target)
        {
            target["record_id"] = source["record_id"];
            target["gas_id"] = source["gas_id"];
            target["ipcc_code"] = source["ipcc_code"];
            target["region"] = source["custom_region"];
            target["temperature"] = source["temperature"];
            target["animal_id"] = source["animal_id"];
            target["livestock_category_id"] = source["livestock_category_id"];
            target["livestock_type"] = source["livestock_type"];
            target["amount"] = source["amount"];
            target["q_nk"] = source["q_nk"];
            target["ef_value"] = source["ef_value"];
            target["e_nk"] = source["e_nk"];
            target["documentation"] = source["documentation"];
        }

        /// <summary>
        /// Inserts the row for the current inventory and country, then stores the new identity in
        /// record_id so that later ModifyRow and DeleteRow calls can target it. Region and
        /// livestock are not written; the row is tied to them only through animal_id.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string sqlCmd = string.Empty;
            DbCommand cmdDbCommand = CmdFactory.getDbCommand();

            sqlCmd = "INSERT INTO " + this.WorksheetName + " (w.inventory_id, w.country_code, w.ipcc_code, w.gas_id, w.animal_id, ";
            sqlCmd += "w.q_nk, w.ef_value, w.e_nk, w.documentation) VALUES (";
            sqlCmd += ShrItems.CurrentInventory.InventoryId + ", ";
            sqlCmd += "'" + ShrItems.Country.Code + "', ";
            sqlCmd += "'" + row["ipcc_code"].ToString().Replace("'", "''") + "', ";
            // gas_id and animal_id are appended as raw values, so both must hold a value for the
            // statement to be valid SQL.
            sqlCmd += row["gas_id"] + ", ";
            sqlCmd += row["animal_id"] + ", ";
            sqlCmd += string.Format("{0}, ", Utilities.FormatStringToQueryValue(row["q_nk"], "''"));
            sqlCmd += string.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["ef_value"]));
            sqlCmd += string.Format("{0}, ", Utilities.FormatStringToQueryValue(row["e_nk"], "''"));
            sqlCmd += string.Format("{0}) ", Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));

            cmdDbCommand.CommandText = sqlCmd;
            CmdExecutor.executeNonQuery(cmdDbCommand);

            // @@Identity returns the last identity generated on the connection. It is read right
            // after the insert, because any insert in between would change the value returned.
            sqlCmd = "SELECT @@Identity";
            cmdDbCommand.CommandText = sqlCmd;

            // The direct cast needs the scalar to be a boxed Int32; any other boxed type throws
            // InvalidCastException.
            row["record_id"] = (Int32) CmdExecutor.executeScalar(cmdDbCommand);
        }

        /// <summary>
        /// Writes only the four editable fields, matched by record_id. ipcc_code, gas_id and
        /// animal_id keep the values they were inserted with.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sqlCmd = string.Empty;
            DbCommand cmdDbCommand = CmdFactory.getDbCommand();

            sqlCmd = "UPDATE " + this.WorksheetName + " SET ";

            sqlCmd += string.Format("q_nk = {0}, ", Utilities.FormatStringToQueryValue(row["q_nk"], "''"));
            sqlCmd += string.Format("ef_value = {0}, ", Utilities.FormatNumberToQueryValue(row["ef_value"]));
            sqlCmd += string.Format("e_nk = {0}, ", Utilities.FormatStringToQueryValue(row["e_nk"], "''"));
            sqlCmd += string.Format("documentation = {0} ", Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));

            sqlCmd += "WHERE record_id = " + row["record_id"];

            cmdDbCommand.CommandText = sqlCmd;
            CmdExecutor.executeNonQuery(cmdDbCommand);
        }

        protected override void DeleteRow(DataRow row)
        {
            string sqlCmd = string.Empty;
            DbCommand cmdDbCommand = CmdFactory.getDbCommand();

            // A deleted row's Current version cannot be read, so the id comes from the Original
            // version.
            sqlCmd = "DELETE FROM " + this.WorksheetName + " WHERE record_id = " + row["record_id", DataRowVersion.Original];

            cmdDbCommand.CommandText = sqlCmd;
            CmdExecutor.executeNonQuery(cmdDbCommand);
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Chooses between two EF table layouts by ipcc code. 3.A.2.a.i, 3.A.2.a.ii, 3.A.2.b and
        /// 3.A.2.h get the default_ef_manure_mng_14 layout; every other code, listed or not, gets
        /// the default_ef_manure_mng_15 layout. fillEFTableManureManagement repeats the same
        /// switch, so both must change together or the fill writes to columns that do not exist.
        /// </summary>
        public void InitializeEFTableManureManagement(IpccEfTable efTable, CrateEFParams param)
        {
            switch (param.IpccCode)
            {
                case "3.A.2.a.i":
                case "3.A.2.a.ii":
                case "3.A.2.b":
                case "3.A.2.h":
                    InitializeEFTableManureManagement14(efTable);
                    break;
                case "3.A.2.c":
                case "3.A.2.d":
                case "3.A.2.e":
                case "3.A.2.f":
                case "3.A.2.g":
                case "3.A.2.j":
                default:
                    InitializeEFTableManureManagement15(efTable);
                    break;
            }

        }

        /// <summary>
        /// Layout: a category id, a livestock label, 19 Double columns (LE10, one named after each
        /// integer 11 through 27, and GE28), then a remark.
        /// </summary>
        private void InitializeEFTableManureManagement14(IpccEfTable efTable)
        {
            efTable.Clear();

            DataColumn dataColumn = null;

            efTable.Columns.Clear();

            #region Initialize dataTable columns
            dataColumn = new DataColumn("livestock_category_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = false;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("custom_livestock_type", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("LE10", Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            // index runs from 11 to 27 inclusive, giving 17 columns named by their number. The
            // fill loop uses the same bounds to copy them.
            for (int index = 11; index < 28; ++index)
            {
                dataColumn = new DataColumn(index.ToString(), Type.GetType("System.Double"));
                dataColumn.AllowDBNull = true;
                efTable.Columns.Add(dataColumn);
            }

            dataColumn = new DataColumn("GE28", Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("remark", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);
            #endregion
        }

        /// <summary>
        /// Layout: a category id, country type, livestock label, three Double values for cool,
        /// temperate and warm, then a remark.
        /// </summary>
        private void InitializeEFTableManureManagement15(IpccEfTable efTable)
        {
            efTable.Clear();

            DataColumn dataColumn = null;

            efTable.Columns.Clear();

            #region Initialize dataTable columns
            dataColumn = new DataColumn("livestock_category_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = false;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("country_type", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("custom_livestock", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("value_cool", Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("value_temperate", Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("value_warm", Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("remark", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);
            #endregion
        }

        /// <summary>
        /// Must dispatch exactly like InitializeEFTableManureManagement so the filled rows match
        /// the prepared columns.
        /// </summary>
        public void fillEFTableManureManagement(IpccEfTable efTable, CrateEFParams param)
        {
            switch (param.IpccCode)
            {
                case "3.A.2.a.i":
                case "3.A.2.a.ii":
                case "3.A.2.b":
                case "3.A.2.h":
                    fillEFTableManureManagement14(efTable, param);
                    break;
                case "3.A.2.c":
                case "3.A.2.d":
                case "3.A.2.e":
                case "3.A.2.f":
                case "3.A.2.g":
                case "3.A.2.j":
                default:
                    fillEFTableManureManagement15(efTable, param);
                    break;
            }
        }
        

        /// <summary>
        /// Reads the defaults for the code's livestock category, matched by category name against
        /// the ipcc name in prilanix. The result is restricted to the country's region id.
        /// </summary>
        private void fillEFTableManureManagement14(IpccEfTable efTable, CrateEFParams param)
        {
            string sqlCmd = string.Empty;
            DbCommand cmdDbCommand = CmdFactory.getDbCommand();

            sqlCmd = String.Format(@"SELECT ef.livestock_category_id, ef.custom_livestock_type, 
                                            ef.LE10, ef.[11], ef.[12], ef.[13], ef.[14], ef.[15], ef.[16], ef.[17], ef.[18], ef.[19], ef.[20], ef.[21], 
                                            ef.[22], ef.[23], ef.[24], ef.[25], ef.[26], ef.[27], ef.GE28, ef.remark, lc.category_name
                                    FROM default_ef_manure_mng_14 ef 
                                         INNER JOIN (cl_livestock_category lc INNER JOIN prilanix ipcc ON lc.category_name = ipcc.ipcc_name)
                                            ON ef.livestock_category_id = lc.id
                                    WHERE ipcc.ipcc_code = '{0}' 
                                      AND region_id = {1}", param.IpccCode.Replace("'", "''"), ShrItems.Country.Region.Id.ToString());

            cmdDbCommand.CommandText = sqlCmd;

            efTable.Clear();
            CmdExecutor.executeReader(cmdDbCommand, delegate(IDataRecord data)
            {
                DataRow row = efTable.NewRow();

                row["livestock_category_id"] = data["livestock_category_id"];
                // Falls back to the category name when no custom label is stored.
                row["custom_livestock_type"] = data["custom_livestock_type"] != DBNull.Value ?
                    data["custom_livestock_type"] :
                    data["category_name"];
                row["LE10"] = data["LE10"];
                // The SELECT brackets the numeric column names 11 to 27; record and row share
                // those names, so one loop copies them all.
                for (int index = 11; index < 28; ++index)
                {
                    row[index.ToString()] = data[index.ToString()];
                }
                row["GE28"] = data["GE28"];
                row["remark"] = data["remark"];
                efTable.Rows.Add(row);
            }
                );        
        }

        /// <summary>
        /// 3.A.2.j is not matched through prilanix but by a fixed category id. Every other code
        /// goes through the category name join. Unlike the _14 defaults, there is no region filter
        /// here.
        /// </summary>
        private void fillEFTableManureManagement15(IpccEfTable efTable, CrateEFParams param)
        {
            string sqlCmd = string.Empty;
            DbCommand cmdDbCommand = CmdFactory.getDbCommand();

            if (param.IpccCode == "3.A.2.j")
            {
                sqlCmd = String.Format(@"SELECT ef.livestock_category_id, ef.country_type, ef.custom_livestock,
                                           ef.value_cool, ef.value_temperate, ef.value_warm, ef.remark, lc.category_name
                                    FROM default_ef_manure_mng_15 ef INNER JOIN cl_livestock_category lc ON ef.livestock_category_id = lc.id
                                    WHERE lc.id = {0}", 11);
            }
            else
            {
                sqlCmd = String.Format(@"SELECT ef.livestock_category_id, ef.country_type, ef.custom_livestock,
                                           ef.value_cool, ef.value_temperate, ef.value_warm, ef.remark, lc.category_name
                                    FROM default_ef_manure_mng_15 ef 
                                         INNER JOIN (cl_livestock_category lc INNER JOIN prilanix ipcc ON lc.category_name = ipcc.ipcc_name)
                                            ON ef.livestock_category_id = lc.id
                                    WHERE ipcc.ipcc_code = '{0}'", param.IpccCode.Replace("'", "''"));
            }

            cmdDbCommand.CommandText = sqlCmd;

            efTable.Clear();
            CmdExecutor.executeReader(cmdDbCommand, delegate(IDataRecord data)
            {
                DataRow row = efTable.NewRow();

                row["livestock_category_id"] = data["livestock_category_id"];
                row["country_type"] = data["country_type"];
                // Same fallback as the _14 table: the category name is used when no custom label
                // is stored.
                row["custom_livestock"] = data["custom_livestock"] != DBNull.Value ?
                    data["custom_livestock"] :
                    data["category_name"];
                row["value_cool"] = data["value_cool"];
                row["value_temperate"] = data["value_temperate"];
                row["value_warm"] = data["value_warm"];
                row["remark"] = data["remark"];
                efTable.Rows.Add(row);
            }
                );
        }

		/// <summary>
		/// Sums ef_value times livestock_amount over the rows of the given year, code list and gas
		/// for the current country, with a missing factor counting as 0. The year is matched
		/// through the inventory table, so every inventory of that year contributes. Groups by
		/// emission unit and e_nk become separate Emission values combined with +. For example,
		/// factor 2.5 on 100 animals plus a null factor on 40 animals gives 250 for their group.
		/// With no matching rows the result is 0 in Gg.
		/// </summary>
		public override Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId)
		{
            DbCommand cmdDbCommand = CmdFactory.getDbCommand();
            string sqlCmd = string.Empty;
            Emission emission = null;

            sqlCmd = String.Format(@"SELECT SUM(IIF(IsNull(ws.ef_value), 0, ws.ef_value) * wa.livestock_amount) AS emissions, 
                                                g_ass.em_unit_id, ws.e_nk AS e_nk
                                    FROM (((worksheet_3A2_CH4 ws 
		                                    INNER JOIN worksheet_3A_animals wa ON wa.record_id = ws.animal_id)
		                                    INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
		                                    INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                    WHERE i.year = {0} 
                                      AND ws.ipcc_code IN ({1}) 
                                      AND ws.gas_id = {2} 
                                      AND ws.country_code = '{4}' 
                                      AND g_ass.worksheet = '{3}'
                                    GROUP BY g_ass.em_unit_id, ws.e_nk",
                                                        inventoryYear,
                                                        IpccAggList.GetQueryFromIpccList(ipccCodeList),
                                                        gasId,
                                                        this.WorksheetName,
                                                        ShrItems.Country.Code);

            cmdDbCommand.CommandText = sqlCmd;
            CmdExecutor.executeReader(cmdDbCommand, delegate(IDataRecord data)
            {
                // On the first record emission is still null, so the total starts from what
                // Emission's addition gives for a null left side.
                emission += new Emission(gasId, data);
            }
                );

            return emission != null ? emission : new Emission(gasId, 0, "Gg"); 
		}

        /// <summary>
        /// Adds this worksheet's CH4 total, in Gg, for the aggregate's codes to em_ch4. The column
        /// must already hold a Double, since a DBNull would fail the cast.
        /// </summary>
        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
        {
            Double ghg;

            ghg = ComputeEmissions(year, ipccAggList.IpccCodeList, (Int16)GhgCrateParams.Gas.CH4).ToGg().Value;

            row["em_ch4"] = (Double)row["em_ch4"] + ghg;
        }

        /// <summary>
        /// Builds one Activity per worksheet row of that year, code and country. The animal's
        /// livestock_amount is the activity, q_nk the notation key, and the unit comes from
        /// ipcc_worksheet_ass. The description is always NULL.
        /// </summary>
        public override IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            string sqlCmd = String.Format(@"
                SELECT NULL AS description, w.q_nk AS a_nk, wa.livestock_amount AS activity, ipcc_ws_ass.activity_unit_id
                FROM (((worksheet_3A2_CH4 w INNER JOIN worksheet_3A_animals wa ON wa.record_id = w.animal_id)
                        INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
                        INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                WHERE i.year = {0} 
                    AND w.ipcc_code = '{1}' 
                    AND w.country_code = '{2}' 
                    AND ipcc_ws_ass.worksheet = 'worksheet_3A2_CH4'",
                inventoryYear,
                ipccCode.Replace("'", "''"),
                ShrItems.Country.Code);

            DbCommand cmdDbCommand = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            // result is the same list object; it is returned once the reader has filled it.
            IList<Activity> result = actList as IList<Activity>;

            cmdDbCommand.CommandText = sqlCmd;
            CmdExecutor.executeReader(cmdDbCommand, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            }
                );

            return result;
        }

		/// <summary>
		/// Produces one row per ipcc code and gas associated with this worksheet, holding
		/// CO2-equivalent emissions for the base year and for year T. The query pairs every
		/// association with each inventory of either year, ordered by ipcc_ord and gas. Grouping
		/// relies on that order bringing rows of one code and gas together. A key change writes the
		/// finished group and starts the next, and the last group is written after the loop.
		/// </summary>
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT) {

            DbCommand cmdDbCommand = CmdFactory.getDbCommand();

            string sqlCmd = "SELECT d.inventory_id, a.ipcc_code, ";
            sqlCmd += "b.ipcc_name, ";
            sqlCmd += "c.gas_id, c.formulae, d.[year] ";
            sqlCmd += "FROM ipcc_gas_ass a, prilanix b, gas c, inventory d WHERE ";
            sqlCmd += "d.[year] IN (" + yearBase + ", " + yearT + ") AND ";
            sqlCmd += "b.ipcc_code = a.ipcc_code AND ";
            sqlCmd += "c.gas_id = a.gas_id AND ";
            sqlCmd += "a.worksheet = '" + this.WorksheetName + "' ";
            sqlCmd += "ORDER BY b.ipcc_ord, a.gas_id";

            cmdDbCommand.CommandText = sqlCmd;

            string category = "";
            string old_ipcc_code = "";
            Int16 old_gas_id = -1;
            string gas = "";
            Double em_base_year = 0;
            Double em_year_t = 0;
            DataRow row = null;

            CmdExecutor.executeReader(
            cmdDbCommand,
            delegate(IDataRecord rd)
            {
                // A key change flushes the group gathered so far, except on the first record, when
                // category is still empty.
                if ((((Int16) rd["gas_id"]) != old_gas_id) || (((string)rd["ipcc_code"]) != old_ipcc_code))
                {
                    if (category != "")
                    {
                        row = uaDataTable.NewRow();
                        row["category"] = category;
                        row["gas"] = gas;
                        row["em_base_year"] = em_base_year;
                        row["em_year_t"] = em_year_t;
                        row["ipcc_code"] = old_ipcc_code;
                        row["gas_id"] = old_gas_id;
                        row["worksheet"] = this.WorksheetName;

                        uaDataTable.Rows.Add(row);
                    }

                    // Totals restart at zero for the new key. From here the old_* variables hold
                    // the current code and gas, and the emission calls below use them.
                    category = (string)rd["ipcc_code"] + " - " + (string)rd["ipcc_name"];
                    gas = (string)rd["formulae"];
                    em_base_year = 0;
                    em_year_t = 0;
                    old_ipcc_code = (string)rd["ipcc_code"];
                    old_gas_id = (Int16) rd["gas_id"];
                }

                // Each record adds the emissions for its own year, and any year other than
                // yearBase counts toward year T. If yearBase equals yearT, everything lands in the
                // base-year total.
                if ((Int16)rd["year"] == yearBase)
                {
                    em_base_year = em_base_year + this.ComputeEmissions(yearBase, new ArrayList() { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;
                }
                else
                {
                    em_year_t = em_year_t + this.ComputeEmissions(yearT, new ArrayList() { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;
                }
            }
            );

            // Writes the last group, which no later key change would flush. Nothing is added when
            // the query returned no rows.
            if (category != "")
            {
                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = gas;
                row["em_base_year"] = em_base_year;
                row["em_year_t"] = em_year_t;
                row["ipcc_code"] = old_ipcc_code;
                row["gas_id"] = old_gas_id;
                row["worksheet"] = this.WorksheetName;

                uaDataTable.Rows.Add(row);
            }
        }
        #endregion

        #region Xml Export
        /// <summary>
        /// Writes one record element per worksheet row of the current inventory, country and given
        /// code. Region and livestock are exported by their local custom_region_id and
        /// livestock_id, which SaveXmlRecord maps back through the import tables. A null factor or
        /// documentation is marked with an xsi:nil attribute instead of empty text.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmdDbCommand = CmdFactory.getDbCommand();
            string schemaInstanceURI = @"http://www.w3.org/2001/XMLSchema-instance";
            string sqlCmd = "SELECT w.gas_id, wr.custom_region_id, wa.livestock_id, w.q_nk, w.ef_value, w.e_nk, w.documentation ";
            sqlCmd += "FROM worksheet_3A2_CH4 w, worksheet_3A_animals wa, worksheet_3A_regions wr WHERE ";
            sqlCmd += "wa.record_id = w.animal_id AND ";
            sqlCmd += "wr.record_id = wa.ws3A_region_id AND ";
            sqlCmd += "w.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            sqlCmd += "w.ipcc_code = '" + ipccCode.Replace("'", "''") + "' AND ";
            sqlCmd += "w.country_code = '" + ShrItems.Country.Code + "'";
            cmdDbCommand.CommandText = sqlCmd;

            CmdExecutor.executeReader(cmdDbCommand,
                delegate(IDataRecord rd)
                {
                    // Children are added in the order ipccCode, gasId, regionId, livestockId,
                    // efValue, adNotationKey, emNotationKey, documentation. SaveXmlRecord reads
                    // them forward in that same order.
                    XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                    XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3A2CH4");
                    XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("regionId");
                    xmlDataElement.InnerText = rd["custom_region_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("livestockId");
                    xmlDataElement.InnerText = rd["livestock_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                    if (rd["ef_value"] != DBNull.Value)
                    {
                        // Culture-invariant text keeps the decimal separator fixed, so
                        // Double.Parse with InvariantCulture can read it back.
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    xmlDataElement.InnerText = rd["q_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = rd["e_nk"].ToString();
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
                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                }
                );
        }

        /// <summary>
        /// Applies one exported record to the existing worksheet row of the current inventory.
        /// Records whose code is not in ipccList are ignored. Otherwise the worksheet is seeded so
        /// the row exists, and the caller is given the code. The xml ids are then turned into local
        /// region and livestock ids and into the animal record. Finally the row's factor, notation
        /// keys and documentation are updated. Because this is an UPDATE, a record with no row for
        /// that gas changes nothing.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmdDbCommand = CmdFactory.getDbCommand();
            string sqlCmd;
            // read ipcc code
            xmlRecord.ReadToFollowing("ipccCode");
            // ReadToFollowing only moves forward, so the fields are read in the order
            // FillXmlWorksheetData writes them.
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            initializeWsData(ShrItems.CurrentInventory.InventoryId);
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("gasId");
            // Parsing and reformatting with the invariant culture reduces each id to plain digits
            // before it goes into SQL. Non-numeric text throws FormatException.
            string gasId = Int32.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            xmlRecord.ReadToFollowing("regionId");
            string regionXmlId = Int32.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            xmlRecord.ReadToFollowing("livestockId");
            string livestockXmlId = Int32.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            xmlRecord.ReadToFollowing("efValue");
            string efValue;
            // The attribute is checked while the reader still sits on the element, before
            // ReadString moves past it, and it is looked up by the xsi prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = "NULL";
            }
            else
            {
                // The R format writes a Double that parses back to the same value, so 0.1 stays
                // 0.1 in the SQL text.
                efValue = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }
            xmlRecord.ReadToFollowing("adNotationKey");
            string qNk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("emNotationKey");
            string eNk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }
            // find local ids
            sqlCmd = string.Format(@"SELECT local_id FROM regions_import WHERE xml_id = {0}", regionXmlId);
            // regions_import and livestock_import map exported ids to this database's ids. Both
            // must hold the record's ids, or the lookups throw.
            cmdDbCommand.CommandText = sqlCmd;
            object result = CmdExecutor.executeScalar(cmdDbCommand);
            if (result == null || result == DBNull.Value)
            {
                throw new ArgumentNullException("Unable to find local region id for xml livestock id: " + livestockXmlId);
            }
            int regionLocalId = Convert.ToInt32(result);
            sqlCmd = string.Format(@"SELECT local_id FROM livestock_import WHERE xml_id = {0}", livestockXmlId);
            cmdDbCommand.CommandText = sqlCmd;
            result = CmdExecutor.executeScalar(cmdDbCommand);
            if (result == null || result == DBNull.Value)
            {
                throw new ArgumentNullException("Unable to find local livestock id for xml livestock id: " + livestockXmlId);
            }
            int livestockLocalId = Convert.ToInt32(result);
            // The animal record is identified by local region, local livestock, inventory, country
            // and code.
            sqlCmd = "SELECT wa.record_id from worksheet_3A_animals wa, worksheet_3A_regions wr WHERE ";
            sqlCmd += "wa.ws3A_region_id = wr.record_id AND ";
            sqlCmd += "wr.custom_region_id = " + regionLocalId + " AND ";
            sqlCmd += "wr.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            sqlCmd += "wr.country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlCmd += "wr.ipcc_code = " + ipccCode + " AND ";
            sqlCmd += "wa.livestock_id = " + livestockLocalId;
            cmdDbCommand.CommandText = sqlCmd;
            result = CmdExecutor.executeScalar(cmdDbCommand);
            if (result == null || result == DBNull.Value)
            {
                throw new ArgumentNullException("Unable to find local ws3A_animal record for xml region and livestock id: " + regionXmlId + ", " + livestockXmlId);
            }
            int animalLocalId = Convert.ToInt32(result);
            // update ws entry
            sqlCmd = "UPDATE " + WorksheetName + " SET ";
            // The row is matched by inventory, country, code, animal and gas.
            sqlCmd += "ef_value = " + efValue + ", ";
            sqlCmd += "q_nk = " + qNk + ", ";
            sqlCmd += "e_nk = " + eNk + ", ";
            sqlCmd += "documentation = " + documentation + " ";
            sqlCmd += "WHERE ";
            sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            sqlCmd += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlCmd += "ipcc_code = " + ipccCode + " AND ";
            sqlCmd += "animal_id = " + animalLocalId + " AND ";
            sqlCmd += "gas_id = " + gasId;
            cmdDbCommand.CommandText = sqlCmd;
            CmdExecutor.executeNonQuery(cmdDbCommand);
        }
        #endregion

        /// <summary>
        /// Does nothing for this worksheet.
        /// </summary>
        public override void ClearDatabaseTables(Int32 inventoryId, string ipccCode)
        { }

        /// <summary>
        /// Column captions are assembled from getText lookups. The emission factor caption wraps
        /// two of them in a kg CH4 unit.
        /// </summary>
        private string LegendRegion
        {
            get { return getText(404); }
        }

        private string LegendLivestockCategory
        {
            get { return string.Format("{0}/{1}", getText(446), getText(566)); }
        }

        private string LegendEmissionFactor
        {
            get { return string.Format("{0} [kg CH4/({1} {2})]", getText(220), getText(581), getText(582)); }
        }
    }
}
