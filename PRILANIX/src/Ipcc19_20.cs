/*
 * Four database upgrade steps that carry a stored schema and its reference data from version 2.11
 * to 2.15, one minor version at a time, each by issuing a fixed list of SQL statements through the
 * inherited DbExecuteNonQuery helper. No class keeps state of its own. Each constructor hands the
 * DbCommand and IDbUpgradeListener to ADbUpgradeScript, and execute, a protected override, is
 * reached through that base type. Most statements add, remove or re-point rows of
 * nai_ipcc_96_06_ass, which pairs an ipcc_code value with an ipcc_code_06 value; the rest change
 * factors, lookup rows, legend text and worksheet tables. Every execute ends by writing its target
 * version into db_properties, and the steps depend on each other's rows: the 2.14 to 2.15 step
 * deletes the '3.C.3' pairs that the 2.12 to 2.13 step inserts, so they only give the intended
 * result in ascending order.
 */
using System.Data.Common;

namespace PRILANIX 
{
	/// <summary>
	/// Represents a database upgrade script that upgrades a database from version 2.14 to 2.15.
	/// </summary>
	public class DbUpgradeScript214_215 : ADbUpgradeScript
	{
		/// <summary>
		/// Adds no fields: the command and listener are only passed to ADbUpgradeScript, so
		/// everything execute needs comes from the base class.
		/// </summary>
		public DbUpgradeScript214_215(DbCommand command, IDbUpgradeListener listener) : base(command, listener)
		{ 
		}

		/// <summary>
		/// Executes the upgrade script.
		/// </summary>
		protected override void execute()
		{
			// sqlScript is reused for every statement and each value is executed right after it is
			// assigned, so the initial empty string is never sent to the database.
			string sqlScript = string.Empty;

			// NAI_IPCC assignment 06-96
			sqlScript = "DELETE FROM nai_ipcc_96_06_ass WHERE ipcc_code_06='3.C.3'"; 
            // Removes every mapping row whose ipcc_code_06 is exactly '3.C.3', whatever ipcc_code
            // it is paired with, before the '6D' to '4.B' pair is added.
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('6D', '4.B')"; 
            DbExecuteNonQuery(sqlScript);

			// Equality matching removes only rows for '4.C' itself, so the '4.C.1' and '4.C.2'
			// rows inserted next are untouched; the old '4.C' pairs are replaced by '6C' with
			// '4.C.1' and '6D' with '4.C.2'.
			sqlScript = "DELETE FROM nai_ipcc_96_06_ass WHERE ipcc_code_06='4.C'"; 
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('6C', '4.C.1')"; 
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('6D', '4.C.2')"; 
            DbExecuteNonQuery(sqlScript);

			// update the database to the final version
            sqlScript = "UPDATE db_properties SET db_version = '2.15'";
            // Runs last, so if an earlier DbExecuteNonQuery call throws, control leaves execute
            // before the stored version becomes 2.15. The UPDATE has no WHERE clause, so every
            // db_properties row receives the new version.
            DbExecuteNonQuery(sqlScript);
		}

		public override string Description
		{
			// Text 1732 comes from Program.Translator and the version pair is appended; if the
			// translator returned "X", the result would be "X (2.14 -> 2.15)".
			get { return string.Format("{0} (2.14 -> 2.15)", Program.Translator.getTextByID(1732)); }
		}

		/// <summary>
		/// Returns the total number of update operation involved by this script.
		/// </summary>
		public override int OperationCount
		{
			// Equals the number of DbExecuteNonQuery calls in execute above, five mapping changes
			// plus the version update, so adding or removing a statement means changing this value
			// too.
			get { return 6; }
		}
	}

	/// <summary>
	/// Represents a database upgrade script that upgrades a database from version 2.13 to 2.14.
	/// </summary>
	public class DbUpgradeScript213_214 : ADbUpgradeScript
	{
		/// <summary>
		/// The statements below have no existence checks. They expect a database at 2.13: on one
		/// already upgraded, the ALTER TABLE statements would meet columns that already exist and
		/// the INSERTs would repeat their rows.
		/// </summary>
		public DbUpgradeScript213_214(DbCommand command, IDbUpgradeListener listener) : base(command, listener)
		{ 
		}

		/// <summary>
		/// Executes the upgrade script.
		/// </summary>
		protected override void execute()
		{
			string sqlScript = string.Empty;

			// '2.D.3' is listed once against itself and once against each shorter dotted prefix,
			// '2.D' and '2', all with '2.D.3' as ipcc_code_agg.
			sqlScript = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('2.D.3', '2.D.3')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('2.D', '2.D.3')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('2', '2.D.3')"; 
            DbExecuteNonQuery(sqlScript);

			// Waste		
			sqlScript = "INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (7, 11, 0)"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (11, 11, 0)"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (12, 11, 0)"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (13, 11, 0)"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (14, 11, 0)"; 
            DbExecuteNonQuery(sqlScript);

			// land
			sqlScript = "ALTER TABLE custom_forest_land_type ADD COLUMN abandoned YESNO NOT NULL";
            DbExecuteNonQuery(sqlScript);
			
			// error corrections
			sqlScript = "DELETE FROM nai_ipcc_96_06_ass WHERE ipcc_code='5B' AND ipcc_code_06='3.B.1.b'"; 
            DbExecuteNonQuery(sqlScript);

			// Adds the codes '5C' and '5D' to nai_ipcc_ass with both flags 'N'; these run before
			// the mapping inserts below that use the same two codes.
			sqlScript = "INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('5C', 'N', 'N')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('5D', 'N', 'N')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.B.1
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.1.a')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5A', '3.B.1.b')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5C', '3.B.1.b')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.1.b')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.B.2
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.2.a')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5A', '3.B.2.a')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.2.b')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5B', '3.B.2.b')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.B.2.b')"; 
            DbExecuteNonQuery(sqlScript);
			
			// 3.B.3
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.3.a')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5A', '3.B.3.a')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.3.b')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.B.3.b')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.B.4
			sqlScript = "UPDATE ipcc_gas_ass SET em_unit_id=40 WHERE ipcc_code='3.B.4.a.i' AND worksheet='worksheet_3B4_1' AND gas_id=1"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "UPDATE ipcc_gas_ass SET em_unit_id=40 WHERE ipcc_code='3.B.4.a.i' AND worksheet='worksheet_3B4_2' AND gas_id=1"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "UPDATE ipcc_gas_ass SET em_unit_id=40 WHERE ipcc_code='3.B.4.a.i' AND worksheet='worksheet_3B4_3' AND gas_id=1"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.4.a.i')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5A', '3.B.4.a.i')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.4.b.i')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5B', '3.B.4.b.ii')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.B.4.b.ii')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.B.5
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.5.a')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.5.b')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5B', '3.B.5.b')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.B.5.b')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.B.6
			sqlScript = "DELETE FROM nai_ipcc_96_06_ass WHERE ipcc_code='5E' AND ipcc_code_06='3.B.6'"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.B.6.b')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5B', '3.B.6.b')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.B.6.b')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.C.1
			sqlScript = "ALTER TABLE cl_biomass_burning_type ADD COLUMN ipcc_code varchar(15) NULL";
            DbExecuteNonQuery(sqlScript);
			
			// IDs 5 and 6 are given explicitly, so this script rather than the database decides
			// their identities, and each new burning type carries its ipcc_code from the start.
			sqlScript = "INSERT INTO cl_biomass_burning_type (ID, burning_type, ipcc_code) VALUES (5, 'Controlled savanna burning', '3.C.1.c')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO cl_biomass_burning_type (ID, burning_type, ipcc_code) VALUES (6, 'Agricultural residue burning', '3.C.1.b')"; 
            DbExecuteNonQuery(sqlScript);


			// '3.C.1' is paired with both '4' and '5', while its sub-codes '3.C.1.a' to '3.C.1.d'
			// get '5B' and '5E' pairings below; '3.C.1.a' gets only '5E'.
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4', '3.C.1')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5', '3.C.1')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.C.1.a')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5B', '3.C.1.b')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.C.1.b')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5B', '3.C.1.c')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.C.1.c')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5B', '3.C.1.d')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.C.1.d')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.C.2
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5', '3.C.2')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5D', '3.C.2')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.C.4
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4', '3.C.4')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5', '3.C.4')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.C.4')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.C.5
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4', '3.C.5')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4D', '3.C.5')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5', '3.C.5')"; 
            DbExecuteNonQuery(sqlScript);
            sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.C.5')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.C.6
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4', '3.C.6')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4B', '3.C.6')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.C.7
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4', '3.C.7')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.C.8
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5', '3.C.8')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.C.8')"; 
            DbExecuteNonQuery(sqlScript);

			// 3.D
			sqlScript = "UPDATE nai_ipcc_96_06_ass SET ipcc_code='5E' WHERE ipcc_code_06='3.D'"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5', '3.D')"; 
            DbExecuteNonQuery(sqlScript);


			// update the database to the final version
            sqlScript = "UPDATE db_properties SET db_version = '2.14'";
            // Last statement, as in the other steps, so the version is only raised to 2.14 once
            // every earlier statement has returned without throwing.
            DbExecuteNonQuery(sqlScript);
		}

		public override string Description
		{
			// Same pattern as the other steps: translated text 1732 followed by the fixed pair
			// "(2.13 -> 2.14)".
			get { return string.Format("{0} (2.13 -> 2.14)", Program.Translator.getTextByID(1732)); }
		}

		/// <summary>
		/// Returns the total number of update operation involved by this script.
		/// </summary>
		public override int OperationCount
		{
			// A fixed number written by hand rather than derived from the statement list, so it
			// has to be kept in step manually whenever statements are added or removed.
			get { return 62; }
		}
	}
	/// <summary>
	/// Represents a database upgrade script that upgrades a database from version 2.12 to 2.13.
	/// </summary>
	public class DbUpgradeScript212_213 : ADbUpgradeScript
	{
		/// <summary>
		/// Like the other steps, only forwards the command and listener to ADbUpgradeScript and
		/// adds no state.
		/// </summary>
		public DbUpgradeScript212_213(DbCommand command, IDbUpgradeListener listener) : base(command, listener)
		{ 
		}

		/// <summary>
		/// Executes the upgrade script.
		/// </summary>
		protected override void execute()
		{
			string sqlScript = string.Empty;

			// '7' is paired with '1.B.3' and '1.C', while '1.A.3.b.vi' and then '3.C.3' are each
			// paired with both '2' and '2B', two rows per code.
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('7', '1.B.3')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('7', '1.C')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2', '1.A.3.b.vi')"; 
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2B', '1.A.3.b.vi')"; 
            DbExecuteNonQuery(sqlScript);
			
			// 3C3
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2', '3.C.3')"; 
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2B', '3.C.3')"; 
            DbExecuteNonQuery(sqlScript);

			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2A', '2.B.7')"; 
            DbExecuteNonQuery(sqlScript);
			
			// Re-points an existing row rather than adding one: a row ('3', '2.D') becomes ('3',
			// '2.D.3'). Both columns must match, so '2.D' rows paired with other codes stay as
			// they are.
			sqlScript = "UPDATE nai_ipcc_96_06_ass SET ipcc_code_06='2.D.3' WHERE ipcc_code='3' AND ipcc_code_06='2.D'"; 
            DbExecuteNonQuery(sqlScript);
			
			// The row ('2G', '2.G') becomes ('2G', '2.D.1'), and the two INSERTs that follow give
			// '2G' the further pairs '2.D.2' and '2.D.4'; '2.H.3' is added for '2G' further down.
			sqlScript = "UPDATE nai_ipcc_96_06_ass SET ipcc_code_06='2.D.1' WHERE ipcc_code='2G' AND ipcc_code_06='2.G'"; 
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2G', '2.D.2')"; 
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2G', '2.D.4')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2F', '2.E')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2F', '2.G.1')"; 
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2F', '2.G.2')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('3', '2.G.3')"; 
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('3', '2.G.4')"; 
            DbExecuteNonQuery(sqlScript);
			
			// Same pattern for '2D': its '2.H' row becomes '2.H.1', and a new row adds '2.H.2'
			// beside it.
			sqlScript = "UPDATE nai_ipcc_96_06_ass SET ipcc_code_06='2.H.1' WHERE ipcc_code='2D' AND ipcc_code_06='2.H'"; 
            DbExecuteNonQuery(sqlScript);
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2D', '2.H.2')"; 
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2G', '2.H.3')"; 
            DbExecuteNonQuery(sqlScript);

			// update the database to the final version
            sqlScript = "UPDATE db_properties SET db_version = '2.13'";
            // Written last so the stored version becomes 2.13 only after the mapping changes above
            // have all run.
            DbExecuteNonQuery(sqlScript);
		}

		public override string Description
		{
			get { return string.Format("{0} (2.12 -> 2.13)", Program.Translator.getTextByID(1732)); }
		}

		/// <summary>
		/// Returns the total number of update operation involved by this script.
		/// </summary>
		public override int OperationCount
		{
			// Matches the DbExecuteNonQuery calls in execute: nineteen mapping changes plus the
			// version update.
			get { return 20; }
		}
	}

	/// <summary>
	/// Represents a database upgrade script that upgrades a database from version 2.11 to 2.12.
	/// </summary>
	public class DbUpgradeScript211_212 : ADbUpgradeScript
	{
		/// <summary>
		/// Forwards the command and listener to ADbUpgradeScript; most of this step rewrites
		/// report_legend text.
		/// </summary>
		public DbUpgradeScript211_212(DbCommand command, IDbUpgradeListener listener) : base(command, listener)
		{ 
		}

		/// <summary>
		/// Executes the upgrade script.
		/// </summary>
		protected override void execute()
		{
			string sqlScript = string.Empty;

			// The square brackets quote the column name value as an identifier; every row whose id
			// is 5 gets 150.
			sqlScript = "UPDATE default_4C_factor SET [value]=150 WHERE id=5";
            DbExecuteNonQuery(sqlScript);
			
			// Removes every row of worksheet_3C4_2 whose land_type_id_final is 4. This script
			// keeps no copy, so those rows cannot be restored from here.
			sqlScript = "DELETE FROM worksheet_3C4_2 WHERE land_type_id_final=4";
            DbExecuteNonQuery(sqlScript);
			
			// Legend text is HTML held in a single-quoted SQL literal. The markup only uses double
			// quotes, written as \" in C#, so it needs no SQL escaping; a single quote added to
			// any of this text would have to be doubled or it would end the literal early.
			sqlScript = "UPDATE report_legend SET legend_row='<span style=\"font-weight:bold;\">(1)</span> Indirect N2O emissions are " +
				"not included here.' WHERE ID=23";
            DbExecuteNonQuery(sqlScript);
			
			// Each UPDATE replaces the whole legend_row of one ID, here 24, rather than editing
			// part of it. The + pieces only split one C# string over several lines, so the
			// database receives a single statement.
			sqlScript = "UPDATE report_legend SET legend_row='<span style=\"font-weight:bold;\">(1)</span> Countries will report at the " +
				"aggregation level if their activity data allows them within each category. If country has disaggregated data by land use, reporting " +
				"is also possible using this table.<br/><br/><span style=\"font-weight:bold;\">(2)</span> Only for Grassland.<br/><br/>" +
				"<span style=\"font-weight:bold;\">(3)</span> Only for Cropland.' WHERE ID=24";
            DbExecuteNonQuery(sqlScript);
			
			sqlScript = "UPDATE report_legend SET legend_row='<span style=\"font-weight:bold;\">(1)</span> If a country wishes to report " +
				"direct N2O emissions from N fertilizer application to rice field, it should be reported here. Otherwise, in Table 3.7.' WHERE ID=25";
            DbExecuteNonQuery(sqlScript);

			// The same full replacement for ID 26. Paragraph numbers and line breaks live inside
			// the markup, so changing a footnote means rewriting this whole string.
			sqlScript = "UPDATE report_legend SET legend_row='<span style=\"font-weight:bold;\">(1)</span>&edsp;Where the carbon contained in the" +
				" emissions of CH4 and CO is significant part of the sectoral emissions, this should be copied " +
				"from the corresponding columns in the Sectoral Background Table 3.4. This amount of carbon " +
				"emitted as CH4 and CO is then subtracted from carbon stock change to avoid double counting (see Volume 4, Section 2.2.3)." +
				"<br/><br/><span style=\"font-weight:bold;\">(2) <span style=\"font-weight:normal;\">The activity data used for this column correspond to " +
				"the difference between the column Area and the Area of organic soils.</span><br/></span> <br/>" +
				"<span style=\"font-weight:bold;\">(3) <span style=\"font-weight:normal;\">" +
				"CO2 Emissions from Wetlands are reported in a separate background table (Table 3.3) that includes all gases emitted " +
				"from Wetlands.</span></span>' WHERE ID=26";
            DbExecuteNonQuery(sqlScript);

			sqlScript = "UPDATE report_legend SET legend_row='<span style=\"font-weight:bold;\">(1)</span> Parties should report both " +
				"Controlled/Prescribed Burning and Wildfires emissions, where appropriate, in a separate manner.<br/><br/>" +
				"<span style=\"font-weight:bold;\">(2)<span style=\"font-weight:normal;\"> For each land type data should be selected " +
				"between area burned or biomass burned. Units for area will be in hectare (ha) and for biomass burned in kilogram dry matter (kg dm)." +
				"</span><br/></span> <br/><span style=\"font-weight:bold;\"" +
				">(3)<span style=\"font-weight:normal;\"> If CO2 emissions from biomass burning are not already included in Table 3.2 (Carbon stock changes background table), " +
				"they should be reported here. Carbon stock changes associated with biomass burning should not " +
				"also be reported in Table 3.2 to avoid double counting.<br/></span></span> <br/><span style=\"font-weight:bold;\"" +
				">(4)<span style=\"font-weight:normal;\"> CH4 and CO emissions from biomass burning and DOM are reported separately." +
				"<br/><br/><span style=\"font-weight:bold;\">(5)<span style=\"font-weight:normal;\"> Where the carbon contained in the emissions " +
				"of CH4 and CO is a significant part of the sectoral emissions this should be transferred to the corresponding columns in the " +
				"Sectoral Background Table 3.2. This amount of carbon emitted as CH4 and CO is then subtracted from carbon stock change to avoid " +
				"double counting. The conversion factors to convert CH4 and CO to C (as input to Table 3.2) are 12/16 for CH4 and 12/28 for " +
				"CO. (see Volume 4, Section 2.2.3).</span></span></span></span>' WHERE ID=27";
            DbExecuteNonQuery(sqlScript);

			sqlScript = "UPDATE report_legend SET legend_row='<span style=\"font-weight:bold;\">(1)</span> Amount of waste deposited in the " +
				"SWDS in the inventory year. [mil. tonnes of wet waste/yr] Specification by waste type is encouraged. Emission factor data (parameters used in the calculations) " +
				"should be reported in FOD parameter sheet or reported separately, when other methods are used.<br/><br/><span style=\"font-weight:bold;\">(2)<span style=\"font-weight:normal;\"> Waste burned for energy is reported in the Energy Sector under 1A. Information " +
				"on reporting of waste combustion in the Energy Sector should be given in the documentation box.</span><br/></span> <br/>" +
				"<span style=\"font-weight:bold;\">(3)<span style=\"font-weight:normal;\"> Activity data for estimation of CH4 emissions is total amount of organically " +
				"degradable material in the wastewater (TOW) [Gg BOD/yr or Gg COD/yr].<br/></span></span> <br/><span style=\"font-weight:bold;\">(4)" +
				"<span style=\"font-weight:normal;\"> Activity data for estimation of N2O emissions is total amount of nitrogen in " +
				"effluent [Gg N/yr].<br/><br/></span></span>' WHERE ID=29";
            DbExecuteNonQuery(sqlScript);

			sqlScript = "UPDATE report_legend SET legend_row='<span style=\"font-weight:bold;\">(1)</span> The amount of CH4 recovery should be " +
				"reported in this table even if the gas is used for energy.<br/><br/><span style=\"font-weight:bold;\">(2)<span style=\"font-weight:normal;\">" +
				" Flaring and energy recovery should be reported " +
				"separately, if possible.</span><br/></span> <br/><span style=\"font-weight:bold;\">" +
				"(3)<span style=\"font-weight:normal;\"> Default EF for CH4 and N2O from flaring is zero. The CO2 emissions are not reported as the gas is of " +
				"biogenic origin.<br/></span></span> <br/><span style=\"font-weight:bold;\">(4)" +
				"<span style=\"font-weight:normal;\"> When CH4 recovered is used for energy, the emissions from the combustion of the gas should be " +
				"reported in the Energy sector (under 1A). Default EF for CH4 and N2O from the combustion of the gas is zero.<br/><br/></span>" +
				"</span>' WHERE ID=30";
            DbExecuteNonQuery(sqlScript);

			sqlScript = "UPDATE report_legend SET legend_row='<span style=\"font-weight:bold;\">(1)</span> Report in mass carbon.<br/><br/>" +
				"<span style=\"font-weight:bold;\">(2)<span style=\"font-weight:normal;\"> These items are listed for information only and will not be added " +
				"to the totals. The carbon should be converted to carbon dioxide.</span><br/></span> <br/><span style=\"font-weight:bold;\">" +
				"(3)<span style=\"font-weight:normal;\">&edsp;Carbon stored in wood, paper, cardboard, garden (yard) and park (equal to the " +
				"annual change in stock of HWP in SWDS from consumption, reported in Table 3.10, Column 1B).<br/></span></span> " +
				"<span style=\"font-weight:normal;\"><br/></span>' WHERE ID=31";
            DbExecuteNonQuery(sqlScript);

			// update the database to the final version
            sqlScript = "UPDATE db_properties SET db_version = '2.12'";
            // Runs after the legend updates, so the stored version becomes 2.12 only once they
            // have all been issued.
            DbExecuteNonQuery(sqlScript);
		}

		public override string Description
		{
			// Produces the translated text 1732 followed by "(2.11 -> 2.12)".
			get { return string.Format("{0} (2.11 -> 2.12)", Program.Translator.getTextByID(1732)); }
		}

		/// <summary>
		/// Returns the total number of update operation involved by this script.
		/// </summary>
		public override int OperationCount
		{
			// Matches the DbExecuteNonQuery calls in execute: one factor update, one delete, eight
			// legend updates and the version update.
			get { return 11; }
		}
	}
}
