/*
 * Upgrades an existing database from the 2.50 layout to 2.51 by running a fixed list of SQL
 * statements in a single method. The execute override reassigns one string for each step and hands
 * it to the inherited DbExecuteNonQuery. The only read is a scalar query on the inherited
 * mCommand, and its result decides whether one cleanup step runs. Order matters throughout: new
 * columns are added before they are backfilled, new gas rows are inserted before they are linked
 * to worksheets, and the version number is written last. OperationCount reports a fixed total that
 * matches the non-query calls made when that cleanup step runs.
 */
using System.Data.Common;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// The class keeps no fields of its own; execute does all the work, and Description and
    /// OperationCount return fixed values apart from the translated text.
    /// </summary>
    public class DbUpgradeScript250_251 : ADbUpgradeScript
    {
        /// <summary>
        /// Passes both arguments straight to the base class without checking them.
        /// </summary>
        public DbUpgradeScript250_251(DbCommand command, IDbUpgradeListener listener)
            : base(command, listener)
        {
        }

        /// <summary>
        /// Assumes the 2.50 layout: the ALTER TABLE ADD COLUMN and CREATE TABLE steps expect those
        /// columns and the worksheet_2E_manager_bp table not to exist yet. The INSERT steps add
        /// rows without looking for earlier copies, so running this a second time would meet
        /// existing objects and add rows again where no key stops them.
        /// </summary>
        protected override void execute()
        {

            // The same variable is overwritten for each step. Where a statement is built with +=,
            // the first line of that group must assign rather than append, or the previous
            // statement's text would be carried into it.
            string sqlStatement = string.Empty;

            //Remove Approach 3 t2 (not applicable)
            sqlStatement = "UPDATE ipcc_worksheet_ass SET ord=1 " +
                           "WHERE worksheet = 'worksheet_1A3a_t2'";
            // Sets ord for every row with this worksheet, whatever its ipcc_code. Together with
            // the next two updates, this puts worksheet_1A3a_t2 first, worksheet_1A3a_2_t2 second
            // and worksheet_1A third for codes 1.A.3.a.i and 1.A.3.a.ii.
            DbExecuteNonQuery(sqlStatement);

            sqlStatement = "UPDATE ipcc_worksheet_ass SET ord=2 " +
                           "WHERE worksheet = 'worksheet_1A3a_2_t2'";
            DbExecuteNonQuery(sqlStatement);

            sqlStatement = "UPDATE ipcc_worksheet_ass SET ord=3 WHERE worksheet = 'worksheet_1A' " +
                            "AND ipcc_code IN ('1.A.3.a.i', '1.A.3.a.ii')";
            // Unlike the two updates above, this one is limited to two ipcc codes, so worksheet_1A
            // rows for other codes keep their ord.
            DbExecuteNonQuery(sqlStatement);

            // The text is spliced between single quotes in the next two INSERTs, so it must
            // contain no single quote. The escaped double quotes and the <br/> markup pass into
            // the stored value as they are.
            string text = "Tier 2 method is only applicable for jet fuel use in jet aircraft engines. Operations of aircraft are divided into LTO and cruise phases. " +
            "To use Tier 2 method, the number of LTO operations must be known for both domestic and international aviation, preferably by aircraft type. " +
            "In Tier 2 method a distinction is made between emissions below and above 914 m (3000 feet); that is emissions generated during the LTO and cruise phases of flight." +
            "<br/><br/>As Tier 2 method is only applicable for jet fuels (jet kerosene and jet gasoline) used in jet aircraft engines, " +
            "therefore for other fuels the Tier 1 method given here should be used (Table \"Emissions from use of other fuels\").";

            sqlStatement = "INSERT INTO ipcc_guidelines_texts (ipcc_code, text_value) VALUES ('1.A.3.a.i', '" + text + "')";
            // The same text is stored twice, as two separate rows, one for each code.
            DbExecuteNonQuery(sqlStatement);

            sqlStatement = "INSERT INTO ipcc_guidelines_texts (ipcc_code, text_value) VALUES ('1.A.3.a.ii', '" + text + "')";
            DbExecuteNonQuery(sqlStatement);

            //Improving Tier 2 CKD calculation
            sqlStatement = "ALTER TABLE worksheet_2A1_t2 ADD COLUMN cf_ckd DOUBLE NULL";
            DbExecuteNonQuery(sqlStatement);

            // Backfills every existing row, which is why the column had to be added first.
            // Example: cf_md=2, cf_mcl=100, cf_cd=1, cf_fd=1, cf_efc=0.5 and cf_efcl=0.5 give 1 +
            // 0.02 × 1 × 1 × 1 = 1.02. A row with any of these six columns NULL gets NULL, because
            // SQL arithmetic carries NULL through.
            sqlStatement = "UPDATE worksheet_2A1_t2 a SET a.cf_ckd = (1 + (a.cf_md/a.cf_mcl) * a.cf_cd * a.cf_fd * (a.cf_efc/a.cf_efcl))";
            DbExecuteNonQuery(sqlStatement);

            // Both columns are added before either UPDATE below, since each UPDATE writes into one
            // of them.
            sqlStatement = "ALTER TABLE worksheet_2A2_t2 ADD COLUMN cf_lkd DOUBLE NULL";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "ALTER TABLE worksheet_2A2_t2 ADD COLUMN c_h DOUBLE NULL";
            DbExecuteNonQuery(sqlStatement);

            // Same shape as the 2A1 factor but without the final ratio. Example: cf_md=3,
            // cf_ml=100, cf_cd=1 and cf_fd=0.5 give 1 + 0.03 × 1 × 0.5 = 1.015.
            sqlStatement = "UPDATE worksheet_2A2_t2 a SET a.cf_lkd = (1 + (a.cf_md/a.cf_ml) * a.cf_cd * a.cf_fd)";
            DbExecuteNonQuery(sqlStatement);

            // Example: cf_x=0.1 and cf_y=0.97 give 1 − 0.097 = 0.903. A NULL in either input
            // leaves c_h NULL.
            sqlStatement = "UPDATE worksheet_2A2_t2 a SET a.c_h = (1 - (a.cf_x * a.cf_y))";
            DbExecuteNonQuery(sqlStatement);

            //2B allows Tier 1.
            sqlStatement = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.B.2' AND worksheet='worksheet_reduction'";
            // Each of the three codes gets its own statement, and each one counts toward
            // OperationCount. Only rows on worksheet_reduction change; other worksheets for these
            // codes keep their tier_id.
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.B.3' AND worksheet='worksheet_reduction'";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.B.4' AND worksheet='worksheet_reduction'";
            DbExecuteNonQuery(sqlStatement);

            //Guidelines text 2B_9a
            text = "For other fluorinated compounds the Tier 2 method assumes the high uncertainty in measurement of efficiencies, which is likely to be much higher than by-product emission factor. " +
                "The 2006 IPCC Guidelines suggest the Tier 2 methodology may be used to establish whether or not this is a key category but this is the only use for Tier 2. " +
                "Therefore there is no Tier 2 worksheet in this Software. In the absence of plant-specific data the Tier 1 method given here should be used (Table \"Emissions from Production of Other Fluorinated Compounds\")";

            // As with the earlier guideline text, this text is quoted by concatenation and must
            // stay free of single quotes.
            sqlStatement = "INSERT INTO ipcc_guidelines_texts (ipcc_code, text_value) VALUES ('2.B.9.a', '" + text + "')";
            DbExecuteNonQuery(sqlStatement);

            text = "Tier 2 and 3 methods for CO2 emissions calculation assume a mass-balance approach and require plant-specific data on anode or paste composition. " +
                   "There is no Tier 2 or Tier 3 worksheet in this Software, so calculation using Tier 2 or Tier 3 needs to be done outside of this Software " +
                   "if such data are available. In the absence of such data, the Tier 1 method given here should be used (Table \"CO2 emissions from Aluminium Production - Tier 1\")";

            sqlStatement = "INSERT INTO ipcc_guidelines_texts (ipcc_code, text_value) VALUES ('2.C.3', '" + text + "')";
            DbExecuteNonQuery(sqlStatement);

            //Permit Tier 1
            sqlStatement = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.G.2.a' AND worksheet='worksheet_reduction'";
            DbExecuteNonQuery(sqlStatement);

            //Don't allow GWP 2005 for 2.G.2.b
            mCommand.CommandText = "SELECT tier_id FROM prilanix WHERE ipcc_code='2.G.2.b'";
            // Reuses the inherited command by replacing its CommandText, rather than going through
            // DbExecuteNonQuery. The unboxing cast needs the value to arrive as a 16-bit integer.
            // A null result throws, and so do DBNull and a boxed wider integer type, so the
            // upgrade stops here unless prilanix holds a 2.G.2.b row with tier_id set.
            short tierId = (short)DatabaseManager.Instance.CommandExecutor.executeScalar(mCommand);

            // The rows are cleared only when the stored tier is 2. For any other tier
            // worksheet_reduction is left untouched, and one fewer non-query call runs than
            // OperationCount reports.
            if (tierId == 2)
            {
                // Rows with gas_id 72 are kept as they are. Every other 2.G.2.b row stays in the
                // table but loses its captured, reduced and documentation values.
                sqlStatement = "UPDATE worksheet_reduction SET captured=NULL, reduced=NULL, documentation=NULL WHERE ipcc_code='2.G.2.b' AND gas_id <> 72";
                DbExecuteNonQuery(sqlStatement);
            }

            //Manager summation
            sqlStatement = "ALTER TABLE worksheet_2E_manager ADD COLUMN cons_total DOUBLE NULL";
            // The three total columns are added while the table may still hold rows. The DELETE
            // below then empties it, so nothing is backfilled into them.
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "ALTER TABLE worksheet_2E_manager ADD COLUMN ec_total DOUBLE NULL";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "ALTER TABLE worksheet_2E_manager ADD COLUMN dec_total DOUBLE NULL";
            DbExecuteNonQuery(sqlStatement);

            //Clear existing data
            sqlStatement = "DELETE FROM worksheet_2E_manager";
            // None of these five DELETEs has a WHERE clause, so every row in the manager table and
            // the four 2E tier 2 tables is removed. Entries on these worksheets are not copied
            // anywhere first.
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "DELETE FROM worksheet_2E_t2a";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "DELETE FROM worksheet_2E_t2a_bpg";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "DELETE FROM worksheet_2E_t2b";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "DELETE FROM worksheet_2E_t2b_bpg";
            DbExecuteNonQuery(sqlStatement);

            //By-product Manager
            sqlStatement = "UPDATE ipcc_worksheet_ass SET ord=ord+1 WHERE worksheet IN ";
            sqlStatement += "('worksheet_2E_t2a','worksheet_2E_t2a_bpg', 'worksheet_2E_t2b', 'worksheet_2E_t2b_bpg')";
            // Moves each of the four worksheets one ord later for every ipcc_code it is linked to;
            // for example, a row at ord 2 moves to 3. The worksheet_2E_manager_bp links inserted
            // below take ord 2.
            DbExecuteNonQuery(sqlStatement);

            //Add worksheet 2E t2 bpg>5
            sqlStatement = "CREATE TABLE worksheet_2E_manager_bp (" +
            "record_id AUTOINCREMENT PRIMARY KEY," +
            "inventory_id INTEGER NOT NULL," +
            "ipcc_code TEXT(15) NOT NULL," +
            "plant TEXT(60) NOT NULL," +
            "gas_id SMALLINT NOT NULL," +
            "dec_cvd DOUBLE NULL," +
            "dec_etching DOUBLE NULL," +
            "dec_total DOUBLE NULL," +
            "documentation MEMO NULL)";
            // Uses Access/Jet SQL types (AUTOINCREMENT, TEXT(n), MEMO). The table is created
            // before any ipcc_worksheet_ass or ipcc_gas_ass row names it.
            DbExecuteNonQuery(sqlStatement);

            // Each tier runs one INSERT…SELECT, giving one link row per matching prilanix row. If
            // each of the three codes appears once in prilanix, the two tiers yield six rows.
            List<int> tiers = new List<int>();
            tiers.Add(3);
            tiers.Add(4);
            foreach (int tier in tiers)
            {
                //ipcc_worksheet_ass
                sqlStatement = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
                // Only codes that exist in prilanix are picked up. A code missing there gets no
                // row, and nothing fails.
                sqlStatement += "SELECT ipcc_code, 'worksheet_2E_manager_bp', 2, 12, " + tier + " FROM prilanix ";
                sqlStatement += "WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                DbExecuteNonQuery(sqlStatement);
            }

            // Each gas runs one INSERT…SELECT, so with all three codes present once in prilanix,
            // these four gases yield twelve ipcc_gas_ass rows for the new worksheet. These are the
            // only gas links the new worksheet gets here. Gases 88 to 93 below are linked only to
            // the five worksheets named in their lists, and worksheet_2E_manager_bp is not one of
            // them.
            List<int> gases = new List<int>();
            gases.Add(61); //By-product gas - species 1
            gases.Add(62); //By-product gas species 2
            gases.Add(63); //By-product gas species 3
            gases.Add(36); //SF6

            foreach(int gas in gases)
            {
                //ipcc_gas_ass
                sqlStatement = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
                sqlStatement += "SELECT ipcc_code, 'worksheet_2E_manager_bp', " + gas + ", 12 ";
                sqlStatement += "FROM prilanix WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                DbExecuteNonQuery(sqlStatement);
            }

            //gas - Add By-product gas - species (4) - C4F6
            sqlStatement = "INSERT INTO gas (gas_id, gas_group_id, name, formulae, gwp) VALUES (88, 5, 'C4F6', 'C4F6', 0)";
            // The id 88 is fixed here and reused by the rows that follow, so it must not already
            // exist in gas.
            DbExecuteNonQuery(sqlStatement);

            //gwp_value - Add By-product gas - species (4) - C4F6
            sqlStatement = "INSERT INTO gwp_value (gwp_type_id, gas_id, gas_name, gas_abbr, gwp_value) SELECT gwp_type_id, 88, 'C4F6', 'C4F6', NULL FROM gwp_type";
            // Adds one row for each existing gwp_type, with a NULL value. The number of rows added
            // therefore equals the row count of gwp_type at upgrade time.
            DbExecuteNonQuery(sqlStatement);

            //ipcc_gas_ass - Add By-product gas - species (4) - C4F6
            sqlStatement = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            // DISTINCT collapses the existing gas links to one row per ipcc_code and worksheet
            // pair. For example, a pair already linked to five gases gains one row for gas 88, not
            // five. A listed pair with no gas links yet gets nothing.
            sqlStatement += "SELECT DISTINCT ipcc_code, worksheet, 88, 12 FROM ipcc_gas_ass WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3') AND ";
            sqlStatement += "worksheet IN ('worksheet_2E_manager', 'worksheet_2E_t2a', 'worksheet_2E_t2a_bpg', 'worksheet_2E_t2b', 'worksheet_2E_t2b_bpg')";
            DbExecuteNonQuery(sqlStatement);

            //default_ef - C4F6
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 88, 'ui_total', NULL, 0.1)";
            // The ui_* rows carry a NULL bp_gas_id, while the bpg_* rows name one of the gases 61,
            // 62 or 63. All six rows here are for 2.E.1 only.
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 88, 'bpg_total', 61, 0.3)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 88, 'bpg_total', 62, 0.2)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 88, 'ui_etch', NULL, 0.1)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 88, 'bpg_etch', 61, 0.3)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 88, 'bpg_etch', 62, 0.2)";
            DbExecuteNonQuery(sqlStatement);

            //gas - Add By-product gas - species (4) - C5F8
            sqlStatement = "INSERT INTO gas (gas_id, gas_group_id, name, formulae, gwp) VALUES (89, 5, 'C5F8', 'C5F8', 0)";
            DbExecuteNonQuery(sqlStatement);

            //ipcc_gas_ass - Add By-product gas - species (4) - C5F8
            sqlStatement = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sqlStatement += "SELECT DISTINCT ipcc_code, worksheet, 89, 12 FROM ipcc_gas_ass WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3') AND ";
            sqlStatement += "worksheet IN ('worksheet_2E_manager', 'worksheet_2E_t2a', 'worksheet_2E_t2a_bpg', 'worksheet_2E_t2b', 'worksheet_2E_t2b_bpg')";
            DbExecuteNonQuery(sqlStatement);

            //default_ef - C5F8
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 89, 'ui_total', NULL, 0.1)";
            // Gas 89 has eight default rows, including ui_cvd and bpg_cvd types that gas 88 lacks,
            // and again only for 2.E.1.
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 89, 'bpg_total', 61, 0.1)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 89, 'bpg_total', 62, 0.04)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 89, 'ui_etch', NULL, 0.2)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 89, 'ui_cvd', NULL, 0.1)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 89, 'bpg_etch', 61, 0.2)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 89, 'bpg_etch', 62, 0.2)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 89, 'bpg_cvd', 61, 0.1)";
            DbExecuteNonQuery(sqlStatement);

            //gas - Add By-product gas - species (4) - C4F8O
            sqlStatement = "INSERT INTO gas (gas_id, gas_group_id, name, formulae, gwp) VALUES (90, 2, 'C4F8O', 'C4F8O', 0)";
            // Gas 90 is placed in gas_group_id 2, while gases 88 and 89 are in group 5.
            DbExecuteNonQuery(sqlStatement);

            //ipcc_gas_ass - Add By-product gas - species (4) - C4F8O
            sqlStatement = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sqlStatement += "SELECT DISTINCT ipcc_code, worksheet, 90, 12 FROM ipcc_gas_ass WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3') AND ";
            sqlStatement += "worksheet IN ('worksheet_2E_manager', 'worksheet_2E_t2a', 'worksheet_2E_t2a_bpg', 'worksheet_2E_t2b', 'worksheet_2E_t2b_bpg')";
            DbExecuteNonQuery(sqlStatement);

            //default_ef - C4F8O
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 90, 'ui_total', NULL, 0.1)";
            // The bpg rows for gas 90 refer to by-products 61 and 63, not 62.
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 90, 'bpg_total', 61, 0.1)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 90, 'bpg_total', 63, 0.04)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 90, 'ui_cvd', NULL, 0.1)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 90, 'bpg_cvd', 61, 0.1)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 90, 'bpg_cvd', 63, 0.04)";
            DbExecuteNonQuery(sqlStatement);

            //gas - Add bpg 91 Remote NF3
            sqlStatement = "INSERT INTO gas (gas_id, gas_group_id, name, formulae, gwp) VALUES (91, 8, 'Nitrogen Trifluoride Remote', 'NF3 Remote', 0)";
            DbExecuteNonQuery(sqlStatement);
            //gwp_value NF3 Remote
            sqlStatement = "INSERT INTO gwp_value (gwp_type_id, gas_id, gas_name, gas_abbr, gwp_value) VALUES(2, 91, 'Nitrogen Trifluoride Remote', 'NF3 Remote', 10800)";
            // Gas 91 gets gwp_value rows only for gwp_type_id 2 and 3, while gas 88 got one row
            // for every gwp_type.
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO gwp_value (gwp_type_id, gas_id, gas_name, gas_abbr, gwp_value) VALUES(3, 91, 'Nitrogen Trifluoride Remote', 'NF3 Remote', 17200)";
            DbExecuteNonQuery(sqlStatement);

            //ipcc_gas_ass
            sqlStatement = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sqlStatement += "SELECT DISTINCT ipcc_code, worksheet, 91, 12 FROM ipcc_gas_ass WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3') AND ";
            sqlStatement += "worksheet IN ('worksheet_2E_manager', 'worksheet_2E_t2a', 'worksheet_2E_t2a_bpg', 'worksheet_2E_t2b', 'worksheet_2E_t2b_bpg')";
            DbExecuteNonQuery(sqlStatement);
            //default_ef
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 91, 'ui_total', NULL, 0.02)";
            // Gas 91 is the only gas added here with default rows for 2.E.2 as well as 2.E.1.
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 91, 'bpg_total', 61, 0.02)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 91, 'ui_cvd', NULL, 0.02)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 91, 'bpg_cvd', 61, 0.02)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 91, 'ui_total', NULL, 0.03)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 91, 'ui_cvd', NULL, 0.03)";
            DbExecuteNonQuery(sqlStatement);

            //gas - Add bpg 92 Fluor
            sqlStatement = "INSERT INTO gas (gas_id, gas_group_id, name, formulae, gwp) VALUES (92, 4, 'Fluor', 'F2', 0)";
            // Gases 92 and 93 follow the same steps, but each gets only a bpg_total row and a
            // bpg_cvd row against by-product 61.
            DbExecuteNonQuery(sqlStatement);

            //ipcc_gas_ass
            sqlStatement = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sqlStatement += "SELECT DISTINCT ipcc_code, worksheet, 92, 12 FROM ipcc_gas_ass WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3') AND ";
            sqlStatement += "worksheet IN ('worksheet_2E_manager', 'worksheet_2E_t2a', 'worksheet_2E_t2a_bpg', 'worksheet_2E_t2b', 'worksheet_2E_t2b_bpg')";
            DbExecuteNonQuery(sqlStatement);

            //default_ef
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 92, 'bpg_total', 61, 0.02)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 92, 'bpg_cvd', 61, 0.02)";
            DbExecuteNonQuery(sqlStatement);

            //gas - Add bpg 93 COF2
            sqlStatement = "INSERT INTO gas (gas_id, gas_group_id, name, formulae, gwp) VALUES (93, 4, 'Carbonyl fluoride', 'COF2', 0)";
            DbExecuteNonQuery(sqlStatement);

            //ipcc_gas_ass
            sqlStatement = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sqlStatement += "SELECT DISTINCT ipcc_code, worksheet, 93, 12 FROM ipcc_gas_ass WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3') AND ";
            sqlStatement += "worksheet IN ('worksheet_2E_manager', 'worksheet_2E_t2a', 'worksheet_2E_t2a_bpg', 'worksheet_2E_t2b', 'worksheet_2E_t2b_bpg')";
            DbExecuteNonQuery(sqlStatement);

            //default_ef
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 93, 'bpg_total', 61, 0.02)";
            DbExecuteNonQuery(sqlStatement);
            sqlStatement = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 93, 'bpg_cvd', 61, 0.02)";
            DbExecuteNonQuery(sqlStatement);

            //4.D.1
            sqlStatement = "INSERT INTO ipcc_guidelines_texts (ipcc_code, text_value) " +
            "VALUES ('4.D.1', 'No higher tiers and decision tree for N2O emissions are given in the 2006 IPCC Guidelines')";
            // The same quoting rule applies here: the literal must contain no single quote.
            DbExecuteNonQuery(sqlStatement);

            //Update version
            sqlStatement = "UPDATE db_properties SET db_version = '2.51'";
            // Runs after every other step, so the version reads 2.51 only once all the earlier
            // calls have returned. With no WHERE clause, every row of db_properties is set.
            DbExecuteNonQuery(sqlStatement);
        }



        public override string Description
        {
            get
            {
                // Appends the version step to the translated text looked up by ID 1732.
                return string.Format("{0} (2.50 -> 2.51)", Program.Translator.getTextByID(1732));
            }
        }

        public override int OperationCount
        {
            get
            {
                // Equals the number of DbExecuteNonQuery calls in execute: 81 when the 2.G.2.b
                // cleanup runs and 80 when it is skipped. The tier loop contributes 2 calls and
                // the gas loop 4, and the scalar read is not counted. Adding or removing a
                // statement in execute leaves this number out of step unless it is changed too.
                return 81;
            }
        }
    }
}
