/*
 * Upgrades the database from 2.51 to 2.52. It links gases 38 and 40, each with emission unit 12,
 * to codes 2.E.1 through 2.E.3 on the listed 2E worksheets, then writes the version stamp.
 */
using System.Data.Common;

namespace PRILANIX
{
    public class DbUpgradeScript251_252 : ADbUpgradeScript
    {
        #region Construtores

        public DbUpgradeScript251_252(DbCommand command, IDbUpgradeListener listener)
            : base(command, listener)
        {
        }

        #endregion //Construtores

        #region MÈtodos Protegidos

        protected override void execute()
        {
            string sSQL = string.Empty;

            sSQL = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            // DISTINCT yields one row per code and worksheet pair rather than one per existing
            // gas. For example, if 2.E.1 on worksheet_2E_t2a already has two gas rows, only one
            // row for gas 38 is added.
            sSQL += "SELECT DISTINCT ipcc_code, worksheet, 38, 12 FROM ipcc_gas_ass WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3') AND ";
            sSQL += "worksheet IN ('worksheet_2E_manager', 'worksheet_2E_t2a', 'worksheet_2E_t2a_bpg', 'worksheet_2E_t2b', 'worksheet_2E_t2b_bpg')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            // This select also sees the gas 38 rows just inserted, but DISTINCT collapses them
            // into the same pairs, so gas 40 still gets one row per pair.
            sSQL += "SELECT DISTINCT ipcc_code, worksheet, 40, 12 FROM ipcc_gas_ass WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3') AND ";
            sSQL += "worksheet IN ('worksheet_2E_manager', 'worksheet_2E_t2a', 'worksheet_2E_t2a_bpg', 'worksheet_2E_t2b', 'worksheet_2E_t2b_bpg')";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE db_properties SET db_version = '2.52'";
            DbExecuteNonQuery(sSQL);
        }

        public override string Description
        {
            get { return string.Format("{0} (2.51 -> 2.52)", Program.Translator.getTextByID(1732)); }
        }

        public override int OperationCount
        {
            get { return 3; }
        }

        #endregion //MÈtodos Protegidos
    }
}
