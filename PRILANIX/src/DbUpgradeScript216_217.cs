using System.Data.Common;

namespace PRILANIX 
{
	/// <summary>
	/// Represents a database upgrade script that upgrades a database from version 2.16 to 2.17.
	/// </summary>
	public class DbUpgradeScript216_217 : ADbUpgradeScript
	{
		/// <summary>
		/// Each script step receives the shared command and the listener through the base class.
		/// The constructor does no work of its own.
		/// </summary>
		public DbUpgradeScript216_217(DbCommand command, IDbUpgradeListener listener) : base(command, listener)
		{ 
		}

		/// <summary>
		/// Executes the upgrade script.
		/// </summary>
		protected override void execute()
		{
			// The statements run in order on one command. The version row is written last, so it
			// changes only after every earlier statement in this method has executed.
			string sqlScript = string.Empty;

			// 2B4
            sqlScript = "UPDATE default_ef_2B4 SET [value]=100 WHERE ef_id=3";
            // Each DbExecuteNonQuery call counts as one operation. OperationCount must equal the
            // number of these calls.
            DbExecuteNonQuery(sqlScript);

            sqlScript = "UPDATE default_ef_2B4 SET [value]=20 WHERE ef_id=4";
            DbExecuteNonQuery(sqlScript);

            // This changes only the displayed label of legend row 3. Stored data keyed by that row
            // is not changed.
            sqlScript = "UPDATE row_legend SET description='Gas-Insulated Transformers' WHERE ID=3";
            DbExecuteNonQuery(sqlScript);

            // 2G2
            sqlScript = "ALTER TABLE worksheet_2G2c3 ADD COLUMN prev_activity DOUBLE NULL";
            // The new column is NULL-able, so existing worksheet rows stay valid with no value.
            DbExecuteNonQuery(sqlScript);

            // 2G3
            sqlScript = "ALTER TABLE worksheet_2G3 ADD COLUMN prev_quantity DOUBLE NULL";
            // This is NULL-able for the same reason: existing 2G3 rows keep a NULL previous
            // quantity.
            DbExecuteNonQuery(sqlScript);
			
			// update the database to the final version
            sqlScript = "UPDATE db_properties SET db_version = '2.17'";
            // The version string must match the target of this step, 2.16 -> 2.17, or the same
            // step would be chosen again on the next run.
            DbExecuteNonQuery(sqlScript);
		}

		public override string Description
		{
			// Text 1732 is the shared translated label. Only the version pair differs between
			// steps.
			get { return string.Format("{0} (2.16 -> 2.17)", Program.Translator.getTextByID(1732)); }
		}

		/// <summary>
		/// Returns the total number of update operation involved by this script.
		/// </summary>
		public override int OperationCount
		{
			// This is six, one per DbExecuteNonQuery call in execute(), including the version
			// update.
			get { return 6; }
		}
	}
}
