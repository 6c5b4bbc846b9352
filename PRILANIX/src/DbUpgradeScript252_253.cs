/*
 * Upgrades the database from 2.52 to 2.53. It overwrites three default values chosen by ID, one in
 * default_4C_factor and two in default_ef_4B, and then sets the version stamp.
 */
using System.Data.Common;

namespace PRILANIX
{
    public class DbUpgradeScript252_253 : ADbUpgradeScript
    {
        #region Construtores

        public DbUpgradeScript252_253(DbCommand command, IDbUpgradeListener listener)
            : base(command, listener)
        {
        }

        #endregion //Construtores

        #region MÈtodos Protegidos

        protected override void execute()
        {
            string sSQL = string.Empty;

            // Each update touches only the row with that ID. If no row has it, the statement
            // changes nothing but still counts as one step of progress.
            sSQL = "UPDATE default_4C_factor SET [value]=0.2 WHERE ID=11";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE default_ef_4B SET [value]=0.8 WHERE ID=4";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE default_ef_4B SET [value]=0.24 WHERE ID=6";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE db_properties SET db_version = '2.53'";
            DbExecuteNonQuery(sSQL);
        }

        public override string Description
        {
            get { return string.Format("{0} (2.52 -> 2.53)", Program.Translator.getTextByID(1732)); }
        }

        public override int OperationCount
        {
            get { return 4; }
        }

        #endregion //MÈtodos Protegidos
    }
}
