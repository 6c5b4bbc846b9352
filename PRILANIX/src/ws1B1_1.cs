/*
 * Stores and reports one emission worksheet across two tables. The parent table worksheet_1B1_1
 * holds one row per IPCC code per inventory, with the amount of coal produced, documentation, a
 * notation key and activity-data uncertainty bounds. The child table worksheet_1B1_1_data holds
 * one row per gas under each parent record, with the emission factor, emissions, conversion
 * factor, recovered amount, notation key and emission-factor uncertainty bounds. Every parent
 * insert is followed at once by SELECT @@IDENTITY so that the child rows can point at the new
 * record_id. Emissions are computed as c_emissions × d_conversion_factor, minus recovered for gas
 * 2, and code 1.B.1.a.i.4 is kept apart from the coal-produced views and from the c_emissions
 * recomputation.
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
    /// <b>Description:</b> 1B1
    /// </summary>
    internal class ws1B1_1 : AWorksheet, IEnergyBackgroundTable2DataProvider
    {
        #region Class constructor

        /// <summary>
        /// Passes the worksheet name and XML element name straight to AWorksheet, with no setup of
        /// its own.
        /// </summary>
        public ws1B1_1(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
        {
        }

        #endregion Class constructor

        #region AWorksheet methods

        /// <summary>
        /// Seeds a new inventory with five parent rows: four mining rows (1.B.1.a.i.1, i.2, ii.1,
        /// ii.2), each with a gas 1 and a gas 2 child row, then 1.B.1.a.i.4 with only a gas 2 child
        /// row. Each block runs in the same order: parent insert, identity fetch, child inserts. A
        /// child insert placed before its identity fetch would get the previous record's id.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // One command object is reused for every statement here, so each step overwrites
            // CommandText before it executes.
            DbCommand cmd = CmdFactory.getDbCommand();
            string queryInsertWData = string.Empty;
            string queryInsertWEmData = string.Empty;
            string querySelectLastIdentity = string.Empty;
            int recordId;
            EfLimits efLimits = null;
            
            queryInsertWData = "INSERT INTO worksheet_1B1_1 (inventory_id, ipcc_code, category, ";
            queryInsertWData += "subcategory, a_coal_produced, documentation, notation_key, ";
            queryInsertWData += "ad_u_lower, ad_u_upper) VALUES (";
            queryInsertWData += inventory.InventoryId + ", ";
            queryInsertWData += "'1.B.1.a.i.1', ";
            queryInsertWData += "'Underground', ";
            queryInsertWData += "'Mining', ";
            // Coal produced and documentation start as NULL and the notation key as an empty
            // string, so the grid opens blank with activity-data bounds of −5 and +5.
            queryInsertWData += "NULL, NULL, '', -5, 5)";
            cmd.CommandText = queryInsertWData;
            CmdExecutor.executeNonQuery(cmd);

            querySelectLastIdentity = "SELECT @@IDENTITY";
            cmd.CommandText = querySelectLastIdentity;
            // Reads back the record_id of the row just inserted. The unboxing cast needs the
            // scalar to be a boxed int.
            recordId = (int) CmdExecutor.executeScalar(cmd);

            queryInsertWEmData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, d_conversion_factor, notation_key, ";
            queryInsertWEmData += "ef_u_lower, ef_u_upper) VALUES (";
            // The gas 1 child row gets a fixed conversion factor and fixed emission-factor bounds
            // of −50/+100. No emission factor or emissions are stored yet.
            queryInsertWEmData += recordId + ", 1, 0.00000183, '', -50, 100)";
            cmd.CommandText = queryInsertWEmData;
            CmdExecutor.executeNonQuery(cmd);

            // The gas 2 bounds are not fixed. They are derived from the default_ef_1B rows for
            // this code and gas 2 through ComputeDefaultEFUncertainties, which falls back to −5/+5
            // when no default exists.
            CrateUncertaintyParams cParams = new CrateUncertaintyParams();
            cParams.IpccCategory = Managers.MngIpccCategory.GetItem("1.B.1.a.i.1");
            cParams.Gas = Managers.MngGas.GetItem((short) 2);
            efLimits = this.ComputeDefaultEFUncertainties(cParams);
            queryInsertWEmData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, d_conversion_factor, notation_key, ";
            queryInsertWEmData += "ef_u_lower, ef_u_upper) VALUES (";
            queryInsertWEmData += recordId + ", 2, 0.00000067, '', ";
            // The bounds are written through ToCultureInvariantString so that the SQL literal
            // keeps a '.' decimal separator whatever the user's locale is.
            queryInsertWEmData += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            queryInsertWEmData += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
            cmd.CommandText = queryInsertWEmData;
            CmdExecutor.executeNonQuery(cmd);
            
            queryInsertWData = "INSERT INTO worksheet_1B1_1 (inventory_id, ipcc_code, category, ";
            queryInsertWData += "subcategory, a_coal_produced, documentation, notation_key, ";
            queryInsertWData += "ad_u_lower, ad_u_upper) VALUES (";
            queryInsertWData += inventory.InventoryId + ", ";
            queryInsertWData += "'1.B.1.a.i.2', ";
            queryInsertWData += "'Underground', ";
            queryInsertWData += "'Post-Mining', ";
            queryInsertWData += "NULL, NULL, '', -5, 5)";
            cmd.CommandText = queryInsertWData;
            CmdExecutor.executeNonQuery(cmd);

            querySelectLastIdentity = "SELECT @@IDENTITY";
            cmd.CommandText = querySelectLastIdentity;
            recordId = (int) CmdExecutor.executeScalar(cmd);

            queryInsertWEmData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, d_conversion_factor, notation_key, ";
            queryInsertWEmData += "ef_u_lower, ef_u_upper) VALUES (";
            // The post-mining and surface records use wider gas 1 bounds of −66.7/+200 instead of
            // the −50/+100 used for underground mining.
            queryInsertWEmData += recordId + ", 1, 0.00000183, '', -66.7, 200)";
            cmd.CommandText = queryInsertWEmData;
            CmdExecutor.executeNonQuery(cmd);

            // A fresh parameter object is built for each code so that the category of the previous
            // block does not carry over.
            cParams = new CrateUncertaintyParams();
            cParams.IpccCategory = Managers.MngIpccCategory.GetItem("1.B.1.a.i.2");
            cParams.Gas = Managers.MngGas.GetItem((short) 2);
            efLimits = this.ComputeDefaultEFUncertainties(cParams);
            queryInsertWEmData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, d_conversion_factor, notation_key, ";
            queryInsertWEmData += "ef_u_lower, ef_u_upper) VALUES (";
            queryInsertWEmData += recordId + ", 2, 0.00000067, '', ";
            queryInsertWEmData += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            queryInsertWEmData += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
            cmd.CommandText = queryInsertWEmData;
            CmdExecutor.executeNonQuery(cmd);
            
            // Surface mining block, which follows the same parent, identity and two-child pattern
            // as the underground blocks.
            queryInsertWData = "INSERT INTO worksheet_1B1_1 (inventory_id, ipcc_code, category, ";
            queryInsertWData += "subcategory, a_coal_produced, documentation, notation_key, ";
            queryInsertWData += "ad_u_lower, ad_u_upper) VALUES (";
            queryInsertWData += inventory.InventoryId + ", ";
            queryInsertWData += "'1.B.1.a.ii.1', ";
            queryInsertWData += "'Surface', ";
            queryInsertWData += "'Mining', ";
            queryInsertWData += "NULL, NULL, '', -5, 5)";
            cmd.CommandText = queryInsertWData;
            CmdExecutor.executeNonQuery(cmd);

            querySelectLastIdentity = "SELECT @@IDENTITY";
            cmd.CommandText = querySelectLastIdentity;
            recordId = (int) CmdExecutor.executeScalar(cmd);

            queryInsertWEmData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, d_conversion_factor, notation_key, ";
            queryInsertWEmData += "ef_u_lower, ef_u_upper) VALUES (";
            queryInsertWEmData += recordId + ", 1, 0.00000183, '', -66.7, 200)";
            cmd.CommandText = queryInsertWEmData;
            CmdExecutor.executeNonQuery(cmd);

            cParams = new CrateUncertaintyParams();
            cParams.IpccCategory = Managers.MngIpccCategory.GetItem("1.B.1.a.ii.1");
            cParams.Gas = Managers.MngGas.GetItem((short) 2);
            efLimits = this.ComputeDefaultEFUncertainties(cParams);
            queryInsertWEmData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, d_conversion_factor, notation_key, ";
            queryInsertWEmData += "ef_u_lower, ef_u_upper) VALUES (";
            queryInsertWEmData += recordId + ", 2, 0.00000067, '', ";
            queryInsertWEmData += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            queryInsertWEmData += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
            cmd.CommandText = queryInsertWEmData;
            CmdExecutor.executeNonQuery(cmd);

            // Surface post-mining block, which follows the same pattern.
            queryInsertWData = "INSERT INTO worksheet_1B1_1 (inventory_id, ipcc_code, category, ";
            queryInsertWData += "subcategory, a_coal_produced, documentation, notation_key, ";
            queryInsertWData += "ad_u_lower, ad_u_upper) VALUES (";
            queryInsertWData += inventory.InventoryId + ", ";
            queryInsertWData += "'1.B.1.a.ii.2', ";
            queryInsertWData += "'Surface', ";
            queryInsertWData += "'Post-Mining', ";
            queryInsertWData += "NULL, NULL, '', -5, 5)";
            cmd.CommandText = queryInsertWData;
            CmdExecutor.executeNonQuery(cmd);

            querySelectLastIdentity = "SELECT @@IDENTITY";
            cmd.CommandText = querySelectLastIdentity;
            recordId = (int) CmdExecutor.executeScalar(cmd);

            queryInsertWEmData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, d_conversion_factor, notation_key, ";
            queryInsertWEmData += "ef_u_lower, ef_u_upper) VALUES (";
            queryInsertWEmData += recordId + ", 1, 0.00000183, '', -66.7, 200)";
            cmd.CommandText = queryInsertWEmData;
            CmdExecutor.executeNonQuery(cmd);

            cParams = new CrateUncertaintyParams();
            cParams.IpccCategory = Managers.MngIpccCategory.GetItem("1.B.1.a.ii.2");
            cParams.Gas = Managers.MngGas.GetItem((short) 2);
            efLimits = this.ComputeDefaultEFUncertainties(cParams);
            queryInsertWEmData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, d_conversion_factor, notation_key, ";
            queryInsertWEmData += "ef_u_lower, ef_u_upper) VALUES (";
            queryInsertWEmData += recordId + ", 2, 0.00000067, '', ";
            queryInsertWEmData += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            queryInsertWEmData += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
            cmd.CommandText = queryInsertWEmData;
            CmdExecutor.executeNonQuery(cmd);
			
        	// 1.B.1.a.i.4. Emissions of drained gas
            queryInsertWData = "INSERT INTO worksheet_1B1_1 (inventory_id, ipcc_code, category, ";
            // This insert lists only seven columns: ad_u_lower and ad_u_upper are left to the
            // table's defaults, and subcategory is an empty string rather than a label.
            queryInsertWData += "subcategory, a_coal_produced, documentation, notation_key) VALUES (";
            queryInsertWData += inventory.InventoryId + ", ";
            queryInsertWData += "'1.B.1.a.i.4', ";
            queryInsertWData += "'Emissions of drained gas', ";
            queryInsertWData += "'', ";
            queryInsertWData += "NULL, NULL, '')";
            cmd.CommandText = queryInsertWData;
            CmdExecutor.executeNonQuery(cmd);
            querySelectLastIdentity = "SELECT @@IDENTITY";
            cmd.CommandText = querySelectLastIdentity;
            recordId = (int) CmdExecutor.executeScalar(cmd);
            // Only a gas 2 child row is created for 1.B.1.a.i.4, and its ef_u_lower/ef_u_upper are
            // left to the table's defaults. Queries filtered to gas 1 therefore find nothing for
            // this code.
            queryInsertWEmData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, d_conversion_factor, notation_key) VALUES (";
            queryInsertWEmData += recordId + ", 2,0.00000067, '')";
            cmd.CommandText = queryInsertWEmData;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Left empty: the activity-data bounds are written with the rows in
        /// InitializeInventoryWorksheetData.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        /// <summary>
        /// Left empty: the emission-factor bounds are written with the child rows in
        /// InitializeInventoryWorksheetData.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies every parent row of the source inventory into the target inventory, then copies
        /// all of that record's child rows under the new record_id with one INSERT … SELECT. Two
        /// commands are needed because the reader stays open on cmd while innerCmd runs the inserts
        /// and the identity fetch for each row.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            DbCommand innerCmd = CmdFactory.getDbCommand();
            string queryInsertWData = string.Empty;
            string querySelect = string.Empty;
            querySelect = "SELECT record_id, ipcc_code, category, subcategory, a_coal_produced, documentation, ";
            querySelect += "notation_key, ad_u_lower, ad_u_upper ";
            querySelect += "FROM worksheet_1B1_1 WHERE ";
            querySelect += "inventory_id = " + sourceInventory.InventoryId;
            cmd.CommandText = querySelect;
            CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    int recordId;
                    queryInsertWData = "INSERT INTO worksheet_1B1_1 (inventory_id, ipcc_code, category, ";
                    queryInsertWData += "subcategory, a_coal_produced, documentation, notation_key, ";
                    queryInsertWData += "ad_u_lower, ad_u_upper) VALUES (";
                    queryInsertWData += targetInventory.InventoryId + ", ";
                    // ipcc_code, category and notation_key are cast and quoted without a null
                    // check, so the source row must hold non-null values in them.
                    queryInsertWData += "'" + (string) rd["ipcc_code"] + "', ";
                    queryInsertWData += "'" + (string)rd["category"] + "', ";
                    // Nullable columns are written as a SQL NULL keyword when DBNull, and as a
                    // literal otherwise.
                    if (rd["subcategory"] != System.DBNull.Value)
                    {
                        queryInsertWData += "'" + (string)rd["subcategory"] + "', ";
                    }
                    else
                    {
                        queryInsertWData += "NULL, ";
                    }
                    if (rd["a_coal_produced"] != System.DBNull.Value)
                    {
                        queryInsertWData += Utilities.ToCultureInvariantString(rd["a_coal_produced"]) + ", ";
                    }
                    else
                    {
                        queryInsertWData += "NULL, ";
                    }
                    if (rd["documentation"] != System.DBNull.Value)
                    {
                        // Single quotes in documentation are doubled so that the text stays one
                        // SQL string literal: it's becomes 'it''s'.
                        queryInsertWData += "'" + ((string)rd["documentation"]).Replace("'", "''") + "', ";
                    }
                    else
                    {
                        queryInsertWData += "NULL, ";
                    }
                    queryInsertWData += "'" + (string)rd["notation_key"] + "', ";
                    queryInsertWData += Utilities.FormatNumberToQueryValue(rd["ad_u_lower"]) + ", ";
                    queryInsertWData += Utilities.FormatNumberToQueryValue(rd["ad_u_upper"]) + ")";
                    innerCmd.CommandText = queryInsertWData;
                    this.CmdExecutor.executeNonQuery(innerCmd);
                    queryInsertWData = "SELECT @@IDENTITY";
                    innerCmd.CommandText = queryInsertWData;
                    // The new parent id must be fetched before the child copy, because the INSERT
                    // … SELECT below stamps it onto every copied gas row.
                    recordId = (int)this.CmdExecutor.executeScalar(innerCmd);
                    queryInsertWData = "INSERT INTO worksheet_1B1_1_data (record_id, gas_id, b_emission_factor, ";
                    queryInsertWData += "c_emissions, d_conversion_factor, recovered, notation_key, ef_u_lower, ef_u_upper) ";
                    queryInsertWData += "SELECT " + recordId + ", gas_id, b_emission_factor, ";
                    queryInsertWData += "c_emissions, d_conversion_factor, recovered, notation_key, ef_u_lower, ef_u_upper ";
                    queryInsertWData += "FROM worksheet_1B1_1_data WHERE ";
                    // The child rows are selected by the source record's id, read from the outer
                    // reader, so each copy takes only that record's gases.
                    queryInsertWData += "record_id = " + (int)rd["record_id"];
                    innerCmd.CommandText = queryInsertWData;
                    this.CmdExecutor.executeNonQuery(innerCmd);
                }
            );
        }

        /// <summary>
        /// Rebuilds the grid columns in the order listed above, together with the row identifier
        /// and the timeseries parameters. The parameters are addressed by position: 0 is coal
        /// produced, 1 and 2 are the gas 1 and gas 2 emission factors, 3 is gas 2 emissions, and 4
        /// is recovered. Inserting or reordering an Add breaks the indexed PrimaryKeyDefinitionList
        /// and ParentParameter lines that follow.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            //---------------------------------------------------------------------------
            //                              Data Table
            //---------------------------------------------------------------------------
            // 0: Record ID
            // 1: IPCC Code
            // 2: Category
            // 3: Subcategory
            // 4: Amount of Coal Produced
            // 5: Emission Factor
            // 6: Emissions
            // 7: Conversion Factor
            // 8: Methane Recovered
            // 9: Documentation
            //10: Activity Data Notation Key
            //11: Emission Notation Key
            //---------------------------------------------------------------------------

            ipccDataTable.Clear();
            // Rows are cleared before columns so that the table is empty when its schema is
            // replaced.
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            // Initialize Parameter Related Views and Parameters
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            // Clearing the list restarts the indices at 0, which the Parameters[n] lookups below
            // depend on when this method runs again.
            this.Parameters.Clear();


            column = new DataColumn("record_id", typeof(int));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("ipcc_code", typeof(string));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("category", typeof(string));
            column.Caption = this.getText(168);
            column.AllowDBNull = false;
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Rows are identified by ipcc_code, resolved to an IpccCategory and shown under the
            // category caption.
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<IpccCategory, string>(
                    column.Table.TableName,
                    "ipcc_code",
                    this.getText(168),
                    "ipcc_code",
                    false
                )
            );

            column = new DataColumn("subcategory", typeof(string));
            column.Caption = this.getText(170);
            column.AllowDBNull = false;
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            
            // A - Amount of Coal Produced
            column = new DataColumn("a_coal_produced", typeof(double));
            column.Caption = "A\n\rAmount of Coal Produced\n\r(tonne)";
            ipccDataTable.Columns.Add(column);

            // This is the parent-table parameter: it reads a_coal_produced from worksheet_1B1_1
            // with its notation_key and is keyed by record_id. The child parameters below name it
            // as their ParentParameter.
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1B1_1", column.ColumnName, 
                A_AmountOfCoalProduced, ParameterType.ActivityData, "notation_key", "record_id")
            );


            // B - Emission Factor
            column = new DataColumn("b_emission_factor", typeof(double));
            column.Caption = "B\n\rEmission Factor\n\r(m3/tonne)";
            ipccDataTable.Columns.Add(column);

            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1B1_1_data", "b_emission_factor", 
                "CO2 " + B_EmissionFactor, ParameterType.EmissionFactor, "notation_key")
            );
            // Fixing gas_id to 1 limits this parameter to the gas 1 child row of each record.
            Parameters[1].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>(
                    "gas_id",
                    new PrimaryKeyDefinition<short>("gas_id", (short)1)
                )
            );
            // Links the child-table values to the parent record, so each emission-factor cell
            // belongs to the row of its record.
            Parameters[1].ParentParameter = Parameters[0];

            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1B1_1_data", "b_emission_factor", 
                "CH4 " + B_EmissionFactor, ParameterType.EmissionFactor, "notation_key")
            );
            // Same column as Parameters[1], but keyed to gas_id 2. The two emission factors are
            // edited as separate timeseries.
            Parameters[2].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>(
                    "gas_id",
                    new PrimaryKeyDefinition<short>("gas_id", (short)2)
                )
            );
            Parameters[2].ParentParameter = Parameters[0];

            // C - Emissions
            column = new DataColumn("c_emissions", typeof(double));
            // No caption is set, so the header falls back to the column name, as DataColumn does
            // by default.
            ipccDataTable.Columns.Add(column);

            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1B1_1_data", "c_emissions", 
                C_Emissions_CH4, ParameterType.Other, "notation_key")
            );
            // Emissions are exposed only for gas 2, which is the only gas that 1.B.1.a.i.4 has.
            Parameters[3].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>(
                    "gas_id",
                    new PrimaryKeyDefinition<short>("gas_id", (short)2)
                )
            );
            Parameters[3].ParentParameter = Parameters[0];

            // D - Conversion Factor
            column = new DataColumn("d_conversion_factor", typeof(double));
            // The conversion factor is shown read-only and must be non-null: it comes from the
            // seeded child row and is never edited in the grid.
            column.AllowDBNull = false;
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Methane Recovered
            column = new DataColumn("recovered", typeof(double));
            ipccDataTable.Columns.Add(column);

            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_1B1_1_data", "recovered", 
                MethaneRecovered, ParameterType.Other, "notation_key")
            );
            Parameters[4].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>(
                    "gas_id",
                    new PrimaryKeyDefinition<short>("gas_id")
                )
            );
            Parameters[4].ParentParameter = Parameters[0];
            // Documentation
            column = new DataColumn("documentation", typeof(string));
            ipccDataTable.Columns.Add(column);
            // a_key
            column = new DataColumn("a_notation_key", typeof(string));
            // The parent and child rows each have their own notation_key, so the grid carries them
            // as two columns. ModifyRow writes them back to separate tables.
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            // e_key
            column = new DataColumn("e_notation_key", typeof(string));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the grid for the current gas and inventory: one joined row per parent record,
        /// limited to the codes under the current category's parent. It then loads the default
        /// emission factors for the same gas into EmissionFactors.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT a.record_id, a.ipcc_code, a.category, a.subcategory, a.a_coal_produced, ";
            query += "b.b_emission_factor, b.c_emissions, b.d_conversion_factor, b.recovered, ";
            query += "a.documentation, a.notation_key as a_notation_key, b.notation_key as e_notation_key ";
            query += "FROM worksheet_1B1_1 a, worksheet_1B1_1_data b WHERE ";
            query += "a.record_id = b.record_id AND ";
            query += "b.gas_id = " + ShrItems.Gas.Id + " AND ";
            query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            // Matches every code below the parent. If IpccParent were 1.B.1.a, the pattern
            // 1.B.1.a.% would match 1.B.1.a.i.1 through 1.B.1.a.ii.2 and also 1.B.1.a.i.4.
            query += "a.ipcc_code LIKE '" + ShrItems.IpccCategory.IpccParent + ".%' ";
            // 1.B.1.a.i.4 is shown on its own view: selecting it shows only that row, and
            // selecting any other code hides it.
            if (ShrItems.IpccCategory.IpccCode != "1.B.1.a.i.4")
            {
                query += "AND a.ipcc_code <> '1.B.1.a.i.4' ";
            }
            else
            {
                query += "AND a.ipcc_code = '1.B.1.a.i.4' ";
            }
            // Ordering by record_id keeps the rows in the order InitializeInventoryWorksheetData
            // inserted them.
            query += "ORDER BY a.record_id";

            cmd.CommandText = query;

            // Clearing first keeps repeated fills from stacking duplicate rows.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    DataRow newRow = ipccDataTable.NewRow();
                    newRow["record_id"] = rd["record_id"];
                    newRow["ipcc_code"] = rd["ipcc_code"];
                    newRow["category"] = rd["category"];
                    newRow["subcategory"] = rd["subcategory"];
                    newRow["a_coal_produced"] = rd["a_coal_produced"];
                    newRow["b_emission_factor"] = rd["b_emission_factor"];
                    newRow["c_emissions"] = rd["c_emissions"];
                    newRow["d_conversion_factor"] = rd["d_conversion_factor"];
                    newRow["recovered"] = rd["recovered"];
                    newRow["documentation"] = rd["documentation"];
                    newRow["a_notation_key"] = rd["a_notation_key"];
                    newRow["e_notation_key"] = rd["e_notation_key"];
                    ipccDataTable.Rows.Add(newRow);
                }
            );


            // Fill EF Limits
            query = "SELECT ef_id, ipcc_code, gas_id, mining_depth, value, ";
            query += "lower_limit, upper_limit, unit_id ";
            query += "FROM default_ef_1B WHERE ";
            query += "gas_id = " + ShrItems.Gas.Id;
            // Loads every default factor for the gas, for all IPCC codes and mining depths, and
            // leaves any filtering to the users of EmissionFactors. unit_id is selected but not
            // read.
            cmd.CommandText = query;

            ipccDataTable.EmissionFactors.Clear();
            CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    DefaultEf1B ef = new DefaultEf1B();
                    ef.EfId = (int) rd["ef_id"];
                    ef.IpccCode = (string) rd["ipcc_code"];
                    ef.GasId = (short) rd["gas_id"];
                    // The direct casts need mining_depth, value and both limits to be non-null in
                    // each default_ef_1B row for this gas.
                    ef.MiningDepth = (string) rd["mining_depth"];
                    ef.Value = (double) rd["value"];
                    ef.LowerLimit = (double) rd["lower_limit"];
                    ef.UpperLimit = (double) rd["upper_limit"];
                    ipccDataTable.EmissionFactors.Add(ef);
                }
            );
        }

        /// <summary>
        /// Loads the remark saved for this worksheet in the current inventory. The remark is reset
        /// first, so a missing row, a null result or a DBNull value all leave it empty.
        /// </summary>
        protected override void FillWorksheetRemark(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            ipccDataTable.WorksheetRemark = string.Empty;

            query = "SELECT remark FROM worksheet_remark WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "worksheet = '" + WorksheetName + "'";

            cmd.CommandText = query;
            object result = CmdExecutor.executeScalar(cmd);
            if (result != System.DBNull.Value && result != null)
            {
                ipccDataTable.WorksheetRemark = Convert.ToString(result);
            }
        }

        /// <summary>
        /// Left empty: parent rows are created only by InitializeInventoryWorksheetData, so adding
        /// a grid row writes nothing.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Writes one edited grid row back in three steps: the parent's activity data, then the
        /// child data, then a recomputation of c_emissions for the other gases. The recomputation
        /// must come last, because it reads the a_coal_produced value that the first statement just
        /// stored.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string query = string.Empty;

            // Update Data
            query = "UPDATE worksheet_1B1_1 SET ";
            query += "a_coal_produced = " + Utilities.FormatNumberToQueryValue(row["a_coal_produced"]) + ", ";
            // The activity notation key is quoted without escaping, so it must not contain a
            // single quote.
            query += "notation_key = '" + row["a_notation_key"] + "', ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE record_id = " + row["record_id"];
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

			// The cast relies on a_notation_key being non-null, which its column enforces with
			// AllowDBNull false.
			if ((String)row["a_notation_key"] == "IE" || (String)row["a_notation_key"] == "NO")
			{
            	// With an IE or NO activity key, the child values are cleared for every gas of the
            	// record, not only the current one, because this statement has no gas_id
            	// condition.
            	query = "UPDATE worksheet_1B1_1_data SET ";
				query += "b_emission_factor = NULL, ";
	            query += "c_emissions = NULL, ";
	            query += "recovered = NULL, ";
				query += "notation_key = '' ";
	            query += "WHERE record_id = " + row["record_id"];
			}
			else
			{
            	// Otherwise only the current gas's child row takes the grid's emission factor,
            	// emissions, recovered amount and notation key.
            	query = "UPDATE worksheet_1B1_1_data SET ";
	            query += "b_emission_factor = " + Utilities.FormatNumberToQueryValue(row["b_emission_factor"]) + ", ";
	            query += "c_emissions = " + Utilities.FormatNumberToQueryValue(row["c_emissions"]) + ", ";
	            query += "recovered = " + Utilities.FormatNumberToQueryValue(row["recovered"]) + ", ";
				query += "notation_key = '" + row["e_notation_key"] + "' ";
	            query += "WHERE record_id = " + row["record_id"] + " AND ";
	            query += "gas_id = " + ShrItems.Gas.Id;
			}
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
            // Recomputes emissions for the other gases of the record as coal × emission factor.
            // For example, coal 1000 and EF 18 give c_emissions 18000. A NULL in either operand
            // yields NULL. 1.B.1.a.i.4 is excluded because its emissions are entered directly
            // rather than derived.
            query = "UPDATE worksheet_1B1_1_data a, worksheet_1B1_1 b SET ";
            query += "a.c_emissions = b.a_coal_produced * a.b_emission_factor ";
            query += "WHERE ";
            query += "a.record_id = b.record_id AND ";
            query += "b.record_id = " + row["record_id"] + " AND ";
            query += "a.gas_id <> " + ShrItems.Gas.Id + " AND ";
            query += "b.ipcc_code <> '1.B.1.a.i.4'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Left empty: deleting a grid row does not remove database rows.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// Initializes the EF Table for the current worksheet.
        /// </summary>
        /// <param name="efTable"></param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            //---------------------------------------------------------------------------
            //                               EF Table
            //---------------------------------------------------------------------------
            // 0: Value
            // 1: Unit
            // 2: Lower limit
            // 3: Upper limit
            // 4: Mining depth
            //---------------------------------------------------------------------------

            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn("value", typeof(double));
            column.Caption = "Value";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("unit", typeof(string));
            column.Caption = "Unit";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("lower_limit", typeof(double));
            column.Caption = "Lower Limit";
            column.ReadOnly = true;
            column.AllowDBNull = true;
            efTable.Columns.Add(column);

            column = new DataColumn("upper_limit", typeof(double));
            column.Caption = "Upper Limit";
            column.ReadOnly = true;
            column.AllowDBNull = true;
            efTable.Columns.Add(column);

            column = new DataColumn("mining_depth", typeof(string));
            column.Caption = "Mining depth";
            column.ReadOnly = true;
            column.AllowDBNull = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Fills the EF Table for the user interface.
        /// </summary>
        /// <param name="efTable"></param>
        /// <param name="param"></param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // value is bracketed so that it is read as a column name rather than as a keyword.
            query = "SELECT a.[value], b.name, a.lower_limit, a.upper_limit, ";
            query += "a.mining_depth ";
            query += "FROM default_ef_1B a, unit b WHERE ";
            query += "a.unit_id = b.unit_id AND ";
            query += "a.ipcc_code = '" + param.IpccCode + "' AND ";
            query += "a.gas_id = " + param.GasId;

            cmd.CommandText = query;
            
            efTable.Clear();
            CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    DataRow newRow = efTable.NewRow();
                    newRow["value"] = (double) rd["value"];
                    newRow["unit"] = (string) rd["name"];
                    if (rd["lower_limit"] != System.DBNull.Value)
                    {
                        newRow["lower_limit"] = (double) rd["lower_limit"];
                    }
                    if (rd["upper_limit"] != System.DBNull.Value)
                    {
                        newRow["upper_limit"] = (double) rd["upper_limit"];
                    }
                    newRow["mining_depth"] = (string) rd["mining_depth"];
                    efTable.Rows.Add(newRow);
                }
            );
        }

        /// <summary>
        /// Computes the worksheet emission.
        /// </summary>
        /// <param name="inventoryYear">Inventory Year</param>
        /// <param name="ipccCodeList">List of IPCC Codes</param>
        /// <returns>Emission Summation</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // em starts null and each row is added with Emission's + operator. When no row
            // matches, it stays null and the return below substitutes a zero Emission for the gas.
            Emission em = null;

            short gId = gasId;
            query = "SELECT b.c_emissions, b.d_conversion_factor, b.recovered ";
            query += "FROM worksheet_1B1_1 a, worksheet_1B1_1_data b, inventory c WHERE ";
            query += "a.record_id = b.record_id AND ";
            query += "a.inventory_id = c.inventory_id AND ";
            // The year is matched through the inventory table, so every inventory with that year
            // contributes rows.
            query += "c.[year] = " + inventoryYear + " AND ";
            query += "b.gas_id = " + gId + " AND ";
            query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ")";

            cmd.CommandText = query;
            CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    double sum = Utilities.Convert2DoubleOrDefault(rd["c_emissions"]);
                    sum *= Utilities.Convert2DoubleOrDefault(rd["d_conversion_factor"]);
                    // Recovered is subtracted for whichever gas is requested here. AddEmissions
                    // subtracts it only for gas 2.
                    sum -= Utilities.Convert2DoubleOrDefault(rd["recovered"]);
                    em += new Emission(gId, sum, "Gg");
                }
            );

            return em != null ? em : new Emission(gId, 0d, "Gg");
        }

        /// <summary>
        /// Adds this worksheet's emissions for one year and set of codes into a summary row. Gas 1
        /// adds c_emissions × d_conversion_factor without subtracting recovered. Gas 2 adds the
        /// same product minus recovered. Notation keys are copied only for final categories, and
        /// each later record overwrites the key of the earlier one.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT b.gas_id, b.c_emissions, b.d_conversion_factor, b.recovered, b.notation_key ";
            query += "FROM worksheet_1B1_1 a, worksheet_1B1_1_data b, inventory i WHERE ";
            query += "a.record_id = b.record_id AND ";
            query += "a.inventory_id = i.inventory_id AND ";
            query += "i.[year] = " + year + " AND ";
            query += "a.ipcc_code IN (" + ipccAggList.Query + ")";
            cmd.CommandText = query;
            // Declared outside the lambda and reassigned for each gas 1 row. It holds only the
            // current row's product, not a running total.
            Double value = 0;
            CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    if ((short)rd["gas_id"] == 1)
                    {
                        value = Utilities.Convert2DoubleOrDefault(rd["c_emissions"]) * Utilities.Convert2DoubleOrDefault(rd["d_conversion_factor"]);
                        // A negative gas 1 amount goes to em_co2_rem when that column exists.
                        // Otherwise every gas 1 amount, negative or not, is added to em_co2.
                        if (row.Table.Columns.Contains("em_co2_rem") &&
                            value < 0d)
                        {
                            row["em_co2_rem"] = Utilities.Convert2DoubleOrDefault(row["em_co2_rem"]) + value;
                        }
                        else
                        {
                            row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"]) + value;
                        }
                        if (row.Table.Columns.Contains("co2_nk") &&
                            Managers.MngIpccCategory.GetItem((string)row["ipcc_code"]).IsFinal)
                        {
                            row["co2_nk"] = rd["notation_key"];
                        }

                    }
                    if ((short)rd["gas_id"] == 2)
                    {
                        // The existing cell value is added to, so calling this twice for the same
                        // row doubles the amount.
                        row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"]) + (
                            Utilities.Convert2DoubleOrDefault(rd["c_emissions"]) * Utilities.Convert2DoubleOrDefault(rd["d_conversion_factor"]) - 
                            Utilities.Convert2DoubleOrDefault(rd["recovered"])
                            );
                        if (row.Table.Columns.Contains("ch4_nk") &&
                            Managers.MngIpccCategory.GetItem((string)row["ipcc_code"]).IsFinal)
                        {
                            row["ch4_nk"] = rd["notation_key"];
                        }
                    }
                }
            );
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Always returns a new empty list, whatever year or code is given.
            return new System.Collections.Generic.List<Activity>();
        }

        /// <summary>
        /// Left empty: this worksheet adds no rows to the uncertainty analysis table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #region XML Export Methods

        /// <summary>
        /// Exports one code of the current inventory as a record element holding a worksheet1B11
        /// element. The parent columns come first, then one data element per child row. Elements
        /// are created for each parent row read, so with several matches the last row read is the
        /// one appended. Nothing is appended when no row matches.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            XmlElement xmlDataElement;
            XmlElement xmlRecordElement = null;
            XmlElement xmlWorksheetElement = null;
            
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            query = "SELECT record_id, category, subcategory, ";
            query += "a_coal_produced, documentation, notation_key, ";
            query += "ad_u_lower, ad_u_upper ";
            query += "FROM worksheet_1B1_1 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;
            // −1 marks "no parent row found", which skips the child query and leaves the record
            // unbuilt.
            int record_id = -1;
            this.CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    record_id = (int)rd["record_id"];
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1B11");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    // The exported ipccCode is the requested code, not a value read from the row.
                    xmlDataElement.InnerText = ipccCode;
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("category");
                    xmlDataElement.InnerText = (string)rd["category"];
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("subcategory");
                    // Subcategory is cast without a null check. The seeded rows store an empty
                    // string there rather than NULL.
                    xmlDataElement.InnerText = (string)rd["subcategory"];
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("aCoalProduced");
                    if (rd["a_coal_produced"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["a_coal_produced"]);
                    }
                    else
                    {
                        // A NULL value is exported as an empty element with a nil attribute in the
                        // XML Schema instance namespace. SaveXmlRecord checks for that attribute
                        // before reading a number.
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = (string)rd["documentation"];
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKey");
                    xmlDataElement.InnerText = (string)rd["notation_key"];
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("uncertaintyLower");
                    // The uncertainty bounds are written with no DBNull check, so a NULL bound
                    // reaches ToCultureInvariantString as is.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ad_u_lower"]);
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("uncertaintyUpper");
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ad_u_upper"]);
                    xmlWorksheetElement.AppendChild(xmlDataElement);
                }
            );
            // Child rows are read only when a parent was found, using the record_id left by the
            // last row read.
            if (record_id != -1)
            {
                query = "SELECT gas_id, b_emission_factor, c_emissions, ";
                query += "d_conversion_factor, recovered, notation_key, ";
                query += "ef_u_lower, ef_u_upper ";
                query += "FROM worksheet_1B1_1_data WHERE ";
                query += "record_id = " + record_id;

                cmd.CommandText = query;
                XmlElement data = null;
                this.CmdExecutor.executeReader(
                    cmd,
                    rd =>
                    {
                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("data");
                        data = xmlRootElement.OwnerDocument.CreateElement("gasId");
                        // gasId is written as plain text so that the import can parse it back with
                        // short.Parse.
                        data.InnerText = rd["gas_id"].ToString();
                        xmlDataElement.AppendChild(data);
                        data = xmlRootElement.OwnerDocument.CreateElement("bEmissionFactor");
                        if (rd["b_emission_factor"] != DBNull.Value)
                        {
                            data.InnerText = Utilities.ToCultureInvariantString(rd["b_emission_factor"]);
                        }
                        else
                        {
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlDataElement.AppendChild(data);
                        data = xmlRootElement.OwnerDocument.CreateElement("cEmissions");
                        if (rd["c_emissions"] != DBNull.Value)
                        {
                            data.InnerText = Utilities.ToCultureInvariantString(rd["c_emissions"]);
                        }
                        else
                        {
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlDataElement.AppendChild(data);
                        data = xmlRootElement.OwnerDocument.CreateElement("dConversionFactor");
                        if (rd["d_conversion_factor"] != DBNull.Value)
                        {
                            data.InnerText = Utilities.ToCultureInvariantString(rd["d_conversion_factor"]);
                        }
                        else
                        {
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlDataElement.AppendChild(data);
                        data = xmlRootElement.OwnerDocument.CreateElement("recovered");
                        if (rd["recovered"] != DBNull.Value)
                        {
                            data.InnerText = Utilities.ToCultureInvariantString(rd["recovered"]);
                        }
                        else
                        {
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlDataElement.AppendChild(data);
                        data = xmlRootElement.OwnerDocument.CreateElement("notationKey");
                        data.InnerText = (string)rd["notation_key"];
                        xmlDataElement.AppendChild(data);
                        data = xmlRootElement.OwnerDocument.CreateElement("uncertaintyLower");
                        data.InnerText = Utilities.ToCultureInvariantString(rd["ef_u_lower"]);
                        xmlDataElement.AppendChild(data);
                        data = xmlRootElement.OwnerDocument.CreateElement("uncertaintyUpper");
                        data.InnerText = Utilities.ToCultureInvariantString(rd["ef_u_upper"]);
                        xmlDataElement.AppendChild(data);
                        // Each gas becomes its own data element inside the worksheet element, in
                        // the order the child query returns them.
                        xmlWorksheetElement.AppendChild(xmlDataElement);
                    }
                );
            }
            // The worksheet element is attached to the record, and the record to the root, only
            // after all children are added, so an empty result adds nothing to the document.
            if (xmlRecordElement != null && xmlWorksheetElement != null)
            {
                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            }
        }

        /// <summary>
        /// Imports one exported record into the current inventory by updating existing rows; no row
        /// is inserted. ReadToFollowing only moves forward, so the elements must come in the order
        /// FillXmlWorksheetData writes them. Codes not in ipccList are skipped, and handleIpccCode
        /// is called only for accepted codes.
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
            handleIpccCode(ipccCode);
            // Quoted once here so that the later WHERE clauses can use the code directly as a SQL
            // literal.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("category");
            // Category and subcategory are read only to move the reader past them. The stored
            // values are kept as seeded.
            xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("subcategory");
            xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("aCoalProduced");
            string aCoalProduced;
            // The nil check matches the attribute by its qualified name xsi:nil, so the prefix in
            // the file must be xsi for a NULL to be recognised.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                aCoalProduced = "NULL";
            }
            else
            {
                // The number is parsed with the invariant culture and written out again. Text that
                // is not a number throws before any update runs.
                aCoalProduced = FormatImportedNumber(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("documentation");
            string documentationADesc;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentationADesc = "NULL";
            }
            else
            {
                documentationADesc = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }
            xmlRecord.ReadToFollowing("notationKey");
            // The notation key is escaped by doubling its quotes and wrapped as a literal. An
            // empty element becomes ''.
            string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("uncertaintyLower");
            string adLowerString = FormatImportedNumber(xmlRecord.ReadString());
            xmlRecord.ReadToFollowing("uncertaintyUpper");
            string adUpperString = FormatImportedNumber(xmlRecord.ReadString());

            // The record is matched by inventory and code, not by the exported record_id, because
            // ids differ between databases.
            query = "UPDATE worksheet_1B1_1 SET ";
            query += "a_coal_produced = " + aCoalProduced + ", ";
            query += "documentation = " + documentationADesc + ", ";
            query += "notation_key = " + adNotationKey + ", ";
            query += "ad_u_lower = " + adLowerString + ", ";
            query += "ad_u_upper = " + adUpperString + " ";
            query += "WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "ipcc_code = " + ipccCode;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = "SELECT record_id FROM worksheet_1B1_1 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "ipcc_code = " + ipccCode;
            cmd.CommandText = query;
            int record_id = -1;
            object result = CmdExecutor.executeScalar(cmd);
            // The record_id is looked up after the update so that the child rows can be matched.
            // Without a parent row the data elements are left unread.
            if (result != null && result != DBNull.Value)
            {
                record_id = (int)result;
            }
            if (record_id != -1)
            {
                // One pass per data element. Each one updates the child row identified by
                // record_id and the gasId it carries, and a gas with no child row changes nothing.
                while (xmlRecord.ReadToFollowing("data"))
                {
                    xmlRecord.ReadToFollowing("gasId");
                    // The gas id must be an integer in the invariant format, otherwise short.Parse
                    // throws.
                    short gasId = short.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                    xmlRecord.ReadToFollowing("bEmissionFactor");
                    string bEmissionFactor;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        bEmissionFactor = "NULL";
                    }
                    else
                    {
                        bEmissionFactor = FormatImportedNumber(xmlRecord.ReadString());
                    }
                    xmlRecord.ReadToFollowing("cEmissions");
                    string cEmissions;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        cEmissions = "NULL";
                    }
                    else
                    {
                        cEmissions = FormatImportedNumber(xmlRecord.ReadString());
                    }
                    xmlRecord.ReadToFollowing("dConversionFactor");
                    string dConversionFactor;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        dConversionFactor = "NULL";
                    }
                    else
                    {
                        dConversionFactor = FormatImportedNumber(xmlRecord.ReadString());
                    }
                    xmlRecord.ReadToFollowing("recovered");
                    string recovered;
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        recovered = "NULL";
                    }
                    else
                    {
                        recovered = FormatImportedNumber(xmlRecord.ReadString());
                    }
                    xmlRecord.ReadToFollowing("notationKey");
                    string eNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
                    xmlRecord.ReadToFollowing("uncertaintyLower");
                    string efLowerString = FormatImportedNumber(xmlRecord.ReadString());
                    xmlRecord.ReadToFollowing("uncertaintyUpper");
                    string efUpperString = FormatImportedNumber(xmlRecord.ReadString());

                    // Unlike the grid save, the import also overwrites d_conversion_factor with
                    // the exported value.
                    query = "UPDATE worksheet_1B1_1_data SET ";
                    query += "b_emission_factor = " + bEmissionFactor + ", ";
                    query += "c_emissions = " + cEmissions + ", ";
                    query += "notation_key = " + eNotationKey + ", ";
                    query += "d_conversion_factor = " + dConversionFactor + ", ";
                    query += "recovered = " + recovered + ", ";
                    query += "ef_u_lower = " + efLowerString + ", ";
                    query += "ef_u_upper = " + efUpperString + " ";
                    query += "WHERE ";
                    query += "record_id = " + record_id + " AND ";
                    query += "gas_id = " + gasId;
                    cmd.CommandText = query;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        #endregion

        #endregion AWorksheet methods

        #region IUncertaintyWorksheet methods

        /// <summary>
        /// Derives default emission-factor bounds as average percentage distances from the default
        /// value. For example, value 18, lower 12 and upper 25 give (18−12)/18×100 = 33.33,
        /// returned as −33.33, and (25−18)/18×100 = 38.89. With no matching rows, AVG returns NULLs
        /// and the −5/+5 start values are kept.
        /// </summary>
        public override EfLimits ComputeDefaultEFUncertainties(CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT AVG((a.value - a.lower_limit)/a.value*100) as lower_limit, ";
            query += "AVG((a.upper_limit - a.value)/a.value*100) as upper_limit ";
            query += "FROM default_ef_1B a WHERE ";
            query += "a.ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "a.gas_id = " + param.Gas.Id;
            cmd.CommandText = query;

            EfLimits efLimits = new EfLimits();
            efLimits.LowerLimit = -5;
            efLimits.UpperLimit = 5;

            this.CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    if (rd["lower_limit"] != System.DBNull.Value)
                    {
                        // The lower distance is stored as a negative percentage, which matches the
                        // sign of the seeded bounds such as −50.
                        efLimits.LowerLimit = -1 * ((double)rd["lower_limit"]);
                    }
                    if (rd["upper_limit"] != System.DBNull.Value)
                    {
                        efLimits.UpperLimit = (double)rd["upper_limit"];
                    }
                }
            );
            return efLimits;
        }

        /// <summary>
        /// Fills AD Uncertainties
        /// </summary>
        /// <param name="adLimits"></param>
        /// <param name="param"></param>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ad_u_lower, ad_u_upper ";
            query += "FROM worksheet_1B1_1 WHERE ";
            query += "record_id = " + param.RecordId;
            cmd.CommandText = query;

            this.CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    adLimits.LowerLimit = (double)rd["ad_u_lower"];
                    adLimits.UpperLimit = (double)rd["ad_u_upper"];
                }
            );
        }

        /// <summary>
        /// Writes both activity-data bounds of one parent record, formatted culture-invariantly for
        /// the SQL literal.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE worksheet_1B1_1 SET ";
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "record_id = " + param.RecordId;

            cmd.CommandText = query;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Fills EF Uncertainties
        /// </summary>
        /// <param name="efLimits"></param>
        /// <param name="param"></param>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ef_u_lower, ef_u_upper FROM worksheet_1B1_1_data WHERE ";
            query += "record_id = " + param.RecordId + " AND ";
            query += "gas_id = " + param.Gas.Id;
            cmd.CommandText = query;

            this.CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    efLimits.LowerLimit = (double)rd["ef_u_lower"];
                    efLimits.UpperLimit = (double)rd["ef_u_upper"];
                }
            );
        }

        /// <summary>
        /// Writes both emission-factor bounds of the child row given by record and gas.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE worksheet_1B1_1_data SET ";
            query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "record_id = " + param.RecordId + " AND ";
            query += "gas_id = " + param.Gas.Id;

            cmd.CommandText = query;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

        #region IWorksheet methods

        /// <summary>
        /// Saves the remark as an upsert: it tries an UPDATE first, and if no row was affected it
        /// inserts one with an empty ipcc_code. A null remark is saved as an empty string, and
        /// quotes are doubled for the literal.
        /// </summary>
        public override void SaveWorksheetRemark()
        {
            String query = String.Empty;
            string remark = (WorksheetRemark ?? string.Empty).Replace("'", "''");

            query = "UPDATE worksheet_remark SET ";
            query += "remark = '" + remark + "' WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            query += "worksheet = '" + WorksheetName + "'";

            DbCommand c = CmdFactory.getDbCommand();
            c.CommandText = query;

            if (CmdExecutor.executeNonQuery(c) == 0)
            {
                query = "INSERT INTO worksheet_remark (inventory_id, worksheet, ipcc_code, remark) VALUES (";
                query += ShrItems.CurrentInventory.InventoryId + ", ";
                query += "'" + WorksheetName + "', ";
                query += "'', ";
                query += "'" + remark + "')";
                c.CommandText = query;
                CmdExecutor.executeNonQuery(c);
            }
        }

        /// <summary>
        /// Left empty: no tables are cleared for this worksheet.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
        }

        /// <summary>
        /// Coal produced is saved differently from the other parameters. It reads the first
        /// modified row and writes each editable non-identifier cell to every code under the same
        /// parent except 1.B.1.a.i.4, for the inventory held on the column. It then reloads and
        /// raises DataUpdated. The other parameters use the base save, and both paths end with a
        /// c_emissions recomputation.
        /// </summary>
        public override void SaveTimeseriesData()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
			
            if (SelectedParameter.DbColumnName == "a_coal_produced")
            {
                // GetChanges must return at least one modified row; only the first is used, and
                // its value is spread across the sibling codes.
                DataRow changedRow = DataTable.GetChanges(System.Data.DataRowState.Modified).Rows[0];
                // The parent code is taken from the row identifier cell and drives the LIKE filter
                // below.
                string ipccParentCode = ((IpccCategory)((TimeseriesCell<IpccCategory>)changedRow["ipcc_code"]).Value).IpccParent;
                foreach (DataColumn column in DataTable.Columns)
                {
                    ITimeseriesCell cell = changedRow[column.ColumnName] as ITimeseriesCell;
                    if (cell != null && cell.Parameter.ParameterType != ParameterType.RowIdentifier && cell.IsEditable)
                    {
                        query = "UPDATE " + cell.Parameter.DbTableName + " SET ";
                        query += cell.Parameter.DbColumnName + " = " + Utilities.FormatTimeseriesCellToQueryValue(cell) + " ";
                        query += "WHERE ";
                        // Each timeseries column carries its inventory id under extended-property
                        // key 2, so every column updates its own inventory.
                        query += "inventory_id = " + column.ExtendedProperties[2].ToString() + " AND ";
                        query += "ipcc_code LIKE '" + ipccParentCode + ".%' AND ";
                        query += "ipcc_code <> '1.B.1.a.i.4'";
                        cmd.CommandText = query;
                        CmdExecutor.executeNonQuery(cmd);
                    }
                }
                FillSelectedParameterData();
                if (DataUpdated != null)
                {
                    DataUpdated(this, new EventArgs());
                }
            }
			else
			{
				base.SaveTimeseriesData();
			}
            // This recomputation has no inventory or record filter. It recalculates coal ×
            // emission factor for every non-1.B.1.a.i.4 child row in all inventories.
            query = "UPDATE worksheet_1B1_1_data a, worksheet_1B1_1 b SET ";
            query += "a.c_emissions = b.a_coal_produced * a.b_emission_factor ";
            query += "WHERE ";
            query += "a.record_id = b.record_id AND ";
            query += "b.ipcc_code <> '1.B.1.a.i.4'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Decides which rows appear in the timeseries view: returning false hides the row. The
        /// coal and emission-factor views hide 1.B.1.a.i.4, the emissions view shows only
        /// 1.B.1.a.i.4, and every other parameter shows all rows.
        /// </summary>
        protected override bool OnBeforeNewRowIdentifierRow(IDataRecord rd)
        {
            if(SelectedParameter.DbColumnName == "a_coal_produced" ||
				SelectedParameter.DbColumnName == "b_emission_factor")
			{
				if((string)rd["ipcc_code"] == "1.B.1.a.i.4")
				{
					return false;
				}
			}
			if(SelectedParameter.DbColumnName == "c_emissions")
			{
				if((string)rd["ipcc_code"] != "1.B.1.a.i.4")
				{
					return false;
				}
			}
			return true;
        }
		
        #endregion IWorksheet methods

        #region Private methods

        /// <summary>
        /// Parses a number read from an XML record and formats it for a query.
        /// </summary>
        private static string FormatImportedNumber(string value)
        {
            // NumberStyles.Float accepts signs, a '.' decimal point and exponents such as 1.5E-06,
            // but not thousands separators, so "1,5" throws.
            double number = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            return Utilities.ToCultureInvariantString(number);
        }

        /// <summary>
        /// A - Amount of Coal Produced
        /// </summary>
        private string A_AmountOfCoalProduced
        {
            get
            {
                // Label built from two getText entries. InitializeIpccDataTable uses it for the
                // coal-produced timeseries parameter.
                return string.Format("{0} ({1})", this.getText(248), this.getText(158));
            }
        }

        /// <summary>
        /// B - Emission Factor
        /// </summary>
        private string B_EmissionFactor
        {
            get
            {
                // Unit text around two getText entries. InitializeIpccDataTable prefixes the
                // result with "CO2 " or "CH4 " for the two emission-factor parameters.
                return string.Format("{0} (m3/{1})", this.getText(220), this.getText(158));
            }
        }

        /// <summary>
        /// C - Emission
        /// </summary>
        private string C_Emissions_CH4
        {
            get
            {
                // Label for the gas 2 emissions parameter, with a cubic-metre unit appended.
                return string.Format("{0} (m3)", this.getText(228));
            }
        }

        /// <summary>
        /// Methane Recovered
        /// </summary>
        private string MethaneRecovered
        {
            get
            {
                // Label for the recovered parameter, with a Gg CH4 unit appended.
                return string.Format("{0} (Gg CH4)", this.getText(1629));
            }
        }

        #endregion
        
        #region IEnergyBackgroundTable2DataProvider Members

        /// <summary>
        /// Fills the activity side of an energy background row from the parent row of one code.
        /// Coal produced is scaled by the category's ActivityConversion, so 1000 with a conversion
        /// of 0.001 gives 1. A NULL amount leaves activity_value untouched, while the notation key
        /// is always copied.
        /// </summary>
        public void FillEnergyBackgroundTable2RowActivityData(
            Inventory inventory, IpccCategory ipcc, DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "SELECT a_coal_produced, notation_key FROM worksheet_1B1_1 WHERE ";
            query += "inventory_id = " + inventory.InventoryId + " AND ";
            query += "ipcc_code = '" + ipcc.IpccCode + "'";

            cmd.CommandText = query;
            CmdExecutor.executeReader(
                cmd,
                rd =>
                    {
                        if (rd["a_coal_produced"] != System.DBNull.Value)
                        {
                            row["activity_value"] = (double)rd["a_coal_produced"] *
                                         ipcc.ActivityConversion;
                        }
                        row["a_notation_key"] = rd["notation_key"];
                    }
            );
        }

        /// <summary>
        /// Fills the emission side of an energy background row. It first resolves the aggregate
        /// codes assigned to this worksheet, then sums gas 1 and gas 2 from the child rows, then
        /// adds the emissions of any related worksheet that targets those codes. With no aggregate
        /// codes it returns before changing the row.
        /// </summary>
        public void FillEnergyBackgroundTable2RowEmissions(
            Inventory inventory, IpccCategory ipcc, DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "SELECT DISTINCT a.ipcc_code_agg ";
            query += "FROM ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
            query += "b.ipcc_code = a.ipcc_code_agg AND ";
            query += "c.ipcc_code = b.ipcc_code AND ";
            query += "a.ipcc_code = '" + ipcc.IpccCode + "' AND ";
            query += "b.worksheet = 'worksheet_1B1_1' AND ";
            // tier_id 0 on the assignment matches every tier. Any other value must equal the tier
            // stored in the prilanix table.
            query += "(b.tier_id = 0 OR b.tier_id = c.tier_id)";
            cmd.CommandText = query;
            IpccAggList aggList = new IpccAggList();
            aggList.Worksheet = "worksheet_1B1_1";
            CmdExecutor.executeReader(
                cmd,
                rd =>
                    {
                        aggList.IpccCodeList.Add((string) rd["ipcc_code_agg"]);
                    }
            );
            if (aggList.IpccCodeList.Count == 0)
            {
                return;
            }

            query = "SELECT b.gas_id, b.c_emissions, b.d_conversion_factor, b.recovered, b.notation_key ";
            query += "FROM worksheet_1B1_1 a, worksheet_1B1_1_data b WHERE ";
            query += "a.record_id = b.record_id AND ";
            query += "a.inventory_id = " + inventory.InventoryId + " AND ";
            query += "a.ipcc_code IN (" + aggList.Query + ")";

            cmd.CommandText = query;
            CmdExecutor.executeReader(
                cmd,
                rd =>
                {
                    if ((short)rd["gas_id"] == 1)
                    {
                        // Notation keys are copied only into rows that are not aggregated, and
                        // each later record overwrites the earlier one.
                        if (!(bool)row["aggregated"])
                        {
                            row["co2_notation_key"] = rd["notation_key"];
                        }
                        // Rows with NULL c_emissions are skipped entirely, so they add neither the
                        // product nor, for gas 2, the subtraction of recovered.
                        if (rd["c_emissions"] != DBNull.Value)
                        {
                            row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"]) +
                                (Utilities.Convert2DoubleOrDefault(rd["c_emissions"]) *
                                Utilities.Convert2DoubleOrDefault(rd["d_conversion_factor"]));
                        }
                    }
                    if ((short)rd["gas_id"] == 2)
                    {
                        if (!(bool)row["aggregated"])
                        {
                            row["ch4_notation_key"] = rd["notation_key"];
                        }
                        if (rd["c_emissions"] != DBNull.Value)
                        {
                            row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"]) +
                                (Utilities.Convert2DoubleOrDefault(rd["c_emissions"]) *
                                Utilities.Convert2DoubleOrDefault(rd["d_conversion_factor"])) -
                                Utilities.Convert2DoubleOrDefault(rd["recovered"]);
                        }
                    }
                }
            );

            // A related worksheet counts when any aggregate code appears in its target list. Its
            // gas 1, 2 and 3 emissions, converted to Gg, are added to em_co2, em_ch4 and em_n2o.
            foreach (var relWorksheet in WSManager.RelatedWorksheets)
            {
                bool isRelated = false;
                foreach (string ipccCode in aggList.IpccCodeList)
                {
                    if (relWorksheet.IpccCodeTargetList.Contains(ipccCode))
                    {
                        isRelated = true;
                    }
                }
                if (isRelated)
                {
                    row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"]) + 
                        relWorksheet.ComputeRelatedEmissions(
                            inventory.Year, aggList.IpccCodeList, (short) 1).ToGg().Value;
                    row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"]) + 
                        relWorksheet.ComputeRelatedEmissions(
                            inventory.Year, aggList.IpccCodeList, (short) 2).ToGg().Value;
                    row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"]) + 
                        relWorksheet.ComputeRelatedEmissions(
                            inventory.Year, aggList.IpccCodeList, (short) 3).ToGg().Value;
                }
            }
        }

        #endregion
    }
}
