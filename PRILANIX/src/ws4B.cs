/*
 * Keeps the worksheet data for IPCC code 4.B in two linked tables. worksheet_4B_base holds one row
 * per treatment record: type, composition, component, basis, amount and its notation key.
 * worksheet_4B holds the per-gas values, keyed by that record's record_id and a gas_id. The grid
 * built by InitializeIpccDataTable is filled from an inner join of the two, and AddRow, ModifyRow
 * and DeleteRow write grid edits back to both tables, reading the new record_id through @@Identity
 * after each base insert. The same two tables feed the emission and activity totals, the flared or
 * recovered CH4 sum, XML export and import, and copying one inventory into another. Most queries
 * take the current inventory, IPCC code or country from the shared ShrItems state, so that
 * selection must be set before they run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using PRILANIX.Code_Lists.Common;

namespace PRILANIX
{
    /// <summary>
    /// Biological treatment of solid waste worksheet.
    /// </summary>
    internal class ws4B : AWorksheetExt, IGasFlaredRecovered
    {
        #region Constructor

        /// <summary>
        /// Sets up the code-list managers and the binding lists a UI can bind to. Each binding list
        /// wraps a new List built here from GetItems, so it is a snapshot taken when the worksheet
        /// is constructed.
        /// </summary>
        public ws4B(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) 
        {
            // The initializer must exist before the managers below, since both are built from its
            // initializer members.
            this.CDInit = new CodeListInitializerWaste();
            this.MngWasteCompositionType = new CodeListManager<WasteCompositionType, int>(this.CDInit.WasteCompositionTypeInitializer);

            // Copying into a new List gives the binding list its own item sequence, separate from
            // the collection GetItems returns.
            this.BindingListCompositionType = new BindingList<WasteCompositionType>(new List<WasteCompositionType>(this.MngWasteCompositionType.GetItems()));

            // Collects the components of every composition type into one flat list, in type order
            // and then component order; for example, types A{a1, a2} and B{b1} give a1, a2, b1.
            this.BindingListWasteComponent = new BindingList<WasteCompositionComponent>();
            foreach (WasteCompositionType item in this.MngWasteCompositionType.GetItems())
            {
                foreach (WasteCompositionComponent component in item.Components)
                {
                    this.BindingListWasteComponent.Add(component);
                }
            }

            //Bio treatment type codelist
            this.MngWasteBiologicalTreatmentType = new CodeListManager<WasteBiologicalTreatmentType, int>(this.CDInit.WasteBiologicalTreatmentTypeInitializer);
            // The treatment-type list is built the same way as the composition-type list, from its
            // own manager.
            this.BindingListBiologicalTreatmentType = new BindingList<WasteBiologicalTreatmentType>(new List<WasteBiologicalTreatmentType>(this.MngWasteBiologicalTreatmentType.GetItems()));
        }
        #endregion --Constructors

        #region Properties
        /// <summary>
        /// Shared by both code-list managers, which read their initializers from it.
        /// </summary>
        private CodeListInitializerWaste CDInit { get; set; }
        private ICodeListManager<WasteCompositionType, int> MngWasteCompositionType { get; set; }
        public BindingList<WasteCompositionType> BindingListCompositionType { get; private set; }
        public BindingList<WasteCompositionComponent> BindingListWasteComponent { get; private set; }
        private ICodeListManager<WasteBiologicalTreatmentType, int> MngWasteBiologicalTreatmentType { get; set; }
        public BindingList<WasteBiologicalTreatmentType> BindingListBiologicalTreatmentType { get; private set; }

        #endregion --Properties

        /// <summary>
        /// Creates no default rows for a new inventory; 4.B rows come from AddRow, SaveXmlRecord or
        /// the inventory copy.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {

        }

        /// <summary>
        /// Creates no country-specific default rows either.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {

        }

        /// <summary>
        /// No uncertainty activity data is prepared for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {
        }

        /// <summary>
        /// No uncertainty emission-factor data is prepared for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {
        }
        
        /// <summary>
        /// Copies every 4.B base record of the source inventory, with all of its gas rows, into the
        /// target inventory. Each copied record gets a new record_id.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            DbCommand cmdInner = this.CmdFactory.getDbCommand();
            string sqlSelect = string.Empty;

            string cmdInnerText = string.Empty;
            // The target inventory id is selected in place of the stored one, so each row read
            // here is already addressed to the target. Country and code are carried over from the
            // source.
            sqlSelect = string.Format(@"SELECT record_id, {0} AS inventory_id, wb.ipcc_code, wb.country_code, wb.bio_treatment_type_id, wb.waste_composition_type, wb.waste_component, wb.waste_basis_id, wb.amount, wb.a_nk 
                                      FROM worksheet_4B_base wb
                                      WHERE wb.inventory_id = {1}
                                        AND wb.ipcc_code = '{2}'", targetInventory.InventoryId, sourceInventory.InventoryId, "4.B");
            object recIdCurInventory = null;
            object recIdPrevInventory = null;
            cmd.CommandText = sqlSelect;
            // Runs once per source base row: insert the copy, read back its new record_id, then
            // clone the old record's gas rows under that id. The last step needs both the old id
            // and the new one, so the three steps must stay in this order.
            this.CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // record_id
                if (data["record_id"] == DBNull.Value)
                {
                    // A base row with no record_id cannot be linked to its gas rows, so the copy
                    // stops here.
                    throw new System.ArgumentNullException("Error during copy inventory for ipcc category 4.B");
                }
                recIdPrevInventory = Convert.ToInt32(data["record_id"]);

                // Ids and amount are inlined as literals, amount formatted by
                // FormatNumberToQueryValue; the text columns are passed as parameters.
                cmdInnerText = string.Format(@"INSERT INTO worksheet_4B_base (inventory_id, ipcc_code, country_code, bio_treatment_type_id, waste_composition_type, waste_component, waste_basis_id, amount, a_nk) 
                                               VALUES ({0}, @ipcc_code, @country_code, {1}, @waste_composition_type, @waste_component, {2}, {3}, @a_nk)",
                                                data["inventory_id"], 
                                                data["bio_treatment_type_id"],
                                                data["waste_basis_id"], Utilities.FormatNumberToQueryValue(data["amount"]));
                cmdInner.CommandText = cmdInnerText;
                AddParameter(cmdInner, "@ipcc_code", data["ipcc_code"]);
                AddParameter(cmdInner, "@country_code", data["country_code"]);
                AddParameter(cmdInner, "@waste_composition_type", data["waste_composition_type"]);
                AddParameter(cmdInner, "@waste_component", data["waste_component"]);
                AddParameter(cmdInner, "@a_nk", data["a_nk"]);
                this.CmdExecutor.executeNonQuery(cmdInner);
                // Clearing the parameters means the identity query and the INSERT...SELECT below
                // run without the five parameters left over from the insert.
                cmdInner.Parameters.Clear();

                // @@Identity yields the record_id generated by the base insert just run, which is
                // the key for the cloned gas rows.
                cmdInnerText = "SELECT @@Identity FROM worksheet_4B_base";
                cmdInner.CommandText = cmdInnerText;
                recIdCurInventory = this.CmdExecutor.executeScalar(cmdInner);
                if (recIdCurInventory == null)
                {
                    // Without a new id the gas rows would have no parent, so the copy stops.
                    throw new System.ArgumentNullException("Error during copy inventory for ipcc category 4.B");
                }

                // A single INSERT...SELECT copies every gas row of the old record, whatever their
                // number. For example, old record 17 with rows for gas 2 and gas 3 yields two rows
                // under the new id, with factor, recovered value, key and documentation unchanged.
                cmdInnerText = string.Format(@"INSERT INTO worksheet_4B (record_id, gas_id, ef_value, recovered_ch4, e_nk, documentation)
                                               SELECT {0}, gas_id, ef_value, recovered_ch4, e_nk, documentation
                                               FROM worksheet_4B
                                               WHERE record_id = {1}", recIdCurInventory, recIdPrevInventory);
                cmdInner.CommandText = cmdInnerText;
                this.CmdExecutor.executeNonQuery(cmdInner);
            });
        }

        #region Worksheet table default implementation
        /// <summary>
        /// Makes the worksheet table
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) 
        {
            // Removing both rows and columns lets the grid be rebuilt from scratch on every call.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn newCol = null;
            #region Columns

            // The table name is also used as the row identifier's table and is the name the
            // Expression subqueries below refer to.
            ipccDataTable.TableName = "worksheet_4B_base";

            #region RowIdentifier

            // A fresh identifier is created on each call, so the four identifier parameters added
            // below do not pile up over repeated calls.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            #endregion --RowIdentifier

            #region TimeseriesParameters
            // Parameters must be emptied because the code below addresses its entries by fixed
            // indices 0 to 3; leftovers from an earlier call would shift them.
            this.Parameters.Clear();
            #endregion --TimeseriesParameters

            // record_id
            newCol = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            // Null is allowed because a new grid row has no record_id until AddRow writes one
            // back.
            newCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(newCol);

            // inventory_id
            newCol = new DataColumn("inventory_id", System.Type.GetType("System.Int32"));
            // inventory_id and ipcc_code are read-only here; AddRow takes both values from
            // ShrItems rather than from the row.
            newCol.ReadOnly = true;
            ipccDataTable.Columns.Add(newCol);

            // ipcc_code
            newCol = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            newCol.ReadOnly = true;
            ipccDataTable.Columns.Add(newCol);

            // bio_treatment_type_id
            newCol = new DataColumn("bio_treatment_type_id", System.Type.GetType("System.Int32"));
            // Treatment type, composition type and component may not be null; AddRow and ModifyRow
            // write all three into the base row.
            newCol.AllowDBNull = false;
            ipccDataTable.Columns.Add(newCol);
            // The identifier shows the treatment-type text looked up in
            // wcl_biological_treatment_type by the stored id, rather than the id itself.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_4B_base", "btt", this.LegendBioTreatmentSystem, "bio_treatment_type_id")
            {
                Expression = "(SELECT cl.treatment_type FROM wcl_biological_treatment_type cl WHERE cl.ID = worksheet_4B_base.bio_treatment_type_id)"
            });

            // waste_composition_type
            newCol = new DataColumn("waste_composition_type", System.Type.GetType("System.String"));
            newCol.AllowDBNull = false;
            ipccDataTable.Columns.Add(newCol);
            // Composition type and component are stored as text, so these identifier parameters
            // use the column value directly with no lookup expression.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>("worksheet_4B_base", "waste_composition_type", this.LegendWasteCategory, "waste_composition_type"));

            // waste_component
            newCol = new DataColumn("waste_component", System.Type.GetType("System.String"));
            newCol.AllowDBNull = false;
            ipccDataTable.Columns.Add(newCol);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>("worksheet_4B_base", "waste_component", this.LegendTypeOfWaste, "waste_component"));

            // waste_basis_id
            newCol = new DataColumn("waste_basis_id", System.Type.GetType("System.Int32"));
            // Read-only in the grid. AddRow stores whatever value the row holds, and ModifyRow
            // leaves this column out of its UPDATE.
            newCol.ReadOnly = true;
            ipccDataTable.Columns.Add(newCol);
            // Like the treatment type, the basis is shown as the text from wcl_waste_basis
            // matching the stored id.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_4B_base", "basis", this.LegendWasteBasis, "waste_basis_id")
            { 
                Expression = "(SELECT cl.waste_basis FROM wcl_waste_basis cl WHERE cl.ID = worksheet_4B_base.waste_basis_id)"
            });

            // waste_basis
            newCol = new DataColumn("waste_basis", System.Type.GetType("System.String"));
            ipccDataTable.Columns.Add(newCol);

            // amount
            newCol = new DataColumn("amount", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(newCol);
            // Parameters[0] is the activity amount, with its notation key in a_nk. The three
            // parameters added below name it as their ParentParameter.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(newCol, this.LegendAnnualAmount, ParameterType.ActivityData, nkDbColumnName: "a_nk"));

            // gas_id
            newCol = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(newCol);

            // ef_value
            newCol = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(newCol);
            // Parameters[1] and Parameters[2] both map to worksheet_4B.ef_value. Their gas_id key
            // definitions, 2 for the CH4 legend and 3 for the N2O legend, are what tell the two
            // series apart.
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_4B", "ef_value", "CH4 " + this.LegendEmissionFactorCH4, ParameterType.EmissionFactor, nkDbColumnName: "e_nk"));
            this.Parameters[1].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", 2)));
            // The indices depend on the order of the Add calls: amount, CH4 factor, N2O factor,
            // then recovered CH4.
            this.Parameters[1].ParentParameter = this.Parameters[0];


            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_4B", "ef_value", "N2O " + this.LegendEmissionFactorN2O, ParameterType.EmissionFactor, nkDbColumnName: "e_nk"));
            this.Parameters[2].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", 3)));
            // The N2O factor series is parented to the amount in the same way as the CH4 series.
            this.Parameters[2].ParentParameter = this.Parameters[0];

            // recovered_ch4
            newCol = new DataColumn("recovered_ch4", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(newCol);
            // Parameters[3] has no gas_id key definition and shares e_nk as its notation-key
            // column with the two factor parameters.
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_4B", "recovered_ch4", this.LegendRecoveredFlaredCH4, ParameterType.Other, nkDbColumnName: "e_nk"));
            this.Parameters[3].ParentParameter = this.Parameters[0];

            // documentation
            newCol = new DataColumn("documentation", System.Type.GetType("System.String"));
            // Documentation may be null; ModifyRow writes NULL when it is empty.
            newCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(newCol);

            // a_nk
            newCol = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // Both notation keys default to the empty string, so a new row holds "" instead of
            // DBNull when AddRow passes it on through ToString.
            newCol.DefaultValue = "";
            ipccDataTable.Columns.Add(newCol);

            // e_nk
            newCol = new DataColumn("e_nk", System.Type.GetType("System.String"));
            newCol.DefaultValue = "";
            ipccDataTable.Columns.Add(newCol);
            #endregion --Columns
        }

        /// <summary>
        /// Fills the grid with one row per base-and-gas pair for the current inventory, IPCC code
        /// and country. Because of the inner joins, a base record with no gas rows does not appear,
        /// and a record with rows for both gases appears twice.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            string sqlSelect = "";
            // Clearing first means repeated calls replace the grid contents instead of appending
            // to them.
            ipccDataTable.Clear();
            try
            {
                // The join with wcl_biological_treatment_type also drops any base row whose
                // treatment-type id has no code-list entry.
                sqlSelect = string.Format(@"SELECT wb.record_id, wb.inventory_id, wb.ipcc_code, wb.country_code, wb.bio_treatment_type_id, btt.treatment_type, 
                                                wb.waste_composition_type,
                                                wb.waste_component, wb.waste_basis_id,
                                                wb.amount, wb.a_nk, w.gas_id, w.ef_value, w.recovered_ch4, w.e_nk, w.documentation
                                        FROM ((worksheet_4B_base wb INNER JOIN worksheet_4B w ON w.record_id = wb.record_id)
                                                INNER JOIN wcl_biological_treatment_type btt ON wb.bio_treatment_type_id = btt.id)
                                        WHERE wb.inventory_id = {0} 
                                            AND wb.ipcc_code = '{1}'
                                            AND wb.country_code = '{2}'", ShrItems.CurrentInventory.InventoryId.ToString(),
                                            ShrItems.IpccCategory.IpccCode, ShrItems.Country.Code);
                cmd.CommandText = sqlSelect;
                // Each reader row becomes one new grid row, filled by worksheetData2DataRow and
                // then added to the table.
                CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    this.worksheetData2DataRow(rd, row);
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }           
        }
        /// <summary>
        /// Copies the joined columns into a grid row by name. The row must come from a table built
        /// by InitializeIpccDataTable, because a missing column makes the indexer throw.
        /// </summary>
        private void worksheetData2DataRow(IDataRecord data, DataRow row)
        {
            row["record_id"] = data["record_id"];
            row["inventory_id"] = data["inventory_id"];
            row["ipcc_code"] = data["ipcc_code"];
            row["bio_treatment_type_id"] = data["bio_treatment_type_id"];
            row["waste_composition_type"] = data["waste_composition_type"];
            row["waste_component"] = data["waste_component"];
            row["waste_basis_id"] = data["waste_basis_id"];
            row["amount"] = data["amount"];
            row["a_nk"] = data["a_nk"];

            // The values from here on belong to the gas row; the fields above come from the shared
            // base record.
            row["gas_id"] = data["gas_id"];
            row["ef_value"] = data["ef_value"];
            row["recovered_ch4"] = data["recovered_ch4"];
            row["e_nk"] = data["e_nk"];
            row["documentation"] = data["documentation"];
        }

        /// <summary>
        /// Saves a new grid row as one base record plus two gas rows, one for the row's own gas and
        /// an empty one for the other gas.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string sqlInsert = "";
            var cmd = this.CmdFactory.getDbCommand();

            sqlInsert = "INSERT INTO worksheet_4B_base (inventory_id, ipcc_code, country_code, bio_treatment_type_id, ";
            sqlInsert += "waste_composition_type, waste_component, waste_basis_id, amount, a_nk) VALUES (";
            // Inventory, IPCC code and country come from the shared ShrItems selection, not from
            // the row.
            sqlInsert += ShrItems.CurrentInventory.InventoryId.ToString() + ", '";
            sqlInsert += ShrItems.IpccCategory.IpccCode + "', ";
            sqlInsert += "'" + ShrItems.Country.Code + "', " + Utilities.FormatNumberToQueryValue(row["bio_treatment_type_id"]) + ", ";
            sqlInsert += Utilities.FormatStringToQueryValue(row["waste_composition_type"], "''") + ", ";
            sqlInsert += Utilities.FormatStringToQueryValue(row["waste_component"], "''") + ", ";
            sqlInsert += Utilities.FormatNumberToQueryValue(row["waste_basis_id"]) + ", ";
            sqlInsert += Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
            // The notation key goes in as a parameter; every other value is inlined as a formatted
            // literal.
            sqlInsert += "@a_nk)";
            cmd.CommandText = sqlInsert;
            AddParameter(cmd, "@a_nk", row["a_nk"].ToString());
            this.CmdExecutor.executeNonQuery(cmd);
            // Parameters are cleared so the identity query runs without the @a_nk parameter.
            cmd.Parameters.Clear();

            sqlInsert = "SELECT @@Identity FROM worksheet_4B_base";
            cmd.CommandText = sqlInsert;
            // Reads the record_id generated by the base insert just run; the gas rows below use it
            // as their key.
            object scalarValue = this.CmdExecutor.executeScalar(cmd);
            if (scalarValue == null)
            {
                throw new ArgumentNullException("Error during insert.");
            }

            // The first gas row holds the values typed into the grid, under the row's own gas_id.
            sqlInsert = "INSERT INTO worksheet_4B (record_id, gas_id, ef_value, recovered_ch4, e_nk) VALUES (";
            sqlInsert += scalarValue.ToString() + ", " + row["gas_id"].ToString() + ", ";
            sqlInsert += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sqlInsert += Utilities.FormatNumberToQueryValue(row["recovered_ch4"]) + ", ";
            sqlInsert += "@e_nk)";
            cmd.CommandText = sqlInsert;
            AddParameter(cmd, "@e_nk", row["e_nk"].ToString());
            this.CmdExecutor.executeNonQuery(cmd);
            cmd.Parameters.Clear();
            // Writing the id back into the row lets later ModifyRow and DeleteRow calls find the
            // records created here.
            row["record_id"] = scalarValue;

            // Gives every new record a row for both gases: gas_id 2 adds an empty row for 3, and
            // any other gas_id adds one for 2. The placeholder has NULL factor and recovered
            // values and an empty notation key.
            int otherGas = ((Convert.ToInt32(row["gas_id"]) == 2) ? 3 : 2);
            sqlInsert = "INSERT INTO worksheet_4B (record_id, gas_id, ef_value, recovered_ch4, e_nk) VALUES (";
            sqlInsert += scalarValue.ToString() + ", " + otherGas.ToString() + ", ";
            sqlInsert += "NULL, NULL, '')";
            cmd.CommandText = sqlInsert;
            this.CmdExecutor.executeNonQuery(cmd);
        }
        /// <summary>
        /// Writes a grid row back in two updates: first the shared base record, then this row's own
        /// gas row.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sqlUpdate = "";
            var cmd = this.CmdFactory.getDbCommand();

            sqlUpdate = "UPDATE worksheet_4B_base SET ";
            sqlUpdate += "bio_treatment_type_id = " + Utilities.FormatNumberToQueryValue(row["bio_treatment_type_id"]) + ", ";
            sqlUpdate += "waste_composition_type = " + Utilities.FormatStringToQueryValue(row["waste_composition_type"], "''") + ", ";
            sqlUpdate += "waste_component = " + Utilities.FormatStringToQueryValue(row["waste_component"], "''") + ", ";
            sqlUpdate += "amount = " + Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
            sqlUpdate += "a_nk = @a_nk ";
            // Keyed by record_id alone, so the change applies to the base record that both gas
            // rows of this record share.
            sqlUpdate += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = sqlUpdate;
            AddParameter(cmd, "@a_nk", row["a_nk"].ToString());
            this.CmdExecutor.executeNonQuery(cmd);
            cmd.Parameters.Clear();

            // Forces recovered_ch4 to NULL for the gas 3 row and for treatment type 1. For
            // example, gas 2 with type 1 stores NULL, and gas 2 with type 2 stores the grid value.
            // Type 1 is also the case where OnNewTimeseriesCell locks the cell.
            bool isCH4Recovered = Convert.ToInt32(row["gas_id"]) == 3 || (Int32)row["bio_treatment_type_id"] == 1;
            sqlUpdate = "UPDATE worksheet_4B SET ";
            sqlUpdate += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sqlUpdate += "recovered_ch4 = " + (isCH4Recovered ? "NULL" : Utilities.FormatNumberToQueryValue(row["recovered_ch4"])) + ", ";
            sqlUpdate += "e_nk = @e_nk, ";
            // Empty documentation is stored as NULL rather than as an empty string.
            sqlUpdate += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            sqlUpdate += "WHERE record_id = " + row["record_id"].ToString() + " AND ";
            // Keyed by record_id and gas_id, so the other gas row of the same record is left as it
            // is.
            sqlUpdate += " gas_id = " + row["gas_id"].ToString();
            cmd.CommandText = sqlUpdate;
            AddParameter(cmd, "@e_nk", row["e_nk"].ToString());
            this.CmdExecutor.executeNonQuery(cmd);
            cmd.Parameters.Clear();
        }
        /// <summary>
        /// Removes the whole record, meaning the base row and every gas row with that record_id,
        /// not only the gas shown in this grid row.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string sqlDelete = "";
            var cmd = this.CmdFactory.getDbCommand();

            // A row in the Deleted state has no Current version, so record_id has to be read from
            // the Original version.
            sqlDelete = "DELETE FROM worksheet_4B_base WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = sqlDelete;
            this.CmdExecutor.executeNonQuery(cmd);

            // Gas rows are deleted by record_id with no gas filter, so both gases of the record
            // go.
            sqlDelete = "DELETE FROM worksheet_4B WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = sqlDelete;
            this.CmdExecutor.executeNonQuery(cmd);
        }
        #endregion

        /// <summary>
        /// Adds a parameter with the specified name and value to the command.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            // null is turned into DBNull.Value because ADO.NET represents SQL NULL in parameter
            // values with DBNull, not with a null reference.
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Builds the default emission-factor table: gas, treatment type, basis, factor value, a
        /// range text and a remark.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable) {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn newCol = null;

            // gas_id
            newCol = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
            // Every column is read-only; efData2Row sets its values on a detached new row before
            // the row is added to the table.
            newCol.ReadOnly = true;
            efTable.Columns.Add(newCol);

            // bio_treatment_type_id
            newCol = new DataColumn("bio_treatment_type_id", System.Type.GetType("System.Int32"));
            newCol.ReadOnly = true;
            efTable.Columns.Add(newCol);

            // basis_id
            newCol = new DataColumn("waste_basis_id", System.Type.GetType("System.Int32"));
            newCol.ReadOnly = true;
            efTable.Columns.Add(newCol);

            // ef_value
            newCol = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            newCol.Caption = "Emission Factor";
            newCol.ReadOnly = true;
            efTable.Columns.Add(newCol);

            // range
            newCol = new DataColumn("range", System.Type.GetType("System.String"));
            newCol.Caption = "Range";
            newCol.ReadOnly = true;
            efTable.Columns.Add(newCol);

            // remark
            newCol = new DataColumn("remark", System.Type.GetType("System.String"));
            newCol.Caption = "Remark";
            newCol.ReadOnly = true;
            efTable.Columns.Add(newCol);
        }
        /// <summary>
        /// Reloads every row of default_ef_4B in id order. The table is cleared first, so repeated
        /// calls replace its contents rather than duplicating them.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            try
            {
                efTable.Clear();
                string queryText = "SELECT gas_id, bio_treatment_type_id, waste_basis_id, value, range_from, range_to, remark ";
                queryText += "FROM default_ef_4B ";
                queryText += "ORDER BY id";
                cmd.CommandText = queryText;

                // One table row is created per factor row, filled by efData2Row and then added.
                this.CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = efTable.NewRow();
                    this.efData2Row(rd, row);
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }            
        }

        /// <summary>
        /// Populates an index table row with the specified data.
        /// </summary>
        private void efData2Row(IDataRecord data, DataRow row)
        {
            row["gas_id"] = data["gas_id"];
            row["bio_treatment_type_id"] = data["bio_treatment_type_id"];
            row["waste_basis_id"] = data["waste_basis_id"];
            // The database column value is shown under the table's ef_value column.
            row["ef_value"] = data["value"];

            // Builds the range text from whichever bounds are present. Both null leaves range as
            // DBNull, only range_to gives "5", only range_from gives "1", and both give "1 - 5".
            if (data["range_from"] == DBNull.Value)
            {
                if (data["range_to"] != DBNull.Value)
                {
                    row["range"] = data["range_to"];
                }
            }
            else
            {
                if (data["range_to"] == DBNull.Value)
                {
                    row["range"] = data["range_from"];
                }
                else
                {
                    row["range"] = string.Format("{0} - {1}", data["range_from"], data["range_to"]);
                }
            }
            // The remark is copied as stored, including DBNull.
            row["remark"] = data["remark"];
        }

        /// <summary>
        /// Builds an id, basis-text and description table for the waste-basis choices.
        /// </summary>
        public void InitializeWasteBasisTable(DataTable table) {
            table.Clear();
            table.Columns.Clear();

            DataColumn newCol = null;

            // id
            newCol = new DataColumn("id", System.Type.GetType("System.Int32"));
            newCol.ReadOnly = true;
            table.Columns.Add(newCol);

            // waste_basis
            newCol = new DataColumn("waste_basis", System.Type.GetType("System.String"));
            newCol.ReadOnly = true;
            table.Columns.Add(newCol);

            // description
            newCol = new DataColumn("description", System.Type.GetType("System.String"));
            newCol.ReadOnly = true;
            table.Columns.Add(newCol);
        }
        /// <summary>
        /// Loads the waste-basis code list, clearing the table first so repeated calls do not add
        /// duplicate rows.
        /// </summary>
        public void fillWasteBasisTable(DataTable table)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            try
            {
                table.Clear();
                // Only id and waste_basis are selected, and wasteBasisData2Row copies just these
                // two columns.
                string queryText = "SELECT id, waste_basis ";
                queryText += "FROM wcl_waste_basis";
                cmd.CommandText = queryText;

                this.CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = table.NewRow();
                    this.wasteBasisData2Row(rd, row);
                    table.Rows.Add(row);

                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Populates an index table row with the specified data.
        /// </summary>
        private void wasteBasisData2Row(IDataRecord data, DataRow row) {
            row["id"] = data["id"];
            row["waste_basis"] = data["waste_basis"];
        }
        
        /// <summary>
        /// Totals one gas for the given year and IPCC codes across all inventories of that year for
        /// the current country and this worksheet. The result is grouped by emission unit and
        /// notation key.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId) {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            string queryText = "";

            try
            {
                Emission em = null;

                // Each gas row contributes amount × ef_value − recovered_ch4 × 1000, with NULL
                // read as 0. For example, amount 10, factor 4 and recovered 0.01 give 40 − 10 =
                // 30. The ipcc_gas_ass join keeps only gases assigned to the code for this
                // worksheet name.
                queryText = string.Format(@"SELECT SUM((IIF(ISNULL(ws_base.amount), 0, ws_base.amount) * 
                                                    IIF(ISNULL(ws.ef_value), 0, ws.ef_value)) - IIF(ISNULL(ws.recovered_ch4), 0, ws.recovered_ch4 * 1000)) AS emissions, 
                                                    g_ass.em_unit_id, ws.e_nk AS e_nk
                                        FROM (((worksheet_4B_base ws_base INNER JOIN worksheet_4B ws ON ws_base.record_id = ws.record_id)
                                               INNER JOIN inventory i ON ws_base.inventory_id = i.inventory_id)
                                               INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws_base.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                        WHERE i.year = {0} 
                                          AND ws_base.ipcc_code IN ({1}) 
                                          AND ws.gas_id = {2} 
                                          AND ws_base.country_code = '{4}'
                                          AND g_ass.worksheet = '{3}'
                                        GROUP BY g_ass.em_unit_id, ws.e_nk", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList),
                                                 gasId, this.WorksheetName, ShrItems.Country.Code);

                cmd.CommandText = queryText;
                em = null;
                // Each grouped row becomes an Emission that is combined into em with Emission's +
                // operator, starting from null.
                this.CmdExecutor.executeReader(cmd, rd => em += new Emission(gasId, rd));

                // With no matching rows, a zero emission in Gg is returned instead of null.
                return (em == null ? new Emission(gasId, 0, "Gg") : em);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the activity amounts of all 4.B records for the year and current country, as one
        /// Activity per notation key and activity unit.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            string sqlSelect = string.Empty;
            List<Activity> actList = new List<Activity>();

            // Sums amount per a_nk and activity_unit_id, counting a NULL amount as 0; the
            // description column is always NULL.
            sqlSelect = string.Format(@"SELECT NULL AS description, w.a_nk, SUM (IIF(ISNULL(w.amount), 0, w.amount)) AS activity, 
                                           ipcc_ws_ass.activity_unit_id
                                    FROM ((worksheet_4B_base w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
                                          INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                    WHERE i.year = {0} 
                                      AND w.country_code = '{2}' 
                                      AND ipcc_ws_ass.worksheet = '{1}'
                                    GROUP BY NULL, w.a_nk, ipcc_ws_ass.activity_unit_id",
                   inventoryYear, "worksheet_4B", ShrItems.Country.Code);

            cmd.CommandText = sqlSelect;
            Activity actvt = null;
            // Each grouped row becomes one Activity, built from the data record.
            this.CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actvt = new Activity(data);
                actList.Add(actvt);
            });

            return actList;
        }

        /// <summary>
        /// Read data into XML file format.
        /// </summary>
        /// <param name="xmlRootElement"></param>
        /// <param name="ipccCode"></param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode) {
            // Exports every base record of the current inventory and country for ipccCode. Each
            // record becomes a record element wrapping worksheet4B, which holds the base fields
            // followed by one data element per gas row.
            DbCommand cmd = this.CmdFactory.getDbCommand();

            DbCommand innerCommand = this.CmdFactory.getDbCommand();
            // Namespace of the nil attribute that marks NULL numbers and documentation in the
            // exported XML.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query = "SELECT record_id, ipcc_code, country_code, bio_treatment_type_id, waste_composition_type, waste_component, waste_basis_id, amount, a_nk ";
            query += "FROM worksheet_4B_base WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;

            XmlElement xmlRecordElement = null;
            XmlElement xmlElement = null;
            XmlElement xmlDataElement = null;
            int record_id = -1;            
            this.CmdExecutor.executeReader(cmd, rd => {
                // The id is cast straight to Int32 and is then used to fetch this record's gas
                // rows in the inner query.
                record_id = (Int32)rd["record_id"];

                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet4B");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                // The ipccCode argument is written here, not the row's stored code; the query
                // already filters on it.
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("bioTreatmentTypeId");
                xmlDataElement.InnerText = Convert.ToInt32(rd["bio_treatment_type_id"]).ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteCompositionType");
                xmlDataElement.InnerText = rd["waste_composition_type"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteComponent");
                xmlDataElement.InnerText = rd["waste_component"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteBasisId");
                xmlDataElement.InnerText = Convert.ToInt32(rd["waste_basis_id"]).ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("amount");
                // A NULL amount becomes an empty element with nil set to true, which SaveXmlRecord
                // reads back as DBNull.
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
                // The notation key is cast straight to string and written as text.
                xmlDataElement.InnerText = (string)rd["a_nk"];
                xmlElement.AppendChild(xmlDataElement);

                if (record_id != -1)
                {
                    // Fetches the gas rows of the current base record; the inner reader runs while
                    // the outer reader is still on this row.
                    query = "SELECT gas_id, ef_value, recovered_ch4, e_nk, documentation ";
                    query += "FROM worksheet_4B WHERE ";
                    query += "record_id = " + record_id.ToString();
                    innerCommand.CommandText = query;
                    XmlElement data = null;

                    // Each gas row becomes one data element, holding gas id, factor, recovered
                    // CH4, notation key and documentation.
                    this.CmdExecutor.executeReader(innerCommand, innerRd =>
                    {

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("data");

                        data = xmlRootElement.OwnerDocument.CreateElement("gasId");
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

                        data = xmlRootElement.OwnerDocument.CreateElement("recoveredCH4");
                        if (innerRd["recovered_ch4"] != DBNull.Value)
                        {
                            data.InnerText = Utilities.ToCultureInvariantString(innerRd["recovered_ch4"]);
                        }
                        else
                        {
                            data.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlDataElement.AppendChild(data);

                        data = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                        // The emission notation key is cast straight to string, like a_nk above.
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

                    // The record is attached to the root only after all of its gas elements have
                    // been added.
                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                }
            });
        }

        /// <summary>
        /// Write XML data into database.
        /// </summary>
        /// <param name="xmlRecord"></param>
        /// <param name="ipccList"></param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode) {
            // Imports one record element written by FillXmlWorksheetData into the current
            // inventory and country: one base row, then one gas row per data element that follows.
            DbCommand cmd = this.CmdFactory.getDbCommand();

            // ReadToFollowing only moves forward, so the fields must be read in the order
            // FillXmlWorksheetData writes them; looking for one out of order would skip past the
            // rest.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // A record whose code is not in ipccList is skipped before handleIpccCode is called or
            // anything is written.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode(ipccCode);
            // The code is quoted here because it is inlined into the INSERT, while handleIpccCode
            // above received the unquoted value.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("bioTreatmentTypeId");
            string bioTreatmentTypeId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("wasteCompositionType");
            string wasteCompType = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("wasteComponent");
            string wasteComp = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("wasteBasisId");
            string wasteBasisId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("amount");
            object amount;
            // A nil amount maps to DBNull. Otherwise the text is parsed with the invariant
            // culture, matching ToCultureInvariantString on export.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                amount = DBNull.Value;
            }
            else
            {
                amount = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey = xmlRecord.ReadString();

            string sqlInsert;
            sqlInsert = "INSERT INTO worksheet_4B_base (inventory_id, ipcc_code, country_code, bio_treatment_type_id, ";
            sqlInsert += "waste_composition_type, waste_component, waste_basis_id, amount, a_nk) VALUES (";
            sqlInsert += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sqlInsert += ipccCode + ", ";
            // The ids are converted to Int32 with the invariant culture before being bound as
            // parameters; text that is not a number makes Convert throw before the insert.
            sqlInsert += "'" + ShrItems.Country.Code + "', @bio_treatment_type_id, ";
            sqlInsert += "@waste_composition_type, ";
            sqlInsert += "@waste_component, ";
            sqlInsert += "@waste_basis_id, ";
            sqlInsert += "@amount, ";
            sqlInsert += "@a_nk)";
            cmd.CommandText = sqlInsert;
            AddParameter(cmd, "@bio_treatment_type_id", Convert.ToInt32(bioTreatmentTypeId, CultureInfo.InvariantCulture));
            AddParameter(cmd, "@waste_composition_type", wasteCompType);
            AddParameter(cmd, "@waste_component", wasteComp);
            AddParameter(cmd, "@waste_basis_id", Convert.ToInt32(wasteBasisId, CultureInfo.InvariantCulture));
            AddParameter(cmd, "@amount", amount);
            AddParameter(cmd, "@a_nk", adNotationKey);
            this.CmdExecutor.executeNonQuery(cmd);
            // Clearing the base parameters leaves the command empty for the identity query and for
            // the parameterized gas inserts that follow.
            cmd.Parameters.Clear();

            // Reads the record_id generated by the base insert just above.
            sqlInsert = "SELECT @@Identity";
            cmd.CommandText = sqlInsert;

            int recordId = -1;
            object scalarValue = this.CmdExecutor.executeScalar(cmd);
            // If no identity comes back, recordId stays −1 and the gas data of this record is not
            // imported.
            if ((scalarValue != null) && (scalarValue != DBNull.Value))
            {
                recordId = (int)scalarValue;
            }

            if (recordId != -1)
            {
                // Loops while another data element follows, inserting one worksheet_4B row for
                // each under the new record_id.
                while (xmlRecord.ReadToFollowing("data"))
                {
                    // gasId
                    xmlRecord.ReadToFollowing("gasId");
                    string gasId = xmlRecord.ReadString();

                    // efValue
                    object efValue;
                    xmlRecord.ReadToFollowing("efValue");
                    // The same nil rule as for amount applies to the factor and to recovered CH4.
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        efValue = DBNull.Value;
                    }
                    else
                    {
                        efValue = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
                    }

                    // recoveredCH4
                    object recoveredCH4;
                    xmlRecord.ReadToFollowing("recoveredCH4");
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                    {
                        recoveredCH4 = DBNull.Value;
                    }
                    else
                    {
                        recoveredCH4 = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
                    }

                    // emNotationKey
                    xmlRecord.ReadToFollowing("emNotationKey");
                    string emNotationKey = xmlRecord.ReadString();

                    // documentation
                    object documentation = DBNull.Value;
                    xmlRecord.ReadToFollowing("documentation");
                    // Documentation stays DBNull when marked nil, and otherwise is read as plain
                    // text.
                    if (xmlRecord.GetAttribute("xsi:nil") != "true")
                    {
                        documentation = xmlRecord.ReadString();
                    }

                    sqlInsert = "INSERT INTO worksheet_4B (record_id, gas_id, ef_value, recovered_ch4, e_nk, documentation) VALUES (";
                    sqlInsert += recordId.ToString() + ", ";
                    sqlInsert += "@gas_id, ";
                    sqlInsert += "@ef_value, ";
                    sqlInsert += "@recovered_ch4, ";
                    sqlInsert += "@e_nk, ";
                    sqlInsert += "@documentation)";
                    cmd.CommandText = sqlInsert;
                    AddParameter(cmd, "@gas_id", Convert.ToInt32(gasId, CultureInfo.InvariantCulture));
                    AddParameter(cmd, "@ef_value", efValue);
                    AddParameter(cmd, "@recovered_ch4", recoveredCH4);
                    AddParameter(cmd, "@e_nk", emNotationKey);
                    AddParameter(cmd, "@documentation", documentation);
                    this.CmdExecutor.executeNonQuery(cmd);
                    // Parameters are cleared so the next data element's insert starts with an
                    // empty parameter list.
                    cmd.Parameters.Clear();
                }
            }
        }

        /// <summary>
        /// Delete data from tables
        /// </summary>
        /// <param name="inventoryId"></param>
        /// <param name="ipccCode"></param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode) {
            // Deletes the base rows for the given inventory and IPCC code in the current country;
            // the statement names only worksheet_4B_base.
            DbCommand cmd = this.CmdFactory.getDbCommand();
            DbCommand cmdInner = this.CmdFactory.getDbCommand();
            string sqlDelete = string.Empty;

            sqlDelete = "DELETE FROM worksheet_4B_base WHERE ";
            sqlDelete += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlDelete += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlDelete += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sqlDelete;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds this worksheet's totals to the aggregate row: gas 2 goes to em_ch4 and gas 3 to
        /// em_n2o, both converted to Gg. The row must already hold doubles in both columns, since
        /// each is cast before the addition.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) {
            row["em_ch4"] = (double)row["em_ch4"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
            row["em_n2o"] = (double)row["em_n2o"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 3).ToGg().Value;
        }

        /// <summary>
        /// No uncertainty rows are produced for this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) {
        }

        /// <summary>
        /// Locks the recovered-CH4 cell of rows with treatment type 1, the same case in which
        /// ModifyRow stores NULL for it. The record must contain an Int32 bio_treatment_type_id for
        /// the cast.
        /// </summary>
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            if (tsCell.Parameter.DbColumnName == "recovered_ch4" && (int)rd["bio_treatment_type_id"] == 1)
            {
                tsCell.IsEditable = false;
            }
        }

        /// <summary>
        /// Returns the recovered CH4 total for 4.B in the given year and current country, summed
        /// over the gas 2 rows, as a one-element list in Gg.
        /// </summary>
        public IList<GasConsumed> GetCH4FlaredRecovered(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            string sqlSelect = string.Empty;
            List<GasConsumed> actList = new List<GasConsumed>();

            // An aggregate with no GROUP BY returns a single row even when nothing matches. Its
            // NULL sum is converted with 0 passed as the default, so the list holds one entry.
            sqlSelect = string.Format(@"SELECT SUM (IIF(ISNULL(w.recovered_ch4), 0, w.recovered_ch4)) AS amount
                                    FROM ((worksheet_4B_base w_base INNER JOIN worksheet_4B w ON w_base.record_id = w.record_id)
	                                      INNER JOIN inventory i ON w_base.inventory_id = i.inventory_id)
                                    WHERE i.year = {0} 
                                      AND w_base.country_code = '{2}' 
                                      AND w_base.ipcc_code = '{1}'
                                      AND w.gas_id = {3}",
                   inventoryYear, "4.B", ShrItems.Country.Code, 2);

            cmd.CommandText = sqlSelect;
            GasConsumed gasConsumed = null;
            this.CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // The entry is created with gas id 2, the same id the query filters on.
                gasConsumed = new GasConsumed(2, Utilities.Convert2DoubleOrDefault(data["amount"], 0), "Gg");
                actList.Add(gasConsumed);
            });

            return actList;
        }
        #region Legends

        /// <summary>
        /// Legend texts are looked up by numeric id through getText. Unit suffixes are added by the
        /// properties below, not stored in the texts.
        /// </summary>
        private string LegendBioTreatmentSystem
        {
            get { return this.getText(1022); }
        }

        private string LegendWasteCategory {
            get { return this.getText(1023); }
        }

        private string LegendTypeOfWaste {
            get { return this.getText(1024); }
        }

        private string LegendAnnualAmount
        {
            // The amount legend gets a "[Gg]" suffix; the recovered-CH4 legend below gets the
            // same.
            get { return string.Format("{0} [Gg]", this.getText(1025)); }
        }

        private string LegendEmissionFactorCH4 {
            // The factor legends combine two texts, the common factor text followed by a bracketed
            // gas-specific one; InitializeIpccDataTable puts "CH4 " or "N2O " in front.
            get { return string.Format("{0} [{1}]", this.getText(220), this.getText(1030)); }
        }

        private string LegendEmissionFactorN2O {
            get { return string.Format("{0} [{1}]", this.getText(220), this.getText(1031)); }
        }

        private string LegendRecoveredFlaredCH4 {
            get { return string.Format("{0} [Gg]", this.getText(1027)); }
        }

        private string LegendWasteBasis {
            // Used as the legend of the waste-basis row-identifier parameter.
            get { return this.getText(1221); }
        }

        #endregion
    }
}
