/*
 * Holds the GWP values of one GWP type, one row per gas, so a grid can edit them, and writes those
 * edits back. The constructor takes the shared singletons and defines the columns. FillData loads
 * the rows for a type id and accepts them. Edits then mark rows Modified, and SaveChanges sends
 * one UPDATE for each Modified row. SetDefaultGwp stores a type id in db_properties and copies it
 * into the shared GwpType.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
namespace PRILANIX
{
    /// <summary>
    /// A custom DataTable for binding GWP data to DataGridView controls
    /// </summary>
    internal class GwpDataTable : DataTable
    {

        public GwpDataTable()
        {
            // The singletons are captured once here, and FillData, SaveChanges and SetDefaultGwp
            // all work through these references.
            ShrItems = SharedItems.Instance;
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;

            Clear();
            Columns.Clear();

            DataColumn dc = null;

            dc = new DataColumn("gas_group_id", System.Type.GetType("System.Int16"));
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            dc = new DataColumn("gas_id", System.Type.GetType("System.Int32"));
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            // The column stores the Gas object itself, not its text. The type is resolved by name,
            // which Type.GetType finds in the calling assembly.
            dc = new DataColumn("gas", System.Type.GetType("PRILANIX.Gas"));
            dc.ReadOnly = true;
            dc.Caption = "Gas";
            this.Columns.Add(dc);

            // gwp_value is the one column not marked read-only. It accepts DBNull, which
            // SaveChanges writes back as SQL NULL.
            dc = new DataColumn("gwp_value", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            dc.Caption = "CO2 Equivalent";
            this.Columns.Add(dc);
        }

        private SharedItems ShrItems { get; set; }

        private ICommandFactory CmdFactory { get; set; }

        private CommandExecutor CmdExecutor { get; set; }
        /// <summary>
        /// Fills the table with GWP data
        /// </summary>
        public GwpDataTable FillData(int gwp_type_id)
        {
            DbCommand CurrentCmd = CmdFactory.getDbCommand();
            try
            {
                // Rows are cleared first, so loading another type id replaces the table's contents
                // instead of adding to them.
                Clear();

                string sql;

                sql = "SELECT b.gas_group_id, a.gas_id, a.gwp_value ";
                sql += "FROM gwp_value a, gas b WHERE ";
                sql += "a.gas_id = b.gas_id AND ";
                sql += "a.gwp_type_id = " + gwp_type_id.ToString();

                CurrentCmd.CommandText = sql;
                CmdExecutor.executeReader(CurrentCmd, //command to execute in one step
                rd => {//perform this to the reader (method to execute)
                    DataRow dr = this.NewRow();

                    dr["gas_group_id"] = rd["gas_group_id"];
                    dr["gas_id"] = rd["gas_id"];
                    dr["gwp_value"] = rd["gwp_value"];
                    // The (Int16) unboxing only works if the provider returns gas_id as a 16-bit
                    // integer. Any other boxed type throws InvalidCastException.
                    dr["gas"] = Managers.MngGas.GetItem((Int16)rd["gas_id"]);
                    this.Rows.Add(dr);
                });

                // Accepting here marks every loaded row Unchanged, so SaveChanges later sees only
                // the rows the user edits.
                this.AcceptChanges();
                return this;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Saves changes
        /// </summary>
        public void SaveChanges(int gwp_type_id)
        {
            DbCommand CurrentCmd = CmdFactory.getDbCommand();
            try
            {
                string sql;

                foreach (DataRow dr in Rows)
                {

                    // Added and Deleted rows are skipped; only Modified rows produce an UPDATE.
                    if (dr.RowState == DataRowState.Modified)
                    {
                        sql = "UPDATE gwp_value SET ";
                        sql += "gas_id = " + ((Gas)dr["gas"]).Id.ToString() + ", ";

                        if (dr["gwp_value"] == System.DBNull.Value)
                        {
                            sql += "gwp_value = NULL ";
                        }
                        else
                        {
                            sql += "gwp_value = " + Utilities.ToCultureInvariantString(dr["gwp_value"]) + " ";
                        }

                        // For a type id of 3 and a row whose gas_id is 7, the statement ends
                        // "WHERE gwp_type_id = 3 AND gas_id = 7".
                        sql += "WHERE ";
                        sql += "gwp_type_id = " + gwp_type_id.ToString() + " AND ";
                        sql += "gas_id = " + dr["gas_id"].ToString();

                        CurrentCmd.CommandText = sql;
                        CmdExecutor.executeNonQuery(CurrentCmd);
                    }
                }

                // AcceptChanges runs only after every UPDATE has succeeded. If one throws, all
                // rows stay Modified, and the next call sends the earlier rows again.
                this.AcceptChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets the default GWP table for the entire application
        /// </summary>
        public void SetDefaultGwp(GwpType gwpType)
        {
            DbCommand CurrentCmd = CmdFactory.getDbCommand();

            try
            {
                string sql;

                // The UPDATE has no WHERE clause, so every row of db_properties gets the new type
                // id.
                sql = "UPDATE db_properties SET ";
                sql += "gwp_type_id = " + gwpType.GwpTypeId.ToString();
                
                CurrentCmd.CommandText = sql;
                CmdExecutor.executeNonQuery(CurrentCmd);

                // The name is set before the id because the GwpTypeId setter reloads the values
                // and raises GwpTypeChanged. Handlers of that event therefore already see the new
                // name.
                ShrItems.GwpType.GwpTypeName = gwpType.GwpTypeName;
                ShrItems.GwpType.GwpTypeId = gwpType.GwpTypeId;

            }

            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
