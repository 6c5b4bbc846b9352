using System.Data.OleDb;
using System.Data.Common;

namespace PRILANIX
{
    // Create command through Ole DB provider
    public class OleDbCommandFactory : ICommandFactory
    {
        #region ICommandFactory Members

        // return a command
        public DbCommand  getDbCommand()
        {
            // Each command uses the shared connection, which must already be open or
            // CommandExecutor does nothing, and joins the transaction pending on it, if any.
            DbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            cmd.Transaction = DatabaseManager.Instance.Transaction;
            return cmd;
        }

        #endregion
    }
}
