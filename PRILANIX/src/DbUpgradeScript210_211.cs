/*
 * Upgrades the database from 2.10 to 2.11 with two statements. First, cl_mms_nitrogen_loss rows
 * under mms_id 8 are moved to mms_id 6; then the version stamp is set to 2.11.
 */
using System.Data.Common;

namespace PRILANIX
{
    public class DbUpgradeScript210_211 : ADbUpgradeScript
    {
        #region Construtores

        public DbUpgradeScript210_211(DbCommand command, IDbUpgradeListener listener)
            : base(command, listener)
        {
        }

        #endregion //Construtores

        #region MÈtodos Protegidos

        protected override void execute()
        {
            string sSQL = string.Empty;

            // Rows already under mms_id 6 are untouched, and afterwards no row keeps mms_id 8.
            sSQL = "UPDATE cl_mms_nitrogen_loss SET mms_id=6 WHERE mms_id=8";
            DbExecuteNonQuery(sSQL);
            
            sSQL = "UPDATE db_properties SET db_version = '2.11'";
            DbExecuteNonQuery(sSQL);
        }

        public override string Description
        {
            get { return string.Format("{0} (2.10 -> 2.11)", Program.Translator.getTextByID(1732)); }
        }

        public override int OperationCount
        {
            get { return 2; }
        }

        #endregion //MÈtodos Protegidos
    }
}
