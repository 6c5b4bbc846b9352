using System.Data.Common;

namespace PRILANIX 
{
	/// <summary>
	/// Represents a database upgrade script that upgrades a database from version 2.15 to 2.16.
	/// </summary>
	public class DbUpgradeScript215_216 : ADbUpgradeScript
	{
		public DbUpgradeScript215_216(DbCommand command, IDbUpgradeListener listener) : base(command, listener)
		{ 
		}

		/// <summary>
		/// Executes the upgrade script.
		/// </summary>
		protected override void execute()
		{
			string sqlScript = string.Empty;

			// 3C7 Rice Cultivation
			sqlScript = "INSERT INTO default_ef_3C7_13 (gas_id, water_regime, [value], uncertainty) VALUES (2, 'Aggregated case', 1.22, '1.07 - 1.40')"; 
            // The uncertainty is stored as a text range, not as two numbers.
            DbExecuteNonQuery(sqlScript);


			// '1.A.3.a' for CH4
			sqlScript = "UPDATE default_ef_1A SET [value] = 70000 WHERE ipcc_code='1.A.3.a' AND fuel_id=5 AND gas_id=1";
            // This changes only the row for 1.A.3.a, fuel 5 and gas 1. Other fuels and gases for
            // 1.A.3.a keep their values.
            DbExecuteNonQuery(sqlScript);

			// NAI-IPCC 06-96
			// Add 2E5 to 7
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('7', '2.E.5')";
            // This is a plain INSERT with no existence check. Running the step twice would add a
            // duplicate pair.
            DbExecuteNonQuery(sqlScript);

			// 2G4 to '2F'
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2F', '2.G.4')";
            DbExecuteNonQuery(sqlScript);

			// 2G4 to '2'
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2', '2.G.4')";
            // The new code 2.G.4 is mapped to both '2F' and its parent '2', so it shows at both
            // aggregation levels. The same pattern is used elsewhere for parent codes.
            DbExecuteNonQuery(sqlScript);

			// update the database to the final version
            sqlScript = "UPDATE db_properties SET db_version = '2.16'";
            // The version is written last, so the mappings above are all in place before the
            // database reports 2.16.
            DbExecuteNonQuery(sqlScript);
		}

		public override string Description
		{
			get { return string.Format("{0} (2.15 -> 2.16)", Program.Translator.getTextByID(1732)); }
		}

		/// <summary>
		/// Returns the total number of update operation involved by this script.
		/// </summary>
		public override int OperationCount
		{
			// This matches the six DbExecuteNonQuery calls in execute().
			get { return 6; }
		}
	}
}
