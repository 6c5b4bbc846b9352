/*
 * Migrates the database from version 2.00 to 2.10 by running a long, fixed sequence of SQL
 * statements, each through the base class's DbExecuteNonQuery, so each statement advances the
 * progress count by one. The steps revise 1.B.2 subcategories, factors and units, fill the
 * category 4 entries of ipcc_agglist, change and drop worksheet columns, reset nitrogen-loss
 * values, create and seed worksheet_1A3bvi, remove gas 3 links for ten 1.B.2 codes and move the 2F
 * worksheets from inventory_id to year. Several steps depend on earlier ones, so their order
 * matters, and the version stamp is written last.
 */
using System;
using System.Data.Common;

namespace PRILANIX
{
    public class DbUpgradeScript200_210 : ADbUpgradeScript
    {
        #region Construtores

        public DbUpgradeScript200_210(DbCommand command, IDbUpgradeListener listener)
            : base(command, listener)
        {
        }

        #endregion //Construtores

        #region MÈtodos Protegidos

        protected override void execute()
        {
            string sSQL          = string.Empty;

            // The first three statements rework 1.B.2 oil production entries: subcategory 37 is
            // removed, worksheet rows for 1.B.2.a.iii.3 in the Oil Production category are
            // removed, and a Default Weighted Total subcategory is added.
            sSQL = "DELETE FROM subcategory_1B2 WHERE subcategory_id=37";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM worksheet_1B2 WHERE ipcc_code='1.B.2.a.iii.3' AND category='Oil Production'";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO subcategory_1B2 (ipcc_code, category, subcategory) VALUES ('1.B.2.A.iii.2', 'Oil Production', 'Default Weighted Total')";
            DbExecuteNonQuery(sSQL);

            // For 1.B.2.a.ii the factor unit moves from 36 to 21. Rows with any other unit_id are
            // left as they are.
            sSQL = "UPDATE default_ef_1B2 SET unit_id=21 WHERE ipcc_code='1.B.2.a.ii' AND unit_id=36";
            DbExecuteNonQuery(sSQL);

            // The same '10^3 m3' label is written to both ebt_ipcc_ass and worksheet_1B2, so the
            // two tables show one activity unit for the code.
            sSQL = "UPDATE ebt_ipcc_ass SET activity_unit='10^3 m3' WHERE ipcc_code='1.B.2.a.ii'";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET unit_ad='10^3 m3' WHERE ipcc_code='1.B.2.a.ii'";
            DbExecuteNonQuery(sSQL);

            // The insert is built from four string pieces, and the column list and the VALUES list
            // must stay aligned at ten entries each. [value] is bracketed because the name clashes
            // with an SQL keyword.
            sSQL = "INSERT INTO default_ef_1B2 (ipcc_code, gas_id, [value], lower_limit, upper_limit, ";
            sSQL += "unit_id, category, subcategory, emission_source, country) VALUES (";
            sSQL += "'1.B.2.a.iii.3', 3, 0.0000000022, 0.00000000198, 0.0000000242, 27, ";
            sSQL += "'Natural Gas Liquids Transport', 'Liquefied Petroleum Gas', 'All', 'Developing/Transition Countries')";
            DbExecuteNonQuery(sSQL);
           
            // This is the same label change as above, made for 1.B.2.b.iii.5 with '10^6 m3' in
            // both tables.
            sSQL = "UPDATE ebt_ipcc_ass SET activity_unit='10^6 m3' WHERE ipcc_code='1.B.2.b.iii.5'";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET unit_ad='10^6 m3' WHERE ipcc_code='1.B.2.b.iii.5'";
            DbExecuteNonQuery(sSQL);

            // Nine rows pair each of 4.A.1, 4.A.2 and 4.A.3 with itself, with 4.A and with 4. As a
            // result, the rows whose ipcc_code is '4' or '4.A' each list all three codes in
            // ipcc_code_agg.
            sSQL = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4.A.1', '4.A.1')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4.A.2', '4.A.2')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4.A.3', '4.A.3')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4.A', '4.A.1')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4.A', '4.A.2')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4.A', '4.A.3')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4', '4.A.1')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4', '4.A.2')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4', '4.A.3')";
            DbExecuteNonQuery(sSQL);

            // Both the msw worksheet and its base table switch population to Double, which keeps
            // the two column types matched.
            sSQL = "ALTER TABLE worksheet_4A_msw ALTER COLUMN population Double";
            DbExecuteNonQuery(sSQL);

            sSQL = "ALTER TABLE worksheet_4A_msw_base ALTER COLUMN population Double";
            DbExecuteNonQuery(sSQL);

            // Dropping these two columns discards whatever data they held.
            sSQL = "ALTER TABLE worksheet_3A_animals DROP COLUMN animal_mass";
            DbExecuteNonQuery(sSQL);

            sSQL = "ALTER TABLE worksheet_3A_animals DROP COLUMN excretion_rate";
            DbExecuteNonQuery(sSQL);

            // Twenty-seven updates, one for each ID from 1 to 27, set a loss figure and its range
            // text. For example, ID 1 gets loss 78 with '(55 - 99)'. The number and the text are
            // stored separately, so they must be edited together.
            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=78, range='(55 - 99)' WHERE ID=1";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=25, range='(15 - 30)' WHERE ID=2";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=50, range='(10 - 60)' WHERE ID=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=48, range='(15 - 60)' WHERE ID=4";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=50, range='(20 - 70)' WHERE ID=5";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=77, range='(55 - 99)' WHERE ID=6";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=40, range='(15 - 45)' WHERE ID=7";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=28, range='(10 - 40)' WHERE ID=8";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=30, range='(10 - 35)' WHERE ID=9";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=40, range='(10 - 65)' WHERE ID=10";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=22, range='(15 - 60)' WHERE ID=11";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=55, range='(40 - 70)' WHERE ID=12";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=77, range='(50 - 99)' WHERE ID=13";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=50, range='(20 - 80)' WHERE ID=14";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=40, range='(20 - 50)' WHERE ID=15";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=50, range='(20 - 70)' WHERE ID=16";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=40, range='(10 - 50)' WHERE ID=17";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=35, range='(15 - 40)' WHERE ID=18";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=15, range='(5 - 20)' WHERE ID=19";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=35, range='(15 - 40)' WHERE ID=20";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=15, range='(5 - 20)' WHERE ID=21";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=35, range='(15 - 40)' WHERE ID=22";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=15, range='(5 - 20)' WHERE ID=23";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=35, range='(15 - 40)' WHERE ID=24";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=15, range='(5 - 20)' WHERE ID=25";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=35, range='(15 - 40)' WHERE ID=26";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE cl_mms_nitrogen_loss SET loss=15, range='(5 - 20)' WHERE ID=27";
            DbExecuteNonQuery(sSQL);

            // The new table uses AUTOINCREMENT, MEMO and TEXT(n) types. The a_nk and e_nk columns
            // default to a zero-length string, the same value the seeding insert below writes.
            sSQL = "CREATE TABLE worksheet_1A3bvi (";
            sSQL += "record_id AUTOINCREMENT PRIMARY KEY,";
            sSQL += "inventory_id INTEGER NOT NULL,";
            sSQL += "ipcc_code TEXT(15) NOT NULL,";
            sSQL += "gas_id SMALLINT NOT NULL,";
            sSQL += "amount DOUBLE NULL,";
            sSQL += "ef_value DOUBLE NULL,";
            sSQL += "documentation MEMO NULL,";
            sSQL += "a_nk TEXT(2) DEFAULT \"\",";
            sSQL += "e_nk TEXT(2) DEFAULT \"\")";
            DbExecuteNonQuery(sSQL);

            // All gas and worksheet links for 1.A.3.b.vi are deleted before the inserts below, so
            // the code ends with exactly one row in each table pointing at worksheet_1A3bvi.
            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.A.3.b.vi'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_worksheet_ass WHERE ipcc_code='1.A.3.b.vi'";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id) VALUES ('1.A.3.b.vi', 'worksheet_1A3bvi', 1, 40)";
            DbExecuteNonQuery(sSQL);

            // Gas 1 is linked with emission unit 40, matching the gas_id the seeding insert below
            // uses.
            sSQL = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('1.A.3.b.vi', 'worksheet_1A3bvi', 1, 40)";
            DbExecuteNonQuery(sSQL);

            // Seeds one row for gas 1 per inventory row, with amount, ef_value and documentation
            // NULL. For example, with three inventories three rows are added. This needs the
            // CREATE TABLE above to have run.
            sSQL = "INSERT INTO worksheet_1A3bvi (inventory_id, ipcc_code, gas_id, amount, ef_value, documentation, a_nk, e_nk) SELECT inventory_id, '1.A.3.b.vi', 1, NULL, NULL, NULL, '', '' FROM inventory";
            DbExecuteNonQuery(sSQL);

            // Once the new table is seeded, the code's rows are removed from worksheet_1A.
            sSQL = "DELETE FROM worksheet_1A WHERE ipcc_code='1.A.3.b.vi'";
            DbExecuteNonQuery(sSQL);

            // The guideline text is a single SQL string literal. It holds no apostrophes, and any
            // apostrophe added later would have to be doubled to keep the literal intact.
            sSQL = "INSERT INTO ipcc_guidelines_texts (ipcc_code, text_value) VALUES ('1.B.1.b', ";
            sSQL += "'While emissions from this source may be significant for an individual coal mine, ";
            sSQL += "it is unclear as to how significant these emissions may be for an individual country. ";
            sSQL += "In some countries where such fires are widespread, the emissions may be very significant. ";
            sSQL += "There are no clear methods available at present to systematically measure or precisely ";
            sSQL += "estimate the activity data, though where countries have data on amounts of coal burned, ";
            sSQL += "the CO2 should be estimated on the basis of the carbon content of the coal and reported ";
            sSQL += "in the relevant subcategory of 1.B.1.b. It is noted that uncontrolled combustion only ";
            sSQL += "due to coal exploration activities is considered here. Care should be taken to avoid ";
            sSQL += "double counting with fugitive CH4 and low oxidation CO2 emissions. ";
            sSQL += "As there is no Tier 1 method provided for CH4 and N2O emissions in the 2006 IPCC Guidelines, ";
            sSQL += "columns for CH4 and N2O are not included in this worksheet')";
            DbExecuteNonQuery(sSQL);

            // Ten codes get the same pair of statements: the gas 3 link is dropped from
            // ipcc_gas_ass, then f_n2o_ef and nk_n2o are blanked in worksheet_1B2 for that code,
            // so those columns hold nothing once the link is gone.
            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.a.i' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.a.i'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.a.iii.1' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.a.iii.1'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.a.iii.4' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.a.iii.4'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.a.iii.5' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.a.iii.5'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.b.i' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.b.i'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.b.iii.1' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.b.iii.1'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.b.iii.2' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.b.iii.2'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.b.iii.3' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.b.iii.3'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.b.iii.4' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.b.iii.4'";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM ipcc_gas_ass WHERE ipcc_code='1.B.2.b.iii.5' AND gas_id=3";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_1B2 SET f_n2o_ef = NULL, nk_n2o = '' WHERE ipcc_code='1.B.2.b.iii.5'";
            DbExecuteNonQuery(sSQL);

            // Three well subcategories, each with subcategory 'All', are added under both
            // 1.B.2.a.iii.1 and 1.B.2.b.iii.1, six rows in total.
            sSQL = "INSERT INTO subcategory_1B2 (ipcc_code, category, subcategory) VALUES ('1.B.2.a.iii.1', 'Well Drilling', 'All')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO subcategory_1B2 (ipcc_code, category, subcategory) VALUES ('1.B.2.a.iii.1', 'Well Testing', 'All')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO subcategory_1B2 (ipcc_code, category, subcategory) VALUES ('1.B.2.a.iii.1', 'Well Servicing', 'All')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO subcategory_1B2 (ipcc_code, category, subcategory) VALUES ('1.B.2.b.iii.1', 'Well Drilling', 'All')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO subcategory_1B2 (ipcc_code, category, subcategory) VALUES ('1.B.2.b.iii.1', 'Well Testing', 'All')";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO subcategory_1B2 (ipcc_code, category, subcategory) VALUES ('1.B.2.b.iii.1', 'Well Servicing', 'All')";
            DbExecuteNonQuery(sSQL);

            // Each 2F worksheet moves from inventory_id to year in four steps whose order matters.
            // First year is added with default 0. Then the year is copied through a join while
            // inventory_id still exists. Next the constraint named inventory_id is dropped so the
            // column can go. Finally the column itself is dropped.
            sSQL = "ALTER TABLE worksheet_2F1 ADD COLUMN [year] smallint NOT NULL DEFAULT 0";
            DbExecuteNonQuery(sSQL);

            // The inner join updates only matched rows, so a row whose inventory_id has no
            // inventory entry keeps year 0.
            sSQL = "UPDATE worksheet_2F1 a INNER JOIN inventory b ON a.inventory_id = b.inventory_id SET a.[year]=b.[year]";
            DbExecuteNonQuery(sSQL);

            sSQL = "ALTER TABLE worksheet_2F1 DROP CONSTRAINT inventory_id";
            DbExecuteNonQuery(sSQL);

            sSQL = "ALTER TABLE worksheet_2F1 DROP COLUMN inventory_id";
            DbExecuteNonQuery(sSQL);

            // A row is deleted only when production, import and export are all NULL; a row with
            // any one of them set stays.
            sSQL = "DELETE FROM worksheet_2F1 WHERE production IS NULL AND import IS NULL AND export IS NULL";
            DbExecuteNonQuery(sSQL);
            
            // 2F2 and 2F3 repeat the same sequence. For 2F2, the emptiness test checks
            // consumption_closed and consumption_open instead.
            sSQL = "ALTER TABLE worksheet_2F2 ADD COLUMN [year] smallint NOT NULL DEFAULT 0";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_2F2 a INNER JOIN inventory b ON a.inventory_id = b.inventory_id SET a.[year]=b.[year]";
            DbExecuteNonQuery(sSQL);

            sSQL = "ALTER TABLE worksheet_2F2 DROP CONSTRAINT inventory_id";
            DbExecuteNonQuery(sSQL);

            sSQL = "ALTER TABLE worksheet_2F2 DROP COLUMN inventory_id";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM worksheet_2F2 WHERE consumption_closed IS NULL AND consumption_open IS NULL";
            DbExecuteNonQuery(sSQL);
            
            sSQL = "ALTER TABLE worksheet_2F3 ADD COLUMN [year] smallint NOT NULL DEFAULT 0";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE worksheet_2F3 a INNER JOIN inventory b ON a.inventory_id = b.inventory_id SET a.[year]=b.[year]";
            DbExecuteNonQuery(sSQL);

            sSQL = "ALTER TABLE worksheet_2F3 DROP CONSTRAINT inventory_id";
            DbExecuteNonQuery(sSQL);

            sSQL = "ALTER TABLE worksheet_2F3 DROP COLUMN inventory_id";
            DbExecuteNonQuery(sSQL);

            sSQL = "DELETE FROM worksheet_2F3 WHERE production IS NULL AND import IS NULL AND export IS NULL";
            DbExecuteNonQuery(sSQL);

            // The version stamp is the last statement, so an exception earlier in the sequence
            // stops execute before db_version changes.
            sSQL = "UPDATE db_properties SET db_version = '2.10'";
            DbExecuteNonQuery(sSQL);
        }

        public override string Description
        {
            // The translator text with id 1732 is followed by the version span, giving "<text>
            // (2.00 -> 2.10)".
            get { return string.Format("{0} (2.00 -> 2.10)", Program.Translator.getTextByID(1732)); }
        }

        public override int OperationCount
        {
            // This is a fixed declared count. The base class's CurrentOperation rises by one for
            // each executed statement.
            get { return 99; }
        }

        #endregion //MÈtodos Protegidos
    }
}
