/*
 * Loads and stores per-category precursor emissions (em_nox, em_co, em_nmvoc, em_so2) of one
 * inventory in the precursors table. Database rows are matched to DataTable rows by ipcc_code.
 * Each table row carries a boolean em_*_locked flag per pollutant, and both public methods read
 * it. The command factory and executor come from DatabaseManager.Instance when the object is
 * built, and each query is assembled as SQL text. SavePrecursors tries an UPDATE first and falls
 * back to an INSERT when the executor returns zero.
 */
using System;
using System.Data.Common;
using System.Data;

namespace PRILANIX {
    public class PrecursorDbManager {
        ICommandFactory CmdFactory {
            get;
            set;
        }

        CommandExecutor CmdExecutor {
            get;
            set;
        }

        public PrecursorDbManager() {
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }

        /// <summary>
        /// Copies stored values into the table's rows. Records whose ipcc_code has no table row are
        /// skipped, and table rows with no record keep their values. Each lock cell must hold a
        /// bool, since casting DBNull to bool throws.
        /// </summary>
        public void FillPrecursors(DataTable table, int inventory_id) {
            string sql = string.Empty;
            sql = string.Format(@"SELECT p.ipcc_code, p.em_nox, p.em_co, p.em_nmvoc, p.em_so2 
                                      FROM precursors p
                                      WHERE p.inventory_id = {0}", inventory_id);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = sql;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data) {
                DataRow row = findRow(table, (string)data["ipcc_code"]);
                if (row != null) {
                    // A locked cell keeps its current value. For example, with only em_co_locked
                    // true, the other three columns are overwritten and em_co stays as it was.
                    if (!(bool)row["em_nox_locked"]) {
                        row["em_nox"] = data["em_nox"];
                    }
                    if (!(bool)row["em_co_locked"]) {
                        row["em_co"] = data["em_co"];
                    }
                    if (!(bool)row["em_nmvoc_locked"]) {
                        row["em_nmvoc"] = data["em_nmvoc"];
                    }
                    if (!(bool)row["em_so2_locked"]) {
                        row["em_so2"] = data["em_so2"];
                    }
                }
            });
        }

        public void SavePrecursors(DataRow row, int inventory_id) {
            string sql = string.Empty;
            // For the INSERT only, a locked pollutant is written as SQL NULL instead of its value.
            string em_nox_sql = ((bool)row["em_nox_locked"]) ? "NULL" : Utilities.ToCultureInvariantString(row["em_nox"]);
            string em_co_sql = ((bool)row["em_co_locked"]) ? "NULL" : Utilities.ToCultureInvariantString(row["em_co"]);
            string em_nmvoc_sql = ((bool)row["em_nmvoc_locked"]) ? "NULL" : Utilities.ToCultureInvariantString(row["em_nmvoc"]);
            string em_so2_sql = ((bool)row["em_so2_locked"]) ? "NULL" : Utilities.ToCultureInvariantString(row["em_so2"]);
            // Single quotes are doubled so the code fits inside a quoted SQL literal, e.g. A'B
            // becomes A''B.
            string ipcc_code_sql = Convert.ToString(row["ipcc_code"]).Replace("'", "''");


            // The UPDATE sets all four columns from the row's values; the lock flags only shape
            // the INSERT below.
            sql = "UPDATE precursors SET ";
            sql += "em_nox = " + Utilities.ToCultureInvariantString(row["em_nox"]) + ", ";
            sql += "em_co = " + Utilities.ToCultureInvariantString(row["em_co"]) + ", ";
            sql += "em_nmvoc = " + Utilities.ToCultureInvariantString(row["em_nmvoc"]) + ", ";
            sql += "em_so2 = " + Utilities.ToCultureInvariantString(row["em_so2"]) + " ";
            sql += "WHERE inventory_id = " + inventory_id + " ";
            sql += "AND ipcc_code = '" + ipcc_code_sql + "'";

            DbCommand cmdInsert = CmdFactory.getDbCommand();
            cmdInsert.CommandText = sql;
            // A zero from executeNonQuery is taken to mean no row exists for this inventory and
            // code, and the same command object is reused for the INSERT.
            if (CmdExecutor.executeNonQuery(cmdInsert) == 0) {
                sql = "INSERT INTO precursors (inventory_id, ipcc_code, em_nox, em_co, em_nmvoc, em_so2) VALUES ( ";
                sql += inventory_id + ", '" + ipcc_code_sql + "', ";
                sql += em_nox_sql + ", " + em_co_sql + ", " + em_nmvoc_sql + ", " + em_so2_sql + ")";

                cmdInsert.CommandText = sql;
                CmdExecutor.executeNonQuery(cmdInsert);
            }
        }

        /// <summary>
        /// Scans the rows in order and returns the first whose ipcc_code equals the code exactly,
        /// or null when none does.
        /// </summary>
        private DataRow findRow(DataTable table, string searchedIppcCode) {
            foreach (DataRow row in table.Rows) {
                if ((string)row["ipcc_code"] == searchedIppcCode) {
                    return row;
                }
            }
            return null;
        }
    }
}
