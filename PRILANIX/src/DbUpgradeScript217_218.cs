/*
 * Upgrades the database from version 2.17 to 2.18 by running a fixed sequence of UPDATE statements
 * through the base class's DbExecuteNonQuery. The last statement stamps the new version into
 * db_properties.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;

namespace PRILANIX
{
    public class DbUpgradeScript217_218 : ADbUpgradeScript
    {

        public DbUpgradeScript217_218(DbCommand command, IDbUpgradeListener listener)
            : base(command, listener)
        {

        }

        protected override void execute()
        {
            string sql = string.Empty;
            sql = "UPDATE default_4C_factor SET [value]=0.2 WHERE ID=11";
            DbExecuteNonQuery(sql);
            sql = "UPDATE default_ef_4B SET [value]=0.8 WHERE ID=4";
            DbExecuteNonQuery(sql);
            sql = "UPDATE default_ef_4B SET [value]=0.24 WHERE ID=6";
            DbExecuteNonQuery(sql);
            // The version stamp is placed after the three value changes in the sequence, and it
            // has no WHERE clause, so it applies to every row of db_properties.
            sql = "UPDATE db_properties SET db_version = '2.18'";
            DbExecuteNonQuery(sql);

        }

        public override string Description
        {
            // Joins translated text 1732 with the version range, e.g. "<text> (2.17 -> 2.18)".
            get  { return String.Format("{0} (2.17 -> 2.18)", Program.Translator.getTextByID(1732));  }
        }

        public override int OperationCount
        {
            // Matches the four DbExecuteNonQuery calls in execute; keep it in step if statements
            // are added or removed.
            get { return 4; }
        }


    }
}
