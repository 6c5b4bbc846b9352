/*
 * Builds two DataTable-based report grids for the energy background tables, each filled from an
 * OleDb database and from worksheet objects. Each table needs Initialize to build its columns
 * first. Then FillData, or FillMemoItems on the first table, loads one row per IPCC category and
 * hands each row to a worksheet that writes its values. The report number and the current
 * inventory from the SharedItems singleton key every query, including the per-report documentation
 * text. SaveDocumentation writes that text back with an update or, when no row matched, an insert.
 * Both classes reuse one command per method and close each reader before the next query on the
 * shared connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// Provides data storage per report for table report_no. of Energy Background Table
    /// </summary>
    internal class EnergyBackgroundTable1 : System.Data.DataTable
    {
        /// <summary>
        /// Shared-state singleton. Every query reads CurrentInventory.InventoryId through it at
        /// call time, so changing the inventory between FillData and SaveDocumentation writes to a
        /// different documentation row.
        /// </summary>
        SharedItems ShrItems { get; set; }

        /// <summary>
        /// Report number used in every query's WHERE clause. A value of 1 also adds two information
        /// columns in Initialize and changes the category padding in FillData.
        /// </summary>
        private short report_id;
        /// <summary>
        /// Documentation text held in memory between FillData, which loads it, and
        /// SaveDocumentation, which writes it.
        /// </summary>
        private string documentation;

        #region Constructors

        /// <summary>
        /// The default constructor leaves report_id at -1, and every query uses that value until
        /// ReportId is set.
        /// </summary>
        public EnergyBackgroundTable1()
        {
            ShrItems = SharedItems.Instance;
            report_id = -1;
            documentation = "";
        }

        public EnergyBackgroundTable1(short report_id)
        {
            ShrItems = SharedItems.Instance;
            this.report_id = report_id;
            documentation = "";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setting ReportId after Initialize does not rebuild the columns; Initialize must run
        /// again for the report 1 information columns to match.
        /// </summary>
        public short ReportId
        {
            get
            {
                return report_id;
            }
            set
            {
                report_id = value;
            }
        }

        public string Documentation
        {
            get
            {
                return documentation;
            }
            set
            {
                // Straight quotes become backticks on assignment, so the stored text holds no '
                // character; a null value throws here because Replace is called on it.
                documentation = value.Replace("'", "`");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the schema from scratch: rows are cleared first, then all columns, so a call
        /// after a fill leaves an empty table laid out for the current report_id. It must run
        /// before FillData or FillMemoItems, whose rows write columns by name.
        /// </summary>
        public void Initialize()
        {
            Clear();

            this.Columns.Clear();

            DataColumn col = null;
            col = new DataColumn("category", System.Type.GetType("System.String"));
            col.Caption = "Category";
            this.Columns.Add(col);

            // Each activity value column is typed Object so a cell can hold a number or DBNull,
            // and is followed by a string companion with suffix _nk that defaults to an empty
            // string rather than DBNull.
            col = new DataColumn("a_solid", System.Type.GetType("System.Object"));
            col.Caption = "Solid";
            this.Columns.Add(col);
            col = new DataColumn("a_solid_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("a_liquid", System.Type.GetType("System.Object"));
            col.Caption = "Liquid";
            this.Columns.Add(col);
            col = new DataColumn("a_liquid_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("a_gas", System.Type.GetType("System.Object"));
            col.Caption = "Gas";
            this.Columns.Add(col);
            col = new DataColumn("a_gas_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("a_fossil", System.Type.GetType("System.Object"));
            col.Caption = "Other\n\rFossil\n\rFuels";
            this.Columns.Add(col);
            col = new DataColumn("a_fossil_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("a_peat", System.Type.GetType("System.Object"));
            col.Caption = "Peat";
            this.Columns.Add(col);
            col = new DataColumn("a_peat_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("a_biomass", System.Type.GetType("System.Object"));
            col.Caption = "Bio-\n\rmass";
            this.Columns.Add(col);
            col = new DataColumn("a_biomass_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);

            // Emission columns follow the same value/_nk pairing per fuel and gas; biomass gets
            // only CH4 and N2O columns, with no e_biomass_co2.
            col = new DataColumn("e_solid_co2", System.Type.GetType("System.Object"));
            col.Caption = "CO2";
            this.Columns.Add(col);
            col = new DataColumn("e_solid_co2_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_solid_ch4", System.Type.GetType("System.Object"));
            col.Caption = "CH4";
            this.Columns.Add(col);
            col = new DataColumn("e_solid_ch4_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_solid_n2o", System.Type.GetType("System.Object"));
            col.Caption = "N2O";
            this.Columns.Add(col);
            col = new DataColumn("e_solid_n2o_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_liquid_co2", System.Type.GetType("System.Object"));
            col.Caption = "CO2";
            this.Columns.Add(col);
            col = new DataColumn("e_liquid_co2_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_liquid_ch4", System.Type.GetType("System.Object"));
            col.Caption = "CH4";
            this.Columns.Add(col);
            col = new DataColumn("e_liquid_ch4_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_liquid_n2o", System.Type.GetType("System.Object"));
            col.Caption = "N2O";
            this.Columns.Add(col);
            col = new DataColumn("e_liquid_n2o_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_gas_co2", System.Type.GetType("System.Object"));
            col.Caption = "CO2";
            this.Columns.Add(col);
            col = new DataColumn("e_gas_co2_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_gas_ch4", System.Type.GetType("System.Object"));
            col.Caption = "CH4";
            this.Columns.Add(col);
            col = new DataColumn("e_gas_ch4_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_gas_n2o", System.Type.GetType("System.Object"));
            col.Caption = "N2O";
            this.Columns.Add(col);
            col = new DataColumn("e_gas_n2o_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_fossil_co2", System.Type.GetType("System.Object"));
            col.Caption = "CO2";
            this.Columns.Add(col);
            col = new DataColumn("e_fossil_co2_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_fossil_ch4", System.Type.GetType("System.Object"));
            col.Caption = "CH4";
            this.Columns.Add(col);
            col = new DataColumn("e_fossil_ch4_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_fossil_n2o", System.Type.GetType("System.Object"));
            col.Caption = "N2O";
            this.Columns.Add(col);
            col = new DataColumn("e_fossil_n2o_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_peat_co2", System.Type.GetType("System.Object"));
            col.Caption = "CO2";
            this.Columns.Add(col);
            col = new DataColumn("e_peat_co2_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_peat_ch4", System.Type.GetType("System.Object"));
            col.Caption = "CH4";
            this.Columns.Add(col);
            col = new DataColumn("e_peat_ch4_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_peat_n2o", System.Type.GetType("System.Object"));
            col.Caption = "N2O";
            this.Columns.Add(col);
            col = new DataColumn("e_peat_n2o_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_biomass_ch4", System.Type.GetType("System.Object"));
            col.Caption = "CH4";
            this.Columns.Add(col);
            col = new DataColumn("e_biomass_ch4_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("e_biomass_n2o", System.Type.GetType("System.Object"));
            col.Caption = "N2O";
            this.Columns.Add(col);
            col = new DataColumn("e_biomass_n2o_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);

            // The per-gas totals have no _nk companion.
            col = new DataColumn("total_co2", System.Type.GetType("System.Object"));
            col.Caption = "CO2";
            this.Columns.Add(col);
            col = new DataColumn("total_ch4", System.Type.GetType("System.Object"));
            col.Caption = "CH4";
            this.Columns.Add(col);
            col = new DataColumn("total_n2o", System.Type.GetType("System.Object"));
            col.Caption = "N2O";
            this.Columns.Add(col);

            // Only report 1 carries these two information columns; for any other report_id,
            // writing either name into a row throws because the column does not exist.
            if (report_id == 1)
            {
                col = new DataColumn("info_co2_captured", System.Type.GetType("System.Object"));
                col.Caption = "CO2\n\ramount\n\rcaptured";
                this.Columns.Add(col);
                col = new DataColumn("info_co2_biomass", System.Type.GetType("System.Object"));
                col.Caption = "Biomass\n\rCO2\n\remitted";
                this.Columns.Add(col);
            }

            // Bookkeeping columns follow the visible ones: the memo flag and the IPCC code and
            // level copied from each category, a per-row ArrayList of disabled cell keys, and
            // whether the category is an aggregate.
            col = new DataColumn("memo_item", System.Type.GetType("System.String"));
            this.Columns.Add(col);

            col = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            this.Columns.Add(col);

            col = new DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
            this.Columns.Add(col);

            col = new DataColumn("disabled_cells", System.Type.GetType("System.Collections.ArrayList"));
            this.Columns.Add(col);

            col = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            this.Columns.Add(col);
        }

        /// <summary>
        /// Loads the documentation, then builds one row per category assigned to this report in
        /// ipcc_ord order, filling each row from the database and the 1A worksheet. AcceptChanges
        /// then marks every row unchanged, so later edits show up as modifications.
        /// </summary>
        public void FillData()
        {
            // The command starts with empty text and is given new text for each query on the
            // shared DatabaseManager connection.
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader dr = null;
            string sql;

            ArrayList cats = new ArrayList();

            try
            {
                // Documentation
                sql = "SELECT documentation FROM ebt_documentation WHERE ";
                sql += "report_id = " + report_id.ToString() + " AND ";
                sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                cmd.CommandText = sql;

                // ExecuteScalar returns null when no documentation row exists and DBNull when the
                // column is empty; both reset documentation to an empty string, so text from a
                // previous inventory never survives the load.
                object obj = cmd.ExecuteScalar();
                if (obj != null && obj != DBNull.Value)
                {
                    documentation = (string)obj;
                }
                else
                {
                    documentation = "";
                }

                // All categories are read and the reader is closed before any row is built,
                // because each row runs its own query on the same command and connection.
                sql = "SELECT a.ipcc_code, b.memo_item, b.legend ";
                sql += "FROM prilanix a, ebt_ipcc_ass b WHERE ";
                sql += "a.ipcc_code = b.ipcc_code AND ";
                sql += "b.report_id = " + report_id.ToString() + " ";
                sql += "ORDER BY a.ipcc_ord";
                cmd.CommandText = sql;
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Legend is overwritten only when the column holds a value, so a null legend
                    // leaves whatever the category object already carried.
                    IpccCategory cat = Managers.MngIpccCategory.GetItem((string)dr["ipcc_code"]);
                    cat.MemoItem = (string)dr["memo_item"];
                    if (dr["legend"] != DBNull.Value) cat.Legend = (string)dr["legend"];
                    cats.Add(cat);
                }
                dr.Close();

                // Existing rows are dropped, so repeated calls rebuild the table rather than
                // append to it.
                this.Rows.Clear();
                DataRow row;
                foreach (IpccCategory cat in cats)
                {
                    row = NewRow();
                    // Report 1 pads category names with 2 and every other report with 3; the
                    // second argument is true in both cases.
                    if (report_id == 1)
                    {
                        row["category"] = cat.GetFullNameWithPadding(2, true);
                    }
                    else
                    {
                        row["category"] = cat.GetFullNameWithPadding(3, true);
                    }
                    row["memo_item"] = cat.MemoItem;
                    row["ipcc_code"] = cat.IpccCode;
                    row["ipcc_level"] = cat.IpccLevel;
                    // aggregated is the inverse of IsFinal, so a category that is not final is
                    // marked true.
                    row["aggregated"] = !cat.IsFinal;

                    // Memo-item rows start with every activity, emission and total value set to
                    // DBNull; the disabled-cell lookup and the worksheet fill below still run for
                    // them.
                    if (cat.IsMemoItem)
                    {
                        row["a_solid"] = DBNull.Value;
                        row["a_liquid"] = DBNull.Value;
                        row["a_gas"] = DBNull.Value;
                        row["a_fossil"] = DBNull.Value;
                        row["a_peat"] = DBNull.Value;
                        row["a_biomass"] = DBNull.Value;

                        row["e_solid_co2"] = DBNull.Value;
                        row["e_solid_ch4"] = DBNull.Value;
                        row["e_solid_n2o"] = DBNull.Value;
                        row["e_liquid_co2"] = DBNull.Value;
                        row["e_liquid_ch4"] = DBNull.Value;
                        row["e_liquid_n2o"] = DBNull.Value;
                        row["e_gas_co2"] = DBNull.Value;
                        row["e_gas_ch4"] = DBNull.Value;
                        row["e_gas_n2o"] = DBNull.Value;
                        row["e_gas_co2"] = DBNull.Value;
                        row["e_fossil_co2"] = DBNull.Value;
                        row["e_fossil_ch4"] = DBNull.Value;
                        row["e_fossil_n2o"] = DBNull.Value;
                        row["e_peat_co2"] = DBNull.Value;
                        row["e_peat_ch4"] = DBNull.Value;
                        row["e_peat_n2o"] = DBNull.Value;
                        row["e_biomass_ch4"] = DBNull.Value;
                        row["e_biomass_n2o"] = DBNull.Value;

                        row["total_co2"] = DBNull.Value;
                        row["total_ch4"] = DBNull.Value;
                        row["total_n2o"] = DBNull.Value;
                    }

                    // report_id is written into the SQL text, while the IPCC code goes through the
                    // ? placeholder; OleDb binds placeholders by position, so the parameter name
                    // is only a label.
                    sql = "SELECT cell_key FROM ebt_cells WHERE ";
                    sql += "report_id = " + report_id.ToString() + " AND ";
                    sql += "ipcc_code = ? AND ";
                    sql += "disabled = 'Y'";
                    cmd.CommandText = sql;
                    // Parameters are cleared because the command is reused for each category;
                    // otherwise the second pass would carry two parameters for one placeholder.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@ipcc_code", cat.IpccCode);
                    dr = cmd.ExecuteReader();

                    ArrayList disabled_cells = new ArrayList();
                    while (dr.Read())
                    {
                        // Keys are trimmed before they are stored, so a database value with
                        // trailing spaces such as 'a_gas  ' is kept as 'a_gas'.
                        disabled_cells.Add(((string)dr["cell_key"]).Trim());
                    }
                    dr.Close();

                    row["disabled_cells"] = disabled_cells;

                    // A worksheet is created by name for every category. When the result is not a
                    // ws1A, the row keeps only the fields set above. The trailing true differs
                    // from FillMemoItems, which passes false.
                    ws1A Wks = WSManager.CreateWSByName("worksheet_1A") as ws1A;
                    if (Wks != null)
                    {
                        Wks.FillEnergyBackgroundTable1Row(ShrItems.CurrentInventory, cat, row, true);
                    }

                    Rows.Add(row);
                }
                this.AcceptChanges();
            }
            catch (Exception ex)
            {
                // On failure an open reader is closed so the connection is not left busy, and the
                // exception goes to the caller; rows added before the failure stay in the table
                // uncommitted.
                if (dr != null && !dr.IsClosed) dr.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Builds a memo-only variant of the table: Bunkers comes first, then the categories
        /// flagged memo_item = 'Y' for this report. Unlike FillData, it does not reload the
        /// documentation or query disabled cells, so disabled_cells stays DBNull in these rows.
        /// </summary>
        public void FillMemoItems()
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader dr = null;
            string sql;

            ArrayList cats = new ArrayList();
            // Bunkers is added before the query runs, so it leads the list regardless of ipcc_ord;
            // if the query also returns its code, it gets a second row.
            cats.Add(IpccCategory.Bunkers);

            try
            {
                sql = "SELECT a.ipcc_code, b.memo_item, b.legend ";
                sql += "FROM prilanix a, ebt_ipcc_ass b WHERE ";
                sql += "a.ipcc_code = b.ipcc_code AND ";
                sql += "b.report_id = " + report_id.ToString() + " AND ";
                sql += "b.memo_item = 'Y' ";
                sql += "ORDER BY a.ipcc_ord";
                cmd.CommandText = sql;
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    IpccCategory cat = Managers.MngIpccCategory.GetItem((string)dr["ipcc_code"]);
                    cat.MemoItem = (string)dr["memo_item"];
                    if (dr["legend"] != DBNull.Value) cat.Legend = (string)dr["legend"];
                    cats.Add(cat);
                }
                dr.Close();

                this.Rows.Clear();
                DataRow row;
                foreach (IpccCategory cat in cats)
                {
                    row = NewRow();
                    // Memo rows use padding 4 for every report.
                    row["category"] = cat.GetFullNameWithPadding(4, true);
                    row["memo_item"] = cat.MemoItem;
                    row["ipcc_code"] = cat.IpccCode;
                    row["ipcc_level"] = cat.IpccLevel;
                    row["aggregated"] = !cat.IsFinal;

                    ws1A Wks = WSManager.CreateWSByName("worksheet_1A") as ws1A;
                    if (Wks != null)
                    {
                        Wks.FillEnergyBackgroundTable1Row(ShrItems.CurrentInventory, cat, row, false);
                    }

                    Rows.Add(row);
                }
                this.AcceptChanges();
            }
            catch (Exception ex)
            {
                if (dr != null && !dr.IsClosed) dr.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Saves documentation by update, then insert: the UPDATE runs first, and when it reports
        /// zero affected rows an INSERT creates the record for this report and inventory.
        /// </summary>
        public void SaveDocumentation()
        {
            string sql;
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                sql = "UPDATE ebt_documentation ";
                sql += "SET documentation = ? ";
                sql += "WHERE ";
                sql += "report_id = " + report_id.ToString() + " AND ";
                sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                cmd.CommandText = sql;
                // The parameter added here stays on the command, so the single ? in the INSERT
                // below binds the same documentation value without being added again.
                cmd.Parameters.AddWithValue("@documentation", documentation);

                if (cmd.ExecuteNonQuery() == 0)
                {
                    sql = "INSERT INTO ebt_documentation (report_id, inventory_id, documentation) VALUES (";
                    sql += report_id.ToString() + ", " + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                    sql += "?)";
                    cmd.CommandText = sql;

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }

    /// <summary>
    /// Provides data storage per report for table report_no. of Energy Background Table
    /// </summary>
    internal class EnergyBackgroundTable2 : System.Data.DataTable
    {
        /// <summary>
        /// Same shared-state source as the first table; CurrentInventory is read at each query.
        /// </summary>
        SharedItems ShrItems { get; set; }

        /// <summary>
        /// Documentation loaded by FillData and written by SaveDocumentation; its setter swaps
        /// straight quotes for backticks.
        /// </summary>
        private string documentation;
        /// <summary>
        /// Report number that keys every query. The default constructor sets it to -1 until
        /// ReportId is set. Unlike the first table, it does not change the column set.
        /// </summary>
        private short report_id;

        #region Constructors

        public EnergyBackgroundTable2()
        {
            ShrItems = SharedItems.Instance;
            report_id = -1;
            documentation = "";
        }

        public EnergyBackgroundTable2(short report_id)
        {
            ShrItems = SharedItems.Instance;
            this.report_id = report_id;
            documentation = "";
        }

        #endregion

        #region Properties

        public short ReportId
        {
            get
            {
                return report_id;
            }
            set
            {
                report_id = value;
            }
        }

        public string Documentation
        {
            get
            {
                return documentation;
            }
            set
            {
                documentation = value.Replace("'", "`");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the schema by clearing rows, then columns. The layout is an activity block
        /// (description, unit, value), one emission value per gas, a captured-CO2 information
        /// value, bookkeeping columns, and one notation-key string per value group that defaults to
        /// empty.
        /// </summary>
        public void Initialize()
        {
            Clear();

            this.Columns.Clear();

            DataColumn col = null;
            col = new DataColumn("category", System.Type.GetType("System.String"));
            col.Caption = "";
            this.Columns.Add(col);

            //Activity Data
            col = new DataColumn("activity_description", System.Type.GetType("System.String"));
            col.Caption = "Description";
            this.Columns.Add(col);
            col = new DataColumn("activity_unit", System.Type.GetType("System.String"));
            col.Caption = "Unit (1)";
            this.Columns.Add(col);
            // Value and emission columns are Object so they can hold either a number or DBNull.
            col = new DataColumn("activity_value", System.Type.GetType("System.Object"));
            col.Caption = "Value";
            this.Columns.Add(col);

            //Emissions ( gas is nullable!!! )
            col = new DataColumn("em_co2", System.Type.GetType("System.Object"));
            col.Caption = "CO2";
            this.Columns.Add(col);
            col = new DataColumn("em_ch4", System.Type.GetType("System.Object"));
            col.Caption = "CH4";
            this.Columns.Add(col);
            col = new DataColumn("em_n2o", System.Type.GetType("System.Object"));
            col.Caption = "N2O";
            this.Columns.Add(col);

            //Information item
            col = new DataColumn("info_co2_captured", System.Type.GetType("System.Object"));
            col.Caption = "CO2";
            this.Columns.Add(col);

            col = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            this.Columns.Add(col);

            col = new DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
            this.Columns.Add(col);

            col = new DataColumn("a_notation_key", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("co2_notation_key", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("ch4_notation_key", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
            col = new DataColumn("n2o_notation_key", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            this.Columns.Add(col);
        }

        /// <summary>
        /// Loads the documentation, then builds one row per category assigned to this report in
        /// ipcc_ord order. Activity data come from the category's activity worksheet, and emissions
        /// come from every worksheet linked to the category's aggregation list.
        /// </summary>
        public void FillData()
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader dr = null;
            string sql;

            ArrayList cats = new ArrayList();
            ArrayList ws_list = new ArrayList();

            try
            {
                // Documentation
                sql = "SELECT documentation FROM ebt_documentation WHERE ";
                sql += "report_id = " + report_id.ToString() + " AND ";
                sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                cmd.CommandText = sql;

                object obj = cmd.ExecuteScalar();
                if (obj != null && obj != DBNull.Value)
                {
                    documentation = (string)obj;
                }
                else
                {
                    documentation = "";
                }

                // Besides the memo flag and legend, this query returns the activity description,
                // unit, conversion factor and source table name. Each is copied onto the category
                // only when non-null, so a null column leaves the category's existing value.
                sql = "SELECT a.ipcc_code, b.memo_item, b.legend, ";
                sql += "b.activity_description, b.activity_unit, b.activity_conversion, b.activity_table ";
                sql += "FROM prilanix a, ebt_ipcc_ass b WHERE ";
                sql += "a.ipcc_code = b.ipcc_code AND ";
                sql += "b.report_id = " + report_id.ToString() + " ";
                sql += "ORDER BY a.ipcc_ord";
                cmd.CommandText = sql;
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    IpccCategory cat = Managers.MngIpccCategory.GetItem((string)dr["ipcc_code"]);
                    cat.MemoItem = (string)dr["memo_item"];
                    if (dr["legend"] != DBNull.Value) cat.Legend = (string)dr["legend"];
                    if (dr["activity_description"] != DBNull.Value) cat.ActivityDescription = (string)dr["activity_description"];
                    if (dr["activity_unit"] != DBNull.Value) cat.ActivityUnit = (string)dr["activity_unit"];
                    // activity_conversion is unboxed directly to double, so the column must come
                    // back as a double; a single or decimal value throws InvalidCastException
                    // here.
                    if (dr["activity_conversion"] != DBNull.Value) cat.ActivityConversion = (double)dr["activity_conversion"];
                    if (dr["activity_table"] != DBNull.Value) cat.ActivityTable = (string)dr["activity_table"];
                    cats.Add(cat);
                }
                dr.Close();

                this.Rows.Clear();
                foreach (IpccCategory cat in cats)
                {
                    DataRow row = NewRow();
                    // Rows in this table always use padding 3.
                    row["category"] = cat.GetFullNameWithPadding(3, true);
                    row["activity_description"] = cat.ActivityDescription;
                    row["activity_unit"] = cat.ActivityUnit;

                    row["aggregated"] = !cat.IsFinal;
                    row["ipcc_level"] = cat.IpccLevel;

                    //activity data
                    if (cat.ActivityTable != "" && cat.Worksheets.Contains(cat.ActivityTable))
                    {
                        // Activity data are read only when the category names an activity table
                        // that is also among its own worksheets; a worksheet that does not
                        // implement IEnergyBackgroundTable2DataProvider leaves the activity value
                        // unset.
                        IEnergyBackgroundTable2DataProvider wks = WSManager.CreateWSByName(cat.ActivityTable) as IEnergyBackgroundTable2DataProvider;
                        if (wks != null)
                        {
                            wks.FillEnergyBackgroundTable2RowActivityData(ShrItems.CurrentInventory, cat, row);
                        }
                    }

                    //emissions
                    sql = "SELECT a.ipcc_code_agg, b.worksheet ";
                    // Collects the worksheets for every code in the category's aggregation list.
                    // The tier filter keeps links with tier_id 0, which match any tier, and links
                    // whose tier equals the tier recorded for that code in prilanix.
                    sql += "FROM ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
                    sql += "b.ipcc_code = a.ipcc_code_agg AND ";
                    sql += "c.ipcc_code = b.ipcc_code AND ";
                    sql += "a.ipcc_code = ? AND ";
                    sql += "(b.tier_id = 0 OR c.tier_id = b.tier_id)";
                    cmd.CommandText = sql;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@ipcc_code", cat.IpccCode);

                    dr = cmd.ExecuteReader();
                    // ws_list is shared across categories and cleared here, so each category sees
                    // only its own worksheets. The Contains check removes duplicates: two
                    // aggregated codes that map to the same worksheet yield one entry.
                    ws_list.Clear();
                    while (dr.Read())
                    {
                        if (!ws_list.Contains(dr["worksheet"]))
                        {
                            ws_list.Add(dr["worksheet"]);
                        }
                    }
                    dr.Close();

                    // Each worksheet writes its emissions into the same row in list order, so a
                    // later worksheet can overwrite a value set by an earlier one.
                    foreach (string ws_name in ws_list)
                    {
                        IEnergyBackgroundTable2DataProvider wks = WSManager.CreateWSByName(ws_name) as IEnergyBackgroundTable2DataProvider;
                        if (wks != null)
                        {
                            wks.FillEnergyBackgroundTable2RowEmissions(ShrItems.CurrentInventory, cat, row);
                        }

                        // set N2O null for final ipcc-cats and emission-gases (like CO2) that do not contain N2O
                        if (cat.IsFinal)
                        {
                            // For final categories, the N2O cell is cleared after each worksheet
                            // whose gases for this code and worksheet exclude N2O. Example:
                            // worksheet A has N2O and worksheet B does not; in order A then B,
                            // em_n2o ends as DBNull although A wrote a value.
                            List<Gas> gases = new List<Gas>(Managers.MngGas.GetItems("IpccCodeWS", new IpccWsIndex(cat.IpccCode, ws_name)));
                            if (!gases.Contains(Managers.MngGas.GetItem(GasId.N2O)))
                                row["em_n2o"] = DBNull.Value;
                        }
                    }

                    Rows.Add(row);
                }
                this.AcceptChanges();
            }
            catch (Exception ex)
            {
                // A reader left open by a failed query is closed before the exception is rethrown;
                // rows added so far remain uncommitted.
                if (dr != null && !dr.IsClosed) dr.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Same update-then-insert as the first table; the parameter bound for the UPDATE also
        /// fills the INSERT's placeholder.
        /// </summary>
        public void SaveDocumentation()
        {
            string sql;
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                sql = "UPDATE ebt_documentation ";
                sql += "SET documentation = ? ";
                sql += "WHERE ";
                sql += "report_id = " + report_id.ToString() + " AND ";
                sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@documentation", documentation);

                if (cmd.ExecuteNonQuery() == 0)
                {
                    sql = "INSERT INTO ebt_documentation (report_id, inventory_id, documentation) VALUES (";
                    sql += report_id.ToString() + ", " + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                    sql += "?)";
                    cmd.CommandText = sql;

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
