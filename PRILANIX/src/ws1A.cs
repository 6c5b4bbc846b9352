/*
 * Stores, edits, computes and exports the fuel combustion worksheet kept in table worksheet_1A.
 * Each row holds one inventory, IPCC category and fuel, with consumption, a conversion factor,
 * CO2, CH4 and N2O emission factors, captured CO2 and notation keys. InitializeIpccDataTable
 * builds the grid schema, and FillWorksheetData loads rows and default factors for the inventory
 * and category currently held in ShrItems. AddRow, ModifyRow and DeleteRow then write grid edits
 * back, keyed by record_id. The reporting methods all use one formula: consumption times
 * conversion factor gives TJ, times a factor in kg per TJ, divided by 1,000,000 gives Gg, and only
 * CO2 has capture subtracted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Implements the AWorksheet hooks for worksheet_1A and the energy background provider
    /// interface. It declares no fields of its own: each method reads the current inventory and
    /// category from ShrItems, or takes them as arguments, at call time, and builds its SQL as text
    /// with the values written inline.
    /// </summary>
    internal class ws1A: AWorksheet, IEnergyBackgroundTable2DataProvider
    {
        /// <summary>
        /// Caption for the consumption column, which InitializeIpccDataTable uses as the display
        /// name of the activity parameter. Category 1.B.1.b gets a different leading text from
        /// every other category, and both are followed by the same second text.
        /// </summary>
        private string A_Consumption
        {
            get
            {
                if (ShrItems.IpccCategory.IpccCode == "1.B.1.b")
                    return string.Format("{0} ({1})", getText(1731), getText(216));
                else
                    return string.Format("{0} ({1})", getText(201), getText(216));
            }
        }
        /// <summary>
        /// Caption for the unit column, passed to its row identifier parameter.
        /// </summary>
        private string A_ConsumptionUnit
        {
            get
            {
            	return string.Format("{0}", getText(217));
            }
        }
        /// <summary>
        /// Caption for the conversion factor column, passed to its row identifier parameter.
        /// </summary>
        private string B_ConversionFactor
        {
            get
            {
                return string.Format("{0} ({1})", getText(218), getText(219));
            }
        }
        /// <summary>
        /// The three emission factor captions put the gas name and the kg per TJ unit around one
        /// shared translated word. That unit is why every emission formula in this class divides by
        /// 1,000,000, which turns kg into Gg.
        /// </summary>
        private string D_CO2_EF
        {
            get
            {
                return string.Format("CO2 {0} (kg CO2/TJ)", getText(220));
            }
        }
        /// <summary>
        /// Captured CO2 is captioned in Gg CO2, the same unit the formulas produce for CO2, so it
        /// is subtracted directly without any scaling.
        /// </summary>
        private string Z_CO2_Capture
        {
            get
            {
                return string.Format("{0} (Gg CO2)", getText(221));
            }
        }
        private string F_CH4_EF
        {
            get
            {
                return string.Format("CH4 {0} (kg CH4/TJ)", getText(220));
            }
        }
        private string H_N2O_EF
        {
            get
            {
                return string.Format("N2O {0} (kg N2O/TJ)", getText(220));
            }
        }

            #region ws1A Constructor
            /// <summary>
            /// Both names go straight to AWorksheet. Nothing specific to this sheet is set up until
            /// InitializeIpccDataTable runs.
            /// </summary>
            public ws1A(string worksheetName, string xmlElementName)
                : base(worksheetName, xmlElementName)
            {
            }
            #endregion

            /// <summary>
            /// The three initialization hooks do nothing for this sheet. A new inventory starts
            /// with no worksheet_1A rows and no stored uncertainty limits; FillAdUncertainties and
            /// FillEfUncertainties create the limits with defaults the first time they are read.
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
        /// Duplicates every worksheet_1A row of the source inventory under the target inventory,
        /// then does the same for the conversion factor type row, using INSERT ... SELECT.
        /// record_id is not in the column list, so the database gives the copies their own ids and
        /// the source rows are untouched. Both statements reuse one command object and run in
        /// sequence, so if the second fails, the rows from the first are already copied.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(
            Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "INSERT INTO worksheet_1A (inventory_id, ipcc_code, fuel_id, a_consumption, ";
            commandText += "a_consumption_unit, b_conversion_factor, d_co2_ef, ";
            commandText += "f_ch4_ef, h_n2o_ef, documentation, z_co2_capture, nk_co2, nk_ch4, nk_n2o, a_nk) ";
            // The target id is written as a literal in the SELECT list, so every copied row takes
            // it while all other columns keep their source values.
            commandText += "SELECT " + targetInventory.InventoryId + ", ipcc_code, fuel_id, a_consumption, ";
            commandText += "a_consumption_unit, b_conversion_factor, d_co2_ef, ";
            commandText += "f_ch4_ef, h_n2o_ef, documentation, z_co2_capture, nk_co2, nk_ch4, nk_n2o, a_nk ";
            commandText += "FROM worksheet_1A WHERE ";
            commandText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);

            // The conversion factor type is stored per inventory rather than per category, and
            // FillWorksheetData reads it back with ExecuteScalar.
            commandText = "INSERT INTO worksheet_1A_data (inventory_id, conversion_factor_type) ";
            commandText += "SELECT " + targetInventory.InventoryId.ToString() + ", conversion_factor_type ";
            commandText += "FROM worksheet_1A_data WHERE ";
            commandText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Copies the activity data uncertainty limits, keyed by fuel type and category, from the
        /// source inventory to the target.
        /// </summary>
        protected override void CopyInventoryUncertaintyActivityData(
            Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "INSERT INTO fuel_type_adu (inventory_id, fuel_type_id, ipcc_code, ";
            commandText += "ad_u_lower, ad_u_upper) ";
            commandText += "SELECT " + targetInventory.InventoryId.ToString() + ", fuel_type_id, ";
            commandText += "ipcc_code, ad_u_lower, ad_u_upper ";
            commandText += "FROM fuel_type_adu WHERE ";
            commandText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Same copy for the emission factor uncertainty limits, which are also keyed by gas_id.
        /// </summary>
        protected override void CopyInventoryUncertaintyEFData(
            Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "INSERT INTO fuel_type_efu (inventory_id, fuel_type_id, ipcc_code, ";
            commandText += "gas_id, ef_u_lower, ef_u_upper) ";
            commandText += "SELECT " + targetInventory.InventoryId.ToString() + ", fuel_type_id, ";
            commandText += "ipcc_code, gas_id, ef_u_lower, ef_u_upper ";
            commandText += "FROM fuel_type_efu WHERE ";
            commandText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch. Existing rows and columns are cleared and both
        /// the row identifier and Parameters are replaced, so repeated calls end in the same
        /// schema. Columns are added in display order. The order of the Parameters.Add calls
        /// matters, because the ParentParameter links below refer to parameters by index.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            ipccDataTable.TableName = "worksheet_1A";
            // The row identifier collects the fuel, unit and conversion factor parameters added
            // below. Together they tell apart rows that share a fuel.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName,
                TimeseriesRowIdentifier.TimeseriesRowIdentifierType.DataIndexer);
            this.Parameters.Clear();
            
            // record_id has no parameter. It only links grid rows to database rows for ModifyRow
            // and DeleteRow, and AddRow fills it from @@IDENTITY.
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(column);

            // The fuel column holds Fuel objects rather than ids. FillWorksheetData maps fuel_id
            // through MngFuel, and AddRow and ModifyRow cast the cell back to Fuel to read FuelId,
            // so this column may not be null.
            column = new DataColumn("fuel", Type.GetType("PRILANIX.Fuel"));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            this.RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<Fuel, short>(column.Table.TableName, "fuel_id",
                "Fuel", "fuel_id", false));

            column = new DataColumn("a_consumption", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Parameters[0] is the activity data parameter. Its notation key lives in a_nk, a
            // string column added near the end of this method.
            this.Parameters.Add(
                new TimeseriesParameter<double, int>(
                column, 
                this.A_Consumption,
                ParameterType.ActivityData, 
                "a_nk"));

            column = new DataColumn("a_consumption_unit", Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Unit and conversion factor go into the row identifier, not into Parameters, and cell
            // merging is turned off for both.
            this.RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, string>(column.Table.TableName,
                column.ColumnName, this.A_ConsumptionUnit, column.ColumnName, true)
                { AllowCellMerging = false });

            column = new DataColumn("b_conversion_factor", Type.GetType("System.Double"));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            // The conversion factor is declared non-null in the table, yet its parameter uses a
            // nullable double as the value type.
            this.RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<Nullable<double>, double>(column, this.B_ConversionFactor) 
                { AllowCellMerging = false });
            
            column = new DataColumn("d_co2_ef", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(
                new TimeseriesParameter<Nullable<double>, int>(column, 
                this.D_CO2_EF, 
                ParameterType.EmissionFactor, "nk_co2"));
            // Parameters[1] is the CO2 factor. It and the three gas parameters that follow are
            // made children of Parameters[0], the consumption, so these index lookups only hold
            // while the Add calls keep this order.
            this.Parameters[1].ParentParameter = this.Parameters[0];

            column = new DataColumn("z_co2_capture", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // Captured CO2 is typed as Other rather than EmissionFactor, but it shares nk_co2 with
            // the CO2 factor, so one notation key covers both CO2 columns.
            this.Parameters.Add(
                new TimeseriesParameter<Nullable<double>, int>(column, 
                this.Z_CO2_Capture, 
                ParameterType.Other, "nk_co2"));
            this.Parameters[2].ParentParameter = this.Parameters[0];

            column = new DataColumn("f_ch4_ef", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(
                new TimeseriesParameter<Nullable<double>, int>(column, 
                this.F_CH4_EF, 
                ParameterType.EmissionFactor, "nk_ch4"));
            this.Parameters[3].ParentParameter = this.Parameters[0];

            column = new DataColumn("h_n2o_ef", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(
                new TimeseriesParameter<Nullable<double>, int>(column, 
                this.H_N2O_EF, 
                ParameterType.EmissionFactor, "nk_n2o"));
            this.Parameters[4].ParentParameter = this.Parameters[0];
            
            // The remaining string columns default to an empty string, so new grid rows carry ''
            // rather than DBNull. ModifyRow writes NULL for documentation only when the cell is
            // DBNull.
            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.Caption = "Remark";
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            
            // Notation key columns: a_nk for activity and one column per gas, matching the names
            // given to the parameter constructors above.
            column = new DataColumn("a_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            
            column = new DataColumn("nk_co2", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            
            column = new DataColumn("nk_ch4", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            
            column = new DataColumn("nk_n2o", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Guards the switch from tier 1 to tier 2 for categories 1.A.3.a.i and 1.A.3.a.ii. The
        /// user is warned, and on Yes every row of that category with fuel id 6 or 7 is deleted
        /// before the change goes ahead. Returning false cancels the change. Every other category
        /// or tier transition returns true without a prompt. SaveXmlRecord skips the same two fuels
        /// on import when the category is already at tier 2.
        /// </summary>
        public override bool OnBeforeTierChanged(string ipccCode, int oldTierId, int newTierId)
        {
            if ((ipccCode == "1.A.3.a.i" || ipccCode == "1.A.3.a.ii") && oldTierId == 1 && newTierId == 2)
            {
                DialogResult dr = MessageBox.Show(ipccCode + ": " + this.getText(1876),
                    this.getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (dr == DialogResult.Yes)
                {
                    DbCommand cmd = CmdFactory.getDbCommand();
                    // The WHERE clause has no inventory_id condition, so matching rows of every
                    // stored inventory for the category are removed, not just those of the current
                    // one.
                    string commandText = "DELETE FROM " + this.WorksheetName + " WHERE ";
                    commandText += "ipcc_code='" + ipccCode + "' AND ";
                    commandText += "fuel_id IN (6, 7)";
                    cmd.CommandText = commandText;
                    CmdExecutor.executeNonQuery(cmd);

                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads the grid for the current inventory and category in three steps: the conversion
        /// factor type, the worksheet rows, and the default emission factors the grid can offer.
        /// Each step clears what it fills before reading, so repeated calls replace the contents
        /// rather than append to them.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            
            commandText = "SELECT conversion_factor_type FROM worksheet_1A_data WHERE ";
            commandText += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString();

            cmd.CommandText = commandText;
            object result = cmd.ExecuteScalar();

            // If the inventory has no worksheet_1A_data row, or the stored value is NULL, the type
            // falls back to NCV.
            if ((result != null && result != DBNull.Value))
            {
                ipccDataTable.SetConversionFactorType((string)result);
            }
            else
            {
                ipccDataTable.SetConversionFactorType("NCV");
            }

            commandText = "SELECT a.record_id, a.fuel_id, a.a_consumption, ";
            commandText += "a.a_consumption_unit, a.b_conversion_factor, a.d_co2_ef, ";
            commandText += "a.z_co2_capture, a.f_ch4_ef, a.h_n2o_ef, ";
            commandText += "a.documentation, a.nk_co2, a.nk_ch4, a.nk_n2o, a.a_nk ";
            commandText += "FROM worksheet_1A a, fuel b WHERE ";
            commandText += "a.fuel_id = b.fuel_id AND ";
            // A positive FuelTypeId narrows the grid to fuels of one type; zero or a negative
            // value shows every fuel. The inner join with fuel drops any worksheet row whose
            // fuel_id has no fuel record.
            if (ipccDataTable.FuelTypeId > 0)
                commandText += "b.fuel_type_id = " + ipccDataTable.FuelTypeId + " AND ";
            commandText += "a.ipcc_code = '" + this.ShrItems.IpccCategory.IpccCode + "' AND ";
            commandText += "a.inventory_id = " +
                this.ShrItems.CurrentInventory.InventoryId.ToString() + " ";
            // Rows are ordered by record_id, so the grid keeps the same order across reloads.
            commandText += "ORDER BY record_id";

            cmd.CommandText = commandText;

            // The table is emptied before the reader adds rows, so reloading never duplicates
            // entries.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    DataRow newRow = ipccDataTable.NewRow();
                    newRow["record_id"] = rd["record_id"];
                    // fuel_id is read as a short and replaced by the Fuel instance from MngFuel,
                    // which AddRow and ModifyRow later cast back.
                    newRow["fuel"] = Managers.MngFuel.GetItem((short)rd["fuel_id"]);
                    newRow["a_consumption"] = rd["a_consumption"];
                    newRow["a_consumption_unit"] = rd["a_consumption_unit"];
                    newRow["b_conversion_factor"] = rd["b_conversion_factor"];
                    newRow["d_co2_ef"] = rd["d_co2_ef"];
                    newRow["z_co2_capture"] = rd["z_co2_capture"];
                    newRow["f_ch4_ef"] = rd["f_ch4_ef"];
                    newRow["h_n2o_ef"] = rd["h_n2o_ef"];
                    newRow["documentation"] = rd["documentation"];
                    newRow["nk_co2"] = rd["nk_co2"];
                    newRow["nk_ch4"] = rd["nk_ch4"];
                    newRow["nk_n2o"] = rd["nk_n2o"];
                    newRow["a_nk"] = rd["a_nk"];
                    ipccDataTable.Rows.Add(newRow);
                }
                );
            
            // Default factors come from the default_ef_1A rows whose ipcc_code equals the
            // ef_source of the current category in prilanix, so a category can use another
            // category's defaults. Each item is still tagged with the current category code, not
            // with the source code.
            commandText = "SELECT a.ef_id, a.fuel_id, a.gas_id, a.value, ";
            commandText += "a.lower_limit, a.upper_limit, a.unit_id, a.parameter, ";
            commandText += "a.description ";
            commandText += "FROM default_ef_1A a, prilanix b WHERE ";
            commandText += "a.ipcc_code = b.ef_source AND ";
            commandText += "b.ipcc_code = '" + this.ShrItems.IpccCategory.IpccCode + "'";

            cmd.CommandText = commandText;
            ipccDataTable.EmissionFactors.Clear();
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // Id, fuel, gas, value and unit are read with direct casts, so those columns
                    // must be non-NULL. Limits, parameter and description are optional, and stay
                    // at the DefaultEf1A defaults when they are NULL.
                    DefaultEf1A efItem = new DefaultEf1A();
                    efItem.EfId = (int)rd["ef_id"];
                    efItem.IpccCode = this.ShrItems.IpccCategory.IpccCode;
                    efItem.FuelId = (short)rd["fuel_id"];
                    efItem.GasId = (short)rd["gas_id"];
                    efItem.Value = (double)rd["value"];
                    if (rd["lower_limit"] != DBNull.Value)
                        efItem.LowerLimit = (double)rd["lower_limit"];
                    if (rd["upper_limit"] != DBNull.Value)
                        efItem.UpperLimit = (double)rd["upper_limit"];
                    efItem.UnitId = (short)rd["unit_id"];
                    if (rd["parameter"] != DBNull.Value)
                        efItem.Parameter = (string)rd["parameter"];
                    if (rd["description"] != DBNull.Value)
                        efItem.Description = (string)rd["description"];

                    ipccDataTable.EmissionFactors.Add(efItem);
                }
                );
        }

        protected override void AddRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "INSERT INTO worksheet_1A (inventory_id, ipcc_code, fuel_id, ";
            commandText += "a_consumption, a_consumption_unit, b_conversion_factor, ";
            commandText += "d_co2_ef, z_co2_capture, f_ch4_ef, ";
            commandText += "h_n2o_ef, documentation, nk_co2, nk_ch4, nk_n2o, a_nk) VALUES (";
            commandText += this.ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            commandText += "'" + this.ShrItems.IpccCategory.IpccCode + "', ";
            // The fuel cell must hold a Fuel. A DBNull there makes this cast throw before anything
            // is written.
            commandText += ((Fuel)row["fuel"]).FuelId.ToString() + ", ";

            if (row["a_consumption"] == DBNull.Value)
            {
                commandText += " NULL, ";
            }
            else
            {
                commandText += Utilities.ToCultureInvariantString(row["a_consumption"]) + ", ";
            }
            // The unit is always written as a quoted string, never as NULL. A DBNull cell becomes
            // '' because DBNull.ToString returns an empty string.
            commandText += "'" + row["a_consumption_unit"].ToString() + "', ";

            if (row["b_conversion_factor"] == DBNull.Value)
            {
                commandText += " NULL, ";
            }
            else
            {
                commandText += Utilities.ToCultureInvariantString(row["b_conversion_factor"]) + ", ";
            }

            if (row["d_co2_ef"] == DBNull.Value)
            {
                commandText += " NULL, ";
            }
            else
            {
                commandText += Utilities.ToCultureInvariantString(row["d_co2_ef"]) + ", ";
            }

            if (row["z_co2_capture"] == DBNull.Value)
            {
                commandText += " NULL, ";
            }
            else
            {
                commandText += Utilities.ToCultureInvariantString(row["z_co2_capture"]) + ", ";
            }

            if (row["f_ch4_ef"] == DBNull.Value)
            {
                commandText += " NULL, ";
            }
            else
            {
                commandText += Utilities.ToCultureInvariantString(row["f_ch4_ef"]) + ", ";
            }

            if (row["h_n2o_ef"] == DBNull.Value)
            {
                commandText += " NULL, ";
            }
            else
            {
                commandText += Utilities.ToCultureInvariantString(row["h_n2o_ef"]) + ", ";
            }

            // Apostrophes in the remark are turned into backticks so they do not close the
            // single-quoted literal early. The stored text therefore contains backticks where the
            // user typed apostrophes.
            commandText += "'" + row["documentation"].ToString().Replace("'", "`") + "', ";
            commandText += "'" + row["nk_co2"].ToString() + "', ";
            commandText += "'" + row["nk_ch4"].ToString() + "', ";
            commandText += "'" + row["nk_n2o"].ToString() + "', ";
            commandText += "'" + row["a_nk"].ToString() + "')";

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);

            // @@IDENTITY returns the last identity value generated on the connection. It is cast
            // to int, so record_id must be an integer column.
            commandText = "SELECT @@IDENTITY";
            cmd.CommandText = commandText;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Rewrites every editable column of the database row whose record_id matches the grid row.
        /// Inventory and category are not in the SET list, so an edit never moves a row between
        /// them. Unlike AddRow, a DBNull remark is stored as SQL NULL rather than as an empty
        /// string.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "UPDATE worksheet_1A SET ";
            commandText += "fuel_id = " + ((Fuel)row["fuel"]).FuelId.ToString() + ", ";

            if (row["a_consumption"] == DBNull.Value)
            {
                commandText += "a_consumption = NULL, ";
            }
            else
            {
                commandText += "a_consumption = " + Utilities.ToCultureInvariantString(row["a_consumption"]) + ", ";
            }
            commandText += "a_consumption_unit = '" + row["a_consumption_unit"].ToString() + "', ";

            if (row["b_conversion_factor"] == DBNull.Value)
            {
                commandText += "b_conversion_factor = NULL, ";
            }
            else
            {
                commandText += "b_conversion_factor = " + Utilities.ToCultureInvariantString(row["b_conversion_factor"]) + ", ";
            }

            if (row["d_co2_ef"] == DBNull.Value)
            {
                commandText += "d_co2_ef = NULL, ";
            }
            else
            {
                commandText += "d_co2_ef = " + Utilities.ToCultureInvariantString(row["d_co2_ef"]) + ", ";
            }

            if (row["z_co2_capture"] == DBNull.Value)
            {
                commandText += "z_co2_capture = NULL, ";
            }
            else
            {
                commandText += "z_co2_capture = " + Utilities.ToCultureInvariantString(row["z_co2_capture"]) + ", ";
            }

            if (row["f_ch4_ef"] == DBNull.Value)
            {
                commandText += "f_ch4_ef = NULL, ";
            }
            else
            {
                commandText += "f_ch4_ef = " + Utilities.ToCultureInvariantString(row["f_ch4_ef"]) + ", ";
            }

            if (row["h_n2o_ef"] == DBNull.Value)
            {
                commandText += "h_n2o_ef = NULL, ";
            }
            else
            {
                commandText += "h_n2o_ef = " + Utilities.ToCultureInvariantString(row["h_n2o_ef"]) + ", ";
            }

            if (row["documentation"] == DBNull.Value)
            {
                commandText += "documentation = NULL, ";
            }
            else
            {
                commandText += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "', ";
            }

            commandText += "nk_co2 = '" + row["nk_co2"].ToString() + "', ";
            commandText += "nk_ch4 = '" + row["nk_ch4"].ToString() + "', ";
            commandText += "nk_n2o = '" + row["nk_n2o"].ToString() + "', ";
            commandText += "a_nk = '" + row["a_nk"].ToString() + "' ";
            // record_id must already be set; rows added through AddRow or loaded by
            // FillWorksheetData have it.
            commandText += "WHERE record_id = " + row["record_id"];

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// A deleted DataRow only exposes its Original version, and reading the Current value would
        /// throw, so record_id is taken from DataRowVersion.Original.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "DELETE FROM worksheet_1A WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Builds the read-only table of default factors shown for one fuel and gas; fillEFTable
        /// fills it using these column names. Value and unit are required, and the other four
        /// columns may be null.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn column = null;

            column = new DataColumn("value", Type.GetType("System.Double"));
            column.Caption = "Value";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("unit", Type.GetType("System.String"));
            column.Caption = "Unit";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("lower_limit", Type.GetType("System.Double"));
            column.Caption = "Lower Limit";
            column.ReadOnly = true;
            column.AllowDBNull = true;
            efTable.Columns.Add(column);

            column = new DataColumn("upper_limit", Type.GetType("System.Double"));
            column.Caption = "Upper Limit";
            column.ReadOnly = true;
            column.AllowDBNull = true;
            efTable.Columns.Add(column);

            column = new DataColumn("parameter", Type.GetType("System.String"));
            column.Caption = "Parameter";
            column.ReadOnly = true;
            column.AllowDBNull = true;
            efTable.Columns.Add(column);

            column = new DataColumn("description", Type.GetType("System.String"));
            column.Caption = "Description";
            column.ReadOnly = true;
            column.AllowDBNull = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Lists the default factors for the exact category code, fuel and gas in param, joined
        /// with unit so the unit name can be shown. A factor whose unit_id has no unit row is
        /// dropped by the inner join. Unlike FillWorksheetData, the category code is matched
        /// directly here, not through ef_source.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "SELECT a.[value], b.name, a.lower_limit, a.upper_limit, ";
            commandText += "a.[parameter], a.[description] ";
            commandText += "FROM default_ef_1A a, unit b WHERE ";
            commandText += "a.unit_id = b.unit_id AND ";
            commandText += "a.ipcc_code = '" + param.IpccCode + "' AND ";
            commandText += "a.fuel_id = " + param.FuelId.ToString() + " AND ";
            commandText += "a.gas_id = " + param.GasId.ToString();
            cmd.CommandText = commandText;
            efTable.Clear();
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    DataRow newRow = efTable.NewRow();
                    newRow["value"] = (double)rd["value"];
                    newRow["unit"] = (string)rd["name"];
                    if (rd["lower_limit"] != DBNull.Value)
                        newRow["lower_limit"] = (double)rd["lower_limit"];
                    if (rd["upper_limit"] != DBNull.Value)
                        newRow["upper_limit"] = (double)rd["upper_limit"];
                    if (rd["parameter"] != DBNull.Value)
                        newRow["parameter"] = (string)rd["parameter"];
                    if (rd["description"] != DBNull.Value)
                        newRow["description"] = (string)rd["description"];

                    efTable.Rows.Add(newRow);
                }
                );
        }

        /// <summary>
        /// Passing null for the fuel type leaves out the fuel type condition, so every fuel counts.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return this.ComputeEmissions(inventoryYear, ipccCodeList, gasId, null);
        }

        /// <summary>
        /// Sums one gas over every worksheet_1A row of the inventories for inventoryYear and the
        /// listed categories, optionally limited to one fuel type. gasId 1 is CO2, with capture
        /// subtracted and fuel type 6 skipped; 2 is CH4 and 3 is N2O; any other id adds zero per
        /// row. NULL inputs count as 0, so a row without its factor adds nothing. CO2 example: 100
        /// × 40 = 4,000 TJ, × 74,100 kg/TJ ÷ 1,000,000 = 296.4 Gg, minus 10 Gg captured = 286.4 Gg.
        /// </summary>
        public Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, Nullable<short> fuelTypeId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            double value = 0;
            Emission em = null;

            commandText = "SELECT a.a_consumption, a.b_conversion_factor, a.d_co2_ef, ";
            commandText += "a.z_co2_capture, a.f_ch4_ef, a.h_n2o_ef, b.fuel_type_id ";
            commandText += "FROM worksheet_1A a, fuel b, inventory c WHERE ";
            commandText += "a.fuel_id = b.fuel_id AND ";
            commandText += "a.inventory_id = c.inventory_id AND ";
            
            if (fuelTypeId.HasValue)
                commandText += "b.fuel_type_id = " + fuelTypeId.ToString() + " AND ";

            // Inventories are matched by their year through the inventory table, not by id.
            commandText += "c.[year] = " + inventoryYear.ToString() + " AND ";
            commandText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ")";
            cmd.CommandText = commandText;

            em = null;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    value = 0;
                    switch (gasId)
                    {
                        // A NULL fuel type reads as -1 and is therefore counted. Only fuel type 6
                        // is left out of CO2.
                        case 1:
                            // CO2 from biomass fuels is not counted
                            if (Utilities.Convert2Int16OrDefault(rd["fuel_type_id"], -1) != 6)
                                value = Utilities.Convert2DoubleOrDefault(rd["a_consumption"], 0) *
                                    Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0) *
                                    Utilities.Convert2DoubleOrDefault(rd["d_co2_ef"], 0) / 1000000 -
                                    Utilities.Convert2DoubleOrDefault(rd["z_co2_capture"], 0);
                            break;
                        case 2:
                            value = Utilities.Convert2DoubleOrDefault(rd["a_consumption"], 0) *
                                Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0) *
                                Utilities.Convert2DoubleOrDefault(rd["f_ch4_ef"], 0) / 1000000;
                            break;
                        case 3:
                            value = Utilities.Convert2DoubleOrDefault(rd["a_consumption"], 0) *
                                Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0) *
                                Utilities.Convert2DoubleOrDefault(rd["h_n2o_ef"], 0) / 1000000;
                            break;
                        default:
                            break;
                    }
                    // em starts as null and is built up row by row with the Emission + operator.
                    // If there are no rows it stays null, and the check after the reader turns
                    // that into a zero Gg emission.
                    em += new Emission(gasId, value, "Gg");
                }
                );

            if (em == null) return new Emission(gasId, 0, "Gg");

            return em;
        }

        /// <summary>
        /// Adds this sheet's emissions for one year and one aggregation list to the em_co2, em_ch4
        /// and em_n2o cells of a summary row, on top of what the row already holds, and sets a
        /// notation key per gas. A gas key stays NE only when every contributing row has NE; a
        /// single row with any other key clears it to an empty string. With no matching rows, the
        /// keys are left untouched.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // An empty code list returns at once, because it would leave an empty IN () in the
            // query.
            if (ipccAggList.IpccCodeList.Count == 0)
                return;

            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            double value = 0;
            double consumption = 0;

            commandText = "SELECT a.a_consumption, a.b_conversion_factor, a.d_co2_ef, ";
            commandText += "a.z_co2_capture, a.f_ch4_ef, a.h_n2o_ef, a.nk_co2, a.nk_ch4, a.nk_n2o, b.fuel_type_id ";
            commandText += "FROM worksheet_1A a, fuel b, inventory i WHERE ";
            commandText += "a.fuel_id = b.fuel_id AND ";
            commandText += "a.inventory_id = i.inventory_id AND ";
            commandText += "a.ipcc_code IN (" + ipccAggList.Query + ") AND ";
            commandText += "i.[year] = " + year.ToString();
            cmd.CommandText = commandText;

            Dictionary<string, string> eNK = new Dictionary<string, string>();
            
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // The keys are seeded on the first row only. When the query returns nothing
                    // the dictionary stays empty, and the loop at the end writes nothing.
                    if (eNK.Count == 0)
                    {
                        eNK.Add("co2_nk", "NE");
                        eNK.Add("ch4_nk", "NE");
                        eNK.Add("n2o_nk", "NE");
                    }

                    // Consumption is turned into TJ once per row and reused for all three gases.
                    consumption = Utilities.Convert2DoubleOrDefault(rd["a_consumption"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0);

                    // CO2 from biomass fuels is not added to the emissions
                    if ((short)rd["fuel_type_id"] != 6)
                    {
                        // value is reused for each gas in turn, so each gas's addition to the row
                        // must happen before value is overwritten.
                        value = consumption *
                            Utilities.Convert2DoubleOrDefault(rd["d_co2_ef"], 0) / 1000000 -
                            Utilities.Convert2DoubleOrDefault(rd["z_co2_capture"], 0);
                        row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) + value;

                        if (Utilities.Convert2StringOrDefault(rd["nk_co2"], "") != "NE")
                            eNK["co2_nk"] = "";

                        // The em_co2_rem column is optional in the summary table. Each row's
                        // capture is subtracted from it, so it builds up as a negative sum of
                        // captured CO2.
                        if (row.Table.Columns.Contains("em_co2_rem"))
                        {
                            // When not substracting the captured co2 emissions the remark is the total captured co2
                            // so the remark from each row should also be aggregated. Therefore use the z value as the biomass fuel is not used.
                            row["em_co2_rem"] =
                                Utilities.Convert2DoubleOrDefault(row["em_co2_rem"], 0)
                                - Utilities.Convert2DoubleOrDefault(rd["z_co2_capture"], 0);
                        }
                    }
                    else
                    {
                        // Fuel type 6 rows add no CO2, but their key still counts toward the CO2
                        // notation key.
                        if (Utilities.Convert2StringOrDefault(rd["nk_co2"], "") != "NE")
                            eNK["co2_nk"] = "";
                    }

                    value = consumption *
                        Utilities.Convert2DoubleOrDefault(rd["f_ch4_ef"], 0) / 1000000;
                    row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) + value;

                    if (Utilities.Convert2StringOrDefault(rd["nk_ch4"], "") != "NE")
                        eNK["ch4_nk"] = "";

                    value = consumption *
                        Utilities.Convert2DoubleOrDefault(rd["h_n2o_ef"], 0) / 1000000;
                    row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) + value;

                    if (Utilities.Convert2StringOrDefault(rd["nk_n2o"], "") != "NE")
                        eNK["n2o_nk"] = "";
                }
                );

            // A key is written only where the summary table has that column and the row's
            // aggregated flag is false. The aggregated cell must hold a bool for this cast.
            foreach (KeyValuePair<string, string> pair in eNK)
            {
                if (row.Table.Columns.Contains(pair.Key) && !(bool)row["aggregated"])
                    row[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// This sheet supplies no Activity items to callers of GetActivityList, so the list is
        /// always empty.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        /// <summary>
        /// Builds uncertainty analysis rows for the base year and year T: three rows (CO2, CH4,
        /// N2O) per pair of category and fuel type, with emissions turned into CO2 equivalents
        /// through the configured GWP values. One UNION query returns worksheet_1A rows with their
        /// emissions computed in SQL, plus zero-emission marker rows for categories whose tier-2
        /// data lives in worksheet_1A3a_t2 or worksheet_1A3a_2_t2. The reader groups consecutive
        /// rows by category and fuel type and flushes a group when the key changes; the last group
        /// is flushed after the reader ends.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(
            UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            int yearBaseId;
            string old_ipcc_code = "";
            short old_fuel_type_id = -1;
            int yearTId;
            string category = "";
            string ef_source = "";
            double em_b_co2 = 0, em_b_ch4 = 0, em_b_n2o = 0, em_co2 = 0, em_ch4 = 0, em_n2o = 0;
            DataRow row = null;
            HashSet<string> addedTier2 = new HashSet<string>();

            // GetIdByYear maps each year to an inventory id. If the base year and year T are the
            // same, both ids are equal and both branches below add every row.
            yearBaseId = Inventory.GetIdByYear(yearBase);
            yearTId = Inventory.GetIdByYear(yearT);

            commandText = "SELECT a.inventory_id, a.ipcc_code, ";
            // In SQL a NULL consumption, conversion factor or emission factor makes the whole
            // product NULL, and the reader then skips that gas for the row. Only a NULL capture is
            // replaced by 0, through IIF and IsNull.
            commandText += "a.a_consumption * a.b_conversion_factor * a.d_co2_ef / 1000000 - ";
            commandText += "IIF(IsNull(a.z_co2_capture), 0, a.z_co2_capture) as em_co2, ";
            commandText += "a.a_consumption * a.b_conversion_factor * a.f_ch4_ef / 1000000 as em_ch4, ";
            commandText += "a.a_consumption * a.b_conversion_factor * a.h_n2o_ef / 1000000 as em_n2o, ";
            commandText += "b.ipcc_name, b.ipcc_level, b.ipcc_ord, b.ef_source, ";
            commandText += "c.fuel_type_id, c.name ";
            commandText += "FROM worksheet_1A a, prilanix b, fuel_type c, fuel d, ipcc_worksheet_ass e WHERE ";
            commandText += "a.ipcc_code = b.ipcc_code AND ";
            commandText += "e.ipcc_code = b.ipcc_code AND ";
            commandText += "e.worksheet = 'worksheet_1A' AND ";
            // A category is included when its worksheet association is tier-independent (tier_id
            // 0) or matches the category's current tier in prilanix.
            commandText += "(e.tier_id = 0 OR e.tier_id = b.tier_id) AND ";
            commandText += "a.fuel_id = d.fuel_id AND ";
            commandText += "c.fuel_type_id = d.fuel_type_id AND ";
            commandText += "a.inventory_id IN (" + yearBaseId.ToString() + ", " + yearTId.ToString() + ") ";

            // Marker rows have emissions fixed at 0 and ef_source set to the tier-2 worksheet's
            // name, which the reader uses to call that worksheet. UNION removes identical rows, so
            // several tier-2 records with the same inventory, category and fuel type collapse into
            // one marker.
            commandText += "UNION SELECT a2.inventory_id, a2.ipcc_code, ";
            commandText += "0 as em_co2, 0 as em_ch4, 0 as em_n2o, ";
            commandText += "b2.ipcc_name, b2.ipcc_level, b2.ipcc_ord, 'worksheet_1A3a_t2' as ef_source, ";
            commandText += "c2.fuel_type_id, c2.name ";
            commandText += "FROM worksheet_1A3a_t2 a2, prilanix b2, fuel_type c2, fuel d2 WHERE ";
            commandText += "a2.ipcc_code = b2.ipcc_code AND ";
            commandText += "b2.tier_id = 2 AND ";
            commandText += "a2.fuel_id = d2.fuel_id AND ";
            commandText += "c2.fuel_type_id = d2.fuel_type_id AND ";
            commandText += "a2.inventory_id IN (" + yearBaseId.ToString() + ", " + yearTId.ToString() + ") ";

            commandText += "UNION SELECT a3.inventory_id, a3.ipcc_code, ";
            commandText += "0 as em_co2, 0 as em_ch4, 0 as em_n2o, ";
            commandText += "b3.ipcc_name, b3.ipcc_level, b3.ipcc_ord, 'worksheet_1A3a_2_t2' as ef_source, ";
            commandText += "c3.fuel_type_id, c3.name ";
            commandText += "FROM worksheet_1A3a_2_t2 a3, prilanix b3, fuel_type c3, fuel d3 WHERE ";
            commandText += "a3.ipcc_code = b3.ipcc_code AND ";
            commandText += "b3.tier_id = 2 AND ";
            commandText += "a3.fuel_id = d3.fuel_id AND ";
            commandText += "c3.fuel_type_id = d3.fuel_type_id AND ";
            commandText += "a3.inventory_id IN (" + yearBaseId.ToString() + ", " + yearTId.ToString() + ") ";

            // Sorting by ipcc_ord, then fuel_type_id, brings the rows of one group next to each
            // other. The grouping in the reader depends on that adjacency.
            commandText += "ORDER BY ipcc_ord, fuel_type_id";
            cmd.CommandText = commandText;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // A new group starts whenever the category code or fuel type differs from the
                    // previous row. The very first row also enters here, since old_ipcc_code
                    // starts empty and old_fuel_type_id at -1, but category is still empty at that
                    // point, so nothing is flushed yet.
                    if (old_ipcc_code != (string)rd["ipcc_code"] || old_fuel_type_id != (short)rd["fuel_type_id"])
                    {
                        if (category != "")
                        {
                            row = uaDataTable.NewRow();
                            row["category"] = category;
                            row["gas"] = "CO2";
                            row["em_base_year"] = em_b_co2;
                            row["em_year_t"] = em_co2;
                            row["ipcc_code"] = old_ipcc_code;
                            row["fuel_type_id"] = old_fuel_type_id;
                            row["gas_id"] = 1;
                            row["worksheet"] = "worksheet_1A";
                            row["ipcc_ef_source"] = ef_source;
                            uaDataTable.Rows.Add(row);

                            row = uaDataTable.NewRow();
                            row["category"] = category;
                            row["gas"] = "CH4";
                            row["em_base_year"] = em_b_ch4;
                            row["em_year_t"] = em_ch4;
                            row["ipcc_code"] = old_ipcc_code;
                            row["fuel_type_id"] = old_fuel_type_id;
                            row["gas_id"] = 2;
                            row["worksheet"] = "worksheet_1A";
                            row["ipcc_ef_source"] = ef_source;
                            uaDataTable.Rows.Add(row);

                            row = uaDataTable.NewRow();
                            row["category"] = category;
                            row["gas"] = "N2O";
                            row["em_base_year"] = em_b_n2o;
                            row["em_year_t"] = em_n2o;
                            row["ipcc_code"] = old_ipcc_code;
                            row["fuel_type_id"] = old_fuel_type_id;
                            row["gas_id"] = 3;
                            row["worksheet"] = "worksheet_1A";
                            row["ipcc_ef_source"] = ef_source;
                            uaDataTable.Rows.Add(row);
                        }

                        // The group label is made of code, category name and fuel type name.
                        // ef_source is taken from the group's first row and kept for the whole
                        // group, and a NULL source becomes an empty string.
                        category = (string)rd["ipcc_code"] + " - " + (string)rd["ipcc_name"] + " - " + (string)rd["name"];
                        if (rd["ef_source"] == DBNull.Value)
                            ef_source = "";
                        else
                            ef_source = (string)rd["ef_source"];
                        em_b_co2 = 0;
                        em_b_ch4 = 0;
                        em_b_n2o = 0;
                        em_co2 = 0;
                        em_ch4 = 0;
                        em_n2o = 0;
                        old_ipcc_code = (string)rd["ipcc_code"];
                        old_fuel_type_id = (short)rd["fuel_type_id"];
                    }

                    // Each row's emissions go into the base-year or year-T totals according to its
                    // inventory id, weighted by the AR4 GWP for the gas. For example, 2 Gg CH4
                    // with a GWP of 25 adds 50 to em_b_ch4.
                    if ((int)rd["inventory_id"] == yearBaseId)
                    {
                        if (rd["em_co2"] != DBNull.Value)
                            em_b_co2 += (double)rd["em_co2"] * this.ShrItems.GwpType.GetGwpValue(DefaultGwpType.CO2_AR4);
                        if (rd["em_ch4"] != DBNull.Value)
                            em_b_ch4 += (double)rd["em_ch4"] * this.ShrItems.GwpType.GetGwpValue(DefaultGwpType.CH4_AR4);
                        if (rd["em_n2o"] != DBNull.Value)
                            em_b_n2o += (double)rd["em_n2o"] * this.ShrItems.GwpType.GetGwpValue(DefaultGwpType.N2O_AR4);
                    }
                    if ((int)rd["inventory_id"] == yearTId)
                    {
                        if (rd["em_co2"] != DBNull.Value)
                            em_co2 += (double)rd["em_co2"] * this.ShrItems.GwpType.GetGwpValue(DefaultGwpType.CO2_AR4);
                        if (rd["em_ch4"] != DBNull.Value)
                            em_ch4 += (double)rd["em_ch4"] * this.ShrItems.GwpType.GetGwpValue(DefaultGwpType.CH4_AR4);
                        if (rd["em_n2o"] != DBNull.Value)
                            em_n2o += (double)rd["em_n2o"] * this.ShrItems.GwpType.GetGwpValue(DefaultGwpType.N2O_AR4);
                    }
                    
                    // if ef-source is worksheet_1A3a_t2 or worksheet_1A3a_2_t2 then an emission calculation using a special emission worksheet has to be made
                    if (Utilities.Convert2StringOrDefault(rd["ef_source"], string.Empty) == "worksheet_1A3a_t2" &&
                        addedTier2.Add("worksheet_1A3a_t2|" + old_ipcc_code))
                    {
                        // addedTier2.Add returns false for a key it has already seen, so each
                        // tier-2 worksheet is evaluated once per category, even when several
                        // marker rows or fuel types share the code. Its totals land in whichever
                        // fuel type group is current at that moment. CO2 is added in Gg with no
                        // GWP factor, while CH4 and N2O are added as CO2 equivalents, and only
                        // when the GWP type defines a value.
                        IpccCategory iCategory = Managers.MngIpccCategory.GetItem(old_ipcc_code);
                        ws1A3a_T2 ws1A3aSimplified = WSManager.CreateWSByName("worksheet_1A3a_t2") as ws1A3a_T2;

                        // Always calculate CO2 emissions
                        em_b_co2 += ws1A3aSimplified.ComputeEmissions(yearBase,
                            new ArrayList() { old_ipcc_code }, (short)1).ToGg().Value;
                        em_co2 += ws1A3aSimplified.ComputeEmissions(yearT,
                            new ArrayList() { old_ipcc_code }, (short)1).ToGg().Value;

                        // Perform CH4; check for globally defined gwps
                        if (this.ShrItems.GwpType.HasGwpValue(DefaultGwpType.CH4_AR4))
                        {
                            em_b_ch4 += ws1A3aSimplified.ComputeEmissions(yearBase,
                                new ArrayList() { old_ipcc_code }, (short)2).ToGgCO2Equivalent(DefaultGwpType.CH4_AR4).Value;
                            em_ch4 += ws1A3aSimplified.ComputeEmissions(yearT,
                                new ArrayList() { old_ipcc_code }, (short)2).ToGgCO2Equivalent(DefaultGwpType.CH4_AR4).Value;
                        }

                        // Perform N2O; check for globally defined gwps
                        if (this.ShrItems.GwpType.HasGwpValue(DefaultGwpType.N2O_AR4))
                        {
                            em_b_n2o += ws1A3aSimplified.ComputeEmissions(yearBase,
                                new ArrayList() { old_ipcc_code }, (short)3).ToGgCO2Equivalent(DefaultGwpType.N2O_AR4).Value;
                            em_n2o += ws1A3aSimplified.ComputeEmissions(yearT,
                                new ArrayList() { old_ipcc_code }, (short)3).ToGgCO2Equivalent(DefaultGwpType.N2O_AR4).Value;
                        }
                    }

                    if (Utilities.Convert2StringOrDefault(rd["ef_source"], string.Empty) == "worksheet_1A3a_2_t2" &&
                        addedTier2.Add("worksheet_1A3a_2_t2|" + old_ipcc_code))
                    {
                        // Same handling for worksheet_1A3a_2_t2, tracked under its own key prefix
                        // so both tier-2 sheets can add to the same category.
                        IpccCategory iCategory = Managers.MngIpccCategory.GetItem(old_ipcc_code);
                        ws1A3a_2_T2 ws1A3aSimplified = WSManager.CreateWSByName("worksheet_1A3a_2_t2") as ws1A3a_2_T2;

                        // Always calculate CO2 emissions
                        em_b_co2 += ws1A3aSimplified.ComputeEmissions(yearBase,
                            new ArrayList() { old_ipcc_code }, (short)1).ToGg().Value;
                        em_co2 += ws1A3aSimplified.ComputeEmissions(yearT,
                            new ArrayList() { old_ipcc_code }, (short)1).ToGg().Value;

                        // Perform CH4; check for globally defined gwps
                        if (this.ShrItems.GwpType.HasGwpValue(DefaultGwpType.CH4_AR4))
                        {
                                em_b_ch4 += ws1A3aSimplified.ComputeEmissions(yearBase,
                                new ArrayList() { old_ipcc_code }, (short)2).ToGgCO2Equivalent(DefaultGwpType.CH4_AR4).Value;
                            em_ch4 += ws1A3aSimplified.ComputeEmissions(yearT,
                                new ArrayList() { old_ipcc_code }, (short)2).ToGgCO2Equivalent(DefaultGwpType.CH4_AR4).Value;
                        }

                        // Perform N2O; check for globally defined gwps
                        if (this.ShrItems.GwpType.HasGwpValue(DefaultGwpType.N2O_AR4))
                        {
                            em_b_n2o += ws1A3aSimplified.ComputeEmissions(yearBase,
                                new ArrayList() { old_ipcc_code }, (short)3).ToGgCO2Equivalent(DefaultGwpType.N2O_AR4).Value;
                            em_n2o += ws1A3aSimplified.ComputeEmissions(yearT,
                                new ArrayList() { old_ipcc_code }, (short)3).ToGgCO2Equivalent(DefaultGwpType.N2O_AR4).Value;
                        }
                    }
                }
            );
            
            // The last group never sees a key change inside the reader, so it is written here.
            // With no rows at all, category stays empty and no rows are added.
            if (category != "")
            {
                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = "CO2";
                row["em_base_year"] = em_b_co2;
                row["em_year_t"] = em_co2;
                row["ipcc_code"] = old_ipcc_code;
                row["fuel_type_id"] = old_fuel_type_id;
                row["gas_id"] = 1;
                row["worksheet"] = "worksheet_1A";
                row["ipcc_ef_source"] = ef_source;
                uaDataTable.Rows.Add(row);

                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = "CH4";
                row["em_base_year"] = em_b_ch4;
                row["em_year_t"] = em_ch4;
                row["ipcc_code"] = old_ipcc_code;
                row["fuel_type_id"] = old_fuel_type_id;
                row["gas_id"] = 2;
                row["worksheet"] = "worksheet_1A";
                row["ipcc_ef_source"] = ef_source;
                uaDataTable.Rows.Add(row);

                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = "N2O";
                row["em_base_year"] = em_b_n2o;
                row["em_year_t"] = em_n2o;
                row["ipcc_code"] = old_ipcc_code;
                row["fuel_type_id"] = old_fuel_type_id;
                row["gas_id"] = 3;
                row["worksheet"] = "worksheet_1A";
                row["ipcc_ef_source"] = ef_source;
                uaDataTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Exports every worksheet_1A row of the current inventory and the given category as a
        /// record/worksheet1A element. It then writes one record for each conversion factor type
        /// row of the inventory. NULL values become empty elements that carry a nil attribute in
        /// the XML Schema instance namespace. Numbers use the invariant culture, so the file reads
        /// back the same on any locale. SaveXmlRecord reads the elements back in exactly this
        /// order.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            XmlElement xmlRecordElement;
            XmlElement xmlDataElement;
            XmlElement xmlElement;

            // The XML Schema instance namespace; an attribute named nil in it, set to true, marks
            // an element whose value is NULL.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            commandText = "SELECT fuel_id, a_consumption, a_consumption_unit, ";
            commandText += "b_conversion_factor, d_co2_ef, z_co2_capture, ";
            commandText += "f_ch4_ef, h_n2o_ef, documentation, nk_co2, nk_ch4, nk_n2o, a_nk ";
            commandText += "FROM worksheet_1A WHERE ";
            commandText += "inventory_id = " +
                this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = commandText;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // Every row gets a fresh record element that wraps a worksheet1A element, and
                    // both are created from the root's owner document so they can be appended to
                    // it.
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1A");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fuelId");
                    xmlDataElement.InnerText = rd["fuel_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("aConsumption");
                    if (rd["a_consumption"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["a_consumption"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("aConsumptionUnit");
                    if (rd["a_consumption_unit"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = rd["a_consumption_unit"].ToString();
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("bConversionFactor");
                    if (rd["b_conversion_factor"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["b_conversion_factor"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("dCO2EmissionFactor");
                    if (rd["d_co2_ef"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["d_co2_ef"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("zCO2Capture");
                    if (rd["z_co2_capture"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["z_co2_capture"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fCH4EmissionFactor");
                    if (rd["f_ch4_ef"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["f_ch4_ef"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("hN2OEmissionFactor");
                    if (rd["h_n2o_ef"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["h_n2o_ef"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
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

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    // Notation keys are cast straight to string and have no nil form, so these
                    // columns are expected to hold text. AddRow, ModifyRow and SaveXmlRecord
                    // always write them as quoted strings.
                    xmlDataElement.InnerText = (string)rd["a_nk"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyCO2");
                    xmlDataElement.InnerText = (string)rd["nk_co2"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyCH4");
                    xmlDataElement.InnerText = (string)rd["nk_ch4"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKeyN2O");
                    xmlDataElement.InnerText = (string)rd["nk_n2o"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                }
            );

            // The conversion factor type is not filtered by category, so it is exported on every
            // call for any category; SaveXmlConversionFactorType replaces it on import.
            commandText = "SELECT conversion_factor_type FROM worksheet_1A_data WHERE ";
            commandText += "inventory_id = " +
                this.ShrItems.CurrentInventory.InventoryId.ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1AConversionFactorType");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("conversionFactorType");
                    xmlDataElement.InnerText = (string)rd["conversion_factor_type"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                }
            );
        }

        /// <summary>
        /// Imports one record written by FillXmlWorksheetData into the current inventory.
        /// ReadToFollowing only moves forward, so the elements must appear in the export order. A
        /// code outside ipccList returns before handleIpccCode is called. For 1.A.3.a.i and
        /// 1.A.3.a.ii at tier 2, fuels 6 and 7 are skipped, matching the rows OnBeforeTierChanged
        /// deletes.
        /// </summary>
        public override void SaveXmlRecord(
            XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            string ipccCode = string.Empty;
            string fuelId, aConsumption, aConsumptionUnit, bConversionFactor;
            string dCO2EF, zCO2Capture, fCH4EF, hN2OEF, documentation;
            string adNotationKey, notationKeyCO2, notationKeyCH4, notationKeyN2O;

            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();

            if (!(ipccList.Contains(ipccCode)))
                return;

            handleIpccCode(ipccCode);

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

            // From here ipccCode holds the quoted SQL literal, while ipcc keeps the plain code for
            // the tier check below.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("fuelId");
            // Parsing fuelId as a short and printing it back normalizes the text, so "06" compares
            // equal to "6" below. A non-numeric id throws before any insert runs.
            fuelId = short.Parse(xmlRecord.ReadString(), NumberStyles.Integer,
                CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            if (ipcc.IpccCode == "1.A.3.a.i" || ipcc.IpccCode == "1.A.3.a.ii")
            {
                if (ipcc.CurrentTier.Id == 2)
                {
                    if (fuelId == "6" || fuelId == "7")
                        return;
                }
            }

            xmlRecord.ReadToFollowing("aConsumption");
            // A nil element becomes SQL NULL. GetAttribute with one argument matches the qualified
            // name, so this only sees the flag when the file uses the xsi prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                aConsumption = "NULL";
            }
            else
            {
                aConsumption = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("aConsumptionUnit");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                aConsumptionUnit = "NULL";
            }
            else
            {
                // Text values have each apostrophe doubled, the SQL way to put a quote inside a
                // literal. This differs from AddRow, which turns apostrophes into backticks.
                aConsumptionUnit = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            xmlRecord.ReadToFollowing("bConversionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                // A nil conversion factor is stored as 0, not as NULL, so the imported row yields
                // zero in every emission product.
                bConversionFactor = "0";
            }
            else
            {
                bConversionFactor = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("dCO2EmissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                dCO2EF = "NULL";
            }
            else
            {
                dCO2EF = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("zCO2Capture");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                zCO2Capture = "NULL";
            }
            else
            {
                zCO2Capture = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("fCH4EmissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                fCH4EF = "NULL";
            }
            else
            {
                fCH4EF = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("hN2OEmissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                hN2OEF = "NULL";
            }
            else
            {
                hN2OEF = ToSqlNumber(xmlRecord.ReadString());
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

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys have no nil check; empty element text becomes ''.
            adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("notationKeyCO2");
            notationKeyCO2 = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("notationKeyCH4");
            notationKeyCH4 = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("notationKeyN2O");
            notationKeyN2O = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            commandText = "INSERT INTO worksheet_1A (inventory_id, ipcc_code, fuel_id, ";
            commandText += "a_consumption, a_consumption_unit, b_conversion_factor, ";
            commandText += "d_co2_ef, z_co2_capture, f_ch4_ef, h_n2o_ef, documentation, ";
            commandText += "nk_co2, nk_ch4, nk_n2o, a_nk) VALUES (";
            // The record always goes into the current inventory, whichever inventory it was
            // exported from.
            commandText += this.ShrItems.CurrentInventory.InventoryId + ", ";
            commandText += ipccCode + ", " + fuelId + ", " + aConsumption + ", " + aConsumptionUnit + ", ";
            commandText += bConversionFactor + ", " + dCO2EF + ", ";
            commandText += zCO2Capture + ", " + fCH4EF + ", " + hN2OEF + ", " + documentation + ", ";
            commandText += notationKeyCO2 + ", " + notationKeyCH4 + ", " + notationKeyN2O + ", " + adNotationKey + ")";

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Parses invariant-culture text and prints it back with the round-trip format, so the SQL
        /// gets a plain dot-decimal number that keeps the full double value. For example, "1.5E3"
        /// becomes "1500". Text that is not a number throws FormatException, and the record is not
        /// inserted.
        /// </summary>
        private static string ToSqlNumber(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture)
                .ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the stored activity data limits for one inventory, fuel type and category. If none
        /// are stored, -5 and +5 are set and saved, so later reads find them. With several matching
        /// rows, the last one read wins. Both limit columns are cast to double and must be
        /// non-NULL.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            bool exists = false;

            commandText = "SELECT ad_u_lower, ad_u_upper FROM fuel_type_adu WHERE ";
            commandText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandText += "fuel_type_id = " + param.FuelTypeId.ToString() + " AND ";
            commandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";
            cmd.CommandText = commandText;

            CmdExecutor.executeReader(cmd,
            delegate(IDataRecord rd)
            {
                exists = true;
                adLimits.LowerLimit = (double)rd["ad_u_lower"];
                adLimits.UpperLimit = (double)rd["ad_u_upper"];
            }
            );

            if (!exists)
            {
                adLimits.LowerLimit = -5;
                adLimits.UpperLimit = 5;
                this.SaveAdUncertainties(adLimits, param);
            }
        }

        /// <summary>
        /// Works as an upsert: the UPDATE runs first, and only if it touches no row is the same key
        /// inserted. The command runs through cmd.ExecuteNonQuery directly, because its row count
        /// is needed.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            
            commandText = "UPDATE fuel_type_adu SET ";
            commandText += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            commandText += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            commandText += "WHERE ";
            commandText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandText += "fuel_type_id = " + param.FuelTypeId.ToString() + " AND ";
            commandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "'";
            cmd.CommandText = commandText;

            if (cmd.ExecuteNonQuery() == 0)
            {
                commandText = "INSERT INTO fuel_type_adu (inventory_id, fuel_type_id, ipcc_code, ";
                commandText += "ad_u_lower, ad_u_upper) VALUES (";
                commandText += param.InventoryId.ToString() + ", ";
                commandText += param.FuelTypeId.ToString() + ", '" + param.IpccCategory.IpccCode + "', ";
                commandText += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                commandText += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = commandText;
                cmd.ExecuteNonQuery();
            }            
        }

        /// <summary>
        /// Same pattern as FillAdUncertainties, per gas. The defaults come from
        /// ComputeDefaultEFUncertainties instead of a fixed ±5, and are saved on first read.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            Hashtable parameters;
            bool exists = false;

            commandText = "SELECT ef_u_lower, ef_u_upper FROM fuel_type_efu WHERE ";
            commandText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandText += "fuel_type_id = " + param.FuelTypeId.ToString() + " AND ";
            commandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            commandText += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = commandText;

            CmdExecutor.executeReader(cmd,
            delegate(IDataRecord rd)
            {
                exists = true;
                efLimits.LowerLimit = (double)rd["ef_u_lower"];
                efLimits.UpperLimit = (double)rd["ef_u_upper"];
            }
            );

            if (!exists)
            {
                parameters = new Hashtable();
                parameters["fuel_type_id"] = param.FuelTypeId;
                EfLimits efLimits2 = this.ComputeDefaultEFUncertainties(param);
                efLimits.LowerLimit = efLimits2.LowerLimit;
                efLimits.UpperLimit = efLimits2.UpperLimit;
                this.SaveEfUncertainties(efLimits, param);
            }
        }
        
        /// <summary>
        /// Upsert of the emission factor limits, keyed by inventory, fuel type, category and gas:
        /// the UPDATE runs first, and an INSERT follows only when no row matched.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "UPDATE fuel_type_efu SET ";
            commandText += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            commandText += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            commandText += "WHERE ";
            commandText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandText += "fuel_type_id = " + param.FuelTypeId.ToString() + " AND ";
            commandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            commandText += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = commandText;

            if (cmd.ExecuteNonQuery() == 0)
            {
                commandText = "INSERT INTO fuel_type_efu (inventory_id, fuel_type_id, ipcc_code, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                commandText += param.InventoryId.ToString() + ", ";
                commandText += param.FuelTypeId.ToString() + ", '" + param.IpccCategory.IpccCode + "', ";
                commandText += param.Gas.Id.ToString() + ", ";
                commandText += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                commandText += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = commandText;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Derives default percentage limits for a fuel type and gas from the default factors of
        /// the category's emission factor source, as the average relative distance of the lower and
        /// upper limits from each value. Example with value 100, lower 90 and upper 115: lower is
        /// (100 - 90) / 100 × 100 = 10, negated to -10, and upper is 15. When AVG yields NULL, for
        /// instance because no factor matches, ±5 stays.
        /// </summary>
        public override EfLimits ComputeDefaultEFUncertainties(CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            // AVG ignores NULL results, so factors without a limit do not pull the average. The
            // lower figure comes out positive and is negated when it is read.
            commandText = "SELECT AVG((a.value - a.lower_limit)/a.value*100) as lower_limit, ";
            commandText += "AVG((a.upper_limit - a.value)/a.value*100) as upper_limit ";
            commandText += "FROM default_ef_1A a, fuel b WHERE ";
            commandText += "a.fuel_id = b.fuel_id AND ";
            commandText += "b.fuel_type_id = " + param.FuelTypeId + " AND ";
            commandText += "a.ipcc_code = '" + param.IpccCategory.EmissionFactorSource + "' AND ";
            commandText += "a.gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = commandText;

            EfLimits efLimits = new EfLimits();
            efLimits.LowerLimit = -5;
            efLimits.UpperLimit = 5;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    if (rd["lower_limit"] != DBNull.Value)
                        efLimits.LowerLimit = -1 * (double)rd["lower_limit"];
                    if (rd["upper_limit"] != DBNull.Value)
                        efLimits.UpperLimit = (double)rd["upper_limit"];
                }
                );

            return efLimits;
        }

        /// <summary>
        /// Sums CO2 for fuel type 6 across every category of the inventory, which is the CO2 that
        /// ComputeEmissions and AddEmissions leave out, with capture subtracted. The result starts
        /// at 0 Gg, so an inventory without such rows yields zero.
        /// </summary>
        public Emission GetCO2EmissionFromBiomass(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            Emission em = new Emission((short)1, 0, "Gg");

            commandText = "SELECT a.a_consumption, a.b_conversion_factor, a.d_co2_ef, ";
            commandText += "a.z_co2_capture ";
            commandText += "FROM worksheet_1A a, fuel b WHERE ";
            commandText += "a.fuel_id = b.fuel_id AND ";
            commandText += "b.fuel_type_id = 6 AND ";
            commandText += "a.inventory_id = " + inventory.InventoryId.ToString();
            cmd.CommandText = commandText;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    em.Value += Utilities.Convert2DoubleOrDefault(rd["a_consumption"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["d_co2_ef"], 0) / 1000000 -
                        Utilities.Convert2DoubleOrDefault(rd["z_co2_capture"], 0);
                }
                );

            return em;
        }

        /// <summary>
        /// Replaces the inventory's conversion factor type with the value in the record by deleting
        /// and then inserting, so a single row remains. The value is per inventory, not per
        /// category.
        /// </summary>
        public void SaveXmlConversionFactorType(
            XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            string conversionFactorType;

            xmlRecord.ReadToFollowing("conversionFactorType");
            conversionFactorType = xmlRecord.ReadString();
            // Apostrophes are doubled so the value stays inside its SQL literal.
            conversionFactorType = "'" + conversionFactorType.Replace("'", "''") + "'";

            commandText = "DELETE FROM worksheet_1A_data WHERE ";
            commandText += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString();
            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);

            commandText = "INSERT INTO worksheet_1A_data (inventory_id, conversion_factor_type) VALUES (";
            commandText += this.ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            commandText += conversionFactorType + ")";
            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        #region IEnergyBackgroundTable2DataProvider Members

        /// <summary>
        /// Adds this sheet's activity and emissions for one summary category to a background table
        /// row. Figures are split by fuel type into solid, liquid, gas, fossil, peat and biomass
        /// columns, after which notation keys and totals are written. The first query finds the
        /// aggregated codes under ipcc that are served at their current tier by this sheet or one
        /// of three related sheets. The totals then add contributions from the 1.A.3.b.vi sheet,
        /// the two tier-2 1.A.3.a sheets and any related worksheets.
        /// </summary>
        public void FillEnergyBackgroundTable1Row(Inventory inventory,
            IpccCategory ipcc, DataRow row, bool skipMemoItems)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            // These three codes are dropped from the aggregation list when skipMemoItems is set;
            // GetConsumptionAndCO2EmissionByFuel excludes the same three.
            List<string> memoItemCategories = new List<string>() { "1.A.3.a.i", 
        "1.A.3.d.i", "1.A.5.c" };

            commandText = "SELECT DISTINCT a.ipcc_code_agg ";
            commandText += "FROM ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
            commandText += "b.ipcc_code = a.ipcc_code_agg AND ";
            commandText += "c.ipcc_code = b.ipcc_code AND ";
            commandText += "a.ipcc_code = '" + ipcc.IpccCode + "' AND ";
            commandText += "b.worksheet IN ('worksheet_1A', 'worksheet_1A3bvi', ";
            commandText += "'worksheet_1A3a_t2', 'worksheet_1A3a_2_t2') AND ";
            commandText += "(b.tier_id = 0 OR b.tier_id = c.tier_id)";
            cmd.CommandText = commandText;

            IpccAggList aggList = new IpccAggList();
            aggList.Worksheet = "worksheet_1A";
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // Memo filtering here applies to each aggregated code, while the checks in the
                    // second reader test whether ipcc itself is a memo item.
                    if (skipMemoItems &&
                        memoItemCategories.Contains(
                        Utilities.Convert2StringOrDefault(rd["ipcc_code_agg"], "")))
                    {
                        return;
                    }

                    aggList.IpccCodeList.Add((string)rd["ipcc_code_agg"]);
                }
                );

            // With no aggregated codes the row is left exactly as it was, totals included.
            if (aggList.IpccCodeList.Count == 0)
                return;

            commandText = "SELECT b.fuel_type_id, a.a_consumption, a.b_conversion_factor, a.d_co2_ef, ";
            commandText += "a.z_co2_capture, a.f_ch4_ef, a.h_n2o_ef, a.a_nk, a.nk_co2, a.nk_ch4, a.nk_n2o ";
            commandText += "FROM worksheet_1A a, fuel b WHERE ";
            commandText += "a.fuel_id = b.fuel_id AND ";
            commandText += "ipcc_code IN (" + aggList.Query + ") AND ";
            commandText += "a.inventory_id = " + inventory.InventoryId.ToString();
            cmd.CommandText = commandText;

            Dictionary<string, AggregatedActivity> aNK = new Dictionary<string, AggregatedActivity>();
            // Each notation key accumulator starts at zero with a null key. Adding Activity or
            // Emission values merges keys, and only accumulators whose key is not null after the
            // reader get written to the row.
            aNK.Add("a_solid_nk", new AggregatedActivity("", 0, UnitManager.Instance.getUnitInstance("TJ"), null));
            aNK.Add("a_liquid_nk", new AggregatedActivity("", 0, UnitManager.Instance.getUnitInstance("TJ"), null));
            aNK.Add("a_gas_nk", new AggregatedActivity("", 0, UnitManager.Instance.getUnitInstance("TJ"), null));
            aNK.Add("a_peat_nk", new AggregatedActivity("", 0, UnitManager.Instance.getUnitInstance("TJ"), null));
            aNK.Add("a_fossil_nk", new AggregatedActivity("", 0, UnitManager.Instance.getUnitInstance("TJ"), null));
            aNK.Add("a_biomass_nk", new AggregatedActivity("", 0, UnitManager.Instance.getUnitInstance("TJ"), null));
            
            Dictionary<string, AggregatedEmission> eNK = new Dictionary<string, AggregatedEmission>();
            eNK.Add("e_solid_co2_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_solid_ch4_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_solid_n2o_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_liquid_co2_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_liquid_ch4_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_liquid_n2o_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_gas_co2_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_gas_ch4_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_gas_n2o_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_peat_co2_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_peat_ch4_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_peat_n2o_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_fossil_co2_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_fossil_ch4_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_fossil_n2o_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_biomass_ch4_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));
            eNK.Add("e_biomass_n2o_nk", new AggregatedEmission(0, UnitManager.Instance.getUnitInstance("Gg"), null));

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    double consumption, co2, ch4, n2o;

                    // consumption is in TJ, and the three gas figures follow the class formula,
                    // with capture subtracted from CO2 only. All four are computed before the fuel
                    // type is known.
                    consumption = Utilities.Convert2DoubleOrDefault(rd["a_consumption"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0);

                    co2 = consumption *
                        Utilities.Convert2DoubleOrDefault(rd["d_co2_ef"], 0) / 1000000 -
                        Utilities.Convert2DoubleOrDefault(rd["z_co2_capture"], 0); 
                    ch4 = consumption *
                        Utilities.Convert2DoubleOrDefault(rd["f_ch4_ef"], 0) / 1000000;
                    n2o = consumption *
                        Utilities.Convert2DoubleOrDefault(rd["h_n2o_ef"], 0) / 1000000;

                    // The case numbers are fuel_type_id values, and type 5 is summed into the peat
                    // columns. In every case a row counts unless ipcc is a memo item and memo
                    // items are being skipped.
                    switch ((short)rd["fuel_type_id"])
                    {
                        case 1: // Liquid
                            if (!ipcc.IsMemoItem || !skipMemoItems)
                            {
                                row["a_liquid"] = Utilities.Convert2DoubleOrDefault(row["a_liquid"], 0) + consumption;
                                row["e_liquid_co2"] = Utilities.Convert2DoubleOrDefault(row["e_liquid_co2"], 0) + co2;
                                row["e_liquid_ch4"] = Utilities.Convert2DoubleOrDefault(row["e_liquid_ch4"], 0) + ch4;
                                row["e_liquid_n2o"] = Utilities.Convert2DoubleOrDefault(row["e_liquid_n2o"], 0) + n2o;

                                aNK["a_liquid_nk"] += new Activity("", consumption, "TJ", (string)rd["a_nk"]);
                                eNK["e_liquid_co2_nk"] += new Emission(1, co2, 40, (string)rd["nk_co2"]);
                                eNK["e_liquid_ch4_nk"] += new Emission(1, ch4, 40, (string)rd["nk_ch4"]);
                                eNK["e_liquid_n2o_nk"] += new Emission(1, n2o, 40, (string)rd["nk_n2o"]);
                            }

                            break;
                        case 2: // Solid
                            if (!ipcc.IsMemoItem || !skipMemoItems)
                            {
                                row["a_solid"] = Utilities.Convert2DoubleOrDefault(row["a_solid"], 0) + consumption;
                                row["e_solid_co2"] = Utilities.Convert2DoubleOrDefault(row["e_solid_co2"], 0) + co2;
                                row["e_solid_ch4"] = Utilities.Convert2DoubleOrDefault(row["e_solid_ch4"], 0) + ch4;
                                row["e_solid_n2o"] = Utilities.Convert2DoubleOrDefault(row["e_solid_n2o"], 0) + n2o;

                                aNK["a_solid_nk"] += new Activity("", consumption, "TJ", (string)rd["a_nk"]);
                                eNK["e_solid_co2_nk"] += new Emission(1, co2, 40, (string)rd["nk_co2"]);
                                eNK["e_solid_ch4_nk"] += new Emission(1, ch4, 40, (string)rd["nk_ch4"]);
                                eNK["e_solid_n2o_nk"] += new Emission(1, n2o, 40, (string)rd["nk_n2o"]);
                            }

                            break;
                        case 3: // Gas
                            if (!ipcc.IsMemoItem || !skipMemoItems)
                            {
                                row["a_gas"] = Utilities.Convert2DoubleOrDefault(row["a_gas"], 0) + consumption;
                                row["e_gas_co2"] = Utilities.Convert2DoubleOrDefault(row["e_gas_co2"], 0) + co2;
                                row["e_gas_ch4"] = Utilities.Convert2DoubleOrDefault(row["e_gas_ch4"], 0) + ch4;
                                row["e_gas_n2o"] = Utilities.Convert2DoubleOrDefault(row["e_gas_n2o"], 0) + n2o;

                                aNK["a_gas_nk"] += new Activity("", consumption, "TJ", (string)rd["a_nk"]);
                                eNK["e_gas_co2_nk"] += new Emission(1, co2, 40, (string)rd["nk_co2"]);
                                eNK["e_gas_ch4_nk"] += new Emission(1, ch4, 40, (string)rd["nk_ch4"]);
                                eNK["e_gas_n2o_nk"] += new Emission(1, n2o, 40, (string)rd["nk_n2o"]);
                            }

                            break;
                        case 4: // Fossil
                            if (!ipcc.IsMemoItem || !skipMemoItems)
                            {
                                row["a_fossil"] = Utilities.Convert2DoubleOrDefault(row["a_fossil"], 0) + consumption;
                                row["e_fossil_co2"] = Utilities.Convert2DoubleOrDefault(row["e_fossil_co2"], 0) + co2;
                                row["e_fossil_ch4"] = Utilities.Convert2DoubleOrDefault(row["e_fossil_ch4"], 0) + ch4;
                                row["e_fossil_n2o"] = Utilities.Convert2DoubleOrDefault(row["e_fossil_n2o"], 0) + n2o;

                                aNK["a_fossil_nk"] += new Activity("", consumption, "TJ", (string)rd["a_nk"]);
                                eNK["e_fossil_co2_nk"] += new Emission(1, co2, 40, (string)rd["nk_co2"]);
                                eNK["e_fossil_ch4_nk"] += new Emission(1, ch4, 40, (string)rd["nk_ch4"]);
                                eNK["e_fossil_n2o_nk"] += new Emission(1, n2o, 40, (string)rd["nk_n2o"]);
                            }

                            break;
                        case 5: // Other fuels
                            if (!ipcc.IsMemoItem || !skipMemoItems)
                            {
                                row["a_peat"] = Utilities.Convert2DoubleOrDefault(row["a_peat"], 0) + consumption;
                                row["e_peat_co2"] = Utilities.Convert2DoubleOrDefault(row["e_peat_co2"], 0) + co2;
                                row["e_peat_ch4"] = Utilities.Convert2DoubleOrDefault(row["e_peat_ch4"], 0) + ch4;
                                row["e_peat_n2o"] = Utilities.Convert2DoubleOrDefault(row["e_peat_n2o"], 0) + n2o;

                                aNK["a_peat_nk"] += new Activity("", consumption, "TJ", (string)rd["a_nk"]);
                                eNK["e_peat_co2_nk"] += new Emission(1, co2, 40, (string)rd["nk_co2"]);
                                eNK["e_peat_ch4_nk"] += new Emission(1, ch4, 40, (string)rd["nk_ch4"]);
                                eNK["e_peat_n2o_nk"] += new Emission(1, n2o, 40, (string)rd["nk_n2o"]);
                            }

                            break;
                        case 6: // Biomass
                                // CO2 emission are captured at source so CO2 Emissions are not added
                                // in the following column
                            if (!ipcc.IsMemoItem || !skipMemoItems)
                            {
                                row["a_biomass"] = Utilities.Convert2DoubleOrDefault(row["a_biomass"], 0) + consumption;
                                row["e_biomass_ch4"] = Utilities.Convert2DoubleOrDefault(row["e_biomass_ch4"], 0) + ch4;
                                row["e_biomass_n2o"] = Utilities.Convert2DoubleOrDefault(row["e_biomass_n2o"], 0) + n2o;

                                aNK["a_biomass_nk"] += new Activity("", consumption, "TJ", (string)rd["a_nk"]);
                                eNK["e_biomass_ch4_nk"] += new Emission(1,ch4, 40, (string)rd["nk_ch4"]);
                                eNK["e_biomass_n2o_nk"] += new Emission(1, n2o, 40, (string)rd["nk_n2o"]);
                                // info_co2_biomass, when the table has it, collects the type 6 CO2
                                // that the e_* and total CO2 columns leave out.
                                if (row.Table.Columns.Contains("info_co2_biomass"))
                                    row["info_co2_biomass"] =
                                        Utilities.Convert2DoubleOrDefault(row["info_co2_biomass"], 0) + co2;
                            }
                            break;
                        default:
                            break;
                    }

                    // This runs for every row, whatever its fuel type or memo status, and adds the
                    // capture with a minus sign, so info_co2_captured builds up as a negative
                    // total. It only runs when the table has an info_co2_biomass column.
                    if (row.Table.Columns.Contains("info_co2_biomass"))
                        row["info_co2_captured"] = Utilities.Convert2DoubleOrDefault(row["info_co2_captured"], 0)
                            + (Utilities.Convert2DoubleOrDefault(rd["z_co2_capture"], 0) * -1);
                }
            );

            // Notation keys are written only for rows not flagged as aggregated; the aggregated
            // cell must hold a bool.
            if (!(bool)row["aggregated"])
            {
                foreach (KeyValuePair<string, AggregatedActivity> pair in aNK)
                {
                    if (row.Table.Columns.Contains(pair.Key) && pair.Value.NotationKey != null)
                        row[pair.Key] = pair.Value.NotationKey ?? string.Empty;
                }

                foreach (KeyValuePair<string, AggregatedEmission> pair in eNK)
                {
                    if (row.Table.Columns.Contains(pair.Key) && pair.Value.NotationKey != null)
                        row[pair.Key] = pair.Value.NotationKey ?? string.Empty;
                }
            }
            

            // Totals are recomputed from the fuel columns rather than incremented, so any total
            // the row held before is replaced. The CO2 total leaves out the biomass columns, while
            // the CH4 and N2O totals include them.
            if (!ipcc.IsMemoItem || (ipcc.IsMemoItem && !skipMemoItems))
            {
                row["total_co2"] = Utilities.Convert2DoubleOrDefault(row["e_solid_co2"], 0) + Utilities.Convert2DoubleOrDefault(row["e_liquid_co2"], 0) +
                    Utilities.Convert2DoubleOrDefault(row["e_gas_co2"], 0) + Utilities.Convert2DoubleOrDefault(row["e_fossil_co2"], 0) + Utilities.Convert2DoubleOrDefault(row["e_peat_co2"], 0);

                // 1.A.3.b.vi adds its CO2 only when that code is in the list and the category
                // lists worksheet_1A3bvi. The as-cast yields null for any other type, which skips
                // the addition.
                if (aggList.IpccCodeList.Contains("1.A.3.b.vi") && 
                    Managers.MngIpccCategory.GetItem("1.A.3.b.vi").Worksheets.Contains("worksheet_1A3bvi"))
                {
                  ws1A3bvi co2_1A3bvi = WSManager.CreateWSByName("worksheet_1A3bvi") as ws1A3bvi;
                  if (co2_1A3bvi != null)
                  {
                    row["total_co2"] = (double)row["total_co2"] + 
                        co2_1A3bvi.ComputeEmissions(
                        inventory.Year, 
                        new ArrayList() { "1.A.3.b.vi" }, (short)1).ToGg().Value;
                  }
                }

                row["total_ch4"] = Utilities.Convert2DoubleOrDefault(row["e_solid_ch4"], 0) + Utilities.Convert2DoubleOrDefault(row["e_liquid_ch4"], 0) +
                    Utilities.Convert2DoubleOrDefault(row["e_gas_ch4"], 0) + Utilities.Convert2DoubleOrDefault(row["e_fossil_ch4"], 0) + Utilities.Convert2DoubleOrDefault(row["e_peat_ch4"], 0) +
                    Utilities.Convert2DoubleOrDefault(row["e_biomass_ch4"], 0);

                row["total_n2o"] = Utilities.Convert2DoubleOrDefault(row["e_solid_n2o"], 0) + Utilities.Convert2DoubleOrDefault(row["e_liquid_n2o"], 0) +
                    Utilities.Convert2DoubleOrDefault(row["e_gas_n2o"], 0) + Utilities.Convert2DoubleOrDefault(row["e_fossil_n2o"], 0) + Utilities.Convert2DoubleOrDefault(row["e_peat_n2o"], 0) +
                    Utilities.Convert2DoubleOrDefault(row["e_biomass_n2o"], 0);

                List<string> qryCategories = new List<string>();
                qryCategories.Add("1.A.3.a.i");
                qryCategories.Add("1.A.3.a.ii");

                // For each of 1.A.3.a.i and 1.A.3.a.ii that is in the list, any tier-2 sheet
                // attached to that category fills the same row itself.
                foreach (string qryCategory in qryCategories)
                {   

                    if (aggList.IpccCodeList.Contains(qryCategory))
                    {
                      

                        // Worksheet_1A3a_T2
                        if (Managers.MngIpccCategory.GetItem(qryCategory).Worksheets.Contains("worksheet_1A3a_t2"))
                        {
                            ws1A3a_T2 ws_1A3a_T2 = WSManager.CreateWSByName("worksheet_1A3a_t2") as ws1A3a_T2;
                            ws_1A3a_T2.FillEnergyBackgroundTable1Row(inventory, qryCategory, row);
                        }

                        // Worksheet_1A3a_2_T2
                        if (Managers.MngIpccCategory.GetItem(qryCategory).Worksheets.Contains("worksheet_1A3a_2_t2"))
                        {
                            ws1A3a_2_T2 ws_1A3a_2_T2 = WSManager.CreateWSByName("worksheet_1A3a_2_t2") as ws1A3a_2_T2;
                            ws_1A3a_2_T2.FillEnergyBackgroundTable1Row(inventory, qryCategory, row);
                        }
                    }
                }

                // handle the worksheets realted, which are not queried from the database
                foreach (IWorksheetRelated worksheetRelated in WSManager.RelatedWorksheets)
                {
                    // A related worksheet counts once if any aggregated code is among its targets.
                    // The whole code list is then passed to ComputeRelatedEmissions, and each gas
                    // is added to its total in Gg.
                    bool calculateEmissionsForThisWorksheetRelated = false;
                    foreach (string ipccCodeFromList in aggList.IpccCodeList)
                    {
                        if (worksheetRelated.IpccCodeTargetList.Contains(ipccCodeFromList))
                        {
                            calculateEmissionsForThisWorksheetRelated = true;
                        }
                    }

                    if (calculateEmissionsForThisWorksheetRelated)
                    {
                        row["total_co2"] = Utilities.Convert2DoubleOrDefault(row["total_co2"], 0) +
                                    worksheetRelated.ComputeRelatedEmissions(
                                    inventory.Year,
                                    aggList.IpccCodeList, (short)1).ToGg().Value;
                        row["total_ch4"] = Utilities.Convert2DoubleOrDefault(row["total_ch4"], 0) +
                                    worksheetRelated.ComputeRelatedEmissions(
                                    inventory.Year,
                                    aggList.IpccCodeList, (short)2).ToGg().Value;
                        row["total_n2o"] = Utilities.Convert2DoubleOrDefault(row["total_n2o"], 0) +
                                    worksheetRelated.ComputeRelatedEmissions(
                                    inventory.Year,
                                    aggList.IpccCodeList, (short)3).ToGg().Value;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets the conversion factor of rows in the current inventory and category whose unit is
        /// Gg to their fuel's default_ncv; rows in any other unit keep their own factor. The update
        /// joins fuel directly in the UPDATE clause to reach default_ncv.
        /// </summary>
        public void ResetToDefaultNCV()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "UPDATE worksheet_1A ws INNER JOIN fuel f ON ws.fuel_id = f.fuel_id ";
            commandText += "SET ws.b_conversion_factor = f.default_ncv ";
            commandText += "WHERE ";
            commandText += "ws.inventory_id = " +
                this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            commandText += "ws.ipcc_code = '" + this.ShrItems.IpccCategory.IpccCode + "' AND ";
            commandText += "ws.a_consumption_unit = 'Gg'";

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// For each fuel, sums energy in TJ at list index 0 and CO2 in Gg after capture at index 1,
        /// over the inventory, leaving out the three memo codes. Fuels unknown to MngFuel are
        /// ignored. No fuel type is filtered, so type 6 CO2 is included. Example: two rows of one
        /// fuel, each 50 × 40 = 2,000 TJ at 74,100 kg/TJ, give [4,000, 296.4].
        /// </summary>
        public IDictionary<Fuel, IList<double>> GetConsumptionAndCO2EmissionByFuel(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "SELECT fuel_id, a_consumption, b_conversion_factor, d_co2_ef, z_co2_capture FROM worksheet_1A WHERE ";
            commandText += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code NOT IN ('1.A.3.a.i', '1.A.3.d.i', '1.A.5.c')";

            cmd.CommandText = commandText;

            IDictionary<Fuel, IList<double>> dict = new Dictionary<Fuel, IList<double>>();
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    double consumptionTJ;

                    Fuel fuel = Managers.MngFuel.GetItem((short)rd["fuel_id"]);
                    if (fuel == null) return;
                    if (!dict.ContainsKey(fuel))
                    {
                        // The first row seen for a fuel creates its two-slot list at zero; later
                        // rows add to the same slots.
                        dict.Add(fuel, new List<double>() { 0, 0 });
                    }
                    consumptionTJ = Utilities.Convert2DoubleOrDefault(rd["a_consumption"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0);
                    dict[fuel][0] = dict[fuel][0] + consumptionTJ;
                    dict[fuel][1] = dict[fuel][1] + (consumptionTJ *
                        Utilities.Convert2DoubleOrDefault(rd["d_co2_ef"], 0) / 1000000 -
                        Utilities.Convert2DoubleOrDefault(rd["z_co2_capture"], 0));
                }
            );
            return dict;
        }

        /// <returns>total captured co2 in Gg</returns>
        public double GetTotalCO2Captured(Inventory inventory)
        {
            // Sums the capture over every category of the inventory. SUM yields NULL when there
            // are no rows or only NULLs, which is then returned as 0.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            object result = null;

            commandText = "SELECT SUM(z_co2_capture) FROM worksheet_1A WHERE ";
            commandText += "inventory_id = " + inventory.InventoryId.ToString();
            
            cmd.CommandText = commandText;
            cmd.CommandText = commandText;
            result = CmdExecutor.executeScalar(cmd);

            return Utilities.Convert2DoubleOrDefault(result, 0);
        }

        /// <summary>
        /// Reports whether another row in the current inventory and category already has this fuel
        /// and conversion factor. The row with recordId is excluded, so an edited row does not find
        /// itself. The factor is compared for exact equality after FormatNumberToQueryValue has
        /// formatted it.
        /// </summary>
        public bool RowExists(int recordId, short fuelId, double conversionFactor)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "SELECT COUNT(*) FROM worksheet_1A WHERE ";
            commandText += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + this.ShrItems.IpccCategory.IpccCode + "' AND ";
            commandText += "fuel_id = " + fuelId.ToString() + " AND ";
            commandText += "b_conversion_factor = " + Utilities.FormatNumberToQueryValue(conversionFactor) + " AND ";
            commandText += "record_id <> " + recordId.ToString();
            cmd.CommandText = commandText;

            // COUNT(*) is cast straight to int, so the provider must return it as Int32.
            return (int)CmdExecutor.executeScalar(cmd) > 0;
        }

        /// <summary>
        /// This method fills in energy background table 2 row currently for activity data only
        /// </summary>
        /// <param name="inventory"></param>
        /// <param name="ipcc"></param>
        /// <param name="row"></param>
        public void FillEnergyBackgroundTable2RowActivityData(
            Inventory inventory, IpccCategory ipcc, DataRow row)
        {
            // Reads only the category's own code, with no aggregation lookup, and scales each
            // consumption by ActivityConversion before tagging it as Gg. Keys merge as in the
            // other accumulators, and a null key is written as an empty string. Example:
            // consumptions 120 and 30 with ActivityConversion 0.5 give 75.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            AggregatedActivity aggAct = new AggregatedActivity("", 0, UnitManager.Instance.getUnitInstance("Gg"), null);

            commandText = "SELECT a_consumption, a_nk FROM worksheet_1A WHERE ";
            commandText += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + ipcc.IpccCode + "'";
            cmd.CommandText = commandText;

            double value = 0;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    value = Utilities.Convert2DoubleOrDefault(rd["a_consumption"], 0) *
                        ipcc.ActivityConversion;
                    aggAct += new Activity("Activity", value, "Gg", (string)rd["a_nk"]);
                }
            );

            row["activity_value"] = aggAct.Value;
            row["a_notation_key"] = aggAct.NotationKey ?? string.Empty;
        }

        public void FillEnergyBackgroundTable2RowEmissions(
            Inventory inventory, IpccCategory ipcc, DataRow row)
        {
            // Adds CO2 from worksheet_1A for every aggregated code under ipcc to em_co2, with
            // capture subtracted, and adds the capture to info_co2_captured as a positive amount.
            // No fuel type is filtered. If no aggregated code is found, the row is left untouched.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "SELECT DISTINCT a.ipcc_code_agg ";
            commandText += "FROM ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
            commandText += "b.ipcc_code = a.ipcc_code_agg AND ";
            commandText += "c.ipcc_code = b.ipcc_code AND ";
            commandText += "a.ipcc_code = '" + ipcc.IpccCode + "' AND ";
            commandText += "b.worksheet = 'worksheet_1A' AND ";
            commandText += "(b.tier_id = 0 OR b.tier_id = c.tier_id)";
            cmd.CommandText = commandText;

            string aggList = "";
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // Builds the quoted, comma-separated IN list by hand, for example '1.A.1',
                    // '1.A.2'.
                    if (aggList != "")
                        aggList += ", ";
                    aggList += "'" + (string)rd["ipcc_code_agg"] + "'";
                }
                );

            if (aggList == "")
                return;

            commandText = "SELECT a.a_consumption, a.b_conversion_factor, a.d_co2_ef, a.z_co2_capture, a.nk_co2 ";
            commandText += "FROM worksheet_1A a WHERE ";
            commandText += "a.inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code IN (" + aggList + ")";
            cmd.CommandText = commandText;

            // The CO2 key stays NE only while every row read has NE.
            string nk = "NE";
            bool dataExists = false;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    dataExists = true;
                    row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) + Utilities.Convert2DoubleOrDefault(rd["a_consumption"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0) *
                        Utilities.Convert2DoubleOrDefault(rd["d_co2_ef"], 0) / 1000000 -
                        Utilities.Convert2DoubleOrDefault(rd["z_co2_capture"], 0);
                    row["info_co2_captured"] = Utilities.Convert2DoubleOrDefault(row["info_co2_captured"], 0)
                        + Utilities.Convert2DoubleOrDefault(rd["z_co2_capture"], 0);
                    if (Utilities.Convert2StringOrDefault(rd["nk_co2"], "") != "NE")
                        nk = "";
                }
            );

            // co2_notation_key is NE only when rows exist and all of them are NE; otherwise it is
            // empty.
            if (dataExists)
                row["co2_notation_key"] = nk;
            else
                row["co2_notation_key"] = "";
        }
    }
}
