/*
 * Stores and edits rows of the worksheet_2A4_related table, where each row links the current IPCC
 * category to a target category and holds carbonate consumed, an emission factor, notation keys,
 * uncertainty limits and documentation. The grid columns are built by InitializeIpccDataTable,
 * filled by FillWorksheetData, and written back row by row through AddRow, ModifyRow and DeleteRow
 * using SQL text. Each of these writes, and each XML import through SaveXmlRecord, ends by calling
 * UpdateIpccCodeTargetList, so IpccCodeTargetList follows the stored target codes of the
 * inventory. The worksheet reports no emissions of its own: ComputeRelatedEmissions sums carbonate
 * times EF per target category, and AddRelatedEmissions adds that sum to a summary row's em_co2.
 * FillXmlWorksheetData and SaveXmlRecord write and read the same element sequence, so their field
 * order must stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Reflection;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Shared.Events;
using System.Globalization;

namespace PRILANIX
{
    /// <summary>
    /// A worksheet with its own stored rows but zero direct emissions. Its emissions are reached
    /// only through the IWorksheetRelated members, which select rows by their target code rather
    /// than by their own ipcc_code.
    /// </summary>
    class ws2A4Related : AWorksheet, IWorksheetRelated
    {
        /// <summary>
        /// The single target table instance, created once in the constructor.
        /// GetIpccTargetDataTable clears, refills and returns this same object, so any caller still
        /// holding an earlier reference sees its contents replaced.
        /// </summary>
        private DataTable dtIpccTarget { get; set; }
 
        /// <summary>
        /// Both the target list and the target table must exist before UpdateIpccCodeTargetList or
        /// GetIpccTargetDataTable run, because both methods clear them without checking for null.
        /// </summary>
        public ws2A4Related(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            IpccCodeTargetList = new List<string>();
            initializeIpccTargetDataTable();
        }

        #region Combining Two Inventories

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // Do nothing!
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Do nothing!
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Do nothing!
        }

        /// <summary>
        /// Copies all rows of the source inventory into the target inventory in one INSERT ...
        /// SELECT, keeping target codes, gas id, values, notation keys, uncertainty limits and
        /// documentation. record_id is not in the column list, so the database assigns new ids.
        /// Rows already present in the target are left in place. For example, source inventory 3
        /// with two rows and target inventory 7 yields two new rows with inventory_id 7.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = String.Empty;

            // Copy the records
            commandString = "INSERT INTO worksheet_2A4_related (inventory_id, ipcc_code, ipcc_code_target, gas_id, type_of_use, ";
            commandString += "carbonate_consumed, ef_value, a_nk, e_nk, ad_u_lower, ad_u_upper, ef_u_lower, ";
            commandString += "ef_u_upper, documentation) ";
            // The target inventory id is put into the select list as a constant, so every copied
            // row gets it in place of the source id.
            commandString += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, ipcc_code_target, gas_id, type_of_use, ";
            commandString += "carbonate_consumed, ef_value, a_nk, e_nk, ad_u_lower, ad_u_upper, ef_u_lower, ";
            commandString += "ef_u_upper, documentation ";
            commandString += "FROM worksheet_2A4_related WHERE ";
            commandString += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = commandString;

            // Execute the query
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Do nothing!
        }

        protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Do nothing!
        }

        #endregion

        #region Worksheet Data
        /// <summary>
        /// Rebuilds the grid schema from scratch, together with the row identifier and the
        /// timeseries parameters that refer to its columns. Rows are identified by type of use plus
        /// target category. Carbonate consumed and the EF are the two timeseries parameters, each
        /// tied to its notation key column.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Reset the data table
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn dataColumn = null;

            // Reset the row identifier
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            // Reset the timeseries parameters
            Parameters.Clear();

            // Hidden column: Record Id
            dataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            // record_id holds -1 until AddRow replaces it with the identity value read back from
            // the database. ModifyRow and DeleteRow then address the stored record by this id.
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = -1;
            ipccDataTable.Columns.Add(dataColumn);

            // Hidden column: The actual IPCC Code
            dataColumn = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            // Type of Use column
            dataColumn = new DataColumn("type_of_use", System.Type.GetType("System.String"));
            // type_of_use rejects nulls and has no default, so a new row must set it before it can
            // be added to the table.
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(dataColumn, getText(194), false));

            // IPCC Target column
            dataColumn = new DataColumn("ipccTarget", System.Type.GetType("PRILANIX.IpccCategory"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<IpccCategory, string>(dataColumn.Table.TableName, "ipcc_code_target", getText(1628), "ipcc_code_target", false));

            // Carbonate column
            dataColumn = new DataColumn("carbonate_consumed", System.Type.GetType("System.Double"));
            // Carbonate consumed and EF accept nulls, which load as DBNull and are exported as nil
            // elements in XML.
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // Added first, this is Parameters[0]. Its notation key is stored in the a_nk column.
            Parameters.Add(new TimeseriesParameter<double?, int>(
                dataColumn, LegendMassOfCarbonate, ParameterType.ActivityData, "a_nk"));

            // EF column
            dataColumn = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // Added second, this is Parameters[1], which the binding step that follows makes a
            // child of the carbonate parameter. Reordering these Add calls changes which parameter
            // becomes the parent.
            Parameters.Add(new TimeseriesParameter<double?, int>(
                dataColumn, LegendEmissionFactor, ParameterType.EmissionFactor, "e_nk"));

            // Bind parameters
            Parameters[1].ParentParameter = Parameters[0];

            // Activity notation key column
            dataColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // The notation key columns default to an empty string, so a row with no key still
            // satisfies AllowDBNull = false.
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            // EF notation key column
            dataColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            // Documentation column
            dataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Loads the rows of the current inventory and current IPCC category in record_id order.
        /// Records of other categories stay in the database but are not shown.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = String.Empty;

            // Clear the data table
            ipccDataTable.Clear();

            // The table was already cleared before this block, so a failing query leaves it empty
            // rather than half-filled.
            try
            {
                // Query for the records
                commandString = "SELECT record_id, ipcc_code, ipcc_code_target, type_of_use, carbonate_consumed, ";
                commandString += "ef_value, a_nk, e_nk, documentation ";
                commandString += "FROM worksheet_2A4_related WHERE ";
                // The inventory and category are both read from ShrItems at call time, so they
                // must already be set when the grid is filled.
                commandString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                commandString += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
                commandString += "ORDER BY record_id";

                cmd.CommandText = commandString;

                // Execute the query
                CmdExecutor.executeReader(cmd, rd =>
                        {
                            DataRow row = ipccDataTable.NewRow();
                            row["record_id"] = rd["record_id"];
                            row["ipcc_code"] = rd["ipcc_code"];
                            // The stored target code is turned back into the IpccCategory object
                            // that the ipccTarget column expects, through the category manager.
                            row["ipccTarget"] = Managers.MngIpccCategory.GetItem((string)rd["ipcc_code_target"]);
                            row["type_of_use"] = rd["type_of_use"];
                            row["carbonate_consumed"] = rd["carbonate_consumed"];
                            row["ef_value"] = rd["ef_value"];
                            row["a_nk"] = rd["a_nk"];
                            row["e_nk"] = rd["e_nk"];
                            row["documentation"] = rd["documentation"];
                            ipccDataTable.Rows.Add(row);
                        });
            }
            catch (Exception ex)
            {
                // Rethrow exception
                throw ex;
            }
        }

        /// <summary>
        /// Inserts one grid row for the current inventory and category, reads the new identity back
        /// into the row, and refreshes the target code list. For example, if the database assigns
        /// identity 42, record_id changes from -1 to 42.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = string.Empty;

            // Insert a statement
            commandString = "INSERT INTO worksheet_2A4_related (inventory_id, ipcc_code, ipcc_code_target, gas_id, type_of_use, ";
            commandString += "carbonate_consumed, ef_value, a_nk, e_nk, ad_u_lower, ad_u_upper, ef_u_lower, ef_u_upper, documentation) VALUES (";
            commandString += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" +
                ShrItems.IpccCategory.IpccCode + "', ";
            // gas_id is written as the literal 1. AddRelatedEmissions also queries gas 1, so rows
            // created here are the ones counted in em_co2.
            commandString += "'" + ((IpccCategory)row["ipccTarget"]).IpccCode + "', 1, ";
            commandString += Utilities.FormatStringToQueryValue(row["type_of_use"], "''") + ", " + Utilities.FormatNumberToQueryValue(row["carbonate_consumed"]) + ", ";
            // The notation keys go through ToSqlText. A DBNull key converts to an empty string
            // through ToString, so it is stored as ''.
            commandString += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", " + ToSqlText(row["a_nk"].ToString()) + ", " + ToSqlText(row["e_nk"].ToString()) + ", ";
            // New records take the uncertainty limits already stored for this category, or -10/+10
            // for activity data and -3/+3 for the emission factor when there are none. They are
            // changed later only through SaveAdUncertainties and SaveEfUncertainties.
            AdLimits adLimits = new AdLimits { LowerLimit = -10, UpperLimit = 10 };
            EfLimits efLimits = new EfLimits { LowerLimit = -3, UpperLimit = 3 };
            // The limit lookup uses the same inventory and category as the new row, so it picks up
            // limits already saved for that pair.
            CrateUncertaintyParams limits = new CrateUncertaintyParams { InventoryId = ShrItems.CurrentInventory.InventoryId, IpccCategory = ShrItems.IpccCategory };
            // Both fill calls overwrite the defaults only when matching records exist. When there
            // are none, the defaults set just above are inserted.
            FillAdUncertainties(adLimits, limits);
            FillEfUncertainties(efLimits, limits);
            commandString += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ", " +
                Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ", " + Utilities.FormatStringToQueryValue(row["documentation"], "''") + ")";

            cmd.CommandText = commandString;

            // Execute the command
            CmdExecutor.executeNonQuery(cmd);

            // Add row id
            commandString = "SELECT @@IDENTITY";
            // The identity is read right after the insert, on the same command object, and written
            // into the row so later edits and deletes can find it.
            cmd.CommandText = commandString;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);

            // The target code may be new, so the inventory-wide list is rebuilt after each insert.
            UpdateIpccCodeTargetList(ShrItems.CurrentInventory, ShrItems.Country);
        }

        /// <summary>
        /// Updates one record by record_id. Inventory, source category, gas id and the uncertainty
        /// limits are not changed here; the limits change only through the Save*Uncertainties
        /// methods.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            // Command text
            string commandString = "";

            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Insert a statement
            commandString = "UPDATE worksheet_2A4_related SET ";
            commandString += "ipcc_code_target = '" + ((IpccCategory)row["ipccTarget"]).IpccCode + "', ";
            commandString += "type_of_use = " + Utilities.FormatStringToQueryValue(row["type_of_use"], "''") + ", ";
            commandString += "carbonate_consumed = " + Utilities.FormatNumberToQueryValue(row["carbonate_consumed"]) + ", ";
            commandString += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            commandString += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            commandString += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            commandString += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "''") + " ";
            // record_id must already hold the id that AddRow or FillWorksheetData put there. With
            // -1 the update matches no record.
            commandString += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = commandString;

            // Execute the command
            CmdExecutor.executeNonQuery(cmd);

            // Editing the target category can add or drop a distinct code, so the list is rebuilt.
            UpdateIpccCodeTargetList(ShrItems.CurrentInventory, ShrItems.Country);
        }

        /// <summary>
        /// The id is taken from the Original row version because a DataRow in the Deleted state
        /// throws when its current values are read.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = string.Empty;

            // Insert a statement
            commandString = "DELETE FROM worksheet_2A4_related WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();

            cmd.CommandText = commandString;

            // Execute the command
            CmdExecutor.executeNonQuery(cmd);

            // Deleting the last record of a target code removes that code from the rebuilt list.
            UpdateIpccCodeTargetList(ShrItems.CurrentInventory, ShrItems.Country);
        }
        #endregion

        #region Default EFs
        /// <summary>
        /// Builds a display-only table of default factors. Every column is read-only, and only
        /// remark may hold nulls.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Reset the data table
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn dataColumn = null;

            // The chemical text column
            dataColumn = new DataColumn("carbonate", System.Type.GetType("System.String"));
            dataColumn.Caption = "Carbonate";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            // Mineral name
            dataColumn = new DataColumn("mineral_name", System.Type.GetType("System.String"));
            dataColumn.Caption = "Mineral name";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            // Formula weight
            dataColumn = new DataColumn("formula_weight", System.Type.GetType("System.Double"));
            dataColumn.Caption = "Formula weight";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            // Default EF value
            dataColumn = new DataColumn("value", System.Type.GetType("System.Double"));
            dataColumn.Caption = "Emission Factor";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            // Remark
            dataColumn = new DataColumn("remark", System.Type.GetType("System.String"));
            dataColumn.Caption = "Remark";
            dataColumn.ReadOnly = true;
            dataColumn.AllowDBNull = true;
            efTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Fills the default EF table with every row of the reference table in ef_id order, without
        /// filtering by inventory or category.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = String.Empty;

            try
            {
                // Clear the EF table
                efTable.Clear();

                // The database column ef_value fills the table column named value. The remaining
                // names match one-to-one.
                commandString = "SELECT carbonate, mineral_name, formula_weight, ef_value, remark ";
                commandString += "FROM default_ef_2A1 ";
                commandString += "ORDER BY ef_id";

                cmd.CommandText = commandString;

                // Execute the query
                CmdExecutor.executeReader(cmd, rd =>
                        {

                            DataRow row = efTable.NewRow();
                            row["carbonate"] = rd["carbonate"];
                            row["mineral_name"] = rd["mineral_name"];
                            row["formula_weight"] = rd["formula_weight"];
                            row["value"] = rd["ef_value"];
                            row["remark"] = rd["remark"];
                            efTable.Rows.Add(row);
                        });
            }
            catch (Exception ex)
            {
                // Rethrow exception
                throw ex;
            }
        }
        #endregion

        #region Related Custom methods
        /// <summary>
        /// Two columns: the category's full name for display, and the IpccCategory object itself
        /// for selection.
        /// </summary>
        private void initializeIpccTargetDataTable()
        {
            dtIpccTarget = new DataTable();

            // Ipcc 2006 Name column
            DataColumn column = new DataColumn("ipcc_name", System.Type.GetType("System.String"));
            dtIpccTarget.Columns.Add(column);

            // IPCC target column
            column = new DataColumn("ipccTarget", System.Type.GetType("PRILANIX.IpccCategory"));
            dtIpccTarget.Columns.Add(column);
        }

        /// <summary>
        /// Lists every category that appears in ipcc_worksheet_ass, in ipcc_ord order, as
        /// name/category pairs, and returns the shared dtIpccTarget instance.
        /// </summary>
        public DataTable GetIpccTargetDataTable()
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = string.Empty;

            // Query for the IpccTarget elements
            commandString = "SELECT DISTINCT a.ipcc_code, b.ipcc_ord FROM ipcc_worksheet_ass a, prilanix b WHERE ";
            // ipcc_ord is selected next to the code because it is the sort key. With DISTINCT,
            // many SQL engines require ORDER BY columns to appear in the select list.
            commandString += "a.ipcc_code = b.ipcc_code ";
            commandString += "ORDER BY b.ipcc_ord";

            cmd.CommandText = commandString;

            // Clear the target table
            dtIpccTarget.Clear();

            // Execute the query
            CmdExecutor.executeReader(cmd, rd =>
                    {
                        DataRow row = dtIpccTarget.NewRow();
                        IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem((string)rd["ipcc_code"]);

                        // Codes without a known category are skipped
                        if (ipccCategory == null) return;

                        row["ipcc_name"] = ipccCategory.FullName;
                        row["ipccTarget"] = ipccCategory;
                        dtIpccTarget.Rows.Add(row);
                    });
            // AcceptChanges marks the new rows as Unchanged, so the table does not report them as
            // pending additions.
            dtIpccTarget.AcceptChanges();

            return dtIpccTarget;
        }

        /// <summary>
        /// Returns zero Gg for the given gas. Emissions from these rows are added to summaries
        /// through ComputeRelatedEmissions, keyed by target category.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // This method will return an empty emission values
            return new Emission(gasId, 0, "Gg");
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            List<Activity> result = new List<Activity>();
            return result;
        }
        #endregion

        #region Module
        /// <summary>
        /// Writes the activity uncertainty limits to all records of the inventory and category at
        /// once. The limits therefore act as one setting per pair rather than per row.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = string.Empty;

            commandString = "UPDATE worksheet_2A4_related SET ";
            commandString += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            commandString += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            commandString += "WHERE ";
            commandString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandString += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";

            cmd.CommandText = commandString;

            // Execute the query
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Like SaveAdUncertainties, but for the EF limits. All records of the inventory and
        /// category get the same pair of values.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = string.Empty;

            commandString = "UPDATE worksheet_2A4_related SET ";
            commandString += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            commandString += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            commandString += "WHERE ";
            commandString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandString += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";

            cmd.CommandText = commandString;

            // Execute the query
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Reads the activity limits of the inventory and category into adLimits. With no records,
        /// adLimits keeps the values the caller set. With several records, each one overwrites the
        /// last, so the final record read decides. A NULL limit would fail the cast to double.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = string.Empty;

            // Query for the A and EF parameters
            commandString = "SELECT ad_u_lower, ad_u_upper FROM worksheet_2A4_related WHERE ";
            commandString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandString += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";

            cmd.CommandText = commandString;

            // Execute the query
            CmdExecutor.executeReader(cmd, data =>
                    {
                        adLimits.LowerLimit = (double)data["ad_u_lower"];
                        adLimits.UpperLimit = (double)data["ad_u_upper"];
                    });
        }

        /// <summary>
        /// Same pattern as FillAdUncertainties, for ef_u_lower and ef_u_upper. With no matching
        /// record, efLimits is left unchanged.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = string.Empty;

            // Query for the A and EF parameters
            commandString = "SELECT ef_u_lower, ef_u_upper FROM worksheet_2A4_related WHERE ";
            commandString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandString += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";

            cmd.CommandText = commandString;

            // Execute the query
            CmdExecutor.executeReader(cmd, data =>
                    {
                        efLimits.LowerLimit = (double)data["ef_u_lower"];
                        efLimits.UpperLimit = (double)data["ef_u_upper"];
                    });
        }

        /// <summary>
        /// Appends one record element, holding a worksheet2A4Related element, to the root for each
        /// stored row of the current inventory and the given code. The child elements are written
        /// in a fixed order that SaveXmlRecord reads back with forward-only ReadToFollowing, so the
        /// two lists must match.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Nil markers are set as nil attributes in this XML Schema instance namespace.
            // SaveXmlRecord looks them up by the qualified name xsi:nil.
            string instanceNamespace = @"http://www.w3.org/2001/XMLSchema-instance";

            // Command text
            string cmdText = "SELECT ipcc_code_target, gas_id, type_of_use, carbonate_consumed, ef_value, a_nk, e_nk, ";
            cmdText += "ad_u_lower, ad_u_upper, ef_u_lower, ef_u_upper, documentation ";
            cmdText += "FROM worksheet_2A4_related WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;

            // Execute the query
            CmdExecutor.executeReader(cmd, rd =>
                    {
                        // Each element is created from the root's OwnerDocument so it can be
                        // appended into that same document.
                        XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                        XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2A4Related");
                        XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");

                        xmlDataElement.InnerText = ipccCode;
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCodeTarget");
                        xmlDataElement.InnerText = (string)rd["ipcc_code_target"];
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                        xmlDataElement.InnerText = rd["gas_id"].ToString();
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("typeOfUse");
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["type_of_use"]);
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("carbonateConsumed");
                        // Only carbonate consumed, EF and documentation get nil handling. Other
                        // columns are written directly, so the casts on the notation keys expect
                        // non-null values.
                        if (rd["carbonate_consumed"] != DBNull.Value)
                        {
                            xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["carbonate_consumed"]);
                        }
                        else
                        {
                            xmlDataElement.SetAttribute("nil", instanceNamespace, "true");
                        }
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
                        if (rd["ef_value"] != DBNull.Value)
                        {
                            xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                        }
                        else
                        {
                            xmlDataElement.SetAttribute("nil", instanceNamespace, "true");
                        }
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                        xmlDataElement.InnerText = (string)rd["a_nk"];
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                        xmlDataElement.InnerText = (string)rd["e_nk"];
                        xmlElement.AppendChild(xmlDataElement);

                        // The uncertainty limits are written with no nil branch, and SaveXmlRecord
                        // parses each of them as a number.
                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adUncertaintyLower");
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ad_u_lower"]);
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adUncertaintyUpper");
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ad_u_upper"]);
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efUncertaintyLower");
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_u_lower"]);
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efUncertaintyUpper");
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_u_upper"]);
                        xmlElement.AppendChild(xmlDataElement);

                        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                        if (rd["documentation"] != DBNull.Value)
                        {
                            xmlDataElement.InnerText = (string)rd["documentation"];
                        }
                        else
                        {
                            xmlDataElement.SetAttribute("nil", instanceNamespace, "true");
                        }
                        xmlElement.AppendChild(xmlDataElement);

                        xmlRecordElement.AppendChild(xmlElement);
                        // Each record is appended as soon as it is read, so a failure partway
                        // through leaves the earlier records in the document.
                        xmlRootElement.AppendChild(xmlRecordElement);
                    });
        }

        /// <summary>
        /// Imports one XML record into the current inventory. The ipccCode is read first, and
        /// records whose code is not in ipccList are skipped before anything else is parsed. Fields
        /// are then read in export order. Numbers are parsed as invariant doubles and text is
        /// quoted. Because ReadToFollowing only moves forward, a field out of order would be missed
        /// and the reads after it would skip ahead. Any parse failure throws before the INSERT, so
        /// nothing is stored for that record.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string cmdText;

            // Locate the ipccCode
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // Check if the ipccCode is in the ipccList
            if (!(ipccList.Contains(ipccCode))) return;

            // The callback runs as soon as the code is accepted, before the remaining fields are
            // parsed, so it fires even if a later parse throws.
            handleIpccCode.Invoke(ipccCode);
            string cmdIpccCode = ToSqlText(ipccCode);

            // Get ipccCodeTarget
            xmlRecord.ReadToFollowing("ipccCodeTarget");
            string cmdIpccCodeTarget = ToSqlText(xmlRecord.ReadString());

            // Get gasId
            xmlRecord.ReadToFollowing("gasId");
            // gasId is parsed as a double and written back, so "1" becomes 1.
            string cmdGasId = ToSqlNumber(xmlRecord.ReadString());

            // Get typeOfUse
            xmlRecord.ReadToFollowing("typeOfUse");
            string cmdTypeOfUse = ToSqlText(xmlRecord.ReadString());

            // Get carbonateConsumed
            xmlRecord.ReadToFollowing("carbonateConsumed");
            string cmdCarbonateConsumed;
            // GetAttribute is read while the reader sits on the element's start tag. In the nil
            // branch ReadString is not called, and the column becomes SQL NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cmdCarbonateConsumed = "NULL";
            }
            else
            {
                cmdCarbonateConsumed = ToSqlNumber(xmlRecord.ReadString());
            }

            // Get efValue
            xmlRecord.ReadToFollowing("efValue");
            string cmdEfValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cmdEfValue = "NULL";
            }
            else
            {
                cmdEfValue = ToSqlNumber(xmlRecord.ReadString());
            }

            // Get adNotationKey
            xmlRecord.ReadToFollowing("adNotationKey");
            string cmdAdNotationKey = ToSqlText(xmlRecord.ReadString());

            // Get emNotationKey
            xmlRecord.ReadToFollowing("emNotationKey");
            string cmdEmNotationKey = ToSqlText(xmlRecord.ReadString());

            // Get adUncertaintyLower
            xmlRecord.ReadToFollowing("adUncertaintyLower");
            string cmdAdUncertaintyLower = ToSqlNumber(xmlRecord.ReadString());

            // Get adUncertaintyUpper
            xmlRecord.ReadToFollowing("adUncertaintyUpper");
            string cmdAdUncertaintyUpper = ToSqlNumber(xmlRecord.ReadString());

            // Get efUncertaintyLower
            xmlRecord.ReadToFollowing("efUncertaintyLower");
            string cmdEfUncertaintyLower = ToSqlNumber(xmlRecord.ReadString());

            // Get efUncertaintyUpper
            xmlRecord.ReadToFollowing("efUncertaintyUpper");
            string cmdEfUncertaintyUpper = ToSqlNumber(xmlRecord.ReadString());

            // Get documentation
            xmlRecord.ReadToFollowing("documentation");
            string cmdDocumentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cmdDocumentation = "NULL";
            }
            else
            {
                cmdDocumentation = ToSqlText(xmlRecord.ReadString());
            }
            
            // Insert a statement
            cmdText = "INSERT INTO worksheet_2A4_related (inventory_id, ipcc_code, ipcc_code_target, gas_id, type_of_use, ";
            cmdText += "carbonate_consumed, ef_value, a_nk, e_nk, ad_u_lower, ad_u_upper, ef_u_lower, ef_u_upper, documentation) VALUES (";
            // The inventory comes from ShrItems, not from the XML, so imported records always
            // attach to the inventory currently open.
            cmdText += ShrItems.CurrentInventory.InventoryId + ", ";
            cmdText += cmdIpccCode + ", ";
            cmdText += cmdIpccCodeTarget + ", ";
            cmdText += cmdGasId + ", ";
            cmdText += cmdTypeOfUse + ", ";
            cmdText += cmdCarbonateConsumed + ", ";
            cmdText += cmdEfValue + ", ";
            cmdText += cmdAdNotationKey + ", ";
            cmdText += cmdEmNotationKey + ", ";
            cmdText += cmdAdUncertaintyLower + ", ";
            cmdText += cmdAdUncertaintyUpper + ", ";
            cmdText += cmdEfUncertaintyLower + ", ";
            cmdText += cmdEfUncertaintyUpper + ", ";
            cmdText += cmdDocumentation + ")";

            cmd.CommandText = cmdText;

            // Execute the command
            CmdExecutor.executeNonQuery(cmd);
            // Imported target codes join the list only after this refresh.
            UpdateIpccCodeTargetList(ShrItems.CurrentInventory, ShrItems.Country);
        }

        /// <summary>
        /// Wraps a value in single quotes and doubles any quote inside it. For example, O'Brien
        /// becomes 'O''Brien', and null becomes ''.
        /// </summary>
        private static string ToSqlText(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Parses with the invariant culture and Float style, which allows a sign, a decimal point
        /// and an exponent but no thousands separators. It then formats with "R" so the value
        /// round-trips. For example, "1e3" becomes "1000" and "0.5" stays "0.5". Null or empty
        /// input throws.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }
        #endregion

        #region Summary
        /// <summary>
        /// Left empty; summary totals from these rows come from AddRelatedEmissions.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // Do nothing!
        }
        #endregion

        #region IWorksheetRelated Members
        /// <summary>
        /// The list object is fixed after construction. Only UpdateIpccCodeTargetList replaces its
        /// contents.
        /// </summary>
        public IList<string> IpccCodeTargetList { get; private set; }

        /// <summary>
        /// Rebuilds the list with the distinct target codes across all source categories of the
        /// inventory. The list is cleared before the query runs, so a failing query leaves it
        /// empty.
        /// </summary>
        public void UpdateIpccCodeTargetList(Inventory inventory, Country country)
        {
            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = string.Empty;

            // Command text
            commandString = "SELECT DISTINCT ipcc_code_target FROM worksheet_2A4_related WHERE ";
            commandString += "inventory_id = " + inventory.InventoryId.ToString();

            IpccCodeTargetList.Clear();

            cmd.CommandText = commandString;

            // Execute the query
            CmdExecutor.executeReader(cmd, rd =>
                   {
                       IpccCodeTargetList.Add((string)rd["ipcc_code_target"]);
                   });
        }

        /// <summary>
        /// Sums carbonate_consumed × ef_value over records whose target code is in ipccCodeList,
        /// for inventories of the given year and the given gas. Rows are grouped by emission unit
        /// and EF notation key, and each group becomes an Emission added into em. For example,
        /// records of 100 × 0.44 and 50 × 0.48 in one group give 44 + 24 = 68. In SQL the product
        /// is NULL when either factor is NULL, and SUM skips those rows.
        /// </summary>
        public Emission ComputeRelatedEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Make this a local variable so it can be accessed by the lambda below
            short lgasId = gasId;

            // Get an ADO.NET Command object
            DbCommand cmd = CmdFactory.getDbCommand();

            // Command text
            string commandString = String.Empty;

            Emission em = null;

            try
            {
                commandString = "SELECT SUM(a.carbonate_consumed * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                // WorksheetName serves both as the table name and as the value matched in
                // ipcc_gas_ass.worksheet, so a record counts only if its category and gas are
                // associated with this worksheet.
                commandString += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                commandString += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                commandString += "c.worksheet = '" + WorksheetName + "' AND ";
                commandString += "b.[year] = " + inventoryYear.ToString() + " AND ";
                // Selection is by ipcc_code_target, so emissions are attributed to the target
                // categories rather than to the record's own ipcc_code.
                commandString += "a.ipcc_code_target IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                commandString += "a.gas_id = " + lgasId.ToString() + " ";
                commandString += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = commandString;

                // Execute the query
                em = null;

                // em starts as null, and each grouped row read adds one Emission to it.
                CmdExecutor.executeReader(cmd, rd => em += new Emission(lgasId, rd));

                // em is still null only when the query returned no rows. The "empty" tag marks
                // this zero result apart from a computed one.
                if (em == null)
                {
                    em = new Emission(lgasId, .0, "Gg");
                    em.Tag = "empty";
                }

                return em;

            }
            catch (Exception ex)
            {
                // Rethrow exception
                throw ex;
            }
        }

        /// <summary>
        /// Adds the gas 1 related emissions, converted to Gg, to the row's em_co2.
        /// Convert2DoubleOrDefault is given .0 as the fallback for the current cell value.
        /// </summary>
        public void AddRelatedEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], .0) + ComputeRelatedEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
        }
        #endregion

        #region Legend helpers
        /// <summary>
        /// The legend texts are assembled from localized strings through getText and are used as
        /// the parameter legends in InitializeIpccDataTable.
        /// </summary>
        private string LegendMassOfCarbonate { get { return string.Format("{0} ({1})", getText(195), getText(158)); } }
        private string LegendEmissionFactor { get { return string.Format("{0} ({1}/{2})", getText(196), getText(160), getText(197)); } }
        #endregion
    }
}
